/*
 * A pool whose getObject and getRandomObject results are moved to the fixed height y after
 * placement. Because these are declared new, the height is set only when they are called through
 * this type, not through a Pool reference.
 */
using UnityEngine;

public class PoolPositioned : Pool {

	public float y;

	public new GameObject getObject(Transform parentTransorm){
		GameObject pooledObject = base.getObject (parentTransorm);

		Vector3 objPos = pooledObject.transform.position;
		objPos.y = y;
		pooledObject.transform.position = objPos;

		return pooledObject;
	}

	public new GameObject getRandomObject(Transform parentTransorm){
		GameObject pooledObject = base.getRandomObject (parentTransorm);

		Vector3 objPos = pooledObject.transform.position;
		objPos.y = y;
		pooledObject.transform.position = objPos;

		return pooledObject;
	}

}
