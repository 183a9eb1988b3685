/*
 * Bevel end to measure from, explicitly 0 or 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum OffsetReference
    {
        BevelStart = 0,
        BevelEnd = 1
    }
}
