namespace Daldaren.Shared.DrawingPrimitives
{
    public abstract partial class Primitive
    {
        /// <summary>
        /// The brush that fills the primitive: the fill color its fill mask is drawn with.
        /// </summary>
        public Daldaren.Shared.GraphicsCache.CachedBrush GetPrimaryBrush(Mask fillMask, DrawingInfo drawInfo)
        {
            return new Daldaren.Shared.GraphicsCache.CachedBrush(drawInfo.Cache.GetBrush(RuntimeDrawingDataManager.GetMaskFillColor(fillMask)));
        }
    }

    public partial class DrawingInfo
    {
        /// <summary>
        /// Drawing info with no graphics (for a writer of primitives to a file): its own pens, all
        /// switches shown.
        /// </summary>
        public DrawingInfo() : this(null, new GraphicsCache(), false, Mask.MinusOne)
        {
        }

        /// <summary>
        /// The size of a device pixel in world units.
        /// </summary>
        public float PixelSize { get; set; }
    }

    public partial class TextString
    {
        /// <summary>
        /// The text's own color, used where it does not take its color mask's (UseMaskColor).
        /// </summary>
        public System.Drawing.Color Color { get; set; }

        public bool UseMaskColor { get; set; } = true;

        /// <summary>The text's font name (part 204's wall labels set it so).</summary>
        public string FontFamily
        {
            get { return FontName; }
            set { FontName = value; }
        }
    }
}
