using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using LormeNix.Common.UI.Services;
using LormeNix.Materials.ModelAccess;
using Unity;

namespace LormeNix.Materials.View
{
	/// <summary>
	/// Interaction logic for LengthCostGrid.xaml
	/// </summary>
	public partial class LengthCostGrid : UserControl
	{
		private CustomizationControlService _customizationService;

		[Dependency]
		public LengthCostViewModel ViewModel
		{
			get { return (LengthCostViewModel)this.DataContext; }
		}
		
		/// <summary>
		/// Grid columns definitions used for saving customization
		/// </summary>
		public IList<DevExpress.Xpf.Grid.GridColumn> GridColumns
		{
			get { return lb_Lumbers.Columns; }
		}

		private CustomizationControlService CustomizationService
		{
			get { return _customizationService; }
		}

		public LengthCostGrid()
		{
			InitializeComponent();

			// service for storing and loading applied customization like: sorting, grouping, filtering, column layout/position 
			_customizationService = new CustomizationControlService(this);

			this.Loaded += OnLoaded;

			lb_Lumbers.IsVisibleChanged += OnGridVisibilityChanged;
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// The view model comes from DataContext and may not be set yet, so initialization
			// waits for Loaded and is skipped while it is null.
			if (ViewModel != null)
			{
				ViewModel.Initialize(this);
			}
		}

		/// <summary>
		/// Save grid customizations 
		/// </summary>
		public void PersistCustomizationControlsByMaterialCategory()
		{
			if (ViewModel.SelectedMaterialCategory != null)
			{
				// Both steps are keyed by the category id, so each category keeps its own layout;
				// nothing is saved when no category is selected.
				CustomizationService.CacheCustomizationControlSettings(ViewModel.SelectedMaterialCategory.Id, lb_Lumbers);
				CustomizationService.SaveCustomizations(lb_Lumbers, ViewModel.SelectedMaterialCategory.Id, saveUserOnly: true);
			}
		}

		/// <summary>
		/// Restore grid customizations
		/// </summary>
		public void RestoreCustomizationControlsByMaterialCategory()
		{
			if (ViewModel.SelectedMaterialCategory != null)
			{
				CustomizationService.LoadCustomizationControlSettings(ViewModel.SelectedMaterialCategory.Id, lb_Lumbers);
			}
		}

		/// <summary>
		/// Persist customizations on tab change 
		/// </summary>
		private void OnGridVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Hiding the grid, such as on a tab change, saves the layout under the current
			// material category.
			if (!(bool)e.NewValue)
			{
				PersistCustomizationControlsByMaterialCategory();
			}
		}

		/// <summary>
		/// raised when a cell with not disabled costing in the grid is being edited
		/// </summary>
		private void _materialCostTableView_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return || e.Key == Key.Down || e.Key == Key.Up)
			{
				var tableView = sender as DevExpress.Xpf.Grid.TableView;
				var column = tableView.DataControl.CurrentColumn;
				// Only the cost and price columns get this handling; other columns keep the grid's
				// default Enter and arrow behaviour.
				if (column == _matCostColumn || column == _priceColumn)
				{
					// The editor is closed before moving so the typed value is committed to the
					// current row, then reopened on the new row so the user can keep typing down a
					// column.
					tableView.CloseEditor();
					if (e.Key == Key.Up)
					{
						tableView.MovePrevRow();
					}
					else
					{
						tableView.MoveNextRow();
					}
					tableView.ShowEditor();
					// Marking the key handled stops the grid from moving the row a second time.
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Disable cost and price columns when costing is set to false
		/// </summary>
		private void TableView_ShowingEditor(object sender, DevExpress.Xpf.Grid.ShowingEditorEventArgs e)
		{
			if (e.Column.FieldName == "CostColumn" || e.Column.FieldName == "PriceColumn")
			{
				// An editor is refused while the row's CostingBasedUnit is null, so cost and price
				// stay read-only until a costing unit is set.
				e.Cancel = _materialCostGridControl.GetCellValue(e.RowHandle, "CostingBasedUnit") == null;
			}
		}

		/// <summary>
		/// update binding on change price value text box when key down
		/// </summary>
		private void OnChangePriceValueTextBoxKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Tab)
			{
				// Tab moves focus before the binding would update on its own, so the source is
				// pushed here to keep the typed price.
				_changePriceValueTextBox.GetBindingExpression(LormeNix.Foundation.UI.Controls.AlmedexTextBox.TextProperty).UpdateSource();
			}
		}

		/// <summary>
		/// add materials to view model to cycle to when the costing is complete
		/// </summary>
		private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			ViewModel.OnContextMenuOpening();
		}

		private void OnAvailableMaterialsFilterChanged(object sender, RoutedEventArgs e)
		{
			ValidateSelectedMaterialRow();
		}

		internal void ValidateSelectedMaterialRow()
		{
			// Runs only when the filter has left nothing selected: the first visible row is
			// selected instead, or costs are reloaded when no rows remain.
			if(lb_Lumbers.GetSelectedRowHandles().Length == 0)
			{
				ViewModel.SelectedMaterials.Clear();
				if (lb_Lumbers.VisibleRowCount > 0)
				{
					var handle = lb_Lumbers.GetRowHandleByVisibleIndex(0);
					var selectedMaterial = (MaterialDisplayHandle)lb_Lumbers.GetRow(handle);

					ViewModel.SelectedMaterials.Add(selectedMaterial);
				}
				else
				{
					ViewModel.LoadCosts();
				}
			}
		}

		/// <summary>
		/// Select all rows of the length cost grid
		/// </summary>
		public void SelectAllLengthCosts()
		{
			_materialCostGridControl.SelectAll();
		}
	}
}
