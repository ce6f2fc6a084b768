/*
 * Tracks hit points for a pooled object. Damage lowers them, and a graphic swap marks the damaged
 * state. Reaching zero deactivates the object, may take an explosion from a pool, can add score
 * and may drop a bonus. OnEnable refills health each time the object is reused.
 */
using UnityEngine;
using System;

public class Health : MonoBehaviour
{
    public int maxHealth;
    public bool reactivate = true;
    public Pool crush;
    public GameObject health_100;
    public GameObject health_50;

    int health;

    public bool haveParrent;

    public void Damage(int dmg)
    {
        health -= dmg;
        if (health <= 0)
        {
            death();
        }
        else if (health <= 0.6 * maxHealth && health_100 != null && health_50 != null)

        {
            // At or below 60% of maxHealth (for example 60 of 100), the intact graphic is swapped
            // for the damaged one, but only when both are assigned.
            health_100.SetActive(false);
            health_50.SetActive(true);
        }
    }

    /// <summary>
    /// Works the same as Damage, except that a kill passes toScore, which adds maxHealth to the
    /// score label.
    /// </summary>
    public void DamageScore(int dmg)
    {
        health -= dmg;
        if (health <= 0)
        {
            death(true);
        }
        else if (health <= 0.6 * maxHealth && health_100 != null && health_50 != null)

        {
            health_100.SetActive(false);
            health_50.SetActive(true);
        }
    }

    public void death(bool toScore = false)
    {
        if (crush != null)
        {
            if(crush.isActiveAndEnabled){ 
                GameObject exp = crush.getObject(this.transform);
                if (haveParrent)
                {
                    // The explosion is moved under this object's parent and keeps its world
                    // position.
                    exp.transform.SetParent(this.transform.parent.gameObject.transform, true);
                }
            }
        }
        this.gameObject.SetActive(false);
        if (toScore)
            UImanager.current.scoreLabel.addScore(this.maxHealth);

        // The drop chance is maxHealth times the stored luck value out of 1000. With maxHealth 50
        // and luck 2, any roll up to 100 succeeds, which is about 10%.
        if (bonusesPool.current != null && UnityEngine.Random.Range(0.0f, 1000.0f) <= this.maxHealth * PlayerPrefs.GetFloat(Purchaser.kProductIDLuck))
            bonusesPool.current.getRandomObject(this.transform);
    }

    void OnEnable()
    {
        health = maxHealth;
        if (health_100 != null)
        {
            if (reactivate)
            {
                health_100.SetActive(true);
            }
            else
            {
                health_100.SetActive(false);
            }
        }
        if (health_50 != null)
            health_50.SetActive(false);
    }  
}
