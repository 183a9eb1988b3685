/*
 * Signed lateral justification: LEFT -1, CENTER 0 and the default, RIGHT 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum RepairLateralJustification
    {
        LEFT = -1,
        CENTER = 0,
        RIGHT = 1
    }
}
