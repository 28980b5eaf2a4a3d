using System;
using System.Collections.Generic;

/// <summary>
/// The round being played, saved in the profile so that it resumes on the next start. Balls are
/// kept as indices into the balancing data's ball list.
/// </summary>
[Serializable]
public class GameInProgress
{
	public bool Valid;
	public bool Endless;
	public bool UsedKeepPlaying;
	public int Score;
	public int Laps;
	public int Multiplier;
	public float MultiplierTimer;
	public int CurrentBallDataIdx;
	public int NextBallDataIdx;
	/// <summary>
	/// One entry per board slot, in slot order; -1 is an empty slot.
	/// </summary>
	public List<int> GridBallDataIdx = new List<int>();
}
