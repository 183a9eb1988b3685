/*
 * Carries a mutable ellipse description made of a rotation angle, a center point, a height and a
 * width, together with a set of other shapes recorded as removed from it. The constructor and the
 * setters store each value exactly as given; nothing is validated or derived.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    [Serializable]
    public class EllipticalShape : IEllipticalShape
    {
        private float _angle;
        private PointF _centerPoint;
        private float _height;
        private float _width;
        /// <summary>
        /// The enumerable reference is kept as passed, not copied, so later changes to an
        /// underlying collection show through, and a lazily evaluated sequence runs again on each
        /// enumeration; null is accepted.
        /// </summary>
        private IEnumerable<IBaseShape> _removedShapes;

        public EllipticalShape( float angle, PointF centerPoint, float height, float width, IEnumerable<IBaseShape> removedShapes )
        {
            _angle = angle;
            _centerPoint = centerPoint;
            _height = height;
            _width = width;
            _removedShapes = removedShapes;
        }

        public float Angle
        {
            get { return _angle; }
            set { _angle = value; }
        }

        public PointF CenterPoint
        {
            get { return _centerPoint; }
            set { _centerPoint = value; }
        }

        public float Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public float Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public IEnumerable<IBaseShape> RemovedShapes
        {
            get { return _removedShapes; }
            set { _removedShapes = value; }
        }
    }
}
