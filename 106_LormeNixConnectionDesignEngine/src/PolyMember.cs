/*
 * Holds a named member shape as a polygon, with a notch flag and an End0 index, and supports
 * copying and cloning.
 */
using LormeNix.Geometry;
using System;

namespace LormeNix.ConnectionDesign.Engine
{
    [Serializable]
    internal class PolyMember : ICloneable
    {
        public PolyMember()
        {
            Initialize();
        }

        /// <summary>
        /// Chaining to this() creates the polygon first, because Copy writes into the existing
        /// polygon instead of replacing it.
        /// </summary>
        public PolyMember(PolyMember memberPoly)
            : this()
        {
            Copy(memberPoly);
        }

        public PolyMember(string memberName)
            : this()
        {
            _memberName = memberName;
        }

        /// <summary>
        /// Resets the fields to defaults and reuses any existing polygon by clearing it in place.
        /// </summary>
        private void Initialize()
        {
            _memberName = string.Empty;
            _isNotch = false;
            _end0 = 0;

            if (_polygon == null)
                _polygon = new Polygon2D();
            else
                _polygon.Initialize();
        }

        public string MemberName
        {
            get
            {
                return _memberName;
            }

            set
            {
                _memberName = value;
            }
        }

        // Notches
        public bool IsNotch
        {
            get
            {
                return _isNotch;
            }

            set
            {
                _isNotch = value;
            }
        }

        public int End0
        {
            get
            {
                return _end0;
            }

            set
            {
                _end0 = value;
            }
        }

        public Polygon2D Polygon
        {
            get
            {
                return _polygon;
            }

            set
            {
                _polygon = value;
            }
        }

        /// <summary>
        /// Does nothing for null or self; the polygon contents are copied into this instance's own
        /// polygon, so the two members do not share it.
        /// </summary>
        public virtual void Copy(PolyMember from)
        {
            if (from == null || ReferenceEquals(this, from))
                return;

            _memberName = from.MemberName;
            _isNotch = from.IsNotch;
            _end0 = from.End0;
            _polygon.Copy(from.Polygon);
        }

        /// <summary>
        /// MemberwiseClone is shallow, so the clone shares the same Polygon2D instance with this
        /// member, unlike Copy.
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        #region Data Members
        private string _memberName;
        private bool _isNotch;
        private int _end0;
        private Polygon2D _polygon;
        #endregion
    }
}
