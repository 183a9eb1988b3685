/*
 * Overframe style: None is 0, California 1, Stepdown 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum OverframeType
    {
        None,

        California,

        Stepdown
    }
}
