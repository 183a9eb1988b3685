// Where the floor truss's loads show in its elevation, which no file of the part holds: written
// from the contract its class names and as part 087's first files place a member's loads. In the
// truss's elevation x runs along its reference segment from its start and y up from its bottom
// (its profile points are laid so).
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    internal partial class FloorTruss
    {
        /// <summary>
        /// Loads are laid out along the truss's reference segment.
        /// </summary>
        public LineSeg PlanViewLoadingSegment
        {
            get { return RefSegment; }
        }

        /// <summary>
        /// A line load shows at the truss's top when its support on this truss takes it on the top
        /// chord, else at its bottom, over the stretch of the truss it covers.
        /// </summary>
        public LineSeg GetElevationViewLocation(ILineLoadEx lineLoad, out bool above)
        {
            above = LoadIsOnTopChord(lineLoad.LoadSupports);
            float y = above ? Properties.TrussDepth : 0f;
            LineSeg load = lineLoad.LineLoadLineSeg;
            return new LineSeg(new FPoint(DistanceAlong(load.StartPoint), y), new FPoint(DistanceAlong(load.EndPoint), y));
        }

        /// <summary>
        /// A point load shows at the truss's top or bottom, as a line load does, on the chord's
        /// horizontal line.
        /// </summary>
        public FPoint GetElevationViewLocation(IPointLoadEx pointLoad, out bool above, out LineEq supportLineEq)
        {
            above = LoadIsOnTopChord(pointLoad.LoadSupports);
            float y = above ? Properties.TrussDepth : 0f;
            supportLineEq = new LineEq(new FPoint(0f, y), 0f);
            return new FPoint(DistanceAlong(pointLoad.Location.Point2D()), y);
        }

        /// <summary>
        /// Loads are scaled to the truss's span.
        /// </summary>
        public void GetLoadingScaleInformation(out float span)
        {
            span = Span;
        }

        /// <summary>
        /// The loads shown are redrawn with the truss.
        /// </summary>
        public void UpdateLoadsInView()
        {
            Parent.EntityChanged(this, Daldaren.Shared.EntityChangeType.NeedsRegenerated);
        }

        private bool LoadIsOnTopChord(System.Collections.Generic.IEnumerable<ILoadSupport> supports)
        {
            ILoadSupport support = supports.FirstOrDefault(s => s.SupportingEntity == this);
            return support != null && support.ApplicationLocation == ChordTypes.TopChord;
        }

        /// <summary>
        /// The distance from the truss's start to the point's projection on its reference line,
        /// negative before its start.
        /// </summary>
        private float DistanceAlong(FPoint point)
        {
            LineSeg refSegment = RefSegment;
            FPoint projected = new LineEq(refSegment).Project(point);
            float fromStart = refSegment.StartPoint.Distance(projected);
            float fromEnd = refSegment.EndPoint.Distance(projected);
            return fromEnd > refSegment.Length() && fromEnd > fromStart ? -fromStart : fromStart;
        }
    }
}
