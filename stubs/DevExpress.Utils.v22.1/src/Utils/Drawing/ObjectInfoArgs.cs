// Stand-in for DevExpress.Utils.Drawing.ObjectInfoArgs (DevExpress.Utils.v22.1): what an element is drawn with: its bounds, state and cache.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils.Drawing
{
    public class ObjectInfoArgs
    {
        public ObjectInfoArgs()
        {
        }

        public ObjectInfoArgs(GraphicsCache cache)
        {
            Cache = cache;
        }

        public GraphicsCache Cache { get; set; }

        public Graphics Graphics => Cache?.Graphics;

        public Rectangle Bounds { get; set; }

        public ObjectState State { get; set; }

        public virtual void OffsetContent(int x, int y)
        {
            Bounds = new Rectangle(Bounds.X + x, Bounds.Y + y, Bounds.Width, Bounds.Height);
        }
    }
}
