/*
 * Describes one wind roof zone span: a nullable zone kind, direction and slope category, plus
 * start and end points, set through properties or the constructor.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class WindRoofZone
    {
        public RoofZone? Zone { get; set; }
        public PosDirecEnum? Dir { get; set; }
        /// <summary>
        /// Start and End are stored as passed; nothing checks their order or that they differ.
        /// </summary>
        public Point2D Start { get; set; }
        public Point2D End { get; set; }
        public RoofSlopeCatergory? RoofSlopeCatergory { get; set; }

        public WindRoofZone() { }

        public WindRoofZone(RoofZone? zone, PosDirecEnum? dir, Point2D start, Point2D end, RoofSlopeCatergory? roofSlopeCatergory)
        {
            Zone = zone;
            Dir = dir;
            Start = start;
            End = end;
            RoofSlopeCatergory = roofSlopeCatergory;
        }
    }
}
