/*
 * Stud spacing orders: TopDown is 0, BottomUp 1 and MiddleOut 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum HorizontalStudSpacingMethod
    {
        TopDown,
        BottomUp,
        MiddleOut
    }
}
