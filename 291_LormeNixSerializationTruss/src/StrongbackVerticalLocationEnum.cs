/*
 * Four placements take values 0 to 3, with the left pair first and then the right pair.
 */
namespace LormeNix.Serialization.Truss
{
    public enum StrongbackVerticalLocationEnum
    {
        LeftAndOutside = 0,
        LeftAndInside,
        RightAndOutside,
        RightAndInside
    }
}
