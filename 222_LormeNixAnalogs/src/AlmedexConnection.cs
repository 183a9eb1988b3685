using System;
using LormeNix.Defaults;
using LormeNix.Geometry;
using LormeNix.Pieces;

namespace LormeNix.Analogs
{
    /// <summary>
    /// A Connection is the portion of a member which extends from a
    /// joint and is in the plane of the joint. Connections can overlap.
    /// </summary>
    [Serializable]
    public abstract class AlmedexConnection : ICloneable
    {
        #region Constructor(s)

        /// <summary>
        /// Initialize runs first so the polygon exists before any property is read or copied.
        /// </summary>
        public AlmedexConnection()
        {
            Initialize();
        }

        /// <summary>
        /// Builds a fresh polygon, then copies the other connection's side, member, link and points
        /// into it.
        /// </summary>
        public AlmedexConnection(AlmedexConnection connection)
        {
            Initialize();
            // Copy fills the polygon created by Initialize instead of sharing the source's
            // polygon, so later edits to either polygon stay separate.
            Copy(connection);
        }

        #endregion

        #region Initializers

        /// <summary>
        /// Reuses an existing polygon by clearing it, so outside holders of that polygon see it
        /// emptied rather than replaced.
        /// </summary>
        public virtual void Initialize()
        {
            _side = 0;
            _member = null;
            if (_poly == null)
                _poly = new Polygon2D();
            else
                _poly.Clear();
            _nextConnection = null;
        }

        #endregion

        #region Public Operators

        /// <summary>
        /// The member and next-connection references stay shared with the source; only the polygon
        /// is duplicated, so clipping the clone's polygon leaves the original untouched.
        /// </summary>
        public virtual object Clone()
        {
            AlmedexConnection connection = (AlmedexConnection)MemberwiseClone();
            connection.poly = (Polygon2D)poly.Clone();
            return (connection);
        }

        /// <summary>
        /// Ignores null or self; copying onto itself would otherwise empty the polygon before
        /// reading it.
        /// </summary>
        public virtual void Copy(AlmedexConnection from)
        {
            if (from == null || this == from)
                return;

            _side = from._side;
            _member = from._member;
            _nextConnection = from._nextConnection;
            // Points are copied into this connection's own polygon, which must already exist.
            _poly.Copy(from._poly);
        }

        #endregion

        #region Private Fields

        private LormeNix.Pieces.Member _member;
        private int _side;
        private Polygon2D _poly;
        private AlmedexConnection _nextConnection;

        #endregion

        #region Properties
        public int side
        {
            get { return _side; }
            set { _side = value; }
        }

        public LormeNix.Pieces.Member member
        {
            get { return (_member); }
            set { _member = value; }
        }

        /// <summary>
        /// The member associated with this connection.
        /// </summary>
        public LormeNix.Pieces.Member mp
        {
            // Alias of member; both reach the same field.
            get { return (member); }
            set { member = value; }
        }

        /// <summary>
        /// Polygon defining the connection.
        /// </summary>
        public Polygon2D poly
        {
            get { return _poly; }
            set { _poly = value; }
        }

        /// <summary>
        /// Number of points in the polygon.
        /// </summary>
        public int nPoints
        {
            // Throws if poly has been set to null through the setter.
            get { return poly.Count; }
        }

        /// <summary>
        /// Pointer to the next connection. This is used to point to a different
        /// connection when the polygon is clipped.
        /// </summary>
        public AlmedexConnection nextConnection
        {
            get { return _nextConnection; }
            set { _nextConnection = value; }
        }

        /// <summary>
        /// Pointer to the next connection. This is used to point to a different
        /// connection when the polygon is clipped.
        /// </summary>
        public AlmedexConnection cpNext
        {
            // Alias of nextConnection; both reach the same field.
            get { return nextConnection; }
            set { nextConnection = value; }
        }

        #endregion
    }
}
