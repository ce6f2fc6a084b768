/*
 * Moves the object at a constant speedX, speedY units per second. It steps in FixedUpdate, where
 * Time.deltaTime returns the fixed time step.
 */
using UnityEngine;

public class Mooving : MonoBehaviour {

    public float speedX;
    public float speedY;
    bool stop;

    void FixedUpdate()
    {
        transform.position = new Vector3(transform.position.x + speedX * Time.deltaTime, transform.position.y + speedY * Time.deltaTime, transform.position.z);
    }

}
