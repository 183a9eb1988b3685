// Added to the production geometry (part 038) for the BTL writer (part 174), which calls these.
namespace LormeNix.ProductionShared.Geometry
{
    public partial class LineEq
    {
        /// <summary>Whether the point lies on the line, within the distance tolerance.</summary>
        public bool IsPointOn(FPoint point)
        {
            return Distance(point) <= Tolerance.Distance;
        }
    }
}
