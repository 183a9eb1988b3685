/*
 * Pairs a 3D point with an integer index that only the constructor sets; X, Y and Z read through
 * Point, which can be replaced.
 */
namespace Daldaren.Utilities.RoofSolid
{
	using Daldaren.Geometry;

	public class Point3DIndex
	{
		private int index;

		public int Index
		{
			get { return this.index; }
		}

		public Point3D Point { get; set; }

		public float X
		{
			get { return this.Point.X; }
		}

		public float Y
		{
			get { return this.Point.Y; }
		}

		public float Z
		{
			get { return this.Point.Z; }
		}

		public Point3DIndex(float x, float y, float z, int i)
		{
			this.Point = new Point3D(x, y, z);
			this.index = i;
		}
	}
}
