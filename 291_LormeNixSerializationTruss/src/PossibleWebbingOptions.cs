/*
 * Webbing choice where None is last at 2, not 0.
 */
namespace LormeNix.Serialization.Truss
{
    public enum PossibleWebbingOptions
    {
        IncludeWeb,

        IncludeVertical,

        None,
    }
}
