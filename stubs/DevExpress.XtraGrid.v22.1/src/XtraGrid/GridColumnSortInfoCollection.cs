// Stand-in for DevExpress.XtraGrid.GridColumnSortInfoCollection (DevExpress.XtraGrid.v22.1): the columns a view sorts by, in order; a view's collection sorts its columns by what is added or removed.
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
    public class GridColumnSortInfoCollection : System.Collections.ObjectModel.Collection<GridColumnSortInfo>
    {
        private readonly ColumnView _view;

        public GridColumnSortInfoCollection()
        {
        }

        /// <summary>The sorted columns of a view, in sort order.</summary>
        internal GridColumnSortInfoCollection(ColumnView view)
        {
            foreach (GridColumn column in view.Columns.Where(c => c.SortOrder != ColumnSortOrder.None).OrderBy(c => c.SortIndex))
                Add(new GridColumnSortInfo(column, column.SortOrder));
            _view = view;
        }

        public void AddRange(IEnumerable<GridColumnSortInfo> sortInfos)
        {
            foreach (GridColumnSortInfo info in sortInfos)
                Add(info);
        }

        protected override void InsertItem(int index, GridColumnSortInfo item)
        {
            base.InsertItem(index, item);
            SortColumns();
        }

        protected override void RemoveItem(int index)
        {
            Unsort(this[index].Column);
            base.RemoveItem(index);
            SortColumns();
        }

        protected override void ClearItems()
        {
            foreach (GridColumnSortInfo info in this)
                Unsort(info.Column);
            base.ClearItems();
        }

        private void Unsort(GridColumn column)
        {
            if (_view == null)
                return;
            column.SortOrder = ColumnSortOrder.None;
            column.SortIndex = -1;
        }

        private void SortColumns()
        {
            if (_view == null)
                return;
            (_view as GridView)?.RaiseStartSorting();
            for (int i = 0; i < Count; i++)
            {
                this[i].Column.SortOrder = this[i].SortOrder;
                this[i].Column.SortIndex = i;
            }
            (_view as GridView)?.RaiseEndSorting();
        }
    }
}
