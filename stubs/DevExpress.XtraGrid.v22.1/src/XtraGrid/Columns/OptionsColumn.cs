// Stand-in for DevExpress.XtraGrid.Columns.OptionsColumn (DevExpress.XtraGrid.v22.1): what can be done with a column.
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
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;

        public bool AllowFocus { get; set; } = true;

        public DefaultBoolean AllowGroup { get; set; } = DefaultBoolean.Default;

        public bool AllowIncrementalSearch { get; set; } = true;

        public DefaultBoolean AllowMerge { get; set; } = DefaultBoolean.Default;

        public bool AllowMove { get; set; } = true;

        public bool AllowShowHide { get; set; } = true;

        public bool AllowSize { get; set; } = true;

        public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;

        public bool FixedWidth { get; set; }

        public bool ReadOnly { get; set; }

        public bool ShowInCustomizationForm { get; set; } = true;

        public bool TabStop { get; set; } = true;
    }
}
