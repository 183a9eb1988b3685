/*
 * Repair line definitions numbered 0 to 3 from POINT_ALIGN.
 */
namespace LormeNix.Serialization.Truss
{
    public enum RepairLineType
    {
        POINT_ALIGN = 0,
        POINT_SLOPE,
        POINT_ANGLE,
        POINT_TO_POINT
    }
}
