using System;

namespace Lorrorio.Core {
	/// <summary>
	/// A value and its weight in a weighted random pick.
	/// </summary>
	[Serializable]
	public class WeightedValue<T> {

		public T Value;
		public float Weight;

		public WeightedValue() {
		}

		public WeightedValue(T value, float weight) {
			Value = value;
			Weight = weight;
		}
	}
}
