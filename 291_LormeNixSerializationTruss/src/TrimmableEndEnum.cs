/*
 * Values run 0 to 3, and BothEnds (3) equals LeftEndOnly | RightEndOnly numerically.
 */
namespace LormeNix.Serialization.Truss
{
    public enum TrimmableEndEnum
    {
        None = 0,
        LeftEndOnly,
        RightEndOnly,
        BothEnds
    }
}
