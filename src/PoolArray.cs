/*
 * Instantiates one inactive copy of each prefab at Start and hands them out round-robin, moving
 * and activating the next copy whether or not it is already in use.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolArray : MonoBehaviour {

	public static PoolArray current;

	public GameObject[] pooledObjects;

	List<GameObject> pool;
	int lastSpawned;

	void Awake(){
		current = this;
	}

	// Use this for initialization
	void Start () {
		pool = new List<GameObject>();
		for (int i = 0; i < pooledObjects.Length; i++) {
			GameObject obj = Instantiate<GameObject>(pooledObjects[i]);
			obj.SetActive (false);
			pool.Add (obj);
		}
	}

	public GameObject getObject(Transform parentTransorm){

		pool [lastSpawned].transform.position = parentTransorm.position;
		pool [lastSpawned].transform.rotation = parentTransorm.rotation;
		pool [lastSpawned].SetActive (true);
		GameObject spawned = pool [lastSpawned];

		lastSpawned++;
		// Wraps to 0 after the last copy; with 3 prefabs the order is 0, 1, 2, 0.
		if( lastSpawned >= pooledObjects.Length )
			lastSpawned = 0;

		return spawned;
	}

}
