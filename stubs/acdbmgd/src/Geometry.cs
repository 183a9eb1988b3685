// Stand-in for RealDWG's Autodesk.AutoCAD.Geometry (points, vectors, collections, matrices):
// only the members part 113 calls.
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Geometry
{
	public struct Point2d
	{
		public Point2d(double x, double y) { X = x; Y = y; }
		public double X { get; }
		public double Y { get; }
	}

	public struct Point3d
	{
		public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
		public double X { get; }
		public double Y { get; }
		public double Z { get; }

		public Point3d TransformBy(Matrix3d m)
		{
			return new Point3d(m[0, 0] * X + m[0, 1] * Y + m[0, 2] * Z + m[0, 3],
				m[1, 0] * X + m[1, 1] * Y + m[1, 2] * Z + m[1, 3],
				m[2, 0] * X + m[2, 1] * Y + m[2, 2] * Z + m[2, 3]);
		}
	}

	public struct Vector3d
	{
		public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
		public double X { get; }
		public double Y { get; }
		public double Z { get; }
	}

	public class LineSegment2d
	{
		public LineSegment2d(Point2d start, Point2d end) { StartPoint = start; EndPoint = end; }
		public Point2d StartPoint { get; }
		public Point2d EndPoint { get; }
	}

	public class CoordinateSystem3d
	{
		public CoordinateSystem3d(Point3d origin, Vector3d xAxis, Vector3d yAxis) { Origin = origin; Xaxis = xAxis; Yaxis = yAxis; }
		public Point3d Origin { get; }
		public Vector3d Xaxis { get; }
		public Vector3d Yaxis { get; }
	}

	/// <summary>A 4x4 affine transform, identity when default.</summary>
	public struct Matrix3d
	{
		private double[] values;

		public Matrix3d(double[] values) { this.values = values; }

		public double this[int row, int column]
		{
			get { return values == null ? (row == column ? 1 : 0) : values[row * 4 + column]; }
		}
	}

	public class Point3dCollection : List<Point3d> { }

	public class Int32Collection : List<int>
	{
		public Int32Collection() { }
		public Int32Collection(int capacity) : base(capacity) { }
	}
}
