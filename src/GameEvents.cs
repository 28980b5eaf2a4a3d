/*
 * Static event hub linking gameplay components. Each Trigger method raises its event only when a
 * handler is subscribed, so raising with no listeners does nothing rather than throwing. Game
 * listens to skip, launcher ready/start/over and slot-match events, subscribing in OnEnable and
 * unsubscribing in OnDisable, and raises OnGameStart, OnGameOver and OnKeepPlaying.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Purchasing;

public static class GameEvents
{
	public static event System.Action<GameConfig> OnGameStart;
	public static event System.Action<GameResults> OnGameOver;
	public static event System.Action OnGameSkip;
	public static event System.Action OnKeepPlaying;

	public static event System.Action OnLauncherReady;
	public static event System.Action OnLauncherStart;
	public static event System.Action OnLauncherOver;
	public static event System.Action<bool> OnLauncherLap;

	/// <summary>
	/// Carries the source slot, the matched slots and a combo count; Game only uses it to fire an
	/// animator trigger.
	/// </summary>
	public static event System.Action<Slot, List<Slot>, int> OnSlotsMatch;

	public static void TriggerOnGameStart(GameConfig gc)
	{
		if (OnGameStart != null)
		{
			OnGameStart(gc);
		}
	}

	public static void TriggerOnGameOver(GameResults gr)
	{
		if (OnGameOver != null)
		{
			OnGameOver(gr);
		}
	}

	public static void TriggerOnGameSkip()
	{
		if (OnGameSkip != null)
		{
			OnGameSkip();
		}
	}

	public static void TriggerOnKeepPlaying()
	{
		if (OnKeepPlaying != null)
		{
			OnKeepPlaying();
		}
	}

	public static void TriggerOnLauncherReady()
	{
		if (OnLauncherReady != null)
		{
			OnLauncherReady();
		}
	}

	public static void TriggerOnLauncherStart()
	{
		if (OnLauncherStart != null)
		{
			OnLauncherStart();
		}
	}

	public static void TriggerOnLauncherOver()
	{
		if (OnLauncherOver != null)
		{
			OnLauncherOver();
		}
	}

	public static void TriggerOnLauncherLap(bool clockwise)
	{
		if (OnLauncherLap != null)
		{
			OnLauncherLap(clockwise);
		}
	}

	public static void TriggerOnSlotsMatch(Slot source, List<Slot> slots, int combo)
	{
		if (OnSlotsMatch != null)
		{
			OnSlotsMatch(source, slots, combo);
		}
	}
}
