/*
 * Lists where a framing item sits, such as floor, wall frame, roof or beams, or none or not set.
 */
namespace LormeNix.Integration.FramingModel
{
    public enum FrameLocation
    {
        Default = 0,
        Floor = 1,
        Frame = 2,
        Roof = 3,
        Other = 4,
        /// <summary>
        /// The unnumbered members count on from Other = 4, so BeamsFloor is 5 and None is 10, and
        /// NotSet = 11 follows on with no gap.
        /// </summary>
        BeamsFloor,
        BeamsFrame,
        BeamsOther,
        BeamsRoof,
        NONE,
        None,
        // Part 185: a location not yet set.
        NotSet = 11
    }
}
