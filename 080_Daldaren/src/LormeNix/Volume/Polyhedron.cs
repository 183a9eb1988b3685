/*
 * Models a closed solid as planar facets plus a reference segment, and names each facet relative
 * to that segment. The list-based Create sorts facets by size, takes the reference segment between
 * two facet centroids and rebuilds facets on reversed planes so the segment's midpoint is on none
 * of their positive sides; the segment-based Create builds a six-sided box around the segment.
 * Classification compares each facet normal with the segment direction, checks whether its plane
 * passes near a segment end, and checks whether the normal is horizontal. Cut joins cut segments
 * into a closed loop through the nested Edge chain and adds it as a cap facet.
 */
using System.Collections.Generic;

namespace LormeNix.Volume
{
	public class Polyhedron
	{
		readonly Facet[] _facets;
		/// <summary>
		/// The reference segment every classification test measures facets against; Cut and the
		/// copying Create pass it on unchanged.
		/// </summary>
		Segment _refSeg;
		public Facet[] Facets => _facets;
		public Segment refSeg => _refSeg;

		Polyhedron(Facet[] facets, Segment refSeg)
		{
			_facets = facets;
			_refSeg = refSeg;
		}

		/// <summary>
		/// Classifies the facet and pairs the result with the facet's vertex indices looked up in
		/// points.
		/// </summary>
		public Daldaren.Member.CFacet CreateCFacet(Facet facet, Daldaren.Member.PointCollection points, Daldaren.Member.FaceType theCutFace)
        {
			var cFacet = DetermineFaceType(facet, theCutFace);
			return new Daldaren.Member.CFacet(facet.DetermineIndicies(points), cFacet);
		}
		/// <summary>
		/// Tests run in a fixed order and the first match wins; a facet that is none of the four
		/// sides and not the start is reported as EndEnd.
		/// </summary>
		private  Daldaren.Member.FaceType DetermineFaceType(Facet facet, Daldaren.Member.FaceType theCutFace)
		{
			if (IsBackFacet(facet))
				return Daldaren.Member.FaceType.Back;
			if (IsFrontFacet(facet))
				return Daldaren.Member.FaceType.Front;
			if (IsBottomFacet(facet))
				return Daldaren.Member.FaceType.Bottom;
			if (IsTopFacet(facet))
				return Daldaren.Member.FaceType.Top;
			if (IsStartFacet(facet))
				return Daldaren.Member.FaceType.EndStart;
			return Daldaren.Member.FaceType.EndEnd;
		}
		/// <summary>
		/// Each facet's Cut adds to keepFacets and segments; with nothing kept the result is empty,
		/// and with no cut segments this instance is returned unchanged.
		/// </summary>
		public Polyhedron[] Cut(Plane plane)
		{
			var segments = new List<Segment>();
			var keepFacets = new List<Facet>();
			foreach (var f in _facets)
				f.Cut(plane, ref segments, ref keepFacets);

			if (keepFacets.Count == 0)
				return new Polyhedron[] { };
			if (segments.Count == 0)
				return new Polyhedron[] {this};

			var newFacets = new List<Facet>();
			do
			{
				var seg = segments[0];
				segments.RemoveAt(0);
				// Edge.Create removes every segment it links from the list, which is what lets the
				// do-while end once all segments belong to a loop.
				var edge = Edge.Create(seg, segments);
				var pts = new List<Point>();
				pts.Add(edge._segment.End);
				edge = edge._nextEdge;
				while (edge != null)
				{
					pts.Add(edge._segment.End);
					edge = edge._nextEdge;
				}

				if (pts.Count < 3)
					throw new System.Exception("Program Error: Why was an invalid facet created?");

				// The chain must come back to where the first segment started, within the
				// tolerance Same uses.
				if (!seg.Start.Same(pts[pts.Count-1]))
					throw new System.Exception("Program Error: Why did the edge loop not close on itself?");

				var fac = Facet.Create(pts.ToArray(), plane);
				if (fac == null)
					throw new System.Exception("Program Error: Why an invalid facet?");

				newFacets.Add(fac);
            } while (segments.Count > 0);

			var polys = new List<Polyhedron>();

			// Only a single cap loop is handled; the new cap facet is added to the kept facets of
			// one resulting polyhedron.
			if (newFacets.Count != 1)
				throw new System.Exception("TODO: Support cuts that produce multiple facets?");

			keepFacets.Add(newFacets[0]);
			var poly = new Polyhedron(keepFacets.ToArray(), _refSeg);
			polys.Add(poly);
			return polys.ToArray();
		}

