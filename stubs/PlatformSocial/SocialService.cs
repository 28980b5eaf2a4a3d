// Stand-in for the platform's game service (Game Center on iOS, Google Play Games on Android; no platform code;
// written for this project's callers). Nothing leaves the machine: sign-in succeeds on the next frame for one
// local player, and achievements and scores are kept in memory and logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PlatformSocial
{
    public enum ScoreTimeScope
    {
        Today,
        Week,
        AllTime
    }

    public sealed class LeaderboardScore
    {
        public string PlayerName;
        public int Rank;
        public long Value;
        public string FormattedValue;
        public ulong Context;
    }

    public static class SocialService
    {
        public const string LocalPlayerName = "Player";

        private static readonly HashSet<string> s_achievements = new HashSet<string>();
        private static readonly Dictionary<string, LeaderboardScore> s_bestScores = new Dictionary<string, LeaderboardScore>();

        static SocialService()
        {
            EngineHost.ResetHooks += () =>
            {
                IsSignedIn = false;
                s_achievements.Clear();
                s_bestScores.Clear();
            };
        }

        public static bool IsSignedIn { get; private set; }

        public static string UserName { get { return IsSignedIn ? LocalPlayerName : ""; } }

        /// <summary>The achievements reported so far.</summary>
        public static IReadOnlyCollection<string> Achievements { get { return s_achievements; } }

        public static void Authenticate(Action<bool> callback)
        {
            StandInFrames.Later(1, () =>
            {
                IsSignedIn = true;
                Debug.Log("[Social] signed in as " + LocalPlayerName);
                callback?.Invoke(true);
            });
        }

        public static void ReportAchievement(string achievementId, Action<bool> callback)
        {
            if (s_achievements.Add(achievementId))
            {
                Debug.Log("[Social] achievement " + achievementId);
            }
            callback?.Invoke(true);
        }

        /// <summary>The board keeps the player's best score, with the context sent along with it.</summary>
        public static void ReportScore(string leaderboardId, long score, ulong context, Action<bool> callback)
        {
            Debug.Log("[Social] score " + score + " (context " + context + ") on " + leaderboardId);
            if (!s_bestScores.TryGetValue(leaderboardId, out LeaderboardScore best) || score > best.Value)
            {
                s_bestScores[leaderboardId] = new LeaderboardScore { PlayerName = LocalPlayerName, Rank = 1, Value = score, FormattedValue = score.ToString(), Context = context };
            }
            callback?.Invoke(true);
        }

        /// <summary>The local player's best on the board (null if none was reported).</summary>
        public static LeaderboardScore GetBestScore(string leaderboardId)
        {
            return s_bestScores.TryGetValue(leaderboardId, out LeaderboardScore best) ? best : null;
        }

        /// <summary>The top scores: the local player's best is the only entry; null (a failure) when signed out.</summary>
        public static void LoadScores(string leaderboardId, bool friendsOnly, ScoreTimeScope timeScope, Action<LeaderboardScore[]> callback)
        {
            LeaderboardScore best = GetBestScore(leaderboardId);
            LeaderboardScore[] scores = !IsSignedIn ? null : best != null ? new[] { best } : new LeaderboardScore[0];
            StandInFrames.Later(1, () => callback(scores));
        }

        public static void ShowAchievements() { Debug.Log("[Social] achievements shown: " + string.Join(", ", s_achievements)); }

        public static void ShowLeaderboards() { Debug.Log("[Social] leaderboards shown"); }
    }
}
