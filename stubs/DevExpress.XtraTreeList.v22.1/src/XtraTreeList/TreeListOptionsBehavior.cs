// Stand-in for DevExpress.XtraTreeList.TreeListOptionsBehavior (DevExpress.XtraTreeList.v22.1): how a tree list behaves.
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
    public class TreeListOptionsBehavior
    {
        public bool AllowRecursiveNodeChecking { get; set; }

        public bool Editable { get; set; } = true;

        public bool AllowExpandOnDblClick { get; set; } = true;
    }
}
