/*
 * Keeps a list of excluded polygons, each pairing a polygon with the connection face it applies
 * to; the Add overload here skips undefined faces and polygon instances already in the list.
 */
using LormeNix.Geometry;
using LormeNix.Geometry.Objects;
using LormeNix.Pieces;
using System;
using System.Collections.Generic;

namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// Class used to define where material cannot be used.
    /// </summary>
    [Serializable]
    public class ExcludedDesignArea : List<ExcludedPolygon>
    {
        #region Constructors
        public ExcludedDesignArea()
            : base()
        {
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Matches by reference, not by geometry, so a distinct polygon with identical points
        /// counts as new.
        /// </summary>
        private bool Contains(Polygon2D polygon)
        {
            bool containsPolygon = false;
            foreach (ExcludedPolygon foundPolygon in this)
            {
                if (ReferenceEquals(foundPolygon.Polygon, polygon))
                {
                    containsPolygon = true;
                    break;
                }
            }
            return containsPolygon;
        }

        /// <summary>
        /// Returns false and leaves the list unchanged when the face is Undefined or this same
        /// polygon instance is already held.
        /// </summary>
        public bool Add(Polygon2D polygon, ConnectionFace connectionFace)
        {
            bool added = false;
            if ((connectionFace != ConnectionFace.Undefined) && (Contains(polygon) == false))
            {
                ExcludedPolygon excludedPolygon = new ExcludedPolygon();
                excludedPolygon.Polygon = polygon;
                excludedPolygon.ConnectionFace = connectionFace;
                base.Add(excludedPolygon);
                added = true;
            }
            return added;
        }
        #endregion
    }
}
