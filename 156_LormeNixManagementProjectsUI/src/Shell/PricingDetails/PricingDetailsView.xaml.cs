/*
 * Code-behind for a pricing pivot grid that recomputes summary cells from drill-down rows, turns
 * cell edits, price-lock clicks and rounding menu choices into view-model commands, and keeps
 * keyboard focus on the right in-cell editor. Each summary or edit handler reads the attached
 * PricingField tag of a pivot field to decide which pricing rule applies, then gathers item or
 * structure ids from the rows behind the cell. The grid's saved layout XML and its
 * collapsed/expanded state are held in fields and reapplied when data or visibility changes.
 * Loaded text editors are tracked in a list so the editor for the focused cell can be found and
 * focused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid.LookUp;
using DevExpress.Xpf.PivotGrid;
using DevExpress.Xpf.PivotGrid.Internal;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Common.BusinessEntities.ControlSettings;
using LormeNix.Common.UI.Services;
using LormeNix.Fusion.Resources;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Structures;
using LormeNix.ProjectManagement.BusinessManagers.Pricing;
using Unity;
using ProjectManagementResources = LormeNix.ProjectManagement.Resources;

namespace LormeNix.Management.Projects.UI.Shell.PricingDetails
{
    public partial class PricingDetailsView 
    {
        /// <summary>
        /// Nearest-amount choices offered in the rounding menu, one menu item per value, in this
        /// order.
        /// </summary>
        private static readonly IEnumerable<decimal> _roundingAmounts = new List<decimal>
        {
            1m,
            5m,
            10m,
            100m
        };

        /// <summary>
        /// Maps each per-measurement price field to the drill-down column whose values form its
        /// divisor; fields missing from this map contribute no measurement.
        /// </summary>
        private static readonly Dictionary<PricingFields, string> _pricingFieldMeasurementMapping =
            new Dictionary<PricingFields, string>
            {
                { PricingFields.PricePerNominalMeasurement, nameof(PricingDetailContext.NominalVolume) },
                { PricingFields.PricePerLinealMeasurement, nameof(PricingDetailContext.LinealLength) },
                { PricingFields.PricePerAreaMeasurement, nameof(PricingDetailContext.Area) }
            };

        /// <summary>
        /// Attached property that tags pivot fields with the pricing field they show;
        /// GetPricingField reads it from summary and cell fields, and untagged fields return the
        /// enum's default value.
        /// </summary>
        public static readonly DependencyProperty PricingFieldProperty = DependencyProperty.RegisterAttached(
          "PricingField",
          typeof(PricingFields),
          typeof(PricingDetailsView));

        /// <summary>
        /// Owner and view identifiers passed together in every RefreshSettingsData request made by
        /// this view.
        /// </summary>
        private readonly Guid _settingsOwnerId = new Guid("9E4206EF-7867-4689-8103-C84B7C3D3901");
        private readonly Guid _viewId = new Guid("EB78F218-B3AA-428E-80B1-8F4532195F00");

        /// <summary>
        /// Editors currently loaded in the grid, added on Loaded and removed on Unloaded, searched
        /// by FindTextEdit.
        /// </summary>
        private readonly List<TextEdit> _textEdits = new List<TextEdit>();

        /// <summary>
        /// Serialized collapsed state of the grid, kept only while the grid is not fully expanded.
        /// </summary>
        private byte[] _cachedExpanderState = null;
        private bool _isExpandedAll = false;
        /// <summary>
        /// Layout XML captured when the grid first loads, used as the default when no saved layout
        /// text exists.
        /// </summary>
        private string _initialGridXml = null;
        /// <summary>
        /// Cell last focused on a contract price field; RoundingButton_Click builds its menu for
        /// this cell.
        /// </summary>
        private CellsAreaItem _focusedCell = null;
        private readonly CustomizationControlService _customizationService;

        public PricingDetailsView()
        {
            this.InitializeComponent();
            _customizationService = new CustomizationControlService(this);
        }

        /// <summary>
        /// Set by Unity injection; the setter assigns DataContext only when the value differs, so
        /// an identical model is not reassigned.
        /// </summary>
        [Dependency]
        public PricingDetailsViewModel ViewModel
        {
            get { return this.DataContext as PricingDetailsViewModel; }
            set
            {
                if (this.DataContext != value)
                    this.DataContext = value;
            }
        }

        public static PricingFields GetPricingField(DependencyObject dependencyObject)
        {
            return (PricingFields)dependencyObject.GetValue(PricingFieldProperty);
        }

        public static void SetPricingField(DependencyObject dependencyObject, PricingFields value)
        {
            dependencyObject.SetValue(PricingFieldProperty, value);
        }

        private void PricingView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // On becoming visible the view registers and asks for fresh settings; rounding stays
            // disabled until a contract price cell gains focus, and hiding the view unregisters
            // it.
            if ((bool)e.NewValue)
            {
                ViewModel.RegisterViewCommand.Execute(typeof(PricingDetailsView));
                ViewModel.RefreshCustomizationsCommand.Execute(new RefreshSettingsData(_viewId, _settingsOwnerId));

                // Disable rounding button
                _roundingButton.IsEnabled = false;

                return;
            }

            ViewModel.UnregisterViewCommand.Execute(typeof(PricingDetailsView));
        }

        /// <summary>
        /// Replaces the pivot grid's summaries: pricing fields are recomputed from the cell's
        /// drill-down rows instead of adding their own totals.
        /// </summary>
        private void CustomSummary(object sender, PivotCustomSummaryEventArgs e)
        {
            if (sender is PivotGridControl pivotGridControl)
            {
                var pricingField = GetPricingField(e.DataField);
                var drill = e.CreateDrillDownDataSource();

                if (drill is not null && ViewModel.Structure is not null)
                {
                    // True only for the grand-total cell, where neither a column nor a row field
                    // applies.
                    var disableSummaries = e.ColumnField == null && e.RowField == null;

                    // Tagged fields other than per-measurement ones go through the pricing engine,
                    // using the margin method from the transaction's pricing setting.
                    if (pricingField != PricingFields.None && !IsPricePerMeasurementField(pricingField))
                    {
                        var methodToUse = ViewModel.Structure.OrderTransaction.TransactionPricingSetting.CalculateMarginPercentMethod;
                        e.CustomValue = CalculatePriceByField(drill, pricingField, methodToUse);
                    }
                    else if (IsPricePerMeasurementField(pricingField))
                    {
                        e.CustomValue = CalculateContractPricePerMeasurement(drill, pricingField);
                    }
                    else if (e.DataField == _priceLockField)
                    {
                        // The grand total reports whether any context is locked; other cells keep
                        // the plain summary.
                        e.CustomValue = disableSummaries
                            ? ViewModel.PricingDetailContexts.Any(x => x.IsPriceLocked)
                            : e.SummaryValue.Summary;
                    }
                    else if (e.DataField == _areaField)
                    {
                        // Area is averaged rather than summed and left blank in the grand total.
                        e.CustomValue = disableSummaries
                            ? null
                            : e.SummaryValue.Average;
                    }
                    else if (e.DataField == _linealLengthField ||
                        e.DataField == _nominalVolumeField)
                    {
                        e.CustomValue = e.SummaryValue.Summary;
                    }
                }
            }
        }

        private bool IsPricePerMeasurementField(PricingFields pricingField)
        {
            return pricingField == PricingFields.PricePerNominalMeasurement ||
                pricingField == PricingFields.PricePerLinealMeasurement ||
                pricingField == PricingFields.PricePerAreaMeasurement;
        }

        /// <summary>
        /// Item type and item name sort by comparing their string values; every other field keeps
        /// the grid's default sort because Handled stays false.
        /// </summary>
        private void SortItems(object sender, PivotCustomFieldSortEventArgs e)
        {
            if (e.Field == _itemTypeField)
            {
                e.Result = string.Compare((string)e.Value1, (string)e.Value2);
                e.Handled = true;

                return;
            }

            if (e.Field == _itemNameField)
            {
                e.Result = string.Compare((string)e.Value1, (string)e.Value2);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Sums the nine amount columns over all rows under a cell and lets the pricing engine
        /// derive the requested field from those totals.
        /// </summary>
        private decimal CalculatePriceByField(
            PivotDrillDownDataSource drill,
            PricingFields pricingField,
            Administration.BusinessEntities.BusinessOrganizationConfiguration.CalculateMarginPercentMethod method)
        {
            decimal materialCost = decimal.Zero;
            decimal laborCost = decimal.Zero;
            decimal overheadCost = decimal.Zero;
            decimal markup = decimal.Zero;
            decimal discount = decimal.Zero;
            decimal contractPrice = decimal.Zero;
            decimal totalPriceAmount = decimal.Zero;
            decimal deliveryCost = decimal.Zero;
            decimal workUnitAmount = decimal.Zero;

            // Delivery cost reaches the engine only when the engine allows contract price edits
            // and the facility applies delivery markup; otherwise zero is passed.
            var isDeliveryNotCharged = !this.ViewModel.OrderTransaction.Project.Facility.ApplyDeliveryMarkup;

            foreach (PivotDrillDownDataRow row in drill.Cast<PivotDrillDownDataRow>())
            {
                deliveryCost += (decimal)row[_deliveryCostAmountField];
                materialCost += (decimal)row[_materialCostAmountField];
                laborCost += (decimal)row[_laborCostAmountField];
                overheadCost += (decimal)row[_overheadAmountField];
                markup += (decimal)row[_markupAmountField];
                discount += (decimal)row[_discountAmountField];
                workUnitAmount += (decimal)row[_workUnitAmount];
                contractPrice += (decimal)row[_contractPriceAmountField];
                totalPriceAmount += (decimal)row[_totalPriceAmountField];
            }

            return ViewModel.PricingEngine.CalculateField(
                pricingField,
                materialCost,
                laborCost,
                ViewModel.PricingEngine.CanEditField(PricingFields.ContractPrice, null) && !isDeliveryNotCharged
                    ? deliveryCost
                    : decimal.Zero,
                overheadCost,
                markup,
                discount,
                contractPrice,
                totalPriceAmount,
                method,
                workUnitAmount);
        }

        /// <summary>
        /// Divides total contract price by the summed measurement; for 2 and 3 units and a 100
        /// total price the result is 100 / 5 = 20.
        /// </summary>
        private double? CalculateContractPricePerMeasurement(
            PivotDrillDownDataSource drill,
            PricingFields pricingField)
        {
            decimal totalContractPrice = decimal.Zero;
            double measurementUnitNumber = 0.0;

            foreach (PivotDrillDownDataRow row in drill.Cast<PivotDrillDownDataRow>())
            {
                if (_pricingFieldMeasurementMapping.TryGetValue(pricingField, out string measurementFieldName))
                {
                    measurementUnitNumber += (double)row[measurementFieldName];
                }

                totalContractPrice += (decimal)row[_contractPriceAmountField];
            }

            // Area is averaged over rows first: areas 10, 20 and 30 with total price 600 give 600
            // / 20 = 30.
            if (pricingField == PricingFields.PricePerAreaMeasurement)
            {
                measurementUnitNumber = drill.RowCount > 0
                  ? measurementUnitNumber / drill.RowCount
                  : 0.0;
            }

            // A zero measurement, including an empty drill-down or an unmapped field, yields 0
            // instead of dividing.
            return measurementUnitNumber != 0
                ? (double?)(double)totalContractPrice / measurementUnitNumber
                : 0.0;
        }

        /// <summary>
        /// Commits an edited cell value when the editor loses focus, sending the new value for
        /// every item behind the cell.
        /// </summary>
        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (sender is TextEdit textEdit)
            {
                var cell = textEdit.DataContext as CellsAreaItem;
                // Only parseable, in-range values that differ from the cell by at least 0.0001 are
                // sent; changing 12.5 to 12.50004 sends nothing.
                if (cell != null &&
                    ( e.OriginalSource is not LookUpEdit ) &&
                    textEdit.EditValue != null &&
                    decimal.TryParse(textEdit.EditValue.ToString(), out decimal newValue) &&
                    cell.Value != null &&
                    decimal.TryParse(cell.Value.ToString(), out decimal currentValue) &&
                    cell.RowIndex < cell.PivotGrid.RowCount &&
                    Math.Abs(currentValue - newValue) >= 0.0001m)
                {
                    var source = cell.PivotGrid.CreateDrillDownDataSource(
                                 cell.ColumnIndex,
                                 cell.RowIndex);
                    if (source is not null)
                    {
                        // A HashSet keeps each item id once even when several rows share it.
                        HashSet<Guid> ids = new HashSet<Guid>();
                        double measurementTotal = 0.0;
                        PricingFields pricingField = GetPricingField(cell.Field);

                        foreach ( PivotDrillDownDataRow y in source.Cast<PivotDrillDownDataRow>())
                        {
                            var itemId = (Guid?)y[nameof(PricingDetailContext.ItemId)];
                            if (itemId != null)
                            {
                                ids.Add(itemId.Value);
                            }

                            // Per-measurement fields also sum their measurement column so the view
                            // model can convert a per-unit price back to totals; other fields send
                            // zero.
                            if (_pricingFieldMeasurementMapping.TryGetValue(pricingField, out string measurementFieldName))
                            {
                                measurementTotal += (double)y[measurementFieldName];
                            }
                        }

                        ViewModel.PricingChangedCommand.Execute(
                          new PricingChangedData(ids.AsEnumerable(), pricingField, newValue, (decimal)measurementTotal));
                    }
                }
            }
        }

        /// <summary>
        /// Toggles price lock for every structure behind the clicked checkbox cell.
        /// </summary>
        private void PriceLockOnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is CheckEdit checkEdit)
            {
                var cell = checkEdit.DataContext as CellsAreaItem;
                if (cell != null)
                {
                    var source = cell.PivotGrid.CreateDrillDownDataSource(
                                 cell.ColumnIndex,
                                 cell.RowIndex);
                    if (source is not null)
                    {
                        HashSet<Guid> ids = new HashSet<Guid>();

                        foreach (PivotDrillDownDataRow row in source.Cast<PivotDrillDownDataRow>())
                        {
                            var structureId = (Guid?)row[nameof(PricingDetailContext.StructureId)];
                            if (structureId != null)
                            {
                                ids.Add(structureId.Value);
                            }
                        }

                        ViewModel.LockPriceCommand.Execute(ids);
                    }

                    // Data is reloaded even when no drill-down source exists, so the checkbox
                    // shows the current lock state.
                    cell.PivotGrid.ReloadData();
                }
            }
        }

        private void OnPivotGridLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Captures the grid's layout before any saved customization is applied, to serve as
            // the default layout later.
            _initialGridXml = _customizationService
                .CreatePivotGridControlAttributes(_pricingDetailsPivotGrid, null);
            _pricingDetailsPivotGrid.BestFit(FieldArea.ColumnArea, true, false);
        }

        /// <summary>
        /// After a refresh the grid's expand/collapse state is restored from the cached state.
        /// </summary>
        private void EndRefresh(object sender, RoutedEventArgs e)
        {
            if (sender is PivotGridControl pivotGridControl)
            {
                RestoreGridExpanderState(pivotGridControl);

            }
        }

        /// <summary>
        /// Any manual expand or collapse caches the new state as a partial (not fully expanded)
        /// state.
        /// </summary>
        private void ExpanderStateChanged(object sender, PivotFieldValueEventArgs e)
        {
            if (sender is PivotGridControl pivotGridControl)
            {
                CacheGridExpanderState(pivotGridControl, false);
            }
        }

        /// <summary>
        /// Fully expanded is remembered only as a flag with no stored stream; any other state is
        /// serialized to bytes.
        /// </summary>
        private void CacheGridExpanderState(PivotGridControl pivotGridControl, bool isExpandedAll)
        {
            _isExpandedAll = isExpandedAll;

            if (_isExpandedAll)
            {
                _cachedExpanderState = null;

                return;
            }

            using (MemoryStream stream = new MemoryStream())
            {
                pivotGridControl.SaveCollapsedStateToStream(stream);
                _cachedExpanderState = stream.ToArray();
            }
        }

        /// <summary>
        /// Fully expanded is reapplied by expanding everything; otherwise a cached stream, if
        /// present, restores collapsed groups, and with none the grid is left as it is.
        /// </summary>
        private void RestoreGridExpanderState(PivotGridControl pivotGridControl)
        {
            if (_isExpandedAll)
            {
                pivotGridControl.ExpandAll();

                return;
            }

            if (_cachedExpanderState != null)
            {
                using (MemoryStream stream = new MemoryStream(_cachedExpanderState))
                {
                    pivotGridControl.RestoreCollapsedStateFromStream(stream);
                }
            }
        }

        #region EditorHandling

        private void TextEditPreviewKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = ProcessTextEditKey(sender, e.Key);
        }

        /// <summary>
        /// Spin up and down are treated as Up and Down keys, so they move focus like arrow keys
        /// instead of changing the value.
        /// </summary>
        private void TextEditSpin(object sender, DevExpress.Xpf.Editors.SpinEventArgs e)
        {
            ((RoutedEventArgs)e).Handled = ProcessTextEditKey(sender, e.IsSpinUp ? Key.Up : Key.Down);
        }

        /// <summary>
        /// Moves focus to the pivot grid on navigation keys and reports whether a vertical move key was handled.
        /// </summary>
        private bool ProcessTextEditKey (object sender, Key key)
        {
            // Only whether these are set is checked: Tab sets the horizontal shift, Up, Down and
            // Return set the vertical one.
            int? shiftForward = null;
            int? shiftDown = null;

            if (sender is TextEdit)
            {
                if (key == Key.Tab)
                {
                    shiftForward = Keyboard.Modifiers == ModifierKeys.Shift
                      ? -1
                      : 1;
                }
                else if (key == Key.Up)
                {
                    shiftDown = -1;
                }
                else if (key == Key.Down || key == Key.Return)
                {
                    shiftDown = 1;
                }

                // Focus returns to the grid so it can perform the navigation itself.
                if ( (shiftDown != null || shiftForward != null) &&
                    (sender as TextEdit)?.DataContext is CellsAreaItem)
                {
                    _pricingDetailsPivotGrid.Focus();
                }
            }

            // Only vertical keys are reported as handled; Tab is left unhandled and still reaches
            // the grid.
            return shiftDown != null;
        }

        #endregion

        #region ExpandCollapse

        private void CollapsePivotGridButtonClick(object sender, ExecuteRoutedEventArgs e)
        {
            // Deferred through the dispatcher so the collapse and the state capture run after the
            // current command finishes.
            this.Dispatcher.BeginInvoke(
              new Action(() =>
              {
                  _pricingDetailsPivotGrid.CollapseAll();
                  CacheGridExpanderState(_pricingDetailsPivotGrid, false);
              }));
        }

        private void ExpandPivotGridButtonClick(object sender, ExecuteRoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    _pricingDetailsPivotGrid.ExpandAll();
                    // Passing true records the fully expanded flag and drops any cached collapsed
                    // stream.
                    CacheGridExpanderState(_pricingDetailsPivotGrid, true);
                }));
        }

        #endregion ExpandCollapse

        /// <summary>
        /// Applies the saved layout XML to the grid; when the saved text is empty the initial
        /// layout is stored in the settings and applied instead.
        /// </summary>
        private void ApplyGridCustomizations()
        {
            if (ViewModel.CustomizationSettings != null)
            {
                if (ViewModel.CustomizationSettings.SettingXmlData != string.Empty)
                {
                    _customizationService.ApplyCustomizationsToControl(
                        new CustomizationAttributeValue[] {
                        new CustomizationAttributeValue(
                            Guid.Empty,
                            CustomizationAttributeValue.AttributeType.DXSerializer,
                            ViewModel.CustomizationSettings.SettingXmlData) },
                        _pricingDetailsPivotGrid);

                    return;
                }

                ViewModel.CustomizationSettings.SettingXmlData = _initialGridXml;
                _customizationService.ApplyCustomizationsToControl(
                    new CustomizationAttributeValue[] {
                        new CustomizationAttributeValue(
                            Guid.Empty,
                            CustomizationAttributeValue.AttributeType.DXSerializer,
                            _initialGridXml)
                    },
                _pricingDetailsPivotGrid);
            }
        }

        /// <summary>
        /// Moving a field saves the new layout into the settings, refits columns and marks the view
        /// model as changed.
        /// </summary>
        private void FieldAreaIndexChanged(object sender, PivotFieldEventArgs e)
        {
            if (ViewModel.CustomizationSettings != null)
            {
                ViewModel.CustomizationSettings.SettingXmlData = _customizationService
                    .CreatePivotGridControlAttributes(_pricingDetailsPivotGrid, null);

                _pricingDetailsPivotGrid.BestFit(FieldArea.ColumnArea, true, false);

                ViewModel.RaiseHasChangesCommand.Execute(this);
            }
        }

        private void DataSourceChanged(object sender, RoutedEventArgs e)
        {
            if (sender is PivotGridControl)
            {
                // Settings are requested before ApplyGridCustomizations reads them.
                ViewModel.RefreshCustomizationsCommand.Execute(
                    new RefreshSettingsData(
                        _viewId,
                        _settingsOwnerId));

                ApplyGridCustomizations();
            }
        }

        /// <summary>
        /// Adds a Round submenu to a contract price editor's context menu, found by its header text
        /// so it is added only once.
        /// </summary>
        private void TextEdit_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (sender is TextEdit textEdit)
            {
                var cell = textEdit.DataContext as CellsAreaItem;
                if (cell != null)
                {
                    var pricingField = GetPricingField(cell.Field);

                    if (CanRoundField(pricingField))
                    {
                        var item = textEdit.ContextMenu.Items.OfType<MenuItem>().FirstOrDefault(x => (string)x.Header == Resource.RoundContractPrice_ContextMenuRound);

                        if (item is null)
                        {
                            item = new MenuItem { Header = Resource.RoundContractPrice_ContextMenuRound };

                            PopulateRoundingContextMenu(item.Items, pricingField);

                            textEdit.ContextMenu.Items.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The Round submenu is removed on close so the next opening rebuilds it with current
        /// values.
        /// </summary>
        private void TextEdit_ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
            if (sender is TextEdit textEdit)
            {
                var item = textEdit.ContextMenu.Items.OfType<MenuItem>().FirstOrDefault(x => (string)x.Header == Resource.RoundContractPrice_ContextMenuRound);

                if (item != null && textEdit.ContextMenu.Items.Contains(item))
                {
                    textEdit.ContextMenu.Items.Remove(item);
                }
            }
        }

        /// <summary>
        /// Builds one menu item per rounding amount plus a custom amount item, all for the grid's
        /// focused cell rather than the editor's own cell.
        /// </summary>
        private void PopulateRoundingContextMenu(ItemCollection itemCollection, PricingFields pricingField)
        {
            int focusedColumnIndex = _pricingDetailsPivotGrid.FocusedCell.X;
            int focusedRowIndex = _pricingDetailsPivotGrid.FocusedCell.Y;

            var cellInfo = _pricingDetailsPivotGrid.GetCellInfo(focusedColumnIndex, focusedRowIndex);

            HashSet <Guid> modifiedItemIds = GetModifiedItemIdsForSelectedCell(focusedColumnIndex, focusedRowIndex);

            foreach (var roundingAmount in _roundingAmounts)
            {
                // Each amount item sends the cell's current value, a zero measurement total and
                // its rounding amount through PricingChangedCommand.
                decimal currentAmount = (decimal)cellInfo.Value;
                var data = new PricingChangedData(modifiedItemIds, pricingField, currentAmount, decimal.Zero, roundingAmount);
                var item = new MenuItem
                {
                    Header = string.Format(Resource.RoundContractPrice_NearestDollars, roundingAmount),
                    Command = ViewModel.PricingChangedCommand,
                    CommandParameter = data
                };

                itemCollection.Add(item);
            }

            CustomRoundingData customRoundingData =
                new CustomRoundingData(modifiedItemIds, pricingField, (decimal)cellInfo.Value);

            itemCollection.Add(
                new MenuItem
                {
                    Header = Resource.RoundContractPrice_CustomAmount,
                    Command = ViewModel.CustomRoundingAmountCommand,
                    CommandParameter = customRoundingData
                });

            // Every item in the collection, including any already present, gets the handler that
            // returns focus to the grid's current cell after a click.
            foreach (MenuItem item in itemCollection)
            {
                item.MouseLeftButtonUp += MenuItem_MouseLeftButtonUp;
            }
        }

        /// <summary>
        /// Opens a freshly built rounding menu under the button for the last focused contract price
        /// cell.
        /// </summary>
        private void RoundingButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is System.Windows.Controls.Button button )
            {
                if (_focusedCell is not null)
                {
                    var pricingField = GetPricingField(_focusedCell.Field);

                    if (CanRoundField(pricingField))
                    {
                        button.ContextMenu = new System.Windows.Controls.ContextMenu { DataContext = button.DataContext };
                        button.ContextMenu.Items.Clear();

                        PopulateRoundingContextMenu(button.ContextMenu.Items, pricingField);

                        button.ContextMenu.IsOpen = true;
                    }
                }
            }
        }

        private void MenuItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            FocusPivotGridCurrentCell (_pricingDetailsPivotGrid);
        }

        private void FocusedCell_Changed(object sender, RoutedEventArgs e)
        {
            if (sender is PivotGridControl pivotGridControl)
            {
                // Rounding is enabled when the contract price field is in the data area and its
                // area index equals the focused row index.
                if (_contractPriceAmountField.AreaIndex == _pricingDetailsPivotGrid.FocusedCell.Y &&
                    _contractPriceAmountField.Area == FieldArea.DataArea)
                {
                    // Enable rounding button and context menu if current focused cell is Contract Price
                    _roundingButton.IsEnabled = true;
                }
                else
                {
                    // Disable rounding button for now
                    _roundingButton.IsEnabled = false;
                }

                FocusPivotGridCurrentCell(pivotGridControl);
            }
        }

        /// <summary>
        /// Collects the distinct item ids from the drill-down rows of the given cell.
        /// </summary>
        private HashSet<Guid> GetModifiedItemIdsForSelectedCell(int columnIndex, int rowIndex)
        {
            HashSet<Guid> ids = new HashSet<Guid>();

            foreach (PivotDrillDownDataRow row in _pricingDetailsPivotGrid.CreateDrillDownDataSource(columnIndex, rowIndex).Cast<PivotDrillDownDataRow>())
            {
                var itemId = (Guid?)row[nameof(PricingDetailContext.ItemId)];
                if (itemId != null)
                {
                    ids.Add(itemId.Value);
                }
            }

            return ids;
        }

        /// <summary>
        /// Only contract price supports rounding.
        /// </summary>
        private bool CanRoundField(PricingFields pricingField)
        {
            return pricingField == PricingFields.ContractPrice;
        }

        /// <summary>
        /// Syncs the grid's focused cell to the editor that gained focus and selects its text after
        /// focus handling completes.
        /// </summary>
        private void TextEditGotFocus(object sender, RoutedEventArgs e)
        {
            if (sender is TextEdit textEdit)
            {
                if (textEdit.DataContext is CellsAreaItem cell)
                {
                    if (cell.ColumnIndex != _pricingDetailsPivotGrid.FocusedCell.X || cell.RowIndex != _pricingDetailsPivotGrid.FocusedCell.Y)
                    {
                        _pricingDetailsPivotGrid.FocusedCell = new System.Drawing.Point(cell.ColumnIndex, cell.RowIndex);
                        this.Dispatcher.BeginInvoke(
                            new Action(
                                () =>
                                {
                                    textEdit.SelectAll();
                                }));
                    }

                    // Rounding is enabled and the cell remembered only for contract price; other
                    // fields leave the button and stored cell unchanged.
                    if (CanRoundField(GetPricingField(cell.Field)))
                    {
                        _roundingButton.IsEnabled = true;
                        _focusedCell = cell;
                    }
                }
            }
        }

        private void FocusPivotGridCurrentCell(PivotGridControl pivotGridControl)
        {
            // The pivot grid is smart about resuing controls, so without this 
            // extra step, odd things can happen when navigating from other screens
            // Started this implementation by iterating through the columns and rows looking for the TextEdit to focus
            // Found that this is an expensive operation, so instead using a cache of loaded text edits (typically 100 or so)
            // to search for the right textbox to focus

            var textEdit = FindTextEdit(pivotGridControl, pivotGridControl.FocusedCell.X, pivotGridControl.FocusedCell.Y);
            if (textEdit is not null)
            {
                Keyboard.Focus(textEdit);
            }
        }

        /// <summary>
        /// An editor loaded for the currently focused cell takes keyboard focus at once, which
        /// matters when the grid recreates editors.
        /// </summary>
        private void TextEditLoaded(object sender, RoutedEventArgs e)
        {
            if (sender is TextEdit textEdit)
            {
                _textEdits.Add(textEdit);
                if (FindTextEdit(_pricingDetailsPivotGrid, this._pricingDetailsPivotGrid.FocusedCell.X, this._pricingDetailsPivotGrid.FocusedCell.Y) == textEdit)
                {
                    Keyboard.Focus(textEdit);
                }
            }
        }

        private void TextEditUnloaded(object sender, RoutedEventArgs e)
        {
            if (sender is TextEdit textEdit)
            {
                _textEdits.Remove(textEdit);
            }
        }

        /// <summary>
        /// Finds an active, visible editor bound to the given position and that position's data
        /// field; the cell at column 0, row 0 always returns null.
        /// </summary>
        private TextEdit FindTextEdit(PivotGridControl pivotGridControl, int x, int y)
        {
            TextEdit retVal = null;

            if ( x != 0 || y != 0 )
            {
                var cellInfo = pivotGridControl.GetCellInfo(x, y);
                if (cellInfo is not null)
                {
                    PivotGridField pivotGridField = cellInfo.DataField;

                    retVal = _textEdits.FirstOrDefault(t => t.IsEditorActive && t.IsVisible && t.DataContext is CellsAreaItem cell && cell.Field == pivotGridField && cell.ColumnIndex == x && cell.RowIndex == y);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Showing or hiding a field reapplies the saved or initial layout.
        /// </summary>
        private void FieldVisibleChanged(object sender, PivotFieldEventArgs e)
        {
            ApplyGridCustomizations();
        }
    }
}
