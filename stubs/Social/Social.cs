// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms.ILocalUser): sign-in succeeds, reported scores and board views are kept.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    internal class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback?.Invoke(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static readonly List<KeyValuePair<string, long>> ReportedScores = new List<KeyValuePair<string, long>>();
        public static int LeaderboardShownCount;

        public static ILocalUser localUser { get; internal set; } = new LocalUser();

        /// <summary>
        /// Unlike Unity, nothing is sent to a leaderboard service. When not signed in, the score is
        /// dropped and the callback gets false.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated)
            {
                ReportedScores.Add(new KeyValuePair<string, long>(board, score));
                Debug.Log("Social.ReportScore: " + score + " to " + board);
            }
            callback?.Invoke(localUser.authenticated);
        }

        public static void ShowLeaderboardUI()
        {
            if (localUser.authenticated)
            {
                LeaderboardShownCount++;
                Debug.Log("Social.ShowLeaderboardUI");
            }
        }
    }
}
