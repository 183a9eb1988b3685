// Stand-in for DevExpress.XtraGrid.Menu.GridViewColumnMenu (DevExpress.XtraGrid.v22.1): the context menu of a column header: sorting and grouping by the column.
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
    public class GridViewColumnMenu : GridViewMenu
    {
        public GridViewColumnMenu(GridView view)
            : base(view)
        {
        }

        public GridColumn Column => HitInfo?.Column;

        protected override void CreateItems()
        {
            GridColumn column = Column;
            if (column == null)
                return;
            Items.Add(new DXMenuItem("Sort Ascending", (s, e) => column.SortOrder = ColumnSortOrder.Ascending) { Tag = DevExpress.XtraGrid.Localization.GridStringId.MenuColumnSortAscending });
            Items.Add(new DXMenuItem("Sort Descending", (s, e) => column.SortOrder = ColumnSortOrder.Descending) { Tag = DevExpress.XtraGrid.Localization.GridStringId.MenuColumnSortDescending });
            Items.Add(new DXMenuItem("Group By This Column", (s, e) => column.Group()) { Tag = DevExpress.XtraGrid.Localization.GridStringId.MenuColumnGroup, BeginGroup = true });
            Items.Add(new DXMenuCheckItem("Show Group By Box", View.OptionsView.ShowGroupPanel, null, (s, e) => View.OptionsView.ShowGroupPanel = !View.OptionsView.ShowGroupPanel) { Tag = DevExpress.XtraGrid.Localization.GridStringId.MenuColumnGroupBox });
        }
    }
}
