using Daldaren.Geometry;

namespace Daldaren.Entity
{
    /// <summary>
    /// A roof truss whose user-specified setback is measured from an origin along a line (part 088's
    /// auto-frame sets it where a template gives both), which no part declares: written from that caller.
    /// </summary>
    public interface IRoofTrussWithSetbackValue
    {
        /// <summary>
        /// Sets the truss's user-specified setback: the distance along the line from the origin to where
        /// the line crosses the truss's plan line.
        /// </summary>
        void UpdateUserSpecifiedSetback(FPoint origin, LineEq measureAlongLine);
    }

    public partial class RoofTrussEntity : IRoofTrussWithSetbackValue
    {
        /// <summary>
        /// A line that runs along the truss (crossing it nowhere) leaves the setback as it was.
        /// </summary>
        public void UpdateUserSpecifiedSetback(FPoint origin, LineEq measureAlongLine)
        {
            if (origin == null || measureAlongLine == null || tLineA == null)
            {
                return;
            }
            FPoint crossing;
            if (measureAlongLine.Intersect(new LineEq(tLineA), out crossing))
            {
                Properties.UserSpecifiedSetback = origin.Distance(crossing);
            }
        }
    }
}
