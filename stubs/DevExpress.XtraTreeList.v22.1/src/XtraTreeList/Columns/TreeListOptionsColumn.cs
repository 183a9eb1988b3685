// Stand-in for DevExpress.XtraTreeList.Columns.TreeListOptionsColumn (DevExpress.XtraTreeList.v22.1): what can be done with a tree list column.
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

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool AllowSort { get; set; } = true;

        public bool ReadOnly { get; set; }

        public bool AllowMove { get; set; } = true;
    }
}
