// Stand-in for DevExpress.XtraGrid.GridSplitContainer (DevExpress.XtraGrid.v22.1): a grid that can show a second view of its rows beside it, for comparing two parts of a long list.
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
    public class GridSplitContainer : SplitContainerControl
    {
        private GridControl _grid;
        private GridControl _splitGrid;

        public GridControl Grid
        {
            get => _grid;
            set
            {
                if (_grid != null)
                    Panel1.Controls.Remove(_grid);
                _grid = value;
                if (value != null)
                {
                    value.Dock = DockStyle.Fill;
                    Panel1.Controls.Add(value);
                }
            }
        }

        public BaseView View => _grid?.MainView;

        /// <summary>The view of the second grid, while the split view exists.</summary>
        public BaseView SplitChildView => _splitGrid?.MainView;

        public bool IsSplitViewVisible => _splitGrid != null && !Panel2Collapsed;

        public DefaultBoolean SynchronizeExpandCollapse { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean SynchronizeScrolling { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean SynchronizeViews { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean SynchronizeFocusedRow { get; set; } = DefaultBoolean.Default;

        /// <summary>Whether events of one view are raised for the other too.</summary>
        protected virtual bool SyncrhonizeEvents => true;

        public event EventHandler SplitViewCreated;

        /// <summary>Shows a second grid with a copy of the main view's columns over the same data source.</summary>
        public void ShowSplitView()
        {
            if (_grid == null)
                return;
            if (_splitGrid == null)
            {
                _splitGrid = new GridControl { Dock = DockStyle.Fill };
                var view = new GridView();
                if (_grid.MainView is ColumnView main)
                {
                    foreach (GridColumn column in main.Columns)
                        view.Columns.Add(new GridColumn { FieldName = column.FieldName, Caption = column.Caption, Name = column.Name, Visible = column.Visible, VisibleIndex = column.VisibleIndex, Width = column.Width });
                }
                _splitGrid.MainView = view;
                _splitGrid.DataSource = _grid.DataSource;
                Panel2.Controls.Add(_splitGrid);
                SplitViewCreated?.Invoke(this, EventArgs.Empty);
            }
            Panel2Collapsed = false;
        }

        public void HideSplitView()
        {
            Panel2Collapsed = true;
        }
    }
}
