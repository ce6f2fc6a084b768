/*
 * Pickup that, when the Player enters its trigger, sends it an ammoReload message and destroys
 * itself.
 */
using UnityEngine;

public class AmmoReload : MonoBehaviour {
    void OnTriggerEnter2D(Collider2D collider) {
        if (collider.tag == "Player") {
            collider.transform.SendMessage("ammoReload");
            Destroy(gameObject);
        }
    }
}
