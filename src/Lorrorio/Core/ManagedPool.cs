using System;
using System.Collections.Generic;

namespace Lorrorio.Core {
	/// <summary>
	/// Hands out free items and takes them back with Free. initialSize items are made up front;
	/// more are made when none is free.
	/// </summary>
	public class ManagedPool<T> {

		private readonly Func<T> _create;
		private readonly List<T> _items = new List<T>();
		private readonly List<T> _free = new List<T>();

		public ManagedPool(int initialSize, Func<T> create) {
			_create = create;
			for(int i = 0; i < initialSize; ++i) {
				T item = create();
				_items.Add(item);
				_free.Add(item);
			}
		}

		public T Get() {
			if(_free.Count == 0) {
				T item = _create();
				_items.Add(item);
				return item;
			}
			T free = _free[_free.Count - 1];
			_free.RemoveAt(_free.Count - 1);
			return free;
		}

		/// <summary>
		/// Takes an item back. False for an item this pool does not hold.
		/// </summary>
		public bool Free(T item) {
			if(!_items.Contains(item)) {
				return false;
			}
			if(!_free.Contains(item)) {
				_free.Add(item);
			}
			return true;
		}

		public void ForEach(Action<T> action) {
			_items.ForEach(action);
		}
	}
}
