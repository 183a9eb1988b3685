// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsView (DevExpress.XtraGrid.v22.1): what a grid view shows.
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
    public class GridOptionsView : ColumnViewOptionsView
    {
        public bool AllowHtmlDrawGroups { get; set; }

        public bool ColumnAutoWidth { get; set; } = true;

        public bool EnableAppearanceEvenRow { get; set; }

        public bool EnableAppearanceOddRow { get; set; }

        public GroupFooterShowMode GroupFooterShowMode { get; set; } = GroupFooterShowMode.VisibleIfExpanded;

        public bool ShowAutoFilterRow { get; set; }

        public bool ShowColumnHeaders { get; set; } = true;

        public bool ShowFooter { get; set; }

        public bool ShowGroupPanel { get; set; } = true;

        public bool ShowGroupedColumns { get; set; }

        public bool ShowIndicator { get; set; } = true;

        public bool ShowViewCaption { get; set; }

        public bool RowAutoHeight { get; set; }

        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }

        public bool ShowGroupExpandCollapseButtons { get; set; } = true;

        public DefaultBoolean ShowHorizontalLines { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean ShowPreviewRowLines { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean ShowVerticalLines { get; set; } = DefaultBoolean.Default;
    }
}
