/*
 * Holds image primitives in insertion order, draws them in that order so later ones land on top,
 * and unions their bounds.
 */
using System.Collections;
using System.Drawing;

namespace LormeNix.DisplayProperties
{
    public class ImagePrimitiveCollection : CollectionBase, IDrawingPrimitive
    {
        public int Add(ImagePrimitive ip)
        {
            // Returns the index the primitive was stored at.
            return List.Add(ip);
        }

        public void Draw(System.Drawing.Graphics grfx)
        {
            foreach (ImagePrimitive ip in this)
                ip.Draw(grfx);
        }

        public RectangleF GetPrimitiveBounds()
        {
            // The edges start inverted so the first primitive sets every edge; with no primitives
            // the result stays inverted, with its right edge below its left.
            float left = float.MaxValue;
            float right = float.MinValue;
            float top = float.MaxValue;
            float bottom = float.MinValue;

            foreach (ImagePrimitive ip in this)
            {
                RectangleF bounds = ip.Bounds;
                if (bounds.Left < left)
                    left = bounds.Left;
                if (bounds.Right > right)
                    right = bounds.Right;
                if (bounds.Top < top)
                    top = bounds.Top;
                if (bounds.Bottom > bottom)
                    bottom = bounds.Bottom;
            }

            return RectangleF.FromLTRB(left, top, right, bottom);
        }
    }
}
