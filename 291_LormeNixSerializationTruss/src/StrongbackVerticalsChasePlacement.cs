/*
 * Two chase placements, with InsideChase as the zero default and OutsideChase as 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum StrongbackVerticalsChasePlacement
    {
        InsideChase = 0,
        OutsideChase
    }
}
