/*
 * Hands its three score objects and itself to UImanager, then hides the panel.
 */
using UnityEngine;

public class PanelEndLevel : MonoBehaviour {
	public GameObject TotalScore;
	public GameObject Score;
	public GameObject BestScore;
	void Start () {
		UImanager.current.TotalScore = TotalScore;
		UImanager.current.EndLevelPanel = this;
		UImanager.current.Score = Score;
		UImanager.current.BestScore = BestScore;
		// Hiding only after the references are stored keeps them valid for UImanager.
		gameObject.SetActive(false);
	}
	
}
