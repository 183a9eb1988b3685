using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using DevExpress.Xpf.Grid;
using DevExpress.Data;

namespace LormeNix.Projects.UI.Shared.ItemList
{
    public partial class PiecesGridViewUC : UserControl
    {
        #region Fields

        // Class level member of the PieceGridView. Required for VisibleColumnsChanged handler to implement a second-half of columns hide/show on PieceGridView
        private DependencyPropertyDescriptor _visibleColumnsPropertyDescriptor;
        // Contains the original group summaries defined in the XAML. Required for VisibleColumnsChanged handler to apply visible columns summaries and ignore hidden ones.
        private GridSummaryItemCollection _originalGroupSummaryItems;
        // Indicates the first load of piece lists occurred (first item) so there's a use to set Sort Order on the needed columns.   
        private bool _initialPieceLoad = true;
        // Stores summary valuse per SummaryItem.FieldName by a dictionary
        private readonly Dictionary<string, decimal> _summaryValues = new Dictionary<string, decimal>();

        #endregion : Fields

        #region Members

        /// <summary>
        /// Constructor of Pieces Grid View UC. This also initializes all necessary customizations and hooks at the beginning of the object construction.
        /// </summary>
        public PiecesGridViewUC()
        {
            InitializeComponent();

            // Finds and retrieves (since it's static) Dependency Property Descriptor required for VisibleColumnsChanged handler
            _visibleColumnsPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(GridViewBase.VisibleColumnsProperty, typeof(GridViewBase));

            // Ties the piece selection change event by grid (needed for custom summaries handling)
            _dgPieces.SelectionChanged += _dgPieces_SelectionChanged;

            // Copies PieceGridView group summary definitions into a new collection
            _originalGroupSummaryItems = new GridSummaryItemCollection(_dgPieces, SummaryItemCollectionType.Group);
            // ReSharper disable LoopCanBeConvertedToQuery
            foreach (var summaryItem in _dgPieces.GroupSummary)
            {
                // The summary items are copied once, at construction, from what the XAML defined.
                // VisibleColumnsChanged later adds these same instances back into the grid after
                // they have been removed.
                _originalGroupSummaryItems.Add(summaryItem);
            }
            // ReSharper restore LoopCanBeConvertedToQuery
            
             //User Controls do not fire Initialize until it has been loaded. 
            // Listen for the "Loaded" event instead.  
            Loaded += OnLoaded;
        }

        /// <summary>
        /// SelectionChanges event is required to execute UpdateTotalSummary by the grid, so it can re-evaluate custom summaries.
        /// </summary>
        private void _dgPieces_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            // The total summaries count only selected rows, so they are recomputed whenever the
            // selection changes.
            _dgPieces.UpdateTotalSummary();
        }

        /// <summary>
        /// This handles load and unload for visible columns changed on PieceGridView. The first half of re-evalution of summaries... the second half is in CustomSummary event handler.
        /// </summary>
        private void VisibleColumnsChanged(object sender, EventArgs e)
        {
            // Optimizes the new grouped summary refresh to begin before adjustments and not send a lot of individual events.
            _dgPieces.GroupSummary.BeginUpdate();

            // Loops through the columns of PieceGridView and adds/remove related columns from group summaries
            foreach (GridColumn column in _dgPieces.Columns)
            {
                // Recovers the original summary
                var originalSummary = GetSummaryItemByFieldName(_originalGroupSummaryItems, column.FieldName);
                // Columns with no summary in the original definitions are left alone, even if a
                // summary was added to them some other way.
                if (originalSummary == null) 
                    continue;

                // Recovers current a Grid Summary by same FieldName (Could be null if it has no summary)
                var currentSummary = GetSummaryItemByFieldName(_dgPieces.GroupSummary, column.FieldName);

                // Adds when original grid summary exists and it wasn't visible before.
                if (currentSummary == null && column.Visible)
                {
                    _dgPieces.GroupSummary.Add(originalSummary);
                }
                // Removes when original grid summary exists and it was visible before.
                else if (currentSummary != null && !column.Visible)
                {
                    _dgPieces.GroupSummary.Remove(currentSummary);
                }
            }

            // Ensure visible columns are being displayed by the proper order in the summary
            // Placeholder variables
            int originalPosition = 0;

            var gridCols = _dgPieces.Columns;
            // The visible columns are taken in the order of _dgPieces.Columns. That order sets the
            // order of the group summaries.
            var visibleCols = gridCols.Where(col => col.Visible);

            // Loops through visible columns and ensure the columns are summaried in the correct order defined by _dgPieces Columns
            foreach (GridColumn column in visibleCols)
            {
                // Recovers the visible column grid summary
                var currentSummary = GetSummaryItemByFieldName(_dgPieces.GroupSummary, column.FieldName);
                if (currentSummary == null) 
                    continue;

                // Inner Loop, Find where was it in the column right now... and if wasn't where it was suppossed to be (index check), then moves it
                int currentIndex = _dgPieces.GroupSummary.IndexOf(currentSummary);
                // originalPosition counts only the visible columns that have a summary. Summary i
                // ends up at index i, matching the column order, and the hidden columns' summaries
                // have already been removed above.
                if (currentIndex != originalPosition)
                {
                    _dgPieces.GroupSummary.Move(currentIndex, originalPosition);
                }

                // Advances index for next iteration's index
                originalPosition++;
            }

            // Stops grid summary update by now and do it in one action.
            _dgPieces.GroupSummary.EndUpdate();
        }

