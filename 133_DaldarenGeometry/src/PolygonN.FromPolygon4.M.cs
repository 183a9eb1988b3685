namespace Daldaren.Geometry
{
    public partial class PolygonN
    {
        /// <summary>
        /// A four-sided polygon taken as a polygon of its four corners (as the PolygonN(Polygon4)
        /// constructor makes it; part 204 reads an opening's hole extents so); null stays null.
        /// </summary>
        public static implicit operator PolygonN(Polygon4 poly4)
        {
            return poly4 == null ? null : new PolygonN(poly4);
        }
    }
}
