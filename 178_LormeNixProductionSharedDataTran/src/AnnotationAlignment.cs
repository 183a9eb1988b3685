/*
 * Names nine anchor positions in three rows of three, numbered 0 to 8.
 */
namespace LormeNix.ProductionShared.DataTransferObjects
{
    public enum AnnotationAlignment
    {
        TopLeft, TopCenter, TopRight,
        MiddleLeft, MiddleCenter, MiddleRight,
        BottomLeft, BottomCenter, BottomRight,
    }
}
