/*
 * Line construction kinds. NOTHING is -1, so ORIGIN_LINE is 0 and PT_PT_SQUARE is 15, which leaves
 * MAX_LINE_TYPE at 16, the count of real kinds.
 */
namespace LormeNix.Serialization.Truss
{
    public enum LineType
    {
        NOTHING = -1, ORIGIN_LINE, ABOVE, POINT_SLOPE, POINT_POINT, PERPEN, DIVISION, VERTICAL, HORIZONTAL,
        SCISSORS_POST, SQUARE_CUT, PT_PT_PERP, STUD, SQUARE_CUT_FIXED_LENGTH, SQUARE_CUT_FIT_POLYGON,
        SQUARE_CUT_PERPENDICULAR, PT_PT_SQUARE, MAX_LINE_TYPE
    }
}
