/*
 * Scripted level spawner driven by one coroutine started in Start. After 5 s it spawns an enemy
 * group every spawnEverySec, with a complication on every complicationsFrequency-th group, until
 * startFinalAtSec has passed. It then activates the boss once and keeps spawning every
 * spawnEverySecFinal until the static stop flag, reset here, is set or StopSec passes.
 */
using UnityEngine;
using System.Collections;

public class CampainEnemy : MonoBehaviour
{
    public PoolPositioned enemyPool;
    public Pool complicationsPool;
    public GameObject boss;

    public float spawnEverySec=15;
    public float spawnEverySecFinal=15;
    public float startFinalAtSec=160;
    public float StopSec = 175;

    public int complicationsFrequency = 2;
    

    float startTime;
    public static CampainEnemy current;
    int currentSwarmNumber = 0;
    public static bool stop = false;
    void Start()
    {
        stop = false;
        startTime = Time.time;
        StartCoroutine(Rutine());
        current = this;
    }

    IEnumerator Rutine()
    {
        yield return new WaitForSeconds(5);
        // With the defaults, groups appear at about 5, 20 and onward up to 155 s. The wait after
        // 155 ends at 170, when the boss appears, and one final group spawns before 185 exceeds
        // 175.
        while (Time.time - startTime < startFinalAtSec)
        {
            spawnEnemie();
            currentSwarmNumber++;
            if (currentSwarmNumber % complicationsFrequency == 0 && currentSwarmNumber>0)
            {
                spawnComplications();
            }
            yield return new WaitForSeconds(spawnEverySec);
        }
        if (boss != null)
        {
            spawnBoss();
        }
        while (!stop&&Time.time - startTime < StopSec)
        {
            spawnEnemie();

            yield return new WaitForSeconds(spawnEverySecFinal);
        }
    }
    void spawnEnemie()
    {
        GameObject obj=enemyPool.getRandomObject(transform);
    }
    void spawnComplications()
    {
        if (complicationsPool != null)
        {
            complicationsPool.getRandomObject(transform);
        }
    }
    void spawnBoss()
    {
        if (!GameManager.dead && boss != null)
        {
            boss.transform.position = transform.position;
            boss.SetActive(true);
        }
    }
}
