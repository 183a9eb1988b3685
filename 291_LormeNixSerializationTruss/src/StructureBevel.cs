/*
 * Holds a bevel as a point, a start and end point, and a plane; all are nullable and are set
 * either after the empty constructor or all at once.
 */
#nullable enable
namespace LormeNix.Serialization.Truss
{
    public sealed class StructureBevel
    {
        public Point2D? Point { get; set; }
        public Point2D? Start { get; set; }
        public Point2D? End { get; set; }
        public Plane? Plane { get; set; }

        public StructureBevel()
        {
        }

        public StructureBevel(Point2D? point, Point2D? start, Point2D? end, Plane? plane)
        {
            Point = point;
            Start = start;
            End = end;
            Plane = plane;
        }
    }
}
