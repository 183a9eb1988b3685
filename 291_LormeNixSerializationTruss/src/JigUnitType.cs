/*
 * Jig unit kinds, with CLICKS as 0 and FINS as 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum JigUnitType
    {
        CLICKS = 0, FINS = 1
    }
}
