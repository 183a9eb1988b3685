/*
 * Choices for AC unit size: none, three preset sizes, or user-defined.
 */
namespace LormeNix.Serialization.Truss
{
    public enum ACUnitSize
    {
        None,
        Unit120lb5ft,
        Unit150lb5ft,
        Unit200lb5ft,
        UserDefined
    }
}
