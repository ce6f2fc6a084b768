/*
 * Resizes a UI bar's width to a fill fraction clamped to 0–1; for example, 0.5 with originalWidth
 * 240 gives width 120 and keeps the height.
 */
using UnityEngine;

public class AmmoBar : MonoBehaviour {
    private float ammoLevel = 1f;
    public float originalWidth = 240f;
    public void SetAmmmo(float ammoLevel){
        if (ammoLevel < 0f) {
            ammoLevel = 0f;
        }
        if (ammoLevel > 1f) {
            ammoLevel = 1f;
        }
        RectTransform rectransform = transform.GetComponent<RectTransform>();
        rectransform.sizeDelta = new Vector2(originalWidth * ammoLevel, rectransform.sizeDelta.y);
    }
}
