/*
 * Implements a notch as a serializable value holding a polygon, notch type, start location, width,
 * depth, face, angle and id, all read-only through properties once built. It can be built empty,
 * from all values, or as a copy of another notch, and Clone returns such a copy. The copy
 * constructor builds a new polygon from the source's, while the value constructor keeps the
 * polygon reference it is given.
 */
using System;
using System.Collections.Generic;
using LormeNix.Integration.FramingModel;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.FabricatedItems;
using LormeNix.EntityType.BusinessEntities;

namespace LormeNix.Integration.FramingModel.Implementation
{
    [Serializable]
    public class RegularNotch : IRegularNotch
    {
        /// <summary>
        /// Starts as an empty polygon, so a default notch, or one copied from a notch whose polygon
        /// is null, has a non-null Polygon.
        /// </summary>
        private Polygon2D _polygon = new Polygon2D();
        private NotchType _notchType;
        private float _startLocation;
        private float _width;
        private float _depth;
        private Location _notchFace;
        private float _angle;
        private int _id;

        public RegularNotch()
        {
        }

        public RegularNotch(RegularNotch source)
        {
            // A null source gives a notch with the empty polygon and every other field at its
            // default, rather than throwing.
            if (source != null)
            {
                if (source.Polygon != null)
                {
                    // A new Polygon2D is built from the source's polygon instead of reusing the
                    // source's reference.
                    _polygon = new Polygon2D(source.Polygon);
                }
                _notchType = source.Type;
                _startLocation = source.StartLocation;
                _width = source.Width;
                _depth = source.Depth;
                _notchFace = source.NotchFace;
                _angle = source.Angle;
                _id = source.ID;
            }
        }

        /// <summary>
        /// The arguments come in a different order from the fields: id first, then start location,
        /// width, depth and face, then polygon, angle and finally type.
        /// </summary>
        public RegularNotch(int id, float startLocation, float width, float depth, Location face, Polygon2D poly, float angle, NotchType type)
        {
            // The given reference is stored as is, even when null, so later changes to that
            // polygon object show through this notch.
            _polygon = poly;
            _notchType = type;
            _startLocation = startLocation;
            _width = width;
            _depth = depth;
            _notchFace = face;
            _angle = angle;
            _id = id;
        }

        #region IRegularNotch Members

        public Polygon2D Polygon
        {
            get { return _polygon; }
        }

        public NotchType Type
        {
            get { return _notchType; }
        }

        public float StartLocation
        {
            get { return _startLocation; }
        }

        public float Width
        {
            get { return _width; }
        }

        public float Depth
        {
            get { return _depth; }
        }

        public Location NotchFace
        {
            get { return _notchFace; }
        }

        public float Angle
        {
            get { return _angle; }
        }

        public int ID
        {
            get { return _id; }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Goes through the copy constructor and returns object to meet ICloneable, so callers cast
        /// the result back to RegularNotch.
        /// </summary>
        public object Clone()
        {
            return new RegularNotch(this);
        }

        #endregion
    }
}
