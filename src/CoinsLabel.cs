/*
 * Keeps a lifetime totalScore and a spendable coins count, both read from PlayerPrefs on Start and
 * load, and 0 when absent. addScore raises both, so 40 coins plus 25 shows 65 $, and save writes
 * both and flushes them to disk.
 */
using UnityEngine;
using UnityEngine.UI;
public class CoinsLabel : MonoBehaviour
{
    int totalScore;
    int coins;
    // Use this for initialization
    void Start()
    {
       totalScore=PlayerPrefs.GetInt("totalScore");
       coins = PlayerPrefs.GetInt("coins");
        updateLabel();
    }
    public void save()
    {
        PlayerPrefs.SetInt("totalScore", totalScore);
        PlayerPrefs.SetInt("coins", coins);
        PlayerPrefs.Save();
    }
    public void load()
    {
        totalScore = PlayerPrefs.GetInt("totalScore");
        coins = PlayerPrefs.GetInt("coins");
        updateLabel();
    }
    public void addScore(int score2add)
    {
        totalScore += score2add;
        coins += score2add;
        updateLabel();
    }

    void updateLabel()
    {
        Text txt = GetComponent<Text>();
        txt.text = coins.ToString()+" $";
    }
}
