using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace LormeNix.Foundation.Utilities.Collections
{
	/// <summary>
	/// Set of distinct items that reports each change through <see cref="CollectionChanged"/>.
	/// </summary>
	/// <typeparam name="T">The type of the items.</typeparam>
	public class ObservableHashSet<T> : IEnumerable<T>, INotifyCollectionChanged
	{
		private readonly HashSet<T> _items = new HashSet<T>();

		public event NotifyCollectionChangedEventHandler CollectionChanged;

		/// <summary>Adds the item; an item already held is not added again and raises nothing.</summary>
		public bool Add(T item)
		{
			if (!_items.Add(item))
			{
				return false;
			}

			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
			return true;
		}

		public void Clear()
		{
			if (_items.Count > 0)
			{
				_items.Clear();
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			}
		}

		/// <summary>Makes the given items the whole content, reported as one reset.</summary>
		public void Replace(IEnumerable<T> items)
		{
			_items.Clear();
			_items.UnionWith(items);
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}

		/// <summary>Removes and adds the given items, reporting those that really left and came.</summary>
		public void Update(IEnumerable<T> addedItems, IEnumerable<T> removedItems)
		{
			var removed = removedItems.Where(_items.Remove).ToList();
			var added = addedItems.Where(_items.Add).ToList();

			if (removed.Count > 0)
			{
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed));
			}

			if (added.Count > 0)
			{
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, added));
			}
		}

		public IEnumerator<T> GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			CollectionChanged?.Invoke(this, e);
		}
	}
}
