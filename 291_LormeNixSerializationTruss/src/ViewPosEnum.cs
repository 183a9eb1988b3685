/*
 * Five view positions take values 0 to 4, with VIEW_BOTH_POS as the zero default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum ViewPosEnum
    {
        VIEW_BOTH_POS = 0,
        VIEW_FRONT_POS,
        VIEW_BACK_POS,
        VIEW_TOP_POS,
        VIEW_NO_TRUSS_TO_WALL
    }
}