		/// <summary>
		/// Side facets (top, bottom, front, back) all need a normal perpendicular to the reference
		/// segment, with |cos| below 0.0001. They then split two ways: whether the facet plane
		/// passes near either segment end, and whether the normal is horizontal. Top is near an end
		/// and not horizontal. Front is near an end and horizontal. Bottom is near neither and not
		/// horizontal. Back is near neither and horizontal.
		/// </summary>
		bool IsTopFacet(Facet facet)
		{
			bool result = false;
			if (facet.Points.Length < 3)
            {
				return false;
            }
			var normal = Facet.Normal(facet.Points);
			var refVector = Vector.Create(refSeg.Start, refSeg.End);
			if (normal == null || refVector == null)
			{
				return false;
			}
			// if they are perpendicular or almost perpendicular
            if (System.Math.Abs(Vector.DotProduct(normal, refVector)/normal.Length/refVector.Length) < 0.0001)
			{
                // if the facet contains one end of the line, it is a start or end facet, not a bottom, side, or top
                if (facet.Plane.IsPointNearPlane(refSeg.Start) || facet.Plane.IsPointNearPlane(refSeg.End))
				{
					if (!(normal.IsHorizontal))
                    {
						return result = true;
                    }
				}
			}

			return result;
		}
		/// <summary>
		/// Same perpendicular test as IsTopFacet, but the plane must miss both segment ends and the
		/// normal must not be horizontal.
		/// </summary>
		bool IsBottomFacet(Facet facet)
		{
			// must be perpendicular to the refseg line
			// must not contain the refseg points
			// must not be horizontal
			bool result = false;
			if (facet.Points.Length < 3)
			{
				return false;
			}

			var normal = Facet.Normal(facet.Points);
			var refVector = Vector.Create(refSeg.Start, refSeg.End);
			if (normal == null || refVector == null)
			{
				return false;
			}
			if (System.Math.Abs(Vector.DotProduct(normal, refVector) / normal.Length / refVector.Length) < 0.0001)
			{
				if (!facet.Plane.IsPointNearPlane(refSeg.Start) && !facet.Plane.IsPointNearPlane(refSeg.End) && !normal.IsHorizontal)
				{
					return result = true;

				}
			}

			return result;
		}
		bool IsFrontFacet(Facet facet)
		{
			bool result = false;
			if (facet.Points.Length < 3)
			{
				return false;
			}

			var normal = Facet.Normal(facet.Points);
			var refVector = Vector.Create(refSeg.Start, refSeg.End);
			if (normal == null || refVector == null)
			{
				return false;
			}
			if (System.Math.Abs(Vector.DotProduct(normal, refVector) / normal.Length / refVector.Length) < 0.0001)
			{
                // if the facet contains one end of the line, it is a start or end facet, not a bottom, side, or top
                if (facet.Plane.IsPointNearPlane(refSeg.Start) || facet.Plane.IsPointNearPlane(refSeg.End))
                {
                    if (normal.IsHorizontal)
                    {
						return result = true;
                    }
                }
			}

			return result;
		}
		bool IsBackFacet(Facet facet)
		{
			bool result = false;
			if (facet.Points.Length < 3)
            {
				return false;
            }
			var normal = Facet.Normal(facet.Points);
			var refVector = Vector.Create(refSeg.Start, refSeg.End);
			if (normal == null || refVector == null)
			{
				return false;
			}
			// if they are perpendicular or almost perpendicular
            if (System.Math.Abs(Vector.DotProduct(normal, refVector)/normal.Length/refVector.Length) < 0.0001)
			{
                // if the facet contains one end of the line, it is a start or end facet, not a bottom, side, or top
                if (!facet.Plane.IsPointNearPlane(refSeg.Start) && !facet.Plane.IsPointNearPlane(refSeg.End))
				{
					if (normal.IsHorizontal)
                    {
						return result = true;
                    }
				}
			}

			return result;
		}
		/// <summary>
		/// Any facet that is not a side facet is an end; it counts as the start when its first
		/// vertex is nearer the segment's start than its end, and equal distances count as not the
		/// start.
		/// </summary>
		bool IsStartFacet(Facet facet)
		{
			if (IsTopFacet(facet) || IsBackFacet(facet) || IsBottomFacet(facet) || IsFrontFacet(facet))
			{
				return false;
			}
			if(facet.Points[0].DistanceSq(refSeg.Start) < facet.Points[0].DistanceSq(refSeg.End))
            {
				return true;
			}
			return false;
		}
		public Facet BackFacet()
		{
			foreach (var facet in Facets)
			{
				if (IsBackFacet(facet))
					return facet;
			}
			return null;
		}
		public Facet FrontFacet()
		{
			foreach (var facet in Facets)
			{
				if (IsFrontFacet(facet))
					return facet;
			}
			return null;
		}
		public Facet TopFacet()
		{
			foreach (var facet in Facets)
			{
				if (IsTopFacet(facet))
					return facet;
			}
			return null;
		}
		public Facet BottomFacet()
		{
			foreach (var facet in Facets)
			{
				if (IsBottomFacet(facet))
					return facet;
			}
			return null;
		}
		public List<Facet> EndFacets()
		{
			var result = new List<Facet>();
			foreach (var facet in Facets)
			{
				if (!IsTopFacet(facet) && !IsBottomFacet(facet) && !IsBackFacet(facet) && !IsFrontFacet(facet))
				{
					result.Add(facet);
				}
			}
			return result;

		}

