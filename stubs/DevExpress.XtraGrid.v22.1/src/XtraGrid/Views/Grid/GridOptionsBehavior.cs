// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsBehavior (DevExpress.XtraGrid.v22.1): how a grid view behaves.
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

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsBehavior
    {
        public DefaultBoolean AllowAddRows { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean AllowDeleteRows { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean AllowFixedGroups { get; set; } = DefaultBoolean.Default;

        public bool AutoExpandAllGroups { get; set; }

        public bool AutoPopulateColumns { get; set; } = true;

        public bool AutoUpdateTotalSummary { get; set; } = true;

        public bool Editable { get; set; } = true;

        public EditorShowMode EditorShowMode { get; set; }

        public bool ImmediateUpdateRowPosition { get; set; } = true;

        public bool KeepFocusedRowOnUpdate { get; set; } = true;

        public bool KeepGroupExpandedOnSorting { get; set; } = true;
    }
}
