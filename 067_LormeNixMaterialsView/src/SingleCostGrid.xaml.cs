using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using LormeNix.Common.UI.Services;
using LormeNix.Materials.ModelAccess;
using Unity;

namespace LormeNix.Materials.View
{
	/// <summary>
	/// Interaction logic for SingleCostGrid.xaml
	/// </summary>
	public partial class SingleCostGrid : UserControl
	{
		private CustomizationControlService _customizationService;

		[Dependency]
		public SingleCostViewModel ViewModel
		{
			get { return (SingleCostViewModel)this.DataContext; }
		}

		/// <summary>
		/// Grid columns definitions used for saving customization
		/// </summary>
		public IList<DevExpress.Xpf.Grid.GridColumn> GridColumns
		{
			get { return _materialCostGridControl.Columns; }
		}

		private CustomizationControlService CustomizationService
		{
			get { return _customizationService; }
		}

		public SingleCostGrid()
		{
			InitializeComponent();

			// service for storing and loading applied customization like: sorting, grouping, filtering, column layout/position 
			_customizationService = new CustomizationControlService(this);

			this.Loaded += OnLoaded;

			_materialCostGridControl.IsVisibleChanged += OnGridVisibilityChanged;
		}
		
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Initialization waits for Loaded, when DataContext is expected to hold the view
			// model, and is skipped if it is still null.
			if(ViewModel != null)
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
				// The layout is cached and saved per category id; nothing happens while no
				// category is selected.
				CustomizationService.CacheCustomizationControlSettings(ViewModel.SelectedMaterialCategory.Id, _materialCostGridControl);
				CustomizationService.SaveCustomizations(_materialCostGridControl, ViewModel.SelectedMaterialCategory.Id, saveUserOnly: true);
			}
		}

		/// <summary>
		/// Restore grid customizations
		/// </summary>
		public void RestoreCustomizationControlsByMaterialCategory()
		{
			if (ViewModel.SelectedMaterialCategory != null)
			{
				CustomizationService.LoadCustomizationControlSettings(ViewModel.SelectedMaterialCategory.Id, _materialCostGridControl);
			}
		}

		/// <summary>
		/// Persist customizations on tab change 
		/// </summary>
		private void OnGridVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Hiding the grid, such as on a tab change, saves its layout under the current
			// category.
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
				var tableView = sender as TreeListView;
				var column = tableView.DataControl.CurrentColumn;
				// Enter, Down and Up move between cost or price cells with the editor kept open;
				// Enter moves down like Down.
				if (column == _matCostColumn || column == _matPriceColumn)
				{
					// Closing the editor first commits the value before the focused row changes.
					tableView.CloseEditor();
					if (e.Key==Key.Up)
					{
						tableView.MovePrevRow();
					}
					else
					{
						tableView.MoveNextRow();
					}
					tableView.ShowEditor();
					// Handling the key keeps the tree view from also processing it and moving a
					// second time.
					e.Handled = true;
				}
			}
		}

		private void _materialCostTableView_ShowingEditor(object sender, TreeListShowingEditorEventArgs e)
		{
			var treeListView = sender as TreeListView;
			var column = treeListView.DataControl.CurrentColumn;
		}

		/// <summary>
		/// update binding on change price value text box when key down
		/// </summary>
		private void OnChangePriceValueTextBoxKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Tab)
			{
				// Tab leaves the box before its binding updates on its own, so the price is pushed
				// to the source here.
				_changePriceValueTextBox.GetBindingExpression(LormeNix.Foundation.UI.Controls.AlmedexTextBox.TextProperty).UpdateSource();
			}
		}

		/// <summary>
		/// update/extend selected materials
		/// </summary>
		private void OnSelectedMaterialsChanged(object sender, TreeListSelectionChangedEventArgs e)
		{
			// Rows that are not MaterialCostItem are dropped before the selection goes to the view
			// model.
			var rows = _materialCostTableView.DataControl.GetSelectedRowHandles()
				.Select(rowHandle => _materialCostGridControl.GetRow(rowHandle) as MaterialCostItem)
				.Where(i => i != null);

			ViewModel.SetSelectedMaterials(rows);
		}

		/// <summary>
		/// Select given materials
		/// </summary>
		public void SelectMaterials(HashSet<Guid> lookup)
		{
			// Batching the unselect and range selects raises one selection change instead of one
			// per range.
			_materialCostTableView.DataControl.BeginSelection();
			_materialCostTableView.DataControl.UnselectAll();
			int iStart = FindAndSelectRange(0, _materialCostGridControl.VisibleRowCount ,lookup);
			_materialCostTableView.DataControl.EndSelection();
			// Focus moves to the start of the first selected run so it is brought into view.
			if (iStart > -1)
			{
				_materialCostTableView.MoveFocusedRow(iStart);
			}
		}

		/// <summary>
		/// Find the list of consecutive rows by index in the datasource that are in the lookup list
		/// </summary>
		private int FindAndSelectRange(int iStart, int count, HashSet<Guid> lookup)
		{
			// Walks visible rows from iStart and selects the first run of consecutive rows whose
			// material id is in the lookup. Example: with rows A,B,C,D and lookup {A,B,D}, rows
			// 0..1 are selected and the search resumes at 3.
			while (iStart < count)
			{
				var isRowSelected = _materialCostGridControl.GetRow(iStart) as MaterialCostItem;
				if (isRowSelected != null && lookup.Contains(isRowSelected.Material.Id))
				{
					var iEnd = iStart + 1;
					while (iEnd < count)
					{
						var isRowSelected1 = _materialCostGridControl.GetRow(iEnd) as MaterialCostItem;
						if (isRowSelected1 == null || !lookup.Contains(isRowSelected1.Material.Id))
						{
							break;
						}
						iEnd++;
					}
					// iEnd is one past the last matching row, so the range ends at iEnd - 1.
					_materialCostTableView.DataControl.SelectRange(iStart, iEnd - 1);
					// The search resumes at iEnd + 1 because row iEnd is already known not to
					// match; this call handles all later runs while only the first run's start is
					// returned.
					FindAndSelectRange(iEnd + 1, count, lookup);
					return iStart;
				}
				iStart++;
			}

			// -1 means no visible row matched, and the caller then leaves focus where it is.
			return -1;
		}

		/// <summary>
		/// add materials to view model to cycle to when the costing is complete
		/// </summary>
		private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			ViewModel.OnContextMenuOpening();
		}
	}
}
