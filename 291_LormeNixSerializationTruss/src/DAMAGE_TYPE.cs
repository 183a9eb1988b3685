/*
 * Damage kinds: break, section, hole, notch or plate, values 0 to 4.
 */
namespace LormeNix.Serialization.Truss
{
    public enum DAMAGE_TYPE
    {
        DAMAGE_BREAK,
        DAMAGE_SECTION,
        DAMAGE_HOLE,
        DAMAGE_NOTCH,
        DAMAGE_PLATE,
    }
}
