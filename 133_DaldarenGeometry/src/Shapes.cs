namespace Daldaren.Geometry
{
    /// <summary>
    /// A shape that trim and extend commands cut or reach to (part 193's CAD linears hand them out).
    /// </summary>
    public interface IShape
    {
    }

    /// <summary>
    /// A piece of a trimmed shape, from its first to its last point.
    /// </summary>
    public interface ISegmentShape : IShape
    {
        FPoint FirstPoint { get; }

        FPoint LastPoint { get; }
    }

    /// <summary>
    /// The endless line through a segment: what an extend reaches to.
    /// </summary>
    public class LineEqShape : IShape
    {
        public LineEqShape(LineSeg segment)
        {
            Line = new LineEq(segment);
        }

        public LineEq Line { get; }
    }

    /// <summary>
    /// A straight segment: what a trim cuts.
    /// </summary>
    public class LineSegShape : ISegmentShape
    {
        public LineSegShape(LineSeg segment)
        {
            Segment = new LineSeg(segment);
        }

        public LineSeg Segment { get; }

        public FPoint FirstPoint
        {
            get { return Segment[0]; }
        }

        public FPoint LastPoint
        {
            get { return Segment[1]; }
        }
    }

    /// <summary>
    /// A chain of segments (a single line gives a chain of one).
    /// </summary>
    public class PolySegShape : ISegmentShape
    {
        public PolySegShape(LineSeg segment)
        {
            Points = new[] { segment[0], segment[1] };
        }

        public FPoint[] Points { get; }

        public FPoint FirstPoint
        {
            get { return Points[0]; }
        }

        public FPoint LastPoint
        {
            get { return Points[Points.Length - 1]; }
        }
    }
}
