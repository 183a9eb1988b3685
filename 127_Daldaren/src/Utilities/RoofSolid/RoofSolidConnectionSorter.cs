/*
 * Orders connection objects along a roof solid's reference edge in plan, measured from the edge's
 * lower end. The constructor fixes that measuring segment once. Each comparison projects both
 * connection centroids onto it and compares their distances from its start.
 */
namespace Daldaren.Utilities.RoofSolid
{
	using System.Collections.Generic;

	using Daldaren.Entity;
	using Daldaren.Geometry;
	using Daldaren.ServiceInterfaces;
	using Daldaren.Shared;

	public class RoofSolidConnectionSorter : IComparer<IConnectionObject>
	{
		private LineSeg refSeg;

		public RoofSolidConnectionSorter(IAddinRoofSolid entity)
		{
			LineSeg3D roofSolidRefSeg = entity.ReferenceEdge;

			// Starting the plan segment at the end with the lower Z makes the ordering run from
			// low to high.
			if (roofSolidRefSeg[0].Z > roofSolidRefSeg[1].Z)
			{
				this.refSeg = new LineSeg(roofSolidRefSeg[1].Point2D(), roofSolidRefSeg[0].Point2D());
			}
			else
			{
				this.refSeg = new LineSeg(roofSolidRefSeg[0].Point2D(), roofSolidRefSeg[1].Point2D());
			}

			// Trimming rebuilds the segment between the points where it crosses the plan polygon's
			// 0–3 edge and 1–2 edge.
			this.refSeg = TrimLineToEntityPlanPoly(entity, this.refSeg);
		}

		int IComparer<IConnectionObject>.Compare(IConnectionObject connX, IConnectionObject connY)
		{
			if (connX == null || connY == null || connX == connY)
			{
				return 0;
			}

			FPoint intersectX = this.refSeg.PerpPoint(connX.WorldCentroid().Point2D());
			FPoint intersectY = this.refSeg.PerpPoint(connY.WorldCentroid().Point2D());
			float distA = this.refSeg[0].Distance(intersectX);
			float distB = this.refSeg[0].Distance(intersectY);
			float distDiff = distA - distB;

			// Positions closer than half a sixteenth of an inch compare as equal.
			float tol = Units.TolSixteenthInchToInternal * 0.5f;

			if (distDiff < -tol)
			{
				return -1;
			}
			else if (distDiff > tol)
			{
				return 1;
			}

			return 0;
		}

		private static LineSeg TrimLineToEntityPlanPoly(IAddinRoofSolid entity, LineSeg line)
		{
			LineSeg testInfluenceLine = new LineSeg(line);
			LineEq refLnEq = new LineEq(new LineSeg(entity.PlanPoly[0], entity.PlanPoly[3]));
			LineEq opposingLnEq = new LineEq(new LineSeg(entity.PlanPoly[1], entity.PlanPoly[2]));
			FPoint refIntersect = null;
			FPoint opposingIntersect = null;

			if (refLnEq.Intersect(new LineEq(testInfluenceLine), out refIntersect) &&
				opposingLnEq.Intersect(new LineEq(testInfluenceLine), out opposingIntersect))
			{
				if (refIntersect != null && opposingIntersect != null)
				{
					// The crossing nearer the original start becomes the new start, so the
					// low-to-high direction is kept; if either intersection fails, the untrimmed
					// copy is returned.
					testInfluenceLine = line[0].Distance(refIntersect) <= line[0].Distance(opposingIntersect)
						? new LineSeg(refIntersect, opposingIntersect)
						: new LineSeg(opposingIntersect, refIntersect);
				}
			}

			return testInfluenceLine;
		}
	}
}
