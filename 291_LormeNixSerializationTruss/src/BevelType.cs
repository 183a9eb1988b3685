/*
 * Bevel kinds, from NO_BEVEL at 0 to MULTI_BEVEL at 4.
 */
namespace LormeNix.Serialization.Truss
{
    public enum BevelType
    {
        NO_BEVEL = 0,
        SINGLE_BEVEL,
        DOUBLE_BEVEL,
        IGNORE_BEVEL,
        MULTI_BEVEL
    }
}
