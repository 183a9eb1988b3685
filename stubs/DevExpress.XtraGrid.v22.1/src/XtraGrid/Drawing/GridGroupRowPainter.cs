// Stand-in for DevExpress.XtraGrid.Drawing.GridGroupRowPainter (DevExpress.XtraGrid.v22.1): draws a group row: background, expand button and the group text.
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

namespace DevExpress.XtraGrid.Drawing
{
    public class GridGroupRowPainter : ObjectPainter
    {
        public GridGroupRowPainter(DevExpress.XtraGrid.Views.Grid.Drawing.GridElementsPainter elementsPainter)
        {
            ElementsPainter = elementsPainter;
        }

        public DevExpress.XtraGrid.Views.Grid.Drawing.GridElementsPainter ElementsPainter { get; }

        public override void DrawObject(ObjectInfoArgs e)
        {
            base.DrawObject(e);
            if (e is GridGroupRowInfo row && row.Cache != null)
            {
                if (!row.ButtonBounds.IsEmpty)
                {
                    row.Cache.DrawRectangle(row.Cache.GetPen(SystemColors.ControlDark), row.ButtonBounds);
                    row.Appearance.DrawString(row.Cache, row.GroupExpanded ? "-" : "+", row.ButtonBounds, row.Appearance.TextOptions.GetStringFormat());
                }
                row.Appearance.DrawString(row.Cache, row.GroupText, row.DataBounds.IsEmpty ? row.Bounds : row.DataBounds, row.Appearance.TextOptions.GetStringFormat());
            }
        }
    }
}
