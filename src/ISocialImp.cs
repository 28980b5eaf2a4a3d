/*
 * Contract for a social platform backend covering sign-in, achievements, score submission and
 * leaderboards, plus the ScoreData record that top-score queries return.
 */
using System;
using System.Collections.Generic;

public interface ISocialImp
{
    void Authenticate();

    bool IsAvailable();

    string GetUserName();

    void CompleteAchievement(string id);

    void ShowAchievements();

    void SubmitScore(string id, int score, ulong meta);

    void ShowLeaderboards();

    /// <summary>
    /// Results come back through onSuccess as a list; onFail takes no arguments, so callers get no
    /// failure detail.
    /// </summary>
    void FetchTopScoresData(string id, bool friendsOnly, ScoreData.TimeScope timeScope,
        Action<List<ScoreData>> onSuccess, Action onFail);
}

public struct ScoreData
{
    public string Alias;
    public int Rank;
    public long Value;
    public string FormattedValue;
    public ulong Context;

    public enum TimeScope
    {
        daily,
        weekly,
        allTime
    }
}
