/*
 * Spawns pool objects at its own position while it moves right past startX. Each object comes from
 * a random, in-series or first-free lookup and then gets a height between Ymin and Ymax and a
 * slightly jittered depth.
 */
using UnityEngine;

public class PoolSpawner : MonoBehaviour {

	public Pool pool;
	public bool inSeries;

	public float spawnEveryX;
	public float Ymin, Ymax;
	public float zPosition;
	public float startX, finishX;
	public float period;
	public float skip;
	public bool random = true;

	float lastSpawendObjectWidth;
	 
	float lastSpawned;

	float periodStart;

	// Use this for initialization
	void Start () {
		periodStart = startX;
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.position.x > startX){
			// With a nonzero period, spawning runs for period units of x and then pauses until x
			// passes the old window plus skip. For example, periodStart 10, period 5 and skip 3
			// spawn from 10 to 15, then restart at about 18.
			if(( transform.position.x > periodStart && transform.position.x < periodStart + period ) || period == 0){
				doSpawn ();
			}
			else {
				if( transform.position.x > periodStart + period){
					periodStart = transform.position.x + skip;
				}
			}
		}
		if(finishX > 0){
			if(transform.position.x > finishX && period <= 0){
				enabled = false;
			}
		}
	}

	void doSpawn(){
		if(spawnEveryX <= 0){
			// Spacing falls back to the width of the last spawned sprite, so objects are laid end
			// to end.
			if( transform.position.x - lastSpawned >= lastSpawendObjectWidth ){
				spawnNext ();
				lastSpawned = transform.position.x;
			}
		}
		else {
			if( transform.position.x - lastSpawned >= spawnEveryX ){
				spawnNext ();
				lastSpawned = transform.position.x;
			}
		}
	}

	void spawnNext(){
		GameObject obj;
		if(random){
			obj = pool.getRandomObject (transform);
		}else if(inSeries){
			obj = pool.getObjectInSeries (transform);
		}
		else {
			obj = pool.getObject (transform);
		}
		Vector3 objPos = transform.position;
		if(Ymin != Ymax){
			objPos.y = Random.Range (Ymin, Ymax);
		}
		else{
			objPos.y = Ymin;
		}
		objPos.z = zPosition + Random.Range (-0.1f, 0.1f);
		obj.transform.position = objPos;
		if (spawnEveryX <= 0) {
			lastSpawendObjectWidth = obj.GetComponent<SpriteRenderer> ().bounds.size.x;
		}
	}
}
