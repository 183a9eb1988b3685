namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// Whether a primitive shows when a buffer is drawn or written out (the views' checks, part
    /// 204's wall elevation metafile leaves its tables out).
    /// </summary>
    public delegate bool CheckVisibilityDelegate(Primitive prim, CheckVisibilityArgs args);

    /// <summary>
    /// What a visibility check is handed beside the primitive; the default carries nothing more.
    /// </summary>
    public class CheckVisibilityArgs
    {
        public static readonly CheckVisibilityArgs Default = new CheckVisibilityArgs();

        /// <summary>
        /// What the check leaves aside (part 020's views hand it on to their visibility checker).
        /// </summary>
        public DrawingInfo.VisibilityModifiers VisibilityModifier { get; set; }

        /// <summary>
        /// The part of the world the drawing shows (part 020's plan view leaves groups wholly
        /// outside it undrawn); empty when not known.
        /// </summary>
        public System.Drawing.RectangleF VisibleBounds { get; set; }
    }
}
