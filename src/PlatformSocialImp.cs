/*
 * Adapts ISocialImp to SocialService, mostly by direct forwarding. The only work it adds is
 * logging the sign-in result, passing no callbacks on reports, and turning a score load into
 * ScoreData for the caller's callbacks.
 */
using System;
using System.Collections.Generic;
using PlatformSocial;
using UnityEngine;

/// <summary>
/// ISocialImp on the platform's game service; each member forwards to it.
/// </summary>
public class PlatformSocialImp : ISocialImp
{
    public void Authenticate()
    {
        // Nothing is returned to the caller; IsAvailable reads the signed-in state afterwards.
        SocialService.Authenticate((success) =>
        {
            Debug.Log("Social authentication: " + (success ? "signed in as " + SocialService.UserName : "failed"));
        });
    }

    public bool IsAvailable()
    {
        return SocialService.IsSignedIn;
    }

    public string GetUserName()
    {
        return SocialService.UserName;
    }

    public void CompleteAchievement(string id)
    {
        // No callback is passed, so the outcome of the report is not seen here; SubmitScore does
        // the same.
        SocialService.ReportAchievement(id, null);
    }

    public void ShowAchievements()
    {
        SocialService.ShowAchievements();
    }

    public void SubmitScore(string id, int score, ulong meta)
    {
        SocialService.ReportScore(id, score, meta, null);
    }

    public void ShowLeaderboards()
    {
        SocialService.ShowLeaderboards();
    }

    public void FetchTopScoresData(string id, bool friendsOnly, ScoreData.TimeScope timeScope,
        Action<List<ScoreData>> onSuccess, Action onFail)
    {
        // daily maps to Today, weekly to Week, and any other scope to AllTime.
        ScoreTimeScope scope = timeScope == ScoreData.TimeScope.daily ? ScoreTimeScope.Today
            : timeScope == ScoreData.TimeScope.weekly ? ScoreTimeScope.Week : ScoreTimeScope.AllTime;

        SocialService.LoadScores(id, friendsOnly, scope, (scores) =>
        {
            // Null scores mean failure, while an empty array still succeeds with an empty list.
            // Either callback may be null.
            if (scores == null)
            {
                if (onFail != null)
                {
                    onFail();
                }
                return;
            }

            List<ScoreData> data = new List<ScoreData>();
            for (int i = 0; i < scores.Length; ++i)
            {
                data.Add(new ScoreData
                {
                    Alias = scores[i].PlayerName,
                    Rank = scores[i].Rank,
                    Value = scores[i].Value,
                    FormattedValue = scores[i].FormattedValue,
                    Context = scores[i].Context
                });
            }

            if (onSuccess != null)
            {
                onSuccess(data);
            }
        });
    }
}
