/*
 * Four choices take values 0 to 3; IfRequired at 1 puts Always at 2 and Never at 3, one higher
 * than in UseAPlates.
 */
namespace LormeNix.Serialization.Truss
{
    public enum UseTPlates
    {
        AsInInventory = 0,
        IfRequired,
        Always,
        Never
    }
}
