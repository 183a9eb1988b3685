/*
 * Where a support sits: at an end or intermediate.
 */
namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    internal enum SupportLocation
    {
        End,
        Intermediate,
    }
}
