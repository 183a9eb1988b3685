/*
 * Which member ends a design method applies to: none, left, right or both.
 */
namespace LormeNix.Serialization.Truss
{
    public enum AnalyticalDesignMethodEndChoice
    {
        None,
        LeftEnd,
        RightEnd,
        BothEnds
    }
}
