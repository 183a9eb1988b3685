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

        /// <summary>The member's longest length, and the lines square to it through its farthest
        /// points at its start and its end (a plate row splices between them).</summary>
        float GetLengthAndExtents(out LineEq startLine, out LineEq endLine);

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

        public float GetLengthAndExtents(out LineEq startLine, out LineEq endLine)
        {
            startLine = endLine = null;
            if (Poly == null || CenterSegment == null)
                return LongestLength();
            FPoint start = CenterSegment.StartPoint, end = CenterSegment.EndPoint;
            float length = start.Distance(end);
            if (length <= 0f)
                return LongestLength();
            FPoint direction = (end - start) / length;
            FPoint first = Poly[0], last = Poly[0];
            float least = Dot(first - start, direction), most = least;
            for (int i = 1; i < Poly.NumPoints; i++)
            {
                float along = Dot(Poly[i] - start, direction);
                if (along < least)
                {
                    least = along;
                    first = Poly[i];
                }
                if (along > most)
                {
                    most = along;
                    last = Poly[i];
                }
            }
            LineEq centerLine = CenterLine;
            startLine = centerLine.Perpendicular(first);
            endLine = centerLine.Perpendicular(last);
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
