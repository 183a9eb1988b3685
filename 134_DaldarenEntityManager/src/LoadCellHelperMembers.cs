using System;
using System.Collections;
using System.Collections.Generic;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Shared;

namespace Daldaren.EntityManager
{
	// Members of the load cell helper that its other file calls and no part holds.
	internal partial class LoadCellHelper
	{
		/// <summary>
		/// The load cell output of each job (by its full path), one text a file name; part 332's cell
		/// validation reads it by reflection.
		/// </summary>
		private static readonly Dictionary<string, Dictionary<string, string>> CellDebugInfo = new Dictionary<string, Dictionary<string, string>>();

		/// <summary>An analog that a loose end may be extended to, and where the end would meet it.</summary>
		private class Candidate
		{
			public float Distance;
			public ConnectionAnalog ConnectingCA;
			public FPoint IntersectPt;
		}

		/// <summary>Orders analogs by the distance of their midpoints from one point.</summary>
		private class CompareByMidPoint : IComparer<ConnectionAnalog>
		{
			private readonly FPoint reference;

			public CompareByMidPoint(FPoint reference)
			{
				this.reference = reference;
			}

			public int Compare(ConnectionAnalog x, ConnectionAnalog y)
			{
				return x.LineSegment.MidPoint.DistanceSq(reference).CompareTo(y.LineSegment.MidPoint.DistanceSq(reference));
			}
		}

		/// <summary>How far inside its line a point lands: its distance from the nearer end.</summary>
		private static float Score(LineSeg line, FPoint point)
		{
			return Math.Min(point.Distance(line.StartPoint), point.Distance(line.EndPoint));
		}

		/// <summary>
		/// Extends one loose end of <paramref name="ca"/> along its line to the best analog that the
		/// line meets within three inches past that end, and joins the two there.
		/// </summary>
		private static void HandleSoloEnds(ConnectionAnalog ca, bool start, ArrayList connectionAnalogs, ArrayList madeCAOpenings, ArrayList openings)
		{
			FPoint end = start ? ca.StartPoint : ca.EndPoint;
			FPoint far = start ? ca.EndPoint : ca.StartPoint;
			List<Candidate> candidates = new List<Candidate>();
			foreach (ConnectionAnalog checkCA in connectionAnalogs)
			{
				if (ReferenceEquals(checkCA, ca) || ca.LineEquation.IsParallel(checkCA.LineEquation, Units.ToleranceAngleInRadians))
					continue;
				FPoint point = ca.LineEquation.Intersect(checkCA.LineEquation);
				float distance = end.Distance(point);
				if (distance < Units.TolThreeInchToInternal && far.DistanceSq(point) >= far.DistanceSq(end))
					candidates.Add(new Candidate { Distance = distance, ConnectingCA = checkCA, IntersectPt = point });
			}
			Candidate best;
			if (BestCandidate(candidates, out best))
				best.ConnectingCA.CAIntersect3(ca);
		}
	}
}
