using Daldaren.Geometry;

// What part 283's ShopNet export reads of a design member in a wall's truss header: its outline.
namespace Daldaren.Entity
{
    public partial class TrussDesignMember
    {
        /// <summary>
        /// The member's outline in structure coordinates (moved by the truss's offset and its
        /// cap's, as its reference segment), without repeated points; an empty outline for a
        /// member without one.
        /// </summary>
        public PolygonN SimplePolygon
        {
            get
            {
                PolygonN outline = new PolygonN();
                var polygon = Member?.Polygon;
                if (polygon == null)
                    return outline;
                FPoint offset = ParentTrussProfile == null ? new FPoint(0, 0) : ParentTrussProfile.MessyOffset + ParentTrussProfile.CapOriginOffset;
                foreach (var point in polygon)
                {
                    outline.AddPoint(new FPoint(point.X + offset.X, point.Y + offset.Y));
                }
                return outline.NumPoints > 0 ? outline.RemovedDuplicatePoints(Daldaren.Shared.Units.ToleranceDistance) : outline;
            }
        }
    }
}
