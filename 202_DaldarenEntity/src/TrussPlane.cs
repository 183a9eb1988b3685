using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

// The chord planes and chord ends of a truss, which no part declares: written from the roof truss
// (this part) and the callers of part 088, with only the members called.
namespace Daldaren.Entity
{
    /// <summary>
    /// One chord plane of a truss: the plane's equation, the roof plane entity it came from (if any),
    /// the chord's line in it, and the ends that cut the chord at its left and right.
    /// </summary>
    public partial class TrussPlane : ITrussPlane
    {
        private Plane3D _plane;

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
            PlaneType = source.PlaneType;
            ExtraForSetDown = source.ExtraForSetDown;
            ChordSegment = source.ChordSegment == null ? null : new LineSeg3D(source.ChordSegment);
            SetDownInfo = new SetdownInfo(source.SetDownInfo);
            LeftChord = new ChordEnd(source.LeftChord);
            RightChord = new ChordEnd(source.RightChord);
        }

        /// <summary>
        /// The roof plane entity the chord lies in, or null for a plane of the truss's own.
        /// </summary>
        public IPlane ContainedIPlane { get; private set; }

        /// <summary>
        /// Whether the chord plane follows a roof plane entity.
        /// </summary>
        public bool DefinedFromPlane
        {
            get { return ContainedIPlane != null; }
        }

        /// <summary>
        /// Whether the plane follows the truss's planes (relative) or stands at a fixed place (absolute).
        /// </summary>
        public TrussPlaneType PlaneType { get; set; }

        /// <summary>
        /// Whether an absolute plane was added to make room for a set-down.
        /// </summary>
        public bool ExtraForSetDown { get; set; }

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

        /// <summary>
        /// The plane's equation (as Plane() gives it).
        /// </summary>
        public Plane3D PlaneEqn
        {
            get { return Plane(); }
        }

        /// <summary>
        /// The chord's slope in radians, rising from its start to its end; 0 without a chord line.
        /// </summary>
        public float Pitch
        {
            get
            {
                if (ChordSegment == null)
                {
                    return 0f;
                }
                Point3D start = ChordSegment.StartPoint;
                Point3D end = ChordSegment.EndPoint;
                return (float)Math.Atan2(end.Z - start.Z, start.Point2D().Distance(end.Point2D()));
            }
        }

        /// <summary>
        /// How the chord is set down in the plane.
        /// </summary>
        public SetdownInfo SetDownInfo { get; set; } = new SetdownInfo();

        public ISetdownInfo SetDownInterface
        {
            get { return SetDownInfo; }
        }

        /// <summary>
        /// How the chord ends at the plane's left and right.
        /// </summary>
        public ChordEnd LeftChord { get; set; } = new ChordEnd();

        public ChordEnd RightChord { get; set; } = new ChordEnd();

        public TrussEnd LeftEnd()
        {
            return LeftChord.End;
        }

