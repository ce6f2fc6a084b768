/*
 * Accumulates the score shown on a Text label. At saveAndShow it adds the score to the stored
 * total, best score and coins, then writes those values to the result labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreLabel : MonoBehaviour {

	int score;
	Text txt;
	public ScoreLabel(){}
	// Use this for initialization
	void Start () {
		// The Text must be on the same object, because updateLabel and setText both write to it.
		txt = GetComponent<Text>();
	}

	public void saveAndShow(){
		int totalScore = SecurePlayerPrefs.GetInt("TotalScore") + score;
		int bestScore = SecurePlayerPrefs.GetInt("BestScore", 2);
		bestScore = (bestScore>score)? bestScore : score;
		// Gives one coin per full 1000 points, so 2500 points earn 2.
		int coins = score/1000;
		int currentCoins = coins + SecurePlayerPrefs.GetInt("Coins");

		SecurePlayerPrefs.SetInt("TotalScore", totalScore);
		SecurePlayerPrefs.SetInt("BestScore", bestScore, 2);
		SecurePlayerPrefs.SetInt("Coins", currentCoins);
		PlayerPrefs.Save ();

		Text txt = UImanager.current.TotalScore.GetComponent<Text>();
		txt.text = totalScore.ToString();

		txt = UImanager.current.Score.GetComponent<Text>();
		txt.text = UImanager.current.scoreLabel.getScore().ToString();

		txt = UImanager.current.BestScore.GetComponent<Text>();
		txt.text = bestScore.ToString();

		txt = UImanager.current.CoinsForLevel.GetComponent<Text>();
		txt.text = " + "+coins.ToString();
	}

	public void addScore(int score2add){
		// Each added point counts nine times, so addScore(10) raises the score by 90.
		score += score2add * 9;
		updateLabel ();
	}

	public int getScore() {
		return score;
	}

	void updateLabel (){
		txt.text = score.ToString();
	}

	public void setText(string txt2set){
		txt.text = txt2set;
	}
}
