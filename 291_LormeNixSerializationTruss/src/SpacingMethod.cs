/*
 * Eight spacing orders take values 0 to 7 from their declaration order; only LeftToRight is
 * explicit, so inserting a member shifts every later value.
 */
namespace LormeNix.Serialization.Truss
{
    public enum SpacingMethod
    {
        LeftToRight = 0,
        RightToLeft,
        CenterOut,
        OutsideIn,
        PeakOut,
        LouverOut,
        PeakToPeak,
        SpecifiedStartLocation
    }
}
