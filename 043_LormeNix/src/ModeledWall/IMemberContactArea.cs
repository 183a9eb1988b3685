using LormeNix.Geometry;

namespace LormeNix.ModeledWall
{
    /// <summary>
    /// IMemberContactArea uniquely represents the contact between two members in a wall
    /// </summary>
    public interface IMemberContactArea
    {
        /// <summary>
        /// The first member found to be in contact with Member2
        /// </summary>
        IModeledWallMember Member1 { get; }

        /// <summary>
        /// The second member found to be in contact with Member1
        /// </summary>
        IModeledWallMember Member2 { get; }

        /// <summary>
        /// The relative position of Member1 to Member2
        /// </summary>
        RelativePosition Member1RelativePosition { get; }

        /// <summary>
        /// The relative position to Member1
        /// </summary>
        RelativePosition Member2RelativePosition { get; }

        /// <summary>
        /// The relative position of Member1 to Member2 based on notch depth
        /// </summary>
        RelativePosition Member1RelativePositionNotch { get; }

        /// <summary>
        /// The relative position to Member1 based on notch depth
        /// </summary>
        RelativePosition Member2RelativePositionNotch { get; }

        /// <summary>
        /// A line segment that represents the contact area of Member1 to Member2
        /// </summary>
        LineSeg2D ContactLineSeg { get; }

        /// <summary>
        /// The overlap depth of the wall
        /// </summary>
        float ContactDepth { get; }
    }
}
