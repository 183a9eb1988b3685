/*
 * Outlooker lay: OnFlat is 0 and the default, OnEdge is 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum OutlookersOrientationEnum
    {
        OnFlat,
        OnEdge
    }
}
