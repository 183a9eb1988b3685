/*
 * Gusset repair options with values 1, 2 and 3; no member is 0.
 */
namespace LormeNix.Serialization.Truss
{
    public enum GussetRepairEnum
    {
        CheckGrainDirection = 0x1,
        IncrementMaterial = 0x2,
        DoubleLayer = 0x3
    }
}
