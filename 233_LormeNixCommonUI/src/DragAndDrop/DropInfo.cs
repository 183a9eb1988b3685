namespace LormeNix.Common.UI.DragAndDrop
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows.Shapes;
	using DevExpress.Xpf.Grid;
	using DevExpress.Xpf.Grid.TreeList;
	
	/// <summary>
	/// Information about drop target
	/// </summary>
	public class DropInfo
	{
		#region Fields and properties

		/// <summary>
		/// Value indicates the case when cursor is over a item container, but the item is missing
		/// in case when ItemsControl is empty, but  IsCursorOverTargetItem is true
		/// </summary>
		private bool _isCursorOverTargetItem = true;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the DropInfo class
		/// </summary>
		/// <param name="sender">Drop target</param>
		/// <param name="e">Drag Event Args</param>
		/// <param name="dragInfo">Drag source info</param>
		public DropInfo(object sender, DragEventArgs e, DragInfo dragInfo)
		{
			// Every property that forwards to DragInfo (Data, Effects) would fail on null, so it
			// is rejected at once.
			if (dragInfo == null)
			{
				throw new ArgumentException("dragInfo");
			}
			
			DragEventArgs = e;
			DragInfo = dragInfo;

			TargetControl = sender as FrameworkElement;

			// Each branch returns so only one initializer runs; any other sender is its own
			// container and InsertionIndex stays 0.
			if (TargetControl is ItemsControl)
			{
				// sender is an ItemsControl
				Init_ItemsControl(e);
				return;
			}

			if (TargetControl is GridControl)
			{
				// sender is a GridControl				
				Init_DevExGrid(e);
				return;
			}

			TargetItemContainer = TargetControl;
		}

		/// <summary>
		/// Initializes an ItemsControl
		/// </summary>
		/// <param name="e">Drag Event Args</param>
		private void Init_ItemsControl(DragEventArgs e)
		{
			ItemsControl items = (ItemsControl)TargetControl;
			int itemsCount = items.Items.Count;
			if (itemsCount > 0)
			{
				// Orientation is taken from the first container only, so all items are assumed to
				// lie in one direction.
				HasVerticalOrientation = ((items.ItemContainerGenerator.ContainerFromIndex(0) as FrameworkElement).HasVerticalOrientation());
				TargetItemContainer = items.GetItemContainer(e.OriginalSource as Visual);
				if (TargetItemContainer != null)
				{
					// sender is an ItemsControl and the cursor is over the item
					Point p = e.GetPosition(TargetItemContainer);
					IsInFirstHalf = TargetItemContainer.IsInFirstHalf(p, HasVerticalOrientation);
					InsertionIndex = items.ItemContainerGenerator.IndexFromContainer(TargetItemContainer);
					// Dropping on the lower half inserts after the item: over index 2 in its
					// second half gives InsertionIndex 3.
					if (!IsInFirstHalf)
					{
						InsertionIndex++;
					}
				}
				else
				{
					// sender is an ItemsControl and the cursor is not over the item
					TargetItemContainer = items.ItemContainerGenerator.ContainerFromIndex(itemsCount - 1) as FrameworkElement;
					IsInFirstHalf = false;
					InsertionIndex = itemsCount;
					_isCursorOverTargetItem = false;
				}
			}
			else
			{
				// sender is an empty ItemsControl
				TargetItemContainer = null;
				// In an empty control there is no container, yet IsCursorOverTargetItem keeps its
				// initial true.
				InsertionIndex = 0;
			}
		}

		/// <summary>
		/// Initializes a GridControl
		/// </summary>
		/// <param name="e">Drag Event Args</param>
		private void Init_DevExGrid(DragEventArgs e)
		{
			GridControl grid = (GridControl)TargetControl;
			HasVerticalOrientation = true;

			// Get the target element
			FrameworkElement element = (FrameworkElement)grid.View.InputHitTest(e.GetPosition(TargetControl));
			// When the hit element is a Polygon the walk up the logical tree stops at the first
			// element templated by a CellEditor and uses that editor as the hit element.
			if (element is Polygon)
			{
				FrameworkElement parentElement = element;
				do
				{
					DependencyObject templatedParent = parentElement.TemplatedParent;
					if (templatedParent != null && templatedParent is CellEditor)
					{
						element = (FrameworkElement)templatedParent;
						break;
					}

					parentElement = parentElement.Parent as FrameworkElement;
				} while (parentElement != null);
			}

			// Returning here leaves InsertionIndex 0, IsInFirstHalf false and TargetItemContainer
			// null.
			if (element == null)
			{
				return;
			}

			// defaults
			IsInFirstHalf = element.IsInFirstHalf(e.GetPosition(element), HasVerticalOrientation);
			// The default appends after all visible rows; it is replaced only when a row is found
			// under the cursor.
			int insertionIndex = grid.VisibleRowCount;
			InsertionIndex = insertionIndex;

			if (insertionIndex > 0)
			{
				// explicit target item, i.e. row
				RowData rowData = RowData.GetRowData(element);
				if (rowData != null)
				{
					// The list index, not the visible position, is used so the index matches the
					// bound source collection even when the grid is sorted or grouped.
					InsertionIndex = grid.GetListIndexByRowHandle(rowData.RowHandle.Value);
					if (!IsInFirstHalf)
					{
						InsertionIndex++;
					}
				}
			}

			// Set first as a fallback; the view-specific branches below replace it.
			TargetItemContainer = e.OriginalSource as FrameworkElement;

			// Specific code depends on the effective View type: TableView | TreeListView 
			if (grid.View is TableView)
			{
				TableView tableView = (TableView)grid.View;
				TableViewHitInfo hitInfo = tableView.CalcHitInfo(element);

				// Hits above the data area, in the fixed top or left bands, or on the top
				// indicator all mean insertion before the first row.
				if (hitInfo.HitTest == TableViewHitTest.DataAreaTop || hitInfo.HitTest == TableViewHitTest.FixedTop ||
					 hitInfo.HitTest == TableViewHitTest.RowIndicatorTop || hitInfo.HitTest == TableViewHitTest.FixedLeft)
				{
					InsertionIndex = 0;
					IsInFirstHalf = true;
					TargetItemContainer = tableView.GetRowElementByRowHandle(0);
				}
				else if (hitInfo.HitTest == TableViewHitTest.DataAreaBottom)
				{
					IsInFirstHalf = false;
					TargetItemContainer = tableView.GetRowElementByRowHandle(grid.VisibleRowCount - 1);
				}
				else
				{
					// item under the cursor
					var visitor = new DragDropHelper.FindRowElementTableViewHitTestVisitor();
					hitInfo.Accept(visitor);
					TargetItemContainer = visitor.StoredHitElement;
				}
			}

			// This is a separate check, not an else, so a view matching both types runs the tree
			// list logic last and its values win.
			if (grid.View is TreeListView)
			{
				TreeListView treeListView = (TreeListView)grid.View;
				var hitInfo = treeListView.CalcHitInfo(element);

				if (hitInfo.HitTest == TreeListViewHitTest.DataAreaTop || hitInfo.HitTest == TreeListViewHitTest.FixedTop ||
					 hitInfo.HitTest == TreeListViewHitTest.RowIndicatorTop || hitInfo.HitTest == TreeListViewHitTest.FixedLeft)
				{
					InsertionIndex = 0;
					IsInFirstHalf = true;
					TargetItemContainer = treeListView.GetRowElementByRowHandle(0);
				}
				else if (hitInfo.HitTest == TreeListViewHitTest.DataAreaBottom)
				{
					IsInFirstHalf = false;
					TargetItemContainer = treeListView.GetRowElementByRowHandle(grid.VisibleRowCount - 1);
				}
				else
				{
					// item under the cursor
					var visitor = new DragDropHelper.FindRowElementTreeListViewHitTestVisitor();
					hitInfo.Accept(visitor);
					TargetItemContainer = visitor.StoredHitElement;
				}
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the object dragged into
		/// </summary>
		public object Data
		{
			get { return DragInfo.Data; }
		}

		/// <summary>
		/// Gets details about the drag
		/// </summary>
		public DragInfo DragInfo { get; private set; }

		/// <summary>
		/// Gets the drop control
		/// </summary>
		public FrameworkElement TargetControl { get; private set; }

		/// <summary>
		/// Gets the drop target item container
		/// </summary>
		public FrameworkElement TargetItemContainer { get; private set; }

		/// <summary>
		/// Gets or sets the effects that the drop source allows
		/// </summary>
		public DragDropEffects Effects
		{
			get { return DragInfo.Effects; }
			set { DragInfo.Effects = value; }
		}

		/// <summary>
		/// Gets the insertion index
		/// </summary>
		public int InsertionIndex { get; private set; }

		/// <summary>
		/// Gets Drag Event Args
		/// </summary>
		public DragEventArgs DragEventArgs { get; private set; }

		/// <summary>
		/// Gets a value indicating whether value indicates the case when cursor is over an item container, but the item is missing
		/// in case when ItemsControl is empty, but  IsCursorOverTargetItem is true
		/// </summary>
		public bool IsCursorOverTargetItem
		{
			get { return _isCursorOverTargetItem; }
		}

		/// <summary>
		/// Gets a value indicating whether determines whether the cursor is over the first half of the TargetItemContainer
		/// </summary>
		public bool IsInFirstHalf { get; private set; }

		/// <summary>
		/// Gets a value indicating whether determines whether TargetItemContainer is a vertical oriented control
		/// </summary>
		internal bool HasVerticalOrientation { get; private set; }

		#endregion
	}
}
