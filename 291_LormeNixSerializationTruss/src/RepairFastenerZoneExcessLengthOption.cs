/*
 * Handling of excess zone length; ShiftZone is 0 and FillZone is 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum RepairFastenerZoneExcessLengthOption
    {
        ShiftZone,
        AdjustFastenerSpacing,
        FillZone
    }
}