		public static int FacetPerimeterCompare(Facet f1, Facet f2)
		{
			var p1 = PerimeterSqSum(f1);
			var p2 = PerimeterSqSum(f2);
			return p1.CompareTo(p2);
		}

		/// <summary>
		/// Walks the vertices as a closed loop, wrapping the last back to the first. Example: a
		/// unit square gives 1 + 1 + 1 + 1 = 4.
		/// </summary>
		static double PerimeterSqSum(Facet f)
		{
			double result = 0.0;
			for (int i = 0; i < f.Points.Length; i++)
			{
				int j = i + 1;
				if (i == f.Points.Length - 1)
					j = 0;
				result += f.Points[i].DistanceSq(f.Points[j]);
			}

			return result;
		}

		/// <summary>
		/// Plain mean of the vertices, not an area-weighted centroid; a facet with no points
		/// divides by zero and yields NaN coordinates.
		/// </summary>
		static Point FacetRoughAverage(Facet f)
		{
			double sumX = 0.0, sumY = 0.0, sumZ = 0.0;
			foreach (var pt in f.Points)
			{
				sumX += pt.X;
				sumY += pt.Y;
				sumZ += pt.Z;
			}
			sumX /= f.Points.Length;
			sumY /= f.Points.Length;
			sumZ /= f.Points.Length;
			return new Point(sumX, sumY, sumZ);
		}

