// Stand-in for DevExpress.XtraGrid.Columns.ColumnFilterInfo (DevExpress.XtraGrid.v22.1): a column's filter: its criteria and text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Paint;
using DevExpress.LookAndFeel;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Repository;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Columns
{
    public class ColumnFilterInfo
    {
        public static readonly ColumnFilterInfo Empty = new ColumnFilterInfo();

        public ColumnFilterInfo()
        {
        }

        public ColumnFilterInfo(DevExpress.Data.Filtering.CriteriaOperator filterCriteria)
        {
            FilterCriteria = filterCriteria;
        }

        public DevExpress.Data.Filtering.CriteriaOperator FilterCriteria { get; }

        public string FilterString => FilterCriteria?.ToString() ?? string.Empty;
    }
}
