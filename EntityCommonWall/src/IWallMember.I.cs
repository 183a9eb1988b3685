using Daldaren.Geometry;

namespace Daldaren.Entity
{
    /// <summary>What the wall's components read of a wall member's outline (part 204's framing and
    /// trims): its long sides and their lines, and the line through its middle.</summary>
    public partial interface IWallMember
    {
        /// <summary>The long sides left and right of the member's direction, from its start end to its end.</summary>
        LineSeg LeftSegment { get; }

        LineSeg RightSegment { get; }

        LineEq LeftLine { get; }

        LineEq RightLine { get; }

        /// <summary>The line through the member's middle along its length.</summary>
        LineEq CenterLine { get; }

        /// <summary>The member's outlines in the wall's elevation; actual: as the design sees them
        /// (mirrored along the wall when its elevation starts at the right end).</summary>
        System.Collections.ArrayList GetElevationPolys(bool actual);
    }

    public abstract partial class CommonWallMember
    {
        /// <summary>The line of the member's middle segment (the wood wall member gives its own, the same).</summary>
        LineEq IWallMember.CenterLine
        {
            get { return new LineEq(CenterSegment); }
        }

        /// <summary>The member's outlines in the wall's elevation (the wood wall member draws them).</summary>
        public abstract System.Collections.ArrayList GetElevationPolys(bool actual);
    }
}
