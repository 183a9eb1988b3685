/*
 * Wraps a DevExpress XPaint supplied by the caller for rectangle filling. Static helpers draw
 * highlighted text through the library's shared XPaint.Graphics painter. The instance method uses
 * the wrapped painter. The static methods never touch it and only unwrap the cache and appearance
 * wrappers before forwarding every other argument unchanged.
 */
using DevExpress.Utils.Paint;

namespace LormeNix.DevEx.Structure
{
  public class LormeNixDevExXPaint
  {
    private XPaint _wrappedXPaint;
    internal XPaint WrappedXPaint
    {
      get { return _wrappedXPaint; }
    }

    public LormeNixDevExXPaint(XPaint paint)
    {
      _wrappedXPaint = paint;
    }

    public void FillRectangle(System.Drawing.Graphics g, System.Drawing.Brush brush, System.Drawing.Rectangle r)
    {
      _wrappedXPaint.FillRectangle(g, brush, r);
    }

    /// <summary>
    /// Draws text with matchedText highlighted using the given colors; invert and
    /// containsStartIndex are passed straight through to DevExpress.
    /// </summary>
    public static void DrawMultiColorString(LormeNixDevExGraphicsCache cache, System.Drawing.Rectangle bounds, 
                                            string text, string matchedText, LormeNixDevExAppearanceObject appearance, 
                                            System.Drawing.Color highlightText, System.Drawing.Color highlight, 
                                            bool invert, int containsStartIndex)
    {
      XPaint.Graphics.DrawMultiColorString(cache.WrappedGraphicsCache, bounds, text, matchedText, appearance.WrappedAppearanceObject,
                                           highlightText, highlight, invert, containsStartIndex);
    }

    /// <summary>
    /// Same as the overload above, but accepts the extended appearance wrapper and unwraps its
    /// AppearanceObjectEx.
    /// </summary>
    public static void DrawMultiColorString(LormeNixDevExGraphicsCache cache, System.Drawing.Rectangle bounds,
                                            string text, string matchedText, LormeNixDevExAppearanceObjectEx appearance,
                                            System.Drawing.Color highlightText, System.Drawing.Color highlight,
                                            bool invert, int containsStartIndex)
    {
      XPaint.Graphics.DrawMultiColorString(cache.WrappedGraphicsCache, bounds, text, matchedText, appearance.WrappedAppearanceObjectEx,
                                           highlightText, highlight, invert, containsStartIndex);
    }
  }
}
