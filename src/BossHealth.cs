/*
 * Tracks a boss's hit points, refilled to maxHealth on every enable. Damage and DamageScore both
 * subtract and share the same outcomes. At 60% or less the full-health visual is swapped for the
 * half-health one, and at zero or less death shows the crush effect at the boss's pose and
 * deactivates the boss. Only DamageScore also credits maxHealth to the score label.
 */
using UnityEngine;
public class BossHealth : MonoBehaviour
{
    public int maxHealth;
    public GameObject crush;
    public GameObject health_100;
    public GameObject health_50;
    public bool reactivate = true;

    int health;

    public void Damage(int dmg)
    {
        health -= dmg;
        if (health <= 0)
        {
            death();
        }
        else if (health <= maxHealth * 0.6)
        {
            // The threshold is compared as a double: with maxHealth 100, health 60 swaps the
            // visuals and 61 does not; both visuals must be assigned for the swap.
            if (health_100 != null&&health_50!=null)
            {
                health_100.SetActive(false);
                health_50.SetActive(true);
            }
        }
    }
    public void DamageScore(int dmg)
    {
        health -= dmg;
        if (health <= 0)
        {
            death(true);
        }
        else if (health <= maxHealth * 0.6)
        {
            if (health_100 != null&&health_50!=null)
            {
                health_100.SetActive(false);
                health_50.SetActive(true);
            }
        }
    }
    public void death(bool toScore=false){
        if(crush != null){
            crush.SetActive(true);
            //position of crush effect set to position of object
            crush.transform.position = transform.position;
            //rotation of crush effect set to rotation of object
            crush.transform.rotation = transform.rotation;
        }
        // Scored before the boss is deactivated, since EndLevelWhenDie saves the score on disable.
        if (toScore)
        {
            UImanager.current.scoreLabel.addScore(maxHealth);
        }
        gameObject.SetActive(false);
    }
    void OnEnable()
    {
        health = maxHealth;
        // With reactivate false, the full-health visual keeps whatever state it had.
        if (health_100 != null&&reactivate)
        {
            health_100.SetActive(true);
        }
        if (health_50 != null){
            health_50.SetActive(false);
        }
        if (crush != null) {
            crush.SetActive(false);
        }
    }
}
