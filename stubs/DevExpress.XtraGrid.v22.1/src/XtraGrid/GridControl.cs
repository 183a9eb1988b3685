// Stand-in for DevExpress.XtraGrid.GridControl (DevExpress.XtraGrid.v22.1): a data grid: a Windows Forms grid in virtual mode
// that shows the rows of its DataSource (a list, or a list source such as a table) in the visible columns of its main view (every
// field while the view has none), its cells read through the view, so that unbound columns get their values from the view's
// handlers. A row handle is the row's index in the data source (no grouping, sorting or filtering is applied).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Paint;
using DevExpress.LookAndFeel;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Repository;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
    public partial class GridControl : DataGridView
    {
        private BaseView _mainView;
        private BaseView _focusedView;
        private UserLookAndFeel _lookAndFeel;
        private object _dataSource;
        private int _updateCount;
        private bool _refreshing;

        public const int InvalidRowHandle = int.MinValue;

        public const int AutoFilterRowHandle = int.MinValue + 2;

        public GridControl()
        {
            VirtualMode = true;
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            LevelTree = new GridLevelTree(this);
        }

        public BaseView MainView
        {
            get => _mainView;
            set
            {
                _mainView = value;
                if (value != null)
                {
                    value.GridControl = this;
                    if (!Views.Contains(value))
                        Views.Add(value);
                }
                FocusedView = value;
                RefreshDataSource();
            }
        }

        public BaseView FocusedView
        {
            get => _focusedView;
            set
            {
                if (_focusedView == value)
                    return;
                BaseView previous = _focusedView;
                _focusedView = value;
                FocusedViewChanged?.Invoke(this, new ViewFocusEventArgs(previous, value));
            }
        }

        public event ViewFocusEventHandler FocusedViewChanged;

        public GridControlViewCollection Views { get; } = new GridControlViewCollection();

        public ViewRepositoryCollection ViewCollection { get; } = new ViewRepositoryCollection();

        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();

        public GridLevelTree LevelTree { get; }

        public UserLookAndFeel LookAndFeel => _lookAndFeel ?? (_lookAndFeel = new UserLookAndFeel(this));

        public bool UseEmbeddedNavigator { get; set; }

        /// <summary>The record navigator over this grid.</summary>
        public ControlNavigator EmbeddedNavigator => _embeddedNavigator ?? (_embeddedNavigator = new ControlNavigator { NavigatableControl = this });

        private ControlNavigator _embeddedNavigator;

        public ToolTipController ToolTipController { get; set; }

        public bool IsDesignMode => DesignMode;

        /// <summary>The rows to show; setting it shows them.</summary>
        public new object DataSource
        {
            get => _dataSource;
            set
            {
                _dataSource = value;
                RefreshDataSource();
            }
        }

        /// <summary>Makes the grid ready before it is shown: the main view's columns are laid out.</summary>
        public void ForceInitialize() => RefreshDataSource();

        /// <summary>Shows the data source's rows again, in the main view's visible columns.</summary>
        public void RefreshDataSource()
        {
            _refreshing = true;
            try
            {
                Rows.Clear();
                Columns.Clear();
                foreach (GridColumn column in ShownColumns())
                {
                    Columns.Add(new DataGridViewTextBoxColumn
                    {
                        Name = string.IsNullOrEmpty(column.Name) ? column.FieldName : column.Name,
                        HeaderText = column.GetCaption(),
                        Width = column.Width > 0 ? column.Width : 100,
                        ReadOnly = column.OptionsColumn.ReadOnly || !column.OptionsColumn.AllowEdit,
                        Tag = column,
                    });
                }
                if (Columns.Count > 0 && RowCount != DataRows.Count)
                {
                    RowCount = DataRows.Count;
                    (MainView as ColumnView)?.OnRowCountChanged();
                }
            }
            finally
            {
                _refreshing = false;
            }
            (MainView as ColumnView)?.OnDataRefreshed();
            Invalidate();
        }

        public void BeginUpdate()
        {
            _updateCount++;
            SuspendLayout();
        }

        public void EndUpdate()
        {
            if (_updateCount > 0)
                _updateCount--;
            ResumeLayout();
            if (_updateCount == 0)
                Invalidate();
        }

        public void BeginInit() => ((ISupportInitialize)this).BeginInit();

        public void EndInit() => ((ISupportInitialize)this).EndInit();

        /// <summary>The view at a point of the grid: the main view, which fills it.</summary>
        public BaseView GetViewAt(Point point) => ClientRectangle.Contains(point) ? MainView : null;

        /// <summary>The rows of the data source, as its list gives them.</summary>
        internal IList DataRows => _dataSource == null ? new object[0] : (IList)ListBindingHelper.GetList(_dataSource, DataMember);

        /// <summary>The view column a grid column shows; -1 for a column the grid does not show.</summary>
        internal int IndexOfColumn(GridColumn column) => Columns.Cast<DataGridViewColumn>().ToList().FindIndex(c => c.Tag == column);

        internal GridColumn ColumnAt(int index) => index >= 0 && index < Columns.Count ? Columns[index].Tag as GridColumn : null;

        /// <summary>The main view's visible columns, in their order; without any, a column for each field of the rows.</summary>
        private List<GridColumn> ShownColumns()
        {
            var view = MainView as ColumnView;
            var columns = view == null ? new List<GridColumn>() : view.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
            if (columns.Count == 0 && _dataSource != null)
            {
                foreach (PropertyDescriptor field in ListBindingHelper.GetListItemProperties(DataRows))
                    columns.Add(new GridColumn { FieldName = field.Name });
            }
            return columns;
        }

        internal void ShowFocusedRow(int rowHandle)
        {
            if (rowHandle >= 0 && rowHandle < RowCount && Columns.Count > 0 && (CurrentCell == null || CurrentCell.RowIndex != rowHandle))
            {
                _refreshing = true;
                try
                {
                    CurrentCell = Rows[rowHandle].Cells[0];
                }
                finally
                {
                    _refreshing = false;
                }
            }
        }

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            base.OnCellValueNeeded(e);
            if (ColumnAt(e.ColumnIndex) is GridColumn column && e.RowIndex < DataRows.Count)
                e.Value = MainView is ColumnView view ? view.GetRowCellValue(e.RowIndex, column) : ColumnView.GetFieldValue(DataRows[e.RowIndex], column.FieldName);
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            if (MainView is ColumnView view && e.RowIndex >= 0 && ColumnAt(e.ColumnIndex) is GridColumn column)
            {
                AppearanceObject appearance = view.GetRowCellAppearance(e.RowIndex, column);
                if (appearance.Options.UseForeColor)
                    e.CellStyle.ForeColor = appearance.ForeColor;
                if (appearance.Options.UseBackColor)
                    e.CellStyle.BackColor = appearance.BackColor;
                string text = view.GetDisplayText(e.RowIndex, column, e.Value);
                if (text != null)
                {
                    e.Value = text;
                    e.FormattingApplied = true;
                }
            }
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            if (!_refreshing && MainView is ColumnView view && CurrentCell != null)
            {
                view.FocusedColumn = ColumnAt(CurrentCell.ColumnIndex);
                view.FocusedRowHandle = CurrentCell.RowIndex;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            MainView?.RaiseKeyDown(e);
            if (!e.Handled)
                base.OnKeyDown(e);
        }
    }
}
