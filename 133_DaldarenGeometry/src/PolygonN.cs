using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using LormeNix.Persistence.Utilities;
using Daldaren.Shared;
using Daldaren.Serialization;

namespace Daldaren.Geometry
{
	/// <summary>
	/// A polygon as an ordered list of 2-D points whose last point joins back to the first. Most
	/// constructors leave the array null when there are no points, and PolygonN(int) with zero
	/// gives an empty one. Methods that index point directly need at least one point.
	/// </summary>
	[Serializable]
	[GuaranteedImmutable]
	public partial class PolygonN : IMMDLFormatterPersist
	{
		FPoint[] point;
		int nPoints;
		/// <summary>
		/// The tolerance is not serialized; it is re-derived below because deserialization skips
		/// field initializers.
		/// </summary>
		[NonSerialized]
		float tolerance = UnitsFactory.DefaultInstance.DistanceToInternal(0.01f, Units.LengthUnits.Inches);
		/// <summary>
		/// Numbers the clipping debug files across all instances and operations.
		/// </summary>
		static int polygonFileCount;

		byte IMMDLFormatterPersist.CurrentClassVersion
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Reads a count and then X,Y pairs, in the same order PrimitivesOut writes them. Changing
		/// either side breaks saved data. Tolerance is not stored.
		/// </summary>
		void IMMDLFormatterPersist.PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
		{
			nPoints = primitiveTypeReader.ReadInt32();
			point = new FPoint[nPoints];
			for (var i = 0; i < nPoints; i++)
			{
				point[i] = new FPoint(primitiveTypeReader.ReadSingle(), primitiveTypeReader.ReadSingle());
			}
		}

		/// <summary>
		/// All state goes through the primitives, so no named fields are read or written.
		/// </summary>
		void IMMDLFormatterPersist.FieldsIn(IList savedObjectData, byte fileVersion, string[] savedFieldNames)
		{
		}

		IList IMMDLFormatterPersist.FieldsOut()
		{
			return null;
		}

		void IMMDLFormatterPersist.PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter)
		{
			primitiveTypeWriter.Write(nPoints);
			for (var i = 0; i < nPoints; i++)
			{
				FPoint pt = point[i];
				primitiveTypeWriter.Write(pt.X);
				primitiveTypeWriter.Write(pt.Y);
			}
		}

		[OnDeserialized]
		void DeserializationCallback(StreamingContext context)
		{
			tolerance = UnitsFactory.DefaultInstance.DistanceToInternal(0.01f, Units.LengthUnits.Inches);
		}

		#region Getters/Setters

		/// <summary>
		/// A new array each call; writing into it does not change the polygon. An empty polygon
		/// gives an empty array, never null.
		/// </summary>
		public FPoint[] Points
		{
			get
			{
				var points = new FPoint[NumPoints];
				for (var i = 0; i < NumPoints; i++)
				{
					points[i] = this[i];
				}

				return points;
			}
		}

		public int NumPoints
		{
			get
			{
				return nPoints;
			}
		}

		public float Tolerance
		{
			get
			{
				return tolerance;
			}
			set
			{
				tolerance = value;
			}
		}


		#endregion

		#region Constructors

		public PolygonN(FPointArray source)
		{
			nPoints = source.Count;
			point = nPoints > 0 ? new FPoint[nPoints] : null;
			var i = 0;
			foreach (var p in source)
			{
				point[i++] = p;
			}
		}

		public PolygonN(FPointArrayReadonly source)
		{
			nPoints = source.Count;
			point = nPoints > 0 ? new FPoint[nPoints] : null;
			var i = 0;
			foreach (FPoint p in source)
			{
				point[i++] = p;
			}
		}

		public PolygonN(Point3DArray source)
		{
			nPoints = source.Count;
			point = nPoints > 0 ? new FPoint[nPoints] : null;
			var i = 0;
			foreach (var p in source)
			{
				point[i++] = p.Point2D();
			}
		}

		public PolygonN(IEnumerable<Point3D> source)
		{
			point = source.Select(p3d => p3d.Point2D()).ToArray();
			nPoints = point.Length;
			if (nPoints == 0)
			{
				point = null;
			}
		}

		public PolygonN(FPoint point0, FPoint point1, FPoint point2, params FPoint[] points)
		{
			nPoints = 3 + points.Length;
			point = new FPoint[nPoints];
			point[0] = point0;
			point[1] = point1;
			point[2] = point2;
			for (var i = 3; i < nPoints; i++)
			{
				point[i] = points[i - 3];
			}
		}

		/// <summary>
		/// aPoints must hold at least anPoints entries. A null aPoints leaves every entry at its
		/// default, to be filled later.
		/// </summary>
		public PolygonN(int anPoints, FPoint[] aPoints)
		{
			nPoints = anPoints;
			point = nPoints > 0 ? new FPoint[nPoints] : null;
			if (aPoints != null)
			{
				for (var i = 0; i < nPoints; i++)
				{
					point[i] = aPoints[i];
				}
			}
		}

		public PolygonN(FPoint[] points)
		{
			if (points == null)
			{
				nPoints = 0;
				point = null;
				return;
			}

			nPoints = points.Length;
			point = new FPoint[nPoints];
			for (var i = 0; i < nPoints; i++)
			{
				point[i] = points[i];
			}
		}

		/// <summary>
		/// Copies the points into a new array; Tolerance goes back to the default rather than being
		/// copied.
		/// </summary>
		public PolygonN(PolygonN polygon)
			: this(polygon.NumPoints, polygon.point)
		{
		}

		public PolygonN(Polygon4 poly4)
			: this(4, new[] { poly4[0], poly4[1], poly4[2], poly4[3] })
		{
		}

		public PolygonN(FRect rect)
			: this(4, new[] { rect.BottomLeft, rect.TopLeft, rect.TopRight, rect.BottomRight })
		{
		}

		public PolygonN()
		{
			point = null;
		}

		/// <summary>
		/// Entries start at their default values and are meant to be assigned by index.
		/// </summary>
		public PolygonN(int anPoints)
		{
			point = new FPoint[anPoints];
			nPoints = point.Length;
		}

		#endregion

		/// <summary>
		/// Reallocates on every call, so building n points this way costs O(n²).
		/// </summary>
		public void AddPoint(FPoint fp)
		{
			if (null == point)
			{
				point = new FPoint[1];
				point[0] = fp;
			}
			else
			{
				var newpoints = new FPoint[point.Length + 1];
				for (var i = 0; i < point.Length; i++)
				{
					newpoints[i] = point[i];
				}
				newpoints[newpoints.Length - 1] = fp;
				point = newpoints;
			}
			nPoints = point.Length;
		}

		public FPoint this[int index]
		{
			get
			{
				return point[index];
			}

			set
			{
				point[index] = value;
			}
		}

		#region Polygon Sides

		/// <summary>
		/// Two points form one side; three or more form as many sides as points.
		/// </summary>
		public int NumberOfSides
		{
			get
			{
				var n = NumPoints;
				switch (n)
				{
					case 0:
					case 1:
						return 0;
					case 2:
						return 1;
					default:
						return NumPoints;
				}
			}
		}

		/// <summary>
		/// Index must be 0..NumPoints-1; the last side joins back to point 0.
		/// </summary>
		public LineSeg Side(int index)
		{
			int j;
			if (index == NumPoints - 1)
			{
				j = 0;
			}
			else
			{
				j = index + 1;
			}

			var seg = new LineSeg(this[index], this[j]);
			return seg;
		}

		/// <summary>
		/// With two points this yields the segment in both directions, so sums over Sides count it
		/// twice.
		/// </summary>
		public IEnumerable<LineSeg> Sides
		{
			get
			{
				if (NumPoints < 2)
				{
					yield break;
				}

				for (var index = 0; index < NumPoints; index++)
				{
					yield return Side(index);
				}
			}
		}

		#endregion

		public float Perimeter
		{
			get
			{
				var perimeter = 0f;
				foreach (var side in Sides)
				{
					perimeter += side.Length();
				}

				return perimeter;
			}
		}

		/// <summary>
		/// Computes the signed area of the polygon using the shoelace algorithm
		/// Traverses in counter clockwise direction the area will be positive 
		/// i.e Area = (p0.x*p1.y - p1.x*p0.y) + (p1.x*p2.y - p2.x*p1.y) + ... + (pn-1.x*p0.y - p0.x*pn-1.y)
		///  
		/// </summary>
		/// <returns></returns>
		public float AreaSigned()
		{
			// A polygon built with no points has zero area.
			if (point == null)
			{
				return 0f;
			}
			return GlobalGeometry.AreaSigned(point);
		}

		public float Area()
		{
			return Math.Abs(AreaSigned());
		}

		/// <summary>
		/// A positive signed area counts as clockwise here; zero area counts as not clockwise. The
		/// clipping code relies on this convention: prepared inputs and solids must return true,
		/// and holes are whatever returns false.
		/// </summary>
		public bool IsClockwise()
		{
			return AreaSigned() > 0f;
		}

		/// <summary>
		/// Compares every edge's sign with that of the closing edge, so either winding works. A
		/// point exactly on an edge takes the positive sign. Needs at least one point.
		/// </summary>
		public bool IsPointInsideConvexPoly(FPoint pt)
		{
			var p1 = new LineEq(point[NumPoints - 1], point[0]);
			var sgn = p1.Evaluate(pt) < 0 ? -1 : 1;
			for (var i = 1; i < nPoints; i++)
			{
				p1 = new LineEq(point[i - 1], point[i]);
				if (((p1.Evaluate(pt) < 0) ? -1 : 1) != sgn)
				{
					return false;
				}
			}
			return true;
		}

		public void Reverse()
		{
			if (point != null)
			{
				Array.Reverse(point);
			}
		}

		/// <summary>
		///	Not the area centroid 
		/// </summary>
		/// <returns></returns>
		public FPoint Centre()
		{
			float sumX = 0f;
			float sumY = 0f;
			for (var i = 0; i < nPoints; i++)
			{
				sumX += point[i].X;
				sumY += point[i].Y;
			}
			// With no points this divides zero by zero and returns NaN coordinates.
			return new FPoint(sumX / nPoints, sumY / nPoints);
		}

		public LineSeg GetCenterLineSeg(LineSeg parallelLine)
		{
			var p1 = Centre();
			var p2 = Centre() + parallelLine.LineDirection;
			var centerLine = new LineEq(p1, p2);
			var pts = GetIntersectPoints(centerLine);
			// Uses the first and last hits in side order, not sorted along the line. Returns null
			// when fewer than two are found.
			if (pts.Length > 1)
			{
				return new LineSeg(pts[0], pts[pts.Length - 1]);
			}
			return null;
		}

		/// <summary>
		/// Clip the polygon to a half plane
		/// </summary>
		/// <param name="line"></param>
		/// <returns></returns>
		public PolygonN ClipTo(LineEq line)
		{
			bool cp;
			return ClipTo(line, out cp);
		}

		/// <summary>
		/// Values within 1e-5 of zero become exactly zero, so vertices that lie almost on the line
		/// count as on it. The threshold applies to the raw value that Evaluate returns, not to a
		/// measured distance.
		/// </summary>
		float ClipToEvaluate(LineEq line, FPoint pt)
		{
			//Snap the points that are near the line to be exactly on the line
			float nearZero = 0.00001f;
			float val = line.Evaluate(pt);
			if (Math.Abs(val) < nearZero)
			{
				val = 0.0f;
			}
			return val;
		}

		/// <summary>
		/// Keeps the part of the polygon where the line evaluates above zero. With fewer than 3
		/// points it returns an unclipped copy. A polygon lying wholly on the negative side gives
		/// an empty result with clippingPerformed still false, because the flag is set only when a
		/// crossing point is added.
		/// </summary>
		public PolygonN ClipTo(LineEq line, out bool clippingPerformed)
		{
			clippingPerformed = false;

			if (nPoints < 3)
			{
				return new PolygonN(this);
			}

			FPointArray resultPoints = new FPointArray();

			//Evaluate each of the polygon point vs. the line
			//A -ve value means the point is to the left of the line
			float[] eval = new float[NumPoints];
			for (int i = 0; i < NumPoints; i++)
			{
				eval[i] = ClipToEvaluate(line, point[i]);
			}

			//Go over the points and include them if they are inside or getting clipped
			for (int i = 0; i < NumPoints; i++)
			{
				//Check if the point is on the line
				if (eval[i] == 0)
				{
					//Check the neighbouring points to see if we are inside
					bool bInside = false;

					//Check the points to the right
					for (int j = i + 1; j < i + NumPoints - 1; j++)
					{
						// The forward search stops two short of a full turn, so it never reaches
						// the immediate predecessor; the backward search covers that side.
						float neighbourEval = eval[j % NumPoints];

						if (neighbourEval != 0)
						{
							bInside = (neighbourEval > 0) ? true : false;
							break;
						}
					}

					//If the points to the right are not conclusive check the left side
					if (!bInside)
					{
						// This also runs when the forward search found a negative neighbour, so an
						// on-line vertex is kept if the nearest off-line neighbour in either
						// direction is positive.
						for (int j = i - 1; j > i - NumPoints + 1; j--)
						{
							float neighbourEval = eval[(j + NumPoints) % NumPoints];

							if (neighbourEval != 0)
							{
								bInside = (neighbourEval > 0) ? true : false;
								break;
							}
						}
					}

					if (bInside)
					{
						resultPoints.Add(point[i]);
					}
				}
				else
				{
					FPoint prev = point[(i - 1 + NumPoints) % NumPoints];
					float prevEval = eval[(i - 1 + NumPoints) % NumPoints];

					FPoint cur = point[i];

					//Check to see if we are changing side from prev to cur.
					//If we are add an intersection
					LineSeg seg = new LineSeg(prev, cur);
					FPoint isPt;
					// A crossing is added only when the previous vertex is off the line. A vertex
					// snapped onto the line is handled by the branch above, so it is never emitted
					// twice.
					if ((prevEval != 0.0f) && seg.Intersect(line, 0.0f, out isPt))
					{
						resultPoints.Add(isPt);
						clippingPerformed = true;
					}

					//Include the point if it is on the right side
					if (eval[i] > 0)
					{
						resultPoints.Add(point[i]);
					}
				}
			}

			return new PolygonN(resultPoints);
		}

		/// <summary>
		/// Splits the polygon 
		/// </summary>
		/// <param name="line"></param>
		/// <returns></returns>
		public PolygonN[] Split(LineEq line)
		{
			bool cp;
			var A = ClipTo(line, out cp);
			// Negating A, B and C flips the sign of every evaluation, so the second clip keeps the
			// other half. Vertices on the line go to both halves, and either half may come back
			// empty.
			var reverseLine = new LineEq(-line.A, -line.B, -line.C);
			var B = ClipTo(reverseLine, out cp);

			//Make sure polygons returned from split are processed to remove duplicate points. 
			return new PolygonN[] { A.RemovedDuplicatePoints(0.001f), B.RemovedDuplicatePoints(0.001f) };
		}

		///<summary>
		///Clips a convex polygonN to match the area of a convex polygonN
		///</summary>
		///<param name="polygon"></param>
		///<returns></returns>
		[Obsolete("Please use ClipConvexToConvex", true)]
		public PolygonN ClipTo(PolygonN polygon)
		{
			return ClipConvexToConvex(polygon);
		}

		public PolygonN ClipConvexToConvex(PolygonN polygon)
		{
			bool claimped;
			return ClipConvexToConvex(polygon, out claimped);
		}

		[Obsolete("Please use ClipConvexToConvex", true)]
		public PolygonN ClipTo(PolygonN polygon, out bool bClipped)
		{
			return ClipConvexToConvex(polygon, out bClipped);
		}

		/// <summary>
		/// Clips this polygon by each edge line of the other polygon in turn, so the result is the
		/// intersection only when that polygon is convex. The edge direction is swapped for
		/// anticlockwise clippers so that the positive side is always the interior.
		/// </summary>
		public PolygonN ClipConvexToConvex(PolygonN polygon, out bool bClipped)
		{
			var poly = new PolygonN(this);

			//Get the orientation of the clipping polygon
			var bClockwiseMode = polygon.IsClockwise();

			bClipped = false;

			for (var i = 0; i < polygon.NumPoints; ++i)
			{
				int currentIndex;
				int nextIndex;

				if (bClockwiseMode)
				{
					currentIndex = i;
					nextIndex = (i + 1) % polygon.NumPoints;
				}
				else
				{
					currentIndex = (i + 1) % polygon.NumPoints;
					nextIndex = i;
				}

				//Check for duplicate points
				if (!(polygon.point[currentIndex].Equals(polygon.point[nextIndex])))
				{
					// A zero-length edge defines no line, so repeated clipper vertices are skipped
					// rather than producing a degenerate LineEq.
					var line = new LineEq(polygon.point[currentIndex], polygon.point[nextIndex]);

					bool bThisClipped;
					poly = poly.ClipTo(line, out bThisClipped);
					bClipped |= bThisClipped;
				}
			}

			return poly;
		}


		public bool IsConvex()
		{
			return GlobalGeometry.IsConvex(point);
		}

		/// <summary>
		/// Removes Non-Consecutive Duplicate points
		/// </summary>
		/// <param name="fTol"></param>
		/// <returns></returns>
		public PolygonN RemoveNonConsecutiveDuplicatePoints(float fTol)
		{
			if (NumPoints < 3)
			{
				var poly = new PolygonN(this);
				return poly;
			}

			//first find out where there are duplicate points
			//Make a list of the points that are duplicated
			int index = 0;
			var newpoly = new PolygonN(nPoints, null);
			for (var i = 0; i < nPoints; i++)
			{
				var do_not_add = false;
				for (int j = i + 1; j < nPoints; ++j)
				{
					if (point[i].Distance(point[j]) < fTol)
					{
						do_not_add = true;
					}
				}

				if (!do_not_add)
				{
					newpoly[index] = point[i];
					index++;
				}
			}
			return new PolygonN(index, newpoly.point);
		}

		/// <summary>
		/// Drops a point when the next point, wrapping from last to first, is within fTol, so a run
		/// of near points keeps only its last. For (0,0),(0,0.0005),(1,0),(1,1) with fTol 0.001,
		/// the first point goes. If every point coincides, the result is empty.
		/// </summary>
		public PolygonN RemovedDuplicatePoints(float fTol)
		{
			if (NumPoints < 3)
			{
				var poly = new PolygonN(this);
				return poly;
			}

			//first find out where there are duplicate points
			//Make a list of the points that are duplicated
			int index = 0;
			var newpoly = new PolygonN(nPoints, null);
			for (var i = 0; i < nPoints; i++)
			{
				/*
				Fix: A polygon was returned with some duplicate points
				that were found to be removed here, but due to another method using Linq Distinct() to find duplicate 
				points in ... PolygonHelpers.GetVerticesXY, these points could look like duplicates but when passed
				there, were not found to be duplicates. As a result, several new polygons were formed from the polygon
				having duplicate points. The original polygon could then be rendered useless when those new polygons
				were supposed to be kept alone, but were not. However, those polygons were removed when the original 
				polygon had not been removed from the pOutliers list, which then shadowed those new polygons and left 
				them out of the main panel.
				*/
				var idxPointAfterCurrentPoint = i < nPoints - 1 ? i + 1 : 0;
				// Uses > so a point exactly fTol from its successor is also dropped.
				if (point[i].Distance(point[idxPointAfterCurrentPoint]) > fTol)
				{
					newpoly[index] = point[i];
					index++;
				}
			}

			var retPoly = new PolygonN(index, newpoly.point);
			return retPoly;
		}