        public TrussEnd RightEnd()
        {
            return RightChord.End;
        }
    }

    /// <summary>
    /// How a chord plane is placed: by the truss's planes, or at a fixed place.
    /// </summary>
    public enum TrussPlaneType
    {
        Relative,
        Absolute,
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
        /// Takes out the planes that follow the roof plane entity; false when none does.
        /// </summary>
        public bool Remove(IPlane plane)
        {
            return RemoveAll(p => p.ContainedIPlane != null && p.ContainedIPlane.Equals(plane)) > 0;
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
    public partial class TrussEnd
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
        /// The cut's line in plan; a zero-length line at the origin where the end is not valid.
        /// </summary>
        public LineSeg GetLineSeg()
        {
            return DefiningLineSeg() ?? new LineSeg(new FPoint(), new FPoint());
        }

        public LineEq GetLineEq()
        {
            return new LineEq(GetLineSeg());
        }

        /// <summary>
        /// The end's line in the truss's member-local frame (moved by minus its conversion point, then
        /// turned by its angle), as the truss's mitres are given; the plan line where the truss has no
        /// member problem.
        /// </summary>
        public LineEq MitreEq(TrussEntity truss)
        {
            LineEq line = GetLineEq();
            IMemberProblem memberProblem = truss.MemberProblem;
            if (memberProblem == null)
            {
                return line;
            }
            FPoint origin = memberProblem.ConversionPoint.Point2D();
            Transform translation = new Transform();
            translation.Translate(new FPoint(-origin.X, -origin.Y));
            Transform rotation = new Transform();
            rotation.Rotate(memberProblem.ConversionAngle);
            return rotation.TransformLine(translation.TransformLine(line));
        }

        public bool ValidEnd()
        {
            return IsValidEquation;
        }

        /// <summary>
        /// Whether the two ends cut the truss's chords alike: both not valid, or along the same line.
        /// </summary>
        public bool IdenticalEnd(TrussEnd other, TrussEntity truss)
        {
            LineSeg line = DefiningLineSeg();
            LineSeg otherLine = other?.DefiningLineSeg();
            if (line == null || otherLine == null)
            {
                return line == null && otherLine == null;
            }
            return line.StartPoint.Equal(otherLine.StartPoint, Daldaren.Shared.Units.ToleranceDistance) && line.EndPoint.Equal(otherLine.EndPoint, Daldaren.Shared.Units.ToleranceDistance);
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
    /// How one chord of a truss ends: the end that cuts it, a second end where two chords meet there
    /// (its bottom edge is cut along the second), and the kind of cut.
    /// </summary>
    public class ChordEnd
    {
        public ChordEnd()
        {
        }

        public ChordEnd(ChordEnd source)
        {
            End = new TrussEnd(source.End);
            SecondEnd = new TrussEnd(source.SecondEnd);
            EndType = source.EndType;
        }

        public TrussEnd End { get; set; } = new TrussEnd();

        public TrussEnd SecondEnd { get; set; } = new TrussEnd();

        public TrussProperties.TrussEndCut EndType { get; set; }
    }

    /// <summary>
    /// The ends of a truss's chords: top and bottom, left and right; each chord end's first and
    /// second (alternate chord's) ends are its TC/BC and SecTC/SecBC ends (part 088 names the group so). A copy
    /// has its own chord ends.
    /// </summary>
    public class TrussEndGroup
    {
        public TrussEndGroup()
        {
        }

        public TrussEndGroup(TrussEndGroup source)
        {
            TopChordLeft = new ChordEnd(source.TopChordLeft);
            TopChordRight = new ChordEnd(source.TopChordRight);
            BottomChordLeft = new ChordEnd(source.BottomChordLeft);
            BottomChordRight = new ChordEnd(source.BottomChordRight);
        }

        public ChordEnd TopChordLeft { get; set; } = new ChordEnd();
        public ChordEnd TopChordRight { get; set; } = new ChordEnd();
        public ChordEnd BottomChordLeft { get; set; } = new ChordEnd();
        public ChordEnd BottomChordRight { get; set; } = new ChordEnd();

        public TrussEnd TCLeft { get { return TopChordLeft.End; } set { TopChordLeft.End = value; } }
        public TrussEnd TCRight { get { return TopChordRight.End; } set { TopChordRight.End = value; } }
        public TrussEnd BCLeft { get { return BottomChordLeft.End; } set { BottomChordLeft.End = value; } }
        public TrussEnd BCRight { get { return BottomChordRight.End; } set { BottomChordRight.End = value; } }
        public TrussEnd SecTCLeft { get { return TopChordLeft.SecondEnd; } set { TopChordLeft.SecondEnd = value; } }
        public TrussEnd SecTCRight { get { return TopChordRight.SecondEnd; } set { TopChordRight.SecondEnd = value; } }
        public TrussEnd SecBCLeft { get { return BottomChordLeft.SecondEnd; } set { BottomChordLeft.SecondEnd = value; } }
        public TrussEnd SecBCRight { get { return BottomChordRight.SecondEnd; } set { BottomChordRight.SecondEnd = value; } }

        /// <summary>
        /// Left ends become right ends and the other way round (the truss is turned end for end).
        /// </summary>
        public void SwapEnds()
        {
            ChordEnd end = TopChordLeft; TopChordLeft = TopChordRight; TopChordRight = end;
            end = BottomChordLeft; BottomChordLeft = BottomChordRight; BottomChordRight = end;
        }
    }
}
