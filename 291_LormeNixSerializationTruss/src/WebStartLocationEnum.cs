/*
 * Values are spaced in tens, with 21 and 22 placed between Bottom at 20 and Bearing at 30.
 */
namespace LormeNix.Serialization.Truss
{
    public enum WebStartLocationEnum
    {
        Top = 10,
        Bottom = 20,
        LeftTopRightBottom = 21,
        LeftBottomRightTop = 22,
        Bearing = 30
    }
}
