using System;
using System.Collections.Generic;
using System.Drawing;

namespace LormeNix.Integration.FramingModel.Implementation
{
    /// <summary>
    /// Adds opening flags and an outline on top of Hole.
    /// </summary>
    [Serializable]
    public class HoleEx : Hole, IHoleEx
    {
        private bool _sheetThru;
        private bool _routOpening;
        private List<PointF> _polygonPoints;

        /// <summary>
        /// Initializes a new instance of the <see cref="HoleEx"/> class.
        /// </summary>
        /// <param name="sheetThroughOpening">if set to <c>true</c> [sheet through opening].</param>
        /// <param name="routOpening">if set to <c>true</c> [rout opening].</param>
        /// <param name="polygonPoints">The polygon points.</param>
        public HoleEx(bool sheetThroughOpening, bool routOpening, List<PointF> polygonPoints)
        {
            _sheetThru = sheetThroughOpening;
            _routOpening = routOpening;
            // The caller's list is kept by reference, so later changes to it change this hole's
            // outline; null is accepted.
            _polygonPoints = polygonPoints;
        }

        #region IHoleEx Members

        /// <summary>
        /// Gets a value indicating whether [sheet through opening].
        /// </summary>
        /// <value><c>true</c> if [sheet through opening]; otherwise, <c>false</c>.</value>
        public bool SheetThroughOpening
        {
            get { return _sheetThru; }
        }

        /// <summary>
        /// Gets a value indicating whether [rout opening].
        /// </summary>
        /// <value><c>true</c> if [rout opening]; otherwise, <c>false</c>.</value>
        public bool RoutOpening
        {
            get { return _routOpening; }
        }

        /// <summary>
        /// Gets the polygon points.
        /// </summary>
        /// <value>The polygon points.</value>
        public List<PointF> PolygonPoints
        {
            get { return _polygonPoints; }
        }

        #endregion
    }
}
