// Stand-in for DevExpress.XtraTreeList.TreeListHitInfo (DevExpress.XtraTreeList.v22.1): the node and column of a tree list at a point.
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
    public class TreeListHitInfo
    {
        public TreeListNode Node { get; set; }

        public TreeListColumn Column { get; set; }

        public bool InColumn { get; set; }

        public bool InRowCell => Node != null && Column != null;
    }
}
