/*
 * Three length classes for a support: short, medium and long.
 */
namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    internal enum SupportLengthClassification
    {
        Short,
        Medium,
        Long
    }
}
