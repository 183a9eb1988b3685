/*
 * Source of bearing material: user-defined (0) or lumber (1).
 */
namespace LormeNix.Serialization.Truss
{
    public enum BearingMaterialType
    {
        UserDefined,
        Lumber
    }
}
