using System.Drawing;

namespace Daldaren.Entity
{
    /// <summary>Where a point of the wall's elevation (or bottom plate) view lies along the wall.</summary>
    internal partial class WoodWall
    {
        /// <summary>The wall-local x (from the wall's start) of a point in its elevation view, which is
        /// drawn from the wall's right end when it starts there.</summary>
        public float GetLocalWallXElevView(PointF elevPt)
        {
            return StartsAtRightEnd ? MirrorElevation(elevPt.X) : elevPt.X;
        }
    }
}
