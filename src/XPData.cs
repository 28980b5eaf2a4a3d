using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player levels by XP. Levels are 0-based and listed by rising XP, the first at 0 XP; the level
/// shown to the player is one more. At the last level the next level is the last one itself, and
/// its progress is full.
/// </summary>
[Serializable]
public class XPData
{
	[SerializeField]
	private float _xpPerPoint;
	[SerializeField]
	private List<XPLevelData> _levels;

	/// <summary>
	/// XP earned for each point scored.
	/// </summary>
	public float XPPerPoint
	{
		get { return _xpPerPoint; }
	}

	/// <summary>
	/// The highest level whose XP has been reached.
	/// </summary>
	public int GetLevel(int xp)
	{
		int level = 0;
		while (level < GetMaxLevel() && xp >= _levels[level + 1].XP)
		{
			++level;
		}
		return level;
	}

	public int GetMaxLevel()
	{
		return _levels.Count - 1;
	}

	public int GetVisualLevel(int xp)
	{
		return GetLevel(xp) + 1;
	}

	public XPLevelData GetXPLevelData(int xp)
	{
		return _levels[GetLevel(xp)];
	}

	public XPLevelData GetNextXPLevelData(int xp)
	{
		return _levels[Mathf.Min(GetLevel(xp) + 1, GetMaxLevel())];
	}

	/// <summary>
	/// How far xp has come from its level's XP to the next level's, 0 to 1.
	/// </summary>
	public float GetNextLevelProgress01(int xp)
	{
		XPLevelData current = GetXPLevelData(xp);
		XPLevelData next = GetNextXPLevelData(xp);
		return next == current ? 1f : Mathf.Clamp01((float)(xp - current.XP) / (next.XP - current.XP));
	}
}
