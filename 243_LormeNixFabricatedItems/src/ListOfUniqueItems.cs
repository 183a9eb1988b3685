/*
 * Wraps a List<T> that keeps each element at most once by checking Contains before adding or
 * replacing.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.FabricatedItems
{
	[Serializable]
	public class ListOfUniqueItems<T>
	{
		private List<T> _list = new List<T>();

		public T this[int index]
		{
			get
			{
				return _list[index];
			}
			set
			{
				// Duplicates and indexes at or past Count are silently dropped.
				if (!_list.Contains(value) && index < _list.Count)
				{
					_list[index] = value;
				}
			}
		}

		public void Add(T t)
		{
			if (!_list.Contains(t))
			{
				_list.Add(t);
			}
		}

		public void Remove(T t)
		{
			_list.Remove(t);
		}
	}
}
