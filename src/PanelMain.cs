/*
 * Publishes the HUD widgets from the Inspector to UImanager on Start, so other code can reach them
 * without holding references to this panel.
 */
using UnityEngine;

public class PanelMain : MonoBehaviour {
	public HPbar hpBar;
	public GameObject armorBar;
	public AmmoBar ammoBar;
	public ScoreLabel scoreLabel;
	public GameObject btnBomb;

	public void Start()
	{
		UImanager.current.PanelMain = this;
		UImanager.current.hpBar = hpBar;
		UImanager.current.armorBar = armorBar;
		UImanager.current.ammoBar = ammoBar;
		UImanager.current.scoreLabel = scoreLabel;
		UImanager.current.btnBomb = btnBomb;
	}
}
