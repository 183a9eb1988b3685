/*
 * Five snap directions take implicit values 0 to 4, and Up, not Auto, is the zero default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum SnapDirection
    {
        Up,
        Down,
        Left,
        Right,
        Auto
    }
}
