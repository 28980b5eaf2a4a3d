using System;

namespace Lorrorio.Core {
	/// <summary>
	/// A fixed set of items made up front and handed out in turn, busy or not.
	/// </summary>
	public class Pool<T> {

		private readonly T[] _items;
		private int _next;

		public Pool(int size, Func<T> create) {
			_items = new T[size];
			for(int i = 0; i < size; ++i) {
				_items[i] = create();
			}
		}

		public T Get() {
			T item = _items[_next];
			_next = (_next + 1) % _items.Length;
			return item;
		}

		public void ForEach(Action<T> action) {
			Array.ForEach(_items, action);
		}
	}
}
