using System.Collections.Generic;
using Lorrorio.Core;
using UnityEngine;

/// <summary>
/// The game's balancing values, served by LiveBalancingManager. Balls are listed from the lowest
/// value up, each the merge of the one before; a ball is saved and compared by its index there.
/// Match data is listed by match size, the last entry serving every larger match.
/// </summary>
public class LiveBalancingData : ScriptableObject
{
	[Header("PROFILE")]
	[SerializeField]
	private CurrencyAmount[] _walletStartValues;
	[SerializeField]
	private AdsData _adsData;
	[SerializeField]
	private XPData _xpData;
	[SerializeField]
	private int _endlessLevelRequired;
	[SerializeField]
	private int _easterEggPermanentExtraLaps;

	[Header("LAUNCHER")]
	[SerializeField]
	private float _launcherSpeed;
	[SerializeField]
	private float _ballLaunchSpeed;
	[SerializeField]
	private float _ballMoveSpeed;
	[SerializeField]
	private float _launcherRewindAngle;
	[SerializeField]
	private float _launcherRewindSpeed;

	[Header("BALLS")]
	[SerializeField]
	private List<BallData> _ballData;
	/// <summary>
	/// Scales the weight of the ball just drawn when the next one is drawn.
	/// </summary>
	[SerializeField]
	private float _repeatWeightMultiplier;
	[SerializeField]
	private int _minInitBallCount;
	[SerializeField]
	private int _maxInitBallCount;

	[Header("MATCHES")]
	[SerializeField]
	private List<MatchData> _matchData;
	[SerializeField]
	private float _multiplierTime;
	[SerializeField]
	private int _comboExtraLaps;

	[Header("FTUE")]
	[SerializeField]
	private List<FtuePageData> _ftuePages;
	[SerializeField]
	private int _ftueCurrentBallDataIdx;
	[SerializeField]
	private int _ftueNextBallDataIdx;
	[SerializeField]
	private List<int> _ftueGridBallDataIdx;
	[SerializeField]
	private int _ftueXPHelpPopupGameCount;
	[SerializeField]
	private int _ftueDoubleXPPopupGameCountOffset;

	[Header("RATING")]
	[SerializeField]
	private int _rateMinGames;
	[SerializeField]
	private int _rateGameInterval;
	[SerializeField]
	private float _rateMinHighScoreRatio;

	public CurrencyAmount[] WalletStartValues { get { return _walletStartValues; } }
	public AdsData AdsData { get { return _adsData; } }
	public XPData XPData { get { return _xpData; } }
	/// <summary>
	/// 0-based level, as XPData counts them.
	/// </summary>
	public int EndlessLevelRequired { get { return _endlessLevelRequired; } }
	public int EasterEggPermanentExtraLaps { get { return _easterEggPermanentExtraLaps; } }

	/// <summary>
	/// Degrees per second.
	/// </summary>
	public float LauncherSpeed { get { return _launcherSpeed; } }
	/// <summary>
	/// World units per second.
	/// </summary>
	public float BallLaunchSpeed { get { return _ballLaunchSpeed; } }
	public float BallMoveSpeed { get { return _ballMoveSpeed; } }
	public float LauncherRewindAngle { get { return _launcherRewindAngle; } }
	public float LauncherRewindSpeed { get { return _launcherRewindSpeed; } }

	public int MinInitBallCount { get { return _minInitBallCount; } }
	public int MaxInitBallCount { get { return _maxInitBallCount; } }

	/// <summary>
	/// Seconds a raised multiplier lasts before it drops a step.
	/// </summary>
	public float MultiplierTime { get { return _multiplierTime; } }
	public int ComboExtraLaps { get { return _comboExtraLaps; } }

	public int FtueCurrentBallDataIdx { get { return _ftueCurrentBallDataIdx; } }
	public int FtueNextBallDataIdx { get { return _ftueNextBallDataIdx; } }
	/// <summary>
	/// The balls of the first game, for the board's first slots in slot order.
	/// </summary>
	public List<int> FtueGridBallDataIdx { get { return _ftueGridBallDataIdx; } }
	public int FtueXPHelpPopupGameCount { get { return _ftueXPHelpPopupGameCount; } }
	public int FtueDoubleXPPopupGameCountOffset { get { return _ftueDoubleXPPopupGameCountOffset; } }

	public int RateMinGames { get { return _rateMinGames; } }
	public int RateGameInterval { get { return _rateGameInterval; } }
	public float RateMinHighScoreRatio { get { return _rateMinHighScoreRatio; } }

	/// <summary>
	/// -1 for null or a ball that is not in the list.
	/// </summary>
	public int GetBallDataIdx(BallData data)
	{
		return _ballData.IndexOf(data);
	}

	/// <summary>
	/// With allowNull, null for an index outside the list (-1 is an empty slot); otherwise the index
	/// is clamped to the list, so a merge past the top value gives the top value again.
	/// </summary>
	public BallData GetBallData(int idx, bool allowNull = false)
	{
		if (allowNull)
		{
			return idx >= 0 && idx < _ballData.Count ? _ballData[idx] : null;
		}
		return _ballData[Mathf.Clamp(idx, 0, _ballData.Count - 1)];
	}

	/// <summary>
	/// A weighted random draw. Mandatory balls can always be drawn, the others only below the
	/// highest index made so far, so the balls handed out stay under the player's best; the ball
	/// drawn just before has its weight scaled. The buffer is scratch space, refilled on each call.
	/// </summary>
	public BallData GetNextBallData(List<WeightedValue<BallData>> buffer, BallData previous = null, int highestIdx = 0)
	{
		buffer.Clear();
		float total = 0f;
		for (int i = 0; i < _ballData.Count; ++i)
		{
			BallData data = _ballData[i];
			float weight = data == previous ? data.Weight * _repeatWeightMultiplier : data.Weight;
			if (weight > 0f && (data.Mandatory || i < highestIdx))
			{
				buffer.Add(new WeightedValue<BallData>(data, weight));
				total += weight;
			}
		}

		float pick = Random.value * total;
		for (int i = 0; i < buffer.Count; ++i)
		{
			pick -= buffer[i].Weight;
			if (pick < 0f)
			{
				return buffer[i].Value;
			}
		}
		// Random.value can be exactly 1, which lands past the last weight.
		return buffer.Count > 0 ? buffer[buffer.Count - 1].Value : null;
	}

	/// <summary>
	/// The help page shown before the game with this number (0 is the first game), or null.
	/// </summary>
	public FtuePageData GetFtuePageData(int totalGames)
	{
		return _ftuePages.Find(page => page.Game == totalGames);
	}

	public bool IsEndlessUnlocked(int xp)
	{
		return _xpData.GetLevel(xp) >= _endlessLevelRequired;
	}

	public bool IsMatch(int count)
	{
		return GetMatchData(count).IsMatch;
	}

	public MatchData GetMatchData(int count)
	{
		return _matchData[Mathf.Clamp(count, 0, _matchData.Count - 1)];
	}
}
