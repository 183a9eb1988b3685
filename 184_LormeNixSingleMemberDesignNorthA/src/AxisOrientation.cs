/*
 * Section axis along which design values apply, with Undefined as the first member.
 */
namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    internal enum AxisOrientation
    {
        Undefined,
        AlongMaterialDepth,
        AlongMaterialSinglePlyWidth,
    }
}
