/*
 * Signed medial justification: BELOW -1, CENTER 0 and the default, ABOVE 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum RepairMedialJustification
    {
        BELOW = -1,
        CENTER = 0,
        ABOVE = 1
    }
}
