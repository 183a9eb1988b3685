/*
 * Fixing mount position: None is 0 and the default, then Face is 1 and Top is 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum FixingMount
    {
        None = 0,
        Face,
        Top
    }
}
