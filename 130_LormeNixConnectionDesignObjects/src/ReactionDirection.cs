/*
 * Reaction directions as axis pairs; None is 0, then 1 to 3.
 */
namespace LormeNix.ConnectionDesign.Objects
{
    public enum ReactionDirection
    {
        None = 0,
        UpDown,
        LeftRight,
        FrontBack,
    }
}
