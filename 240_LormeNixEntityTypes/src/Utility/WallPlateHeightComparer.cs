using System.Collections.Generic;

namespace LormeNix.EntityTypes.Utility
{
    /// <summary>
    /// The <see cref="WallPlateHeightComparer"/> is an implementation of the <see cref="IComparer{IWallPlateData}"/>
	/// interface. It compares the heights of the midpoints of the two given <see cref="IWallPlateData"/> entity
    /// instances.
    /// </summary>
    /// <remarks>
    /// The comparer can be parameterized to control the sort order of the wall plates.  The
    /// comparer supports ascending and decending sorting strategies.  The comparer examines the
    /// y values of the midpoints of the two wall plates to determine the proper response value.
    /// Use the <see cref="WallPlateHeightComparer(bool)"/> constructor to provide the value for
    /// the _ascendingOrder argument.  Pass false for descending order, and true fro ascending order.  
    /// </remarks>
    internal class WallPlateHeightComparer : IComparer<IWallPlateData>
    {
        #region members
        /// <summary>
        /// Flag that indicates comparing wall plate heights should be done in ascending order or not.
        /// </summary>
        private bool _ascendingOrder;
        #endregion

        /// <summary>
        /// Constructor for the comparer.
        /// </summary>
        /// <param name="ascendingOrder">Pass in true for ascending order, and false for decending order.</param>
        public WallPlateHeightComparer(bool ascendingOrder)
        { 
            // Read on every Compare call; it only flips the sign of a non-zero result.
            _ascendingOrder = ascendingOrder;
        }

		#region  IComparer<IWallPlateData> Implementation
        /// <summary>
        /// Compares two <see cref="IWallPlateData"/> entities by comparing their heights (the height
		/// of their midpoints).
        /// </summary>
		/// <param name="plate1">The first <see cref="IWallPlateData"/> whose height will be compared.</param>
		/// <param name="plate2">The second <see cref="IWallPlateData"/> whose height will be compared.</param>
        /// /// <returns> 
		/// A return value of 1 indicates that the first <see cref="IWallPlateData"/> instance is greater 
		/// than the second; a return value of -1 indicates that the first instance is less than the second;
		/// a return value of 0 (zero) indicates that the two entities are equal.
        /// </returns>
        public int Compare(IWallPlateData plate1, IWallPlateData plate2)
        {
            // Null plates return 1 or -1 regardless of the sort direction, so in either direction
            // they sort after every non-null plate.
            if (plate1 == null && plate2 == null)
            {
                return 0;
            }
            else if (plate1 == null)
            {
                return 1;
            }
            else if (plate2 == null)
            {
                return -1;
            }

            // The midpoints are compared in both argument orders, and the results are checked
            // against each other below.
            int resultValue = GeometryHelper.CompareLineSegMidPointHeights(
                plate1.StartPoint, plate1.EndPoint,
                plate2.StartPoint, plate2.EndPoint);
            int reverseValue = GeometryHelper.CompareLineSegMidPointHeights(
                plate2.StartPoint, plate2.EndPoint,
                plate1.StartPoint, plate1.EndPoint);

            // If swapping the arguments gives the same answer, neither plate is reported higher,
            // and the pair is treated as equal.
            if (resultValue == reverseValue)
            {
                return 0;
            }

            if (resultValue == 1)
            {
                // Descending order reverses the sign, so a higher plate sorts first.
                if (!_ascendingOrder)
                {
                    return -1;
                }
                return 1;
            }
            else if (resultValue == -1)
            {
                if (!_ascendingOrder)
                {
                    return 1;
                }
                return -1;
            }
            // Reached only when CompareLineSegMidPointHeights returns something other than 1 or
            // -1.
            return 0;
        }
		#endregion
    }
}
