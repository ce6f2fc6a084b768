/*
 * Moves the object back and forth around its starting local position along a diagonal. The public
 * phase value offsets the timing of each object.
 */
using UnityEngine;

public class vibration : MonoBehaviour {

	public float phase;
	private float initialX;
	private float initialY;
	private float speed = 2.0f;
	private float amplitude = 0.1f;

	/// <summary>
	/// Stores the start position so that Update moves the object around it.
	/// </summary>
	void Start () {
		initialX = transform.localPosition.x;
		initialY = transform.localPosition.y;
	}


	void Update () {
		// Both axes use the same sine, so the motion is diagonal, up to ±0.1 per axis, with a
		// period of about 3.14 s.
		transform.localPosition = new Vector3(initialX + amplitude * Mathf.Sin(speed*Time.time + phase),  initialY + amplitude * Mathf.Sin(speed*Time.time + phase), transform.localPosition.z);
	}
}
