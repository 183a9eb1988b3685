/*
 * Repair state: Inactive 0, Designed 1, Failed 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum RepairStatus
    {
        Inactive,

        Designed,

        Failed
    }
}
