/*
 * Collar tie choice; Yes is 0, so it is the default value.
 */
namespace LormeNix.Serialization.Truss
{
    public enum MechZoneCollarTieOption
    {
        Yes,
        No,
        BestFit
    }
}
