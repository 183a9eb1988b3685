/*
 * Interior peak styles: Plumb is 0 and the default, PlumbAndLevel is 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum InteriorPeakStyle
    {
        Plumb = 0,
        PlumbAndLevel
    }
}
