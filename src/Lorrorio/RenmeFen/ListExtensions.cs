/*
 * In-place Fisher–Yates shuffle of a list, using the given System.Random or Unity's global Random
 * when none is passed.
 */
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

namespace Lorrorio.RenmeFen {

	public static class ListExtensions {

		public static void Shuffle<T>(this IList<T> list, System.Random rnd = null) {
			int n = list.Count;
			while(n > 1) {
				n--;
				int k = rnd == null ? Random.Range(0, n + 1) : rnd.Next(n + 1);
				T value = list[k];
				list[k] = list[n];
				list[n] = value;
			}
		}
	}
}
