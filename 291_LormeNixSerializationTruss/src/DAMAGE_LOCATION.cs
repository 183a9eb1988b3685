/*
 * Where damage sits on a member: none, single faces, or listed face pairs and all four. The values
 * are sequential, not bits.
 */
namespace LormeNix.Serialization.Truss
{
    public enum DAMAGE_LOCATION
    {
        DAMAGE_NONE,
        DAMAGE_FRONT,
        DAMAGE_BACK,
        DAMAGE_FRONT_BACK,
        DAMAGE_TOP,
        DAMAGE_BOTTOM,
        DAMAGE_TOP_BOTTOM,
        DAMAGE_FRONT_BACK_TOP_BOTTOM,
    }
}
