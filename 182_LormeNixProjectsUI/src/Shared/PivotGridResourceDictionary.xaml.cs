/*
 * Code-behind for a resource dictionary whose pivot grid cells contain check boxes that lock
 * prices. On mouse-down, a handler records the pressed check box and builds a deferred action that
 * captures the box, its owning pricing table and its cell. On mouse-up, the action runs only if
 * the button is released on that same box, and both fields are then cleared. Pressing on one box
 * and releasing elsewhere therefore does nothing. The action collects structure and item ids from
 * the cell's drill-down rows, passes them with a lock flag to the table's PriceLockChangedCommand,
 * and reloads the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.PivotGrid;
using DevExpress.Xpf.PivotGrid.Internal;

namespace LormeNix.Projects.UI.Shared
{
    /// <summary>
    /// Interaction logic for PivotGridResourceDictionary.xaml
    /// </summary>
    public partial class PivotGridResourceDictionary : ResourceDictionary
    {
        private Action _checkEditCheckedAction;

        /// <summary>
        /// The check box that received the mouse down for the pending action.
        /// </summary>
        private CheckEdit _pressedCheckEdit;

        public PivotGridResourceDictionary()
        {
            InitializeComponent();
        }

        private void CheckEdit_PreviewMouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            // Reference comparison means a release over a different check box discards the pending
            // action.
            if (ReferenceEquals(sender, _pressedCheckEdit))
            {
                _checkEditCheckedAction?.Invoke();
            }
            // Cleared in every case, so a stale action never runs on a later release.
            _checkEditCheckedAction = null;
            _pressedCheckEdit = null;
        }

        /// <summary>
        /// PreviewMouseLeftButtonDown event handler
        /// </summary>
        private void CheckEdit_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var checkEdit = sender as CheckEdit;
            // If the binding group owner is not a PricingDetailsTable, this is null and
            // CheckEditChecked does nothing.
            var pricingDetailsTable = checkEdit.BindingGroup.Owner as PricingDetailsTable;
            var cellsAreaItem = checkEdit.DataContext as CellsAreaItem;
            _pressedCheckEdit = checkEdit;
            // The table and cell are captured at press time, so a change to the DataContext before
            // release does not affect which cell is processed.
            _checkEditCheckedAction = new Action(() =>
            {
                CheckEditChecked(checkEdit, pricingDetailsTable, cellsAreaItem);
                _checkEditCheckedAction = null;
            });
        }

        private void CheckEditChecked(CheckEdit checkEdit, PricingDetailsTable pricingDetailsTable, CellsAreaItem cellsAreaItem)
        {
            if (pricingDetailsTable != null && checkEdit != null)
            {
                var command = pricingDetailsTable.ViewModel.PriceLockChangedCommand;
                // Rounding is turned off even when the cell fails the row check below and no
                // command runs.
                pricingDetailsTable.ViewModel.IsRoundingEnabled = false;

                // If this is not the Total column get the drilldownsource.
                if (cellsAreaItem.RowIndex < cellsAreaItem.PivotGrid.RowCount)
                {
                    // Get the datasource associated with the row.
                    var drillDownDataSource = cellsAreaItem.PivotGrid.CreateDrillDownDataSource(cellsAreaItem.ColumnIndex, cellsAreaItem.RowIndex);

                    // A null source means no rows back the cell, and nothing is sent.
                    if (drillDownDataSource != null)
                    {
                        // Hash sets drop ids repeated across drill-down rows.
                        var structureIds = new HashSet<Guid>();
                        var itemsIds = new HashSet<Guid>();
                        Tuple<HashSet<Guid>, HashSet<Guid>, bool> parameters = null;

                        // True when IsChecked is null or false at the moment the action runs; for
                        // example, IsChecked true gives false, and null gives true.
                        bool isModified = !checkEdit.IsChecked.HasValue || !checkEdit.IsChecked.Value;
                        foreach (var richObject in drillDownDataSource.Cast<PivotDrillDownDataRow>())
                        {
                            // The nullable casts let rows with an empty field be skipped instead
                            // of adding an empty id.
                            var structureId = (Guid?)richObject["StructureId"];
                            var priceEntityId = (Guid?)richObject["ItemId"];

                            if (structureId.HasValue)
                            {
                                structureIds.Add(structureId.Value);
                            }
                            if (priceEntityId.HasValue)
                            {
                                itemsIds.Add(priceEntityId.Value);
                            }
                        }

                        parameters = Tuple.Create(structureIds, itemsIds, isModified);

                        // The grid reloads only when the command accepted and executed the
                        // parameters.
                        if (command.CanExecute(parameters))
                        {
                            command.Execute(parameters);
                            cellsAreaItem.PivotGrid.ReloadData();
                        }
                    }
                }
            }
        }
    }
}
