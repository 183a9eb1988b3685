namespace LormeNix.Common.UI.DragAndDrop
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using DevExpress.Xpf.Grid;
	using DevExpress.Xpf.Grid.TreeList;
	
	/// <summary>
	/// Information about drag source
	/// </summary>
	public class DragInfo
	{
		/// <summary>
		/// Source data
		/// </summary>
		private readonly object _data;

		/// <summary>
		/// Initial drag source position
		/// </summary>
		private readonly Point _initialSourcePosition;

		/// <summary>
		/// Drag source
		/// </summary>
		private readonly FrameworkElement _sourceControl;

		/// <summary>
		/// Drag item container
		/// </summary>
		private readonly FrameworkElement _sourceItemContainer;

		/// <summary>
		/// Effects stored for the drag event
		/// </summary>
		private DragDropEffects _effects;

		/// <summary>
		/// Indicates that need to call RaisEvent on Selector
		/// </summary>
		private readonly bool _needToHandleSelection;

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the DragInfo class
		/// </summary>
		/// <param name="sender">Drag source</param>
		/// <param name="e">Mouse Event Args</param>
		public DragInfo(object sender, MouseButtonEventArgs e)
		{
			// A sender that is not a FrameworkElement leaves every field at its default, so Data
			// is null and SourceItemContainer is null.
			_sourceControl = sender as FrameworkElement;
			if (_sourceControl != null)
			{
				Visual originalSource = e.OriginalSource as Visual;

				if (_sourceControl is ItemsControl items)
				{
					_sourceItemContainer = items.GetItemContainer(originalSource);
					if (SourceItemContainer != null)
					{
						_initialSourcePosition = e.GetPosition(SourceItemContainer);
						_data = SourceItemContainer.DataContext;

						IList<object> selectedItems = items.GetSelectedItems();
						// The whole selection is dragged only when more than one item is selected
						// and the pressed item is among them; otherwise only the pressed item's
						// DataContext is dragged.
						if (selectedItems.Count > 1 && selectedItems.Contains(SourceItemContainer.DataContext))
						{
							_data = selectedItems;

							// Marking the event handled keeps the press from replacing the
							// multi-selection before the drag begins; NeedToHandleSelection
							// records that the selection change was held back.
							e.Handled = true;
							_needToHandleSelection = true;
						}
					}
				}
				else if (_sourceControl is GridControl grid)
				{
					// A press on a non-FrameworkElement in a grid returns before position and
					// container are set.
					if (!(e.OriginalSource is FrameworkElement originalSourceFrameworkElement))
					{
						return;
					}

					// In a grid the container is the grid itself, so InitialSourcePosition is
					// relative to the whole grid, not to a row.
					_sourceItemContainer = SourceControl;
					_initialSourcePosition = Mouse.GetPosition(SourceItemContainer);

					if (originalSourceFrameworkElement.DataContext is EditGridCellData data)
					{
						// Cells whose row data has no Row leave Data null, so the press starts no
						// item drag.
						if (data.RowData.Row != null)
						{
							_data = grid.SelectedItems;
						}
					}
					else
					{
						if (originalSourceFrameworkElement.DataContext is GridGroupValueData || originalSourceFrameworkElement.DataContext is GroupRowData)
						{
							var groupRows = new List<object>();
							// Only selected group rows are expanded into data rows; selected data
							// rows outside them are not added here.
							foreach (var groupRowHandle in grid.GetSelectedRowHandles().Where(i => grid.IsGroupRowHandle(i)))
							{
								GetDataRowsByGroup(grid, groupRowHandle, groupRows);
							}

							_sourceItemContainer = SourceControl;
							_initialSourcePosition = Mouse.GetPosition(SourceItemContainer);

							_data = groupRows;
						}
						else if (originalSourceFrameworkElement.DataContext is RowData)
						{
							if (grid.View is TableView tableView)
							{
								if (tableView.CalcHitInfo(originalSource).HitTest == TableViewHitTest.Row)
								{
									if (originalSourceFrameworkElement.DataContext is RowData rowDataContext)
									{
										if (rowDataContext.Row != null)
										{
											_data = grid.SelectedItems;
										}
									}
								}
							}

							if (grid.View is TreeListView treeListView)
							{
								// A tree list drags only the row under the cursor, wrapped in a
								// one-item list, while a table view drags the whole selection.
								if (treeListView.CalcHitInfo(originalSource).HitTest == TreeListViewHitTest.Row)
								{
									if (originalSourceFrameworkElement.DataContext is RowData rowDataContext)
									{
										object row = rowDataContext.Row;
										if (row != null)
										{
											_data = new List<object>() { row };
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the DragInfo class
		/// </summary>
		/// <param name="sender">Drag source</param>
		/// <param name="e">Drag Event Args</param>
		public DragInfo(object sender, DragEventArgs e)
		{
			// File drops take priority over mail items; if neither format is present Data stays
			// null.
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				_data = e.Data.GetData(DataFormats.FileDrop);
			}
			else if (OutlookDataObject.IsOutlookDataObject(e.Data))
			{
				_data = new OutlookDataObject(e.Data);
			}
		}

		/// <summary>
		/// Initializes a new instance of the DragInfo class
		/// </summary>
		/// <param name="data">Drag data</param>
		/// <param name="sourceControl">Drag source</param>
		/// <param name="sourceItemContainer">Drag item container</param>
		public DragInfo(object data, FrameworkElement sourceControl, FrameworkElement sourceItemContainer)
		{
			_data = data;
			_sourceControl = sourceControl;
			_sourceItemContainer = sourceItemContainer;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets Source data
		/// </summary>
		public object Data
		{
			get { return _data; }
		}

		/// <summary>
		/// Gets Initial drag source position
		/// </summary>
		public Point InitialSourcePosition
		{
			get { return _initialSourcePosition; }
		}

		/// <summary>
		/// Gets or sets Effects stored for the drag event
		/// </summary>
		public DragDropEffects Effects
		{
			get { return _effects; }
			set { _effects = value; }
		}

		/// <summary>
		/// Gets Drag source
		/// </summary>
		public FrameworkElement SourceControl
		{
			get { return _sourceControl; }
		}

		/// <summary>
		/// Gets Drag item container
		/// </summary>
		public FrameworkElement SourceItemContainer
		{
			get { return _sourceItemContainer; }
		}

		/// <summary>
		/// Gets a value indicating whether Indicates that need to call RaisEvent on Selector
		/// </summary>
		public bool NeedToHandleSelection
		{
			get { return _needToHandleSelection; }
		}

		#endregion

		#region GetDataRowsByGroup

		/// <summary>
		/// Gets data from groups
		/// </summary>
		/// <param name="grid">Grid</param>
		/// <param name="groupRowHandle">Group row handle</param>
		/// <param name="groupDataRows">Group data rows</param>
		private static void GetDataRowsByGroup(GridControl grid, int groupRowHandle, IList<object> groupDataRows)
		{
			// Walks the group's children depth-first and collects data rows into the list passed
			// in, which is shared across all selected groups.
			for (int i = 0; i < grid.GetChildRowCount(groupRowHandle); i++)
			{
				int childRowHandle = grid.GetChildRowHandle(groupRowHandle, i);

				if (grid.IsGroupRowHandle(childRowHandle))
				{
					// A selected nested group is skipped here because the caller already expands
					// it as a selected group, so its rows are not added twice.
					if (!grid.View.IsRowSelected(childRowHandle))
					{
						GetDataRowsByGroup(grid, childRowHandle, groupDataRows);
					}
				}
				else
				{
					groupDataRows.Add(grid.GetRow(childRowHandle));
				}
			}
		}		
		#endregion
	}
}
