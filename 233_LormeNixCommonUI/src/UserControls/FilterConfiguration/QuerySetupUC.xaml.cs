/*
 * A WPF user control that shows the properties of a QueryPacket in a DevExpress grid and lets the
 * user reorder them and add or remove columns. The QueryPacket, QueryModel and CommonDialogService
 * dependency properties supply its data, and assigning a new QueryPacket selects its first
 * property. The up and down buttons move entries within QueryPacket.QueryProperties and renumber
 * calculated values, while ModifyColumns opens a dialog and then reconciles the property list with
 * the result. A value-changed hook on the grid's visible columns exists only between Loaded and
 * Unloaded, and every edit marks an IChangeable DataContext as changed.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Interfaces;

#endregion

namespace LormeNix.Common.UI.UserControls.FilterConfiguration
{
    public partial class QuerySetupUC
    {
        /// <summary>
        /// Lets the control watch the grid view's VisibleColumns property, which is observed
        /// through this descriptor rather than through an event; it is added in OnLoaded and
        /// removed in OnUnloaded.
        /// </summary>
        private System.ComponentModel.DependencyPropertyDescriptor _visibleColumnsPropertyDescriptor;

        /// <summary>
        /// Defaults to null; QueryPacketChanged runs whenever a new packet is assigned.
        /// </summary>
        public static readonly DependencyProperty QueryPacketProperty = DependencyProperty.Register("QueryPacket",
            typeof(QueryPacket), typeof(QuerySetupUC), new PropertyMetadata(null, QueryPacketChanged));

        /// <summary>
        ///     Using a DependencyProperty as the backing store for QueryModel.  This enables animation, styling, binding, etc...
        /// </summary>
        public static readonly DependencyProperty QueryModelProperty = DependencyProperty.Register("QueryModel",
            typeof(QueryModel), typeof(QuerySetupUC));

        /// <summary>
        ///     Using a DependencyProperty as the backing store for CommonDialogService.  This enables animation, styling, binding,
        ///     etc...
        /// </summary>
        public static readonly DependencyProperty CommonDialogServiceProperty = DependencyProperty.Register(
            "CommonDialogService", typeof(ICommonDialogService), typeof(QuerySetupUC));

        public QuerySetupUC()
        {
            // Must run first, because the named elements used below, such as _querySetupDxGrid,
            // are created here.
            InitializeComponent();

            _visibleColumnsPropertyDescriptor =
                System.ComponentModel.DependencyPropertyDescriptor.FromProperty(
                    DevExpress.Xpf.Grid.GridViewBase.VisibleColumnsProperty,
                    typeof(DevExpress.Xpf.Grid.GridViewBase));

            _querySetupDxGrid.SelectedItemChanged += SelectedPropertyChanged;

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        public QueryPacket QueryPacket
        {
            get => (QueryPacket)GetValue(QueryPacketProperty);
            set => SetValue(QueryPacketProperty, value);
        }

        public QueryModel QueryModel
        {
            get => (QueryModel)GetValue(QueryModelProperty);
            set => SetValue(QueryModelProperty, value);
        }

        public ICommonDialogService CommonDialogService
        {
            get => (ICommonDialogService)GetValue(CommonDialogServiceProperty);
            set => SetValue(CommonDialogServiceProperty, value);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Sizes the columns to their content and sets the initial enabled state of the move
            // buttons before the column hook is attached.
            _tableView.BestFitColumns();
            UpdateToolbarButtons();
            _visibleColumnsPropertyDescriptor.AddValueChanged(_tableView, VisibleColumnsChanged);
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            _visibleColumnsPropertyDescriptor.RemoveValueChanged(_tableView, VisibleColumnsChanged);
        }

        private void VisibleColumnsChanged(object sender, EventArgs e)
        {
            // Renumbers VisibleIndex in the order of the Columns collection, so the column order
            // on screen follows that order: three columns become 0, 1 and 2.
            var newChildPosition = 0;
            foreach (var column in _querySetupDxGrid.Columns)
            {
                column.VisibleIndex = newChildPosition++;
            }

            UpdateColumnData();

            _tableView.BestFitColumns();
        }

        private void UpdateColumnData()
        {
            // For project dashboard gadgets, sum/count, grouping and sorting are cleared on
            // every property. Other gadget types, or no QueryModel, leave the properties as they
            // are.
            if (QueryModel != null &&
                QueryModel.GadgetModel.GadgetDisplayType == GadgetType.ProjectDashboard)
            {
                // Assumes QueryPacket is set whenever a ProjectDashboard QueryModel is present.
                foreach (var queryProperty in QueryPacket.QueryProperties)
                {
                    if (QueryModel.GadgetModel != null && QueryModel.GadgetModel.GadgetDisplayType == GadgetType.ProjectDashboard)
                    {
                        queryProperty.SortCondition = SortCondition.None;
                    }

                    queryProperty.IsSumOrCount = false;
                    queryProperty.IsGroup = false;
                }
            }
        }

        private void UpdateToolbarButtons()
        {
            var focusedIndex = _tableView.FocusedRowHandle;
            // Down is enabled only when a real row is focused and it is not the last visible row:
            // with 3 rows, focus on row 2 gives 2 < 2, which is false. A negative handle, meaning
            // no data row is focused, disables both buttons.
            _downButton.IsEnabled = focusedIndex >= 0 && focusedIndex < _querySetupDxGrid.VisibleRowCount - 1;
            _upButton.IsEnabled = focusedIndex > 0;
        }

        private static void QueryPacketChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Selects the first property of the new packet; an empty list yields null and clears
            // the selection.
            if (d is QuerySetupUC && e.NewValue is QueryPacket)
            {
                ((QuerySetupUC)d)._querySetupDxGrid.SelectedItem = ((QuerySetupUC)d).QueryPacket.QueryProperties.FirstOrDefault();
            }
        }

        private void SelectedPropertyChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)
        {
            UpdateToolbarButtons();
        }

        private void MovePropertyDown(object sender, RoutedEventArgs e)
        {
            // The row handle is used as an index into QueryProperties, so rows and collection
            // entries must be in the same order. With nothing selected, FirstOrDefault yields 0
            // and the first row is treated as selected.
            var focusedIndex = _querySetupDxGrid.GetSelectedRowHandles().FirstOrDefault();

            if (QueryPacket != null && focusedIndex >= 0 && focusedIndex < QueryPacket.QueryProperties.Count - 1)
            {
                // Example with 4 entries and focusedIndex 1: the entry moves to index 2, the entry
                // that was at index 2 moves to index 1, and each calculated value among them gets
                // its new index as ItemOrderInQuery. Non-calculated properties carry no order
                // value.
                QueryPacket.QueryProperties.Move(focusedIndex, focusedIndex + 1);

                // Update sort order value.
                if (QueryPacket.QueryProperties[focusedIndex + 1].BusinessProperty is CalculatedValue movedDownProp)
                {
                    movedDownProp.ItemOrderInQuery = (short)(focusedIndex + 1);
                }

                // Update sort order value.
                if (QueryPacket.QueryProperties[focusedIndex].BusinessProperty is CalculatedValue movedUpProp)
                {
                    movedUpProp.ItemOrderInQuery = (short)focusedIndex;
                }

                SetHasChanges();
                // Redraws the grid so the new order shows.
                _querySetupDxGrid.RefreshData();
            }

            // Runs even when nothing moved, so the buttons match the current focus.
            UpdateToolbarButtons();
        }

        private void MovePropertyUp(object sender, RoutedEventArgs e)
        {
            var focusedIndex = _querySetupDxGrid.GetSelectedRowHandles().FirstOrDefault<int>();

            // Index 0, or no selection (0 from FirstOrDefault), leaves the list untouched; only
            // the lower bound is checked because moving up never passes the end.
            if (QueryPacket != null && focusedIndex > 0)
            {
                QueryPacket.QueryProperties.Move(focusedIndex, focusedIndex - 1);

                // Update order value.
                if (QueryPacket.QueryProperties[focusedIndex - 1].BusinessProperty is CalculatedValue movedUpProp)
                {
                    movedUpProp.ItemOrderInQuery = (short)(focusedIndex - 1);
                }

                // Update order value.
                if (QueryPacket.QueryProperties[focusedIndex].BusinessProperty is CalculatedValue movedDownProp)
                {
                    movedDownProp.ItemOrderInQuery = (short)focusedIndex;
                }

                SetHasChanges();
                _querySetupDxGrid.RefreshData();
            }

            UpdateToolbarButtons();
        }

        private void ModifyColumns(object sender, RoutedEventArgs e)
        {
            // Reads QueryModel without a null check, so QueryModel must be set before the column
            // button is used.
            if (QueryModel.BusinessObjectMetadata != null)
            {
                // The dialog gets this list, and ModifyQuerySortList reconciles against the same
                // list after the dialog returns. SetHasChanges is called even if the dialog
                // changed nothing.
                var selectedProperties =
                    QueryPacket.QueryProperties.Select(model => model.BusinessProperty).ToList();

                CommonDialogService.ShowAddColumnSourceDialog(QueryModel, selectedProperties, QueryPacket.QueryProperties.ToList());
                ModifyQuerySortList(selectedProperties);
                SetHasChanges();
            }
        }

        private void ModifyQuerySortList(List<IPropertyMetadata> selectedProperties)
        {
            // Works in three steps: drop repeated calculated values from the selection, remove
            // entries no longer selected, then add new entries and refresh changed calculated
            // values.
            var existingProps = QueryPacket.QueryProperties;

            // Remove any calc value duplicates (we don't want a new calc value dialogue to be used to add a "duplicate")
            FilterOutCalculatedValueDuplicates(selectedProperties);

            //Remove deselected calculated valued first, to prevent duplicates from causing issues
            for (var c = existingProps.Count - 1; c >= 0; c--)
            {
                // Walks backwards so RemoveAt does not shift entries not yet visited. An entry
                // stays if a selected property IsSame as it, or, for a calculated value, has the
                // same Id.
                var existingProp = existingProps[c].BusinessProperty;
                var existingCalcValue = existingProp as CalculatedValue;

                if (!selectedProperties.Any(p => p.IsSame(existingProp, true) || (existingCalcValue != null
                                                                            && selectedProperties.Any(x =>
                                                                                x.Id == existingProp.Id))))
                {
                    existingProps[c].IsSelected = false;
                    existingProps.RemoveAt(c);

                    if (existingCalcValue != null)
                    {
                        QueryModel.CalculatedValues.Remove(existingCalcValue);

                        //update item order
                        foreach (var c2 in QueryModel.CalculatedValues)
                        {
                            // ItemOrderInQuery -1 marks a calculated value with no position; the
                            // others above the removed one shift down: removing order 2 turns 1,
                            // 3, 4 and -1 into 1, 2, 3 and -1.
                            if (c2.ItemOrderInQuery != -1 &&
                                c2.ItemOrderInQuery > existingCalcValue.ItemOrderInQuery)
                            {
                                c2.ItemOrderInQuery--;
                            }
                        }
                    }
                }
            }

            var isCalcValueUpdated = false;
            foreach (var property in selectedProperties)
            {
                var calcValue = property as CalculatedValue;
                // Calculated values are matched by Id, so an edited one still matches its existing
                // entry; other properties are matched with IsSame.
                var existingProp = calcValue != null
                    ? existingProps.FirstOrDefault(p => p.BusinessProperty.Id == property.Id)
                    : existingProps.FirstOrDefault(p => p.BusinessProperty.IsSame(property, true));

                if (existingProp == null)
                {
                    // New entries are selected and unsorted; a new calculated value is also
                    // registered in QueryModel.CalculatedValues and its alias is copied to the
                    // row.
                    existingProp = new QueryProperty(property, true);
                    existingProp.SortCondition = SortCondition.None;
                    existingProps.Add(existingProp);

                    if (calcValue != null)
                    {
                        QueryModel.CalculatedValues.Add(calcValue);

                        existingProp.Alias = calcValue.Alias;
                    }
                }
                else if (calcValue != null)
                {
                    // Calc values need to be updated
                    var prop = existingProps.FirstOrDefault(x => x.BusinessProperty.Id == property.Id);
                    if (prop != null)
                    {
                        // Copies the edited values onto the existing instance rather than
                        // replacing it, so the object already held by the row and by
                        // QueryModel.CalculatedValues stays the same.
                        var existingCalcValue = (CalculatedValue)prop.BusinessProperty;
                        prop.Alias = calcValue.Alias;
                        existingCalcValue.Expression = calcValue.Expression;
                        existingCalcValue.DataType = calcValue.DataType;
                        existingCalcValue.DecimalPlaces = calcValue.DecimalPlaces;
                        isCalcValueUpdated = true;
                    }
                }
            }

            if (isCalcValueUpdated)
            {
                // Refreshes the grid only when existing calculated values were changed in place.
                _querySetupDxGrid.RefreshData();
            }
        }

        private void SetHasChanges()
        {
            // A DataContext that does not implement IChangeable is left alone, so no change is
            // recorded.
            if (DataContext is IChangeable changeableContext)
            {
                changeableContext.HasChanges = true;
            }
        }

        private void FilterOutCalculatedValueDuplicates(IList<IPropertyMetadata> calculatedValues)
        {
            // A calculated value is removed when another remaining entry IsSame as it but has a
            // different Id. For calculated values C1 and C2 that match, C2 is dropped first, and
            // C1 then stays because it no longer has a match; if a matching non-calculated entry
            // is also present, both calculated values are dropped.
            for (var c = calculatedValues.Count - 1; c >= 0; c--)
            {
                var selectedProperty = calculatedValues[c];

                if (selectedProperty is CalculatedValue && calculatedValues.Any(p => p.IsSame(selectedProperty, true) && p.Id != selectedProperty.Id))
                {
                    calculatedValues.RemoveAt(c);
                }
            }
        }
    }
}
