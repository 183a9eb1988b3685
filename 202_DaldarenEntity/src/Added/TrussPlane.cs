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
        public TrussEnd()
        {
        }

        public TrussEnd(EntitySegment endSegment)
        {
            EndSegment = endSegment;
        }

        public TrussEnd(TrussEnd source)
        {
            EndSegment = source?.EndSegment;
        }

        /// <summary>
        /// The entity segment that defines the cut, or null.
        /// </summary>
        public EntitySegment EndSegment { get; set; }

        /// <summary>
        /// Whether the end has a line to cut along.
        /// </summary>
        public bool IsValidEquation
        {
            get { return EndSegment != null && EndSegment.Seg2D != null; }
        }

        /// <summary>
        /// The cut's line in plan.
        /// </summary>
        public LineSeg DefiningLineSeg()
        {
            return IsValidEquation ? EndSegment.Seg2D : null;
        }

        /// <summary>
        /// Drops the cut line, so the chord is cut square at this end.
        /// </summary>
        public void MakeNonValidEnd()
        {
            EndSegment = null;
        }
    }
}
