using System;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.Foundation.Utilities.Collections
{
	/// <summary>
	/// A singly linked list that keeps its items in the order they were added, and can take over
	/// all the items of another such list at once, as change lists gathered from children are
	/// joined to their parent's.
	/// </summary>
	[Serializable]
	public class LinkedCollection<T> : IEnumerable<T>
	{
		[Serializable]
		private sealed class Node
		{
			public T Item;
			public Node Next;
		}

		private Node _head;
		private Node _tail;

		public int Count { get; private set; }

		public void Add(T item)
		{
			var node = new Node { Item = item };
			if (_tail == null)
			{
				_head = node;
			}
			else
			{
				_tail.Next = node;
			}
			_tail = node;
			Count++;
		}

		/// <summary>
		/// Appends the items of the other collection after this one's, keeping their order. With
		/// <paramref name="takeOver"/> the other collection's nodes are linked in as they are and
		/// the other collection is left empty; otherwise its items are copied and it keeps them.
		/// </summary>
		public void Append(LinkedCollection<T> other, bool takeOver)
		{
			if (other == null)
			{
				throw new ArgumentNullException(nameof(other));
			}
			if (other.Count == 0 || ReferenceEquals(other, this))
			{
				return;
			}
			if (!takeOver)
			{
				foreach (var item in other)
				{
					Add(item);
				}
				return;
			}

			if (_tail == null)
			{
				_head = other._head;
			}
			else
			{
				_tail.Next = other._head;
			}
			_tail = other._tail;
			Count += other.Count;
			other._head = other._tail = null;
			other.Count = 0;
		}

		public IEnumerator<T> GetEnumerator()
		{
			for (var node = _head; node != null; node = node.Next)
			{
				yield return node.Item;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
