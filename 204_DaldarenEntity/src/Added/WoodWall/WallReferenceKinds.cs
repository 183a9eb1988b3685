using Daldaren.Geometry;

namespace Daldaren.Entity
{
    /// <summary>
    /// The side of a wall that a wall's sheathing and labels are measured from (the wood wall's
    /// current reference side starts at BottomChord): its primary or secondary face, its exterior
    /// face, the face of its material, or the bottom chord of a truss-like wall.
    /// </summary>
    public enum GenericWallReferenceSide
    {
        Primary,
        Secondary,
        External,
        Material,
        BottomChord
    }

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