        /// <summary>
        /// Retrieves summary item from group summary collection by fieldname.
        /// </summary>
        private GridSummaryItem GetSummaryItemByFieldName(GridSummaryItemCollection summaryItems, string fieldName)
        {
            return summaryItems
                .Cast<GridSummaryItem>()
                .FirstOrDefault(item => item.FieldName == fieldName);
        }

        /// <summary>
        /// This handler allow programmer to customize overriding of CustomSummary values by fieldname and operation. Works along with VisibleColumnsChanged on gird loads and unloads.
        /// </summary>
        private void OnCustomSummary(object sender, CustomSummaryEventArgs e)
        {
            string fieldName = ((GridSummaryItem)e.Item).FieldName;
            string operation = (string)((GridSummaryItem) e.Item).Tag;

            switch (e.SummaryProcess)
            {
                case CustomSummaryProcess.Start:
                    // Total and group summaries share the same field-name key, so the running
                    // value is reset at the start of every total or group pass.
                    if (e.IsTotalSummary || e.IsGroupSummary)
                    {
                        // Resets the previous summary value
                        if (_summaryValues.ContainsKey(fieldName))
                        {
                            _summaryValues[fieldName] = 0;
                        }
                        else
                        {
                            // start
                            _summaryValues.Add(fieldName, 0);
                        }
                    }
                    break;

                case CustomSummaryProcess.Calculate:
                    AccumulateRowsSummary(e, fieldName, operation);
                    break;

                case CustomSummaryProcess.Finalize:
                    if (_summaryValues.ContainsKey(fieldName))
                    {
                        // Finalize
                        e.TotalValue = operation.ToLower() == "count" ? decimal.ToInt32(_summaryValues[fieldName]) : _summaryValues[fieldName];
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles a CustomSummaryEventArgs.SummaryProcess = CustomSummaryProcess.Calculate event... this defines a logic to overriden values are based on what is SELECTED and not on the entire collection.
        /// </summary>
        private void AccumulateRowsSummary(CustomSummaryEventArgs e, string fieldName, string operation)
        {
            // Whether it's selected and it's using a registered field (hence have a field name associated), then yes.
            if (_dgPieces.SelectedItems != null && _dgPieces.SelectedItems.Contains(e.Row) && _summaryValues.ContainsKey(fieldName))
            {
                // Here's where the logic actually does its job
                if (operation.ToLower() == "count")
                {
                    // Calculate count
                    _summaryValues[fieldName]++;
                }
                else
                {
                    // Calculate
                    decimal value;
                    // Values that are null or do not parse as a decimal under the current culture
                    // are skipped rather than counted as zero.
                    if (e.FieldValue != null && decimal.TryParse(e.FieldValue.ToString(), out value))
                    {
                        _summaryValues[fieldName] += value;
                    }
                }
            }
        }

        // Executes when the UserControl has been loaded.  
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_initialPieceLoad)
            {
                // Adjust initial sorting in piece grid
                if (!_dgPieces.Columns.Any(column => column.SortOrder != DevExpress.Data.ColumnSortOrder.None))
                {
                    string[] columnNames = { "MaterialCategoryColumn", "DescriptionColumn", "StockLengthColumn", "UsageColumn" };
                    // Placeholder for order...
                    int order = 0;

                    // Loops sorting columns... the business rule is sorting has Material Category column as main sort... 
                    //   yet... apply default sorting to all sorble columns in that order...
                    foreach (string columnName in columnNames)
                    {
                        GridColumn sortingColumn = _dgPieces.Columns[columnName];
                        // Names not found in the columns are skipped, so the sort indexes stay
                        // consecutive.
                        if (sortingColumn != null)
                        {
                            sortingColumn.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                            sortingColumn.SortIndex = order++;
                        }
                    }
                }

                // This flag makes the default sort run once per control instance, even though
                // OnLoaded runs again after each unload and reload.
                _initialPieceLoad = false;
            }

            // The descriptor handler holds a reference to this control. It is attached only while
            // the control is loaded and removed in OnUnLoaded, so it is never attached twice.
            _visibleColumnsPropertyDescriptor.AddValueChanged(_dgPieces.View, VisibleColumnsChanged);
            Unloaded += OnUnLoaded;
            Loaded -= OnLoaded; // removes initial Loaded event so it doesn't get hooked to the Unloaded event until the next Loaded event is triggered.

        }

        // Executes when the UserControl is unloaded.  
        private void OnUnLoaded(object sender, RoutedEventArgs args)
        {
            _visibleColumnsPropertyDescriptor.RemoveValueChanged(_dgPieces.View, VisibleColumnsChanged);
            // Adds Loaded event so it can be reattached, this is required for multiple load events, since user control is unloaded when tabs are switched
            Loaded += OnLoaded;
            Unloaded -= OnUnLoaded; // removes initial Unloaded event so it isn't triggered multiple times unintentionally.
        }

        #endregion : Members
    }
}
