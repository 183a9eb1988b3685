/*
 * Finds a bearing width from six corner points. It sorts the points by elevation, pairs points
 * that share a plan position, and returns the shorter of two edges measured from one chosen
 * corner. The sort reorders the caller's array in place, and indices 0 to 5 are read, so at least
 * six points are needed.
 */
namespace Daldaren.Utilities.RoofSolid
{
	using System.Collections;
	using Daldaren.Geometry;

	public class BearingAnalyzer
	{
		public static float GetBearingWidth(Point3DArray pts, float heightComparisonTol)
		{
			int firstBottomPoint = 0;
			int secondBottomPoint = 0;
			int firstTopPoint = -1;
			int secondTopPoint = -1;

			// Heights within the tolerance compare as equal, so the sorted order among near-level
			// points is not fixed by Z.
			IComparer heightComparer = new Point3DElevationComparer(heightComparisonTol);
			pts.Sort(heightComparer);

			// If the three lowest points are level within 0.01, the two highest points are matched
			// in plan against the four lowest. Otherwise the two lowest points are matched against
			// the four highest. An index with no plan match stays 0.
			if (System.Math.Abs(pts[0].Z - pts[2].Z) < 0.01f)
			{
				for (int i = 0; i < 4; i++)
				{
					if (pts[4].Point2D().Distance(pts[i].Point2D()) < 0.01f)
					{
						firstBottomPoint = i;
					}

					if (pts[5].Point2D().Distance(pts[i].Point2D()) < 0.01f)
					{
						secondBottomPoint = i;
					}
				}

				for (int i = 0; i < 4; i++)
				{
					if (i != firstBottomPoint && i != secondBottomPoint)
					{
						if (firstTopPoint == -1)
						{
							firstTopPoint = i;
						}
						else
						{
							secondTopPoint = i;
						}
					}
				}
			}
			else
			{
				for (int i = 2; i < 6; i++)
				{
					if (pts[0].Point2D().Distance(pts[i].Point2D()) < 0.01f)
					{
						firstBottomPoint = i;
					}

					if (pts[1].Point2D().Distance(pts[i].Point2D()) < 0.01f)
					{
						secondBottomPoint = i;
					}
				}

				for (int i = 2; i < 6; i++)
				{
					if (i != firstBottomPoint && i != secondBottomPoint)
					{
						if (firstTopPoint == -1)
						{
							firstTopPoint = i;
						}
						else
						{
							secondTopPoint = i;
						}
					}
				}
			}

			LineSeg3D firstArm = new LineSeg3D(pts[firstBottomPoint], pts[firstTopPoint]);
			LineSeg3D secondArm = new LineSeg3D(pts[firstBottomPoint], pts[secondTopPoint]);

			float bearingWidth = firstArm.Length();

			if (bearingWidth > secondArm.Length())
			{
				bearingWidth = secondArm.Length();
			}

			return bearingWidth;
		}

		private class Point3DElevationComparer : IComparer
		{
			private float tol;

			public Point3DElevationComparer(float heightTol)
			{
				this.tol = heightTol;
			}

			int IComparer.Compare(object x, object y)
			{
				float diffHeight = (x as Daldaren.Geometry.Point3D).Z - (y as Daldaren.Geometry.Point3D).Z;

				if (diffHeight < -tol)
				{
					return -1;
				}
				else if (diffHeight > tol)
				{
					return 1;
				}

				return 0;
			}
		}
	}
}
