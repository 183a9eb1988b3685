using Daldaren.Geometry;

namespace Daldaren.Entity
{
    /// <summary>The face of the wall that a point is projected onto (WoodWall.ProjectPointOnWallLine).</summary>
    public enum WallJustification
    {
        Interior,
        Exterior
    }

    internal partial class WoodWall
    {
        /// <summary>The vertical line at a wall end that the end's heights are read on.</summary>
        internal struct EndVerticalInfo
        {
            public LineEq endVertical;
        }
    }
}
