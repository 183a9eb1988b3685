/*
 * Yes is 0, so a field left at its default reads Yes; No is 1 and AsNeeded is 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum YesNoAsNeededValue
    {
        Yes = 0,
        No,
        AsNeeded
    }
}
