/*
 * Reference point an attic measurement is taken to: left edge, center or right edge.
 */
namespace LormeNix.Serialization.Truss
{
    public enum AtticMeasureToEnum
    {
        LeftEdge,
        Center,
        RightEdge
    }
}