		/// <summary>
		/// Keeps the first occurrence of each point, compared against all points kept so far. The
		/// match is a per-axis box of fTol, not a distance, so a point fTol*1.2 away diagonally
		/// still counts as a repeat.
		/// </summary>
		public PolygonN RemovedDuplicatePoints2(float fTol)
		{
			if (NumPoints < 3)
			{
				var poly = new PolygonN(this);
				return poly;
			}

			//first find out where there are duplicate points
			//Make a list of the points that are duplicated
			int j;
			var newpoly = new PolygonN();
			newpoly.AddPoint(this[0]);
			var num = 1;//num is the number of points in the new polygon

			var repeat = false;
			for (var i = 1; i < NumPoints; i++)
			{
				for (j = 0; j < num; j++)
				{
					if ((Math.Abs(this[i].X - newpoly[j].X) < fTol) &&
						 (Math.Abs(this[i].Y - newpoly[j].Y) < fTol))
					{
						repeat = true;
						break;
					}
				}
				if (!repeat)
				{
					newpoly.AddPoint(this[i]);
					num++;
				}
				repeat = false;
			}
			var retPoly = new PolygonN(num, newpoly.point);
			return retPoly;
		}

		///<summary>
		///Removes 3 or more consecutive points that are on a line within a tolerance
		///</summary>
		///<param name="fTol"></param>
		///<returns></returns>
		public PolygonN RemoveCollinearPoints(float fTol)
		{
			return RemoveCollinearPoints(fTol, true);
		}

		///<summary>
		///Removes 3 or more points that are on a line within a tolerance.
		///If <paramref name="inSequenceOnly"/> is true then only consecutive collinear points will be removed.
		///</summary>
		///<param name="fTol"></param>
		/// <param name="inSequenceOnly"></param>
		///<returns></returns>
		public PolygonN RemoveCollinearPoints(float fTol, bool inSequenceOnly)
		{
			PolygonN retPoly = null;
			var polygonPoints = new FPointArray(this);
			var resultPolyPoints = polygonPoints.RemoveCollinearPoints(fTol, inSequenceOnly);

			if (resultPolyPoints != null)
			{
				retPoly = new PolygonN(resultPolyPoints);
			}

			return retPoly;
		}

		/// <summary>
		/// Removes the duplicate and collinear points in the polygon, and then reviews where lines
		/// in the polygon overlap, removing the points that are not between the lines. However, this has not been
		/// completed for polygons where two lines intersect that are overlapping each other somewhere else,
		/// i.e. the polygon is shaped like an 'X'.
		/// </summary>
		/// <param name="fTol">Tolerance used to remove duplicate points</param>
		/// <returns>New polygon with duplicate points and collinear points removed, and taking care of overlapping areas.</returns>
		public PolygonN RemoveCollinearPoints_ResolveOverlapSegments(float fTol)
		{
			List<int> removablePointIndexes = new List<int>();
			FPoint[] polyPoints = this.RemovedDuplicatePoints(fTol).Points;

			// need at least 2 sides, i.e. 3 points to be able to look for overlapping with anything
			if( polyPoints.Count() > 2 ){
				// Removing at most Count-2 vertices guarantees at least two points, one segment,
				// survive.
				int maxCountOfPointsToBeRemoved = polyPoints.Count() - 2;
				// Starting from the closing side lets vertex 0 be tested like the others.
				LineSeg prevSide = new LineSeg(polyPoints[polyPoints.Length - 1], polyPoints[0]);
				for (int idxBaseIndex = 0; idxBaseIndex < polyPoints.Length; idxBaseIndex++)
				{
					int idxNextPoint = idxBaseIndex == polyPoints.Length - 1 ? 0 : idxBaseIndex + 1;
					LineSeg side = new LineSeg(polyPoints[idxBaseIndex], polyPoints[idxNextPoint]);
					if (prevSide.Overlap(side, fTol))
					{
						// Inserting at the front keeps the indexes in descending order. Removing
						// the highest first leaves the lower indexes valid for the removals that
						// follow.
						removablePointIndexes.Insert(0, idxBaseIndex);
						// Only check for overlapping lines as long as there are a couple of points available to be
						// removed. Once there are only two points left, then we are left with a line, and there is no
						// need for further check because we already found there are two sides in the original polygon
						// that overlap each other.
						if (removablePointIndexes.Count >= maxCountOfPointsToBeRemoved)
						{
							break;
						}
					}

					prevSide = side;
				}

				if (removablePointIndexes.Any())
				{
					FPointArray revPoints = new FPointArray(polyPoints);
					foreach (int pointIdxToRemove in removablePointIndexes)
					{
						revPoints.RemoveAt(pointIdxToRemove);
					}

					// After removing the points between the overlapping sides, there is a chance for yet other
					// overlapping points. To avoid performing multiple time-consuming overlap calculations,
					// the duplicated points are simply removed instead.
					return new PolygonN(revPoints).RemovedDuplicatePoints(fTol);
				}
				else{
					return new PolygonN(polyPoints);
				}
			}
			else{
				// With fewer than 3 points this instance itself is returned, not a copy.
				return this;
			}
		}

		/// <summary>
		/// Fewer than 3 distinct points always counts as collinear; otherwise every point is tested
		/// against the line through the first two.
		/// </summary>
		public bool Collinear(float tol)
		{
			PolygonN npoly = RemoveNonConsecutiveDuplicatePoints(tol);
			if (npoly.NumPoints < 3)
			{
				return true;
			}
			var side = new LineEq(npoly.Side(0));
			for (var i = 2; i < npoly.NumPoints; i++)
			{
				if (!side.IsPointOn(npoly[i], tol))
				{
					return false;
				}
			}
			return true;
		}


