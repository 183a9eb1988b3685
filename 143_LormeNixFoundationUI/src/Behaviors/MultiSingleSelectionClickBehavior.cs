/*
 * Makes a DataGrid add or remove rows from its own SelectedItems on click and on Space, and makes
 * the Up and Down keys move focus between rows without changing the selection. Setting
 * IsMultiSingleSelectionMode to true subscribes preview mouse and key handlers, and setting it to
 * false removes them. Both handlers find the affected row index by walking up from the event's
 * original source to the enclosing DataGridRow. For ListView targets the handler is empty, so
 * nothing is wired.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LormeNix.Foundation.UI.Behaviors
{
	public class MultiSingleSelectionClickBehavior
	{
		public static readonly DependencyProperty IsMultiSingleSelectionModeProperty =
									DependencyProperty.RegisterAttached("IsMultiSingleSelectionMode",
									typeof(bool), typeof(MultiSingleSelectionClickBehavior), new FrameworkPropertyMetadata(false, HandleMultiSingleSelectionMode));

		public static bool GetIsMultiSingleSelectionMode(DependencyObject target)
		{
			return (bool)target.GetValue(IsMultiSingleSelectionModeProperty);
		}

		public static void SetIsMultiSingleSelectionMode(DependencyObject target, bool value)
		{
			target.SetValue(IsMultiSingleSelectionModeProperty, value);
		}

		private static void HandleMultiSingleSelectionMode(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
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
		}

		#endregion ListView methods

		#region DataGrid Methods

		private static void HandleDataGridEvent(DataGrid dataGrid, DependencyPropertyChangedEventArgs e)
		{
			bool oldValue = (bool)e.OldValue;
			bool newValue = (bool)e.NewValue;

			if (newValue && !oldValue)
			{
				dataGrid.PreviewMouseLeftButtonDown += DataGrid_PreviewMouseLeftButtonDown;
				dataGrid.PreviewKeyDown += DataGrid_PreviewKeyDown;
				return;
			}
			if (oldValue && !newValue)
			{
				dataGrid.PreviewMouseLeftButtonDown -= DataGrid_PreviewMouseLeftButtonDown;
				dataGrid.PreviewKeyDown -= DataGrid_PreviewKeyDown;
			}
		}

		#endregion DataGrid methods

		private static void DataGrid_PreviewKeyDown(object sender, KeyEventArgs args)
		{
			var dataGrid = sender as DataGrid;

			if (null != dataGrid)
			{
				// The index is -1 when the key event did not start inside a row, for example when
				// it started on a header.
				int currentIndex = FindDataGridRowIndex(args.OriginalSource as DependencyObject, dataGrid);

				int nextIndex = -1;

				FocusNavigationDirection focusNavigationDirection = FocusNavigationDirection.Next;

				// With 5 items and a current index of 4, Down fails the test 4 < 4. nextIndex
				// stays -1, so focus does not move.
				if (args.Key == Key.Down && currentIndex < dataGrid.Items.Count - 1)
				{
					nextIndex = currentIndex + 1;
					focusNavigationDirection = FocusNavigationDirection.Down;
				}

				if (args.Key == Key.Up && currentIndex > 0)
				{
					nextIndex = currentIndex - 1;
					focusNavigationDirection = FocusNavigationDirection.Up;
				}

				// nextIndex serves only as a flag. Focus moves through PredictFocus from the
				// current row's container in the chosen direction. ContainerFromIndex returns null
				// for a row that has not been generated, and then nothing moves.
				if ((nextIndex > -1) && (currentIndex > -1))
				{
					var rowContainer = dataGrid.ItemContainerGenerator.ContainerFromIndex(currentIndex) as DataGridRow;

					if (null != rowContainer)
					{
						var uiElement = rowContainer.PredictFocus(focusNavigationDirection) as UIElement;

						if (null != uiElement)
						{
							uiElement.Focus();
						}
					}
				}

				if ((currentIndex > -1) && (args.Key == Key.Space))
				{
					ToggleRow(currentIndex, dataGrid);
				}

				// Every key reaching the grid's preview handler is marked handled, not only the
				// arrow keys and Space. As a result, the grid's own KeyDown handling does not run
				// while the mode is on.
				args.Handled = true; // Suppress scrolling of the items
			}
		}

		private static void DataGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs args)
		{
			var dataGrid = sender as DataGrid;

			if (null != dataGrid)
			{
				int rowIndex = FindDataGridRowIndex(args.OriginalSource as DependencyObject, dataGrid);

				// A click toggles only when something is already selected. The first click on an
				// empty selection falls through to the grid's normal click selection. Once a
				// toggle happens, marking the event handled stops the grid's own click selection.
				if (dataGrid.SelectedItems.Count > 0 && rowIndex > -1)
				{
					ToggleRow(rowIndex, dataGrid);
					args.Handled = true; // Suppress scrolling of the items
											 // since the mouse button is no longer pressed
				}
			}
		}

		private static int FindDataGridRowIndex(DependencyObject dp, DataGrid dg)
		{
			int rowIndex = -1;
			// Climbs the visual tree until it reaches a DataGridRow or runs out of parents.
			// IndexFromContainer then maps that row to its position in Items.
			while (null != dp)
			{
				if (dp is DataGridRow)
				{
					break;
				}

				dp = VisualTreeHelper.GetParent(dp);
			}

			var dataGridRow = dp as DataGridRow;
			if (null != dataGridRow)
			{
				rowIndex = dg.ItemContainerGenerator.IndexFromContainer(dataGridRow);
			}
			return rowIndex;
		}

		/// <summary>
		/// Toggles membership in the grid's SelectedItems for the item at that index. Adding more
		/// than one item assumes the grid's selection mode permits multiple items.
		/// </summary>
		private static void ToggleRow(int rowIndex, DataGrid dg)
		{
			object item = dg.Items[rowIndex];
			if (dg.SelectedItems.Contains(item))
			{
				dg.SelectedItems.Remove(item);
			}
			else
			{
				dg.SelectedItems.Add(item);
			}
		}
	}
}
