/*
 * Turns the object smoothly toward the player and lets the child gun shoot only while the aim
 * angle lies within limits. Outside the limits, or with no player, it eases to a default angle.
 * With swipe set, it mirrors its scale whenever the z rotation crosses 180 degrees.
 */
using UnityEngine;

public class RotateToPlayer : MonoBehaviour {

	public float RotationSpeed;

	public float minAngle;
	public float maxAngle;
	public float defAngle;

	Quaternion q;

	Vector3 vectorToTarget;
	shoot gun;

	public bool swipe;

	bool inMirror;

	// Use this for initialization
	void Start () {
		gun = GetComponentInChildren<shoot>();
	}

	// Update is called once per frame
	void Update () {
		//do we have player?
		if(GameManager.player){
			// The vector runs from the player to this object, so a player directly below gives an
			// angle of 90, which must lie within minAngle and maxAngle for the gun to shoot.
			vectorToTarget = transform.position - GameManager.player.transform.position;
			float angle; bool shoot;
			angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;

			if( angle < minAngle || angle > maxAngle ){
				angle = defAngle;
				shoot = false;
			}
			else {
				shoot = true;
			}
			q = Quaternion.AngleAxis(angle + 90, Vector3.forward);

			transform.rotation = Quaternion.Slerp(transform.rotation , q, Time.deltaTime * RotationSpeed);
			if(gun){
				gun.setShooting (shoot);
			}
		}
		else
		{
			q = Quaternion.AngleAxis(defAngle + 90, Vector3.forward);
			transform.rotation = Quaternion.Slerp(transform.rotation , q, Time.deltaTime * RotationSpeed);
		}
		if(swipe){
			if(!inMirror){
				if (transform.rotation.eulerAngles.z > 180){
					inMirror = true;
					transform.localScale = new Vector3 (-1, 1);
				}
			}
			if (inMirror){
				if( transform.rotation.eulerAngles.z < 180){
					inMirror = false;
					transform.localScale = new Vector3 (1, 1);
				}
			}
		}
	}

}
