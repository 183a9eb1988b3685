using LormeNix.Geometry;
using System.Linq;

namespace LormeNix.ModeledWall
{
    /// <summary>
    /// Represents a missing bearing location within a material contact for a wall top plate.
    /// </summary>
    public interface IWallDesignMissingSupport
    {
        /// <summary>
        /// Gets the location of the missing support
        /// </summary>
        Point2D Location { get; }

        /// <summary>
        /// Gets the minimum area of a material contact for the supporting material.
        /// </summary>
        float MinimumArea { get; }

        /// <summary>
        /// Gets the location of the material area when looking a the wall from its back.  This will be the left-most (in bottom coordinates)
        /// area of the material in three-dimensional space.  This will be the bottom contact end of a side bracing material or the end location
        /// of a planar material. This will be in top coordinates.
        /// </summary>
        Point2D ValidRegionStart { get; }

        /// <summary>
        /// Gets the location of the material area when looking a the wall from its back.  This will be the right most (in bottom coordinates)
        /// area of the material in three-dimensional space.  This will be the top contact end of a side bracing material or the end location
        /// of a planar material. This will be in top coordinates.
        /// </summary>
        Point2D ValidRegionEnd { get; }
    }
}
