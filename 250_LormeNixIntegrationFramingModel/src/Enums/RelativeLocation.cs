/*
 * Names three positions one item can take relative to another: above, below or to the side.
 */
namespace LormeNix.Integration.FramingModel.Enums
{
    public enum RelativeLocation
    {
        Above,
        Below,
        Side
    }
}
