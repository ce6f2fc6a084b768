/*
 * The level's HUD hub: scripts reach it through the static current, and endLevel or deadPlayer
 * opens the matching panel and then shows an ad.
 */
using UnityEngine;

/// <summary>
/// The level's HUD. current is set in Awake, since the panels hand over their parts in Start.
/// </summary>
public class UImanager : MonoBehaviour {

    public static UImanager current;

    public PanelMain PanelMain;
    public HPbar hpBar;
    public GameObject armorBar;
    public AmmoBar ammoBar;
    public ScoreLabel scoreLabel;
    public GameObject btnBomb;

    public PanelEndLevel EndLevelPanel;
    public GameObject TotalScore;
    public GameObject Score;
    public GameObject BestScore;
    public GameObject CoinsForLevel;

    public PanelDeadPlayer DeadPlayerlPanel;

    void Awake()
    {
        current = this;
    }

    public void endLevel()
    {
        EndLevelPanel.gameObject.SetActive(true);
        // The score is saved and shown as the end panel opens.
        scoreLabel.saveAndShow();
        Ads.Show();
    }

    public void deadPlayer()
    {
        DeadPlayerlPanel.gameObject.SetActive(true);
        Ads.Show();
    }

    /// <summary>
    /// Share and rate both open the same store page, built from the app's identifier.
    /// </summary>
    public static void shareStatic()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
    }

    public static void rateUsStatic()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
    }
}
