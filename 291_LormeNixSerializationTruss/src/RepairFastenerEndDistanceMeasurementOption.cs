/*
 * Member that end distance is measured from; MainMember, at 0, is the default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum RepairFastenerEndDistanceMeasurementOption
    {
        MainMember,
        SideMember
    }
}
