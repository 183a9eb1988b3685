using System.Drawing;

namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// How a filled outline's inside is drawn: not hatched, outlined only, solid, or hatched with
    /// lines of one direction or crossed (written from part 186's report renderer and truss
    /// display).
    /// </summary>
    public enum PolyLineHatchingStyle
    {
        None,
        OutlineOnly,
        SolidHatch,
        HorizontalHatch,
        VerticalHatch,
        DownwardHatch,
        UpwardHatch,
        XHatch,
        DIAGONAL
    }

    public partial class PolyLine
    {
        /// <summary>
        /// An outline drawn with a hatching; any hatching but None turns its fill on, so that a
        /// renderer draws the hatching (outline only included, which it strokes without a fill).
        /// </summary>
        public PolyLine(Mask mask, PointF[] points, bool closed, PolyLineHatchingStyle hatching) : this(mask, points, closed)
        {
            Hatching = hatching;
            Fill = hatching != PolyLineHatchingStyle.None;
        }

        /// <summary>
        /// How the filled outline's inside is drawn; None unless given.
        /// </summary>
        public PolyLineHatchingStyle Hatching { get; set; }
    }
}
