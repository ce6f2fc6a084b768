using UnityEngine;

public class enableOnIOS : MonoBehaviour {

	/// <summary>
	/// Deactivates during Awake on every platform but iOS, before this object's Start can run.
	/// </summary>
	void Awake () {
		gameObject.SetActive (Application.platform == RuntimePlatform.IPhonePlayer);
	}
}
