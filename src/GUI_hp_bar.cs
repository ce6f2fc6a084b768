/*
 * Shows a health fraction by scaling this object's x on each OnGUI call; SetHealth clamps
 * negatives to 0 but leaves values above 1 as they are.
 */
using UnityEngine;

public class GUI_hp_bar : MonoBehaviour {

	float healthLevel;
	// Use this for initialization
	void Start () {
		healthLevel=1f;
	}

	void OnGUI() {
        transform.localScale = new Vector3(healthLevel, 1, 1);
    }

	void SetHealth(float health){
		healthLevel=health;
		if (healthLevel < 0f) {
			healthLevel = 0f;
		}

    }
}
