// The floor truss's own state that its files read and none holds (no constructor nor serialization
// of the truss is in any file): its labels, its member problem and design data, the version of the
// file it was read from, its cantilevers and depth, and a detail's place along it. Written from its
// callers in the part's files and from part 202's roof truss, which holds the same.
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    internal partial class FloorTruss
    {
        /// <summary>
        /// The layouts of the truss's saved data, oldest first; the cleanup after a job is loaded
        /// brings a truss read from an older layout up to the current one.
        /// </summary>
        public enum SerializedVersion
        {
            Version_1 = 1,
            Version_2,
            Version_3,
            Version_4,
            Version_5,
            Version_6,
            Version_7,
            Version_8,
            Version_9,
            Version_10,
            Version_11,
            Version_12,
            Version_13,
            Current = Version_13
        }

        /// <summary>
        /// The layout of the file the truss was read from (Current for a new truss).
        /// </summary>
        public SerializedVersion FileSerializedVersion { get; set; } = SerializedVersion.Current;

        /// <summary>
        /// The truss's label, and its label in a cassette's elevation; null before one is made.
        /// </summary>
        public ILabel Label
        {
            get { return label; }
            set { label = value; }
        }

        private ILabel label;

        public ILabel CassetteElevationLabel { get; set; }

        /// <summary>
        /// The truss as the analysis sees it, or null before one is made for it.
        /// </summary>
        public IMemberProblem MemberProblem { get; set; }

        public bool HasMemberProblem
        {
            get { return MemberProblem != null; }
        }

        /// <summary>
        /// The design's entities and data kept for the truss.
        /// </summary>
        public ITrussDesignDataCache DesignDataCache { get; protected set; }

        /// <summary>
        /// The lengths the truss runs past its bearings at its start and its end.
        /// </summary>
        public float LeftCantilever { get; set; }

        public float RightCantilever { get; set; }

        /// <summary>
        /// The truss's depth, top of the top chord to bottom of the bottom chord.
        /// </summary>
        public float DepthOfTruss
        {
            get { return Properties.TrussDepth; }
        }

        /// <summary>
        /// Where a detail between two distances from the truss's start stands: half way between them,
        /// on the truss's reference segment.
        /// </summary>
        public FPoint GetDetailLocation(float minDistFromStart, float maxDistFromStart)
        {
            return RefSegment.FindPointDistFromEnd((minDistFromStart + maxDistFromStart) / 2);
        }

        /// <summary>
        /// The unit direction of the truss in plan, from its start to its end.
        /// </summary>
        public FPoint TrussAxis
        {
            get
            {
                LineSeg refSegment = RefSegment;
                float length = refSegment.Length();
                return new FPoint((refSegment.EndPoint.X - refSegment.StartPoint.X) / length, (refSegment.EndPoint.Y - refSegment.StartPoint.Y) / length);
            }
        }

        /// <summary>
        /// The height of the underside of the truss's top chord plies.
        /// </summary>
        public float BottomOfTopChord()
        {
            return TopHeight - Properties.TotalTopChordDepth;
        }

        /// <summary>
        /// The end details at the truss's start and at its end, or null where it has none.
        /// </summary>
        public void GetEndDetails(out FloorTrussDetail leftDetail, out FloorTrussDetail rightDetail)
        {
            leftDetail = EndDetails(true).OfType<FloorTrussDetail>().FirstOrDefault();
            rightDetail = EndDetails(false).OfType<FloorTrussDetail>().FirstOrDefault();
        }

        /// <summary>
        /// A foot and a half (18 in), in internal units: a wider intermediate detail is placed by
        /// half its width.
        /// </summary>
        private static float FootAndHalf
        {
            get { return Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(18f, Daldaren.Shared.Units.LengthUnits.Inches); }
        }

        /// <summary>
        /// Whether the truss has a length to build.
        /// </summary>
        public bool HasValidLength
        {
            get { return RefSegment.Length() > Daldaren.Shared.Units.ToleranceDistance; }
        }

        /// <summary>
        /// Whether any of the details is a top chord step.
        /// </summary>
        private static bool ContainsStep(IEnumerable<IFloorTrussDetail> details)
        {
            return details.OfType<FloorTrussDetail>().Any(detail => detail.DetailType == FloorTrussDetail.FloorTrussDetailType.TopChordStepDetail);
        }

        /// <summary>
        /// The end (0 the start, 1 the end) nearer to a place on the truss.
        /// </summary>
        public int GetClosestEndToDetail(FPoint location)
        {
            return RefSegment[0].DistanceSq(location) <= RefSegment[1].DistanceSq(location) ? 0 : 1;
        }

        /// <summary>
        /// Lengthens the truss at one end (0 the start, 1 the end) by a length along it (a negative
        /// length shortens it); its cuts at that end are squared again.
        /// </summary>
        public void ExtendByLength(int end, float length)
        {
            LineSeg refSegment = RefSegment;
            FPoint moved = refSegment.FindPointDistFromEnd(-length, end);
            var extended = end == 0 ? new LineSeg(moved, refSegment.EndPoint) : new LineSeg(refSegment.StartPoint, moved);
            UpdateReferenceSegment(extended, null, null);
        }

        /// <summary>
        /// The truss's detail made against another truss (a key), or null.
        /// </summary>
        public IFloorTrussDetail FindTrussDetail(FloorTruss otherTruss)
        {
            return TrussDetails.FirstOrDefault(detail => detail.ConnectionObject == otherTruss);
        }

        /// <summary>
        /// The detail of a kind made against a structural at a place (within tolerance), or null.
        /// </summary>
        private static FloorTrussDetail FindTrussDetail(IEnumerable<IFloorTrussDetail> details, IStructural connectedObject, FPoint location,
            FloorTrussDetail.FloorTrussDetailType detailType)
        {
            return details.OfType<FloorTrussDetail>().FirstOrDefault(detail => detail.ConnectionObject == connectedObject
                && detail.DetailType == detailType && detail.Location.Distance(location) < Daldaren.Shared.Units.ToleranceDistance);
        }
    }
}
