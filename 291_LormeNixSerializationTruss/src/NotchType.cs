/*
 * Notch cuts in declaration order, None being 0 and Squarecut 4.
 */
namespace LormeNix.Serialization.Truss
{
    public enum NotchType
    {
        None,
        Birdsmouth,
        Tapercut,
        Butterflycut,
        Squarecut
    }
}
