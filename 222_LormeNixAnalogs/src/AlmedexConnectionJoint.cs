/*
 * Records where a joint's member connections and bearings sit: an ID, flags, two points, two
 * rectangles, a bearing collection and a connection list, plus links to a source joint, a partner
 * connection joint and a following connection joint. Initialize resets every field, reusing the
 * rectangle, bearing and connection objects when they exist. Clone replaces the two collections
 * via ShallowClone but keeps the same rectangles and linked joints. Copy refills this object's own
 * collections and takes the source's rectangles and links.
 */
using System;
using System.Collections.Generic;
using LormeNix.Bearings;
using LormeNix.Defaults;
using LormeNix.Geometry;
using LormeNix.Pieces;

namespace LormeNix.Analogs
{
    /// <summary>
    /// The ConnectionJoint class defines the onscreen locations of member connections and bearings at joints.
    /// The class is used for visual elements only.
    /// </summary>
    [Serializable]
    public abstract class AlmedexConnectionJoint : ICloneable
    {
        #region Constructor(s)

        public AlmedexConnectionJoint()
        {
            // Initialize runs here, so every reference field starts non-null except the three
            // joint links.
            Initialize();
        }

        #endregion

        #region Initializers

        public virtual void Initialize()
        {
            ID = 0;
            sqCutStatus = SquareCut.Unknown;
            scabEnd = false;
            nonTriangEV = false;
            SAWedgeAtJnt = false;
            fpt = new Point2D();
            fptAnalog = new Point2D();
            // Existing rectangles are reset in place rather than replaced, so any other object
            // holding the same Rect2D, for example one that received it through Copy, is reset
            // too.
            if (rect == null)
                rect = new Rect2D();
            else
                rect.Initialize();

            if (rectSL == null)
                rectSL = new Rect2D();
            else
                rectSL.Initialize();

            if (bearings == null)
                bearings = new BearingCollection();
            else
                bearings.Clear();

            if (connections == null)
                connections = new List<AlmedexConnection>();
            else
                connections.Clear();

            joint2 = null;
            jnt2EVpartner = null;
            nextConnectionJoint = null;
        }

        #endregion

        #region Public Operators

        public virtual object Clone()
        {
            // MemberwiseClone leaves rect, rectSL and the three joint links pointing at the same
            // objects as the source; only bearings and connections are replaced.
            AlmedexConnectionJoint connectionjoint = (AlmedexConnectionJoint)MemberwiseClone();
            connectionjoint.bearings = (BearingCollection)bearings.ShallowClone();
            connectionjoint.connections = CloneHelper.ShallowClone(connections);
            return (connectionjoint);
        }

        public virtual void Copy(AlmedexConnectionJoint from)
        {
            if (from == null || this == from)
                return;

            ID = from.ID;
            sqCutStatus = from.sqCutStatus;
            scabEnd = from.scabEnd;
            nonTriangEV = from.nonTriangEV;
            SAWedgeAtJnt = from.SAWedgeAtJnt;
            // These assignments take the source's points, rectangles and linked joints rather than
            // duplicating them; a later Initialize on either object resets the shared rectangles.
            fpt = from.fpt;
            fptAnalog = from.fptAnalog;
            joint2 = from.joint2;
            nextConnectionJoint = from.nextConnectionJoint;
            jnt2EVpartner = from.jnt2EVpartner;
            rect = from.rect;
            rectSL = from.rectSL;

            // The collections themselves stay owned by this object; only their contents are
            // replaced with the source's bearings and connections.
            bearings.Clear();
            bearings.AddRange(from.bearings);
            connections.Clear();
            connections.AddRange(from.connections);
        }

        #endregion

        #region Private Fields

        private int _id;
        private SquareCut _sqCutStatus;
        private bool _scabEnd;
        private bool _nonTriangEV;
        private bool _SAWedgeAtJnt;
        private Point2D _point;
        private Point2D _pointAnalog;
        private Rect2D _rect;
        private Rect2D _rectSL;
        private BearingCollection _bearings;
        private List<AlmedexConnection> _connections;
        private AlmedexConnectionJoint _jnt2EVpartner;
        private AlmedexConnectionJoint _nextConnectionJoint;
        private AlmedexJoint2 _joint2;

        #endregion

        #region Properties
        public int ID
        {
            get { return (_id); }
            set { _id = value; }
        }

        public SquareCut sqCutStatus
        {
            get { return (_sqCutStatus); }
            set { _sqCutStatus = value; }
        }

        public bool scabEnd
        {
            get { return (_scabEnd); }
            set { _scabEnd = value; }
        }

        public bool nonTriangEV
        {
            get { return (_nonTriangEV); }
            set { _nonTriangEV = value; }
        }

        public bool SAWedgeAtJnt
        {
            get { return (_SAWedgeAtJnt); }
            set { _SAWedgeAtJnt = value; }
        }

        public Point2D fpt
        {
            get { return (_point); }
            set { _point = value; }
        }

        public Point2D fptAnalog
        {
            get { return (_pointAnalog); }
            set { _pointAnalog = value; }
        }

        public Rect2D rect
        {
            get { return (_rect); }
            set { _rect = value; }
        }

        public Rect2D rectSL
        {
            get { return (_rectSL); }
            set { _rectSL = value; }
        }

        public BearingCollection bearings
        {
            get
            {
                // Created on first read when the field is null, so callers of bearings, bpArray
                // and nBearings never get null, even after bearings is set to null.
                if (_bearings == null)
                    _bearings = new BearingCollection();
                return (_bearings);
            }
            set { _bearings = value; }
        }

        public BearingCollection bpArray
        {
            get
            {
                if (_bearings == null)
                    _bearings = new BearingCollection();
                return (bearings);
            }
        }

        public int nBearings
        {
            get { return (bearings.Count); }
        }

        public List<AlmedexConnection> connections
        {
            get
            {
                // Lazily created like bearings, so connections, cpArray and nConnections are
                // usable even when the field was set to null.
                if (_connections == null)
                    _connections = new List<AlmedexConnection>();
                return (_connections);
            }
            set { _connections = value; }
        }

        public List<AlmedexConnection> cpArray
        {
            get { return (connections); }
        }

        public int nConnections
        {
            get { return (connections.Count); }
        }

        public AlmedexConnectionJoint jnt2EVpartner
        {
            get { return (_jnt2EVpartner); }
            set { _jnt2EVpartner = value; }
        }

        /// <summary>
        /// For special cases where two connectionjoints must be merged e.g. DropChordWithAnalogCap.
        /// </summary>
        public AlmedexConnectionJoint nextConnectionJoint
        {
            get { return (_nextConnectionJoint); }
            set { _nextConnectionJoint = value; }
        }

        /// <summary>
        /// For special cases where two connectionjoints must be merged e.g. DropChordWithAnalogCap.
        /// </summary>
        public AlmedexConnectionJoint jpNext
        {
            // Alias of nextConnectionJoint; reading or setting either touches the same field.
            get { return nextConnectionJoint; }
            set { nextConnectionJoint = value; }
        }

        /// <summary>
        /// Original joint associated with this Connection joint
        /// </summary>
        public AlmedexJoint2 joint2
        {
            // Set to null by Initialize; Copy takes the source's joint, so both objects then point
            // at the same source joint.
            get { return _joint2; }
            set { _joint2 = value; }
        }
        #endregion
    }
}
