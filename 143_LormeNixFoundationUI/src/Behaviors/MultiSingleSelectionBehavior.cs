/*
 * Lets a DataGrid or ListView build a selection by toggling items in a caller-supplied list. Each
 * left click or Space press on a row adds the row's item to the attached SelectionItems list, or
 * removes it if it is already there. Turning IsMultiSingleSelectionMode on subscribes mouse and
 * key handlers to the control, and turning it off removes them; other control types get nothing.
 * The handlers find the row under the mouse or the focused element by walking up the visual tree,
 * then TooggleRow edits the list. The control's own SelectedItems are never changed here, and the
 * events are not marked handled.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LormeNix.Foundation.UI.Behaviors
{
	public class MultiSingleSelectionBehavior
	{
		public static readonly DependencyProperty IsMultiSingleSelectionModeProperty = DependencyProperty.RegisterAttached("IsMultiSingleSelectionMode",
			typeof(bool), typeof(MultiSingleSelectionBehavior), new FrameworkPropertyMetadata(false, OnHandleMultiSingleSelectionMode));

		/// <summary>
		/// The list that receives toggled items. The behavior only calls Contains, Add and Remove
		/// on it. While it is null, clicks and Space presses change nothing.
		/// </summary>
		public static readonly DependencyProperty SelectionItemsProperty = DependencyProperty.RegisterAttached("SelectionItems",
			typeof(IList), typeof(MultiSingleSelectionBehavior), new UIPropertyMetadata(null));

		public static bool GetIsMultiSingleSelectionMode(DependencyObject target)
		{
			return (bool)target.GetValue(IsMultiSingleSelectionModeProperty);
		}

		public static void SetIsMultiSingleSelectionMode(DependencyObject target, bool value)
		{
			target.SetValue(IsMultiSingleSelectionModeProperty, value);
		}

		public static IList GetSelectionItems(DependencyObject target)
		{
			return (IList)target.GetValue(SelectionItemsProperty);
		}

		public static void SetSelectionItems(DependencyObject target, IList value)
		{
			target.SetValue(SelectionItemsProperty, value);
		}

		private static void OnHandleMultiSingleSelectionMode(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// DataGrid is tested first. A target that is neither a DataGrid nor a ListView is left
			// without handlers.
			var dataGrid = target as DataGrid;

			if (null != dataGrid)
			{
				HandleDataGridEvent(dataGrid, e);
				return;
			}

			var listView = target as ListView;

			if (null != listView)
			{
				HandleListViewEvent(listView, e);
				return;
			}
		}

		#region ListView methods

		private static void HandleListViewEvent(ListView listView, DependencyPropertyChangedEventArgs e)
		{
			bool oldValue = (bool)e.OldValue;
			bool newValue = (bool)e.NewValue;

			// The callback runs only when the value actually changes, so these two branches cover
			// the false-to-true and true-to-false cases.
			if (newValue && !oldValue)
			{
				listView.PreviewMouseLeftButtonDown += ListView_PreviewMouseLeftButtonDown;
				listView.KeyDown += ListView_KeyDown;
				return;
			}
			if (oldValue && !newValue)
			{
				listView.PreviewMouseLeftButtonDown -= ListView_PreviewMouseLeftButtonDown;
				listView.KeyDown -= ListView_KeyDown;
			}
		}
		#endregion

		#region DataGrid Methods

		private static void HandleDataGridEvent(DataGrid dataGrid, DependencyPropertyChangedEventArgs e)
		{
			bool oldValue = (bool)e.OldValue;
			bool newValue = (bool)e.NewValue;

			if (newValue && !oldValue)
			{
				dataGrid.PreviewMouseLeftButtonDown += DataGrid_PreviewMouseLeftButtonDown;
				dataGrid.KeyDown += DataGrid_KeyDown;
				return;
			}
			if (oldValue && !newValue)
			{
				dataGrid.PreviewMouseLeftButtonDown -= DataGrid_PreviewMouseLeftButtonDown;
				dataGrid.KeyDown -= DataGrid_KeyDown;
			}
		}

		#endregion

		private static void ListView_KeyDown(object sender, KeyEventArgs e)
		{
			var listView = sender as ListView;

			if (null != listView)
			{
				if (e.Key == Key.Space)
				{
					// The focused element may be a control inside the item, such as a TextBox in a
					// cell template, so the code walks up to the enclosing ListViewItem.
					var element = Keyboard.FocusedElement as UIElement;

					if (null != element)
					{
						var listViewItem = FindVisualParent<ListViewItem>(element);

						if (null != listViewItem)
							TooggleRow(listViewItem, listView);
					}
				}
			}
		}

		private static void ListView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var listView = sender as ListView;
			if (null != listView)
			{
				// Mouse.DirectlyOver may be null or not a UIElement. In that case FindVisualParent
				// yields null, and TooggleRow ignores null.
				var listViewItem = FindVisualParent<ListViewItem>(Mouse.DirectlyOver as UIElement);
				TooggleRow(listViewItem, listView);
			}
		}

		private static void DataGrid_KeyDown(object sender, KeyEventArgs e)
		{
			var dataGrid = sender as DataGrid;

			if (null != dataGrid)
			{
				// Space is acted on only when at least one cell is already selected.
				if (e.Key == Key.Space && dataGrid.SelectedCells.Count > 0)
				{
					var element = Keyboard.FocusedElement as UIElement;

					if (null != element)
					{
						// the focus is on this row..

						var dataGridRow = FindVisualParent<DataGridRow>(element);

						if (null != dataGridRow)
							TooggleRow(dataGridRow, dataGrid);
					}
					else
					{
						// If nothing has keyboard focus, the row is located through the first
						// selected cell's item instead. All DataGridRow visuals are scanned, and
						// any row whose Item matches is toggled. Only rows present in the visual
						// tree can be found.
						var item = dataGrid.SelectedCells[0].Item;
						var rows = new List<DataGridRow>();
						GetAllChildOfType(dataGrid, ref rows);

						foreach (DataGridRow dataGridRow in rows)
						{
							// try to find the DataGridRow..
							if (dataGridRow.Item == item)
							{
								// found the associated DataGridRow of the item..
								TooggleRow(dataGridRow, dataGrid);
							}
						}
					}
				}
			}
		}

		private static void DataGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var dataGrid = sender as DataGrid;

			if (null != dataGrid)
			{
				var dataGridRow = FindVisualParent<DataGridRow>(Mouse.DirectlyOver as UIElement);
				TooggleRow(dataGridRow, dataGrid);
			}
		}

		/// <summary>
		/// Uses the row's Item, whereas the ListView overload uses the container's DataContext.
		/// </summary>
		private static void TooggleRow(DataGridRow row, DataGrid dataGrid)
		{
			if (null != row)
			{
				var item = row.Item;
				var selectionItems = GetSelectionItems(dataGrid);

				if (null != item && null != selectionItems)
				{
					// For example, with the list holding [A], clicking A leaves [] and then
					// clicking B leaves [B]. Contains and Remove rely on the list's own equality
					// rules.
					if (selectionItems.Contains(item))
					{
						selectionItems.Remove(item);
						return;
					}

					selectionItems.Add(item);
				}
			}
		}

		private static void TooggleRow(ListViewItem listViewItem, ListView listView)
		{
			if (null != listViewItem)
			{
				var item = listViewItem.DataContext;
				var selectionItems = GetSelectionItems(listView);

				if (null != item && null != selectionItems)
				{
					if (selectionItems.Contains(item))
					{
						selectionItems.Remove(item);
						return;
					}

					selectionItems.Add(item);
				}
			}
		}

		/// <summary>
		/// Starts at the element itself, so an element that is already a T is returned. The walk
		/// stops with null at the root, at a null input, or when a parent is not a UIElement.
		/// </summary>
		private static T FindVisualParent<T>(UIElement element) where T : UIElement
		{
			var parent = element;

			while (null != parent)
			{
				var correctlyTyped = parent as T;

				if (null != correctlyTyped)
					return correctlyTyped;

				parent = VisualTreeHelper.GetParent(parent) as UIElement;
			}
			return null;
		}

		// Get All the child of the specified type
		//**************************************
		//General method to get all the specified type child element
		//**************************************
		private static void GetAllChildOfType<T>(DependencyObject obj, ref List<T> list) where T : DependencyObject
		{
			// A depth-first walk that appends every descendant of type T to the caller's list
			// without clearing it. It still recurses into matching children, so T instances nested
			// inside other T instances are collected as well.
			int count = VisualTreeHelper.GetChildrenCount(obj);

			if (count > 0)
			{
				for (int j = 0; j < count; j++)
				{
					DependencyObject obj2 = VisualTreeHelper.GetChild(obj, j);
					var tObj2 = obj2 as T;
					if (null != tObj2)
					{
						list.Add(tObj2);
					}
					GetAllChildOfType(obj2, ref list);
				}
			}
		}
	}
}
