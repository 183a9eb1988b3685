// Stand-in for DevExpress.XtraGrid.Menu.GridViewFooterMenu (DevExpress.XtraGrid.v22.1): the context menu of a footer cell: the summary kinds of the column.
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

namespace DevExpress.XtraGrid.Menu
{
    public class GridViewFooterMenu : GridViewMenu
    {
        public GridViewFooterMenu(GridView view)
            : base(view)
        {
        }

        public GridColumn Column => HitInfo?.Column;

        protected override void CreateItems()
        {
            GridColumn column = Column;
            if (column == null)
                return;
            foreach (SummaryItemType type in new[] { SummaryItemType.Sum, SummaryItemType.Min, SummaryItemType.Max, SummaryItemType.Count, SummaryItemType.Average, SummaryItemType.None })
            {
                SummaryItemType kind = type;
                Items.Add(new DXMenuCheckItem(kind.ToString(), column.SummaryItem.SummaryType == kind, null, (s, e) => column.SummaryItem.SummaryType = kind));
            }
        }
    }
}
