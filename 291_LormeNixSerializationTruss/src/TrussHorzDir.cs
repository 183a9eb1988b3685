/*
 * None is -1, so Front takes zero and is the default, and Back is 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum TrussHorzDir
    {
        None = -1,
        Front = 0,
        Back
    }
}
