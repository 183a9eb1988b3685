using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Unity;

namespace LormeNix.Admin.UI.Shared
{
	/// <summary>
	/// Interaction logic for StandardItemListUC.xaml
	/// </summary>
	public partial class StandardItemListUC
	{
		#region Fields

		#endregion

		#region Properties

		/// <summary>
		/// Gets/sets the view model, which is the data context of this control.
		/// </summary>
		[Dependency]
		public StandardItemListUCViewModel ViewModel
		{
			get { return (StandardItemListUCViewModel)DataContext; }
			set
			{
				if (value != DataContext)
				{
					DataContext = value;
				}
			}
		}

		/// <summary>
		/// Gets grid control object
		/// </summary>
		public GridControl ItemsGrid => _itemsGrid;

		/// <summary>
		/// Gets table view object
		/// </summary>
		public TableView ItemsTableView => _itemsTableView;
		#endregion

		#region Constructors
		
		public StandardItemListUC()
		{
			InitializeComponent();
		}
		#endregion

		#region Methods

		#endregion

		#region Helpers

		private void _itemsGrid_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Tab)
			{
				if (sender is GridControl grid)
				{
					if (grid.View is TableView view)
					{
						var shiftHeld = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
						// Focus leaves the grid only on Tab from the last column of the last row,
						// Shift+Tab from the first column of the first row, or when no rows are
						// shown. Since && binds tighter than ||, the empty-grid test applies on
						// its own.
						if (!shiftHeld && grid.VisibleRowCount == view.FocusedRowHandle + 1 && grid.CurrentColumn == grid.VisibleColumns.Last() || (shiftHeld && view.FocusedRowHandle == 0 && grid.CurrentColumn == grid.VisibleColumns.First()) || grid.VisibleRowCount == 0)
						{
							MoveFocusHelper.MoveFocus(grid, shiftHeld);
							// Marking the key handled stops the grid from also acting on this Tab.
							e.Handled = true;
						}
					}
				}
			}
		}
		#endregion
	}
}
