/*
 * Pickup that, when the Player enters its trigger, sends it a bombReload message and destroys
 * itself.
 */
using UnityEngine;

public class BombReload : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D collider) {
        if (collider.tag == "Player") {
            collider.transform.SendMessage("bombReload");
            Destroy(gameObject);
        }
    }
}
