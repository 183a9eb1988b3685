using System;
using LormeNix.Geometry;
using LormeNix.Geometry.Objects;
using LormeNix.Geometry.Utilities;

namespace LormeNix.Modifications
{
    /// <summary>
    /// Summary description for AtticPoint.
    /// </summary>
    [Serializable]
    public class AtticPoint : ICloneable
    {
        /// <summary>
        /// Point2D is assigned as a whole in Set; IsEmpty only tracks whether a coordinate has been
        /// set.
        /// </summary>
        Point2D _point;
        /// <summary>
        /// Gets/Sets the X property
        /// </summary>
        public float X
        {
            get { return _point.X; }
            set
            {
                _point.X = value;
                // Any assignment marks the point as set, even an assignment of zero.
                _isEmpty = false;
            }
        }

        /// <summary>
        /// Gets/Sets the Y property
        /// </summary>
        public float Y
        {
            get { return _point.Y; }
            set
            {
                _point.Y = value;
                _isEmpty = false;
            }
        }

        bool _isEmpty = true;
        public bool IsEmpty
        {
            get { return _isEmpty; }
        }

        public void Set(Point2D point)
        {
            _point = point;
            _isEmpty = false;
        }
        /// <summary>
        /// Reads the private field of both points, so neither argument may be null; a point that
        /// was never set is compared as its default value.
        /// </summary>
        public static bool AreSamePoint(AtticPoint p1, AtticPoint p2, float tolerance)
        {
            return Point2DUtils.AreSamePoint(p1._point, p2._point, tolerance);
        }

        #region IClonable Methods

        /// <summary>
        /// Shallow Copy Method which returns an shallow copy of the current instance.
        /// </summary>
        /// <returns>Shallow Copy of the current instance</returns>
        public virtual object Clone()
        {
            // Copies the point value and the IsEmpty flag together.
            return MemberwiseClone();
        }

        #endregion
    }
}
