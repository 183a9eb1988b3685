using System;

namespace LormeNix.Geometry
{
	/// <summary>
	/// Base class for all linear entities (lines and line segments).
	/// </summary>
	[Serializable]
	public abstract class LinearEntity3D
	{
		public abstract Vector3D Direction();
		public abstract Point3D PointOnLine();
		public abstract bool IsSegment();
		public abstract void TranslateBy(Vector3D vector);
		public abstract void TransformBy(TransformationMatrix transform);
		/// <summary>
		/// The result has the same anchor and direction, and a segment's direction keeps its
		/// length.
		/// </summary>
		public virtual Line3D InfiniteLine()
		{
			return new Line3D(PointOnLine(), Direction());
		}
	}
}
