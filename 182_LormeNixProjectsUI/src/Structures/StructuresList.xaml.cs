/*
 * Hides the pricing columns of a DevExpress grid when the view model says pricing fields are not
 * visible, and tells the view model whether any column with a total summary is still shown. A
 * Loaded handler subscribes to the grid view's visible-columns property and reapplies that rule on
 * every change. Unloaded removes the subscription and re-arms Loaded, so the two handlers
 * alternate across reloads. Total summaries use custom summary events: Start resets a running
 * total per field in a shared dictionary, Calculate adds each value, and Finalize reports the
 * total.
 */
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using Unity;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace LormeNix.Projects.UI.Structures
{
    public partial class StructuresList : UserControl
    {
        private DependencyPropertyDescriptor _visibleColumnsPropertyDescriptor;
        private readonly Dictionary<string, double> _summaryValues = new Dictionary<string, double>();

        public StructuresList()
        {
            InitializeComponent();

            // Built once here and reused, because the same descriptor must both add and remove the
            // value-changed handler on the grid view.
            _visibleColumnsPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(GridViewBase.VisibleColumnsProperty,
                typeof(GridViewBase));

            Loaded += OnLoaded;
        }

        [Dependency]
        public StructuresListViewModel ViewModel
        {
            // An explicit cast, so this throws if DataContext holds some other non-null type, and
            // returns null before Unity injects the view model.
            get { return (StructuresListViewModel)DataContext; }
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _visibleColumnsPropertyDescriptor.AddValueChanged(_structuresGridControl.View, VisibleColumnsChanged);
            // Applied once right away, because the value-changed handler only fires on later
            // changes to the visible columns.
            SetColumnVisibility();

            Unloaded += OnUnLoaded;
        
            // Removing this handler ensures each load adds the value-changed subscription only
            // once, until Unloaded re-arms it.
            Loaded -= OnLoaded;
        }

        private void OnUnLoaded(object sender, RoutedEventArgs args)
        {
            // The descriptor keeps a reference to this handler until it is removed, so every
            // Loaded needs a matching removal here.
            _visibleColumnsPropertyDescriptor.RemoveValueChanged(_structuresGridControl.View, VisibleColumnsChanged);

            Loaded += OnLoaded;

            Unloaded -= OnUnLoaded;
        }

        private void VisibleColumnsChanged(object sender, EventArgs e)
        {
            SetColumnVisibility();
        }

        private void SetColumnVisibility()
        {
            if (ViewModel != null)
            {
                // This branch only hides the three columns; nothing here makes them visible again
                // if the flag later becomes true.
                if (!ViewModel.ArePricingFieldsVisible)
                {
                    foreach (var column in _structuresGridControl.Columns)
                    {
                        if (ReferenceEquals(column, _contractPriceColumn))
                            column.Visible = false;
                        else if (ReferenceEquals(column, _preTaxSubtotalColumn))
                            column.Visible = false;
                        else if (ReferenceEquals(column, _totalPriceColumn))
                            column.Visible = false;
                    }
                }

                // True as soon as one summarized column is visible: with summaries on two fields
                // and only one hidden, the result is still true.
                var summaryValueColumnsVisible = false;
                foreach (var item in _structuresGridControl.TotalSummary)
                {
                    var column = _structuresGridControl.Columns.GetColumnByFieldName(item.FieldName);
                    // A summary whose field has no column returns null here and counts as hidden.
                    if (column?.Visible == true)
                    {
                        summaryValueColumnsVisible = true;
                        break;
                    }
                }
                ViewModel.AreAnySummaryValueColumnsVisible = summaryValueColumnsVisible;
            }
        }

        private void OnCustomSummary(object sender, CustomSummaryEventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }
            if (e.IsTotalSummary)
            {
                var fieldName = ((GridSummaryItem)e.Item).FieldName;
                if (e.SummaryProcess == CustomSummaryProcess.Start)
                {
                    // Create a new Dictionary entry, if not already available
                    if (_summaryValues.ContainsKey(fieldName))
                    {
                        // Resetting on Start keeps totals from earlier recalculations from
                        // carrying over into this pass.
                        _summaryValues[fieldName] = 0;
                    }
                    else
                    {
                        _summaryValues.Add(fieldName, 0);
                    }
                }
                else if (e.SummaryProcess == CustomSummaryProcess.Calculate)
                {
                    // Add the current field value to the running total
                    double value;
                    // Null values and values whose text does not parse as a double are skipped, so
                    // they add nothing to the total.
                    if (_summaryValues.ContainsKey(fieldName) && e.FieldValue != null && double.TryParse(e.FieldValue.ToString(), out value))
                    {
                        _summaryValues[fieldName] += value;
                    }
                }
                else if (e.SummaryProcess == CustomSummaryProcess.Finalize)
                {
                  // These three pricing fields take their totals from the view model, so the sums
                  // accumulated for them are not used.
                  if (fieldName == "ContractPrice")
                  {
                    e.TotalValue = ViewModel.TotalContractPrice;
                  }
                  else if (fieldName == "PreTaxSubtotal")
                  {
                    e.TotalValue = ViewModel.TotalPreTaxSubtotal;
                  }
                  else if (fieldName == "TotalPrice")
                  {
                    e.TotalValue = ViewModel.TotalTotalPrice;
                  }
                  else if (_summaryValues.TryGetValue(fieldName, out var result))
                    {
                        // Store the resulting value to the summary item.
                        e.TotalValue = result;
                    }
                }
            }
        }
    }
}
