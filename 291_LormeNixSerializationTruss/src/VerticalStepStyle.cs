/*
 * Two step styles take implicit values, with Structural as the zero default and Filler as 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum VerticalStepStyle
    {
        Structural,
        Filler
    }
}
