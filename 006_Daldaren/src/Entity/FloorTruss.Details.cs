using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.ModeledTruss.Details;

// Members of the floor truss that its files call and no file holds: an end lengthened by its face,
// its engineering lines' mask, its top at a place, its chords in its elevation, the cut verticals of
// a short end, its cantilevers (the widths of its cantilever end details), its interior ends, its
// wide bearings and the side of a strongback's verticals.
namespace Daldaren.Entity
{
    internal partial class FloorTruss
    {
        /// <summary>
        /// The shortest web detail made between two details: a web shorter than this is left out.
        /// </summary>
        private static float MinWebDetailLength
        {
            get { return Units.ToleranceDistance; }
        }

        /// <summary>
        /// The width the truss gives a structural it supports: its width in plan.
        /// </summary>
        public float SupportingWidth
        {
            get { return Properties.FloorTrussWidth; }
        }

        /// <summary>
        /// Lengthens the truss at its start or end face by a length (negative: shortens it).
        /// </summary>
        public void ExtendByLength(FaceType face, float length)
        {
            ExtendByLength(face == FaceType.Start ? 0 : 1, length);
        }

        /// <summary>
        /// The switch mask of the truss engineering lines of its entity type.
        /// </summary>
        private Mask EngineeringSwitchMask
        {
            get { return EntityTypeMasksCache.EngineeringSwitchMasks.GetMask(FamilyType.TrussEngineeringAnalyzerGuide, EntityTypeID, true); }
        }

        /// <summary>
        /// The height of the truss's top at a place in plan: its floor's top, all along it.
        /// </summary>
        private float GetTopHeightAtLocation(FPoint location)
        {
            return TopHeight;
        }

        /// <summary>
        /// The top chord in the truss's elevation (x along it from its start, y up from its bottom).
        /// </summary>
        public IList<FPoint> TopProfilePoints
        {
            get { return new List<FPoint> { new FPoint(0, Properties.TrussDepth), new FPoint(RefSegment.Length(), Properties.TrussDepth) }; }
        }

        /// <summary>
        /// The bottom chord in the truss's elevation.
        /// </summary>
        public IList<FPoint> BottomProfilePoints
        {
            get { return new List<FPoint> { new FPoint(0, 0), new FPoint(RefSegment.Length(), 0) }; }
        }

        /// <summary>
        /// How the verticals that cut the top chord at a short end split: the short end verticals
        /// first (in the bottom chord's ribbon), then the end verticals (in the top chord), no more
        /// than there are of each.
        /// </summary>
        private static void CalculateNumberOfCutVerticals(int cutTopChordByVerticals, int shortEndVerticals, int endVerticals,
            out int verticalsInBottomChord, out int verticalsInTopChord)
        {
            verticalsInBottomChord = Math.Max(0, Math.Min(cutTopChordByVerticals, shortEndVerticals));
            verticalsInTopChord = Math.Max(0, Math.Min(cutTopChordByVerticals - verticalsInBottomChord, endVerticals));
        }

        /// <summary>
        /// The cantilevers at the start and the end: the widths of the cantilever end details nearer
        /// each; none, zero.
        /// </summary>
        private void GetCantileverLengths(out float leftCantilever, out float rightCantilever)
        {
            leftCantilever = 0f;
            rightCantilever = 0f;
            LineSeg refSegment = RefSegment;
            foreach (FloorTrussDetail detail in TrussDetails.OfType<FloorTrussDetail>()
                .Where(d => d.DetailType == FloorTrussDetail.FloorTrussDetailType.CantileverEndDetail))
            {
                if (detail.Location.Distance(refSegment.StartPoint) <= detail.Location.Distance(refSegment.EndPoint))
                    leftCantilever = detail.Width;
                else
                    rightCantilever = detail.Width;
            }
        }

        /// <summary>
        /// Whether an end of the truss stands inside its floor's outline (an interior corner), not on
        /// its edge.
        /// </summary>
        private bool IsInteriorEnd(FPoint end)
        {
            PolygonN outline = ParentFloor?.PlanPolygon;
            return outline != null && outline.IsPointInside(end, false, Units.ToleranceDistance);
        }

        /// <summary>
        /// Whether a bearing detail is wider than a foot and a half: its webs stop at its edges, and
        /// a web detail of its own spans it.
        /// </summary>
        private static bool IsWideBearingDetail(FloorTrussDetail detail)
        {
            return (detail.DetailType == FloorTrussDetail.FloorTrussDetailType.BottomChordEndDetail
                    || detail.DetailType == FloorTrussDetail.FloorTrussDetailType.BottomChordIntermediateDetail)
                && detail.Width.IsGreaterThan(FootAndHalf, Units.ToleranceDistance);
        }

