/*
 * Overhang end cuts numbered 0 to 3, with Plumb as the default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum OverhangTypes
    {
        Plumb,
        Square,
        Level,
        Return
    }
}
