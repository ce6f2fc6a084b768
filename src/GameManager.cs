/*
 * Per-scene level controller whose static fields share game speed, the player, and the dead and
 * playing state with other scripts. Awake resets those statics, which outlive scene loads, and
 * sets the deadline. Start stores this scene's name under level. endLevel, reached from the timer,
 * a delayed call or other scripts, tells UImanager, stops play, saves progress and sets
 * levelFinished.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour
{
    public static float speed = 3;
    public static GameObject player;
    public string nextLevel;
    public float LevelLengthSec = 180;
    public static bool dead;
    public static bool playing = true;
    public bool levelFinished;
    public static GameManager current;
    float endTime;
    static int survivalHardness = 0;
    void Awake()
    {
        current = this;
        Time.timeScale = 1.0f;
        playing = true;
        dead = false;
        survivalHardness = 0;
        // Called at Time.time 2 with LevelLengthSec 180, the level ends at 182 s; a length of 0 or
        // less turns the timer off.
        endTime = Time.time + LevelLengthSec;
    }
    void Start()
    {
        PlayerPrefs.SetString("level", Application.loadedLevelName);
        PlayerPrefs.Save();
    }
    void Update() {
        // levelFinished makes the timer end the level only once, and a dead player does not finish it.
        if (LevelLengthSec > 0&& Time.time>endTime&&!levelFinished&&!dead)
        {
            endLevel();
        }
    }
    public void endLevel()
    {
        UImanager.current.endLevel();
        playing = false;
        save();
        levelFinished = true;
    }
    public void endLevelInSec() {
        StartCoroutine("endLevelInSecCouritine");
    }
    IEnumerator endLevelInSecCouritine()
    {
        yield return new WaitForSeconds(2);
        endLevel();
    }
    void OnDisable()
    {
        CancelInvoke();
    }

    void save()
    {
        // Stores nextLevel under level and marks this scene completed under a key equal to its own
        // name.
        PlayerPrefs.SetString("level", nextLevel);
        PlayerPrefs.SetString(Application.loadedLevelName, Application.loadedLevelName);
        PlayerPrefs.Save();
    }
    public static void addHardness() { survivalHardness++; }
    public static int getHurdness()
    {
        return survivalHardness;
    }
}
