// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsCustomization (DevExpress.XtraGrid.v22.1): what a user can change in a grid view.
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

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;

        public bool AllowColumnResizing { get; set; } = true;

        public bool AllowFilter { get; set; } = true;

        public bool AllowGroup { get; set; } = true;

        public bool AllowQuickHideColumns { get; set; } = true;

        public bool AllowSort { get; set; } = true;
    }
}