		/// <summary>
		/// Sorting happens in place, so the caller's list is reordered, smallest sum of squared
		/// edge lengths first; when no reference segment can be formed, null is returned.
		/// </summary>
		public static Polyhedron Create(List<Facet> facetsIn)
		{
			facetsIn.Sort(FacetPerimeterCompare);
			var refSeg = GetReferenceSegment(facetsIn);
			if (refSeg == null)
				return null;

			// determine if any facets point to the "external side" (aka outside the poly) rather then to the inside
			var facets = new List<Facet>();
			foreach (var f in facetsIn)
			{
				// A facet whose plane has the segment's midpoint strictly on its positive side is
				// rebuilt on the reversed plane, so afterwards the midpoint is on no facet's
				// positive side.
				if (f.Plane.IsPointOnPositiveSide(refSeg.MidPoint))
				{
					var rNormal = f.Plane.ReverseNormal();
					var nf = Facet.Create(f.Points, rNormal);
					facets.Add(nf);
				}
				else
				{
					facets.Add(f);
				}
			}

			return new Polyhedron(facets.ToArray(), refSeg);
		}

		/// <summary>
		/// Starts at the mean of the smallest facet after sorting and pairs it with the mean of
		/// each later facet in turn until Segment.Create yields a segment; an empty list throws on
		/// facetsIn[0].
		/// </summary>
		static Segment GetReferenceSegment(List<Facet> facetsIn)
		{
			Segment refSeg = null;

			var samplePt = FacetRoughAverage(facetsIn[0]);
			for (int i = 1; i < facetsIn.Count; i++)
			{
				//(0); -> small facet, 1 -> check facet
				refSeg = Segment.Create(samplePt, FacetRoughAverage(facetsIn[i]));
				if (refSeg != null)
					break;
			}

			return refSeg;
		}

