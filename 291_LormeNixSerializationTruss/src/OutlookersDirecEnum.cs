/*
 * Outlooker placement direction, numbered 0 to 4, with OutsideIn as default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum OutlookersDirecEnum
    {
        OutsideIn,
        PeakOut,
        CenterOut,
        LeftToRight,
        RightToLeft
    }
}
