/*
 * Geometry helpers for a pair of side lines: finding the line midway between them, and testing
 * whether two pairs share an end point.
 */
namespace Daldaren.Utilities.RoofSolid
{
	using Daldaren.Geometry;
	using Daldaren.Shared;

	public static class LinearMemberUtilities
	{
		public static LineEq GetCenterLineEq(LineSeg leftLnSeg, LineSeg rightLnSeg)
		{
			bool areParallel = leftLnSeg.IsParallel(rightLnSeg);

			LineEq leftLnEq = new LineEq(leftLnSeg);
			LineEq rightLnEq = new LineEq(rightLnSeg);

			float sign = leftLnEq.Fsign(rightLnSeg[0]);
			float totalDist = leftLnEq.ParallelDist(rightLnEq);

			float offset;
			offset = totalDist / 2.0f;

			return leftLnEq.ParallelDis(sign * offset);
		}

		public static bool HasCommonEndPoint(
			LineSeg leftLnSeg,
			LineSeg rightLnSeg,
			LineSeg otherLeftLnSeg,
			LineSeg otherRightLnSeg)
		{
			return LineSegsHaveSameEndPt(leftLnSeg, otherLeftLnSeg) ||
				LineSegsHaveSameEndPt(leftLnSeg, otherRightLnSeg) ||
				LineSegsHaveSameEndPt(rightLnSeg, otherLeftLnSeg) ||
				LineSegsHaveSameEndPt(rightLnSeg, otherRightLnSeg);
		}

		private static bool LineSegsHaveSameEndPt(LineSeg lnSeg1, LineSeg lnSeg2)
		{
			// Points within ToleranceDistance of each other count as the same.
			float tolerance = Units.ToleranceDistance;

			return lnSeg1[0].Equal(lnSeg2[0], tolerance) ||
				lnSeg1[0].Equal(lnSeg2[1], tolerance) ||
				lnSeg1[1].Equal(lnSeg2[0], tolerance) ||
				lnSeg1[1].Equal(lnSeg2[1], tolerance);
		}
	}
}
