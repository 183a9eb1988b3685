/*
 * Gusset upgrade options with values 1, 2 and 3, the same numbers as the repair enum.
 */
namespace LormeNix.Serialization.Truss
{
    public enum GussetUpgrade
    {
        CheckGrainDirection = 0x1,
        IncrementMaterial = 0x2,
        DoubleLayer = 0x3
    }
}
