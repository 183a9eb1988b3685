// Stand-in for DevExpress.XtraTreeList.Columns.TreeListColumnCollection (DevExpress.XtraTreeList.v22.1): the columns of a tree list.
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
    public class TreeListColumnCollection : List<TreeListColumn>
    {
        /// <summary>Adds a new column at the end.</summary>
        public TreeListColumn Add()
        {
            var column = new TreeListColumn { AbsoluteIndex = Count, VisibleIndex = Count };
            base.Add(column);
            return column;
        }

        public TreeListColumn ColumnByFieldName(string fieldName) => this.FirstOrDefault(c => c.FieldName == fieldName);
    }
}
