using System.Drawing;

// Text drawn in a given font and colour through an appearance (part 020's model data grids draw a
// group row's value so; written from that caller, no part declares it).
namespace LormeNix.DevEx.Structure
{
    public static class LormeNixDevExAppearanceDrawing
    {
        /// <summary>
        /// Draws the text in the bounds in the font and colour given (not the appearance's own),
        /// laid out by the format.
        /// </summary>
        public static void DrawString(this LormeNixDevExAppearanceObject appearance, LormeNixDevExGraphicsCache cache, string text, Rectangle bounds, Font font, Color foreColor, StringFormat format)
        {
            DevExpress.Utils.Drawing.GraphicsCache graphicsCache = cache.WrappedGraphicsCache;
            graphicsCache.Graphics.DrawString(text ?? string.Empty, font, graphicsCache.GetSolidBrush(foreColor), bounds, format);
        }
    }
}
