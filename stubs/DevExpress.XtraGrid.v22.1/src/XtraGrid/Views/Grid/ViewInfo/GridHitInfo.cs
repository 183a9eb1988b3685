// Stand-in for DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo (DevExpress.XtraGrid.v22.1): the column, row and part of a grid view at a point.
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

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridHitInfo
    {
        public GridColumn Column { get; set; }

        public Point HitPoint { get; set; }

        public GridHitTest HitTest { get; set; }

        public int RowHandle { get; set; } = GridControl.InvalidRowHandle;

        public bool InColumn => HitTest == GridHitTest.Column || HitTest == GridHitTest.ColumnEdge || HitTest == GridHitTest.ColumnButton || HitTest == GridHitTest.ColumnFilterButton;

        public bool InColumnPanel => InColumn || HitTest == GridHitTest.ColumnPanel;

        public bool InRowCell => HitTest == GridHitTest.RowCell;

        public bool InGroupRow => HitTest == GridHitTest.RowGroupButton || HitTest == GridHitTest.RowGroupCell || HitTest == GridHitTest.RowGroupCheckSelector;

        public bool InRow => InRowCell || InGroupRow || HitTest == GridHitTest.Row || HitTest == GridHitTest.RowIndicator || HitTest == GridHitTest.RowPreview || HitTest == GridHitTest.RowEdge;

        public bool InDataRow => InRow && !InGroupRow && RowHandle >= 0;

        public bool InFilterPanel => HitTest.ToString().StartsWith("FilterPanel", StringComparison.Ordinal);

        public bool InGroupPanel => HitTest == GridHitTest.GroupPanel || InGroupColumn;

        public bool InGroupColumn => HitTest == GridHitTest.GroupPanelColumn || HitTest == GridHitTest.GroupPanelColumnFilterButton;
    }
}
