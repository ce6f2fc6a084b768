/*
 * Hazard that, when the Player enters its trigger, sends it a Damage message carrying damage and
 * plays the Flash trigger on this object's Animator; it stays active, so it can hit again.
 */
using UnityEngine;

public class BlackCloud : MonoBehaviour {

    public int damage;

    Animator animator;

    // Use this for initialization
    void Start()
    {
        animator = transform.GetComponent<Animator>();
        if (animator == null)
        {
            Debug.LogError("Didn't find BlackCloud animator!");
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            collider.transform.SendMessage("Damage", damage);
            animator.SetTrigger("Flash");
        }
    }
}
