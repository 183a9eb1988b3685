#region Usings

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace LormeNix.Foundation.Utilities.Collections
{
	/// <summary>
	/// Generic collection that can manage a number of items by key and associated priority value.
	/// The first value in the queue can be accessed and removed.
	/// </summary>
	/// <typeparam name="TKey">The type of key used to identify the value.</typeparam>
	/// <typeparam name="TValue">The type of item.</typeparam>
	/// <typeparam name="TPriority">The type of priority value.</typeparam>
	public class PriorityQueue<TKey, TValue, TPriority> : ICollection, IEnumerable<TValue>
	{
		#region Private Fields

		/// <summary>
		/// Each key maps to exactly one node, and that same node sits in the heap; Node.Index must
		/// always equal the node's position in _heap so lookups by key can re-heapify in place.
		/// </summary>
		private readonly Dictionary<TKey, Node> _nodes = new Dictionary<TKey, Node>();
		private readonly List<Node> _heap = new List<Node>();
		private readonly IComparer<TPriority> _comparer;
		/// <summary>
		/// Bumped on every change, including value-only changes, so an enumerator can detect
		/// modification; wraps around silently on overflow.
		/// </summary>
		private uint _version;

		#endregion

		#region Public Constructors

		/// <summary>
		/// Constructor with default comparison
		/// </summary>
		public PriorityQueue() : this(Comparer<TPriority>.Default)
		{
		}

		/// <summary>
		/// Constructor with a specific comparer
		/// </summary>
		/// <param name="comparer">The comparer to use.</param>
		public PriorityQueue(IComparer<TPriority> comparer)
		{
			if (comparer == null)
			{
				throw new ArgumentNullException("comparer");
			}
			_comparer = comparer;
		}

		/// <summary>
		/// Constructor with a specific comparison delegate
		/// </summary>
		/// <param name="comparison">The comparison delegate to use.</param>
		public PriorityQueue(Comparison<TPriority> comparison) : this(new SimpleComparer(comparison))
		{

		}

		#endregion

		#region Public Properties

		/// <summary>
		/// The value for the first item in the queue.
		/// </summary>
		public TValue TopValue
		{
			get
			{
				// An empty queue yields default values rather than throwing, so a null or zero
				// result cannot tell "empty" apart from a stored default.
				if (!_heap.Any())
				{
					return default(TValue);
				}
				return _heap[0].Value;
			}
		}

		/// <summary>
		/// The priority for the first item in the queue.
		/// </summary>
		public TPriority TopPriority
		{
			get
			{
				if (!_heap.Any())
				{
					return default(TPriority);
				}
				return _heap[0].Priority;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Add a new item to the queue.
		/// </summary>
		/// <param name="key">The unique key.</param>
		/// <param name="value">The value.</param>
		/// <param name="priority">The priority.</param>
		/// <returns>True if added, false if the key already exists.</returns>
		public bool Add(TKey key, TValue value, TPriority priority)
		{
			Node node;
			if (!_nodes.TryGetValue(key, out node))
			{
				// The node is appended at the end, so its starting index is the current count
				// before the add.
				node = new Node(key, value, priority, _heap.Count);
				_nodes.Add(key, node);
				_heap.Add(node);
				// This is a max-heap by the comparer: the greatest priority rises to index 0.
				HeapifyUp(_heap.Count - 1, true);
				++_version;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Remove a value based on its key.
		/// </summary>
		/// <param name="key">The key associated with the value to be removed.</param>
		/// <returns>True if the value is removed, false otherwise.</returns>
		public bool Remove(TKey key)
		{
			Node node;
			return (_nodes.TryGetValue(key, out node) && Remove(node));
		}

		/// <summary>
		/// Check if a key exists.
		/// </summary>
		/// <param name="key">The key of the value.</param>
		/// <returns>True if the key exists, false if not.</returns>
		public bool ContainsKey(TKey key)
		{
			return _nodes.ContainsKey(key);
		}

		/// <summary>
		/// Try and get a value and priority from the queue.
		/// </summary>
		/// <param name="key">The key of the value.</param>
		/// <param name="value">The value returned if the key exists.</param>
		/// <param name="priority">The priority returned if the key exists.</param>
		/// <returns>True if the key exists, false if it doesn't.</returns>
		public bool TryGetValues(TKey key, out TValue value, out TPriority priority)
		{
			Node node;
			if (_nodes.TryGetValue(key, out node))
			{
				value = node.Value;
				priority = node.Priority;
				return true;
			}
			value = default(TValue);
			priority = default(TPriority);
			return false;
		}

		/// <summary>
		/// Try and get a value from the queue.
		/// </summary>
		/// <param name="key">The key of the value.</param>
		/// <param name="value">The value which will be set when the key exists.</param>
		/// <returns>True if the key exists, false if it doesn't.</returns>
		public bool TryGetValue(TKey key, out TValue value)
		{
			Node node;
			if (_nodes.TryGetValue(key, out node))
			{
				value = node.Value;
				return true;
			}
			value = default(TValue);
			return false;
		}

		/// <summary>
		/// Try and set a value for a given key.
		/// </summary>
		/// <param name="key">The key of the value.</param>
		/// <param name="value">The value which will be set if the key exists.</param>
		/// <returns>True if the key exists and the value set, false if it doesn't.</returns>
		public bool TrySetValue(TKey key, TValue value)
		{
			Node node;
			if (_nodes.TryGetValue(key, out node))
			{
				node.Value = value;
				++_version;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Try and get a priority for a given key.
		/// </summary>
		/// <param name="key">The key of the value.</param>
		/// <param name="priority">The priority which will be set when the key exists.</param>
		/// <returns>True if the key exists, false if it doesn't.</returns>
		public bool TryGetPriority(TKey key, out TPriority priority)
		{
			Node node;
			if (_nodes.TryGetValue(key, out node))
			{
				priority = node.Priority;
				return true;
			}
			priority = default(TPriority);
			return false;
		}

		/// <summary>
		/// Try and set a priority for a given key.
		/// </summary>
		/// <param name="key">The key of the value.</param>
		/// <param name="priority">The value which will be set if the key exists.</param>
		/// <returns>True if the key exists and the priority set, false if it doesn't.</returns>
		public bool TrySetPriority(TKey key, TPriority priority)
		{
			Node node;
			if (_nodes.TryGetValue(key, out node))
			{
				TPriority originalPriority = node.Priority;
				node.Priority = priority;
				// Only the changed node moves: a larger priority can only need to rise, a smaller
				// one can only need to sink, and an equal one leaves the heap valid.
				int comparisonResult = _comparer.Compare(priority, originalPriority);
				if (comparisonResult > 0)
				{
					HeapifyUp(node.Index, true);
				}
				else if (comparisonResult < 0)
				{
					HeapifyDown(_heap, _comparer, node.Index, true);
				}
				++_version;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Get the first value in the queue.
		/// </summary>
		/// <returns>The first value in the queue, removing it from the queue.</returns>
		public TValue PopFirst()
		{
			TValue value;
			if (_heap.Any())
			{
				Node node = _heap[0];
				value = node.Value;
				Remove(node);
			}
			else
			{
				value = default(TValue);
			}
			return value;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Sifts the node at index toward the root while its parent compares lower, and returns the
		/// final position, or -1 when the index is past the end.
		/// </summary>
		private int HeapifyUp(int index, bool trackIndex)
		{
			if (index >= _heap.Count)
			{
				return -1;
			}

			while (index > 0)
			{
				int parentIndex = GetParentIndex(index);
				// A strict less-than stops at equal priorities, so among equal priorities the
				// earlier item stays nearer the top.
				if (_comparer.Compare(_heap[parentIndex].Priority, _heap[index].Priority) < 0)
				{
					SwapNodes(_heap, parentIndex, index, trackIndex);
					index = parentIndex;
				}
				else
				{
					break;
				}
			}

			return index;
		}

		private bool Remove(Node node)
		{
			// The heap slot is freed first; the key is dropped only once the heap removal
			// succeeded, keeping both structures in step.
			if (Remove(_heap, _comparer, node.Index, true))
			{
				_nodes.Remove(node.Key);
				++_version;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Also used on the enumerator's private copy with trackIndex false, so the live nodes'
		/// Index values are not disturbed while enumerating.
		/// </summary>
		private static bool Remove(IList<Node> heap, IComparer<TPriority> comparer, int index, bool trackIndex)
		{
			int lastIndex = heap.Count - 1;
			if ((lastIndex >= 0) && (index <= lastIndex))
			{
				// The last node overwrites the removed slot and the tail is trimmed. When index is
				// the last slot, this is a self-assignment followed by removal.
				heap[index] = heap[heap.Count - 1];
				heap.RemoveAt(heap.Count - 1);
				// After removing the final element, index equals Count and there is no node left
				// to re-index.
				if (trackIndex && index < heap.Count)
				{
					heap[index].Index = index;
				}
				// The moved-in last node first rises while it outranks its parent, then sinks.
				while (index > 0 && index < heap.Count && comparer.Compare(heap[GetParentIndex(index)].Priority, heap[index].Priority) < 0)
				{
					SwapNodes(heap, GetParentIndex(index), index, trackIndex);
					index = GetParentIndex(index);
				}
				HeapifyDown(heap, comparer, index, trackIndex);
				return true;
			}
			return false;
		}

		private static void HeapifyDown(IList<Node> heap, IComparer<TPriority> comparer, int index, bool trackIndex)
		{
			while (index <= heap.Count)
			{
				int updatedIndex = index;
				int leftIndex = GetLeftIndex(index);
				// Chooses the larger of the node and its two children; children past Count are
				// ignored, so a leaf stops the loop.
				if (leftIndex < heap.Count && comparer.Compare(heap[updatedIndex].Priority, heap[leftIndex].Priority) < 0)
				{
					updatedIndex = leftIndex;
				}
				int rightIndex = GetRightIndex(index);
				if (rightIndex < heap.Count && comparer.Compare(heap[updatedIndex].Priority, heap[rightIndex].Priority) < 0)
				{
					updatedIndex = rightIndex;
				}
				if (updatedIndex == index)
				{
					break;
				}
				SwapNodes(heap, updatedIndex, index, trackIndex);
				index = updatedIndex;
			}
		}

		private static void SwapNodes(IList<Node> heap, int i, int j, bool trackIndex)
		{
			Node temp = heap[i];
			heap[i] = heap[j];
			heap[j] = temp;
			if (trackIndex)
			{
				heap[i].Index = i;
				heap[j].Index = j;
			}
		}

		private static int GetParentIndex(int index)
		{
			// Example: index 5 gives parent 2, whose children are 5 and 6.
			return ((index - 1) / 2);
		}

		private static int GetLeftIndex(int index)
		{
			return (2 * index + 1);
		}

		private static int GetRightIndex(int index)
		{
			return (2 * index + 2);
		}

		#endregion

		#region ICollection Implementation

		/// <summary>
		/// Copy the contents of the collection to an array.
		/// </summary>
		/// <param name="array">The destination array.</param>
		/// <param name="index">The index in the array where the copy should begin.</param>
		public void CopyTo(Array array, int index)
		{
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("index");
			}
			// The space left from index must fit every item; for example, length 10 with index 8
			// gives room for only two items.
			if ((array.Length - index) < _heap.Count)
			{
				throw new System.IndexOutOfRangeException("The given array is too small to contain the contents of this collection.");
			}

			// Items are copied in priority order, highest first, not in heap array order.
			foreach (TValue obj in this)
			{
				array.SetValue(obj, index++);
			}
		}

		/// <summary>
		/// The number of items in the collection.
		/// </summary>
		public int Count
		{
			get
			{
				return _heap.Count;
			}
		}

		/// <summary>
		/// Thread synchronization not supported
		/// </summary>
		public bool IsSynchronized
		{
			get
			{
				return ((ICollection)_heap).IsSynchronized;
			}
		}

		/// <summary>
		/// An object that can be used to synchronize access to the collection.
		/// </summary>
		public object SyncRoot
		{
			get
			{
				return ((ICollection)_heap).SyncRoot;
			}
		}

		#endregion

		#region IEnumerable Implementation

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Get a strongly-typed enumerator
		/// </summary>
		/// <returns>A strongly-typed enumerator.</returns>
		public IEnumerator<TValue> GetEnumerator()
		{
			// Enumeration repeatedly pops a copy of the heap, yielding values in priority order at
			// a cost of O(n log n) without touching the live queue.
			var copy = new List<Node>(_heap);
			uint cachedVersion = _version;
			while (copy.Any())
			{
				yield return copy[0].Value;

				// Checked after each yield, so a change made by the caller during iteration throws
				// on the next MoveNext.
				if (cachedVersion != _version)
				{
					throw new InvalidOperationException("Collection was modified; enumeration operation may not execute.");
				}

				Remove(copy, _comparer, 0, false);
			}
		}

		#endregion

		#region SimpleComparer

		private class SimpleComparer : IComparer<TPriority>
		{
			private readonly Comparison<TPriority> _comparison;

			public SimpleComparer(Comparison<TPriority> comparison)
			{
				if (comparison == null)
				{
					throw new ArgumentNullException("comparison");
				}
				_comparison = comparison;
			}

			#region IComparer<TPriority> Implementation

			public int Compare(TPriority x, TPriority y)
			{
				return _comparison(x, y);
			}

			#endregion
		}

		#endregion

		#region Node

		private class Node
		{
			private readonly TKey _key;
			private TValue _value;
			private TPriority _priority;
			private int _index;

			public Node(TKey key, TValue value, TPriority priority, int index)
			{
				_key = key;
				_value = value;
				_priority = priority;
				_index = index;
			}

			public int Index
			{
				get
				{
					return _index;
				}
				set
				{
					_index = value;
				}
			}

			public TPriority Priority
			{
				get
				{
					return _priority;
				}
				set
				{
					_priority = value;
				}
			}

			public TValue Value
			{
				get
				{
					return _value;
				}
				set
				{
					_value = value;
				}
			}

			public TKey Key
			{
				get
				{
					return _key;
				}
			}
		}

		#endregion
	}
}
