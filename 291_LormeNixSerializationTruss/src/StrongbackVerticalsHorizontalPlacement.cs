/*
 * Two horizontal placements, with LeftSide as the zero default and RightSide as 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum StrongbackVerticalsHorizontalPlacement
    {
        LeftSide = 0,
        RightSide
    }
}
