using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace LormeNix.Foundation.Utilities.Collections
{
	/// <summary>
	/// Observable collection whose whole content can be replaced at once, reported as one reset.
	/// </summary>
	/// <typeparam name="T">The type of the items.</typeparam>
	public class EnhancedObservableCollection<T> : ObservableCollection<T>
	{
		public EnhancedObservableCollection()
		{
		}

		public EnhancedObservableCollection(IEnumerable<T> items)
			: base(items)
		{
		}

		/// <summary>Makes the given items the whole content, in their order.</summary>
		public void Reset(IEnumerable<T> items)
		{
			CheckReentrancy();
			var newItems = items.ToList();
			Items.Clear();
			AddAndNotify(newItems);
		}

		/// <summary>Appends the given items in their order, reported as one reset.</summary>
		public void AddRange(IEnumerable<T> items)
		{
			CheckReentrancy();
			AddAndNotify(items.ToList());
		}

		/// <summary>Empties the collection, reported as one reset.</summary>
		public void RemoveAll()
		{
			Reset(Enumerable.Empty<T>());
		}

		/// <summary>Takes the given items out (a snapshot is taken first), reported as one reset.</summary>
		public void RemoveRange(IEnumerable<T> items)
		{
			var removed = items.ToList();
			Reset(Items.Where(item => !removed.Contains(item)));
		}

		private void AddAndNotify(IEnumerable<T> newItems)
		{
			foreach (var item in newItems)
			{
				Items.Add(item);
			}

			OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
			OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}
	}
}
