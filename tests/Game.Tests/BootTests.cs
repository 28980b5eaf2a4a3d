/*
 * Runs the full boot and the rewarded-video flow: a first boot with its language, services, new
 * profile and scene change, a second boot over the same data folder, and rewarded videos that
 * pause time and audio until they finish. Most tests start with BootGame and then step the engine
 * host.
 */
using System;
using System.Reflection;
using Facebook.Unity;
using PlatformNotifications;
using PlatformRecording;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests : EngineTest
{
    [Fact]
    public void BootBringsUpTheServicesAndHandsOverToTheGameScene()
    {
        Application.systemLanguage = SystemLanguage.French;
        Program.Boot();
        // The notifications come last, once the store and the balancing data are ready.
        while (!NotificationService.IsRegistered)
        {
            // The wait gives up once five seconds of engine time have passed.
            Assert.True(Time.realtimeSinceStartup < 5f);
            EngineHost.Step();
        }
        Assert.True(IAPManager.Instance.IsInitialized);
        Assert.True(LiveBalancingManager.Instance.IsInitialized);
        EngineHost.Run(0.5f);

        // The French system language picks the French strings.
        Assert.Equal("Oui", "txt_yes".Localize());
        Assert.True(AdsManager.Instance.IsRewardedVideoAvailable);
        Assert.True(SocialManager.Instance.IsAvailable);
        Assert.True(FB.IsInitialized);
        Assert.Contains("[Facebook] ActivateApp", EngineHost.Log);
        Assert.True(RecordingService.IsSupported);
        Assert.True(Profile.Instance.IsNew);
        Assert.Equal(LiveBalancingManager.Instance.Data.WalletStartValues[0].Amount,
            Profile.Instance.Data.Wallet.Get(LiveBalancingManager.Instance.Data.WalletStartValues[0].Currency));
        Assert.Equal(1, Profile.Instance.Data.SessionCount);
        Assert.False(SceneManager.GetSceneByName(Scenes.Boot).IsValid());
        Assert.True(SceneManager.GetSceneByName(Scenes.Game).isLoaded);
    }

    [Fact]
    public void ASecondBootReadsTheProfileAndTheSavedLanguage()
    {
        BootGame();
        LocalSettings.Language = SystemLanguage.German;
        // The quit and reset keep the data folder, so the second boot reads the saved profile and
        // language.
        EngineHost.QuitApplication();
        EngineHost.Reset(DataFolder);
        BootGame();
        Assert.Equal("Ja", "txt_yes".Localize());
        Assert.False(Profile.Instance.IsNew);
        Assert.Equal(2, Profile.Instance.Data.SessionCount);
        Assert.Equal(0, Profile.Instance.Data.Wallet.Get(Currency.soft));
    }

    [Fact]
    public void ARewardedVideoHoldsTheGameUntilTheRewardAndTheCloseHaveCome()
    {
        BootGame();
        int calls = 0;
        bool rewarded = false;
        // The reward handler checks that the show's callback has not run yet when the reward
        // arrives.
        Action<IronSourcePlacement> onReward = p => Assert.Equal(0, calls);
        IronSourceEvents.onRewardedVideoAdRewardedEvent += onReward;
        AdsManager.Instance.ShowRewardedVideo("rewarded_gamestart", ok => { calls++; rewarded = ok; });
        Assert.True(AudioListener.pause);
        Assert.True(TimeManager.Instance.IsPaused);
        EngineHost.Run(0.5f);
        // The event is static, so the handler is removed before the test ends.
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= onReward;
        Assert.Equal(1, calls);
        Assert.True(rewarded);
        Assert.False(AudioListener.pause);
        Assert.False(TimeManager.Instance.IsPaused);
        Assert.Equal(1, Profile.Instance.Data.AdsWatched);
    }

    [Fact]
    public void AVideoClosedBeforeItsRewardCompletesOnTheReward()
    {
        BootGame();
        int calls = 0;
        AdsManager.Instance.ShowRewardedVideo("rewarded_gamestart", ok => calls++);
        // The SDK may send the close first.
        FieldInfo closed = typeof(IronSourceEvents).GetField("onRewardedVideoAdClosedEvent", BindingFlags.Static | BindingFlags.NonPublic);
        ((Action)closed.GetValue(null))();
        // The close alone does not end the show; time stays paused until the reward comes.
        Assert.True(TimeManager.Instance.IsPaused);
        EngineHost.Run(0.5f);
        Assert.Equal(1, calls);
        Assert.False(TimeManager.Instance.IsPaused);
    }

    [Fact]
    public void WithNoVideoTheShowFailsAtOnce()
    {
        BootGame();
        AdsManager.Instance.ShowRewardedVideo("rewarded_gamestart", ok => { });
        bool? result = null;
        AdsManager.Instance.ShowRewardedVideo("rewarded_gamestart_forced", ok => result = ok);
        // The forced placement reports failure synchronously, before any frame runs.
        Assert.False(result);
        Assert.False(TimeManager.Instance.IsPaused);
        Assert.False(AudioListener.pause);
    }
}
