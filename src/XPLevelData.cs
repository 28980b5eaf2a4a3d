using System;
using UnityEngine;

/// <summary>
/// One player level: the XP that reaches it and the laps a normal game starts with at it.
/// </summary>
[Serializable]
public class XPLevelData
{
	[SerializeField]
	private int _xp;
	[SerializeField]
	private int _startLaps;

	public int XP
	{
		get { return _xp; }
	}

	public int StartLaps
	{
		get { return _startLaps; }
	}
}
