using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;

namespace Daldaren.Entity
{
    /// <summary>
    /// The wood wall's rake heights as a beam pocket adjusts them, and the lines of its top and
    /// bottom plates (its top and bottom rake segments, which the plates follow), as its heights
    /// update and the estimating reads them.
    /// </summary>
    internal partial class WoodWall
    {
        /// <summary>How far the wall's lowest bottom rake lies below its bottom height (its settings' bottom less the lowest bottom rake).</summary>
        public float RakeBottomAdjustedForBeam { get; set; }

        /// <summary>How far the wall's highest top rake lies below its top height (its settings' top less the highest top rake).</summary>
        public float RakeTopAdjustedForBeam { get; set; }
        // TopPlatePoints and BottomPlatePoints are the common wall's (EntityCommonWall, CommonWall.PlatePoints.cs).
    }
}