        /// <summary>
        /// The side of the truss a strongback accessory lies on, where its detail's verticals go.
        /// </summary>
        private StrongbackVerticalsHorizontalPlacement GetVerticalsPlacementOptionForStrongbackDetail(IFloorTrussAccessory accessory)
        {
            PolygonN outline = accessory.PlanPolygon;
            if (outline == null || outline.NumPoints == 0)
                return StrongbackVerticalsHorizontalPlacement.LeftSide;
            float x = outline.Points.Average(p => p.X), y = outline.Points.Average(p => p.Y);
            LineSeg refSegment = RefSegment;
            float across = (refSegment.EndPoint.X - refSegment.StartPoint.X) * (y - refSegment.StartPoint.Y)
                - (refSegment.EndPoint.Y - refSegment.StartPoint.Y) * (x - refSegment.StartPoint.X);
            return across >= 0 ? StrongbackVerticalsHorizontalPlacement.LeftSide : StrongbackVerticalsHorizontalPlacement.RightSide;
        }
    }

    internal partial class FloorTruss
    {
        /// <summary>
        /// The flush beams the truss hangs from at an end, by the beam's id: the beam's width (its
        /// plies' width).
        /// </summary>
        private readonly Dictionary<Guid, float> _flushBeamConnections = new Dictionary<Guid, float>();

        /// <summary>
        /// The connections in which the truss is carried.
        /// </summary>
        public IEnumerable<IConnection> BearingConnectionObjects
        {
            get
            {
                return ContainingJob?.ConnectionManager?.GetAllConnectionInvolvingSupported(this) ?? Enumerable.Empty<IConnection>();
            }
        }

        /// <summary>
        /// Whether the connection holds the truss by its end face (a flush hanger at a beam's side),
        /// not under its bottom chord.
        /// </summary>
        public bool IsFlushEndConnection(IConnection connection)
        {
            ContactSurface surface = connection.SupportedSurface;
            return surface != null && (surface.Face == ContactFaceType.Start || surface.Face == ContactFaceType.End
                || surface.Face == ContactFaceType.StartCut || surface.Face == ContactFaceType.EndCut);
        }

        /// <summary>
        /// The bearings that carry the truss in its job.
        /// </summary>
        public IEnumerable<IBearing> GetActiveBearings()
        {
            IJob job = ContainingJob;
            if (job?.ConnectionManager == null)
                return Enumerable.Empty<IBearing>();
            return job.ConnectionManager.GetAllBearings(job).GetConstantSupportedBearings(this);
        }

        /// <summary>
        /// A bottom chord bearing detail at a place on the truss (the edge of a cantilever's
        /// backspan support), with its floor's settings.
        /// </summary>
        private FloorTrussDetail CreateBearingEdgeDetail(FPoint location)
        {
            return new FloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.BottomChordIntermediateDetail)
            {
                Properties = ParentFloor.Properties.TrussFramingProps.BottomChordIntermediateDetailProps.CreateCopy(),
                Location = location
            };
        }

        /// <summary>
        /// Whether two details touch or overlap along the reference segment, with the stretch they
        /// share (measured from the segment's start; empty when they only touch).
        /// </summary>
        private static bool DetailsTouchOrOverlap(FloorTrussDetail first, FloorTrussDetail second, LineSeg refSeg, FloorTruss truss,
            out float overlapStart, out float overlapEnd)
        {
            float firstCentre = refSeg.StartPoint.Distance(first.Location);
            float secondCentre = refSeg.StartPoint.Distance(second.Location);
            overlapStart = Math.Max(firstCentre - first.Width / 2, secondCentre - second.Width / 2);
            overlapEnd = Math.Min(firstCentre + first.Width / 2, secondCentre + second.Width / 2);
            return overlapEnd > overlapStart - Units.ToleranceDistance;
        }

        /// <summary>
        /// Whether a detail touches or overlaps one of the details that is not a cantilever end.
        /// </summary>
        private static bool DoesOverlapExistingNonCantileverDetail(FloorTrussDetail detail, List<IFloorTrussDetail> details, LineSeg refSeg, FloorTruss truss)
        {
            return details.OfType<FloorTrussDetail>().Any(other => other != detail
                && other.DetailType != FloorTrussDetail.FloorTrussDetailType.CantileverEndDetail
                && DetailsTouchOrOverlap(detail, other, refSeg, truss, out _, out _));
        }
    }

    public partial class KeyFloorTrussDetail
    {
        /// <summary>
        /// Whether the key's short end verticals and gap are still to be worked out (once, when the
        /// key is made).
        /// </summary>
        public bool CalculateShortEndVerticalsAndGap { get; set; } = true;
    }
}
