using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using LormeNix.ModeledTruss;

// The roof truss is one of the suite's basic trusses (part 323's IBasicTruss): parts 088, 185, 186,
// 204, 207 and 329 find, label and read job trusses by it. What the roof truss already holds under
// its own names is given here; the rest is worked out from its chords, plan lines and hoist zones.
namespace Daldaren.Entity
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here

    public partial class RoofTrussEntity : IBasicTruss
    {
        /// <summary>
        /// The depth of the truss's material as its labels give it: the bottom chord's (as a wall's
        /// truss header gives its own); a wall's header side reads a bearing truss's contact by it.
        /// </summary>
        public float MaterialDepthForLabelling
        {
            get { return BCDepth; }
        }

        /// <summary>
        /// The top chord's outline points in the truss's profile (x along the truss, y up), in the
        /// order of TCPoints.
        /// </summary>
        public FPointArray TopProfilePoints
        {
            get { return ToProfilePoints(TCPoints); }
        }

        LineSegArray IBasicTruss.TopChordProfileSegments
        {
            get { return GetNonCoincidentSegments(TopProfilePoints); }
        }

        LineSegArray IBasicTruss.BottomChordProfileSegments
        {
            get { return GetNonCoincidentSegments(BottomProfilePoints); }
        }

        /// <summary>
        /// A chord's profile as segments: points closer than 0.001 are skipped, vertical segments are
        /// never kept, and a segment that joins the line of the last kept one replaces it (as a wall's
        /// truss header gives its chords).
        /// </summary>
        private static LineSegArray GetNonCoincidentSegments(FPointArray points)
        {
            LineSegArray segments = new LineSegArray();
            LineSeg previousSegment = null;
            for (int i = 0; i < points.Count - 1; i++)
            {
                if (points[i].Equal(points[i + 1], 0.001f))
                    continue;

                LineSeg segment = new LineSeg(points[i], points[i + 1]);
                if (previousSegment != null && segment.UnionLine(previousSegment))
                    segments.RemoveAt(segments.Count - 1);

                if (!segment.IsVertical(Units.ToleranceDistance))
                {
                    segments.Add(segment);
                    previousSegment = segment;
                }
            }
            return segments;
        }

        /// <summary>
        /// Orders the trusses by the hoist zones they lie in: by how many, then by the zones' IDs; 0
        /// when both lie in the same zones. A truss that exposes no hoist zones lies in none.
        /// </summary>
        int IBasicTruss.CompareHoistZones(IBasicTruss otherTruss)
        {
            List<Guid> mine = HoistZones.Select(zone => zone.HoistZoneID).OrderBy(id => id).ToList();
            List<Guid> others = otherTruss is IExposesHoistZoneTrussData exposes && exposes.HoistZones != null
                ? exposes.HoistZones.Select(zone => zone.HoistZoneID).OrderBy(id => id).ToList()
                : new List<Guid>();
            int result = mine.Count.CompareTo(others.Count);
            for (int i = 0; result == 0 && i < mine.Count; i++)
            {
                result = mine[i].CompareTo(others[i]);
            }
            return result;
        }

        /// <summary>
        /// Orders the trusses by the mechanical zones they carry: a roof truss carries none, so it
        /// matches a truss with none and comes before one with any.
        /// </summary>
        int IBasicTruss.CompareMechanicalZones(IBasicTruss otherTruss)
        {
            int others = otherTruss is IModeledTruss modeled && modeled.MechanicalZones != null
                ? modeled.MechanicalZones.Count()
                : 0;
            return 0.CompareTo(others);
        }

        /// <summary>
        /// Whether the label is the truss's own.
        /// </summary>
        public bool IsMyLabel(ILabel label)
        {
            return label != null && label == Label;
        }

        /// <summary>
        /// The truss's label may be moved along the truss's centre line in plan.
        /// </summary>
        public LineSeg GetLabelPositionConstraintSegment(ILabel label, Daldaren.Shared.ViewType vt)
        {
            return IsMyLabel(label) ? tLineC : null;
        }

        /// <summary>
        /// The truss's label lies at the middle of the truss in plan, between its two plan lines,
        /// along the truss and kept readable; the label's own place when the truss has no lines yet.
        /// </summary>
        public LocationLabel GetDefaultLabelLocation(ILabel label)
        {
            if (tLineA == null || tLineB == null || tLineA.Length() < Units.ToleranceDistance)
            {
                return new LocationLabel(label.Location);
            }
            LineEq along = new LineEq(tLineA);
            return LocationLabel.ComputeLocationAndAngle(
                along,
                new LineEq(tLineA), new LineEq(tLineB),
                along.Perpendicular(tLineA.StartPoint), along.Perpendicular(tLineA.EndPoint),
                0.5f);
        }
    }
}
