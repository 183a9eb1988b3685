// Stand-in for DevExpress.XtraGrid.GridControl (DevExpress.XtraGrid.v22.1): a data grid: a Windows Forms grid that shows the rows of its data source in the columns of its main view.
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
    public class GridControl : DataGridView
    {
        private BaseView _mainView;
        private BaseView _focusedView;
        private UserLookAndFeel _lookAndFeel;
        private int _updateCount;

        public const int InvalidRowHandle = int.MinValue + 1;

        public const int AutoFilterRowHandle = int.MinValue + 2;

        public GridControl()
        {
            AllowUserToAddRows = false;
            AutoGenerateColumns = true;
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
                SyncColumns();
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

        public ToolTipController ToolTipController { get; set; }

        public bool IsDesignMode => DesignMode;

        /// <summary>Makes the grid ready before it is shown: the main view's columns are laid out.</summary>
        public void ForceInitialize() => SyncColumns();

        /// <summary>Reads the data source again.</summary>
        public void RefreshDataSource()
        {
            object source = DataSource;
            DataSource = null;
            DataSource = source;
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
        internal IList DataRows => DataSource == null ? new object[0] : (IList)ListBindingHelper.GetList(DataSource, DataMember);

        /// <summary>Shows the main view's visible columns, in their order; without columns every field is shown.</summary>
        internal void SyncColumns()
        {
            var view = MainView as ColumnView;
            var columns = view == null ? new List<GridColumn>() : view.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex).ToList();
            if (columns.Count == 0)
            {
                if (!AutoGenerateColumns)
                {
                    Columns.Clear();
                    AutoGenerateColumns = true;
                    RefreshDataSource();
                }
                return;
            }
            AutoGenerateColumns = false;
            Columns.Clear();
            foreach (GridColumn column in columns)
            {
                Columns.Add(new DataGridViewTextBoxColumn
                {
                    Name = string.IsNullOrEmpty(column.Name) ? column.FieldName : column.Name,
                    DataPropertyName = column.FieldName,
                    HeaderText = column.GetCaption(),
                    Width = column.Width > 0 ? column.Width : 100,
                    ReadOnly = column.OptionsColumn.ReadOnly || !column.OptionsColumn.AllowEdit,
                });
            }
        }

        protected override void OnDataSourceChanged(EventArgs e)
        {
            base.OnDataSourceChanged(e);
            if (MainView is ColumnView view)
                view.OnDataSourceChanged();
        }
    }
}
