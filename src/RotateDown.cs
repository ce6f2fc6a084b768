/*
 * Each physics step, turns the object gradually toward 180 degrees about the z axis.
 */
using UnityEngine;

public class RotateDown : MonoBehaviour {

	float RotationSpeed = 0.4f;

	void FixedUpdate () {
		transform.rotation = Quaternion.Slerp(transform.rotation , Quaternion.AngleAxis(180.0f, Vector3.forward), Time.deltaTime * RotationSpeed);
	}
}
