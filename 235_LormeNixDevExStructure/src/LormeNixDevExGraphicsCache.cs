using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using DevExpress.Utils.Drawing;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Provides a LormeNixDevEx wrapper around a Devexpress GraphicsCache
    /// </summary>
    public class LormeNixDevExGraphicsCache
    {
        DevExpress.Utils.Drawing.GraphicsCache _wrappedGraphicsCache;

        /// <summary>
        /// Accesses the wrapped DevExpress.Utils.Drawing.GraphicsCache
        /// </summary>
        internal DevExpress.Utils.Drawing.GraphicsCache WrappedGraphicsCache
        {
            get { return _wrappedGraphicsCache; }
        }

        /// <summary>
        /// Constructor: creates a new LormeNixDevExGraphicsCache based upon a devXpress  GraphicsCache.
        /// </summary>
        /// <param name="cache"></param>
        public LormeNixDevExGraphicsCache(DevExpress.Utils.Drawing.GraphicsCache cache)
        {
            _wrappedGraphicsCache = cache;
        }

        /// <summary>
        /// Returns a gradient brush from the cache
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="startColor"></param>
        /// <param name="endColor"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public Brush GetGradientBrush(Rectangle rect, Color startColor, Color endColor, LinearGradientMode mode)
        {
            // Brushes come from the wrapped cache; this wrapper does not dispose them.
            return _wrappedGraphicsCache.GetGradientBrush(rect, startColor, endColor, mode);
        }

        /// <summary>
        /// Allows the LormeNix platform to retrieve a font from a the cache that has been adjusted for the
        /// external parameters passed.
        /// </summary>
        /// <param name="font"></param>
        /// <param name="fontStyle"></param>
        /// <returns></returns>
        public Font GetFont(Font font, FontStyle fontStyle)
        {
            // The font comes from the cache with the given style applied; the caller does not own
            // or dispose it.
            return _wrappedGraphicsCache.GetFont(font, fontStyle);
        }

        /// <summary>
        /// allows LormeNix to draw a rectangle using the given cache.
        /// </summary>
        /// <param name="pen"></param>
        /// <param name="r"></param>
        public void DrawRectangle(Pen pen, Rectangle r)
        {
            _wrappedGraphicsCache.DrawRectangle(pen, r);
        }
    }
}
