/*
 * Shows a health fraction by changing the width of this UI element's RectTransform while keeping
 * its height.
 */
using UnityEngine;

public class HPbar : MonoBehaviour {

    float originalWidth;

    void Start()
    {
        // Stored once so that later calls scale from the full width rather than from the current
        // width.
        originalWidth = this.transform.GetComponent<RectTransform>().sizeDelta.x;
    }

    public void SetHealth(float healthLevel)
    {
        // The level is clamped to 0..1, so a value of 0.25 on a bar 200 wide gives a width of 50.
        if (healthLevel < 0)
        {
            healthLevel = 0;
        }
        if (healthLevel > 1)
        {
            healthLevel = 1;
        }

        RectTransform transform1 = this.transform.GetComponent<RectTransform>() ; 
        transform1.sizeDelta = new Vector2(originalWidth * healthLevel, transform1.sizeDelta.y);

    }
}
