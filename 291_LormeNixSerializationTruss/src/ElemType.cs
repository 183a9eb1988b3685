/*
 * Element kinds with explicit values 0 to 5, from truss link through overhang.
 */
namespace LormeNix.Serialization.Truss
{
    public enum ElemType
    {
        ET_TRUSS_LINK = 0,
        ET_BEAM = 1,
        ET_BEAM_WITH_ELAST_CONN = 2,
        ET_ROT_SPRING = 3,
        ET_LIN_SPRING = 4,
        ET_OVERHANG = 5,
    }
}
