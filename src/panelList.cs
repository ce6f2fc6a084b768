/*
 * Widens this RectTransform by a multiple of widthPerOne, chosen by which saved PlayerPrefs keys
 * hold a non-empty string.
 */
using UnityEngine;

public class panelList : MonoBehaviour {

	public float widthPerOne;
	// Use this for initialization
	void Start () {
		float x = GetComponent<RectTransform>().sizeDelta.x;

		// The keys are checked from 3 down to 1, so only the highest stored one applies. If "2_9"
		// is set and "3_9" is not, the width grows by 2 × widthPerOne. Missing keys read as "", so
		// the width is left unchanged.
		if (PlayerPrefs.GetString(3 + "_" + 9) != "")
			GetComponent<RectTransform>().sizeDelta = new Vector2(x + 3f * (widthPerOne), GetComponent<RectTransform>().sizeDelta.y);
		else
		if (PlayerPrefs.GetString(2 + "_" + 9) != "")
			GetComponent<RectTransform>().sizeDelta = new Vector2(x + 2f * (widthPerOne), GetComponent<RectTransform>().sizeDelta.y);
		else
		if (PlayerPrefs.GetString(1 + "_" + 9) != "")
			GetComponent<RectTransform>().sizeDelta = new Vector2(x + 1f * (widthPerOne), GetComponent<RectTransform>().sizeDelta.y);
	}

}
