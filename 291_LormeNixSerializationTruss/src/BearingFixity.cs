/*
 * Bearing fixity: Unknown is -1, so HorizontalRoller becomes 0 and VerticalRoller 3.
 */
namespace LormeNix.Serialization.Truss
{
    public enum BearingFixity
    {
        Unknown = -1,
        HorizontalRoller,
        Pinned,
        Rigid,
        VerticalRoller,
    }
}
