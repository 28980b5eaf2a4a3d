// Stand-in for the IronSource ads SDK, rewarded videos only (no IronSource code; written for this project's
// callers). Nothing is shown: from the frame after init with the rewarded-video unit a video is available, and
// showing it sends opened, started, ended, rewarded and closed, one a frame over the next frames.
using System;

public class IronSource
{
    private static readonly IronSource s_agent = new IronSource();
    private static bool s_initialized;
    private static bool s_loaded;
    private static bool s_showing;

    static IronSource()
    {
        UnityEngine.EngineHost.ResetHooks += () =>
        {
            s_initialized = false;
            s_loaded = false;
            s_showing = false;
        };
    }

    public static IronSource Agent { get { return s_agent; } }

    /// <summary>
    /// The appKey is never checked or sent anywhere, whereas the real SDK needs a valid key before
    /// it loads any ads.
    /// </summary>
    public void init(string appKey, params string[] adUnits)
    {
        UnityEngine.Debug.Log("[IronSource] init " + string.Join(", ", adUnits));
        if (Array.IndexOf(adUnits, IronSourceAdUnits.REWARDED_VIDEO) >= 0 && !s_initialized)
        {
            s_initialized = true;
            Later(1, () =>
            {
                s_loaded = true;
                IronSourceEvents.RewardedVideoAvailabilityChanged(true);
            });
        }
    }

    /// <summary>
    /// Both do nothing here, whereas the real SDK uses them to watch network changes and to pause
    /// and resume along with the app.
    /// </summary>
    public void shouldTrackNetworkState(bool track) { }

    public void onApplicationPause(bool isPaused) { }

    /// <summary>Available from the frame after init, and not while a video is showing.</summary>
    public bool isRewardedVideoAvailable() { return s_loaded && !s_showing; }

    public void showRewardedVideo(string placementName)
    {
        if (!isRewardedVideoAvailable())
        {
            // A failure here is always this fixed code and text, sent one frame later.
            Later(1, () => IronSourceEvents.RewardedVideoAdShowFailed(new IronSourceError(509, "Show Fail - No ads to show")));
            return;
        }
        UnityEngine.Debug.Log("[IronSource] showing rewarded video, placement " + placementName);
        s_showing = true;
        IronSourcePlacement placement = new IronSourcePlacement(placementName, "Reward", 1);
        Later(1, IronSourceEvents.RewardedVideoAdOpened);
        Later(2, IronSourceEvents.RewardedVideoAdStarted);
        Later(3, IronSourceEvents.RewardedVideoAdEnded);
        Later(4, () => IronSourceEvents.RewardedVideoAdRewarded(placement));
        Later(5, () =>
        {
            s_showing = false;
            IronSourceEvents.RewardedVideoAdClosed();
        });
    }

    private static void Later(int frames, Action action) { UnityEngine.StandInFrames.Later(frames, action); }
}

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
}

public class IronSourcePlacement
{
    private readonly string m_placementName;
    private readonly string m_rewardName;
    private readonly int m_rewardAmount;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        m_placementName = placementName;
        m_rewardName = rewardName;
        m_rewardAmount = rewardAmount;
    }

    public override string ToString() { return m_placementName + " : " + m_rewardName + " : " + m_rewardAmount; }
}

public class IronSourceError
{
    private readonly int m_code;
    private readonly string m_description;

    public IronSourceError(int errorCode, string errorDescription)
    {
        m_code = errorCode;
        m_description = errorDescription;
    }

    public override string ToString() { return m_code + " : " + m_description; }
}

public static class IronSourceEvents
{
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    internal static void RewardedVideoAdOpened() { onRewardedVideoAdOpenedEvent?.Invoke(); }
    internal static void RewardedVideoAdClosed() { onRewardedVideoAdClosedEvent?.Invoke(); }
    internal static void RewardedVideoAdStarted() { onRewardedVideoAdStartedEvent?.Invoke(); }
    internal static void RewardedVideoAdEnded() { onRewardedVideoAdEndedEvent?.Invoke(); }
    internal static void RewardedVideoAvailabilityChanged(bool available) { onRewardedVideoAvailabilityChangedEvent?.Invoke(available); }
    internal static void RewardedVideoAdRewarded(IronSourcePlacement placement) { onRewardedVideoAdRewardedEvent?.Invoke(placement); }
    internal static void RewardedVideoAdShowFailed(IronSourceError error) { onRewardedVideoAdShowFailedEvent?.Invoke(error); }
}
