// Stand-in for DevExpress.XtraTreeList.CustomDrawNodeCellEventArgs (DevExpress.XtraTreeList.v22.1): a node cell to draw, which a handler may draw itself or leave to the default drawing.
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

namespace DevExpress.XtraTreeList
{
    public class CustomDrawNodeCellEventArgs : EventArgs
    {
        private readonly Action _defaultDraw;

        public CustomDrawNodeCellEventArgs(GraphicsCache cache, Rectangle bounds, TreeListNode node, TreeListColumn column, Action defaultDraw)
        {
            Cache = cache;
            Bounds = bounds;
            Node = node;
            Column = column;
            _defaultDraw = defaultDraw;
        }

        public GraphicsCache Cache { get; }

        public Rectangle Bounds { get; }

        public TreeListNode Node { get; }

        public TreeListColumn Column { get; }

        public bool Handled { get; set; }

        /// <summary>The value of the cell drawn.</summary>
        public object CellData => Column == null ? null : Node?[Column];

        public Graphics Graphics => Cache.Graphics;

        /// <summary>Draws the cell as the tree list would, and marks it handled.</summary>
        public void DefaultDraw()
        {
            _defaultDraw?.Invoke();
            Handled = true;
        }
    }
}
