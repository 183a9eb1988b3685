// Stand-in for DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventArgs (DevExpress.XtraGrid.v22.1): a row element to draw, which a handler may draw itself.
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

namespace DevExpress.XtraGrid.Views.Base
{
    public class RowObjectCustomDrawEventArgs : EventArgs
    {
        public RowObjectCustomDrawEventArgs(GraphicsCache cache, int rowHandle, ObjectPainter painter, ObjectInfoArgs info, AppearanceObject appearance)
        {
            Cache = cache;
            RowHandle = rowHandle;
            Painter = painter;
            Info = info;
            Appearance = appearance;
        }

        public GraphicsCache Cache { get; }

        public Graphics Graphics => Cache?.Graphics;

        public int RowHandle { get; }

        public ObjectPainter Painter { get; }

        public ObjectInfoArgs Info { get; }

        public AppearanceObject Appearance { get; }

        public Rectangle Bounds => Info?.Bounds ?? Rectangle.Empty;

        public bool Handled { get; set; }
    }
}
