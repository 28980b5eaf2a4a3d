using System;
using UnityEngine;

/// <summary>
/// What the game keeps about the player between sessions. JsonUtility does not keep a DateTime, so
/// the time stamps are stored as ticks; nor the wallet's dictionary, which nothing reads back.
/// </summary>
[Serializable]
public class ProfileData
{
	public int XP;
	public int GameCount;
	public int EndlessGameCount;
	public int ScoreSum;
	public int EndlessScoreSum;
	public int LifetimeHighScore;
	public int EndlessLifetimeHighScore;
	public int TodayHighScore;
	public int EndlessTodayHighScore;
	/// <summary>
	/// Seconds.
	/// </summary>
	public int PlayTime;
	public int KeepPlayingCount;
	public int AdsWatched;
	public int SessionCount;
	public int IAPCount;
	public int AdEndlessGameCount;
	public int SpecialGameStartCount;
	public int LastRateGameCount;
	public bool RemovedAds;
	public bool EasterEggFlag;
	public bool RatedGame;
	public Wallet Wallet = new Wallet();
	public GameInProgress GameInProgress = new GameInProgress();

	[SerializeField]
	private bool _unlockedEndless;
	[SerializeField]
	private long _todayTimeStamp;
	[SerializeField]
	private long _freeEndlessGameTimeStamp;

	public int TotalGameCount
	{
		get { return GameCount + EndlessGameCount; }
	}

	public bool UnlockedEndless
	{
		get { return _unlockedEndless; }
	}

	public DateTime TodayTimeStamp
	{
		get { return new DateTime(_todayTimeStamp); }
		set { _todayTimeStamp = value.Ticks; }
	}

	public DateTime FreeEndlessGameTimeStamp
	{
		get { return new DateTime(_freeEndlessGameTimeStamp); }
		set { _freeEndlessGameTimeStamp = value.Ticks; }
	}

	/// <summary>
	/// purchased is false for an unlock earned by XP; either way endless stays unlocked.
	/// </summary>
	public void UnlockEndless(bool purchased)
	{
		_unlockedEndless = true;
	}

	/// <summary>
	/// The mode's score sum over its game count, rounded down; 0 before the first game.
	/// </summary>
	public int GetAverageScore(bool endless)
	{
		int count = endless ? EndlessGameCount : GameCount;
		return count > 0 ? (endless ? EndlessScoreSum : ScoreSum) / count : 0;
	}
}
