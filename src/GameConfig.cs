/*
 * Plain data handed to Game.Setup and passed on to progress monitor, grid and launcher; Game sets
 * UsedKeepPlaying during play.
 */
using System.Collections.Generic;

using UnityEngine;

public class GameConfig
{
	public bool Resumed;
	public bool Endless;
	public bool UsedKeepPlaying;
	public int Score;
	public int Laps;
	public int Multiplier;
	public float MultiplierTimer;
	public BallData CurrentBallData;
	public BallData NextBallData;
	public List<BallData> GridBallData;
}
