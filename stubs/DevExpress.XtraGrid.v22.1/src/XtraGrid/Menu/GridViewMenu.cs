// Stand-in for DevExpress.XtraGrid.Menu.GridViewMenu (DevExpress.XtraGrid.v22.1): a context menu of a grid view, built for the hit it opens on.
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
    public class GridViewMenu : DXPopupMenu
    {
        public GridViewMenu(GridView view)
        {
            View = view;
        }

        public GridView View { get; }

        public GridHitInfo HitInfo { get; private set; }

        /// <summary>Prepares the menu for a hit: its items are created anew.</summary>
        public void Init(GridHitInfo hitInfo)
        {
            HitInfo = hitInfo;
            Items.Clear();
            CreateItems();
        }

        protected virtual void CreateItems()
        {
        }

        /// <summary>Shows the menu on the grid control at a point of it.</summary>
        public void Show(Point pos)
        {
            if (View?.GridControl != null)
                ShowPopup(View.GridControl, pos);
        }
    }
}