		public bool ContainsDuplicatePoints(float fTol)
		{
			for (var i = 0; i < nPoints; ++i)
			{
				var pt = point[i];
				for (var j = i + 1; j < nPoints; ++j)
				{
					if (point[j].Distance(pt) < fTol)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Determines if the polygon contains adjacent points that are the same within a defined tolerance.
		/// </summary>
		/// <param name="fTol">The tolerance with which to test adjacent point equality.</param>
		/// <returns>Returns <c>true</c> if the polygon contains adjacent points that nearly overlap; otherwise, <c>false</c>.</returns>
		public bool ContainsDuplicateAdjacentPoints(float fTol)
		{
			if(NumPoints < 2) {
				return false;
			}

			for (var i = 0; i < NumPoints; ++i) {
				var j = i < NumPoints - 1 ? i + 1 : 0;
				// Uses <= and includes the last-to-first pair, unlike ContainsDuplicatePoints,
				// which uses < over all pairs.
				if (point[i].Distance(point[j]) <= fTol) {
					return true;
				}
			}

			return false;
		}

		public bool ValidateArea()
		{
			PolygonN newpoly;
			var valid = ValidateArea(out newpoly);

			return valid;
		}

		/// <summary>
		/// Works on a copy with adjacent duplicates removed using the instance tolerance. It fails
		/// on fewer than 3 sides, on adjacent sides that overlap (a spike), and on non-adjacent
		/// sides that intersect. newPoly is returned even when the check fails.
		/// </summary>
		public bool ValidateArea(out PolygonN newPoly, bool checkNonAdjacentDuplicatePoints = true)
		{
			//get rid of duplicates
			newPoly = RemovedDuplicatePoints(tolerance);

			//somehow there will still be duplicate points
			if (checkNonAdjacentDuplicatePoints && newPoly.ContainsDuplicatePoints(tolerance))
			{
				return false;
			}

			//store all the sides in a list
			var polySides = new ArrayList();

			for (var ind = 0; ind < newPoly.NumPoints; ind++)
			{
				polySides.Add(newPoly.Side(ind));
			}

			//we need at least three sides
			if (polySides.Count < 3)
			{
				return false;
			}

			//check to see if the sides are all valid - first compare to the next side in the list and then to the rest of them
			for (var i = 0; i < polySides.Count; i++)
			{
				var s1 = (LineSeg)polySides[i];
				var s2 = (LineSeg)polySides[i != polySides.Count - 1 ? i + 1 : 0];
				LineSeg overlap;

				if (s1.Overlap(s2, tolerance, out overlap))
				{
					return false;
				}

				// Stopping when j - i reaches Count-1 skips the last side paired with the first;
				// they share a vertex like any other neighbours.
				for (var j = i + 2; j < polySides.Count && j - i != polySides.Count - 1; j++)
				{
					var s3 = (LineSeg)polySides[j];
					FPoint intPt;

					if (s1.Intersect(s3, out intPt))
					{
						return false;
					}
				}
			}

			return true;
		}


		public float GetHeightRelativeToSide(int iSide)
		{
			var height = 0.0F;
			if (iSide > -1)
			{
				int nextIndex = iSide + 1;
				if (iSide == nPoints - 1)
				{
					nextIndex = 0;
				}

				// Height is the largest distance from any vertex to the infinite line through the
				// side. iSide -1 gives 0.
				var lineEq = new LineEq(point[iSide], point[nextIndex]);
				for (int i = 0; i < nPoints; ++i)
				{
					if (lineEq.Distance(point[i]) > height)
					{
						height = lineEq.Distance(point[i]);
					}
				}
			}
			return height;
		}


		///<summary>
		///Finds the shortest side in the polygon
		///</summary>
		///<returns></returns>
		public int iIndexStartOfShortestSide()
		{
			int i;
			var shortestIndex = -1;
			var shortestLengthSq = float.MaxValue;
			for (i = 0; i < NumPoints; i++)
			{
				var index2 = (i + 1) % NumPoints;
				// Squared lengths keep the same order without a square root. Ties keep the first
				// side, and an empty polygon gives -1.
				float vsq = point[i].DistanceSq(point[index2]);
				if (vsq < shortestLengthSq)
				{
					shortestLengthSq = vsq;
					shortestIndex = i;
				}
			}
			return shortestIndex;
		}

		///<summary>
		///Finds the longest side in the polygon
		///</summary>
		///<returns></returns>
		public int iIndexStartOfLongestSide()
		{
			var longestIndex = -1;
			var longestLengthSq = float.MinValue;
			for (var i = 0; i < NumPoints; ++i)
			{
				var i2 = (i + 1) % NumPoints;
				var vsq = point[i].DistanceSq(point[i2]);
				if (vsq > longestLengthSq)
				{
					longestLengthSq = vsq;
					longestIndex = i;
				}
			}
			return longestIndex;
		}


		public int IndexStartOfLongestSideParallelTo(LineEq leq)
		{
			int longestIndex = -1;
			float longestLengthSq = Single.MinValue;
			for (int i = 0; i < NumPoints; ++i)
			{
				int i2 = (i + 1) % NumPoints;
				float vsq = point[i].DistanceSq(point[i2]);
				var vLineSeq = new LineEq(point[i], point[i2]);
				if ((vsq > longestLengthSq) && leq.IsParallel(vLineSeq))
				{
					longestLengthSq = vsq;
					longestIndex = i;
				}
			}
			return longestIndex;
		}
		public int IndexStartOfSideOppLongestIndex(int iLongest)
		{
			return IndexStartOfSideOppLongestIndex(iLongest, 0.0001f);
		}
		public int IndexStartOfSideOppLongestIndex(int iLongest, float toleranceForParallel)
		{
			int OppIndex = -1;
			if (iLongest < 0)
			{
				return OppIndex;
			}
			var i2 = (iLongest + 1) % NumPoints;
			var vLEQ = new LineEq(point[iLongest], point[i2]);

			for (var i = 0; i < NumPoints; i++)
			{
				if (i != iLongest)
				{
					var j = (i + 1) % NumPoints;
					var vLineSeq = new LineEq(point[i], point[j]);
					// Every parallel side overwrites the result, so the last one in point order
					// wins, not the nearest.
					if (vLEQ.IsParallel(vLineSeq, toleranceForParallel))
					{// must be parallel delta determined in FUNCTION
						OppIndex = i;
					}
				}
			}
			return OppIndex;
		}

		public int iIndexStartOfSideOppLongest()
		{
			var OppIndex = -1;
			var iLongest = iIndexStartOfLongestSide();
			// Needs at least one point: with none the index is -1 and the modulo divides by zero.
			var i2 = (iLongest + 1) % NumPoints;
			var vLEQ = new LineEq(point[iLongest], point[i2]);

			for (var i = 0; i < NumPoints; i++)
			{
				if (i != iLongest)
				{
					var j = (i + 1) % NumPoints;
					var vLineSeq = new LineEq(point[i], point[j]);
					if (vLEQ.IsParallel(vLineSeq))
					{// must be parallel delta determined in FUNCTION
						OppIndex = i;
					}
				}
			}
			return OppIndex;
		}
		public int iIndexStartOfSideOppShortest()
		{
			var OppIndex = -1;
			var iShortest = iIndexStartOfShortestSide();
			var i2 = (iShortest + 1) % NumPoints;
			var vLEQ = new LineEq(point[iShortest], point[i2]);

			for (var i = 0; i < NumPoints; i++)
			{
				if (i != iShortest)
				{
					var j = (i + 1) % NumPoints;
					var vLineSeq = new LineEq(point[i], point[j]);
					var vLeq2 = vLEQ.Perpendicular(Side(iShortest).MidPoint);
					vLineSeq.Intersect(vLeq2);
					FPoint ipoint;

					// A side counts when its line meets the perpendicular through the shortest
					// side's midpoint; the last such side wins.
					if (vLineSeq.Intersect(vLeq2, out ipoint))
					{
						OppIndex = i;
					}
				}
			}
			return OppIndex;
		}

		public int IndexStartOfLongestSideOppositeLongest()
		{
			var oppIndex = -1;
			var iLongest = iIndexStartOfLongestSide();
			var i2 = (iLongest + 1) % NumPoints;
			var maxLength = float.MinValue;
			var vLEQ = new LineEq(point[iLongest], point[i2]);

			for (var i = 0; i < NumPoints; i++)
			{
				if (i != iLongest)
				{
					var j = (i + 1) % NumPoints;
					var pathseg = new LineSeg(point[i], point[j]);
					var vLineSeq = new LineEq(pathseg);
					if (vLEQ.IsParallel(vLineSeq) && pathseg.Length() > maxLength)
					{
						oppIndex = i;
						maxLength = pathseg.Length();
					}
				}
			}
			return oppIndex;
		}

		public int IndexStartOfOppositeSide(int indexSide)
		{
			//Look at next point as a start
			var oppIndex = (indexSide + 1) % NumPoints;
			var j = (indexSide + 2) % NumPoints;
			var vLeq = new LineEq(point[indexSide], point[oppIndex]);
			var minAngle = (float)Math.PI;
			for (var i = 0; i < NumPoints; i++)
			{
				if (i != indexSide)
				{
					var j2 = (i + 1) % NumPoints;
					var vLineSeq = new LineEq(point[i], point[j2]);
					var ang = Math.Abs(vLeq.Angle(vLineSeq)); //angle is between 0 to Pi
					// Folding angles above π/2 treats opposite directions as parallel. For a
					// rectangle, side 0 gives side 2.
					if (ang > (float)(Math.PI / 2))
					{
						ang = Math.Abs((float)Math.PI - ang);
					}
					if (ang < minAngle)
					{
						minAngle = ang;
						j = i;
					}
				}
			}
			return j;
		}

		///<summary>
		///Returns Index to the left most point 
		///</summary>
		///<returns></returns>
		public int iIndexOfLeftMostPoint()
		{
			var leftestIndex = -1;
			var leftestX = float.MaxValue;
			for (var i = 0; i < NumPoints; ++i)
			{
				// Strict comparison keeps the first point on ties; an empty polygon gives -1.
				if (point[i].X < leftestX)
				{
					leftestX = point[i].X;
					leftestIndex = i;
				}
			}
			return leftestIndex;
		}

		///<summary>
		///Returns Index to the right most point 
		///</summary>
		///<returns></returns>
		public int iIndexOfRightMostPoint()
		{
			var rightestIndex = -1;
			var rightestX = float.MinValue;
			for (int i = 0; i < NumPoints; ++i)
			{
				if (point[i].X > rightestX)
				{
					rightestX = point[i].X;
					rightestIndex = i;
				}
			}
			return rightestIndex;
		}

		///<summary>
		///Returns Index to the highest point
		///</summary>
		///<returns></returns>
		public int iIndexOfHighestPoint()
		{
			var highestIndex = -1;
			var highestY = float.MinValue;
			for (int i = 0; i < NumPoints; ++i)
			{
				if (point[i].Y > highestY)
				{
					highestY = point[i].Y;
					highestIndex = i;
				}
			}
			return highestIndex;
		}

		public int iIndexOfLowestPoint()
		{
			var lowestIndex = -1;
			var lowestY = float.MaxValue;
			for (int i = 0; i < NumPoints; ++i)
			{
				if (point[i].Y < lowestY)
				{
					lowestY = point[i].Y;
					lowestIndex = i;
				}
			}
			return lowestIndex;
		}

		public enum PointType { TopLeft, TopRight, BottomLeft, BottomRight }

		/// <summary>
		/// Starts from point 0 and moves only to a point that is strictly better on both axes, so
		/// the result depends on point order. -1 means no point beats point 0 on both axes, which
		/// includes the case where point 0 is itself the sought corner.
		/// </summary>
		public int GetIndexOfPointType(PointType type)
		{
			// For TopLeft and BottomRight points: x primitive is prim decreasing and y primitive is prim increasing
			// For BottomLeft and TopRight points: x primitive is prim increasing and y primitive is prim decreasing
			float pointTypeX = point[0].X; // default value is for a polygon with a single point
			float pointTypeY = point[0].Y; // default value is for a polygon with a single point
			Func<float, float, float, float, bool> isSought = GetSearchPredicate(type);

			int sugnthIndex = -1;
			for(int index =0; index < NumPoints; ++index) {
				if (isSought(pointTypeX, point[index].X, pointTypeY, point[index].Y))
				{
					pointTypeX = point[index].X;
					pointTypeY = point[index].Y;
					sugnthIndex = index;
				}
			}

			return sugnthIndex;
		}


		private Func<float, float, float, float, bool> GetSearchPredicate(PointType type)
		{
			switch (type)
			{
				case PointType.TopLeft:
					return (xCurrent, xNext, yCurrent, yNext) => { return xCurrent > xNext && yCurrent < yNext; };
				case PointType.TopRight:
					return (xCurrent, xNext, yCurrent, yNext) => { return xCurrent < xNext && yCurrent < yNext; };
				case PointType.BottomRight:
					return (xCurrent, xNext, yCurrent, yNext) => { return xCurrent < xNext && yCurrent > yNext; };
				// BottomLeft is the default case: the next point must have both a smaller X and a
				// smaller Y.
				default:
					return (xCurrent, xNext, yCurrent, yNext) => { return xCurrent > xNext && yCurrent > yNext; };
			}
		}

		public float Left()
		{
			if (nPoints > 0)
				return point[iIndexOfLeftMostPoint()].X;
			else
				return 0.0f;
		}

		public float Right()
		{
			if (nPoints > 0)
				return point[iIndexOfRightMostPoint()].X;
			else
				return 0.0f;
		}
		public float Top()
		{
			if (nPoints > 0)
				return point[iIndexOfHighestPoint()].Y;
			else
				return 0.0f;
		}
		public float Bottom()
		{
			if (nPoints > 0)
				return point[iIndexOfLowestPoint()].Y;
			else
				return 0.0f;
		}

		/// <summary>
		/// In contrast to the other IsLineInside methods, this method determines if the line is only crossing the outer boundaries of this polygon.
		/// </summary>
		/// <param name="lineSeg"></param>
		/// <returns></returns>
		public bool IsLineSegmentInside(LineSeg lineSeg)
		{
			return IsLineSegmentInside(lineSeg, this.Tolerance);
		}

		/// <summary>
		/// In contrast to the other IsLineInside methods, this method determines if the line is only crossing the outer boundaries of this polygon.
		/// </summary>
		/// <param name="lineSeg"></param>
		/// <returns></returns>
		public bool IsLineSegmentInside(LineSeg lineSeg, float proximityTolerance)
		{
			// The segment must have both ends and its midpoint inside or on the boundary. It is
			// rejected when it lies along a side, when a polygon vertex falls strictly inside it,
			// or when it crosses a side away from its own ends.
			if (lineSeg == null)
			{
				return false;
			}

			// The distance checks below compare squared lengths, so the tolerance is squared once
			// here.
			var sqrTolerance = proximityTolerance * proximityTolerance;

			if (!IsPointInside(lineSeg.StartPoint, true, proximityTolerance)
				|| !IsPointInside(lineSeg.EndPoint, true, proximityTolerance)
				|| !IsPointInside(lineSeg.MidPoint, true, proximityTolerance))
			{
				return false;
			}

			for (var sideIndex = 0; sideIndex < NumberOfSides; sideIndex++)
			{
				var side = Side(sideIndex);

				// A segment whose ends both lie on one side, or that covers a whole side, runs
				// along the boundary and is not counted as inside.
				if ((side.PointOn(lineSeg.StartPoint, proximityTolerance) && side.PointOn(lineSeg.EndPoint, proximityTolerance)) ||
					(lineSeg.PointOn(side.StartPoint, proximityTolerance) && lineSeg.PointOn(side.EndPoint, proximityTolerance)))
				{
					return false;
				}
				else if ((
					(side.PointOn(lineSeg.StartPoint, proximityTolerance) || side.PointOn(lineSeg.EndPoint, proximityTolerance)) &&
					(lineSeg.PointOn(side.StartPoint, proximityTolerance) && Math.Abs(lineSeg.StartPoint.DistanceSq(side.StartPoint)) >= sqrTolerance && Math.Abs(lineSeg.EndPoint.DistanceSq(side.StartPoint)) >= sqrTolerance)) ||
					(lineSeg.PointOn(side.EndPoint, proximityTolerance) && Math.Abs(lineSeg.StartPoint.DistanceSq(side.EndPoint)) >= sqrTolerance && Math.Abs(lineSeg.EndPoint.DistanceSq(side.EndPoint)) >= sqrTolerance))
				{
					// A polygon corner lying strictly inside the segment means the segment touches
					// the boundary midway and may pass outside there.
					return false;
				}

				FPoint xPoint;
				if (side.Intersect(lineSeg, out xPoint, false) && !side.PointOn(lineSeg.StartPoint, proximityTolerance) && !side.PointOn(lineSeg.EndPoint, proximityTolerance))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// At least one partition is required: minpieces and the length ratio set the array sizes,
		/// and index 0 is always written.
		/// </summary>
		public bool IsLineInside(LineSeg line, float lengthincrement, int minpieces, float lengthtol)
		{
			//Splits the line into pieces for testing
			float len = line.Length();
			var nPartitions = (int)(len / lengthincrement);
			int numberOfPartitions;
			if (nPartitions > minpieces)
			{
				numberOfPartitions = nPartitions;
			}
			else
			{
				numberOfPartitions = minpieces;
			}
			var lstartpts = new FPoint[numberOfPartitions]; //Points used in start of line
			var lendpts = new FPoint[numberOfPartitions]; // points at the end of the line
			var lmidpts = new FPoint[numberOfPartitions]; //The mid points of the lines


			var npts = 1;
			lstartpts[0] = line[0];
			lendpts[0] = line[1];

			// The end points are first pulled inward by lengthtol along the line, so ends lying on
			// the boundary still test as inside.
			if (len > lengthtol)
			{
				lstartpts[0] = new FPoint(line[0].X + (float)lengthtol * (line[1].X - line[0].X) / len, line[0].Y + (float)lengthtol * (line[1].Y - line[0].Y) / len);
				lendpts[0] = new FPoint(line[1].X - (float)lengthtol * (line[1].X - line[0].X) / len, line[1].Y - (float)lengthtol * (line[1].Y - line[0].Y) / len);
			}


			if (!IsPointInside(lstartpts[0]))//If the begin point is not inside the polygon then the line is not inside the polygon
			{
				return false;
			}
			if (!IsPointInside(lendpts[0]))//If the end point is not inside the polygon then the line is not inside the polygon
			{
				return false;
			}
			for (var i = 0; i < NumPoints; i++)//Check if the begining and end of the lines are common no intersection will be found if this is so
			{
				int nexti;
				if (i == NumPoints - 1)
				{
					nexti = 0;
				}
				else
				{
					nexti = i + 1;
				}

				var lsg = new LineSeg(point[i], point[nexti]);
				// Both shortened ends on one side means the line runs along that edge, which
				// counts as inside.
				if (lsg.PointOn(lstartpts[0]) && lsg.PointOn(lendpts[0]))
				{
					return true;
				}
			}

			lstartpts[0] = line[0];
			lendpts[0] = line[1];
			//Keep splitting until we find a mid point that is not in the polygon of reached the max number of partitions
			while (true)
			{
				for (var j = 0; j < npts; j++)
				{
					lmidpts[j] = new FPoint((lstartpts[j].X + lendpts[j].X) * 0.5f, (lstartpts[j].Y + lendpts[j].Y) * 0.5f);
					if (!IsPointInside(lmidpts[j]))//If a piece falls outside the polygon the line falls partially outside and thus we exit
					{
						return false;
					}
				}
				// Stopping once npts exceeds half the partitions keeps 2*npts within the arrays.
				// With 8 partitions, 1, 2, 4 and then 8 midpoints are tested (15 tests) before the
				// loop exits.
				if (npts > (int)(numberOfPartitions * 0.5f))//If we have used all the available partition then we are done
				{
					break;
				}
				// Walking downward lets entry i be read before slots 2i and 2i+1 overwrite it.
				for (var i = npts - 1; i >= 0; i--) //create new parition points. The points are placed so at to rewrite and save the used points in the lstartpts and lendpts    
				{
					var lactualindex = i * 2 + 1;
					lstartpts[lactualindex] = lmidpts[i];
					lendpts[lactualindex] = lendpts[i];
					lendpts[lactualindex - 1] = lmidpts[i];
					if (i != 0)
					{
						lstartpts[lactualindex - 1] = lstartpts[i];
					}
					var s1 = new LineSeg(lstartpts[lactualindex], lendpts[lactualindex]);
					var s2 = new LineSeg(lstartpts[lactualindex - 1], lendpts[lactualindex - 1]);
					// Reaching pieces no longer than lengthtol ends the bisection with the line
					// considered inside.
					if ((s1.Length() <= lengthtol) || (s2.Length() <= lengthtol))//The pieces are getting smaller than the tolerance then we are at the end of the line and can return
					{
						return true;
					}
				}
				npts = npts * 2;//Increase the partition number
			}
			return true;
		}

		/// <summary>
		/// Finds the segments of a line that are inside the polygon.
		/// It does not include swhere the end line overlap the polygon sides
		/// </summary>
		/// <param name="LSeg"></param>
		/// <param name="Tol"></param>
		/// <param name="lengthincrement"></param>
		/// <param name="minpieces"></param>
		/// <param name="lengthtol"></param>
		/// <returns></returns>
		public ArrayList FindLineSegments(
			LineSeg LSeg,
			float Tol,
			float lengthincrement,
			int minpieces,
			float lengthtol)
		{
			var LSegList = new ArrayList();

			if (IsLineInside(LSeg, lengthincrement, minpieces, lengthtol))
			{
				LSegList.Add(LSeg);
				return LSegList;
			}

			//Intersect this segment against all polygon segments and add the intersections to an arraylist
			var ptals = new ArrayList();
			ptals.Add(LSeg[0]);
			var num = NumPoints;
			FPoint ptis = new FPoint();
			for (var i = 0; i < num; i++) //intersect all lines and get the intersection points
			{
				var cseg = Side(i); //get the line in the polygon
				if (LSeg.Intersect(cseg, out ptis, false)) //intersect the test line against the polygon line
				{
					ptals.Add(ptis); //add the point to the array list
				}

			}
			// Both segment ends bracket the crossings, so the sorted list splits the segment into
			// consecutive pieces.
			ptals.Add(LSeg[1]);

			if (ptals.Count > 0)
			{
				LSeg.SortPoints(ref ptals, Tol);
				num = ptals.Count;
				for (var i = 0; i <= num - 2; i++)
				{
					FPoint pt1 = (FPoint)ptals[i];
					FPoint pt2 = (FPoint)ptals[i + 1];
					var lineSegment = new LineSeg(pt1, pt2);
					// Each piece is kept only if it tests inside and is longer than Tol.
					if (IsLineInside(lineSegment, lengthincrement, minpieces, lengthtol) && lineSegment.Length() > Tol)
					{ //ask if the new segment is inside
						LSegList.Add(lineSegment);
					}
				}
			}

			return LSegList;
		}

		public bool IsPointInside(FPoint pt)
		{
			return IsPointInside(pt, this.Points);
		}

		/// <summary>
		/// The boundary is tested at zero tolerance and counts as inside. The interior test casts a
		/// ray toward +X with even-odd parity.
		/// </summary>
		public static bool IsPointInside(FPoint pt, FPoint[] points)
		{
			var count = points.Length;

			LineSeg dummy;
			if (IsPointOnBoundary(pt, points, out dummy))
			{
				return true;
			}

			if (count < 3)
			{
				return false;
			}

			var c = false;

			FPoint current;
			var prev = points[count - 1];

			for (var i = 0; i < count; i++)
			{
				current = points[i];
				// The half-open rule (lower end inclusive, upper end exclusive) counts a vertex on
				// the ray once. It also excludes horizontal edges, so the division below never
				// divides by zero.
				if ((current.Y <= pt.Y && pt.Y < prev.Y) || (prev.Y <= pt.Y && pt.Y < current.Y))
				{
					if (pt.X < (prev.X - current.X) * (pt.Y - current.Y) / (prev.Y - current.Y) + current.X)
					{
						c = !c;
					}
				}
				prev = current;
			}

			return c;
		}

		public bool IsPointInside(FPoint pt, bool testBoundary)
		{
			return IsPointInside(pt, testBoundary, 0F);
		}
		/// <summary>
		/// Fewer than 3 points is always outside, even on the boundary. A point on the boundary
		/// within tol returns testBoundary. Otherwise a vertical ray is cast upward and its
		/// crossings are counted with even-odd parity.
		/// </summary>
		public bool IsPointInside(FPoint pt, bool testBoundary, float tol)
		{

			if (NumPoints < 3)
			{
				return false;
			}

			if (IsPointOnBoundary(pt, tol))
			{
				return testBoundary;
			}

			float fRelX = pt.X;
			float fRelY = pt.Y;
			var isInside = -1;

			for (var i = 0; i < nPoints; ++i)
			{
				var p1 = point[i];
				var p2 = i + 1 < nPoints ? point[i + 1] : point[0];
				// Vertical edges are skipped; the division below needs p2.X different from p1.X.
				if (p2.X == p1.X)
				{
					continue;
				}
				if ((p2.X - fRelX) * (fRelX - p1.X) < 0)
				{
					continue;
				}
				// An edge that ends exactly at the ray's X counts only when its other end is
				// strictly left. A vertex that the ray passes through is then counted once, and a
				// vertex that only touches the ray is counted zero or two times.
				if (p2.X == fRelX && p1.X >= fRelX)
				{
					continue;
				}
				if (p1.X == fRelX && p2.X >= fRelX)
				{
					continue;
				}
				var yCrossing = p1.Y + (fRelX - p1.X) * (p2.Y - p1.Y) / (p2.X - p1.X);
				if (yCrossing > fRelY)
				{
					isInside *= -1;
				}
			}
			return isInside > 0;
		}

		public bool IsPointOnBoundary(FPoint pt)
		{
			LineSeg bSeg;
			return IsPointOnBoundary(pt, out bSeg);
		}

		public bool IsPointOnBoundary(FPoint pt, out LineSeg boundarySeg)
		{
			return IsPointOnBoundary(pt, this.point, out boundarySeg);
		}

		public static bool IsPointOnBoundary(FPoint pt, FPoint[] point, out LineSeg boundarySeg)
		{
			for (int i = 0, pointsCount = point.Length; i < pointsCount; ++i)
			{
				var p1 = point[i];
				var p2 = ((i + 1) < pointsCount) ? point[i + 1] : point[0];

				if (LineSeg.PointOn(p1, p2, pt))
				{
					boundarySeg = new LineSeg(p1, p2);
					return true;
				}
			}

			boundarySeg = null;
			return false;
		}

		public bool IsPointOnBoundary(FPoint pt, float tol)
		{
			LineSeg dummy;
			return IsPointOnBoundary(pt, tol, out dummy);
		}

		/// <summary>
		/// Tolerances below 1e-6 fall back to the overload that uses LineSeg's own PointOn
		/// tolerance.
		/// </summary>
		public bool IsPointOnBoundary(FPoint pt, float tol, out LineSeg boundarySeg)
		{
			//if tol < 1.0E-6 then call the zero tolerance method
			if (tol < 1.0E-06F)
			{
				return IsPointOnBoundary(pt, out boundarySeg);
			}

			for (var i = 0; i < nPoints; ++i)
			{
				var p1 = point[i];
				var p2 = (i + 1) < nPoints ? point[i + 1] : point[0];

				if (LineSeg.PointOn(p1, p2, pt, tol))
				{
					boundarySeg = new LineSeg(p1, p2);
					return true;
				}
			}

			boundarySeg = null;
			return false;
		}

		/// <summary>
		/// Tests either the vertices of this polygon and the <paramref name="other"/> or the segments of
		/// the <paramref name="other"/> for intersection points. Return true if there is one.
		/// </summary>
		/// <param name="other"></param>
		/// <returns><c>true</c> if there are intersection points between the polygons vertices or segments; otherwise <c>false</c></returns>
		public bool IsAnyPointInsideOrTouching(PolygonN other)
		{
			// Only vertices are tested. Two thin rectangles crossing like a plus sign, with no
			// corner inside the other, return false.
			foreach (FPoint pt in this.Points)
			{
				if (other.IsPointInside(pt, true))
				{
					return true;
				}
			}

			foreach (FPoint pt in other.Points)
			{
				if (this.IsPointInside(pt, true))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Removes a vertex when it lies on the segment joining its neighbours within fTol, or
		/// exactly on their infinite line. All indexes are chosen against the deduplicated list
		/// before anything is removed, so several collinear points in a row can all go. The result
		/// may have fewer than 3 points.
		/// </summary>
		public PolygonN CleanUp(float fTol)
		{
			//RemovedDuplicatePoints;
			PolygonN newPoly = RemovedDuplicatePoints(fTol);

			if (newPoly.NumPoints < 3)
				return newPoly;

			//Now get rid of points that are on the same line
			var pointIndicestoBeRemoved = new ArrayList();
			for (var i = 0; i < newPoly.nPoints; ++i)
			{
				//check to see if the point is in the middle of the line of
				//the points before and after it
				var nextPointIndex = i < newPoly.nPoints - 1 ? i + 1 : 0;
				// The index two ahead wraps: the second-to-last vertex pairs with 0 and the last
				// with 1.
				int pLineTestIndex = 0;
				if (i < newPoly.nPoints - 2)
				{
					pLineTestIndex = i + 2;
				}
				else if (i == newPoly.nPoints - 2)
				{
					pLineTestIndex = 0;
				}
				else if (i == newPoly.nPoints - 1)
				{
					pLineTestIndex = 1;
				}
				var line = new LineSeg(newPoly.point[i], newPoly.point[pLineTestIndex]);
				if (line.PointOn(newPoly.point[nextPointIndex], fTol))
				{
					pointIndicestoBeRemoved.Add(nextPointIndex);
				}
				else
				{
					var lineEquation = new LineEq(line);
					if (lineEquation.IsPointOn(newPoly.point[nextPointIndex]))
						pointIndicestoBeRemoved.Add(nextPointIndex);
				}
			}

			//copy the new polygon
			var tempCounter = 0;
			var tempPoints = new FPoint[newPoly.nPoints - pointIndicestoBeRemoved.Count];
			for (var i = 0; i < newPoly.nPoints; i++)
			{
				if (!pointIndicestoBeRemoved.Contains(i))
				{
					tempPoints[tempCounter++] = newPoly.point[i];
				}
			}

			return new PolygonN(tempCounter, tempPoints);
		}

		///<summary>
		/// Reflects the polygon about the vertical centre line of its bounding box
		///</summary>
		public PolygonN Reflect()
		{
			// A mirror image reverses the winding of the result.
			float lRefX = Left();
			var rotatedpolypoint = new FPoint((Right() - lRefX) * 0.5f + lRefX, 0);
			LineEq reflectionAxiss = rotatedpolypoint.VerticalLine();
			return Reflect(reflectionAxiss);
		}

		public PolygonN Reflect(LineEq line)
		{
			var newPoly = new PolygonN(this);
			for (var i = 0; i < newPoly.NumPoints; i++)
			{
				newPoly[i] = line.GetMirrorPoint(newPoly[i]);
			}
			return newPoly;
		}

		///<summary>
		///Returns a new polygon that is the translation of the original polygon
		///</summary>
		///<param name="xShift"></param>
		///<param name="yShift"></param>
		///<returns></returns>
		public PolygonN Translation(float xShift, float yShift)
		{
			var newPoly = new PolygonN(this);
			for (var i = 0; i < newPoly.NumPoints; i++)
			{
				newPoly[i] = newPoly[i].Translation(xShift, yShift);
			}
			return newPoly;
		}

		///<summary>
		///Returns the percentage of overlap of the current polygon with the member polygon
		///</summary>
		///<param name="memberPoly"></param>
		///<returns></returns>
		public float GetOverlapPercent(PolygonN memberPoly)
		{
			ArrayList ClippedPolys = GenericClip(this, memberPoly);
			float fPercent = 0;
			float sumArea = 0;
			foreach (PolygonN poly in ClippedPolys)
			{
				sumArea = sumArea + poly.Area();
			}
			fPercent = sumArea / (float)memberPoly.Area();
			return fPercent;
		}

		/// <summary>
		/// Checks to see if this polygon overlaps with the other polygon
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Overlaps(PolygonN other)
		{
			return Overlaps_Old(other, true);
		}

		private bool Overlaps_New(PolygonN other)
		{

			//check bounding box
			if (Top() <= other.Bottom())
				return false;
			if (Bottom() >= other.Top())
				return false;
			if (Right() <= other.Left())
				return false;
			if (Left() >= other.Right())
				return false;

			bool clockwise = IsClockwise();
			bool otherClockwise = other.IsClockwise();

			//check the points
			for (int i = 0; i < NumPoints; i++)
			{
				LineSeg side = Side(i);
				if (other.IsLineSegmentInside(side))
				{
					return true;
				}

				for (int j = 0; j < other.NumPoints; j++)
				{
					LineSeg otherSide = other.Side(j);
					if (i == 0 && IsLineSegmentInside(otherSide)) //check all in once since it is symmetric
					{
						return true;
					}

					//check overlaps
					FPoint intPt;
					if (otherSide.Intersect(side, out intPt, true))
					{
						return true;
					}


					//also need to check overlaps at the boundary
					LineSeg overlap;
					if (otherSide.Overlap(side, this.Tolerance, out overlap))
					{
						int sign = otherSide.RelativeSign(side[0], side[1]);
						//we need to make sure it overlaps with the right side
						//i.e. not behind the side
						if ((clockwise == otherClockwise && sign > 0) || (clockwise != otherClockwise && sign < 0))
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		public bool Intersect(PolygonN other)
		{
			return Overlaps_Old(other, false);
		}

		/// <summary>
		/// Bounding boxes that only touch count as no overlap. Otherwise a hit is any side lying
		/// inside the other polygon with its boundary treated as outside, or any crossing of sides.
		/// When includeSideOverlap is set, collinear overlapping sides also count.
		/// </summary>
		private bool Overlaps_Old(PolygonN other, bool includeSideOverlap)
		{

			//check bounding box
			if (Top() <= other.Bottom())
				return false;
			if (Bottom() >= other.Top())
				return false;
			if (Right() <= other.Left())
				return false;
			if (Left() >= other.Right())
				return false;

			var clockwise = IsClockwise();
			var otherClockwise = other.IsClockwise();

			//check the points
			for (var i = 0; i < NumPoints; i++)
			{
				var side = Side(i);
				if (other.IsLineInside(side, true))
				{
					return true;
				}

				for (var j = 0; j < other.NumPoints; j++)
				{
					var otherSide = other.Side(j);
					// Each side of the other polygon needs testing against this one only once, so
					// this is done on the first pass of the outer loop.
					if (i == 0 && IsLineInside(otherSide, true)) //check all in once since it is symmetric
					{
						return true;
					}

					//check overlaps
					FPoint intPt;
					if (otherSide.Intersect(side, out intPt))
					{
						return true;
					}

					//also need to check overlaps at the boundary
					if (includeSideOverlap)
					{
						LineSeg overlap;
						if (otherSide.Overlap(side, this.Tolerance, out overlap))
						{
							// Overlapping collinear sides count only when the RelativeSign result
							// agrees with the relative winding: positive for the same winding,
							// negative for opposite windings.
							int sign = otherSide.RelativeSign(side[0], side[1]);
							//we need to make sure it overlaps with the right side
							//i.e. not behind the side
							if ((clockwise == otherClockwise && sign > 0) || (clockwise != otherClockwise && sign < 0))
							{
								return true;
							}
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Both ends must be inside or on the boundary. Any side crossing the line at a point other
		/// than its own ends rejects it. The midpoint test then decides, counting the boundary as
		/// inside only when boundaryConsideredOutside is false.
		/// </summary>
		public bool IsLineInside(LineSeg line, bool boundaryConsideredOutside)
		{
			//Test whether the ends of the line are inside the polygon
			if (IsPointInside(line[0]) && IsPointInside(line[1]))
			{
				//check to see if the line runs along the edge
				for (int i = 0; i < NumPoints; i++)
				{
					FPoint intPt = null;
					LineSeg side = Side(i);
					if (side.Intersect(line, out intPt))
					{
						if (line.PointOn(intPt) && side.PointOn(intPt) && intPt != line[0] && intPt != line[1])
						{
							return false;
						}
					}

					if (boundaryConsideredOutside)
					{
						//check if the line overlaps the boundary
						if (side.PointOn(line[0]) && side.PointOn(line[1]))
						{
							return false;
						}
					}
				}

				return IsPointInside(line.MidPoint, !boundaryConsideredOutside);
			}

			return false;
		}

		/// <summary>
		/// Needs every vertex of other inside this polygon or on its boundary. No edge of other may
		/// cross an edge of this one, and every edge midpoint of other must be inside. Bounding
		/// boxes that merely touch fail at once.
		/// </summary>
		public bool CompletelyContains(PolygonN other)
		{
			//check the bounding boxes first
			if (Top() <= other.Bottom())
				return false;
			if (Bottom() >= other.Top())
				return false;
			if (Right() <= other.Left())
				return false;
			if (Left() >= other.Right())
				return false;

			//check to see if all points of other are inside this
			var retval = true;
			for (var otherptno = 0; otherptno < other.NumPoints; otherptno++)
			{
				if (!IsPointInside(other[otherptno], true))
				{
					retval = false;
					break;
				}
			}

			//check to see if any of the edges of other intersect this
			var bNoIntersection = true;
			if (retval) //if only one poly has all of its points the other is considered contained always
			{

				for (var thisptno = 0; (thisptno < NumPoints) && bNoIntersection; thisptno++)
				{
					LineSeg lsThis = Side(thisptno);
					for (var otherptno = 0; (otherptno < other.NumPoints) && bNoIntersection; otherptno++)
					{
						var lsOther = other.Side(otherptno);

						//check overlaps
						FPoint intPt;
						if (lsOther.Intersect(lsThis, out intPt) || !IsPointInside(lsOther.MidPoint))
						{
							bNoIntersection = false;
							break;
						}
					}
				}
			}

			return retval && bNoIntersection;
		}
		/// <summary>
		/// Checks to see if the line intersects or is inside the polygon,
		/// If the line is inside it then it is an intersection
		/// </summary>
		/// <param name="seg"></param>
		/// <returns></returns>
		public bool IsLineIntersectingOrInside(LineSeg seg)
		{
			// Touching at a vertex or an end counts. For two or fewer points only the side tests
			// run.
			if (seg == null)
			{
				return false;
			}

			if (NumPoints > 2)
			{
				//first do the quick check to see if it is inside
				if (IsPointInside(seg[0]) || IsPointInside(seg[1]))
				{
					return true;
				}
			}

			//next check to see if the line is intersecting ot on the boundary of the polygon
			for (var i = 0; i < NumPoints; i++)
			{
				FPoint intPt;
				var side = new LineSeg(this[i], i + 1 < NumPoints ? this[i + 1] : this[0]);
				if (seg.Intersect(side, out intPt))
				{
					return true;
				}

				if ((seg.PointOn(side[0]) || seg.PointOn(side[1])))
				{
					return true;
				}
			}


			return false;
		}

		/// <summary>
		/// Checks to see if the line is overlapping the boundary of the polygon
		/// or if it is inside it.
		/// </summary>
		/// <param name="seg"></param>
		/// <returns></returns>
		public bool IsLineIntersectingOrInsideButNotOn(LineSeg seg, float tol)
		{
			// True when an end is strictly inside, when the segment properly crosses a side, or
			// when both ends are inside or on the boundary with the midpoint strictly inside. A
			// segment lying along an edge fails every test.
			if (seg == null)
			{
				return false;
			}

			if (NumPoints > 2)
			{
				//first do the quick check to see if it is inside
				if ((IsPointInside(seg[0], false, tol) && !IsPointOnBoundary(seg[0], tol))
				 || (IsPointInside(seg[1], false, tol) && !IsPointOnBoundary(seg[1], tol)))
				{
					return true;
				}
			}

			//next check to see if the line is intersecting ot on the boundary of the polygon
			for (var i = 0; i < NumPoints; i++)
			{
				FPoint intPt;
				var side = new LineSeg(this[i], i + 1 < NumPoints ? this[i + 1] : this[0]);
				if (seg.Intersect(side, out intPt, true))
				{
					return true;
				}
			}

			//test it by checking if all the points of the line are inside the polygon
			if ((NumPoints > 2) && (IsPointInside(seg[0], true, tol) && IsPointInside(seg[1], true, tol) && IsPointInside(seg.MidPoint, false, tol) && !IsPointOnBoundary(seg.MidPoint, tol)))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Checks to see if the line intersects the polygon in an interesting way
		/// i.e the intersection is more than just a corner touching the polygon
		/// </summary>
		/// <param name="seg"></param>
		/// <returns></returns>
		public bool IsLineIntersecting(LineSeg seg)
		{
			var ptsCoincident = new FPointArray();

			for (var i = 0; i < NumberOfSides; i++)
			{
				var side = Side(i);

				FPoint intPt;
				if (seg.Intersect(side, out intPt))
				{
					return true;
				}

				// side[1] is checked only when side[0] is not on the segment; the next side picks
				// that vertex up as its own side[0].
				if (seg.PointOn(side[0]))
				{
					ptsCoincident.AddUnique(side[0]);
				}
				else if (seg.PointOn(side[1]))
				{
					ptsCoincident.AddUnique(side[1]);
				}

				if (ptsCoincident.Count > 1)
				{
					return true;
				}
			}

			if(ptsCoincident.Count == 1 && ((IsPointInside(seg[0]) && !IsPointOnBoundary(seg[0])) || (IsPointInside(seg[1])) && !IsPointOnBoundary(seg[1]))) 
			{
				return true;
			} 

			return false;
		}

		/// <summary>
		/// Checks to see if the line intersects the polygon in an interesting way
		/// i.e the intersection is more than just a corner touching the polygon
		/// </summary>
		/// <param name="line"></param>
		/// <returns></returns>
		public bool IsLineIntersecting(LineEq line)
		{
			// A vertex lying on the infinite line is enough to return true, so a line that only
			// grazes one corner counts.
			for (var i = 0; i < NumPoints; i++)
			{
				var side = new LineSeg(this[i], i + 1 < NumPoints ? this[i + 1] : this[0]);

				FPoint intPt;
				if (side.Intersect(line, out intPt))
				{
					return true;
				}
				if ((line.IsPointOn(side[0])) || (line.IsPointOn(side[1])))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Checks to see if all the points in the polygon are the same
		/// and the points have the same order in the polygon
		/// </summary>
		/// <param name="otherPoly"></param>
		/// <returns></returns>
		public bool IsCoincident(PolygonN otherPoly)
		{
			return IsCoincident(otherPoly, FPoint.TolFPoint);
		}

		/// <summary>
		/// Compares two vertex lists up to a rotation and a reversal. The direction is fixed by
		/// matching point 1, and only the first vertex of otherPoly that matches point 0 is tried.
		/// A non-empty polygon needs at least two points, because point[1] is read unconditionally.
		/// </summary>
		public bool IsCoincident(PolygonN otherPoly, float tolerance)
		{
			if (NumPoints != otherPoly.NumPoints)
			{
				return false;
			}

			if (NumPoints + otherPoly.NumPoints == 0)
			{
				return true;
			}

			//Find the first point in common 
			var pthis = point[0];
			FPoint pOth;
			var ind = 0;
			for (; ind < NumPoints; ind++)
			{
				pOth = otherPoly.point[ind];
				if (pOth.Equal(pthis, tolerance))
				{
					break;
				}
			}

			if (ind >= NumPoints)
			{
				return false;
			}

			//Walk in the same direction
			var j = 1;
			var bSameDir = true;
			// For A,B,C,D against C,D,A,B, point 0 matches index 2 and B matches index 3 going
			// forward. Against A,D,C,B the forward match fails and the backward one at index 3
			// succeeds.
			var inext = (ind + 1) < NumPoints ? ind + 1 : 0;
			pthis = point[j];
			pOth = otherPoly.point[inext];
			if (!pthis.Equal(pOth, tolerance))
			{
				//we did not find a match in the same direction
				bSameDir = false;
				inext = (ind - 1 >= 0) ? ind - 1 : NumPoints - 1; //backwards
				pOth = otherPoly.point[inext];
				if (!pthis.Equal(pOth, tolerance))
				{
					//the points are in different directions
					return false;
				}
			}

			j++;
			while (j < NumPoints)
			{
				if (bSameDir)
				{
					inext = (inext + 1 < NumPoints) ? inext + 1 : 0; //forward
				}
				else
				{
					inext = (inext - 1 >= 0) ? inext - 1 : NumPoints - 1; //backwards
				}
				pthis = point[j];
				pOth = otherPoly.point[inext];
				if (!pthis.Equal(pOth, tolerance))
				{
					return false;
				}
				j++;
			}

			return true;
		}

		public int IndexOfClosestPoint(FPoint point)
		{
			var tempBoundaryPoints = new FPointArray(this);
			return tempBoundaryPoints.IndexOfClosestPoint(point);
		}

		public int IndexOfPointFurthestAway(FPoint point)
		{
			var tempBoundaryPoints = new FPointArray(this);
			return tempBoundaryPoints.IndexOfPointFurthestAway(point);
		}

		/// <summary>
		/// Rebuilds the polygon in place by sorting vertices by the angle from their vertex
		/// average. Only star-shaped outlines keep their shape. Vertices at an identical angle
		/// collapse to the first one, so exact duplicate points disappear.
		/// </summary>
		public void MakeClockwiseOrAntiClockwise(bool clockwise)
		{
			if (nPoints < 3)
			{
				return;
			}

			var ptcent = Centre();
			var sortedLines = new SortedList();

			for (var i = 0; i < NumPoints; i++)
			{
				var lne = new LineSeg(ptcent, point[i]);
				var ang = lne.FindAngleToHorizontal();
				// SortedList rejects duplicate keys, and the angle is the key, so a later vertex
				// on the same ray from the centre is silently lost.
				if (!sortedLines.ContainsKey(ang))
				{
					sortedLines.Add(ang, lne);
				}
			}

			nPoints = 0;
			point = null;

			for (var kk = 0; kk < sortedLines.Keys.Count; kk++)
			{
				var s1 = (LineSeg)sortedLines.GetByIndex(kk);
				AddPoint(s1[1]);
			}

			// The sorted order is ascending angle; reversing it gives the opposite winding for the
			// clockwise request.
			if (clockwise)
			{
				Reverse();
			}
		}

		///<summary>
		///Converts a collection of line seg to a polygon
		///</summary>
		///<returns></returns>
		public static PolygonN LineSegArrayToPolygonN(LineSegArray segs)
		{
			// Collects every pair of segments sharing an endpoint (compared with ==) and emits
			// three points per pair. Repeated corner points collapse in the angular reordering
			// below. Segments that share no endpoint are ignored.
			var retPoly = new PolygonN();

			var csegs = new LineSegArray();

			//Get Corner segments only
			for (var i = 0; i < segs.Count - 1; i++)
			{
				LineSeg s1 = segs[i];
				for (var j = i + 1; j < segs.Count; j++)
				{
					LineSeg s2 = segs[j];
					if ((s1[0] == s2[0]) || (s1[1] == s2[0]) || (s1[0] == s2[1]) || (s1[1] == s2[1]))
					{
						csegs.Add(s1);
						csegs.Add(s2);
					}
				}
			}

			//convert the segments to points
			var points = new FPointArray();
			for (var i = 0; i < csegs.Count - 1; i++, i++)
			{
				LineSeg s1 = csegs[i];
				LineSeg s2 = csegs[i + 1];

				if (s1[0] == s2[0])
				{
					points.Add(s1[1]);
					points.Add(s1[0]);
					points.Add(s2[1]);
				}
				else if (s1[1] == s2[0])
				{
					points.Add(s1[0]);
					points.Add(s1[1]);
					points.Add(s2[1]);
				}
				else if (s1[0] == s2[1])
				{
					points.Add(s1[1]);
					points.Add(s1[0]);
					points.Add(s2[0]);
				}
				else if (s1[1] == s2[1])
				{
					points.Add(s1[0]);
					points.Add(s1[1]);
					points.Add(s2[0]);
				}
			}

			//convert the points to a polygon
			for (var i = 0; i < points.Count; i++)
			{
				retPoly.AddPoint(points[i]);
			}

			//Order the polygon points
			retPoly.MakeClockwiseOrAntiClockwise(true);

			//Dont accept undefined clockwise areas. Strange points placements will do that
			if (retPoly.AreaSigned() == 0)
				return null;

			// A result whose signed area is exactly zero, including one with no points, has
			// already returned null above.
			return retPoly;
		}

		///<summary>
		/// Performs union of the p1 and p2 Polygons  and returns the resulting polygons
		/// The returned arraylist may contain multiple polygons
		///</summary>
		///<param name="p1"></param>
		/// <param name="p2"></param>
		/// <param name="eliminateHoles"></param>
		/// <returns></returns>
		public static ArrayList Union(PolygonN p1, PolygonN p2, bool eliminateHoles)
		{
			var polygons = new ArrayList();

			try
			{
				//make sure the polygons are prepared correctly for clipping operations
				bool b1 = PreparePolygonForClipping(p1, true);
				bool b2 = PreparePolygonForClipping(p2, true);
				if (b1 && b2)
				{
					var operationPolygons = DoPolygonOperation(operation.UNION, p1, p2);
					if (eliminateHoles && (operationPolygons != null))
					{
						polygons = SubtractHoles(operationPolygons);
					}
					else
					{
						polygons = operationPolygons;
					}
				}
				else if (b1)
				{
					polygons = new ArrayList();
					polygons.Add(p1);
				}
				else if (b2)
				{
					polygons = new ArrayList();
					polygons.Add(p2);
				}
			}
			catch (Exception)
			{
			}
			return polygons;
		}

		/// <summary>
		/// Returns null on an exception (after writing the debug files) or when p1 cannot be
		/// prepared. If p2 alone fails, p1 is returned as the only result.
		/// </summary>
		public static ArrayList Difference(PolygonN p1, PolygonN p2)
		{
			ArrayList polygons = null;
			try
			{
				//make sure the polygons are prepared correctly for clipping operations
				var b1 = PreparePolygonForClipping(p1, true);
				var b2 = PreparePolygonForClipping(p2, true);
				if (b1 && b2)
				{
					polygons = p1 - p2;
					if (polygons != null)
					{
						polygons = SubtractHoles(polygons);
					}
				}
				else if (b1)
				{
					polygons = new ArrayList();
					polygons.Add(p1);
				}

			}
			catch (Exception)
			{
				WriteClippingPolygonsToDebugFile(p1, p2, "DIFFERENCE");
				return null;
			}
			return polygons;
		}

		/// <summary>
		/// Each input contour is classified by winding: clockwise ones are solids and the others
		/// are holes. Contours that are collinear within ToleranceDistance/100 are dropped. Every
		/// hole is then subtracted from every solid, one hole at a time.
		/// </summary>
		public static ArrayList SubtractHoles(ArrayList polygons)
		{
			var solids = new ArrayList();
			var holes = new ArrayList();

			//group the polygons into solids and holes
			foreach (PolygonN polygon in polygons)
			{
				PolygonN newPoly = new PolygonN(polygon);
				if (!newPoly.Collinear(Units.ToleranceDistance / 100))
				{
					if (newPoly.IsClockwise())
					{
						solids.Add(newPoly);
					}
					else
					{
						holes.Add(newPoly);
					}
				}
			}

			//for each hole minus all the solids
			while (holes.Count > 0)
			{
				var clippedSolids = new ArrayList();
				var hole = holes[0] as PolygonN;
				foreach (PolygonN solid in solids)
				{
					//solids are always clockwise and holes are always anti-clockwise
					var resultantPolygons = solid - hole;
					// A subtraction that returns null (after an exception in the - operator)
					// contributes nothing, so that solid drops out of the result rather than being
					// kept.
					if (resultantPolygons != null)
					{
						for (var i = 0; i < resultantPolygons.Count; i++)
						{
							var newPoly = (resultantPolygons[i] as PolygonN);
							newPoly = newPoly.RemoveCollinearPoints(Shared.Units.ToleranceDistance, false);
							if (newPoly != null)
							{
								newPoly = newPoly.CleanUp(Units.ToleranceDistance);
								if (newPoly != null)
								{
									// The - operator prepared the hole, which may have reversed it
									// in place; only copies made above are touched, so the
									// caller's list keeps its polygons.
									if (PreparePolygonForClipping(newPoly, false))
									{
										clippedSolids.Add(newPoly);
									}
								}
							}
						}
					}
				}
				holes.RemoveAt(0);
				solids = clippedSolids;
			}

			return solids;
		}

		///<summary>
		/// Performs union of the p1 and p2 Polygons and returns the resulting polygons
		///</summary>
		///<param name="p1"></param>
		///<param name="p2"></param>
		///<returns></returns>
		public static ArrayList operator +(PolygonN p1, PolygonN p2)
		{
			return Union(p1, p2, false);
		}


		///<summary>
		/// Performs difference of the p1 and p2 Polygons  and returns the resulting polygons
		/// The returned arraylist may contain multiple polygons that are not connected
		///</summary>
		///<param name="p1"></param>
		///<param name="p2"></param>
		///<returns></returns>
		public static ArrayList operator -(PolygonN p1, PolygonN p2)
		{
			ArrayList polygons = null;

			try
			{
				//make sure the polygons are prepared correctly for clipping operations
				if (PreparePolygonForClipping(p1, true))
				{
					if (PreparePolygonForClipping(p2, true))
					{
						//we need to modify the way this works because we need to know whether the difference actually ends up
						//with multiple polygons
						bool isP2ComprisedOfPointsInsideP1 = true;
						for (var i = 0; i < p2.NumPoints; i++)
						{
							// Passing false means p2 vertices on p1's boundary fail this test,
							// which sends such shapes to the ordinary difference below.
							if (p1.IsPointInside(p2.point[i], false) == false)
							{
								isP2ComprisedOfPointsInsideP1 = false;
								break;
							}
						}

						if (isP2ComprisedOfPointsInsideP1)
						{
							for (var i = 0; i < p1.NumPoints; i++)
							{
								if (p2.IsPointOnBoundary(p1.point[i]))
								{
									isP2ComprisedOfPointsInsideP1 = false;
									break;
								}
							}
						}

						// A p2 with every vertex strictly inside p1 and no p1 vertex on p2's
						// boundary is a hole. The extended operation returns p1 with p2 as an
						// inner contour rather than a cut.
						if (isP2ComprisedOfPointsInsideP1)
						{
							polygons = DoExtPolygonOperation(operation.DIFFERENCE, p1, p2);
						}
						else
						{
							polygons = DoPolygonOperation(operation.DIFFERENCE, p1, p2);
							//if the result of p1-p2 is just p1 and p2 then it means that there is no
							//difference between p1-p2 so the correct result is obtained from getting the difference
							//give the extended format polygons which returns the difference without connecting
							//i.e. without the crosspoint
							if (polygons.Count == 2)
							{
								bool retry = false;
								// Equivalent compares exact point membership in any order, so this
								// retry fires only when the clipper handed both inputs back
								// unchanged.
								if (Equivalent(p1, (PolygonN)polygons[0]))
								{
									retry = Equivalent(p2, (PolygonN)polygons[1]);
								}
								else if (Equivalent(p1, (PolygonN)polygons[1]))
								{
									retry = Equivalent(p2, (PolygonN)polygons[0]);
								}

								if (retry)
								{
									polygons = DoExtPolygonOperation(operation.DIFFERENCE, p1, p2);
								}
							}
						}
					}
					else
					{
						polygons = new ArrayList();
						polygons.Add(p1);
					}
				}
			}
			catch (Exception)
			{
			}

			// An exception above is swallowed, so null here means p1 could not be prepared or the
			// clip threw; a p2 that cannot be prepared gives just p1.
			ArrayList resultPolygons = null;
			if (polygons != null)
			{
				resultPolygons = new ArrayList(polygons.Count);
				for (int i = 0; i < polygons.Count; i++)
				{
					// Every result is reduced by removing adjacent points within
					// ToleranceDistance, and any polygon left with fewer than 3 points is dropped.
					// The list can therefore be empty but not null when the operation succeeded.
					var polygon = ((PolygonN)polygons[i]).RemovedDuplicatePoints(Units.ToleranceDistance);
					if (polygon.NumPoints > 2)
					{
						resultPolygons.Add(polygon);
					}
				}
			}

			return resultPolygons;
		}


		///<summary>
		/// Performs Exclusive OR (XOR) of the p1 and p2 Polygons  and returns the resulting polygons
		/// The returned arraylist may contain multiple polygons
		///</summary>
		///<param name="p1"></param>
		///<param name="p2"></param>
		///<returns></returns>
		public static ArrayList operator ^(PolygonN p1, PolygonN p2)
		{
			// Null when either input cannot be prepared or when the operation throws.
			ArrayList polygons = null;
			try
			{
				//make sure the polygons are prepared correctly for clipping operations
				if (PreparePolygonForClipping(p1, true) && PreparePolygonForClipping(p2, true))
				{
					polygons = DoPolygonOperation(operation.XOR, p1, p2);
				}
			}
			catch (Exception)
			{
				WriteClippingPolygonsToDebugFile(p1, p2, "XOR");
			}

			return polygons;
		}

		///<summary>
		/// Performs intersection of the p1 and p2 Polygons  and returns the resulting polygons
		/// The returned arraylist may contain multiple polygons
		///</summary>
		///<param name="p1"></param>
		///<param name="p2"></param>
		///<returns></returns>
		public static ArrayList GenericClip(PolygonN p1, PolygonN p2)
		{

			//empty arraylist
			var polygons = new ArrayList();

			try
			{
				//make sure the polygons are prepared correctly for clipping operations
				if (PreparePolygonForClipping(p1, true) && PreparePolygonForClipping(p2, true))
				{
					//check which polygon contains the other
					if (p1.CompletelyContains(p2))
					{
						//return the smaller polygon
						//When one polygon completely contains the other,
						//the polyclip gives back a polygon that has the right dimensions but is weird shaped.
						//The holes arriving in the clipping are trusted to be mutually exclusive.
						polygons.Add(p2);
					}
					else if (p2.CompletelyContains(p1))
					{
						polygons.Add(p1);
					}
					else
					{
						polygons = DoPolygonOperation(operation.INTERSECTION, p1, p2);
					}

				}
			}
			catch (Exception)
			{
				WriteClippingPolygonsToDebugFile(p1, p2, "INTERSECTION");
			}
			return polygons;
		}

		/// <summary>
		/// Do a polygon clipping operation
		/// </summary>
		/// <param name="op"></param>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <returns></returns>
		private static ArrayList DoPolygonOperation(operation op, PolygonN p1, PolygonN p2)
		{
			// Each input becomes a single contour, with coordinates widened to double. Each output
			// contour becomes its own PolygonN without a hole flag, so callers that need holes
			// tell them apart by winding.
			var outPolygons = new ArrayList();

			//Setup first polygon clip external 
			var pc_poly1 = new pc_polygon();
			pc_poly1.num_contours = 1;
			pc_poly1.setup_contours();
			for (var i = 0; i < pc_poly1.num_contours; i++)
			{
				pc_poly1.contour[i].num_vertices = p1.NumPoints;
				pc_poly1.contour[i].setup_vertices();
				for (var j = 0; j < p1.NumPoints; j++)
				{
					pc_poly1.contour[i].vertex[j].x = p1.point[j].X;
					pc_poly1.contour[i].vertex[j].y = p1.point[j].Y;
				}
			}

			//Setup the second polygon clip external
			var pc_poly2 = new pc_polygon();
			pc_poly2.num_contours = 1;
			pc_poly2.setup_contours();
			for (var i = 0; i < pc_poly2.num_contours; i++)
			{
				pc_poly2.contour[i].num_vertices = p2.NumPoints;
				pc_poly2.contour[i].setup_vertices();
				for (var j = 0; j < p2.NumPoints; j++)
				{
					pc_poly2.contour[i].vertex[j].x = p2.point[j].X;
					pc_poly2.contour[i].vertex[j].y = p2.point[j].Y;
				}
			}

			//Setup result Polygon
			var pc_res = new pc_polygon();

			//Do the clip operation
			var cliper = new PolygonClipper();
			cliper.pc_polygon_clip(op, pc_poly1, pc_poly2, ref pc_res);

			//Convert the resulting polygons
			for (var i = 0; i < pc_res.num_contours; i++)
			{
				var poly = new PolygonN();
				for (var j = 0; j < pc_res.contour[i].num_vertices; j++)
				{
					poly.AddPoint(new FPoint(
						((float)(pc_res.contour[i].vertex[j].x)),
						((float)(pc_res.contour[i].vertex[j].y))
					));
				}
				outPolygons.Add(poly);
			}
			return outPolygons;
		}

		/// <summary>
		/// Do an extended polygon clipping operation
		/// </summary>
		/// <param name="op"></param>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <returns></returns>
		private static ArrayList DoExtPolygonOperation(operation op, PolygonN p1, PolygonN p2)
		{
			var outPolygons = new ArrayList();

			//Setup first polygon clip external 
			var poly1 = new pc_polygon();
			poly1.num_contours = 1;
			poly1.setup_contours();
			for (var i = 0; i < poly1.num_contours; i++)
			{
				poly1.contour[i].num_vertices = p1.NumPoints;
				poly1.contour[i].setup_vertices();
				for (var j = 0; j < p1.NumPoints; j++)
				{
					poly1.contour[i].vertex[j].x = p1.point[j].X;
					poly1.contour[i].vertex[j].y = p1.point[j].Y;
				}
			}

			//Setup the second polygon clip external
			var poly2 = new pc_polygon();
			poly2.num_contours = 1;
			poly2.setup_contours();
			for (var i = 0; i < poly2.num_contours; i++)
			{
				poly2.contour[i].num_vertices = p2.NumPoints;
				poly2.contour[i].setup_vertices();
				for (var j = 0; j < p2.NumPoints; j++)
				{
					poly2.contour[i].vertex[j].x = p2.point[j].X;
					poly2.contour[i].vertex[j].y = p2.point[j].Y;
				}
			}

			//this is a polygon clip maneuver that makes the difference return a polygon without doing a 
			//crosspoint on the overlapping boundary
			var cliper = new PolygonClipper();
			// p2 is added to p1 as an extra contour (flag 1), and the two contours are converted
			// together into the extended set instead of being run through the clip operation.
			cliper.pc_add_contour(ref poly1, ref poly2.contour[0], 1);
			var poly3 = new pc_extpolyset();

			//converts the pc_polygon to pc_extpolyset
			cliper.pc_polygon_to_extpolyset(ref poly1, ref poly3);

			//Convert the resulting polygons
			for (var i = 0; i < poly3.num_extpolys; i++)
			{
				PolygonN poly;
				var tempPoints = new List<FPoint>();
				for (var j = 0; j < poly3.extpolys[i].num_vertices; j++)
				{
					tempPoints.Add(new FPoint(
						((float)(poly3.extpolys[i].vertex[j].x)),
						((float)(poly3.extpolys[i].vertex[j].y))
					));
				}

				PolygonN polygonFromTriStrip;
				bool successfullyConvertedToPolygon = ReorderPointsFromTriangulateStripToPolygon(tempPoints, out polygonFromTriStrip);

				if (successfullyConvertedToPolygon)
				{
					poly = polygonFromTriStrip;
				}
				else
				{
					// When the strip reordering does not come out clockwise, the vertices are kept
					// in the order the extended set produced.
					poly = new PolygonN(tempPoints.ToArray());
				}

				outPolygons.Add(poly);
			}
			return outPolygons;
		}

		/// <summary>
		/// Rebuilds a boundary from strip-ordered vertices by taking even indices ascending and
		/// then odd indices descending. For six points v0..v5 that gives v0, v2, v4, v5, v3, v1;
		/// for five it gives v0, v2, v4, v3, v1. It succeeds only if the result tests clockwise.
		/// </summary>
		private static bool ReorderPointsFromTriangulateStripToPolygon(List<FPoint> resultPoints, out PolygonN resultPolygon)
		{
			resultPolygon = new PolygonN();
			for (int i = 0; i < resultPoints.Count; i += 2)
			{
				resultPolygon.AddPoint(resultPoints[i]);
			}

			// The descending pass must start on an odd index, so an even last index is stepped
			// down by one.
			int initialValue = resultPoints.Count - 1;
			if (initialValue % 2 == 0)
			{
				initialValue--;
			}
			for (int i = initialValue; i > 0; i -= 2)
			{
				resultPolygon.AddPoint(resultPoints[i]);
			}

			//check to see if the number of points is the same
			if ((resultPolygon.Points.Length != resultPoints.Count) || (resultPolygon.IsClockwise() == false))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// checks to make sure the polygon can be safely used for clipping purposes
		/// </summary>
		/// <param name="p"></param>
		/// <param name="showAsserts"></param>
		private static bool PreparePolygonForClipping(PolygonN p, bool showAsserts)
		{
			//make sure that the polygon surface is facing up i.e. polygons are always clockwise
			if (!p.IsClockwise())
			{
				p.Reverse();
				//if reversing did not fix the problem we will try make the polygon clockwise
				if (!p.IsClockwise())
				{
					//We will attempt to make the polygon clockwise again by reordering the points
					//around the centre. It seems to fix most the problems we have seen and it should be harmless.
					p.MakeClockwiseOrAntiClockwise(true);

					//Check to be safe the polygon has more than two vertices
					if (p.NumPoints < 3)
					{
						return false;
					}

					//I think the only time it can be impossible to reverse the polygon is if it is degenerate in some way
					if (!p.IsClockwise())
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// This method can never assure that crossoverPoly polyclip will never find a crossover in the routine.  It attempts to make everything on the chip
		/// grid, but there can still be odd cases that make the polyclip find a crossvoer
		/// </summary>
		/// <param name="p"></param>
		/// <param name="tol"></param>
		public static void AdjustVertexForCliping(PolygonN p, float tol)
		{
			// Snaps each pair of consecutive vertices whose X or Y differ by at most tol to one
			// shared grid value, in place. A snapped vertex j is then compared with the next
			// vertex using its new value.
			p.RemoveCollinearPoints(tol);
			// Points builds a new array on each access; writes go through the point field so they
			// stick.
			for (int i = 0; i < p.Points.Length; i++)
			{
				int j = i == p.Points.Length - 1 ? 0 : i + 1;

				float newX = float.NaN;
				float newY = float.NaN;

				if (Math.Abs(p.Points[i].X - p.Points[j].X) <= tol)
				{
					if (p.Points[i].X != p.Points[j].X)
						newX = AverageValueOnGrid(p.Points[i].X, p.Points[j].X, tol);
				}
				if (Math.Abs(p.Points[i].Y - p.Points[j].Y) <= tol)
				{
					if (p.Points[i].Y != p.Points[j].Y)
						newY = AverageValueOnGrid(p.Points[i].Y, p.Points[j].Y, tol);
				}

				if (!float.IsNaN(newX) || !float.IsNaN(newY))
				{
					p.point[i] = new FPoint(!float.IsNaN(newX) ? newX : p.Points[i].X,
						!float.IsNaN(newY) ? newY : p.Points[i].Y);
					p.point[j] = new FPoint(!float.IsNaN(newX) ? newX : p.Points[j].X,
						!float.IsNaN(newY) ? newY : p.Points[j].Y);
				}
			}
		}
		
		/// <summary>
		/// Details: This algorithm is used for finding an uncommon value on a grid, given two values that are differing only slightly.  It always attempts to get it on the grid
		/// but divisions could be off sometimes and thats where the initial test of the difference of vals and the grid helps rule out when the algorithm could be wrong.  The algorithm
		/// is not necessary with floating point performance now, but is here because the grid points are still rounded and truncated all over in the system and cannot be replaced with
		/// double or float possibly because of tolerances
		/// </summary>
		/// <param name="v1"></param>
		/// <param name="v2"></param>
		/// <param name="grid"></param>
		/// <returns></returns>
		private static float AverageValueOnGrid(float v1, float v2, float grid)
		{
			float retVal = 0.0f;
			if (v2 - v1 > grid && grid > 0)
			{
				return v1;
			}

			if (v1 == 0 || v2 == 0 || Math.Sign(v1) != Math.Sign(v2))
			{
				return 0.0f;
			}

			float minAbsVal = Math.Min(v1, v2);
			// % keeps the sign of its left operand, so negative values are also truncated toward
			// zero.
			float moveToGrid = (minAbsVal) - ((minAbsVal) % grid);
			retVal = moveToGrid + ((minAbsVal) < 0 ? 0.0f : grid);

			return retVal;
		}

		/// <summary>
		/// Writes two files per failure, a text dump and a DXF drawing, named by operation and a
		/// counter shared by all operations, e.g. XOR3.dbg and XOR3.dxf.
		/// </summary>
		static void WriteClippingPolygonsToDebugFile(PolygonN p1, PolygonN p2, string operation)
		{
			//Write two polygons out for debugging 
			polygonFileCount++;
			var filename = operation + polygonFileCount + ".dbg";
			var psb = new StringBuilder();
			psb.Append("***** Polygon 1 Points *****\r\n");
			if (p1 != null)
			{
				for (var i = 0; i < p1.NumPoints; i++)
				{
					FPoint pp = p1[i];
					// string.Format uses the current culture, so the decimal separator follows the
					// machine settings.
					psb.Append(string.Format("({0}, {1})\r\n", pp.X, pp.Y));
				}
			}

			psb.Append("***** Polygon 2 Points *****\r\n");
			if (p2 != null)
			{
				for (var i = 0; i < p2.NumPoints; i++)
				{
					FPoint pp = p2[i];
					psb.Append(string.Format("({0}, {1})\r\n", pp.X, pp.Y));
				}
			}

			//write out the text file
			Utilities.FileWriter.Append(Utilities.FileWriter.ContentType.Chrono, filename, psb.ToString());

			//write out the file for drawing
			filename = operation + polygonFileCount + ".dxf";
			psb = SetupDrawingParagraphDXF();
			DrawPolyDXF(psb, "poly1", p1);
			DrawPolyDXF(psb, "poly2", p2);
			DXFEnd(psb);

			//write out the text file
			Utilities.FileWriter.Append(Utilities.FileWriter.ContentType.Chrono, filename, psb.ToString());
		}

		/// <summary>
		/// Layers and the open ENTITIES section are written here; entities follow, and DXFEnd must
		/// be called last to close it.
		/// </summary>
		public static StringBuilder SetupDrawingParagraphDXF()
		{
			var sw = new StringBuilder();

			DXFLayers(sw);
			DXFStart(sw);
			return sw;
		}

		/// <summary>
		/// DXF is written as pairs: a group code line followed by its value line. The TABLES
		/// section with the layers must come before the ENTITIES section opened by DXFStart.
		/// </summary>
		static void DXFLayers(StringBuilder sw)
		{
			sw.WriteLine("0");
			sw.WriteLine("SECTION");
			sw.WriteLine("2 ");
			sw.WriteLine("TABLES");
			sw.WriteLine("0");
			sw.WriteLine("TABLE");
			sw.WriteLine("2");
			sw.WriteLine("LAYER");

			DXFLayer(sw, "Input", 1);       // red
			DXFLayer(sw, "poly1", 2);       // yellow
			DXFLayer(sw, "poly2", 3);       // green
			DXFLayer(sw, "poly3", 4);       // cyan
			DXFLayer(sw, "poly4", 5);       // blue

			sw.WriteLine("0");
			sw.WriteLine("ENDTAB");
			sw.WriteLine("0");
			sw.WriteLine("ENDSEC");
		}

		static void DXFLayer(StringBuilder sw, string name, int color)
		{
			sw.WriteLine("0");
			sw.WriteLine("LAYER");
			sw.WriteLine("2");
			sw.WriteLine(name);
			sw.WriteLine("70");
			sw.WriteLine("0");
			sw.WriteLine("62");
			sw.WriteLine(color.ToString());
		}

		public static void DrawPolyDXF(StringBuilder sb, string layer, PolygonN poly)
		{
			if ((sb != null) && (poly != null))
			{
				sb.WriteLine("0");
				sb.WriteLine("LWPOLYLINE");
				sb.WriteLine("100");
				sb.WriteLine("AcDbPolyline");
				// Group 90 is the vertex count and must equal the number of 10/20 pairs written
				// below.
				sb.WriteLine("90");
				sb.WriteLine(poly.NumPoints.ToString());
				// Group 70 with value 1 marks the polyline as closed, so the last vertex joins
				// back to the first.
				sb.WriteLine("70");
				sb.WriteLine("1");
				sb.WriteLine("8");
				sb.WriteLine(layer);
				sb.WriteLine("43");  // Constant line width (used unless a width is specified for each vertex)
				sb.WriteLine("0");

				foreach (FPoint p in poly.Points)
				{
					sb.WriteLine("10");
					sb.WriteLine(p.X.ToString());
					sb.WriteLine("20");
					sb.WriteLine(p.Y.ToString());
				}
			}
		}

		public static void DXFStart(StringBuilder sw)
		{
			sw.WriteLine("0");
			sw.WriteLine("SECTION");
			sw.WriteLine("2");
			sw.WriteLine("ENTITIES");
		}

		public static void DXFEnd(StringBuilder sw)
		{
			sw.WriteLine("0");
			sw.WriteLine("ENDSEC");
			sw.WriteLine("0");
			sw.WriteLine("EOF");
		}

		#region Compare

		/// <summary>
		/// Point i must match point i within tol. A rotated or reversed copy of the same outline is
		/// unequal here, unlike in IsCoincident.
		/// </summary>
		public bool Equals(PolygonN poly, float tol)
		{
			bool same = true;
			if ((object)this == (object)poly)
			{
				same = true;
			}
			else if ((object)poly == null)
			{
				same = false;
			}
			else if (NumPoints != poly.NumPoints)
			{
				same = false;
			}
			else
			{
				for (var i = 0; i < NumPoints; i++)
				{
					if (!this[i].Equal(poly[i], tol))
					{
						same = false;
						break;
					}
				}
			}

			return same;
		}

		/// <summary>
		/// An exact type match is required, so an instance of a derived type never equals a
		/// PolygonN.
		/// </summary>
		public override bool Equals(object obj)
		{
			// If parameter is null return false.
			if ((obj == null) || (this.GetType() != obj.GetType()))
			{
				return false;
			}

			// polygons are equal if their corresponding points are equal.
			PolygonN poly = (PolygonN)obj;

			return this == poly;
		}

		/// <summary>
		/// The tolerance is part of the hash, so polygons with different Tolerance values hash
		/// differently. XOR makes the point contribution independent of point order.
		/// </summary>
		public override int GetHashCode()
		{
			var iRet = tolerance.GetHashCode();
			var nos = NumPoints;
			for (var i = 0; i < nos; i++)
			{
				iRet = iRet ^ point[i].X.GetHashCode() ^ point[i].Y.GetHashCode();
			}
			return iRet;
		}

		public override string ToString()
		{
			var buffer = new StringBuilder();
			buffer.AppendFormat("NumPts={0}", NumPoints);
			if (NumPoints > 0 && NumPoints <= 10)
			{
				buffer.Append("- " + DebugString());
			}
			return buffer.ToString();
		}
		/// <summary>
		/// Enumerates the point array directly, so it needs a non-null array. ToString calls it
		/// only when NumPoints is above zero.
		/// </summary>
		public string DebugString()
		{
			var buffer = new StringBuilder();

			bool firstPass = true;
			foreach (FPoint fp in point)
			{
				if (firstPass)
				{
					buffer.AppendFormat("{{{0}}}", fp);
					firstPass = false;
				}
				else
				{
					buffer.AppendFormat(", {{{0}}}", fp);
				}
			}

			return buffer.ToString();
		}


		/// <summary>
		/// == operator rather than compare identity we compare by value of the polygon points
		/// </summary>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <returns></returns>
		public static bool operator ==(PolygonN p1, PolygonN p2)
		{
			//Undertand situations
			if ((object)p1 == (object)p2)
			{
				return true;
			}

			//If p1 is null then p2 is not the same as the point
			if ((object)p1 == null)
			{
				return false;
			}

			//If someone made a polygon p1==null then one of points != null But p1.Count == 0
			if ((object)p2 == null)
			{
				return false;
			}

			// Compares with the smaller of the two tolerances, so the stricter polygon decides.
			return p1.Equals(p2, Math.Min(p1.Tolerance, p2.Tolerance));
		}

		/// <summary>
		/// Order-free membership test using Contains. Multiplicity is not checked, so A,A,B and
		/// A,B,B count as equivalent.
		/// </summary>
		public static bool Equivalent(PolygonN p1, PolygonN p2)
		{
			bool same = true;
			if ((object)p1 == (object)p2)
			{
				same = true;
			}
			else if ((object)p1 == null || (object)p2 == null)
			{
				same = false;
			}
			else if (p1.NumPoints != p2.NumPoints)
			{
				same = false;
			}
			else
			{
				foreach (FPoint pt in p1.Points)
				{
					// Points builds a fresh array on every access, so this allocates once per
					// point of p1.
					if (p2.Points.Contains(pt) == false)
					{
						same = false;
						break;
					}
				}
			}

			return same;
		}

		/// <summary>
		/// Does the opposite of ==
		/// </summary>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <returns></returns>
		public static bool operator !=(PolygonN p1, PolygonN p2)
		{
			return !(p1 == p2);
		}

		#endregion

		public LineSeg ClosestSideToPoint(FPoint pt, out int index)
		{
			index = -1;

			var length = Single.MaxValue;

			LineSeg minSeg = null;
			for (var i = 0; i < NumPoints; ++i)
			{
				var j = (i < NumPoints - 1) ? i + 1 : 0;
				var seg = new LineSeg(this[i], this[j]);
				var segLength = seg.DistanceSq(pt);
				if ((segLength < length))
				{
					length = segLength;
					minSeg = seg;
					index = i;
				}
			}

			return minSeg;
		}

		public FPoint ClosestPoint(LineSeg lineSeg)
		{
			var fPoint = this[0];
			var distance2 = lineSeg.DistanceSq(fPoint);
			for (var i = 1; i < NumPoints; ++i)
			{
				var fp2 = this[i];
				var distance3 = lineSeg.DistanceSq(fp2);
				if (distance3 < distance2)
				{
					distance2 = distance3;
					fPoint = fp2;
				}
			}

			return fPoint;
		}

		public FPoint ClosestPoint(LineEq lineEq)
		{
			var fPoint = this[0];
			var distance2 = lineEq.DistanceSq(fPoint);
			for (var i = 1; i < NumPoints; ++i)
			{
				var fp2 = this[i];
				var distance3 = lineEq.DistanceSq(fp2);
				if (distance3 < distance2)
				{
					distance2 = distance3;
					fPoint = fp2;
				}
			}

			return fPoint;
		}

		/// <summary>
		/// Expands the polygon in all direction with respect to all its edges 
		/// (as opposed to inflate). If there is a small hole that disappears with 
		/// the expansion then the expansion process is aborted
		/// </summary>
		/// <param name="dist"></param>
		/// <param name="expandedPoly"></param>
		/// <returns></returns>
		public bool Expand(float dist, out PolygonN expandedPoly)
		{
			expandedPoly = null;
			if (dist <= 0)
			{
				return false;
			}

			// The shift direction flips with winding, so both windings move the sides the same way
			// relative to the interior.
			float moveDir = !IsClockwise() ? dist : -dist;

			expandedPoly = new PolygonN(NumPoints);

			for (var i = 0; i < NumPoints; i++)
			{
				var lineEq1 = new LineEq(Side(((i - 1) < 0) ? (NumPoints - 1) : (i - 1)));
				var lineEq2 = new LineEq(Side(i));

				//shift the lines using the AB normal
				lineEq1 = lineEq1.ParallelVectorDis(moveDir);
				lineEq2 = lineEq2.ParallelVectorDis(moveDir);

				//equivalent line extenstions
				FPoint interPt;
				// Consecutive parallel sides, such as a straight vertex, have no single meeting
				// point, so expansion fails.
				if (!lineEq1.Intersect(lineEq2, out interPt))
				{
					return false;
				}

				//remember the intersection point
				expandedPoly[i] = interPt;
			}

			//Check to see if there are divergent and convergent sides in the polygon
			if (!expandedPoly.ValidateArea())
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Only sides parallel to referenceLine move; the others stay on their lines and lengthen
		/// or shorten. A 4×2 rectangle with the reference along its long sides and distance 1
		/// becomes 4×4 when the shift is outward.
		/// </summary>
		public bool ExpandSidesParallelToReferenceLine(float distance, LineEq referenceLine, out PolygonN expandedPoly)
		{
			expandedPoly = null;
			if (distance <= 0)
			{
				return false;
			}
			float moveDir = !IsClockwise() ? distance : -distance;

			expandedPoly = new PolygonN(NumPoints);

			for (var i = 0; i < NumPoints; i++)
			{
				var lineEq1 = new LineEq(Side(((i - 1) < 0) ? (NumPoints - 1) : (i - 1)));
				var lineEq2 = new LineEq(Side(i));

				if (lineEq1.IsParallel(referenceLine))
				{
					//shift the lines using the AB normal
					lineEq1 = lineEq1.ParallelVectorDis(moveDir);
				}

				if (lineEq2.IsParallel(referenceLine))
				{
					//shift the lines using the AB normal
					lineEq2 = lineEq2.ParallelVectorDis(moveDir);
				}


				//equivalent line extenstions
				FPoint interPt;
				if (!lineEq1.Intersect(lineEq2, out interPt))
				{
					return false;
				}

				//remember the intersection point
				expandedPoly[i] = interPt;
			}

			//Check to see if there are divergent and convergent sides in the polygon
			if (!expandedPoly.ValidateArea())
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Inflates the polygon around centroid using the shrinking method
		/// </summary>
		/// <param name="dist"></param>
		/// <param name="alteredPoly"></param>
		/// <returns></returns>
		public bool Inflate(float dist, out PolygonN alteredPoly)
		{
			// Throws on a polygon built with no points, because the array length is read directly.
			int nNumPt = point.Length;
			if (nNumPt < 3)
			{
				alteredPoly = new PolygonN(this);
				return false;
			}

			float moveDir = AreaSigned() < 0 ? -dist : dist;

			int numOfPts;
			FPoint[] dup_locked_poly;
			// A closing point repeated at the end is treated as the first vertex, and its result
			// is copied back to the end below.
			if (Points[0].Equal(Points[nNumPt - 1], Units.ToleranceDistance))
			{
				dup_locked_poly = new FPoint[nNumPt];
				Array.Copy(point, dup_locked_poly, nNumPt);
				numOfPts = nNumPt - 1; //lock_len_1
			}
			else
			{
				dup_locked_poly = new FPoint[nNumPt + 1];
				Array.Copy(point, dup_locked_poly, nNumPt);
				dup_locked_poly[nNumPt] = dup_locked_poly[0];
				numOfPts = nNumPt;	//lock_len remains original count
			}

			var alteredFPointPoly = new FPoint[nNumPt];
			var prevFPoint = dup_locked_poly[numOfPts - 1];

			//record the location of segments to be cut from the arc
			//offset along each line segment to compute points on the arc
			for (var i = 0; i < numOfPts; i++)
			{
				FPoint a = dup_locked_poly[i];
				FPoint b = dup_locked_poly[i + 1];

				double xDiff = prevFPoint.X - a.X;
				double yDiff = prevFPoint.Y - a.Y;
				double xDiff2 = b.X - a.X;
				double yDiff2 = b.Y - a.Y;
				var mag1 = Math.Sqrt(xDiff2 * xDiff2 + yDiff2 * yDiff2);

				// A zero-length side has no direction, so the polygon is returned unchanged with
				// false.
				if (mag1 < Units.ToleranceDistance)
				{
					alteredPoly = new PolygonN(this);
					return false;
				}

				var nx = xDiff2 / mag1;
				var ny = yDiff2 / mag1;
				var dotProduct = xDiff * nx + yDiff * ny;
				var angle = Math.Atan2(yDiff * nx - xDiff * ny, dotProduct);

				//angle is too small
				if (Math.Abs(angle) < Units.ToleranceAngle)
				{
					alteredPoly = new PolygonN(this);
					return false;
				}

				//get the correct angle
				if (angle < 0.0)
				{
					// Atan2 gives -π..π; adding 2π makes the interior angle 0..2π before it is
					// halved.
					angle += 2 * Math.PI;
				}

				angle /= 2;
				// The point moves along the outgoing side by d/tan(angle/2) and across it by d, so
				// it ends at distance d from both sides. A right-angled corner at (0,0) with
				// neighbours (0,1) and (1,0) and moveDir d moves to (d, d).
				var len = moveDir / Math.Tan(angle);
				double mag2 = moveDir;

				var newXval = a.X + (float)(len * nx - mag2 * ny);
				var newYval = a.Y + (float)(mag2 * nx + len * ny);
				alteredFPointPoly[i] = new FPoint(newXval, newYval);

				prevFPoint = a;
			}

			if (numOfPts < nNumPt)
			{
				//close the polygon by repeating the first point
				alteredFPointPoly[numOfPts] = alteredFPointPoly[0];
			}

			alteredPoly = new PolygonN(alteredFPointPoly);
			return true;
		}

		/// <summary>
		/// Looks for two non-adjacent sides that overlap within ToleranceDistance. The vertices
		/// between them form one polygon and the rest form the other. With 8 points, i=1 and j=5
		/// give points 2-5 and points 6,7,0,1. The larger part is returned only if it completely
		/// contains the smaller.
		/// </summary>
		public bool RemoveHole(out PolygonN poly)
		{
			//Polygon is assumed to be a hole
			poly = null;

			for (var i = 0; i < NumPoints - 2; i++) //Last line will interset first line
			{
				LineSeg si = Side(i);
				for (var j = i + 2; j < NumPoints; j++) //last line will interect first line
				{
					// Side 0 and the last side meet at vertex 0, so they are neighbours, not a
					// pair of separate sides.
					if ((i == 0) && (j == NumPoints - 1)) //polygon consits of 2 lines: 0 and j are connnected through last point ignore them as first and last end
					{
						continue;
					}

					LineSeg sj = Side(j);

					LineSeg overlap;
					if (si.Overlap(sj, Units.ToleranceDistance, out overlap))
					{
						//first create a polygon out of the points 
						//and see if it is a solid or a hole
						var polya = new PolygonN(j - i);

						for (var k = i + 1; k <= j; k++)
						{
							polya[k - (i + 1)] = this[k];
						}

						//for the remaining points
						var polyb = new PolygonN(NumPoints - polya.NumPoints);
						for (var k = j + 1; k <= (i + NumPoints); k++)
						{
							polyb[k - (j + 1)] = this[k < NumPoints ? k : k - NumPoints];
						}

						var areaa = polya.Area();
						var areab = polyb.Area();

						//get the area that is greater
						if (areaa > areab)
						{
							//the resulting polygon is a greater area internally consistant
							if (polya.CompletelyContains(polyb))
							{
								poly = polya;
								return true;
							}
						}
						else
						{
							//this could be wrong because the points may be connected through an overlap on the side lines
							if (polyb.CompletelyContains(polya))
							{
								poly = polyb;
								return true;
							}
						}
					}

				}
			}

			return false;
		}

		#region Breaking Up Polygons

		#region Break Parallel to line

		/// <summary>
		/// ParallelEdgesOnly also needs a side at the vertex parallel to the axis. Only AllVertices
		/// allows breaks at straight vertices.
		/// </summary>
		public enum BreakOption
		{
			ParallelEdgesOnly,
			NonCollinearVerticesOnly,
			AllVertices
		}

		/// <summary>
		/// Reverses this polygon in place to clockwise before breaking. Each level splits at the
		/// first vertex that yields a valid break and then recurses into both halves, so the result
		/// is a flat list of pieces.
		/// </summary>
		public System.Collections.ArrayList BreakParallelToLine(LineEq axis, BreakOption option)
		{
			if (!IsClockwise())
			{
				Reverse();
			}

			var retPolys = new System.Collections.ArrayList();

			float posotionAlongNormel;
			float maxNormelDist = float.NegativeInfinity;
			float minNormelDist = float.PositiveInfinity;

			if (NumPoints > 2)
			{
				float interPtTol = Shared.Units.ToleranceDistance;
				float intPtOffsetTol = 0.5f * Shared.Units.ToleranceDistance;

				//Determine extents of the polygon along an axis parallel or perpendicular to  onebreakAxis
				for (var i = 0; i < NumPoints; ++i)
				{
					// Position of each vertex along the normal (A, B) of the axis, negated; the
					// extremes bound the vertices that may start a break.
					posotionAlongNormel = -axis.A * point[i].X - axis.B * point[i].Y;
					if (posotionAlongNormel > maxNormelDist)
					{
						maxNormelDist = posotionAlongNormel;
					}

					if (posotionAlongNormel < minNormelDist)
					{
						minNormelDist = posotionAlongNormel;
					}
				}

				//For every point lying strictly between the two extents
				//search for a point that intersects the straight line drawn from that point
				//(not one of the previous or following sides) and that intercepted line is parallel to the breaking edge|plane.
				//If there are several intersections, the closest is retained and the polygon is broken from the point
				//to the intersection point, creating two new polygons.
				//Then we continue the search for each new polygon found.
				for (var i = 0; i < NumPoints; ++i)
				{
					posotionAlongNormel = -axis.A * point[i].X - axis.B * point[i].Y;
					// The half-tolerance margin keeps vertices at the extremes from starting a
					// break.
					if (posotionAlongNormel > minNormelDist + intPtOffsetTol && posotionAlongNormel < maxNormelDist - intPtOffsetTol)
					{
						var prevIndex = i - 1 < 0 ? NumPoints - 1 : i - 1;
						LineSeg prevSide = Side(prevIndex);
						LineSeg currentSide = Side(i);

						float a = prevSide[1].X - prevSide[0].X;
						float b = prevSide[1].Y - prevSide[0].Y;
						float c = (float)Math.Sqrt(a * a + b * b);
						float axisLength = (float)Math.Sqrt(axis.A * axis.A + axis.B * axis.B);
						FPoint middlePt;

						// Cosine between the incoming side and the axis normal; its arcsine is
						// near zero when the side runs within 1° of parallel to the axis.
						float dotProduct = (axis.A * a + axis.B * b) / c / axisLength;

						//The perpendicular normal and the direction of the polygon path are almost the same (angle below 1 degree),
						//or they are completely opposed (dotProduct below 0 thus the angle between both is higher than 90°).
						if (Math.Abs(Math.Asin(dotProduct) * 180 / Math.PI) < 1)
						{
							// A side almost parallel to the axis is continued straight on.
							// Otherwise the cut heads along the axis direction, with the sign
							// chosen by the side's direction.
							middlePt = new FPoint(prevSide[1].X + a, prevSide[1].Y + b);
						}
						else if (dotProduct < 0)
						{
							middlePt = new FPoint(prevSide[1].X - axis.B / axisLength, prevSide[1].Y + axis.A / axisLength);
						}
						else
						{
							middlePt = new FPoint(prevSide[1].X + axis.B / axisLength, prevSide[1].Y - axis.A / axisLength);
						}

						LineSeg jointSide = new LineSeg(prevSide[1], middlePt);

						float interSectionAngle = prevSide.AngleBetweenSegments(currentSide);
						float interSectionAngle2 = prevSide.AngleBetweenSegments(jointSide);

						float angularTolerance = 0.00873f; //0.5° tolerance
						// (0.5° tolerance > interSectionAngle2 < 179.5°) the new joint is non-straight
						if (interSectionAngle2 > angularTolerance && interSectionAngle2 < interSectionAngle - angularTolerance)
						{
							// The cut must point strictly into the interior angle with 0.5°
							// margins. Straight vertices, with an interior angle near π, are
							// skipped unless AllVertices is requested.
							if (option == BreakOption.AllVertices || !(Math.Abs(interSectionAngle - Math.PI) < angularTolerance))
							{
								//Only break at sides parallel to the axis when ParallelEdgesOnly is requested
								if (option == BreakOption.ParallelEdgesOnly)
								{
									if (!axis.IsParallel(new LineEq(prevSide)) && !axis.IsParallel(new LineEq(currentSide)))
										continue;
								}

								//Find the closest intersection while looking in the sequence of the line.
								//create z-axis path for intersection
								var vLeq = new LineEq(axis.A, axis.B, posotionAlongNormel);

								FPoint closestIntersection = null;
								int angleIntersection = -1;
								float smallestCornerDistanceToIntPoint = float.PositiveInfinity;
								bool corner1Intersection = false;
								bool corner2Intersection = false;

								for (int f = 0; f < NumPoints; ++f)
								{
									if (f != prevIndex && f != i)
									{
										var f2 = ((f < NumPoints - 1) ? f + 1 : 0);
										LineSeg side = Side(f);
										LineSeg side2 = Side(f2);
										// Zero tolerance where a side continues straight into the
										// next one, ToleranceDistance otherwise.
										float intPtTolerance = side.IsParallel(side2) ? 0.0f : Shared.Units.ToleranceDistance;
										FPoint intPt;

										// Polygons can only contain single intersections (no overlaps or corners intersections)
										// So, intersections may go through polygon corners and polygon sides, but not more than once
										if (side.Intersect(vLeq, intPtTolerance, out intPt) && jointSide.RelativeSign(jointSide[0], intPt) == 1 && !intPt.Equal(jointSide[0], intPtOffsetTol))
										{
											// Only hits ahead of the vertex (RelativeSign 1) and
											// not at the vertex itself are kept, and the nearest
											// one wins.
											float smallestIntToCornerDistance = intPt.DistanceSq(jointSide[0]);
											if (smallestIntToCornerDistance < smallestCornerDistanceToIntPoint)
											{
												smallestCornerDistanceToIntPoint = smallestIntToCornerDistance;
												angleIntersection = f;
												corner1Intersection = false;
												corner2Intersection = false;
												// A hit within half tolerance of a side's end reuses
												// that vertex, so no new point is added.
												if (intPt.Equal(side[0], intPtOffsetTol))
												{
													corner1Intersection = true;
												}
												else if (intPt.Equal(side[1], intPtOffsetTol))
												{
													corner2Intersection = true;
												}
												closestIntersection = intPt;
											}
										}
									}
								}

								if (angleIntersection != -1)
								{
									var result1 = new System.Collections.ArrayList();
									var result2 = new System.Collections.ArrayList();

									// The two pieces are the cyclic vertex ranges i..hit and
									// hit..i; which test applies depends on whether the hit side
									// comes after i.
									bool bAfterBreak = i < angleIntersection;

									LineSeg connectSeg = new LineSeg(jointSide[0], closestIntersection);

									//Create the two new polygons
									for (var v = 0; v < NumPoints; ++v)
									{
										if ((bAfterBreak && (v >= i && v <= angleIntersection)) || ((!bAfterBreak) && (v >= i || v <= angleIntersection)))
										{
											result1.Add(point[v]);
											if (v == angleIntersection)
											{
												if (corner2Intersection)
												{
													result1.Add(this[(v + 1) % NumPoints]);
												}
												else
												{
													if (!corner1Intersection)
														result1.Add(closestIntersection);
												}
											}
										}

										if ((bAfterBreak && (v >= angleIntersection || v <= i)) || (!bAfterBreak && (v >= angleIntersection && v <= i)))
										{
											if (v == angleIntersection)
											{
												if (corner1Intersection)
												{
													result2.Add(this[v]);
												}
												else
												{
													if (!corner2Intersection)
														result2.Add(closestIntersection);
												}
											}
											else
											{
												result2.Add(point[v]);
											}
										}

										//Vertices lying on the connecting segment belong to both new polygons
										if (connectSeg.PointOn(point[v], Shared.Units.ToleranceDistance))
										{
											if (!ContainSimilarPoints(result1, point[v]))
												result1.Add(point[v]);
											if (!ContainSimilarPoints(result2, point[v]))
												result2.Add(point[v]);
										}
									}

									FPoint[] result1Array = new FPoint[result1.Count];
									for (int aa = 0; aa < result1.Count; aa++)
									{
										result1Array[aa] = result1[aa] as FPoint;
									}

									FPoint[] result2Array = new FPoint[result2.Count];
									for (int bb = 0; bb < result2.Count; bb++)
									{
										result2Array[bb] = result2[bb] as FPoint;
									}

									var poly1 = new PolygonN(result1.Count, result1Array).RemoveCollinearPoints_ResolveOverlapSegments(Shared.Units.ToleranceDistance);
									var poly2 = new PolygonN(result2.Count, result2Array).RemoveCollinearPoints_ResolveOverlapSegments(Shared.Units.ToleranceDistance);

									// Pieces equal to this polygon within ToleranceDistance would
									// recurse forever, so such a break is discarded and the search
									// moves on to the next vertex.
									if (!Equals(poly1, interPtTol) && !Equals(poly2, interPtTol))
									{
										retPolys.AddRange(poly1.BreakParallelToLine(axis, option));
										retPolys.AddRange(poly2.BreakParallelToLine(axis, option));
										return retPolys;
									}
								}
							}
						}
					}
				}
			}

			//the original polygon because the point is no a perfect match with one of the extents yet.
			retPolys.Add(new PolygonN(this));

			return retPolys;
		}

		/// <summary>
		/// Reference or value equality first, then a ToleranceDistance match.
		/// </summary>
		private bool ContainSimilarPoints(System.Collections.ArrayList pointList, FPoint point)
		{
			if (pointList.Contains(point))
			{
				return true;
			}

			foreach (FPoint item in pointList)
			{
				if (item.Equal(point, Shared.Units.ToleranceDistance))
				{
					return true;
				}
			}

			return false;
		}

		#endregion

		/// <summary>
		/// Breaks along the line passed in . Because there is a choice as to how you break along it this method
		/// will arbitrarily choose a side to continue along and append the remaining points to form the two polygons
		/// </summary>
		/// <param name="line"></param>
		/// <returns></returns>
		public ArrayList BreakAlongLine(LineEq line)
		{
			return BreakAlongLine(line, true);
		}

		/// <summary>
		/// This overloaded method is needed for eliminating potentially endless loops & large stacks caused by
		/// excessive recursion in a BreakAlongLine related method. 
		/// Keep in mind the line may intersect the polygon in multiple locations
		/// </summary>
		/// <param name="line"></param>
		/// <param name="validatePolygon">flag to validate the polygon before performing the break...
		/// used to eliminate potentially endless loops & large stacks when calling for multiple 
		/// breaks</param>
		/// <returns></returns>
		public ArrayList BreakAlongLine(LineEq line, bool validatePolygon)
		{
			// Breaks at the first inside segment of the line and recurses into both pieces. An
			// invalid polygon, or a line with no inside segment, returns a copy of this polygon.
			// Passing false skips ValidateArea at every level.
			var retPolys = new ArrayList();
			if (line != null)
			{
				if (!validatePolygon || ValidateArea())
				{
					List<LineSeg> insideticts = GetIntersectLineSegments(line);
					if (insideticts.Count > 0)
					{
						PolygonN breakPoly, leftOverPoly1;
						BreakAtLineSegment(insideticts[0], out breakPoly, out leftOverPoly1);

						if (breakPoly.NumPoints >= 3)
						{
							retPolys.AddRange(breakPoly.BreakAlongLine(line, validatePolygon));
						}

						if (leftOverPoly1.NumPoints >= 3)
						{
							retPolys.AddRange(leftOverPoly1.BreakAlongLine(line, validatePolygon));
						}
					}
				}
			}

			if (retPolys.Count == 0)
			{
				retPolys.Add(new PolygonN(this));
			}

			return retPolys;
		}

		public void BreakAlongLine(LineEq breakLine, Vector3D aboveVector,
			out List<PolygonN> below, out List<PolygonN> above)
		{
			if (breakLine == null)
			{
				throw new ArgumentNullException("breakLine");
			}

			if (aboveVector == null)
			{
				throw new ArgumentNullException("aboveVector");
			}

			below = new List<PolygonN>();
			above = new List<PolygonN>();

			var polys = BreakAlongLine(breakLine);

			// The reference point is where the break line meets the line from the origin along
			// aboveVector. That line must cross the break line for the classification to mean
			// anything.
			var pointAboveLine = breakLine.Intersect(new LineEq(new FPoint(0, 0), new FPoint(aboveVector.A, aboveVector.B)));

			foreach (PolygonN poly in polys)
			{
				Double sum = 0;
				foreach (FPoint polyPt in poly.Points)
				{
					var v = new Vector3D(new Point3D(pointAboveLine.X, pointAboveLine.Y, 0), new Point3D(polyPt.X, polyPt.Y, 0));
					sum += aboveVector.DotProduct(v);
				}

				// The sum of aboveVector·(vertex − reference point) over all vertices decides the
				// side. A sum of exactly zero goes below.
				if (sum > 0)
				{
					above.Add(poly);
				}
				else
				{
					below.Add(poly);
				}
			}
		}

		private List<PolygonN> GetPolygonsAboveLine(LineEq breakLine, Vector3D aboveVector)
		{
			if (breakLine == null) throw new ArgumentNullException("breakLine");
			if (aboveVector == null) throw new ArgumentNullException("aboveVector");

			List<PolygonN> below, above;
			BreakAlongLine(breakLine, aboveVector, out below, out above);
			return above;
		}

		private List<PolygonN> GetPolygonsBelowLine(LineEq breakLine, Vector3D aboveVector)
		{
			if (breakLine == null) throw new ArgumentNullException("breakLine");
			if (aboveVector == null) throw new ArgumentNullException("aboveVector");

			List<PolygonN> below, above;
			BreakAlongLine(breakLine, aboveVector, out below, out above);
			return below;
		}

		/// <summary>
		/// The lines are expected to be parallel. The up vector runs from the origin's foot on the
		/// start line to its mirror in the end line: start y=0 and end y=2 give (0,0) to (0,4), so
		/// "above start, below end" is the band between them.
		/// </summary>
		public IEnumerable<PolygonN> GetPolygonsBetweenLines(LineEq startLineEq, LineEq endLineEq)
		{
			if (startLineEq == null) throw new ArgumentNullException("startLineEq");
			if (endLineEq == null) throw new ArgumentNullException("endLineEq");

			//create the perpendicular/up axis
			var linePerpendicularPt = startLineEq.Project(new FPoint(0, 0));
			var mirrorPoint = endLineEq.GetMirrorPoint(linePerpendicularPt);
			var annealUpVector = new Vector3D(new Point3D(linePerpendicularPt, 0), new Point3D(mirrorPoint, 0));

			//get the parts above the line
			var abovePolys = GetPolygonsAboveLine(startLineEq, annealUpVector);

			//now get the rest of it
			var belowAbovePolys = new List<PolygonN>();
			foreach (var abovePoly in abovePolys)
			{
				belowAbovePolys.AddRange(abovePoly.GetPolygonsBelowLine(endLineEq, annealUpVector));
			}
			return belowAbovePolys;
		}

		///
		///<summary>
		///Breaks this polygon along the line segments
		///Does the same as BreakAlongLine without the extension 
		///</summary>
		///<param name="lineSeg"></param>
		///<param name="poly1"></param>
		///<param name="poly2"></param>
		public void BreakAtLineSegment(LineSeg lineSeg, out PolygonN poly1, out PolygonN poly2)
		{
			// The segment ends are expected on the boundary. Each end is inserted into the side
			// holding it strictly inside. Walking the points, each end vertex goes to both pieces
			// and toggles between them. A 2×2 square cut by (1,0)-(1,2) gives
			// (1,0),(2,0),(2,2),(1,2) and (0,0),(1,0),(1,2),(0,2).
			if (lineSeg == null)
			{
				throw new System.ArgumentNullException("lineSeg");
			}

			//reset the breakoff and leftover polygons
			poly1 = null;
			poly2 = null;

			PolygonN newPoly = new PolygonN();
			var sqrTolerance = Tolerance * Tolerance;

			for (var i = 0; i < NumPoints; ++i)
			{
				newPoly.AddPoint(this[i]);

				LineSeg side = Side(i);
				// An end within Tolerance of a side's end already is a vertex, so it is not
				// inserted again.
				if (side.PointOn(lineSeg.StartPoint, Tolerance) && side.StartPoint.DistanceSq(lineSeg.StartPoint) >= sqrTolerance && side.EndPoint.DistanceSq(lineSeg.StartPoint) >= sqrTolerance)
				{
					newPoly.AddPoint(lineSeg.StartPoint);
				}

				if (side.PointOn(lineSeg.EndPoint, Tolerance) && side.StartPoint.DistanceSq(lineSeg.EndPoint) >= sqrTolerance && side.EndPoint.DistanceSq(lineSeg.EndPoint) >= sqrTolerance)
				{
					newPoly.AddPoint(lineSeg.EndPoint);
				}
			}

			//create an empty poly
			poly1 = new PolygonN();
			poly2 = new PolygonN();

			var pointCount = 0;

			for (var i = 0; i < newPoly.NumPoints; ++i)
			{
				// Points before the first end and after the second both land in poly2; in cyclic
				// order they form one continuous run.
				if (newPoly[i].DistanceSq(lineSeg.StartPoint) < sqrTolerance || newPoly[i].DistanceSq(lineSeg.EndPoint) < sqrTolerance)
				{
					pointCount++;
					poly1.AddPoint(newPoly[i]);
					poly2.AddPoint(newPoly[i]);
				}
				else if (pointCount % 2 == 1)
				{
					poly1.AddPoint(newPoly[i]);
				}
				else
				{
					poly2.AddPoint(newPoly[i]);
				}
			}
		}

		#endregion

		#region Get and Sort Intersection Points

		/// <summary>
		/// Returns the points that intersect this polygon
		/// The line is considered infinite ie. it can extend poayond the
		/// start and end points
		/// </summary>
		/// <param name="line"></param>
		/// <returns>
		///  Empty array if line is null OR intersect points does not yield any points 
		///  OR only the two ends of the polygon side gets returned.
		/// </returns>
		public FPoint[] GetIntersectPoints(LineEq line)
		{
			return GetIntersectPoints(line, this.Tolerance);
		}

		/// <summary>
		/// Sides lying on the line are skipped, and hits within tolerance of one already found are
		/// merged. The points follow side order, not position along the line.
		/// </summary>
		public FPoint[] GetIntersectPoints(LineEq line, float proximityTolerance)
		{
			if (line == null)
			{
				return new FPoint[0];
			}

			var ptIts = new ArrayList();
			var sqrTolerance = proximityTolerance * proximityTolerance;
			for (var i = 0; i < NumberOfSides; ++i)
			{
				LineSeg side = Side(i);
				if (!line.IsPointOn(side.StartPoint, proximityTolerance) || !line.IsPointOn(side.EndPoint, proximityTolerance))
				{
					FPoint ptInt;
					if (side.Intersect(line, proximityTolerance, out ptInt))
					{
						// addit true means the point is already present, so it is not added.
						var addit = false;
						foreach (FPoint val in ptIts)
						{
							var tempval = ((FPoint)val);
							if (tempval.DistanceSq(ptInt) < sqrTolerance)
							{
								addit = true;
								break;
							}
						}

						if (!addit)
						{
							ptIts.Add(ptInt);
						}
					}
				}
			}

			var retPoints = ptIts != null ? ((FPoint[])ptIts.ToArray(typeof(FPoint))) : new FPoint[0];
			return retPoints;
		}

		public List<LineSeg> GetIntersectLineSegments(LineEq line)
		{
			return GetIntersectLineSegments(line, this.Tolerance);
		}

		public List<LineSeg> GetIntersectLineSegments(LineEq line, float proximityTolerance)
		{
			return GetIntersectLineSegments(line, proximityTolerance, false);
		}

		/// <summary>
		/// Every pair of distinct hits is tried, not just neighbours, so 4 hits give up to 6
		/// candidates. Pairs spanning an outside part fail IsLineSegmentInside. Tolerance must be
		/// positive.
		/// </summary>
		public List<LineSeg> GetIntersectLineSegments(LineEq line, float proximityTolerance, bool allowBoundaryOverlaps)
		{
			if (proximityTolerance <= 0)
			{
				throw new System.ArgumentOutOfRangeException("proximityTolerance", "Tolerance must be greater than zero.");
			}

			var results = new List<LineSeg>();

			if (line == null)
			{
				return results;
			}

			var tolSq = proximityTolerance * proximityTolerance;
			var intPts = GetIntersectPoints(line, proximityTolerance);
			for (var i = 0; i < intPts.Length - 1; ++i)
			{
				for (var j = i + 1; j < intPts.Length; ++j)
				{
					if (intPts[i].DistanceSq(intPts[j]) < tolSq)
						continue;

					var xpolySeg = new LineSeg(intPts[i], intPts[j]);
					if (IsLineSegmentInside(xpolySeg, proximityTolerance))
					{
						results.Add(xpolySeg);
					}
					else if (allowBoundaryOverlaps && IsLineSegmentContainedOnPolygonEdge(xpolySeg))
					{
						results.Add(xpolySeg);
					}
				}
			}

			return results;
		}

		public List<LineSeg> GetIntersectLineSegments(LineSeg lineSegment)
		{
			return GetIntersectLineSegments(lineSegment, this.Tolerance);
		}

		public List<LineSeg> GetIntersectLineSegments(LineSeg lineSegment, float proximityTolerance)
		{
			return GetIntersectLineSegments(lineSegment, proximityTolerance, false);
		}

		public List<LineSeg> GetIntersectLineSegments(LineSeg lineSegment, float proximityTolerance, bool allowBoundaryOverlaps)
		{
			if (proximityTolerance <= 0)
			{
				throw new System.ArgumentOutOfRangeException("proximityTolerance", "Tolerance must be greater than zero.");
			}

			var results = new List<LineSeg>();

			if (lineSegment == null)
			{
				return results;
			}

			// The infinite-line results are trimmed to lineSegment by Overlap, and pieces outside
			// it are dropped.
			var lseqs = GetIntersectLineSegments(new LineEq(lineSegment), proximityTolerance, allowBoundaryOverlaps);

			foreach (var lseq in lseqs)
			{
				LineSeg ls;
				if (lineSegment.Overlap(lseq, proximityTolerance, out ls))
				{
					results.Add(ls);
				}
			}

			return results;
		}

		/// <summary>
		/// For each vertex, sums the inside lengths along the line through it perpendicular to eq,
		/// and keeps the largest sum. For a 4×2 rectangle with eq horizontal, the line through a
		/// corner runs along a vertical edge and gives 2. Returns Single.MinValue for a null eq or
		/// a polygon whose collinear reduction fails.
		/// </summary>
		public float GetMaxDistancePerpendicularToLine(LineEq eq)
		{

			if (eq == null || RemoveCollinearPoints(Tolerance, false) == null)
			{
				//it is an invalid polygon so we will return the smallest value possible
				return Single.MinValue;
			}

			var tolSq = Tolerance * Tolerance;
			var maxDist = Single.MinValue;
			foreach (FPoint pt in Points)
			{
				var perpEq = eq.Perpendicular(pt);
				var intPts = GetIntersectPoints(perpEq);
				float distance = 0f;
				for (var i = 0; i < intPts.Length - 1; ++i)
				{
					for (var j = i + 1; j < intPts.Length; ++j)
					{

						if (intPts[i].DistanceSq(intPts[j]) < tolSq)
						{
							continue;
						}

						var xpolySeg = new LineSeg(intPts[i], intPts[j]);
						if (IsLineSegmentInside(xpolySeg) || IsLineSegmentContainedOnPolygonEdge(xpolySeg))
						{
							distance += Math.Abs(intPts[i].Distance(intPts[j]));
						}
					}
				}

				if (distance > maxDist)
				{
					maxDist = distance;
				}
			}

			return maxDist;
		}

		public bool IsLineSegmentContainedOnPolygonEdge(LineSeg seg)
		{
			int dummyParam;
			return IsLineSegmentContainedOnPolygonEdge(seg, out dummyParam, false);
		}

		public bool IsLineSegmentContainedOnPolygonEdge(LineSeg seg, out int sideIndex)
		{
			return IsLineSegmentContainedOnPolygonEdge(seg, out sideIndex, true);
		}

		/// <summary>
		/// Matches against the polygon with collinear points removed, so a segment spanning several
		/// collinear sides fits one side. sideIndex indexes that reduced polygon, not this one.
		/// </summary>
		private bool IsLineSegmentContainedOnPolygonEdge(LineSeg seg, out int sideIndex, bool assertNoCollinearPointsRemoved)
		{
			sideIndex = -1;
			var polyMinusCollinearPts = RemoveCollinearPoints(this.Tolerance, false);
			if (seg == null || polyMinusCollinearPts == null)
			{
				return false;
			}

			bool result = false;
			for (var i = 0; i < polyMinusCollinearPts.NumberOfSides; ++i)
			{
				var pathline = polyMinusCollinearPts.Side(i);
				if (pathline.PointOn(seg[0], this.Tolerance) && pathline.PointOn(seg[1], this.Tolerance))
				{
					sideIndex = i;
					result = true;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Useful where webs that are being spanned in Jitter by the DesignerTools plugin are failing to find a valid segment because the line segment is interesting the polygon edge/boundary.
		/// 
		/// Keep in mind that this method will succeed when ever the line segment intersects the polygon and also overlaps the polygon for ANY length within the given tolerance.  If this is due to a vertex
		/// then the line segment will overlap by 2 times the tolerance.
		/// </summary>
		/// <param name="lineSegment"></param>
		/// <returns></returns>
		public bool IsLineSegmentOverlappingPolygonEdge(LineSeg lineSegment, float proximityTolerance)
		{
			if (lineSegment == null)
			{
				throw new System.ArgumentNullException("lineSegment");
			}

			if (proximityTolerance <= 0)
			{
				throw new System.ArgumentOutOfRangeException("proximityTolerance", "Tolerance must be greater than zero.");
			}

			return (GetBoundaryOverlapSegments(lineSegment, proximityTolerance).Count > 0);
		}

		/// <summary>
		/// Only overlaps longer than the tolerance are returned, each measured against the polygon
		/// with consecutive collinear points removed.
		/// </summary>
		public List<LineSeg> GetBoundaryOverlapSegments(LineSeg lineSegment, float proximityTolerance)
		{
			if (lineSegment == null)
			{
				throw new System.ArgumentNullException("lineSegment");
			}

			if (proximityTolerance <= 0)
			{
				throw new System.ArgumentOutOfRangeException("proximityTolerance", "Tolerance must be greater than zero.");
			}

			List<LineSeg> results = new List<LineSeg>();

			PolygonN polyMinusCollinearPts = RemoveCollinearPoints(proximityTolerance, true);

			if (polyMinusCollinearPts == null)
			{
				return results;
			}

			foreach (LineSeg pathline in polyMinusCollinearPts.Sides)
			{
				LineSeg overlap;
				if (lineSegment.Overlap(pathline, proximityTolerance, out overlap) && overlap.Length() > proximityTolerance)
				{
					results.Add(overlap);
				}
			}

			return results;
		}

		public bool IsSimple(float comparisonTolerance)
		{
			if (IsComplex(comparisonTolerance))
			{
				return false;
			}
			var points = new Point3DArray();

			foreach (var point in point)
			{
				points.Add(new Point3D(point.X, point.Y, 0));
			}

			// The plane normal follows the winding, -Z for clockwise, so the utilities see the
			// polygon with a consistent orientation.
			var polygonPlane = new Plane3D(IsClockwise() ? new Vector3D(0, 0, -1) : new Vector3D(0, 0, 1), new Point3D(0, 0, 0));

			if (PolygonUtilities.DoesPolygonContainPinchPoint(points, polygonPlane, comparisonTolerance))
			{
				return false;
			}
			return true;
		}

		public List<PolygonN> BreakToSimplePolygons(float comparisonTolerance)
		{
			// Complex crossings are resolved first; each piece is then broken at its pinch points.
			var basicBrokenPolygons = BreakComplexPolygon(comparisonTolerance);
			var results = new List<PolygonN>();

			foreach (var basicBrokenPolygon in basicBrokenPolygons)
			{
				results.AddRange(basicBrokenPolygon.BreakAtPinchPoints(comparisonTolerance));
			}

			return results;
		}

		// Method assumes that the same comparison tolerance was used to clean up the polygon.
		// Currently, PolygonN only cleans up using the default tolerance.
		public bool IsComplex()
		{
			return IsComplex(Tolerance);
		}

		public bool IsComplex(float equalityTolerance)
		{
			var points = new Point3DArray();

			foreach (var point in point)
			{
				points.Add(new Point3D(point.X, point.Y, 0));
			}

			var polygonPlane = new Plane3D(IsClockwise() ? new Vector3D(0, 0, -1) : new Vector3D(0, 0, 1), new Point3D(0, 0, 0));

			return PolygonUtilities.IsPolygonComplex(points, polygonPlane, equalityTolerance);
		}

		public List<PolygonN> BreakAtPinchPoints()
		{
			return BreakAtPinchPoints(Tolerance);
		}

		public List<PolygonN> BreakAtPinchPoints(float equalityTolerance)
		{
			return BreakPolygon(PolygonUtilities.BreakAtPinchPoints, equalityTolerance);
		}

		public List<PolygonN> BreakComplexPolygon()
		{
			return BreakComplexPolygon(Tolerance);
		}

		public List<PolygonN> BreakComplexPolygon(float equalityTolerance)
		{
			return BreakPolygon(PolygonUtilities.BreakComplexPolygon, equalityTolerance);
		}

		private delegate IList<Point3DArray> BreakPolygonDelegate(Point3DArray vertices, Plane3D polygonPlane,
			float equalityTolerance);

		private List<PolygonN> BreakPolygon(BreakPolygonDelegate breakPolygonDelegate, float equalityTolerance)
		{
			var points = new Point3DArray();

			foreach (var point in point)
			{
				points.Add(new Point3D(point.X, point.Y, 0));
			}

			var polygonPlane = new Plane3D(IsClockwise() ? new Vector3D(0, 0, -1) : new Vector3D(0, 0, 1), new Point3D(0, 0, 0));

			var resultPolygonPoints = breakPolygonDelegate(points, polygonPlane, equalityTolerance);

			var result = new List<PolygonN>();

			// An empty result from the utility means no break, and a copy of this polygon is
			// returned.
			if (resultPolygonPoints.Count == 0)
			{
				result.Add(new PolygonN(this));
			}
			else
			{
				foreach (var resultPointList in resultPolygonPoints)
				{
					var newPoints = new PolygonN(resultPointList.Count);
					for (var i = 0; i < resultPointList.Count; ++i)
					{
						newPoints[i] = new FPoint(resultPointList[i].X, resultPointList[i].Y);
					}
					result.Add(newPoints);
				}
			}

			return result;
		}

		#endregion
		#region Bounds

		/// <summary>
		/// Calculates the extents of the polygon points.
		/// </summary>
		/// <param name="minX"></param>
		/// <param name="maxX"></param>
		/// <param name="minY"></param>
		/// <param name="maxY"></param>
		public void CalcBounds(out float minX, out float maxX, out float minY, out float maxY)
		{
			// An empty polygon reports all four bounds as 0.
			if (NumPoints > 0)
			{
				minX = point[0].X;
				maxX = point[0].X;
				minY = point[0].Y;
				maxY = point[0].Y;
				for (var i = 1; i < NumPoints; i++)
				{
					float pointX = point[i].X;
					float pointY = point[i].Y;

					if (pointX < minX)
						minX = pointX;
					else if (pointX > maxX)
						maxX = pointX;

					if (pointY < minY)
						minY = pointY;
					else if (pointY > maxY)
						maxY = pointY;
				}
			}
			else
			{
				minX = 0f;
				maxX = 0f;
				minY = 0f;
				maxY = 0f;
			}
		}

		/// <summary>
		/// Returns the smallest axis-aligned rectangle that contains all the points.
		/// NOTE: To make the method casier to use,
		/// we coerce one-d bounding box to a 2-d Polygon4.
		/// </summary>
		public Polygon4 CalcBounds()
		{
			float left, right, bottom, top;
			// The out order is minX, maxX, minY, maxY, so the names read left, right, bottom, top.
			// A flat polygon gives a zero-width or zero-height Polygon4.
			CalcBounds(out left, out right, out bottom, out top);

			return new Polygon4(left, top, right, top, right, bottom, left, bottom, Units.ToleranceDistance);
		}

		public PolygonN BoundingBox()
		{
			float left, right, bottom, top;
			CalcBounds(out left, out right, out bottom, out top);
			return new PolygonN(new FPoint(left, bottom), new FPoint(left, top), new FPoint(right, top), new FPoint(right, bottom));
		}

		#endregion

		#region Rectangle

		/// <summary>
		/// Checks both directions.
		/// NOTE: Ideally we should test edges for angle plus edges 
		/// for relationship to bounding box.
		/// </summary>
		/// <param name="tol"></param>
		/// <returns></returns>
		public bool IsRectangular(float tol)
		{
			var points = Points;
			if (points.Length != 4)
			{
				return false;
			}

			var xDif1 = Math.Abs(points[1].X - points[0].X);
			var yDif1 = Math.Abs(points[1].Y - points[0].Y);
			var xDif2 = Math.Abs(points[2].X - points[1].X);
			var yDif2 = Math.Abs(points[2].Y - points[1].Y);
			var xDif3 = Math.Abs(points[3].X - points[2].X);
			var yDif3 = Math.Abs(points[3].Y - points[2].Y);
			var xDif4 = Math.Abs(points[0].X - points[3].X);
			var yDif4 = Math.Abs(points[0].Y - points[3].Y);

			// Only axis-aligned shapes pass: sides must alternate vertical and horizontal from
			// either start. A rotated rectangle returns false.
			return (xDif1 <= tol && yDif2 <= tol && xDif3 <= tol && yDif4 <= tol)
				 || (yDif1 <= tol && xDif2 <= tol && yDif3 <= tol && xDif4 <= tol);
		}

		public bool AreAllSidesEqual(float tol)
		{
			var sum = NumberOfSides;//number = NumPoints loosely
			if (sum < 1)
			{
				return false;
			}

			for (var i = 0; i < NumberOfSides - 1; ++i)
			{
				for (var j = i + 1; j < NumberOfSides; ++j)
				{
					// Squared lengths are compared, so tol is in squared units: sides 1 and 1.01
					// differ by about 0.0201.
					var distI = Side(i).LengthSq();
					var distJ = Side(j).LengthSq();
					if (Math.Abs(distI - distJ) > tol)
					{
						return false;
					}
				}
			}

			return true;
		}

		#endregion

		/// <summary>
		/// Shifts index to zero and rearrange points accordingly
		/// </summary>
		/// <param name="index"></param>
		public void ShiftIndexToZero(int index)
		{
			if (index > 0)
			{
				FPoint[] newFPointArray = new FPoint[nPoints];
				// Rotates so point[index] becomes first: A,B,C,D,E with index 2 gives C,D,E,A,B.
				// The index must be below NumPoints.
				Array.Copy(this.point, index, newFPointArray, 0, (nPoints - index));
				Array.Copy(this.point, 0, newFPointArray, (nPoints - index), index);
				this.point = newFPointArray;
			}
		}

		/// <summary>
		/// Shifts all points forward or backwards by one place
		/// </summary>
		/// <param name="forward">direction of shift</param>
		public void ShiftPoints(bool forward)
		{
			// Forward turns A,B,C,D into D,A,B,C; backward gives B,C,D,A.
			if (this.point != null)
			{
				int nNum = point.Length;
				if (nNum > 1)
				{
					var newPoints = new FPoint[nNum];
					if (forward)
					{
						//point is moved from last index to first
						newPoints[0] = point[nNum - 1];

						//shift other points forward by one
						for (var i = 1; i < nNum; ++i)
						{
							newPoints[i] = point[i - 1];
						}
					}
					else
					{
						for (var i = 0; i < nNum - 1; i++)
						{
							newPoints[i] = point[i + 1];
						}
						newPoints[nNum - 1] = point[0];
					}
					point = newPoints;
				}
			}
		}

		/// <summary>
		/// Shifts an edge a given distance while maintaining same orientation. The edge must match a side of the
		/// polygon running in the same direction as the polygon points.
		/// 
		/// NOTES: The calling code will need to assert that the new polygon is valid.
		/// </summary>
		/// <param name="edge"></param>
		/// <param name="distance"></param>
		public void ShiftEdge(LineSeg edge, float distance)
		{
			if (FloatingPointExtensions.IsZero(distance, Units.ToleranceDistance))
			{
				return;
			}

			int clockwise = IsClockwise() ? -1 : 1;

			// Only a side running in the polygon's direction matches. Every matching side is
			// shifted, and only its two vertices move, so the neighbouring sides pivot rather than
			// staying on their lines.
			for (var i = 0; i < nPoints; i++)
			{
				if (edge.StartPoint.Equal(point[i], Shared.Units.ToleranceDistance)
					&& edge.EndPoint.Equal(point[(i + 1) % nPoints], Shared.Units.ToleranceDistance))
				{
					var lineSeg = edge.Shift(clockwise * distance);
					point[i] = lineSeg.StartPoint;
					point[(i + 1) % nPoints] = lineSeg.EndPoint;
				}
			}
		}

		public float GetHeightRelativeToSide(LineEq lengthReferenceLine)
		{
			int iSide = -1;
			if (lengthReferenceLine == null)
			{
				iSide = iIndexStartOfLongestSide();
			}
			else
			{
				float minSideDist = float.MaxValue;
				for (var i = 0; i < NumPoints; i++)
				{
					var i2 = ((i == NumPoints - 1) ? 0 : (i + 1));
					LineSeg polyPath = new LineSeg(point[i], point[i2]);
					float dist;
					// Picks the parallel side nearest the reference line, measured at its first
					// point.
					if (lengthReferenceLine.IsParallel(new LineEq(point[i], point[i2])))
					{
						dist = lengthReferenceLine.DistanceSq(point[i]);
						if (dist < minSideDist)
						{
							iSide = i;
							minSideDist = dist;
						}
					}
					else
					{
						//error - the reference line has more then one intersection with the panel
						FPoint pintInt;
						// A non-parallel side meeting the reference line gives -1, which makes the
						// height 0.
						if (polyPath.Intersect(lengthReferenceLine, -(float)Units.ToleranceDistance, out pintInt))
						{
							iSide = -1;
							break;
						}
					}
				}
			}
			return GetHeightRelativeToSide(iSide);
		}

		/// <summary>
		/// Orders by point count, then area, then the sum of squared side lengths. The last two
		/// differ only beyond 1% of their average: areas 100 and 100.5 differ by about 0.5%, so
		/// they fall through. Finally the side sequences are matched cyclically. Both polygons need
		/// a non-null point array.
		/// </summary>
		public int CompareShape(PolygonN other)
		{
			if ((object)other == null)
			{
				return 1;
			}

			//1. Check the number of points first
			var numPoints = point.Length;
			var otherNumPoints = other.point.Length;
			var pointCompare = numPoints - otherNumPoints;
			if ((pointCompare != 0) || (numPoints == 0))
			{
				return pointCompare;
			}

			// The tolerance is a length, yet below it is also compared with areas and squared
			// lengths.
			float tol = Math.Max(tolerance, other.tolerance);

			//2. Check the areasigns, with the bigger area awarded the greater shape
			var sgnArea = AreaSigned();
			var otherSgnArea = other.AreaSigned();
			var diffArea = Math.Abs(sgnArea) - Math.Abs(otherSgnArea);
			var avgArea = (Math.Abs(sgnArea) + Math.Abs(otherSgnArea)) / 2;
			if (avgArea > tol && Math.Abs(diffArea) / avgArea > 0.01)
			{
				return (diffArea < 0) ? -1 : 1;
			}

			//3. Check the summed side lengths
			float[] sideLens;
			float[] otherSideLens;
			// A negative signed area reverses the side list, so both sequences are read in the
			// same rotational sense.
			var lenReverse = (sgnArea < 0);
			float sideLen = GetSideLengths(lenReverse, out sideLens);
			var otherLenReverse = (otherSgnArea < 0);
			float otherLen = other.GetSideLengths(otherLenReverse, out otherSideLens);
			var diffLen = sideLen - otherLen;
			var aveSideLen = (sideLen + otherLen) / 2.0f;
			if (aveSideLen > tol && Math.Abs(diffLen) / aveSideLen > 0.01)
			{
				return (sideLen < otherLen) ? -1 : 1;
			}

			//4. Check the comprositions of the sides
			//This test tries to repeat the same arrangement in either the forward or backwards direction
			var firstPointLen = sideLens[0];
			var rangeTest = 0;
			var runningSideLen = sideLens[0];
			var otherRunningSideLen = otherSideLens[0];
			// Each side of other that matches the first side is tried as a start. The match runs
			// forward to the end and then continues from index 0 up to the start.
			for (var i = 0; i < otherNumPoints; i++)
			{
				if (Math.Abs(firstPointLen - otherSideLens[i]) > tol)
				{
					continue; //other point is not a match try the next one
				}

				var matched = true;//We start off by assuming that we will be triumphant
				var rangeCount = 1;
				var j = i + 1; //start the parity check with the next one	
				while (j < otherNumPoints)
				{
					if (Math.Abs(otherSideLens[j] - sideLens[rangeCount]) > tol)
					{
						//we didnt find a match quit and try again in the other direction
						matched = false;
						// The longest partial run is remembered, and its first mismatching pair
						// breaks ties below.
						if (rangeTest < rangeCount)
						{
							rangeTest = rangeCount;
							runningSideLen = sideLens[rangeCount];
							otherRunningSideLen = otherSideLens[j];
						}
						break;
					}
					rangeCount++; //other range test point is not a match reset
					j++; //try the next one
				}

				//If we walked all the way to the end without an issue
				//make sure we didnt miss one at the front
				if (matched)
				{
					var jj = 0; //start at the begining
					while (jj < i)
					{
						if (Math.Abs(otherSideLens[jj] - sideLens[rangeCount]) > tol)
						{
							matched = false;
							break;
						}
						rangeCount++; //other range test point is not a match reset
						jj++; //try the next one
					}
				}

				//matchup!
				if (matched)
				{
					return 0;
				}
			}

			//if we get to this point we could not match up the polygon sides
			//so we bias the judgement towards comparing the side lengths at the longest
			//run of sides matched so far
			if (FloatingPointExtensions.IsEqual(sideLen, otherLen, tol))
			{
				return (runningSideLen < otherRunningSideLen) ? -1 : 1;
			}

			return (sideLen < otherLen) ? -1 : 1;
		}

		/// <summary>
		/// Lengths are squared, so the total is a sum of squares, not a perimeter.
		/// </summary>
		private float GetSideLengths(bool reverse, out float[] lens)
		{
			var lenResult = 0F;
			var lenList = new List<float>();

			foreach (var side in Sides)
			{
				var sideLength = side.LengthSq();
				lenResult = lenResult + sideLength;
				lenList.Add(sideLength);
			}

			if (reverse) lenList.Reverse();
			lens = lenList.ToArray();

			return lenResult;
		}
	}
}
