// Stand-in for DevExpress.Utils.Drawing.ObjectPainter (DevExpress.Utils.v22.1): draws an element from its info: background in its appearance, then its text.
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
    public class ObjectPainter
    {
        public virtual void DrawObject(ObjectInfoArgs e)
        {
            if (e?.Cache == null)
                return;
            if (e is StyleObjectInfoArgs styled)
                styled.Appearance.DrawBackground(e.Cache, e.Bounds);
            if (e.State.HasFlag(ObjectState.Hot) || e.State.HasFlag(ObjectState.Pressed))
                e.Cache.DrawRectangle(e.Cache.GetPen(SystemColors.Highlight), new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1));
        }

        /// <summary>Draws an element with a painter, on the given cache.</summary>
        public static void DrawObject(GraphicsCache cache, ObjectPainter painter, ObjectInfoArgs e)
        {
            GraphicsCache previous = e.Cache;
            e.Cache = cache;
            try
            {
                painter.DrawObject(e);
            }
            finally
            {
                e.Cache = previous;
            }
        }
    }
}
