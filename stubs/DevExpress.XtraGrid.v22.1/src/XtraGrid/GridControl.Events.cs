// Stand-in for DevExpress.XtraGrid.GridControl (DevExpress.XtraGrid.v22.1), continued: the mouse and key events and
// the column moves of the grid control reach its focused grid view, as the real control hands them to its views
// (mouse events as DXMouseEventArgs, whose Handled a view's handlers may set).
using System;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public partial class GridControl
    {
        private GridView EventView => (FocusedView ?? MainView) as GridView;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            EventView?.RaiseMouseDown(DevExpress.Utils.DXMouseEventArgs.GetMouseArgs(e));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            EventView?.RaiseMouseUp(DevExpress.Utils.DXMouseEventArgs.GetMouseArgs(e));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            EventView?.RaiseMouseMove(DevExpress.Utils.DXMouseEventArgs.GetMouseArgs(e));
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            EventView?.RaiseMouseWheel(DevExpress.Utils.DXMouseEventArgs.GetMouseArgs(e));
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            EventView?.RaiseKeyUp(e);
            if (!e.Handled)
                base.OnKeyUp(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            EventView?.RaiseKeyPress(e);
            if (!e.Handled)
                base.OnKeyPress(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            EventView?.RaiseDoubleClick(e);
        }

        /// <summary>A column dragged to another place raises the view's ColumnPositionChanged.</summary>
        protected override void OnColumnDisplayIndexChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnDisplayIndexChanged(e);
            if (!_refreshing && e.Column.Tag is Columns.GridColumn && MainView is GridView view)
                view.RaiseColumnPositionChanged();
        }
    }
}
