namespace LormeNix.Common.Primitive
{
    /// <summary>
    /// A point in the plane, in feet. The import gives a truss's detail stud spacing as a point with
    /// the same spacing both ways, and its areas as points; lengths below <see cref="Tolerance"/>
    /// count as zero.
    /// </summary>
    public class Point
    {
        /// <summary>
        /// The length below which a coordinate or a piece's size counts as zero.
        /// </summary>
        public const double Tolerance = 1e-6;

        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// A point with both coordinates the same (a spacing that holds both ways).
        /// </summary>
        public Point(double xy)
            : this(xy, xy)
        {
        }

        public double X { get; }

        public double Y { get; }
    }
}
