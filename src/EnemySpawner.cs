/*
 * Endless spawner that instantiates random prefabs. After 5 s, every spawnEverySec it spawns a
 * boss when the group count is a nonzero multiple of bossesFrequency and an enemy otherwise. It
 * then adds a complication whenever the updated count is a multiple of complicationsFrequency. No
 * boss is created while the player is dead.
 */
using UnityEngine;
using System.Collections;

public class EnemySpawner : MonoBehaviour {

	public float spawnEverySec;
	public GameObject[] enemies;
	public GameObject[] complications;
	public GameObject[] bosses;
	public int complicationsFrequency = 3;
	public int bossesFrequency = 10;

	int currentSwarmNumber = 0;
    int lastSpawenedId=-1;

	// Use this for initialization
	void Start () {
		StartCoroutine(Rutine());
	}

	IEnumerator Rutine(){
        yield return new WaitForSeconds(5);
		while (true) {
			// With the defaults, the count reaches 10 after ten enemies, so the 11th spawn is a
			// boss; complications follow counts 3, 6, 9, 12 and so on.
			if(currentSwarmNumber%bossesFrequency==0 && currentSwarmNumber>0){
				spawnBoss ();
                currentSwarmNumber++;
            }else{
				spawnEnemie();
				currentSwarmNumber++;
			}
			if(currentSwarmNumber%complicationsFrequency==0 && currentSwarmNumber>0){
				spawnComplications();
			}
			yield return new WaitForSeconds(spawnEverySec);
		}
	}

	void spawnEnemie(){
        int randomInt = Random.Range(0, enemies.Length);
        GameObject enemy = (GameObject)Instantiate(enemies[randomInt], transform.position, enemies [randomInt].transform.rotation);
	}

	void spawnComplications(){
        int randomInt = Random.Range(0, complications.Length);
        Instantiate(complications[randomInt], transform.position, complications[randomInt].transform.rotation);
	}

    void spawnBoss()
    {
        if (!GameManager.dead)
        {
            int randomInt = Random.Range(0, bosses.Length);
            Instantiate(bosses[randomInt], transform.position, bosses[randomInt].transform.rotation);
        }
    }
}
