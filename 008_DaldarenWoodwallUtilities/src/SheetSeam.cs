using System;
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties.ObjectJustification;

namespace Daldaren.Woodwall.Utilities
{
    /// <summary>
    /// One seam between two sheets laid across a wall: its line, the side of the wall it lies on
    /// and whether the sheets join at it. Written from its callers (SheetSeamArray, WoodWallUtilities).
    /// </summary>
    [Serializable]
    public class SheetSeam
    {
        private LineSeg lineSegment;
        private LateralPosition side;
        private bool join;

        public SheetSeam( LineSeg lineSegment, LateralPosition side, bool join )
        {
            this.lineSegment = lineSegment;
            this.side = side;
            this.join = join;
        }

        public SheetSeam( SheetSeam seam )
            : this( seam.lineSegment, seam.side, seam.join )
        { }

        public LineSeg LineSegment
        {
            get { return lineSegment; }
        }

        /// <summary>
        /// The seam's place along the wall: the X of its first point.
        /// </summary>
        public float Offset
        {
            get { return lineSegment[0].X; }
        }
    }
}
