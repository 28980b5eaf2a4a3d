/*
 * Change-guarded setters: each writes the new value through ref and runs changedFunc only when the
 * stored value actually changes, returning whether it did.
 */
using System;
using UnityEngine;

namespace Lorrorio.Core
{
	public static class CoreValidator
	{
		/// <summary>
		/// Example: cur 5, new 12, min 0, max 10 gives 10, runs changedFunc and returns true; with
		/// cur already 10 it returns false. forceCheck applies the bounds again even when new
		/// equals cur, for example cur 12 against a new max of 10. If min exceeds max, max wins
		/// because it is checked last.
		/// </summary>
		public static bool Clamp<T>(ref T curValue, T newValue, T min, T max, Action changedFunc = null, bool forceCheck = false) where T : IComparable<T> {
			if (forceCheck || curValue.CompareTo(newValue) != 0) {
				T clamped = newValue;

				// clamp min
				if (clamped.CompareTo(min) < 0) {
					clamped = min;
				}

				// clamp max
				if (clamped.CompareTo(max) > 0) {
					clamped = max;
				}

				if (clamped.CompareTo(curValue) != 0) {
					curValue = clamped;
					if (changedFunc != null)
						changedFunc ();
					return true;
				}
			}
			return false;
		}

		public static bool Floor<T>(ref T curValue, T newValue, T min, Action changedFunc = null, bool forceCheck = false) where T : IComparable<T> {
			if (forceCheck || curValue.CompareTo(newValue) != 0) {
				T clamped = newValue;

				// clamp min
				if (clamped.CompareTo(min) < 0) {
					clamped = min;
				}

				if (clamped.CompareTo(curValue) != 0) {
					curValue = clamped;
					if (changedFunc != null)
						changedFunc ();
					return true;
				}
			}
			return false;
		}
		
		
		public static bool Ceil<T>(ref T curValue, T newValue, T max, Action changedFunc = null, bool forceCheck = false) where T : IComparable<T> {
			if (forceCheck || curValue.CompareTo(newValue) != 0) {
				T clamped = newValue;

				// clamp max
				if (clamped.CompareTo(max) > 0) {
					clamped = max;
				}

				if (clamped.CompareTo(curValue) != 0) {
					curValue = clamped;
					if (changedFunc != null)
						changedFunc ();
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Uses object.Equals rather than CompareTo, so nulls compare without throwing and no
		/// IComparable constraint is needed.
		/// </summary>
		public static bool Different<T>(ref T curValue, T newValue, Action changedFunc = null)
		{
			// if arguments are not the same
			if(!object.Equals(curValue, newValue))
			{
				curValue = newValue;
				if (changedFunc != null)
					changedFunc ();
				return true;
			}
			return false;
		}
	}
}
