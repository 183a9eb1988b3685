using Daldaren.Geometry;
using Daldaren.Materials;

namespace Daldaren.Entity
{
    /// <summary>What the wall's components read of a wood wall member through its contract: the lines
    /// of its sides and cuts, its length and extents, its offset from a wall end and its material.</summary>
    public partial interface IWoodWallMember
    {
        /// <summary>The lines along the member's two long sides.</summary>
        void GetSideLines(out LineEq leftSideLine, out LineEq rightSideLine);

        /// <summary>The lines of the member's start and end cuts.</summary>
        LineEq StartLine1 { get; }

        LineEq EndLine1 { get; }

        /// <summary>The length of the member's longest side.</summary>
        float GetLongestLength();

        /// <summary>The member's longest length, and where it starts and ends along the wall.</summary>
        float GetLengthAndExtents(out float start, out float end);

        /// <summary>How far the member lies from the wall's input end (its start, or its end).</summary>
        float GetOffsetFromEnd(WallInputEnd end);

        /// <summary>The material the member is made of (its settings').</summary>
        MaterialSelectionBase GetMaterialSelection();
    }

    public partial class WoodWallMember
    {
        public void GetSideLines(out LineEq leftSideLine, out LineEq rightSideLine)
        {
            leftSideLine = LeftLine;
            rightSideLine = RightLine;
        }

        /// <summary>The line of the member's start cut, from its left side to its right side.</summary>
        public LineEq StartLine1
        {
            get { return new LineEq(StartSegment); }
        }

        /// <summary>The line of the member's end cut.</summary>
        public LineEq EndLine1
        {
            get { return new LineEq(EndSegment); }
        }

        public float GetLongestLength()
        {
            return LongestLength();
        }

        public float GetLengthAndExtents(out float start, out float end)
        {
            XExtents(out start, out end);
            return LongestLength();
        }

        /// <summary>The distance along the wall from the wall's start to the member's nearest x (or from
        /// the member's farthest x to the wall's end); measured from the member's outline when it
        /// stands in no wall.</summary>
        public float GetOffsetFromEnd(WallInputEnd end)
        {
            IWall wall = ParentWall;
            if (end == WallInputEnd.Start)
                return SmallestX - (wall == null ? 0f : wall.LocalStartX);
            return (wall == null ? GreatestX : wall.LocalEndX) - GreatestX;
        }

        public MaterialSelectionBase GetMaterialSelection()
        {
            return Properties == null ? null : Properties.MaterialPicker;
        }
    }
}
