/*
 * Slope directions take implicit values: None is 0, Down is 1 and Up is 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum SlopeEnum
    {
        None,
        Down,
        Up
    }
}
