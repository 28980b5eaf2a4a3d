/*
 * Owns the board's slots. Setup places inactive balls from the config's per-slot data, Fill
 * reveals them one at a time, and ConsumeBorderBalls clears border slots after a keep-playing.
 * Animating stays true while either coroutine runs, and Game waits on it. Game also uses
 * IsBorderFull to end play and FillGridBallDataIdx to save the board.
 */
using System.Collections;
using System.Collections.Generic;

using Lorrorio.Core;

using DG.Tweening;

using UnityEngine;

public class Grid : MonoBehaviour
{
	[SerializeField]
	private Slot[] _slots;

	[SerializeField]
	private float _gridSlotSpawnDelay;

	[SerializeField]
	private float _gridSlotConsumeDelay;

	public Slot[] Slots { get { return _slots; } }
	public bool Animating { get; private set; }

	public void Setup(GameConfig gc, Ball ballPrefab)
	{
		// Stops at the shorter of slots and data; e.g. 12 slots and 8 entries only fill the first
		// 8, and null entries leave a slot untouched.
		for (int i = 0; i < Slots.Length && i < gc.GridBallData.Count; i++)
		{
			var bd = gc.GridBallData[i];
			if (bd != null)
			{
				var ball = Ball.Create(ballPrefab, bd);
				ball.gameObject.SetActive(false);

				Slots[i].Assign(ball);
			}
		}
	}

	public void Fill()
	{
		StartCoroutine(FillCR());
	}

	private IEnumerator FillCR()
	{
		Animating = true;

		for (int i = 0; i < Slots.Length; i++)
		{
			var s = _slots[i];

			if (s.Ball != null)
			{
				s.Ball.gameObject.SetActive(true);

				s.SpawnBall();

				yield return new WaitForSeconds(_gridSlotSpawnDelay);
			}
		}

		Animating = false;
	}

	public void FillGridBallDataIdx(List<int> data)
	{
		data.Clear();

		var lbm = SingletonBehaviour<LiveBalancingManager>.Instance;
		var blData = lbm.Data;

		for (int i = 0; i < _slots.Length; i++)
		{
			Slot s = _slots[i];

			// -1 marks an empty slot, so the list always has one entry per slot in slot order.
			data.Add(s.Ball != null ? blData.GetBallDataIdx(s.Ball.Data) : -1);
		}
	}

	public bool IsBorderFull()
	{
		bool full = true;
		// Stops at the first empty border slot; with no border slots the result stays true.
		for (int i = 0; i < _slots.Length && full; i++)
		{
			var s = _slots[i];

			if (s.IsBorder())
			{
				full = full && s.Ball != null;
			}
		}

		return full;
	}

	public Slot GetSlotByIdx(int idx)
	{
		if (idx >= 0 && idx < _slots.Length)
		{
			return _slots[idx];
		}

		return null;
	}

	public Slot FindFreeSlot(Vector3 start)
	{
		Slot destination = null;
		float minDist = float.MaxValue;

		for (int i = 0; i < _slots.Length; i++)
		{
			var s = _slots[i];
			var d = (s.Pos - start).sqrMagnitude;
			if (d < minDist)
			{
				minDist = d;
				destination = s;
			}
		}

		// Only the nearest slot is considered and only if it is an empty border slot; then it
		// moves to GetLowClosestEmptyNeighbor repeatedly until that returns null, keeping the last
		// slot found.
		destination = destination.Ball == null && destination.IsBorder() ? destination : null;

		var newDest = destination;
		while (newDest != null)
		{
			newDest = destination.GetLowClosestEmptyNeighbor(start);
			if (newDest != null)
			{
				destination = newDest;
			}
		}

		return destination;
	}

	public void ConsumeBorderBalls()
	{
		StartCoroutine(ConsumeBorderBallsCR());
	}

	private IEnumerator ConsumeBorderBallsCR()
	{
		Animating = true;

		var balls = new List<Ball>();

		// Cleanup clears Animating, which also stops this consume pass early.
		for (int i = 0; i < _slots.Length && Animating; i++)
		{
			var s = _slots[i];

			if (s.Ball != null && s.IsBorder())
			{
				balls.Add(s.Ball);

				s.Ball.Consume();
				s.Assign(null);

				yield return new WaitForSeconds(_gridSlotConsumeDelay);
			}
		}

		for (int i = 0; i < balls.Count; i++)
		{
			Ball b = balls[i];

			while (b != null && b.Animating)
			{
				yield return null;
			}

			b.Free();
		}

		Animating = false;
	}

	public void Cleanup()
	{
		Animating = false;

		for (int i = 0; i < _slots.Length; i++)
		{
			_slots[i].Cleanup();
		}
	}
}
