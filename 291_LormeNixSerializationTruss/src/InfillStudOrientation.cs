/*
 * Infill stud orientation: Vertical is 0, Horizontal 1, and Both is its own value, 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum InfillStudOrientation
    {
        Vertical,
        Horizontal,
        Both
    }
}
