// Stand-in for DevExpress.XtraGrid.Views.Grid.CustomFilterDialogEventArgs (DevExpress.XtraGrid.v22.1): a column whose custom filter dialog a handler may show itself.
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
    public class CustomFilterDialogEventArgs : EventArgs
    {
        public CustomFilterDialogEventArgs(GridColumn column, ColumnFilterInfo filterInfo)
        {
            Column = column;
            FilterInfo = filterInfo;
        }

        public GridColumn Column { get; }

        public ColumnFilterInfo FilterInfo { get; set; }

        public bool Handled { get; set; }
    }
}
