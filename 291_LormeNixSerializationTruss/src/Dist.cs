/*
 * Holds an optional from-left flag and two optional distances. A null FromLeft is a third state
 * alongside true and false.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class Dist
    {
        public bool? FromLeft { get; set; }
        public double? Dist1 { get; set; }
        public double? Dist2 { get; set; }

        public Dist()
        {

        }

        public Dist(bool? fromLeft, double? dist1, double? dist2)
        {
            FromLeft = fromLeft;
            Dist1 = dist1;
            Dist2 = dist2;
        }
    }
}
