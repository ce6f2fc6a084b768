/*
 * Connects to Google Play Games leaderboards. Start activates the platform and authenticates again
 * if a previous sign-in was recorded. postScore sends the total and best scores read from
 * SecurePlayerPrefs. The Show methods authenticate, post the scores and open the leaderboard
 * screen. Sign-in state is kept in a static flag shared by all instances.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using UnityEngine.SocialPlatforms.GameCenter;

public class LeaderBoard : MonoBehaviour {

    const string TotalScoreLeaderboardId = "YOUR_TOTAL_SCORE_LEADERBOARD_ID";
    const string BestScoreLeaderboardId = "YOUR_BEST_SCORE_LEADERBOARD_ID";

    static bool Authenticated = false;

    void Start()
    {
        PlayGamesPlatform.Activate();
        if (PlayerPrefs.GetInt("SocialAuthenticated", 0) == 1)
        {
            Authenticate();
        }
    }

    public static void postScore()
    {
        Authenticate();
        // When no score is saved, the defaults 1 and 2 are sent. The report callbacks ignore the
        // result.
        PlayGamesPlatform.Instance.ReportScore(SecurePlayerPrefs.GetInt("TotalScore", 1), TotalScoreLeaderboardId, (bool success) =>
        {
        });
        PlayGamesPlatform.Instance.ReportScore(SecurePlayerPrefs.GetInt("BestScore", 2), BestScoreLeaderboardId, (bool success) =>
        {
        });
    }

    public void ShowLeaderboardUI()
    {
        Authenticate();
        postScore();
        PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }

    public static void Authenticate()
    {
        if (!Authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                Authenticated = success;
                // The preference is set whatever the outcome, so the next Start tries again.
                PlayerPrefs.SetInt("SocialAuthenticated", 1);
            });
        }
    }

    public void ShowTotalScoreLeaderboardUI()
    {
        Authenticate();
        postScore();
        PlayGamesPlatform.Instance.ShowLeaderboardUI(TotalScoreLeaderboardId);
    }

    public void ShowBestScoreLeaderboardUI()
    {
        Authenticate();
        postScore();
        PlayGamesPlatform.Instance.ShowLeaderboardUI(BestScoreLeaderboardId);
    }

}
