/*
 * Holds a boss still until its x is less than dx ahead of the main camera. It then moves the boss
 * along x every physics step at the GameManager.speed captured at that moment; enabling it again
 * restarts the wait.
 */
using UnityEngine;

public class BossMovement : MonoBehaviour {

    public float dx=5.0f;
    float speedX;
    bool go;
    void OnEnable()
    {
        go = false;
    }
    void FixedUpdate()
    {
        if (go)
        {
            transform.position = new Vector3(transform.position.x + speedX * Time.deltaTime, transform.position.y, transform.position.z);
        }
        else {
            if (transform.position.x - Camera.main.transform.position.x < dx) {
                go = true;
                speedX = GameManager.speed;
            }
        }
    }
}
