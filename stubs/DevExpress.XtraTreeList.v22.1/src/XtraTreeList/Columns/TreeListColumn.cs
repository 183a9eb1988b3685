// Stand-in for DevExpress.XtraTreeList.Columns.TreeListColumn (DevExpress.XtraTreeList.v22.1): a column of a tree list: the field its cells show.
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
    public class TreeListColumn
    {
        public string Name { get; set; } = string.Empty;

        public string FieldName { get; set; } = string.Empty;

        public string Caption { get; set; } = string.Empty;

        public object Tag { get; set; }

        /// <summary>Whether the column is shown: a node's text holds the cells of the shown columns.</summary>
        public bool Visible { get; set; } = true;

        public int VisibleIndex { get; set; } = -1;

        public int AbsoluteIndex { get; set; } = -1;

        public SortOrder SortOrder { get; set; }

        public DevExpress.XtraGrid.ColumnSortMode SortMode { get; set; }

        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();

        /// <summary>The key a node's values are kept under: the field name, else the name, else the index.</summary>
        internal object Key => !string.IsNullOrEmpty(FieldName) ? FieldName : !string.IsNullOrEmpty(Name) ? Name : (object)AbsoluteIndex;
    }
}
