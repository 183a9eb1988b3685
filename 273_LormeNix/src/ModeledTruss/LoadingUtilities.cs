using Geo = LormeNix.Geometry;
using M = LormeNix.Pieces;
using LormeNix.Geometry;
using LormeNix.Pieces;

namespace LormeNix.ModeledTruss
{
    /// <summary>
    /// Adds utility functionality to <see cref="ITrussLoad"/> instances
    /// </summary>
    public static class LoadingUtilities
    {
        /// <summary>
        /// Gets the horizontal projection of a load that is applied at an angle
        /// </summary>
        /// <param name="trussLoad">The load being considered for horizontal projection creation</param>
        /// <returns>
        /// The horizonally projected participating force components for the load
        /// </returns>
        public static float[] GetHorizontallyProjectedLoad(this ITrussLoad trussLoad)
        {
            // A concentrated load is returned as the load's own array and not as a new array.
            if (trussLoad.IsConcentratedLoad)
                return trussLoad.Load;

            Geo.Point2D[] location = trussLoad.Location;
            float[] load = trussLoad.Load;

            float factor = 1.0f;

            // Only the first two components are returned, so a distributed load's second end pair
            // is not in the result.
            return new float[2] { factor * load[0], factor * load[1] };
        }
    }
}
