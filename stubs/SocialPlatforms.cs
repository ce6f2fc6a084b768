// Stand-in for the sign-in and leaderboard services (UnityEngine.Social, UnityEngine.SocialPlatforms
// and the GooglePlayGames plug-in). Nothing leaves this machine: a local user signs in, and each
// board keeps its best score in memory. Not the services' code.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    class LocalUser : ILocalUser
    {
        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    // Only so that the scripts' using of this namespace resolves.
    public class GameCenterPlatform
    {
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        readonly Dictionary<string, long> boards = new Dictionary<string, long>();

        public static PlayGamesPlatform Instance { get; internal set; }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
            return Instance;
        }

        // Refused while nobody is signed in; a board keeps its best score.
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool signedIn = UnityEngine.Social.localUser.authenticated;
            if (signedIn && (!boards.TryGetValue(board, out long best) || score > best))
                boards[board] = score;
            callback(signedIn);
        }

        public void ShowLeaderboardUI()
        {
            foreach (string board in boards.Keys) ShowLeaderboardUI(board);
        }

        public void ShowLeaderboardUI(string board)
        {
            Console.WriteLine("Leaderboard " + board + ": " + (boards.TryGetValue(board, out long best) ? best.ToString() : "no score"));
        }
    }
}
