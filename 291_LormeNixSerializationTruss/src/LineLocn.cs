/*
 * Line positions: CENTER is 0, UPPER 1, LOWER 2 and LIP 3.
 */
namespace LormeNix.Serialization.Truss
{
    public enum LineLocn
    {
        CENTER = 0, UPPER, LOWER, LIP
    }
}
