// Stand-in for DevExpress.XtraTreeList.Columns.TreeListBand (DevExpress.XtraTreeList.v22.1): a band of a tree list's headers.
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
    public class TreeListBand
    {
        public string Name { get; set; } = string.Empty;

        public string Caption { get; set; } = string.Empty;

        public bool Visible { get; set; } = true;

        public int Width { get; set; } = 100;

        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
    }
}
