// Stand-in for DevExpress.XtraTreeList.RowCellClickEventArgs (DevExpress.XtraTreeList.v22.1): a click on a node's cell.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class RowCellClickEventArgs : MouseEventArgs
    {
        public RowCellClickEventArgs(MouseEventArgs e, TreeListNode node, TreeListColumn column, object cellValue)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            Node = node;
            Column = column;
            CellValue = cellValue;
        }

        public TreeListNode Node { get; }

        public TreeListColumn Column { get; }

        public object CellValue { get; }
    }
}
