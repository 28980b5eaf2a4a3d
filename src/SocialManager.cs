using Lorrorio.Core;
using UnityEngine;

/// <summary>
/// Achievements and leaderboards on the platform's game service. Each call names the iOS id first and
/// the Android id second; the one of the running platform is sent. Calls made before sign-in, or after
/// it failed, are dropped.
/// </summary>
public class SocialManager : IndestructibleSingletonBehaviour<SocialManager>
{
    private ISocialImp _imp;

    public bool IsAvailable
    {
        get { return _imp != null && _imp.IsAvailable(); }
    }

    public void Init()
    {
        if (_imp == null)
        {
            _imp = new PlatformSocialImp();
        }

        _imp.Authenticate();
    }

    public void CompleteAchievement(string iosId, string androidId)
    {
        if (IsAvailable)
        {
            _imp.CompleteAchievement(GetPlatformId(iosId, androidId));
        }
    }

    public void SubmitScore(string iosId, string androidId, int score, ulong meta = 0)
    {
        if (IsAvailable)
        {
            _imp.SubmitScore(GetPlatformId(iosId, androidId), score, meta);
        }
    }

    public void ShowLeaderboards()
    {
        if (IsAvailable)
        {
            _imp.ShowLeaderboards();
        }
    }

    private static string GetPlatformId(string iosId, string androidId)
    {
        return Application.platform == RuntimePlatform.IPhonePlayer ? iosId : androidId;
    }
}
