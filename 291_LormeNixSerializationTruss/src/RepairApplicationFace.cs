/*
 * Repair face: BOTH is explicitly 0, FRONT 1, BACK 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum RepairApplicationFace
    {
        BOTH = 0,
        FRONT,
        BACK
    }
}
