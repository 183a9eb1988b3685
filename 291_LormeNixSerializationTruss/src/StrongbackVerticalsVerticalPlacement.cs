/*
 * Two vertical placements, with FromTop as the zero default and FromBottom as 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum StrongbackVerticalsVerticalPlacement
    {
        FromTop = 0,
        FromBottom
    }
}
