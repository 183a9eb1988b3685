/*
 * Stores a line as two Point2D endpoints, Fpt1 and Fpt2, with no check that they differ.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class ShearLine
    {
        public ShearLine()
        { }

        public ShearLine(Point2D fpt1, Point2D fpt2)
        {
            Fpt1 = fpt1;
            Fpt2 = fpt2;
        }

        public Point2D Fpt1 { get; set; }
        public Point2D Fpt2 { get; set; }
    }
}
