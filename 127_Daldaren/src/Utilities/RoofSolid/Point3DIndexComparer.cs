/*
 * Orders Point3DIndex items by ascending Z, with no tolerance for equal heights.
 */
namespace Daldaren.Utilities.RoofSolid
{
	using System.Collections.Generic;

	public class Point3DIndexComparer : IComparer<Point3DIndex>
	{
		int IComparer<Point3DIndex>.Compare(Point3DIndex point1, Point3DIndex point2)
		{
			return point1.Z.CompareTo(point2.Z);
		}
	}
}
