using System.Linq;

namespace Daldaren.Geometry
{
    public partial class PolygonN
    {
        /// <summary>
        /// The pieces of the segment that lie inside the polygon, within the segment's own tolerance
        /// (part 215's repair scab clips its hatch lines so).
        /// </summary>
        public LineSeg[] FindLineSegments(LineSeg LSeg)
        {
            return FindLineSegments(LSeg, LSeg.Tolerance).Cast<LineSeg>().ToArray();
        }
    }
}
