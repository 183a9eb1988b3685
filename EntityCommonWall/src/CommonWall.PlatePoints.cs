using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;

namespace Daldaren.Entity
{
    /// <summary>
    /// The lines of the wall's top and bottom plates in its elevation (its top and bottom rake
    /// segments, which the plates follow): the estimating (part 204), the reports (part 186) and
    /// the panel exports (parts 103, 283) read them of any common wall.
    /// </summary>
    public abstract partial class CommonWall
    {
        /// <summary>The line of the wall's top plates in its elevation: its top rake segments.</summary>
        public IEnumerable<LineSeg> TopPlatePoints
        {
            get { return TopRakeSegments.Cast<LineSeg>(); }
        }

        /// <summary>The line of the wall's bottom plates in its elevation: its bottom rake segments.</summary>
        public IEnumerable<LineSeg> BottomPlatePoints
        {
            get { return BottomRakeSegments.Cast<LineSeg>(); }
        }
    }
}
