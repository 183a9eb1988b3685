using System;
using System.Collections;
using System.Collections.Generic;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared.DisplayProperties;
using LormeNix.ModeledTruss;

// The roof truss's own members that its files read and no file holds: its kind, properties, build,
// chord sizes, overhangs and cantilevers, and the tests of its kind. Written from the roof truss's
// files (this part) and the callers of parts 088 and 207, with only the members called.
namespace Daldaren.Entity
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here
    using TrussBuildType = Daldaren.Shared.DisplayProperties.Truss.TrussBuildType;

    public partial class RoofTrussEntity
    {
        /// <summary>
        /// The truss's kind (roof truss, rafter, beam, joist, ...).
        /// </summary>
        protected TrussType type = TrussType.RoofTruss;

        public TrussType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// The truss's properties: plies, chord sizes, end cuts, gable and shape status, ... (given by
        /// whoever makes the truss: their defaults read the materials database).
        /// </summary>
        public TrussProperties Properties { get; set; }

        ITrussPlaneCollection ITruss.BCPlanes => BCPlanes;

        /// <summary>
        /// How the truss was built (by hand, by the roof framing, from a chord's plane).
        /// </summary>
        public TrussBuildType BuildType { get; set; }

        public bool IsGirder
        {
            get { return Properties.IsGirder; }
        }

        /// <summary>
        /// Whether the truss is the cap of a piggyback set (it sits on the truss below it).
        /// </summary>
        public bool IsPiggybackCapTruss { get; set; }

        public bool IsParapetAttachment
        {
            get { return Properties.ShapeStatus == ShapeClass.ParapetAttachment; }
        }

        /// <summary>
        /// A stacked rafter: a roof rafter on a ceiling joist.
        /// </summary>
        public bool IsStackedRafter
        {
            get { return IsStackedRoofRafter; }
        }

        public bool IsFloorTruss()
        {
            return IsFloor();
        }

        public bool IsValley()
        {
            return Type == TrussType.ValleyRafter;
        }

        /// <summary>
        /// A roof truss whose top chord lies level from end to end.
        /// </summary>
        public bool IsFlatRoofTruss()
        {
            if (TCPoints.Count < 2 || IsFloor())
            {
                return false;
            }
            for (int i = 1; i < TCPoints.Count; i++)
            {
                if (Math.Abs(TCPoints[i].Z - TCPoints[0].Z) > Units.ToleranceDistance)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A hip truss: sloped top chord planes on both sides of a level top.
        /// </summary>
        public bool IsHipTruss()
        {
            return TCPlanes.Count > 2 && GetHighestHorizontalTopLineSegment() != null;
        }

        public bool HasBC()
        {
            return IsAllowedBC() && BCPoints.Count > 0;
        }

        /// <summary>
        /// The highest top chord segment that lies level, or null.
        /// </summary>
        public LineSeg3D GetHighestHorizontalTopLineSegment()
        {
            LineSeg3D highest = null;
            foreach (TrussPlane plane in TCPlanes)
            {
                LineSeg3D chord = plane.ChordSegment;
                if (chord == null || Math.Abs(chord.StartPoint.Z - chord.EndPoint.Z) > Units.ToleranceDistance)
                {
                    continue;
                }
                if (highest == null || chord.StartPoint.Z > highest.StartPoint.Z)
                {
                    highest = chord;
                }
            }
            return highest;
        }

        /// <summary>
        /// The top chord's points a piggyback cap may rest on.
        /// </summary>
        public Point3DArray PiggybackSafeTCPoints
        {
            get { return TCPoints; }
        }

        public float TCDepth
        {
            get { return Properties.TopChordDepth; }
        }

        public float BCDepth
        {
            get { return Properties.BottomChordDepth; }
        }

        public float TCWidth
        {
            get { return Properties.TopChordWidth; }
        }

        public float BCWidth
        {
            get { return Properties.BottomChordWidth; }
        }

        /// <summary>
        /// The top chord's depth at its left end measured plumb: its depth over the cosine of its slope.
        /// </summary>
        public float TCLeftVerticalDepth
        {
            get { return VerticalDepth(TCDepth, TCPlanes); }
        }

        public float BCLeftVerticalDepth
        {
            get { return VerticalDepth(BCDepth, BCPlanes); }
        }

        private static float VerticalDepth(float depth, TrussPlaneCollection planes)
        {
            if (planes.Count == 0)
            {
                return depth;
            }
            return depth / (float)Math.Cos(planes[0].Pitch);
        }

        public float LeftOverHang
        {
            get { return LeftOH(false); }
        }

        public float RightOverHang
        {
            get { return RightOH(); }
        }

        /// <summary>
        /// How far the bottom chord runs past its first support at the left: from the profile's first
        /// bottom chord point to the start of the leftmost support, in the member's own coordinates.
        /// </summary>
        public float LeftCantilever
        {
            get
            {
                FPoint first;
                FPoint last;
                if (!SupportExtents(out first, out last) || TrussProfile.PBC.Count == 0)
                {
                    return 0f;
                }
                return Math.Max(0f, first.X - TrussProfile.PBC[0].X);
            }
        }

        public float RightCantilever
        {
            get
            {
                FPoint first;
                FPoint last;
                if (!SupportExtents(out first, out last) || TrussProfile.PBC.Count == 0)
                {
                    return 0f;
                }
                return Math.Max(0f, TrussProfile.PBC[TrussProfile.PBC.Count - 1].X - last.X);
            }
        }

        /// <summary>
        /// The start of the leftmost and the end of the rightmost active support of the member problem.
        /// </summary>
        private bool SupportExtents(out FPoint first, out FPoint last)
        {
            first = null;
            last = null;
            if (!HasMemberProblem)
            {
                return false;
            }
            foreach (IMemberConnectionBase support in MemberProblem.GetSupports())
            {
                if (!support.Active)
                {
                    continue;
                }
                FPoint begin = support.GetBegPoint();
                FPoint end = support.GetEndPoint();
                FPoint low = begin.X <= end.X ? begin : end;
                FPoint high = begin.X <= end.X ? end : begin;
                if (first == null || low.X < first.X)
                {
                    first = low;
                }
                if (last == null || high.X > last.X)
                {
                    last = high;
                }
            }
            return first != null;
        }

        /// <summary>
        /// The span of a rafter between its outermost bearings, and its overhangs past them.
        /// </summary>
        public float RafterSpan(out float leftOverhang, out float rightOverhang, bool centreToCentre)
        {
            leftOverhang = 0f;
            rightOverhang = 0f;
            if (!HasMemberProblem)
            {
                return 0f;
            }
            ArrayList bearings = new ArrayList();
            foreach (IMemberConnectionBase support in MemberProblem.GetSupports())
            {
                if (support is IMemberConnection connection && connection.Active && connection.ActualConnection != null)
                {
                    bearings.Add(connection.ActualConnection);
                }
            }
            if (bearings.Count < 2)
            {
                return 0f;
            }
            bearings.Sort(new BearingLocationSorter(tLineC.StartPoint));
            IConnection leftConnection;
            IConnection rightConnection;
            FindLeftRightConnectionsFromBearings(centreToCentre ? SpanMethod.CtrToCtr : SpanMethod.OutToOut, bearings, out leftConnection, out rightConnection);
            float span;
            CalculateSpanInfoFromBearings(leftConnection, rightConnection, out span, out leftOverhang, out rightOverhang);
            return span;
        }

        /// <summary>
        /// The span between the two supports and the truss's overhangs past them: measured where the
        /// supports' sides cross the truss's lines, or, for supports that run along the truss, from
        /// their outlines carried onto its centre line.
        /// </summary>
        private void CalculateSpanInfoFromBearings(IConnection leftConnection, IConnection rightConnection, out float span, out float leftOverhangLength, out float rightOverhangLength)
        {
            span = 0f;
            leftOverhangLength = 0f;
            rightOverhangLength = 0f;
            if (leftConnection == null || rightConnection == null)
            {
                return;
            }
            LineSeg leftSegment;
            LineSeg rightSegment;
            FPoint point1;
            FPoint point2;
            if (FindIntersectingSegmentFromSupporter(leftConnection.Supporter, out leftSegment)
                && FindIntersectingSegmentFromSupporter(rightConnection.Supporter, out rightSegment)
                && FindSpanInfoFromSegment(leftSegment, rightSegment, out span, out point1, out point2))
            {
                CalculateOverhangsFromLines(point1, point2, out leftOverhangLength, out rightOverhangLength);
                return;
            }
            CalculateSpanInfoFromConnectionsForParallelSupporters(leftConnection, rightConnection, out span, out leftOverhangLength, out rightOverhangLength);
        }
    }
}
