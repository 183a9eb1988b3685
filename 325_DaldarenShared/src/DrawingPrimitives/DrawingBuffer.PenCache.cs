namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class DrawingBuffer
    {
        /// <summary>
        /// Drops the pens and brushes made for the buffer's primitives, so that they are made anew
        /// from the current colours (part 020 after the colour settings change).
        /// </summary>
        public void FlushAllPenBrushCache()
        {
            Primitives.FlushAllPenBrushCache();
        }
    }
}
