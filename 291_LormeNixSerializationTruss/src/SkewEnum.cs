/*
 * Three skew choices take implicit values 0 to 2, with None as the zero default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum SkewEnum
    {
        None,
        Left,
        Right
    }
}
