/*
 * Byte-sized end detail, with NoRibbon at 0 as the default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum PosiStrutRoofBottomChordEndDetailTypes : byte
    {
        NoRibbon,
        Ribbon,
        FireCut,
        BoxGutterParapet
    }
}
