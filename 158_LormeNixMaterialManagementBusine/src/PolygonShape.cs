/*
 * Stores a polygon as a sequence of points plus other shapes recorded as removed from it, and both
 * can be changed through setters. The constructor and the setters keep the given enumerable
 * references without copying or checking them, so null or empty sequences are accepted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    [Serializable]
    public class PolygonShape : IPolygonShape
    {
        private IEnumerable<PointF> _polygonPoints;

        private IEnumerable<IBaseShape> _removedShapes;

        public PolygonShape( IEnumerable<PointF> polygonPoints, IEnumerable<IBaseShape> removedShapes )
        {
            _polygonPoints = polygonPoints;
            _removedShapes = removedShapes;
        }

        public IEnumerable<PointF> PolygonPoints
        {
            get { return _polygonPoints; }
            set { _polygonPoints = value; }
        }

        public IEnumerable<IBaseShape> RemovedShapes
        {
            get { return _removedShapes; }
            set { _removedShapes = value; }
        }
    }
}
