/*
 * Repair sizing: AUTO is explicitly 0 and the default, MANUAL is 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum RepairSize
    {
        AUTO = 0,
        MANUAL
    }
}
