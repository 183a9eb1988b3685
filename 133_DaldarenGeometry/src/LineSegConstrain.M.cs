namespace Daldaren.Geometry
{
    public partial class LineSeg
    {
        /// <summary>
        /// The point projected onto the segment's line, snapped to the nearer end when
        /// <paramref name="onSegment"/> comes in true and the projection falls off the segment (as
        /// ConstrainPoint(point, toSegment) does); <paramref name="onSegment"/> goes out true when
        /// the point given back lies on the segment (part 204 moves a metal tie plate onto its
        /// member's side only then).
        /// </summary>
        public FPoint ConstrainPoint(FPoint point, ref bool onSegment)
        {
            FPoint constrained = ConstrainPoint(point, onSegment);
            onSegment = PointOn(constrained);
            return constrained;
        }
    }
}
