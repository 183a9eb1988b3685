/*
 * Byte-sized orientation choice: None 0, Flat 1, Edge 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum OrientationOptionsEnum : byte
    {
        None,
        Flat,
        Edge
    }
}
