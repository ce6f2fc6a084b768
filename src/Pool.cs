/*
 * Keeps a list of inactive GameObjects built at Start and hands them out by moving one to a given
 * transform and activating it. Start can first add the distinct prefab entries themselves, then
 * instantiates copies, picked at random or in turn, until the list holds pooledAmmount objects.
 * Lookups take an inactive entry found from the front or from a random index, or cycle through the
 * list in order. The first two can instantiate one more object when growth is allowed and the game
 * is playing. Start must run before any lookup, because the list is created there.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pool : MonoBehaviour {

	public GameObject[] pooledObject;
	public bool addInitialObjectToPool;
	public bool random;
	public bool willGrow;
	public int pooledAmmount = 1;
	public bool rotateAsParent = true;
	/// <summary>
	/// Index of the object the last series call handed out; -1 makes the first call start at 0.
	/// </summary>
	int lastIdInSeries = -1;
	/// <summary>
	/// Rotation of the first prefab, used when objects should not take the caller's rotation.
	/// </summary>
	Quaternion initialRotation;

	List<GameObject> pool;

	public List<GameObject> getPool(){
		return pool;
	}

	// Use this for initialization
	public void Start () {
		pool = new List<GameObject>();
		initialRotation = pooledObject [0].transform.rotation;
		if(addInitialObjectToPool){
			for (int i = 0; i < pooledObject.Length; i++) {
				bool doesExist = false;
				// Only earlier entries are checked, so a prefab listed twice is added once.
				for (int j = i - 1; j >= 0; j--) {
					if( pooledObject[i] == pooledObject[j] ){
						doesExist = true;
					}
				}
				if(!doesExist){
					pooledObject[i].SetActive (false);
					pool.Add (pooledObject[i]);
				}
			}
		}

		int lastRand = -1;
		if(random){
			for(int i = pool.Count; i < pooledAmmount; i++){
				int rand = Random.Range (0, pooledObject.Length);
				// Redraws so the same prefab is not picked twice in a row; the length check stops
				// an endless loop when there is a single prefab.
				while(rand == lastRand && pooledObject.Length > 1){
					rand = Random.Range (0, pooledObject.Length);
				}
				lastRand = rand;
				GameObject obj = (GameObject)Instantiate( pooledObject[rand], pooledObject[rand].transform.position, pooledObject[rand].transform.rotation );
				obj.SetActive (false);
				pool.Add (obj);
			}
		}
		else{
			int j = 0;
			// Starts from the current count, so objects added above count toward pooledAmmount.
			// With no initial objects added, 2 prefabs and pooledAmmount 5 give copies of prefab
			// 0, 1, 0, 1, 0.
			for(int i = pool.Count; i < pooledAmmount; i++){
				GameObject obj = (GameObject)Instantiate( pooledObject[j], pooledObject[j].transform.position, pooledObject[j].transform.rotation );
				obj.SetActive (false);
				pool.Add (obj);
				j++;
				if(j == pooledObject.Length){
					j = 0;
				}
			}
		}
	}

	public GameObject getObject(Transform parentTransorm){
		if(pool != null){
			for (int i = 0; i < pool.Count; i++) {
				if(pool[i] != null && !pool[i].activeInHierarchy){
					pool[i].transform.position = parentTransorm.position;
					if(rotateAsParent){
						pool[i].transform.rotation = parentTransorm.rotation;
					}
					else{
						pool[i].transform.rotation = initialRotation;
					}
					pool[i].SetActive(true);
					return pool[i];
				}
			}
			if(willGrow && GameManager.playing){
				int rand = Random.Range (0, pooledObject.Length);
				GameObject obj = (GameObject)Instantiate( pooledObject[rand], pooledObject[rand].transform.position, pooledObject[rand].transform.rotation );
				obj.SetActive (false);
				pool.Add (obj);
				obj.transform.position = parentTransorm.position;
				if(rotateAsParent){
					obj.transform.rotation = parentTransorm.rotation;
				}
				else{
					obj.transform.rotation = initialRotation;
				}
				obj.SetActive (true);
				Debug.Log (name+" "+pool.Count);
				return obj;
			}
		}
		return null;
	}

	public GameObject getObjectInSeries(Transform parentTransorm){
		int i = lastIdInSeries+1;
		if( i >= pool.Count ){
			i = 0;
		}
		lastIdInSeries = i;
		pool[i].transform.position = parentTransorm.position;
		if(rotateAsParent){
			pool[i].transform.rotation = parentTransorm.rotation;
		}
		else{
			pool[i].transform.rotation = initialRotation;
		}
		pool[i].SetActive (true);
		lastIdInSeries = i;
		return pool[i];
	}

	public GameObject getRandomObject(Transform parentTransorm){
		// Starts at a random index and walks forward, wrapping to 0, so each entry is checked
		// once.
		int i = Random.Range (0, pool.Count);
		for (int j = 0; j < pool.Count; j++) {
			if(pool[i] != null && !pool[i].activeInHierarchy){
				pool[i].transform.position = parentTransorm.position;
				if(rotateAsParent){
					pool[i].transform.rotation = parentTransorm.rotation;
				}
				else{
					pool[i].transform.rotation = initialRotation;
				}
				pool[i].SetActive(true);
				return pool[i];
			}
			i++;
			if(i >= pool.Count){
				i = 0;
			}
		}
		if(willGrow && GameManager.playing){
			int rand = Random.Range (0, pooledObject.Length);
			GameObject obj = (GameObject)Instantiate( pooledObject[rand], pooledObject[rand].transform.position, pooledObject[rand].transform.rotation );
			pool.Add (obj);
			obj.transform.position = parentTransorm.position;
			if(rotateAsParent){
				obj.transform.rotation = parentTransorm.rotation;
			}
			else{
				obj.transform.rotation = initialRotation;
			}
			return obj;
		}
		return null;
	}

	public bool isAnyActiveObject(){
		for (int i = 0; i < pool.Count; i++) {
			if( pool[i].activeInHierarchy ){
				return true;
			}
		}
		return false;
	}

}
