// Stand-in for DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs (DevExpress.XtraGrid.v22.1): a cell value whose text a handler may give.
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

namespace DevExpress.XtraGrid.Views.Base
{
    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(GridColumn column, object value, string displayText, int listSourceRowIndex, int groupRowHandle)
        {
            Column = column;
            Value = value;
            DisplayText = displayText;
            ListSourceRowIndex = listSourceRowIndex;
            GroupRowHandle = groupRowHandle;
        }

        public GridColumn Column { get; }

        public object Value { get; }

        public string DisplayText { get; set; }

        public int ListSourceRowIndex { get; }

        public int GroupRowHandle { get; }

        public bool IsForGroupRow => GroupRowHandle < 0 && GroupRowHandle != GridControl.InvalidRowHandle;
    }
}
