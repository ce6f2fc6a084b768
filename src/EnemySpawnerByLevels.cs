/*
 * Pool-based spawner that widens its enemy mix over time. enemyPools are ordered tiers, of which
 * currenLevel are eligible, starting with the first. The coroutine runs while GameManager.playing,
 * spawning a boss from bossesPool on every nonzero 30th count and an enemy otherwise, plus a
 * complication after every 5th.
 */
using UnityEngine;
using System.Collections;

public class EnemySpawnerByLevels : MonoBehaviour {

	public float spawnEverySec=15;
    public PoolPositioned[] enemyPools;
    public Pool complicationsPool;
    public Pool bossesPool;
    int levelLength=3;
    int complicationsFrequency = 5;
    int bossesFrequency = 30;

	int currentSwarmNumber = 0;
    int currentSwarm = 0;

    int currenLevel=1;
    int levelLengthIncrement;

	// Use this for initialization
	void Start () {
		StartCoroutine(Rutine());
	}

	IEnumerator Rutine(){
        yield return new WaitForSeconds(5);
		while (GameManager.playing) {
            if (currentSwarmNumber % bossesFrequency == 0 && currentSwarmNumber > 0)
            {
				spawnBoss ();

            }else{
				spawnEnemie();
				
			}
            currentSwarmNumber++;
			if(currentSwarmNumber%complicationsFrequency==0 && currentSwarmNumber>0){
				spawnComplications();
			}
			yield return new WaitForSeconds(spawnEverySec);
		}
	}

	void spawnEnemie(){
        // The upper bound is exclusive, so level 1 always picks pool 0.
        int randomInt = Random.Range(0, currenLevel);
        GameObject obj = enemyPools[randomInt].getRandomObject(transform);
        currentSwarm++;
        // Only enemy spawns count here: the 4th enemy since the last step exceeds levelLength 3
        // and unlocks the next pool, until all pools are unlocked.
        if (currentSwarm > levelLength&&currenLevel<enemyPools.Length)
        {
            currentSwarm = 0;
            currenLevel++;
            levelLength += levelLengthIncrement;
        }
	}

	void spawnComplications(){
        if (complicationsPool != null)
        {
            complicationsPool.getRandomObject(transform);
        }
	}

    void spawnBoss()
    {
        if (!GameManager.dead && bossesPool!=null)
        {
            bossesPool.getRandomObject(transform);
        }
    }
}
