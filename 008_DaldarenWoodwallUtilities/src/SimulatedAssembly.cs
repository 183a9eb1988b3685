using System;
using System.Collections;
using Daldaren.Commonwall.Utilities;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Shared;

namespace Daldaren.Woodwall.Utilities
{
	public class FPointSorterAscendingX : System.Collections.IComparer, System.Collections.Generic.IComparer<FPoint>
	{
		#region Properties

		public FPointSorterAscendingX()
		{}

        /// <summary>
        /// Compare the values in the passed FPoints.  Return an integer indicating the result.
        /// </summary>
        /// <param name="ptA">The first FPoint to compare</param>
        /// <param name="ptB">The second FPoint to compare</param>
        /// <returns>Indicates what ptA/ptB were equal to</returns>
        public int Compare( Object ptA, Object ptB )
		{
		    var pointA = ptA as FPoint;
            var pointB = ptB as FPoint;
            int retVal = 0;

            // If either argument is not an FPoint, including null, the points count as equal (0),
            // so such items stay unordered relative to others.
            if( pointA != null && pointB != null )
            {
                // Only X is compared; points with equal X compare as equal whatever their Y.
                retVal = pointA.X.CompareTo(pointB.X);
            }
            
            return retVal;
		}

        /// <summary>The same order for a typed list of points (part 204's plates sort theirs so).</summary>
        public int Compare(FPoint ptA, FPoint ptB)
        {
            return Compare((Object)ptA, (Object)ptB);
        }

		#endregion Properties
	}

    /// <summary>
    /// Provides a means to "apply" material methods, by setting a particular material selection to an
    /// "appropriate" value.
    /// </summary>
    public interface ISimulatedMaterial
    {
        /// <summary>
        /// The material method may change the two selections passed in.
        /// </summary>
        void ApplyMaterialMethod(NonDesignMaterialSelection studMaterial, DesignMaterialSelection headerMaterial);
    }

}
