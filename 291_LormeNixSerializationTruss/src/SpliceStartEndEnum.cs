/*
 * Six start ends take values 0 to 5, with TOPEND as the zero default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum SpliceStartEndEnum
    {
        TOPEND = 0,
        BOTTOMEND,
        LEFTEND,
        RIGHTEND,
        HEELEND,
        NONHEELEND
    }
}
