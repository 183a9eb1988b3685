using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    public abstract partial class CommonWallMember
    {
        /// <summary>
        /// The line through the middle of a member input along a segment that lies along its left
        /// edge, through its middle or along its right edge (looking from the segment's start to
        /// its end), half the member's width off the segment. The lines that cut the member's ends
        /// come back in the segment's order: the one nearer its start first.
        /// </summary>
        public static LineEq GetReferenceLine(LineSeg inputSeg, CommonWallProperties.WallReferenceLine inputReference, WallMemberProperties props,
            ref LineEq startLine, ref LineEq endLine)
        {
            LineEq refLine = new LineEq(inputSeg);
            float halfWidth = props == null ? 0f : props.ThinWidth / 2f;
            if (inputReference == CommonWallProperties.WallReferenceLine.Left)
                refLine = refLine.ParallelDis(-halfWidth);
            else if (inputReference == CommonWallProperties.WallReferenceLine.Right)
                refLine = refLine.ParallelDis(halfWidth);
            if (startLine != null && endLine != null
                && startLine.Distance(inputSeg.StartPoint) > endLine.Distance(inputSeg.StartPoint))
            {
                LineEq swap = startLine;
                startLine = endLine;
                endLine = swap;
            }
            return refLine;
        }
    }
}
