/*
 * Load directions: Vertical is 0 and the default, then Horizontal through OutOfPlane are 1 to 4.
 */
namespace LormeNix.Serialization.Truss
{
    public enum LoadApplicationDirection
    {
        Vertical = 0,
        Horizontal,
        Normal,
        Tractor,
        OutOfPlane,
    }
}
