using System;

namespace LormeNix.Geometry
{
	/// <summary>
	/// Base class for all linear entities (lines and line segments).
	/// </summary>
	[Serializable]
	public abstract class LinearEntity2D
	{
		public abstract Vector2D Direction();
		public abstract Point2D PointOnLine();
		/// <summary>
		/// Parameter 0 gives PointOnLine and 1 adds the whole Direction; for segments, 0..1 covers
		/// Start to End.
		/// </summary>
		public Point2D PointOnLine(float parameterOfPoint)
		{
			return PointOnLine() + parameterOfPoint * Direction();
		}
		public abstract bool IsSegment();
		public abstract void TranslateBy(Vector2D vector);
		/// <summary>
		/// Segments override nothing here, so the infinite line passes through Start with direction
		/// End - Start.
		/// </summary>
		public virtual Line2D InfiniteLine()
		{
			return new Line2D(PointOnLine(), Direction());
		}
	}
}
