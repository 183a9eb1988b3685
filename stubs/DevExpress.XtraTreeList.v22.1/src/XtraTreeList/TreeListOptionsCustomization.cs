// Stand-in for DevExpress.XtraTreeList.TreeListOptionsCustomization (DevExpress.XtraTreeList.v22.1): what a user can change in a tree list.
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
    public class TreeListOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;

        public bool AllowBandMoving { get; set; } = true;

        public bool AllowQuickHideColumns { get; set; } = true;
    }
}
