/*
 * Checks that SocialManager forwards achievements, scores and the leaderboard view to the platform
 * service once signed in, and drops them before sign-in.
 */
using PlatformSocial;
using UnityEngine;
using Xunit;

public class SocialManagerTests : EngineTest
{
    /// <summary>
    /// Each call passes both ids; Android reaches the service under the second id, iPhone under the
    /// first.
    /// </summary>
    [Theory]
    [InlineData(RuntimePlatform.Android, "ACHIEVEMENT_ID_MERGE_5", "LEADERBOARD_ID_HIGH_SCORE")]
    [InlineData(RuntimePlatform.IPhonePlayer, "laps.merge_5", "laps.high_score")]
    public void AchievementsAndScoresReachTheServiceUnderThePlatformsId(RuntimePlatform platform, string achievement, string leaderboard)
    {
        Application.platform = platform;
        BootGame();
        SocialManager social = SocialManager.Instance;

        social.CompleteAchievement("laps.merge_5", "ACHIEVEMENT_ID_MERGE_5");
        social.SubmitScore("laps.high_score", "LEADERBOARD_ID_HIGH_SCORE", 1200, 7);
        social.ShowLeaderboards();

        Assert.Equal(new[] { achievement }, SocialService.Achievements);
        Assert.Equal(1200, SocialService.GetBestScore(leaderboard).Value);
        // The score's context comes back as the 7 passed with it, held as an unsigned long.
        Assert.Equal(7ul, SocialService.GetBestScore(leaderboard).Context);
        Assert.Contains("[Social] leaderboards shown", EngineHost.Log);
    }

    [Fact]
    public void CallsBeforeSignInAreDropped()
    {
        // Program.Boot and Init alone leave the manager unavailable, unlike the BootGame used
        // above.
        Program.Boot();
        SocialManager.Instance.Init();
        Assert.False(SocialManager.Instance.IsAvailable);

        SocialManager.Instance.CompleteAchievement("laps.merge_5", "ACHIEVEMENT_ID_MERGE_5");
        SocialManager.Instance.SubmitScore("laps.endless", "LEADERBOARD_ID_ENDLESS", 300);
        // A frame passes so that any queued call would have reached the service.
        Frames(1);

        Assert.Empty(SocialService.Achievements);
        Assert.Null(SocialService.GetBestScore("LEADERBOARD_ID_ENDLESS"));
    }
}
