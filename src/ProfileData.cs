using System;
using UnityEngine;

/// <summary>
/// What the game keeps about the player between sessions. JsonUtility keeps neither a DateTime nor
/// the wallet's dictionary, so the time stamps are stored as ticks and the wallet as its balances.
/// </summary>
[Serializable]
public class ProfileData : ISerializationCallbackReceiver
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
	/// <summary>
	/// Kept apart from the unlock itself, so a bought unlock can be told from one earned by XP.
	/// </summary>
	[SerializeField]
	private bool _purchasedEndless;
	[SerializeField]
	private long _todayTimeStamp;
	[SerializeField]
	private long _freeEndlessGameTimeStamp;
	[SerializeField]
	private CurrencyAmount[] _walletBalances;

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
	/// purchased is false for an unlock earned by XP.
	/// </summary>
	public void UnlockEndless(bool purchased)
	{
		_unlockedEndless = true;
		_purchasedEndless |= purchased;
	}

	/// <summary>
	/// The mode's score sum over its game count, rounded down; 0 before the first game.
	/// </summary>
	public int GetAverageScore(bool endless)
	{
		int count = endless ? EndlessGameCount : GameCount;
		return count > 0 ? (endless ? EndlessScoreSum : ScoreSum) / count : 0;
	}

	public void OnBeforeSerialize()
	{
		Currency[] currencies = (Currency[])Enum.GetValues(typeof(Currency));
		_walletBalances = new CurrencyAmount[currencies.Length];
		for (int i = 0; i < currencies.Length; ++i)
		{
			_walletBalances[i] = new CurrencyAmount(currencies[i], Wallet.Get(currencies[i]));
		}
	}

	public void OnAfterDeserialize()
	{
		Wallet = new Wallet();
		for (int i = 0; i < _walletBalances.Length; ++i)
		{
			Wallet.Add(_walletBalances[i]);
		}
	}
}
