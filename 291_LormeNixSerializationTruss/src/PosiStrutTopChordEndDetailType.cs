/*
 * Byte-sized end detail; NoVertical is 0 and the default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum PosiStrutTopChordEndDetailType : byte
    {
        NoVertical,
        WithVertical,
        PelmetEnd
    }
}
