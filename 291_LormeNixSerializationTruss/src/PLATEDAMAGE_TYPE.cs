/*
 * Plate condition where only 0 means undamaged; the other states are 1 to 3.
 */
namespace LormeNix.Serialization.Truss
{
    public enum PLATEDAMAGE_TYPE
    {
        PLATE_NOT_DAMAGED = 0,// don't change the sequence
        PLATE_MISSING,
        PLATE_IMPROPERLYEMBEDDED,
        PLATE_DAMAGED
    }
}
