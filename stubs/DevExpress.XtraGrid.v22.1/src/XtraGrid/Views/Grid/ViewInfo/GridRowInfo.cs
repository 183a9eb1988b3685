// Stand-in for DevExpress.XtraGrid.Views.Grid.ViewInfo.GridRowInfo (DevExpress.XtraGrid.v22.1): a row of a grid view as it is drawn.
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
    public class GridRowInfo : StyleObjectInfoArgs
    {
        public int RowHandle { get; set; }

        public GridRowCellState RowState { get; set; }

        public Rectangle DataBounds { get; set; }

        public int Indent { get; set; }

        public new Graphics Graphics
        {
            get => _graphics ?? base.Graphics;
            set => _graphics = value;
        }

        private Graphics _graphics;

        public bool IsGroupRow { get; protected set; }

        public XPaint Paint => XPaint.Graphics;
    }
}
