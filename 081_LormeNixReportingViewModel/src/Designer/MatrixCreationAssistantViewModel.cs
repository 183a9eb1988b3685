/*
 * Builds a new matrix through a tabbed dialog. The constructor creates a working DesignMatrix from
 * the creation parameters. It then wraps the matrix's first column grouping, first row grouping,
 * corner textbox and first cell textbox for editing, and adds filter and layout sub-models that
 * work on the same matrix. OnOk runs Validate and, only when Errors ends up empty, packs the
 * edited values into a MatrixCreationOptions stored in the creation parameters before closing.
 * Validate gathers broken rules from the name, the expressions and every sub-model, then switches
 * to the tab of the first failing area. Close deletes the working matrix after the base close,
 * whatever closeResult is.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.Designer;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// Tabs as numbered by Validate: 0 for name and expressions, 1 layout, 2 filters, 3 column
    /// grouping, 4 row grouping.
    /// </summary>
    public class MatrixCreationAssistantViewModel : BaseViewModel<ReportDefinition>
    {
        /// <summary>
        /// Receives the finished MatrixCreationOptions in ExtraParameters; that is the only result
        /// this dialog hands back.
        /// </summary>
        private readonly CreationParameters _createParams;
        private readonly FiltersViewModel _filtersViewModel;
        private readonly ContainerLayoutAssistantViewModel _layoutModel;
        private readonly GroupingDataViewModel _columnGroupingViewModel;
        private readonly GroupingDataViewModel _rowGroupingViewModel;
        /// <summary>
        /// Working matrix that every sub-view-model and both textbox fields point into; Close
        /// deletes it.
        /// </summary>
        private readonly DesignMatrix _designMatrix;
        private string _name;
        /// <summary>
        /// Sorted copy of the report's data set definitions, taken once in the constructor.
        /// </summary>
        private readonly List<DesignDataSetDefn> _dataSets;
        private DesignDataSetDefn _selectedDataSet;
        private int _selectedTabIndex;
        /// <summary>
        /// Corner textbox and first cell textbox, each taken as the first design item at its
        /// position; CornerExpression and CellExpression read their Value.
        /// </summary>
        private readonly DesignTextbox _cornerItem, _cellItem;

        /// <summary>
        /// Validate assigns this to bring the first failing tab into view.
        /// </summary>
        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                if (_selectedTabIndex != value)
                {
                    _selectedTabIndex = value;
                    OnNonEntityPropertyChanged("SelectedTabIndex");
                }
            }
        }

        public FiltersViewModel FiltersViewModel
        {
            get { return _filtersViewModel; }
        }

        public ContainerLayoutAssistantViewModel LayoutModel
        {
            get { return _layoutModel; }
        }

        public GroupingDataViewModel ColumnGroupingViewModel
        {
            get { return _columnGroupingViewModel; }
        }

        public GroupingDataViewModel RowGroupingViewModel
        {
            get { return _rowGroupingViewModel; }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }
        public ICollection<DesignDataSetDefn> DataSets
        {
            get { return _dataSets; }
        }

        public DesignDataSetDefn SelectedDataSet
        {
            get { return _selectedDataSet; }
            // Also copies the chosen data set's name onto the working matrix. When the report has
            // no data sets, the constructor assigns null; the field is already null, so
            // ReferenceEquals holds and the body that reads value.Name is skipped.
            set
            {
                if (!ReferenceEquals(_selectedDataSet, value))
                {
                    _selectedDataSet = value;
                    _designMatrix.DataSetName = _selectedDataSet.Name;
                    OnPropertyChanged("SelectedDataSet");
                }
            }
        }

        public DesignExpression CornerExpression
        {
            get { return _cornerItem.Value; }
        }

        public DesignExpression CellExpression
        {
            get { return _cellItem.Value; }
        }

        public ICommand OkCommand { get; private set; }
        public ICommand EditExpressionCommand { get; private set; }

        /// <summary>
        /// The matrix must exist before anything else, because the sub-models, grouping wrappers,
        /// data set list and textbox fields are all read from it. ColumnGroupings[0],
        /// RowGroupings[0], Corner.DesignItems[0] and MatrixRows[0].MatrixCells[0].DesignItems[0]
        /// must exist on a freshly created matrix.
        /// </summary>
        public MatrixCreationAssistantViewModel(CreationParameters createParams)
            : base(createParams.VisualParent.GetDesignReport().ReportEntity, EditMode.View)
        {
            _createParams = createParams;
            _designMatrix = DesignMatrix.CreateInstance(createParams);
            _name = _designMatrix.Name;

            // The filter view model starts from an empty list, so OnOk copies only filters added
            // in this dialog.
            var filters = new List<DesignFilter>();
            _filtersViewModel = new FiltersViewModel(_designMatrix, filters, false);
            _layoutModel = new ContainerLayoutAssistantViewModel(_designMatrix);

            var columnEditableGroup = new EditableDynamicColumns(_designMatrix.ColumnGroupings[0].DynamicColumns);
            _columnGroupingViewModel = new GroupingDataViewModel(columnEditableGroup);

            var rowEditableGroup = new EditableDynamicRows(_designMatrix.RowGroupings[0].DynamicRows);
            _rowGroupingViewModel = new GroupingDataViewModel(rowEditableGroup);

            var designReport = _designMatrix.GetDesignReport();
            _dataSets = new List<DesignDataSetDefn>(designReport.DataSetDefinitions);
            // Sorting with DataSetAssistantViewModel.DataSetComparer decides which data set the
            // next line preselects.
            _dataSets.Sort(DataSetAssistantViewModel.DataSetComparer);
            SelectedDataSet = _dataSets.Count > 0 ? _dataSets[0] : null;

            _cornerItem = _designMatrix.Corner.DesignItems[0] as DesignTextbox;
            _cellItem = _designMatrix.MatrixRows[0].MatrixCells[0].DesignItems[0] as DesignTextbox;

            OkCommand = new DelegateCommand(OnOk);
            EditExpressionCommand = new DelegateCommand(OnEditExpression);
            // The field already holds 0 here, so this assignment raises no change notification.
            SelectedTabIndex = 0;
        }

        /// <summary>
        /// Validate rebuilds Errors from scratch, so a second click after fixing the problems can
        /// succeed. Options are written only on a clean run, and before Close deletes the matrix.
        /// </summary>
        private void OnOk(object parameter)
        {
            Validate();
            if (Errors.Count < 1)
            {
                _createParams.ExtraParameters = CreateMatrixCreationOptions();
                Close(true);
            }
        }

        /// <summary>
        /// Acts only when the command parameter is a DesignExpression. Other parameters, and a
        /// cancelled editor, change nothing. After OK it raises "Expression" on the expression
        /// itself so that bindings showing it re-read it.
        /// </summary>
        private void OnEditExpression(object parameter)
        {
            if (parameter is DesignExpression expression)
            {
                var viewModel = new ExpressionEditorViewModel(expression);
                var window = new ExpressionEditorWindow { DataContext = viewModel };
                if (window.ShowDialog() == true)
                {
                    expression.OnPropertyChanged("Expression");
                }
            }
        }

        #region Helpers

        /// <summary>
        /// Reads Name and the selected data set name, which is null when none is selected, and
        /// passes the two textboxes by reference. Each grouping view model's CommitChanges runs
        /// before its EditableGrouping is read, so edits still pending in that view model reach
        /// Sorting, Grouping and the headers first. The style is copied only when IsPopulated;
        /// otherwise Style keeps whatever MatrixCreationOptions starts with.
        /// </summary>
        private MatrixCreationOptions CreateMatrixCreationOptions()
        {
            var result = new MatrixCreationOptions();
            result.Name = Name;
            result.DataSetName = _selectedDataSet?.Name;
            result.CornerItem = _cornerItem;
            result.CellItem = _cellItem;

            _columnGroupingViewModel.CommitChanges();
            var editableColumns = _columnGroupingViewModel.EditableGrouping as EditableDynamicColumns;
            result.ColumnSorting = editableColumns.Sorting;
            result.ColumnGrouping = editableColumns.Grouping;
            result.ColumnGroupHeader = editableColumns.GroupHeader;
            result.ColumnSubtotalHeader = editableColumns.SubtotalHeader;

            _rowGroupingViewModel.CommitChanges();
            var editableRows = _rowGroupingViewModel.EditableGrouping as EditableDynamicRows;
            result.RowSorting = editableRows.Sorting;
            result.RowGrouping = editableRows.Grouping;
            result.RowGroupHeader = editableRows.GroupHeader;
            result.RowSubtotalHeader = editableRows.SubtotalHeader;

            result.Filters.AddRange(_filtersViewModel.Filters);
            if (_designMatrix.Style.IsPopulated)
            {
                result.Style = _designMatrix.Style;
            }

            return result;
        }

        #region IEditableGrouping

        /// <summary>
        /// Adapts a DesignDynamicRows to IEditableGrouping for GroupingDataViewModel. Headers are
        /// the first design item of the rows and of the subtotal, when those are textboxes. It
        /// always reports a subtotal and a required expression, and no colour.
        /// </summary>
        internal class EditableDynamicRows : IEditableGrouping
        {
            private readonly DesignDynamicRows _dynamicRows;
            private DesignTextbox _subtotalHeader;
            private readonly DesignTextbox _groupHeader;

            public DesignTextbox GroupHeader
            {
                get { return _groupHeader; }
            }
            public DesignTextbox SubtotalHeader
            {
                get { return _subtotalHeader; }
            }

            public EditableDynamicRows(DesignDynamicRows dynamicRows)
            {
                _dynamicRows = dynamicRows;

                if (dynamicRows.DesignItems != null && _dynamicRows.DesignItems.Count > 0)
                {
                    _groupHeader = _dynamicRows.DesignItems[0] as DesignTextbox;
                }
                UpdateSubtotalHeader();
            }

            /// <summary>
            /// Only overwrites the field when a subtotal with at least one design item exists.
            /// Otherwise the field keeps whatever it held before, which is null if nothing was ever
            /// found.
            /// </summary>
            private void UpdateSubtotalHeader()
            {
                var subTotal = _dynamicRows.Subtotal;
                if (subTotal != null && subTotal.DesignItems != null && subTotal.DesignItems.Count > 0)
                {
                    _subtotalHeader = subTotal.DesignItems[0] as DesignTextbox;
                }
            }

            #region IEditableGrouping Members

            public DesignReport ParentReport
            {
                get { return _dynamicRows.GetDesignReport(); }
            }
            public BaseDesignItem DesignItem
            {
                get { return _dynamicRows; }
            }
            public string ScopeGroupName
            {
                get { return "MatrixRowsGroupName"; }
            }
            public string HeaderLabel
            {
                get { return ReportingResourceHelper.GetResourceString("Matrix_GroupHeader_Label"); }
            }
            public DesignExpression HeaderExpression
            {
                get { return _groupHeader != null ? _groupHeader.Value : null; }
            }
            public bool HasSubtotal
            {
                get { return true; }
            }
            public bool IsSubtotalDefined
            {
                get { return _dynamicRows.IsSubtotalVisible; }
                // Re-reads the subtotal header after changing visibility, so
                // SubtotalHeaderExpression follows the Subtotal as it stands after the change.
                set { _dynamicRows.IsSubtotalVisible = value; UpdateSubtotalHeader(); }
            }
            public DesignExpression SubtotalHeaderExpression
            {
                get { return _subtotalHeader != null ? _subtotalHeader.Value : null; }
            }
            public bool IsExpressionRequired
            {
                get { return true; }
            }
            public bool HasColour
            {
                get { return false; }
            }
            public string ColourLabel
            {
                get { return null; }
                // The setter discards the value, matching HasColour returning false.
                set { /* do nothing */ }
            }
            public DesignExpression ColourExpression
            {
                get { return null; }
            }
            #endregion

            #region IEditableSorting members

            public ICollection<DesignSortBy> Sorting
            {
                get { return _dynamicRows.Sorting; }
            }

            public DesignGrouping Grouping
            {
                get { return _dynamicRows.Grouping; }
            }

            public void UpdateSorting(ICollection<DesignSortBy> sorting)
            {
                _dynamicRows.UpdateSorts(sorting);
            }

            public void UpdateGroupingFilters(ICollection<DesignFilter> groupFilters)
            {
                _dynamicRows.Grouping.UpdateFilters(groupFilters);
            }

            /// <summary>
            /// Wraps a clone of the underlying rows in a new adapter, which re-reads both headers
            /// from the clone.
            /// </summary>
            public object Clone()
            {
                var clone = _dynamicRows.Clone() as DesignDynamicRows;
                return new EditableDynamicRows(clone);
            }
            #endregion
        }

        /// <summary>
        /// Column counterpart of EditableDynamicRows. The constructor finds the subtotal header
        /// with the same test as UpdateSubtotalHeader, which the IsSubtotalDefined setter repeats
        /// after each change.
        /// </summary>
        internal class EditableDynamicColumns : IEditableGrouping
        {
            private readonly DesignDynamicColumns _dynamicColumns;
            private DesignTextbox _subtotalHeader;
            private readonly DesignTextbox _groupHeader;

            public DesignTextbox GroupHeader
            {
                get { return _groupHeader; }
            }
            public DesignTextbox SubtotalHeader
            {
                get { return _subtotalHeader; }
            }

            public EditableDynamicColumns(DesignDynamicColumns dynamicColumns)
            {
                _dynamicColumns = dynamicColumns;

                if (dynamicColumns.DesignItems != null && _dynamicColumns.DesignItems.Count > 0)
                {
                    _groupHeader = _dynamicColumns.DesignItems[0] as DesignTextbox;
                }

                var subTotal = _dynamicColumns.Subtotal;
                if (subTotal != null && subTotal.DesignItems != null && subTotal.DesignItems.Count > 0)
                {
                    _subtotalHeader = subTotal.DesignItems[0] as DesignTextbox;
                }
            }
            private void UpdateSubtotalHeader()
            {
                var subTotal = _dynamicColumns.Subtotal;
                if (subTotal != null && subTotal.DesignItems != null && subTotal.DesignItems.Count > 0)
                {
                    _subtotalHeader = subTotal.DesignItems[0] as DesignTextbox;
                }
            }

            #region IEditableGrouping Members

            public DesignReport ParentReport
            {
                get { return _dynamicColumns.GetDesignReport(); }
            }
            public BaseDesignItem DesignItem
            {
                get { return _dynamicColumns; }
            }
            public string ScopeGroupName
            {
                get { return "MatrixColumnsGroupName"; }
            }
            public string HeaderLabel
            {
                get { return ReportingResourceHelper.GetResourceString("Matrix_GroupHeader_Label"); }
            }
            public DesignExpression HeaderExpression
            {
                get { return _groupHeader != null ? _groupHeader.Value : null; }
            }
            public bool HasSubtotal
            {
                get { return true; }
            }
            public bool IsSubtotalDefined
            {
                get { return _dynamicColumns.IsSubtotalVisible; }
                set { _dynamicColumns.IsSubtotalVisible = value; UpdateSubtotalHeader(); }
            }
            public DesignExpression SubtotalHeaderExpression
            {
                get { return _subtotalHeader != null ? _subtotalHeader.Value : null; }
            }
            public bool IsExpressionRequired
            {
                get { return true; }
            }
            public bool HasColour
            {
                get { return false; }
            }
            public string ColourLabel
            {
                get { return null; }
                set { /* do nothing */ }
            }
            public DesignExpression ColourExpression
            {
                get { return null; }
            }
            #endregion

            #region IEditableSorting members

            public ICollection<DesignSortBy> Sorting
            {
                get { return _dynamicColumns.Sorting; }
            }

            public DesignGrouping Grouping
            {
                get { return _dynamicColumns.Grouping; }
            }

            public void UpdateSorting(ICollection<DesignSortBy> sorting)
            {
                _dynamicColumns.UpdateSorts(sorting);
            }

            public void UpdateGroupingFilters(ICollection<DesignFilter> groupFilters)
            {
                _dynamicColumns.Grouping.UpdateFilters(groupFilters);
            }
            #endregion
        }
        #endregion // IEditableGrouping

        /// <summary>
        /// Passes true whatever closeResult is, so the base check always runs as if the dialog were
        /// accepted.
        /// </summary>
        public override bool CanClose(bool closeResult)
        {
            return base.CanClose(true);
        }

        /// <summary>
        /// The matrix is deleted on every close. OnOk therefore builds the options before calling
        /// this.
        /// </summary>
        public override void Close(bool closeResult)
        {
            base.Close(closeResult);
            _designMatrix.Delete();
        }

        /// <summary>
        /// The name must be non-blank. Otherwise a same-named item in the report counts as a
        /// conflict only if it is not this matrix itself. The corner expression is always
        /// validated. The cell expression is checked only when populated, and must then also
        /// contain an aggregate function.
        /// </summary>
        public override void Validate()
        {
            Errors.Clear();
            base.Validate();

            int tabToShow = -1;
            var brokenRules = new List<BrokenRule>();

            #region Name

            if (string.IsNullOrWhiteSpace(_name))
            {
                brokenRules.Add(new BrokenRule(Entity, "Name", "DesignMatrix_Name_RequiredField"));
            }
            //Check to see if another item has this name.
            else
            {
                var other = _designMatrix.GetDesignReport().DesignItemNames.Find(_name);
                if (other != null && !other.Equals(_designMatrix))
                {
                    brokenRules.Add(new BrokenRule(Entity, "Name", "DesignMatrix_Name_NotUnique"));
                }
            }

            #endregion

            // A non-empty result is the error text and becomes the broken rule's message.
            string valErrors = CornerExpression.ValidateExpression();
            if (!string.IsNullOrEmpty(valErrors))
            {
                brokenRules.Add(new BrokenRule(Entity, "CornerExpression", valErrors));
            }

            //Cell expression
            if (CellExpression.IsPopulated)
            {
                string valErrors1 = CellExpression.ValidateExpression();
                if (!string.IsNullOrEmpty(valErrors1))
                {
                    brokenRules.Add(new BrokenRule(Entity, "CellExpression", valErrors1));
                }
                else if (!CellExpression.ContainsAggregateFunction)
                {
                    brokenRules.Add(new BrokenRule(Entity, "CellExpression", "MatrixCell_ExpressionError_NoAggregateFunction"));
                }
            }

            // At this point brokenRules holds only name and expression problems, so any of them
            // selects tab 0 first.
            if (brokenRules.Count > 0) tabToShow = 0;

            // IsValidViewModel sits before the && and so runs for every sub-model, even after a
            // tab is chosen; each one can still add its rules to brokenRules. For example, if only
            // filters and row grouping fail, tabToShow stays -1 through layout, becomes 2 at
            // filters, and stays 2.
            if (!ViewModelHelper.IsValidViewModel(_layoutModel, brokenRules) && tabToShow < 0) tabToShow = 1;
            if (!ViewModelHelper.IsValidViewModel(_filtersViewModel, brokenRules) && tabToShow < 0) tabToShow = 2;
            if (!ViewModelHelper.IsValidViewModel(_columnGroupingViewModel, brokenRules) && tabToShow < 0) tabToShow = 3;
            if (!ViewModelHelper.IsValidViewModel(_rowGroupingViewModel, brokenRules) && tabToShow < 0) tabToShow = 4;

            if (brokenRules.Count > 0)
                Errors.AddRange(brokenRules.ToArray());

            // When nothing failed, tabToShow stays -1 and the current tab is kept.
            if (tabToShow > -1)
                SelectedTabIndex = tabToShow;
        }

        #endregion // Helpers
    }
}
