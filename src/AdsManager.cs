using System;
using System.Collections;
using Lorrorio.Core;
using UnityEngine;

/// <summary>
/// Shows rewarded videos through IronSource. The game is paused until both the close event and a
/// result event (rewarded or failed) have arrived, in either order.
/// </summary>
public class AdsManager : IndestructibleSingletonBehaviour<AdsManager>
{
    private Action<bool> _callback;
    private bool _closed;
    private bool _processed;
    private bool _success;

    public bool IsRewardedVideoAvailable
    {
        get
        {
            return IronSource.Agent.isRewardedVideoAvailable();
        }
    }

    public void Init(string iOSAppKey, string androidAppKey)
    {
        string appKey = androidAppKey;

        IronSource.Agent.init(appKey, IronSourceAdUnits.REWARDED_VIDEO);
        IronSource.Agent.shouldTrackNetworkState(true);
    }

    #region LISTENERS
    /// <summary>
    /// Subscriptions follow the enabled state, so a disabled manager receives no SDK callbacks and
    /// handlers are not added twice.
    /// </summary>
    private void OnEnable()
    {
        //Rewarded Videos
        IronSourceEvents.onRewardedVideoAdOpenedEvent += OnRewardedVideoAdOpened;
        IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoAdClosed;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += OnRewardedVideoAvailabilityChanged;
        IronSourceEvents.onRewardedVideoAdStartedEvent += OnRewardedVideoAdStarted;
        IronSourceEvents.onRewardedVideoAdEndedEvent += OnRewardedVideoAdEnded;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardedVideoAdRewarded;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += OnRewardedVideoAdShowFailed;
    }

    private void OnDisable()
    {
        //Rewarded Videos
        IronSourceEvents.onRewardedVideoAdOpenedEvent -= OnRewardedVideoAdOpened;
        IronSourceEvents.onRewardedVideoAdClosedEvent -= OnRewardedVideoAdClosed;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= OnRewardedVideoAvailabilityChanged;
        IronSourceEvents.onRewardedVideoAdStartedEvent -= OnRewardedVideoAdStarted;
        IronSourceEvents.onRewardedVideoAdEndedEvent -= OnRewardedVideoAdEnded;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewardedVideoAdRewarded;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent -= OnRewardedVideoAdShowFailed;
    }

    //Invoked when the RewardedVideo ad view has opened.
    //Your Activity will lose focus. Please avoid performing heavy 
    //tasks till the video ad will be closed.
    private void OnRewardedVideoAdOpened()
    {
    }

    //Invoked when the RewardedVideo ad view is about to be closed.
    //Your activity will now regain its focus.
    private void OnRewardedVideoAdClosed()
    {
		// Closing alone does not finish the flow when the reward event has not arrived yet.
		_closed = true;
        CheckForCompletion();
    }

    //Invoked when there is a change in the ad availability status.
    //@param - available - value will change to true when rewarded videos are available. 
    //You can then show the video by calling showRewardedVideo().
    //Value will change to false when no videos are available.
    private void OnRewardedVideoAvailabilityChanged(bool available)
    {
    }

    //Invoked when the user starts viewing the ad.
    private void OnRewardedVideoAdStarted()
    {
    }

    //Invoked when the user finish viewing the ad.
    private void OnRewardedVideoAdEnded()
    {
        // Ending the video finishes nothing by itself. It only completes if close and result were
        // already recorded.
        CheckForCompletion();
    }

    //Invoked when the user completed the video and should be rewarded.
    //Info contains the reward that the user will recieve which is represented 
    //by the IronSourcePlacement object.
    private void OnRewardedVideoAdRewarded(IronSourcePlacement placement)
    {
        // Counted on the reward event only, so failed or unavailable videos are not counted.
        SingletonBehaviour<Profile>.Instance.Data.AdsWatched++;
        _success = true;
		_processed = true;
        CheckForCompletion();
    }

    //Invoked when RewardedVideo call to show a rewarded video has failed
    //Info contains description of the failure.
    private void OnRewardedVideoAdShowFailed(IronSourceError error)
    {
        Debug.LogError(error.ToString());
		_success = false;
		_processed = true;
        CheckForCompletion();
    }
    #endregion

    /// <summary>
    /// Audio and time stay paused from here until CheckForCompletion resumes them. A new call
    /// replaces any callback that is still pending.
    /// </summary>
    public void ShowRewardedVideo(string placement, Action<bool> callback)
	{
        AudioListener.pause = true;
		TimeManager.Instance.Pause();
		_callback = callback;

		if (IsRewardedVideoAvailable)
		{
			// Clear leftovers so only events from this show can complete it.
			_closed = false;
			_processed = false;
			_success = false;
            IronSource.Agent.showRewardedVideo(placement);
		}
		else
		{
			// With no video available, report failure at once through the same path, so the pause
			// is undone and the callback still fires.
			_closed = true;
			_processed = true;
			_success = false;
			CheckForCompletion();
		}
    }

    private IEnumerator EditorSimCR()
    {
        yield return new WaitForSecondsRealtime(1.0f);

        _closed = true;

        yield return new WaitForSecondsRealtime(1.0f);

        _processed = true;
        _success = true;

        CheckForCompletion();
    }

    private void OnApplicationPause(bool paused)
    {
        // The SDK must be told about app pause and resume.
        IronSource.Agent.onApplicationPause(paused);
    }

    /// <summary>
    /// Runs once both flags are set. It resumes audio and time, calls the callback exactly once,
    /// and then resets state for the next show.
    /// </summary>
    private void CheckForCompletion()
    {
		if (_closed && _processed)
		{
            AudioListener.pause = false;
            TimeManager.Instance.UnPause();

			if (_callback != null)
			{
				_callback(_success);
				// Cleared so late or duplicate SDK events cannot invoke it again.
				_callback = null;
			}

			_closed = false;
			_processed = false;
			_success = false;
		}
    }
}
