// Stand-in for DevExpress.XtraTreeList.Columns.TreeListBandCollection (DevExpress.XtraTreeList.v22.1): the bands of a tree list.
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
    public class TreeListBandCollection : List<TreeListBand>
    {
        public new TreeListBand Add(TreeListBand band)
        {
            base.Add(band);
            return band;
        }
    }
}
