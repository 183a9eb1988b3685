/*
 * Positions are set explicitly from 0 to 7, and Last at 7 is one more than Dummy.
 */
namespace LormeNix.Serialization.Truss
{
    public enum TrussPosition
    {
        None = 0,
        Butt = 1,
        Top = 2,
        Bottom = 3,
        Cross = 4,
        Side = 5,
        Dummy = 6,
        Last = 7
    }
}
