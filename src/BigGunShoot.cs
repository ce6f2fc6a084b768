/*
 * While enabled, fires on a fixed cadence: the coroutine waits 1/shootingRate seconds, takes a
 * shell from shelsPool at this transform, and triggers Fire on this object's Animator and on the
 * optional gun Animator.
 */
using UnityEngine;
using System.Collections;

public class BigGunShoot : MonoBehaviour {

    public float shootingRate = 0.5f;
    float shootingFrequency; //calculated automatically
    public Animator gun;
    public Pool shelsPool;
    Animator animator;

    // Use this for initialization
    void Start () {
        // A rate of 0.5 gives a 2 second wait between shots.
        shootingFrequency = 1 / shootingRate;
        animator = transform.GetComponent<Animator>();
        if (animator == null)
        {
            Debug.LogError("Didn't find Bullet animator!");
        }
    }
    void OnEnable() {
        StartCoroutine(shootRutine());
    }

    IEnumerator shootRutine(){
        while (true) {
            yield return new WaitForSeconds(shootingFrequency);
            shoot_the_bullet();

        }
    }

    void shoot_the_bullet(){
        shelsPool.getObject(transform);
        animator.SetTrigger("Fire");
        if (gun != null)
        {
            gun.SetTrigger("Fire");
        }
    }
}
