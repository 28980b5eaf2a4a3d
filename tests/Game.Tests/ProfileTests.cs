/*
 * Checks that profile data survives a save and a fresh boot, which app lifecycle events save it,
 * and the score and unlock arithmetic of ProfileData. Saves are counted through
 * SystemEvents.OnSaveProfile, which is subscribed in the constructor and unsubscribed in Dispose.
 * Reboot resets the engine host onto the same data folder, boots the game and runs one second so
 * that the profile loads from disk.
 */
using System;
using UnityEngine;
using Xunit;

public class ProfileTests : EngineTest
{
    private int _saves;

    public ProfileTests()
    {
        SystemEvents.OnSaveProfile += CountSave;
    }

    public override void Dispose()
    {
        SystemEvents.OnSaveProfile -= CountSave;
        base.Dispose();
    }

    private void CountSave()
    {
        ++_saves;
    }

    /// <summary>A fresh boot of the game from the same data folder.</summary>
    private Profile Reboot()
    {
        // Reusing DataFolder is what lets the second boot read the save made by the first.
        EngineHost.Reset(DataFolder);
        Program.Boot();
        EngineHost.Run(1f);
        return Profile.Instance;
    }

    [Fact]
    public void SavedValuesComeBackAfterAFreshBoot()
    {
        Profile profile = Reboot();
        Assert.True(profile.IsNew);
        ProfileData data = profile.Data;
        data.XP = 420;
        data.GameCount = 3;
        data.RemovedAds = true;
        // UnlockEndless with false still reads back as unlocked after the reboot.
        data.UnlockEndless(false);
        data.TodayTimeStamp = new DateTime(2026, 5, 4, 13, 30, 0);
        data.GameInProgress.Valid = true;
        data.GameInProgress.MultiplierTimer = 2.5f;
        data.GameInProgress.GridBallDataIdx.AddRange(new[] { 0, -1, 3 });
        profile.SaveLocal();
        Assert.Equal(1, _saves);

        profile = Reboot();
        Assert.False(profile.IsNew);
        data = profile.Data;
        Assert.Equal(420, data.XP);
        // GameCount is read back through TotalGameCount.
        Assert.Equal(3, data.TotalGameCount);
        Assert.True(data.RemovedAds);
        Assert.True(data.UnlockedEndless);
        Assert.Equal(new DateTime(2026, 5, 4, 13, 30, 0), data.TodayTimeStamp);
        Assert.True(data.GameInProgress.Valid);
        Assert.Equal(2.5f, data.GameInProgress.MultiplierTimer);
        // The round resumes at once and saves its board again, one entry a slot.
        Assert.Equal(new[] { 0, -1, 3 }, data.GameInProgress.GridBallDataIdx.GetRange(0, 3));
    }

    [Fact]
    public void PausingAndQuittingSaveResumingDoesNot()
    {
        Profile profile = Reboot();
        profile.Data.XP = 5;
        // Resuming (pause false) does not save, but pausing does, and so does quitting, which is
        // why the next reboot sees XP 7.
        EngineHost.PauseApplication(false);
        Assert.Equal(0, _saves);
        EngineHost.PauseApplication(true);
        Assert.Equal(1, _saves);
        profile.Data.XP = 7;
        EngineHost.QuitApplication();
        Assert.Equal(2, _saves);
        Assert.Equal(7, Reboot().Data.XP);
    }

    [Fact]
    public void AverageScoreAndEndlessUnlockFollowTheMode()
    {
        ProfileData data = new ProfileData();
        // With no games the average is 0 rather than a division by zero.
        Assert.Equal(0, data.GetAverageScore(false));
        data.GameCount = 3;
        data.ScoreSum = 100;
        data.EndlessGameCount = 1;
        data.EndlessScoreSum = 40;
        // The average is an integer: 100 over 3 games gives 33, and the endless 40 over 1 game
        // gives 40.
        Assert.Equal(33, data.GetAverageScore(false));
        Assert.Equal(40, data.GetAverageScore(true));
        Assert.False(data.UnlockedEndless);
        data.UnlockEndless(true);
        Assert.True(data.UnlockedEndless);
    }
}
