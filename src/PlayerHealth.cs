/*
 * Tracks the player's health, scaled at Start by the health multiplier saved in PlayerPrefs.
 * Damage updates the UI health bar and swaps the damage graphics. At zero during play it runs
 * death, which marks the player dead, shows the crash object in place of the plane and destroys
 * the plane. Armor lowers each hit by one and lasts 30 seconds unless it is endless.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    public int maxHealth =500;
    int health;
    public GameObject crush;
    public GameObject health_100;
    public GameObject health_50;
    public GameObject health_armor;

    bool armor;
    bool endlessArmor;

    void Start()
    {
        // For example, 500 times a stored multiplier of 1.5 gives 750.
        maxHealth = (int)(maxHealth * PlayerPrefs.GetFloat(Purchaser.kProductIDHealth));
        health = maxHealth;
    }

    public void Damage(int dmg)
    {
        
        if (armor)
        {
            // Armor reduces each hit by exactly 1, so a 5-damage hit costs 4. A negative dmg adds
            // health instead.
            dmg--;
        }
        health -= dmg;
        UImanager.current.hpBar.SetHealth((float)health/(float)maxHealth);

        if (health <= 0)
        {
            if (GameManager.playing)
                death();
        }
        // Healing past the maximum is capped, and the intact graphic is restored.
        if (health > maxHealth)
        {
            health = maxHealth;
            health_100.SetActive(true);
            health_50.SetActive(false);
        }
        else if (health <= 0.6 * maxHealth && health_100 != null && health_50 != null)

        {
            health_100.SetActive(false);
            health_50.SetActive(true);
        }
    }

    void death()
    {
        GameManager.dead = true;
        CancelInvoke();
        if (crush != null)
        {
            crush.transform.position = this.transform.position;
            crush.transform.rotation = this.transform.rotation;
            crush.transform.SetParent(this.transform.parent.gameObject.transform, true);
            crush.SetActive(true);
            GameManager.player = null;
        }
        Destroy(this.gameObject);
        UImanager.current.deadPlayer();
    }

    public void activateArmor()
    {
        armor = true;
        health_armor.SetActive(true);
        UImanager.current.armorBar.SetActive(true);
        // Cancelling pending invokes restarts the 30-second timer when armor is picked up again.
        CancelInvoke();
        if (!endlessArmor)
        {
            Invoke("deActivateArmor", 30f);
        }
    }


    void deActivateArmor()
    {
        if (!endlessArmor)
        {
            armor = false;
            health_armor.SetActive(false);
            UImanager.current.armorBar.SetActive(false);
        }

    }

}
