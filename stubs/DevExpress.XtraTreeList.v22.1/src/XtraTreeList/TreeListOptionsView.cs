// Stand-in for DevExpress.XtraTreeList.TreeListOptionsView (DevExpress.XtraTreeList.v22.1): what a tree list shows.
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
    public class TreeListOptionsView
    {
        public bool ShowCheckBoxes { get; set; }

        public bool ShowIndicator { get; set; } = true;

        public bool ShowFilterPanel { get; set; } = true;

        /// <summary>Whether columns are sized to their content rather than to the control.</summary>
        public bool BestFit { get; set; }
    }
}
