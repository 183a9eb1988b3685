// Added to the production geometry (part 038) for the BTL and WUP writers (parts 174, 177), which call these.
namespace LormeNix.ProductionShared.Geometry
{
    public partial class LineEq
    {
        /// <summary>Whether the point lies on the line, within the distance tolerance.</summary>
        public bool IsPointOn(FPoint point)
        {
            return IsPointOn(point, Tolerance.Distance);
        }

        public bool IsPointOn(FPoint point, float tolerance)
        {
            return Distance(point) <= tolerance;
        }
    }
}
