/*
 * Bearing position with explicit values: Center 0, Left 1, Right 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum BearingLocation
    {
        Center = 0,
        Left = 1,
        Right = 2
    }
}
