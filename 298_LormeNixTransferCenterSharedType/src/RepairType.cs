/*
 * Kinds of repair, with Other as value 0 and therefore the default.
 */
namespace LormeNix.TransferCenter.SharedTypes
{
    public enum RepairType
    {
        Other,
        DamageInMember,
        Stub,
        DamagedPlateAtJoint,
        LoadingChange,
        HoleNotchInMember,
        TrussModifications
    }
}
