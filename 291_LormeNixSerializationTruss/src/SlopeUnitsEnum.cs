/*
 * Slope units take implicit values, with Degrees as the zero default and Pitch as 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum SlopeUnitsEnum
    {
        Degrees,
        Pitch
    }
}
