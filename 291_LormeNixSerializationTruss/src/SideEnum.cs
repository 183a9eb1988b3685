/*
 * Side codes run 0 to 6 with S_UNK at zero, and S_MAX = 7 sits one past the last real side.
 */
namespace LormeNix.Serialization.Truss
{
    public enum SideEnum
    {
        S_UNK = 0,
        S_LEFT = 1,
        S_RIGHT = 2,
        S_TOP = 3,
        S_BOTTOM = 4,
        S_FRONT = 5,
        S_BACK = 6,
        S_MAX = 7
    }
}
