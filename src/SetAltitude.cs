/*
 * Moves the object, or its parent, vertically at speed Vy until it reaches or passes height y,
 * then stops; a Vy of zero never moves it.
 */
using UnityEngine;

public class SetAltitude : MonoBehaviour {

	public float y;
	public bool haveParent;
	public float Vy = -2.0f;

	Transform target;

	// Use this for initialization
	void Start () {
		if(haveParent){
			target = transform.parent.gameObject.transform;
		}
		else{
			target = transform;
		}
	}

	// Update is called once per frame
	void Update () {
		if( (Vy <0 && target.position.y > y) || (Vy >0 && target.position.y < y) )
			target.position = new Vector3 (target.position.x, target.position.y + Vy * Time.deltaTime, target.position.z);
	}
}
