/*
 * Pairs one Point2D with a nullable IsEmpty flag. The two-argument constructor always sets
 * IsEmpty, while the parameterless one leaves both members null.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class AtticPoint
    {
        public Point2D Point { get; set; }
        public bool? IsEmpty { get; set; }
        public AtticPoint()
        {
        }
        public AtticPoint(Point2D point, bool isEmpty)
        {
            this.Point = point;
            this.IsEmpty = isEmpty;
        }
    }
}