		/// <summary>
		/// Builds a six-facet box around refSeg. The four long edges are refSeg shifted by
		/// (rightShift, topShift), (rightShift, -bottomShift), (-leftShift, -bottomShift) and
		/// (-leftShift, topShift), kept as refSegTop, refSegBottom, refSegLeft and refSegRight in
		/// that order; the planes and point arrays below follow those variable names.
		/// </summary>
		public static Polyhedron Create(Segment refSeg, double leftShift, double rightShift, double topShift,
			double bottomShift, bool plumbStart, bool plumbEnd)
		{
			var refSegTop = refSeg.Shift(rightShift, topShift);
			var refSegBottom = refSeg.Shift(rightShift, -bottomShift);
			var refSegLeft = refSeg.Shift(-leftShift, -bottomShift);
			var refSegRight = refSeg.Shift(-leftShift, topShift);

			// If we are plumbing with either start or end points, we need to determine by how much each Z of
			// both points are going to be increased or decreased accounting for the Top or Bottom shift...
			if (plumbStart || plumbEnd)
			{
				var length = refSeg.Vector.Length; // hypotenuse is the length of the member, not the projected length
				var projectedLength = refSeg.Vector.ProjectedLength; // adjacent
				var angleFromHorizontal = System.Math.Atan2(refSeg.Vector.DZ, projectedLength);
				// PI/2.4 is 75 degrees; steeper members are rejected, since the plumb offsets
				// below grow with 1 / cos of the slope.
				if (System.Math.Abs(angleFromHorizontal) > System.Math.PI/2.4) // 75 degrees
					throw new System.ArgumentException("Cannot plumb a line segment having an inclination greater than 75 degrees.");

				// cosTheta = adjacent / hypotenuse, therefore shift = adjacent * hypotenuse / adjacent (ratio)
				var topShiftRatioToZ = topShift*length/projectedLength;
				var bottomShiftRatioToZ = bottomShift*length/projectedLength;

                var sideSegRight = refSeg.ShiftRight(rightShift);
                var sideSegLeft = refSeg.ShiftLeft(leftShift);

                // originals
                Point pLSt = refSegRight.Start;
                Point pRSt = refSegTop.Start;
                Point pLBt = refSegLeft.Start;
                Point pRBt = refSegBottom.Start;
                Point pLEn = refSegRight.End;
                Point pREn = refSegTop.End;
                Point pLBn = refSegLeft.End;
                Point pRBn = refSegBottom.End;

                // Plumbing replaces the corners at that end with points stacked straight above and
                // below the sideways-shifted segment ends, so those corners share x and y in
                // pairs; corners at an unplumbed end keep their shifted positions.
                if (plumbStart)
				{
					double x = sideSegLeft.Start.X;
					double y = sideSegLeft.Start.Y;
					double z = sideSegLeft.Start.Z;
					pLSt = new Point(x, y, z + topShiftRatioToZ);
					pLBt = new Point(x, y, z - bottomShiftRatioToZ);
                    x = sideSegRight.Start.X;
                    y = sideSegRight.Start.Y;
                    z = sideSegRight.Start.Z;
					pRSt = new Point(x, y, z + topShiftRatioToZ);
					pRBt = new Point(x, y, z - bottomShiftRatioToZ);

				}
				if (plumbEnd)
				{
					var x = sideSegLeft.End.X;
					var y = sideSegLeft.End.Y;
					var z = sideSegLeft.End.Z;
					pLEn = new Point (x, y, z + topShiftRatioToZ);
					pLBn = new Point(x, y, z - bottomShiftRatioToZ);

					x = sideSegRight.End.X;
					y = sideSegRight.End.Y;
					z = sideSegRight.End.Z;
					pREn = new Point (x, y, z + topShiftRatioToZ);
					pRBn = new Point(x, y, z - bottomShiftRatioToZ);
				}
				refSegRight = Segment.Create(pLSt, pLEn);
				refSegLeft = Segment.Create(pLBt, pLBn);
				refSegTop = Segment.Create(pRSt, pREn);
				refSegBottom = Segment.Create(pRBt, pRBn);
			}

            var rightMid = refSegTop.MidPoint;
			var leftMid = refSegBottom.MidPoint;
			var topMid = refSegLeft.MidPoint;
			var bottomMid = refSegRight.MidPoint;

			// The box center is the mean of the four edge midpoints; it is only used to orient the
			// six planes.
			var center = new Point((rightMid.X + leftMid.X + topMid.X + bottomMid.X)/4.0, (rightMid.Y + leftMid.Y + topMid.Y + bottomMid.Y)/4.0, (rightMid.Z + leftMid.Z + topMid.Z + bottomMid.Z)/4.0);

			// Each side plane passes through both ends of one edge line and the midpoint of
			// another; a null plane, meaning a degenerate point triple, raises an
			// ArgumentException.
			var rightPlane = Plane.Create(refSegTop.Start, refSegTop.End, bottomMid);
			if (rightPlane == null)
                throw new System.ArgumentException("Failed to create top plane");

			var leftPlane = Plane.Create(refSegBottom.Start, refSegBottom.End, topMid);
			if (leftPlane == null)
                throw new System.ArgumentException("Failed to create bottom plane");

			var topPlane = Plane.Create(refSegTop.Start, refSegTop.End, leftMid);
			if (topPlane == null)
                throw new System.ArgumentException("Failed to create right plane");
			var bottomPlane = Plane.Create(refSegRight.Start, refSegRight.End, topMid);
			
			if (bottomPlane == null)
                throw new System.ArgumentException("Failed to create left plane");

			var endPlane = Plane.Create(refSegTop.End, refSegBottom.End, refSegLeft.End);
			if (endPlane == null)
                throw new System.ArgumentException("Failed to create end plane");

			var startPlane = Plane.Create(refSegTop.Start, refSegBottom.Start, refSegLeft.Start);
			if (startPlane == null)
                throw new System.ArgumentException("Failed to create start plane");

			// Must reverse these normals so that they point back toward the center, not away from the center.  Hence, SHIFT!
			if (rightPlane.IsPointOnPositiveSide(center))
				rightPlane = rightPlane.ReverseNormal();
			// As with rightPlane above, each plane is reversed when the center is on its positive
			// side, leaving the center on no plane's positive side.
			if (leftPlane.IsPointOnPositiveSide(center))
				leftPlane = leftPlane.ReverseNormal();
			if (topPlane.IsPointOnPositiveSide(center))
				topPlane = topPlane.ReverseNormal();
			if (bottomPlane.IsPointOnPositiveSide(center))
				bottomPlane = bottomPlane.ReverseNormal();
			if (endPlane.IsPointOnPositiveSide(center))
				endPlane = endPlane.ReverseNormal();
			if (startPlane.IsPointOnPositiveSide(center))
				startPlane = startPlane.ReverseNormal();

			var rightPoints = new[] { refSegTop.Start, refSegRight.Start, refSegRight.End, refSegTop.End };
			var leftPoints = new[] { refSegBottom.Start, refSegLeft.Start, refSegLeft.End, refSegBottom.End };
			var topPoints = new[] { refSegTop.Start, refSegBottom.Start, refSegBottom.End, refSegTop.End };
			var bottomPoints = new[] { refSegRight.Start, refSegLeft.Start, refSegLeft.End, refSegRight.End };
			var endPoints = new[] { refSegTop.End, refSegBottom.End, refSegLeft.End, refSegRight.End };
			var startPoints = new[] { refSegTop.Start, refSegBottom.Start, refSegLeft.Start, refSegRight.Start };

			var facets = new[]
			{
				Facet.Create(rightPoints, rightPlane),
				Facet.Create(leftPoints, leftPlane),
				Facet.Create(topPoints, topPlane),
				Facet.Create(bottomPoints, bottomPlane),
				Facet.Create(endPoints, endPlane),
				Facet.Create(startPoints, startPlane)
			};
			// If Facet.Create rejects any of the six, the whole box is discarded and null is
			// returned.
			foreach (var f in facets)
			{
				if (f == null)
					return null;
			}

			// The stored reference segment is the original refSeg, not any shifted or plumbed
			// line.
			return new Polyhedron(facets, refSeg);
		}

