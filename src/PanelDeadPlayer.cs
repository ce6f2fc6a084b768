/*
 * Registers itself with UImanager at start, then hides itself.
 */
using UnityEngine;

public class PanelDeadPlayer : MonoBehaviour {

	void Start () {
		UImanager.current.DeadPlayerlPanel = this;
		gameObject.SetActive(false);
	}
	
}
