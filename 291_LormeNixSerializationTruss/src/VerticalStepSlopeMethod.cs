/*
 * Two step slope methods take implicit values, with Pitch at zero and Run at 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum VerticalStepSlopeMethod
    {
        Pitch,
        Run
    }
}