		static void ValidatePointsMatchNormal(Point[] points, Vector normal)
		{
			var dotProduct = Vector.DotProduct(Vector.CrossProduct(
				Vector.Create(points[0], points[1]), Vector.Create(points[1], points[2])), normal);
			// The check here MUST be for < 0, not <= 0.    Never change to <= 0.0     Ever.Period - End of conversation.
			if (dotProduct < 0.0)
				System.Array.Reverse(points);
		}

		/// <summary>
		/// The new instance shares the same facet array and reference segment objects; nothing is
		/// copied.
		/// </summary>
		public static Polyhedron Create(Polyhedron src)
		{
			return new Polyhedron(src._facets, src._refSeg);
		}

		class Edge
		{

			public Segment _segment;
			public Edge _nextEdge;

			Edge(Segment segment, Edge nextEdge)
			{
				_segment = segment;
				_nextEdge = nextEdge;
			}

			/// <summary>
			/// Recursively extends the chain from the segment's end. The first remaining segment
			/// touching that end is removed from segs, reversed if it touched by its End, and
			/// becomes the next node; the chain stops when nothing touches. Recursion depth equals
			/// the chain length.
			/// </summary>
			public static Edge Create(Segment segment, List<Segment> segs)
			{
				var segEnd = segment.End;
				var nextEdgeFound = false;
				Segment nextSeg = null;
				foreach (var s in segs)
				{
					// Find segment that starts with the other segments end...
					if (segEnd.Same(s.Start))
					{
						nextSeg = s;
						nextEdgeFound = false;
						break;
					}
					// ...or ends with the other segments end
					if (segEnd.Same(s.End))
					{
						nextSeg = s;
						nextEdgeFound = true;
						break;
					}
				}

				if (nextSeg == null)
					return new Edge(segment, null);

				segs.Remove(nextSeg);

				if (nextEdgeFound)
					nextSeg = nextSeg.Reverse();

				var nextEdge = Create(nextSeg, segs);
				return new Edge(segment, nextEdge);
			}
		}
	}
}
