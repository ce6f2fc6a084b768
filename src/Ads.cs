/*
 * Plays Unity Ads unless the no-ads purchase flag stored in PlayerPrefs equals 1. Show is static.
 * With no Ads component registered, it plays a plain ad when one is ready. Otherwise it goes
 * through the registered instance for a rewarded ad, and a Finished result reveals the bonus
 * object that Awake hid.
 */
using UnityEngine;

using UnityEngine.Advertisements;
public class Ads : MonoBehaviour {
    /// <summary>
    /// Set by Awake. Unity's == treats a destroyed component as null, so once this object is gone
    /// Show falls back to the plain ad.
    /// </summary>
    private static Ads current=null;
    public GameObject bonus;

    void Awake()
    {
        current = this;
        if (bonus != null)
        {
            bonus.SetActive(false);
        }
    }
    public static void Show()
    {
        if (PlayerPrefs.GetInt(Purchaser.kProductIDnoAds) != 1) {
            if (current == null)
            {
                if (Advertisement.IsReady())
                {
                    Debug.Log("standart");
                    Advertisement.Show();
                }
            }
            else {
                Debug.Log("Rewarded");
                current.ShowRewardedAd();
            }
        }
    }
    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady())
        {
            var options = new ShowOptions 
            {
                resultCallback = HandleShowResult
            };
            Advertisement.Show(string.Empty, options);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                if (bonus != null)
                {
                    bonus.SetActive(true);
                }
                Debug.Log("Bonus");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
