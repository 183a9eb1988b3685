/*
 * Plating choice for non-structural members; PlateStructual, at 0, is the default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum NonStructMemberOptions
    {
        PlateStructual,
        NoPlate,
        PlateSeperately
    }
}
