/*
 * Turns a click on a lock check box inside an option pricing pivot cell into a price-lock command
 * for every option and item behind that cell. Mouse-down records the pressed CheckEdit and builds
 * a deferred action that captures the edit, its owning OptionPricingDetailsTable and the cell's
 * CellsAreaItem. Mouse-up runs that action only if it lands on the same CheckEdit, so a press that
 * is dragged off and released elsewhere does nothing. Both fields are cleared after every
 * mouse-up, so each action fires at most once per press.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.PivotGrid;
using DevExpress.Xpf.PivotGrid.Internal;

namespace LormeNix.Projects.UI.Shared.OptionPricing
{
	/// <summary>
	/// Interaction logic for OptionPricingTableResourceDictionary.xaml
	/// </summary>
	public partial class OptionPricingTableResourceDictionary
	{
		/// <summary>
		/// Work to run on mouse-up; it is set on mouse-down and cleared after mouse-up whether it
		/// ran or not.
		/// </summary>
		private Action _checkEditCheckedAction;
		private CheckEdit _pressedCheckEdit;

		public OptionPricingTableResourceDictionary()
		{
			InitializeComponent();
		}

		private void CheckEdit_PreviewMouseLeftButtonUp(object sender, RoutedEventArgs e)
		{
			// Reference comparison ensures press and release happened on the same CheckEdit
			// instance.
			if (ReferenceEquals(sender, _pressedCheckEdit))
				_checkEditCheckedAction?.Invoke();
			_checkEditCheckedAction = null;
			_pressedCheckEdit = null;
		}
		private void CheckEdit_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var checkEdit = sender as CheckEdit;
			_pressedCheckEdit = checkEdit;
			// The owning table supplies the view model whose command applies the lock.
			var pricingDetailsTable = checkEdit?.BindingGroup.Owner as OptionPricingDetailsTable;
			var cellsAreaItem = checkEdit?.DataContext as CellsAreaItem;

			// Captured in a closure so mouse-up can run it with the values read at press time.
			_checkEditCheckedAction = () =>
			{
				CheckEditChecked(checkEdit, pricingDetailsTable, cellsAreaItem);
				_checkEditCheckedAction = null;
			};
		}

		private void CheckEditChecked(CheckEdit checkEdit, OptionPricingDetailsTable pricingDetailsTable, CellsAreaItem cellsAreaItem)
		{
			if (pricingDetailsTable is not null && checkEdit is not null)
			{
				var priceLockChangedCommand = pricingDetailsTable.ViewModel.PriceLockChangedCommand;

				// Rounding is switched off before the lock is applied.
				pricingDetailsTable.ViewModel.IsRoundingEnabled = false;

				//Ensure cells have been created
				if (cellsAreaItem.RowIndex < cellsAreaItem.PivotGrid.RowCount)
				{
					// A drill-down over the clicked cell yields every underlying data row that is
					// aggregated into it.
					var pivotDrillDownDataSource =
						cellsAreaItem.PivotGrid.CreateDrillDownDataSource(cellsAreaItem.ColumnIndex,cellsAreaItem.RowIndex);
					if (pivotDrillDownDataSource is not null)
					{
						var optionIds = new HashSet<Guid>();
						var itemIds = new HashSet<Guid>();
						Tuple<HashSet<Guid>, HashSet<Guid>, bool> args = null;
						// The preview handlers run before the check box toggles, so the current
						// value is negated to get the state the click moves to; an indeterminate
						// (null) state counts as locking.
						var isLocked = checkEdit.IsChecked.HasValue ? !checkEdit.IsChecked.Value : true;

						// Sets drop duplicate ids when several rows share an option or item; rows
						// with a null id are skipped.
						foreach (PivotDrillDownDataRow drillDownDataRow in pivotDrillDownDataSource.Cast<PivotDrillDownDataRow>())
						{
							var optionId = (Guid?)drillDownDataRow["OptionId"];
							var itemId = (Guid?)drillDownDataRow["ItemId"];

							if (optionId is not null)
								optionIds.Add(optionId.Value);
							if (itemId is not null)
								itemIds.Add(itemId.Value);
						}

						args = new Tuple<HashSet<Guid>, HashSet<Guid>, bool>(optionIds, itemIds, isLocked);

						// The grid is reloaded only when the command accepted and ran, so the
						// cells show the new lock state.
						if (priceLockChangedCommand.CanExecute(args))
						{
							priceLockChangedCommand.Execute(args);
							//AFTER command executes, reload data
							cellsAreaItem.PivotGrid.ReloadData();
						}
					}
				}
			}
		}
	}
}
