/*
 * Contact damage for hazards and projectiles, configured by flags. A Player is hurt through
 * PlayerHealth only while GameManager.playing. Colliders tagged Object or Boss are hurt through
 * Health or BossHealth, with score choosing DamageScore over plain Damage. Each hit may spawn an
 * object from spawnWhenDie at this position and, with destroyObject, deactivates this object.
 */
using UnityEngine;

public class Damage : MonoBehaviour
{
    public int damage;
    public bool destroyObject;
    public bool damageToPlayer=true;
    public bool damageToObjects;
    public Pool spawnWhenDie=null;
    public bool score = true;

    void Start()
    {
        if (damageToObjects)
        {
            // Applied once per Start, and the int cast truncates: damage 7 times 1.5 becomes 10.
            damage =(int) (damage * PlayerPrefs.GetFloat(Purchaser.kProductIDDamage));
        }
    }
	void OnTriggerEnter2D(Collider2D collider)
    {
        if (damageToPlayer && collider.tag == "Player" && GameManager.playing)
        {
            // A collider without the component throws here; the exception is swallowed, so the
            // spawn and deactivate steps still run.
            try { collider.gameObject.GetComponent<PlayerHealth>().Damage(damage); }
            catch (System.NullReferenceException e) { }
            if ( spawnWhenDie != null) {
                spawnWhenDie.getObject(transform);
            }
            if (destroyObject)
            {
                gameObject.SetActive(false);
            }
        }
        if (damageToObjects && collider.tag == "Object")
        {
            try 
            {
                if(score)
                    collider.gameObject.GetComponent<Health>().DamageScore(damage);
                else
                    collider.gameObject.GetComponent<Health>().Damage(damage);
            }
            catch (System.NullReferenceException e) { }
            if ( spawnWhenDie != null)
            {
                spawnWhenDie.getObject(transform);
            }
            if (destroyObject)
            {
                gameObject.SetActive(false);
            }
        }
        if (damageToObjects && collider.tag == "Boss")
        {
            try 
            {
                if (score)
                    collider.gameObject.GetComponent<BossHealth>().DamageScore(damage);
                else
                    collider.gameObject.GetComponent<BossHealth>().Damage(damage);
            }
            catch (System.NullReferenceException e) { }
            if (spawnWhenDie != null)
            {
                spawnWhenDie.getObject(transform);
            }
            if (destroyObject)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
