/*
 * Web patterns: Manual is -1, Reset is 0, then Warren 1 through Howe 4.
 */
namespace LormeNix.Serialization.Truss
{
    public enum FloorWebPattern
    {
        Manual = -1,
        Reset = 0,
        Warren,
        Kweb,
        Posi,
        Howe
    }
}
