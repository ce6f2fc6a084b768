/*
 * Pickup that, when the Player enters its trigger, sends it setFireRate with firerate and
 * deactivates itself.
 */
using UnityEngine;

public class FireRate : MonoBehaviour {
    public int firerate;
    void OnTriggerEnter2D(Collider2D collider) {
        if (collider.tag == "Player") {
            collider.transform.SendMessage("setFireRate", firerate);
            gameObject.SetActive(false);
        }
    }
}
