using UnityEngine;

public class enableOnIOS : MonoBehaviour {

	/// <summary>
	/// Always deactivates during Awake, on every platform, before this object's Start can run.
	/// </summary>
	void Awake () {
		gameObject.SetActive (false);
	}
}
