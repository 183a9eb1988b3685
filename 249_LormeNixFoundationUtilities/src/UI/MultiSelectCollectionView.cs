/*
 * Keeps one selection set per view and mirrors it into the SelectedItems of each Selector whose
 * ItemsSource is this view. A static metadata override on Selector.ItemsSource registers and
 * unregisters selectors as their source changes. A change in one selector flows into the set and
 * then out to the other selectors; a change of current item resets the set to that item; assigning
 * SelectedItems replaces the set from code. The _isUpdatingSelectedItems flag stops the events
 * raised while writing into a selector from feeding back into the set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Foundation.Utilities.UI
{
	public class MultiSelectCollectionView : ListCollectionView, IList, ICollection, IEnumerable
	{
		/// <summary>
		/// Selector's ItemsSource metadata captured before the override, so that its original
		/// callback can still be run.
		/// </summary>
		private static readonly PropertyMetadata _itemsSourcePropertyBase;

		static MultiSelectCollectionView()
		{
			_itemsSourcePropertyBase = ItemsControl.ItemsSourceProperty.GetMetadata(typeof(Selector));

			// The override is installed once, when the static constructor runs, which happens
			// before the first view is created.
			ItemsControl.ItemsSourceProperty.OverrideMetadata(typeof(Selector), new FrameworkPropertyMetadata(SelectorItemsSourceChanged));
		}

		/// <summary>
		/// The shared selection; its CollectionChanged is exposed as SelectionChanged.
		/// </summary>
		private readonly ObservableHashSet<object> _selectedItems = new ObservableHashSet<object>();
		/// <summary>
		/// Selectors currently using this view as ItemsSource, each of which is resynced when the
		/// selection changes.
		/// </summary>
		private readonly HashSet<Selector> _selectors = new HashSet<Selector>();
		/// <summary>
		/// True only while SynchronizeSelectedItems writes into a selector, so the SelectionChanged
		/// and CurrentChanged callbacks that this raises are ignored.
		/// </summary>
		private bool _isUpdatingSelectedItems;

		public event NotifyCollectionChangedEventHandler SelectionChanged
		{
			add { _selectedItems.CollectionChanged += value; }
			remove { _selectedItems.CollectionChanged -= value; }
		}

		public IEnumerable<object> SelectedItems
		{
			get { return _selectedItems; }
			set
			{
				_selectedItems.Clear(); 
				if (value != null)
				{
					// Items that are not in SourceCollection are dropped: assigning {A, X} over
					// source {A, B} selects only A.
					foreach (var obj in value.Where(obj => SourceCollection.Cast<object>().Contains(obj)))
					{
						_selectedItems.Add(obj);
					}
				}

				// Every registered selector is resynced before the SelectedItems change is raised.
				foreach (var selector in _selectors) SynchronizeSelectedItems(selector);

				OnPropertyChanged(new PropertyChangedEventArgs("SelectedItems"));
			}
		}

		protected override void OnCurrentChanged()
		{
			base.OnCurrentChanged();

			if (_isUpdatingSelectedItems == false)
			{
				// The current item, or an empty array when there is none, goes to the set's
				// Replace, and then all selectors are resynced.
				_selectedItems.Replace(CurrentItem != null ? new object[] { CurrentItem } : new object[0]);
				foreach (var selector in _selectors) SynchronizeSelectedItems(selector);
			}
		}

		protected void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (_isUpdatingSelectedItems == false)
			{
				// The sender's added and removed items go to the set's Update, and then the other
				// selectors are resynced; the sender is skipped because it already shows this
				// selection.
				_selectedItems.Update(e.AddedItems.Cast<object>(), e.RemovedItems.Cast<object>());
				foreach (var selector in _selectors)
				{
					if (!ReferenceEquals(selector, sender)) SynchronizeSelectedItems(selector);
				}
			}
		}

		private static void SelectorItemsSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			// Unhooks a selector from the view it leaves and hooks it to the new one, syncing it
			// at once so it shows the existing selection.
			if (sender is Selector selector)
			{
				if (e.OldValue is MultiSelectCollectionView oldView)
				{
					selector.SelectionChanged -= oldView.OnSelectionChanged;
					oldView._selectors.Remove(selector);
				}

				if (e.NewValue is MultiSelectCollectionView newView)
				{
					selector.SelectionChanged += newView.OnSelectionChanged;
					newView._selectors.Add(selector);
					newView.SynchronizeSelectedItems(selector);
				}
			}

			// The captured base callback still runs, so Selector keeps its own handling of
			// ItemsSource changes.
			if (_itemsSourcePropertyBase != null) _itemsSourcePropertyBase.PropertyChangedCallback(sender, e);
		}

		private void SynchronizeSelectedItems(Selector selector)
		{
			_isUpdatingSelectedItems = true;
			try
			{
				// dynamic is used because SelectedItems is declared on ListBox and MultiSelector,
				// not on Selector; for a selector without it, the exception is caught and the
				// selector is left as it was.
				IList selectedItems = ((dynamic) selector).SelectedItems;
				// Clearing and refilling raises SelectionChanged on the selector, which the flag
				// makes OnSelectionChanged ignore.
				selectedItems.Clear();
				foreach (var obj in _selectedItems) selectedItems.Add(obj);
			}
			catch
			{
				// ignored
			}
			finally
			{
				_isUpdatingSelectedItems = false;
			}
		}

		#region IList

		/// <summary>
		/// This and the other explicit IList and ICollection members forward to the InternalList
		/// inherited from ListCollectionView.
		/// </summary>
		int IList.Add(object value)
		{
			return InternalList.Add(value);
		}

		void IList.Clear()
		{
			InternalList.Clear();
		}

		bool IList.Contains(object value)
		{
			return InternalList.Contains(value);
		}

		int IList.IndexOf(object value)
		{
			return InternalList.IndexOf(value);
		}

		void IList.Insert(int index, object value)
		{
			InternalList.Insert(index, value);
		}

		bool IList.IsFixedSize
		{
			get { return InternalList.IsFixedSize; }
		}

		bool IList.IsReadOnly
		{
			get { return InternalList.IsReadOnly; }
		}

		void IList.Remove(object value)
		{
			InternalList.Remove(value);
		}

		void IList.RemoveAt(int index)
		{
			InternalList.RemoveAt(index);
		}

		object IList.this[int index]
		{
			get { return InternalList[index]; }
			set { InternalList[index] = value; }
		}

		void ICollection.CopyTo(Array array, int index)
		{
			InternalList.CopyTo(array, index);
		}

		int ICollection.Count
		{
			get { return InternalList.Count; }
		}

		bool ICollection.IsSynchronized
		{
			get { return InternalList.IsSynchronized; }
		}

		object ICollection.SyncRoot
		{
			get { return InternalList.SyncRoot; }
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return InternalList.GetEnumerator();
		}

		/// <summary>
		/// The list goes straight to ListCollectionView, and the selection starts empty.
		/// </summary>
		public MultiSelectCollectionView(IList list) : base(list)
		{
		}

		#endregion
	}
}
