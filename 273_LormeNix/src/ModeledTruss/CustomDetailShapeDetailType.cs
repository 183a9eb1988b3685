/*
 * Three shape detail placements, under, over or interior to the frame, numbered 0 to 2.
 */
namespace LormeNix.ModeledTruss
{
    public enum CustomDetailShapeDetailType
    {
        UnderFrame,
        OverFrame,
        InteriorFrame
    }
}
