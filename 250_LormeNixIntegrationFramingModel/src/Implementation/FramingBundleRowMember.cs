/*
 * Settable implementation of IFramingBundleRowMember with public setters for every property.
 */
using LormeNix.Geometry;

namespace LormeNix.Integration.FramingModel.Implementation
{
    public class FramingBundleRowMember: IFramingBundleRowMember
    {
        public string ModelItemId { get; set; }
        public string Name { get; set; }
		public BundleRowMemberType RowMemberType { get;  set; }
		public bool IsOnFrontLine { get; set; }
		public bool IsOnBackLine { get; set; }
		public int PositionInRow { get; set; }
		public float RotationAngle { get; set; }
		/// <summary>
		/// Both outlines start as new default-constructed Polygon2D instances rather than null, so
		/// readers need no null check unless a setter assigns null.
		/// </summary>
		public Polygon2D PlanPolygon { get; set; } = new Geometry.Polygon2D();
		public Polygon2D ElevationPolygon { get; set; } = new Geometry.Polygon2D();
    }
}
