/*
 * Two end zones and then Interior take implicit values 0 to 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum TrussZone
    {
        LeftEndZone = 0,
        RightEndZone,
        Interior
    }
}
