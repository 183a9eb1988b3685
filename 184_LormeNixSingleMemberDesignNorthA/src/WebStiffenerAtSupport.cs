/*
 * Whether a web stiffener is present at a support.
 */
namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    internal enum WebStiffenerAtSupport
    {
        Without,
        With
    }
}
