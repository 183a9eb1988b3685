// Whether two segments meet and whether a point lies on a segment, as part 006's floor truss asks
// (the sides of its supporters against its reference segment).
namespace Daldaren.Geometry
{
	public partial class LineSeg
	{
		/// <summary>
		/// Whether the segments cross or touch, their end points included.
		/// </summary>
		public bool Intersects(LineSeg other)
		{
			FPoint crossing;
			return Intersect(other, out crossing, false);
		}

		/// <summary>
		/// Whether the point lies on the segment, within the tolerance.
		/// </summary>
		public bool Contains(FPoint point, float tolerance)
		{
			return PointOn(point, tolerance);
		}
	}
}
