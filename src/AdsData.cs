/*
 * Holds serialized ad settings and exposes them through read-only properties: a rotation of
 * game-start ad entries, plus counts, delays and ratios for free games and keep-playing offers.
 * GetGameStartAd picks the entry for a start count by cycling through the array. It returns that
 * entry only when the entry is enabled and the player's remove-ads and skip-ads flags allow it,
 * and returns null otherwise.
 */
using System;
using Lorrorio.Core;
using UnityEngine;

[Serializable]
public class AdsData
{
	/// <summary>
	/// One slot in the game-start rotation; a slot can also be left null in the array, which makes
	/// its turn show nothing.
	/// </summary>
	[Serializable]
    public class GameStartAdData
	{
        public bool Enabled = true;
        public int RewardedLaps;
        public bool IgnoreRemoveAdsFlag;
        public bool IgnoreSkipAdsFlag;
        public string Placement;
	}

    [SerializeField] private GameStartAdData[] _gameStartAds;
    [SerializeField] private int _freeSpecialGameStartGames;
    [SerializeField] private int _freeEndlessGames;
    [SerializeField] private int _endlessMinSecondsDelay;
    [SerializeField] private int _keepPlayingMinGames;
    [SerializeField] private int _freeKeepPlayingGames;
    /// <summary>
    /// The Range attribute keeps the inspector value between 0 and 1.
    /// </summary>
    [SerializeField, Range(0f, 1f)] private float _keepPlayingHighScoreRatio;
    [SerializeField] private float _keepPlayingTime;
    [SerializeField] private int _keepPlayingExtraLaps;

    public GameStartAdData[] GameStartAds { get { return _gameStartAds; } }

    public int FreeSpecialGameStartGames { get { return _freeSpecialGameStartGames; } }
    public int FreeEndlessGames { get { return _freeEndlessGames; } }
    public int EndlessMinSecondsDelay { get { return _endlessMinSecondsDelay; } }

    public int KeepPlayingMinGames { get { return _keepPlayingMinGames; } }
    public int FreeKeepPlayingGames { get { return _freeKeepPlayingGames; } }
    public float KeepPlayingHighScoreRatio { get { return _keepPlayingHighScoreRatio; } }
    public float KeepPlayingTime { get { return _keepPlayingTime; } }
    public int KeepPlayingExtraLaps { get { return _keepPlayingExtraLaps; } }

    public GameStartAdData GetGameStartAd(int startCount, bool removeAds, bool skipAds)
    {
        // Wraps the start count round the array: with 3 entries, start 4 gives index 1, and a
        // negative count is clamped to index 0. The modulo needs a non-empty array, since a zero
        // length divides by zero.
        int idx = Mathf.Max(0, startCount) % _gameStartAds.Length;
        GameStartAdData data = _gameStartAds[idx];

        if (data != null)
        {
            if (data.Enabled)
			{
			    // A set remove-ads flag blocks the entry unless the entry ignores that flag; the
			    // skip-ads check below follows the same rule.
			    if (!removeAds || data.IgnoreRemoveAdsFlag)
                {
				    if (!skipAds || data.IgnoreSkipAdsFlag)
				    {
                        return data;
				    }
			    }
			}
		}

		return null;
	}
}
