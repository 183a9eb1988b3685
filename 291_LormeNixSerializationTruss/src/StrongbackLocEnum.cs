/*
 * Eleven placement modes take values 0 to 10 in declaration order, with STBK_NONE at zero and
 * STBK_AT_CHASE_VERT_IN last at 10, apart from the other chase entries.
 */
namespace LormeNix.Serialization.Truss
{
    public enum StrongbackLocEnum
    {
        STBK_NONE = 0,
        STBK_INSIDE_OUT,
        STBK_OUTSIDE_IN,
        STBK_FROM_LEFT,
        STBK_FROM_RIGHT,
        STBK_EVEN,
        STBK_AT_CHASE_CENTER,
        STBK_AT_CHASE_VERT,
        STBK_AT_CENTER_SPAN,
        STBK_AT_USER_LOCATIONS,
        STBK_AT_CHASE_VERT_IN
    }
}
