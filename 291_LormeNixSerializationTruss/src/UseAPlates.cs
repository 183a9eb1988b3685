/*
 * Three choices take values 0 to 2; Always is 1 here but 2 in UseTPlates.
 */
namespace LormeNix.Serialization.Truss
{
    public enum UseAPlates
    {
        AsInInventory = 0,
        Always,
        Never
    }
}
