/*
 * Hinge plate layouts: Symmetric is 0 and the default, Offset is 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum HingePlatedType
    {
        Symmetric = 0,
        Offset
    }
}
