using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;

// The chord planes and chord ends of a truss, which no part declares: written from the roof truss
// (this part) and the callers of part 088, with only the members called.
namespace Daldaren.Entity
{
    /// <summary>
    /// One chord plane of a truss: the plane's equation, the roof plane entity it came from (if any),
    /// the chord's line in it, and the ends that cut the chord at its left and right.
    /// </summary>
    public class TrussPlane : ITrussPlane
    {
        private Plane3D _plane;
        private TrussEnd _leftEnd = new TrussEnd();
        private TrussEnd _rightEnd = new TrussEnd();

        public TrussPlane(Plane3D plane)
        {
            _plane = new Plane3D(plane);
        }

        /// <summary>
        /// A plane that follows a roof plane entity.
        /// </summary>
        public TrussPlane(IPlane plane) : this(plane.PlaneEqn)
        {
            ContainedIPlane = plane;
        }

        public TrussPlane(TrussPlane source) : this(source._plane)
        {
            ContainedIPlane = source.ContainedIPlane;
            ChordSegment = source.ChordSegment == null ? null : new LineSeg3D(source.ChordSegment);
            _leftEnd = new TrussEnd(source._leftEnd);
            _rightEnd = new TrussEnd(source._rightEnd);
        }

        /// <summary>
        /// The roof plane entity the chord lies in, or null for a plane of the truss's own.
        /// </summary>
        public IPlane ContainedIPlane { get; private set; }

        /// <summary>
        /// The chord's line in the plane.
        /// </summary>
        public LineSeg3D ChordSegment { get; set; }

        public Plane3D Plane()
        {
            return Plane(true);
        }

        /// <summary>
        /// The plane's equation: the roof plane entity's as it is now when asked to follow it, else
        /// the one this plane was made with.
        /// </summary>
        public Plane3D Plane(bool followContainedPlane)
        {
            return followContainedPlane && ContainedIPlane != null ? ContainedIPlane.PlaneEqn : _plane;
        }

        public TrussEnd LeftEnd()
        {
            return _leftEnd;
        }

        public TrussEnd RightEnd()
        {
            return _rightEnd;
        }
    }

    /// <summary>
    /// The chord planes of a truss, left to right.
    /// </summary>
    public class TrussPlaneCollection : List<TrussPlane>, ITrussPlaneCollection
    {
        public TrussPlaneCollection()
        {
        }

        public TrussPlaneCollection(IEnumerable<TrussPlane> planes) : base(planes)
        {
        }

        ITrussPlane ITrussPlaneCollection.this[int index]
        {
            get { return this[index]; }
        }

        public void Add(ITrussPlane plane)
        {
            base.Add((TrussPlane)plane);
        }

        /// <summary>
        /// Whether one of the planes follows the roof plane entity.
        /// </summary>
        public bool Contains(IPlane plane)
        {
            return this.Any(p => p.ContainedIPlane != null && p.ContainedIPlane.Equals(plane));
        }

        /// <summary>
        /// A collection of copies of the planes.
        /// </summary>
        public TrussPlaneCollection Copy()
        {
            return new TrussPlaneCollection(this.Select(p => new TrussPlane(p)));
        }
    }

    /// <summary>
    /// What cuts a chord at one end: the entity segment (a wall, a plane's edge) whose line the cut
    /// follows. An end without a line is not valid: the chord is cut square there.
    /// </summary>
    public class TrussEnd
    {
        /// <summary>
        /// The entity segment that defines the cut, or null.
        /// </summary>
        public EntitySegment definingEntity;

        public TrussEnd()
        {
        }

        public TrussEnd(EntitySegment endSegment)
        {
            definingEntity = endSegment;
        }

        public TrussEnd(TrussEnd source)
        {
            definingEntity = source?.definingEntity;
        }

        /// <summary>
        /// Whether the end has a line to cut along.
        /// </summary>
        public bool IsValidEquation
        {
            get { return DefiningLineSeg() != null; }
        }

        /// <summary>
        /// The cut's line in plan, or null.
        /// </summary>
        public LineSeg DefiningLineSeg()
        {
            return definingEntity?.Seg2D;
        }

        /// <summary>
        /// Drops the cut line, so the chord is cut square at this end.
        /// </summary>
        public void MakeNonValidEnd()
        {
            definingEntity = null;
        }
    }

    /// <summary>
    /// The ends of a truss's chords: top and bottom, left and right, and the second (alternate) chords'.
    /// </summary>
    public class TrussEnds
    {
        public TrussEnd TCLeft { get; set; } = new TrussEnd();
        public TrussEnd TCRight { get; set; } = new TrussEnd();
        public TrussEnd BCLeft { get; set; } = new TrussEnd();
        public TrussEnd BCRight { get; set; } = new TrussEnd();
        public TrussEnd SecTCLeft { get; set; } = new TrussEnd();
        public TrussEnd SecTCRight { get; set; } = new TrussEnd();
        public TrussEnd SecBCLeft { get; set; } = new TrussEnd();
        public TrussEnd SecBCRight { get; set; } = new TrussEnd();

        /// <summary>
        /// Left ends become right ends and the other way round (the truss is turned end for end).
        /// </summary>
        public void SwapEnds()
        {
            TrussEnd end = TCLeft; TCLeft = TCRight; TCRight = end;
            end = BCLeft; BCLeft = BCRight; BCRight = end;
            end = SecTCLeft; SecTCLeft = SecTCRight; SecTCRight = end;
            end = SecBCLeft; SecBCLeft = SecBCRight; SecBCRight = end;
        }
    }
}
