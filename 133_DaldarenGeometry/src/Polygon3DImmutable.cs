using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Daldaren.Serialization;
using Daldaren.Shared;

namespace Daldaren.Geometry
{
	/// <summary>
	/// Represents an immutable 3D polygon using a simple array of Point3D structures.
	/// </summary>
	[Serializable]
	[GuaranteedImmutable]
	[DebuggerDisplay("(NumVert={NumberOfVertices})")]
	public sealed class Polygon3DImmutable : IEnumerable<Point3D>
	{
		private Point3D[] vertices;

		#region Class Properties

		public static float CoplanarTolerance
		{
			get { return Units.ToleranceDistance * 0.5f; }
		}

		public static float CollinearTolerance
		{
			get { return Tolerances.Tol3D; }
		}

		public static float PointEqualityTolerance
		{
			get { return Tolerances.Tol3D; }
		}

		#endregion

		#region Class Methods

		public static Polygon3DImmutable Create(Point3DArray vertices, bool validate = true)
		{
			if (vertices == null)
			{ return null; }

			// The points are copied into a plain array, and validation defaults to on.
			return Create(validate, vertices.CopyToArray());
		}

		public static Polygon3DImmutable Create(bool validate, params Point3D[] vertices)
		{
			// If validate is false, the vertices are stored without any check, so null, duplicate
			// or non-planar points can end up in the polygon and later properties may throw or
			// give meaningless results.
			if (validate && !IsValidPolygon(true, vertices))
			{ return null; }

			return new Polygon3DImmutable(vertices);
		}

		/// <summary>
		/// This overload always validates and returns null, not an exception, for invalid input.
		/// </summary>
		public static Polygon3DImmutable Create(params Point3D[] vertices)
		{
			if (!IsValidPolygon(true, vertices))
			{ return null; }

			return new Polygon3DImmutable(vertices);
		}

		/// <summary>
		/// 2D points are lifted to the z = 0 plane before validation.
		/// </summary>
		public static Polygon3DImmutable Create(params FPoint[] vertices)
		{
			if (vertices == null)
			{ return null; }

			Point3DArray temp = new Point3DArray();
			foreach (FPoint p in vertices)
			{
				temp.Add(new Point3D(p, 0f));
			}

			return Create(temp, true);
		}


		/// <summary>
		/// The public check runs the same tests as Create but without assertions.
		/// </summary>
		public static bool IsValidPolygon(params Point3D[] vertices)
		{
			return IsValidPolygon(false, vertices);
		}

		private static bool IsValidPolygon(bool showAssertions, params Point3D[] vertices)
		{
			if (vertices == null)
			{ return false; }

			// Verify each point is not null.
			// Verify neighbouring points are not coincident.
			foreach (Point3D p in vertices)
			{
				// The cast to object forces a reference comparison, so an overloaded == on Point3D
				// cannot affect the null check.
				if ((object)p == null)
				{ return false; }
			}
			for (int index = 0; index < vertices.Length; index++)
			{
				int nextIndex = PolygonUtilities.GetNextIndex(index, vertices.Length);
				// Each vertex is compared with the next one cyclically, so the last-to-first edge
				// is checked too; a closing point that repeats the first vertex counts as a
				// zero-length edge and fails.
				if (vertices[index].Distance(vertices[nextIndex]) < PointEqualityTolerance)
				{
					return false;
				}
			}

			// Remove the collinear points.
			Point3DArray collinearPointsList = new Point3DArray(vertices);
			// Collinear vertices are dropped before the normal and plane are built, since
			// nearly-collinear triples make the normal imprecise. A null result means too little
			// was left to form a polygon, so it is invalid.
			Point3DArray noCollinearPointsList = collinearPointsList.RemoveCollinearPoints(CollinearTolerance, 0f);
			if (noCollinearPointsList == null)
			{ return false; }

			// Calculate the approximate normal for the polygon without collinear verticies. 
			// These collinear vertices can cause precision problems when calculating the normal.
			Vector3D normal = GlobalGeometry.CalcNormal(noCollinearPointsList.CopyToArray());
			// The normal must be unit length before the zero test and the plane build; a zero
			// vector stays zero because NormalizeVector skips division when the length is 0.
			NormalizeVector(normal);

			// normal 0,0,0 if polygon has only 2 vertices, including collinear.
			if (normal.IsZeroVector())
			{ return false; }

			// Generate a plane based on the first point of noCollinearPointsList and the normal.
			Plane3D plane = new Plane3D(normal, noCollinearPointsList[0]);

			// Verify the points without the collinear ones are planar.
			foreach (Point3D p in noCollinearPointsList)
			{
				// Only the non-collinear vertices are tested for coplanarity. The coplanar
				// tolerance is half of Units.ToleranceDistance, so it is tighter than the distance
				// tolerance used elsewhere.
				if (!plane.IsPointOnPlane(p, CoplanarTolerance))
				{ return false; }
			}

			// Verify the polygon does not have twisted edges.
			if (PolygonUtilities.IsPolygonComplex(noCollinearPointsList, plane, PointEqualityTolerance))
			{
				return false;
			}

			return true;
		}

		#endregion

		#region Constructors

		private Polygon3DImmutable(Point3D[] vertices)
		{
			// The caller's array is copied element by element, so later changes to that array do
			// not reach this polygon. Point3D elements are not cloned.
			this.vertices = new Point3D[vertices.Length];
			for (int index = 0; index < vertices.Length; index++)
			{
				this.vertices[index] = vertices[index];
			}
		}

		#endregion

		#region String Methods

		public override string ToString()
		{
			return ToString(this.vertices);
		}

		#endregion

		#region Enumeration

		public IEnumerator<Point3D> GetEnumerator()
		{
			foreach (Point3D vertex in this.Vertices)
			{
				yield return vertex;
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#region Properties

		public int NumberOfVertices
		{
			get { return this.vertices.Length; }
		}

		/// <summary>
		/// Throws ArgumentOutOfRangeException outside 0..NumberOfVertices-1, so it never wraps
		/// around.
		/// </summary>
		public Point3D this[int index]
		{
			get
			{
				if (index < 0 || (NumberOfVertices <= index))
				{ throw new ArgumentOutOfRangeException(); }

				return this.vertices[index];
			}
		}

		/// <summary>
		/// Returns a copy to avoid unwanted changes by consumer.
		/// </summary>
		public Point3D[] Vertices
		{
			get
			{
				Point3D[] vertices = new Point3D[NumberOfVertices];
				for (int index = 0; index < NumberOfVertices; index++)
				{
					vertices[index] = this[index];
				}
				return vertices;
			}
		}

		public IEnumerable<LineSeg3D> Edges
		{
			get
			{
				for (int index = 0; index < NumberOfVertices; index++)
				{
					yield return GetEdge(index);
				}
			}
		}

		/// <summary>
		/// Returns an approximate normal of the polygon (Based on Newell's Method), 
		/// which may not work well for very complex polygons,
		/// or those containing sub-collinear vertices.
		/// </summary>
		public Vector3D Normal
		{
			// The normal comes from all stored vertices, collinear ones included, so it can differ
			// slightly from the normal used during validation.
			get
			{
				Vector3D normal = GlobalGeometry.CalcNormal(this.vertices);
				NormalizeVector(normal);
				return normal;
			}
		}

		/// <summary>
		/// Returns an approximate plane for the polygon (Based on Newell's Method), which may not work well for very complex polygons.
		/// </summary>
		public Plane3D Plane
		{
			get
			{
				// The plane is anchored at vertex 0, so it assumes a non-empty polygon.
				return new Plane3D(Normal, this[0]);
			}
		}

		/// <summary>
		/// Evaluates if the polygon contains any collinear vertices.
		/// </summary>
		public bool ContainsCollinearVertices
		{
			get
			{
				// A triangle is treated as having no collinear vertices
				if (NumberOfVertices == 3)
				{ return false; }

				for (int index = 0; index < NumberOfVertices; index++)
				{
					if (IsVertexCollinear(index))
					{ return true; }
				}

				return false;
			}
		}

		/// <summary>
		/// Evaluates a polygon as being convex, more or less.
		/// </summary>
		public bool IsConvex
		{
			get
			{
				// Triangles are always convex, so per-vertex tests are skipped.
				if (NumberOfVertices == 3)
				{ return true; }

				// Collinear vertices count as neither convex nor concave, so they do not make a
				// polygon non-convex.
				for (int index = 0; index < NumberOfVertices; index++)
				{
					if (IsVertexConcave(index))
					{ return false; }
				}

				return true;
			}
		}

		/// <summary>
		/// Evaluates a polygon as being concave, more or less.
		/// </summary>
		public bool IsConcave
		{
			get
			{
				if (NumberOfVertices == 3)
				{ return false; }

				for (int index = 0; index < NumberOfVertices; index++)
				{
					if (IsVertexConcave(index))
					{ return true; }
				}

				return false;
			}
		}

		public float Area
		{
			get
			{
				// The unnormalized normal's length is returned as-is as the area, so the result
				// depends on the scale CalcNormal uses. Math.Abs has no effect on a length.
				Vector3D normal = GlobalGeometry.CalcNormal(this.vertices);

				// Don't normalize because we need the length to calculate area
				float area = Math.Abs(normal.Length());

				return area;
			}
		}

		#endregion

		#region Methods

		public int GetNextIndex(int index)
		{
			// if index is invalid
			if (index < 0 || NumberOfVertices <= index)
			{ throw new ArgumentOutOfRangeException(); }

			return PolygonUtilities.GetNextIndex(index, NumberOfVertices);
		}

		public int GetPreviousIndex(int index)
		{
			// if index is invalid
			if (index < 0 || NumberOfVertices <= index)
			{ throw new ArgumentOutOfRangeException(); }

			return PolygonUtilities.GetPreviousIndex(index, NumberOfVertices);
		}

		public bool IsCoincident(Polygon3DImmutable polygon)
		{
			if(polygon == null)
			{ return false; }

			//quick check
			if (NumberOfVertices != polygon.NumberOfVertices)
			{ return false; }

			// compare vertices in same direction
			Point3D[] cmpVertices = polygon.Vertices;
			// Every cyclic starting offset is tried, so the same loop starting at a different
			// vertex still matches. This costs O(n²) comparisons.
			for (int startIndex = 0; startIndex < NumberOfVertices; startIndex++)
			{
				if (AreVerticesEqual(cmpVertices, startIndex))
				{ return true; }
			}

			// compare vertices in opposite direction
			Array.Reverse(cmpVertices);
			for (int startIndex = 0; startIndex < NumberOfVertices; startIndex++)
			{
				if (AreVerticesEqual(cmpVertices, startIndex))
				{ return true; }
			}

			return false;
		}

		/// <summary>
		/// Evaluates if the two polygons are the same, including normals (planes must be coincide).
		/// </summary>
		public bool IsEqual(Polygon3DImmutable polygon)
		{
			if (polygon == null)
			{ return false; }

			// The direction test comes first, so a reversed polygon fails IsEqual even though
			// IsCoincident accepts it.
			if (!Normal.IsSameDirectionAs(polygon.Normal))
			{ return false; }

			if (!IsCoincident(polygon))
			{ return false; }

			return true;
		}

		public LineSeg3D GetEdge(int index)
		{
			return new LineSeg3D(this[index], this[GetNextIndex(index)]);
		}

		public bool IsVertexCollinear(int index)
		{
			int previous = GetPreviousIndex(index);
			int next = GetNextIndex(index);
			// The line runs through the two neighbours, and the middle vertex is tested against it
			// with the collinear tolerance. For example, (0,0,0),(0,0,2),(0,0,5) makes (0,0,2)
			// collinear.
			LineEq3D lineEq = new LineEq3D(this[previous], this[next]);
			return lineEq.IsPointOnLine(this[index], CollinearTolerance);
		}

		public bool IsVertexConvex(int index)
		{
			if (IsVertexCollinear(index))
			{ return false; }

			Vector3D previous = GetEdge(GetPreviousIndex(index)).ToVector3D();
			Vector3D next = GetEdge(index).ToVector3D();

			// The cross product of the incoming and outgoing edges points along the polygon normal
			// at a convex turn and against it at a concave turn.
			Vector3D normal = previous.CrossProduct(next);
			return normal.IsSameDirectionAs(this.Normal);
		}

		public bool IsVertexConcave(int index)
		{
			if (IsVertexCollinear(index))
			{ return false; }

			Vector3D previous = GetEdge(GetPreviousIndex(index)).ToVector3D();
			Vector3D next = GetEdge(index).ToVector3D();

			Vector3D normal = previous.CrossProduct(next);
			return !normal.IsSameDirectionAs(this.Normal);
		}

		public Polygon3DImmutable Reverse()
		{
			Point3D[] newVertices = Vertices;
			// Vertices already returns a copy, so reversing it in place leaves this polygon
			// untouched.
			Array.Reverse(newVertices);
			return new Polygon3DImmutable(newVertices);
		}

		public Polygon3DImmutable RemoveCollinearVertices()
		{
			// Collinearity is judged against the original neighbours, so two adjacent collinear
			// vertices are both removed in a single pass. The result is not re-validated, and a
			// degenerate input can leave fewer than three vertices.
			ArrayList vertices = new ArrayList(NumberOfVertices);

			for (int index = 0; index < NumberOfVertices; index++)
			{
				if (IsVertexCollinear(index) == false)
				{
					vertices.Add(this[index]);
				}
			}

			return new Polygon3DImmutable((Point3D[])vertices.ToArray(typeof(Point3D)));
		}

		#endregion

		#region Helper Methods

		private static void NormalizeVector(Vector3D vector)
		{
			float length = vector.Length();

			if (length != 0)
			{
				vector.A = vector.A / length;
				vector.B = vector.B / length;
				vector.C = vector.C / length;
			}
		}

		private bool AreVerticesEqual(Point3D[] points, int startIndex)
		{
			for (int index = 0; index < NumberOfVertices; index++)
			{
				Point3D p1 = this[index];
				// The modulo wraps the comparison index, so startIndex rotates the other polygon's
				// vertex order.
				Point3D p2 = points[(index + startIndex) % NumberOfVertices];

				if (!p1.Equal(p2, PointEqualityTolerance))
				{ return false; }
			}

			return true;
		}

		private static string ToString(Point3D[] vertices)
		{
			string s = System.Environment.NewLine + "Polygon: =";
			foreach (Point3D p in vertices)
			{
				s += System.Environment.NewLine;
				s += String.Format("  {0},{1},{2} ", p.X, p.Y, p.Z);
			}
			return s;
		}

		#endregion

		#region Private Testing

		private sealed class Polygon3DImmutableTester
		{
			public static bool RunTests()
			{
				bool result = true;

				if (!RunTest_Validation()) { result = false; }
				if (!RunTest_Reverse()) { result = false; }
				if (!RunTest_ConvexityAndCollinearity()) { result = false; }
				
				return result;
			}

			private Polygon3DImmutableTester() { }

			private static bool RunTest_Validation()
			{
				bool result = true;

				// TEST INVALID VERTICES
				if (IsValidPolygon(null))
				{ result = false; }

				//if one point is null, returns false
				if (IsValidPolygon(new Point3D(0, 0, 0), null, new Point3D(1, 1, 1)))
				{ result = false; }

				//if only two points, returns false
				if (IsValidPolygon(new Point3D(0, 0, 0), new Point3D(1, 1, 1)))
				{ result = false; }

				//if one collinear segment (two edges) plane is zeroed.
				if (IsValidPolygon(new Point3D(0, 0, -1), new Point3D(0, 0, 0), new Point3D(0, 0, 1), new Point3D(0, 0, 2)))
				{ result = false; }

				//if one collinear segment (two edges), at origin, plane is zeroed.
				if (IsValidPolygon(new Point3D(0, 0, 0), new Point3D(.0001f, 0, -.0001f), new Point3D(1, 1, 0), new Point3D(0, 1, 1)))
				{ result = false; }

				//if one segment is zero-length, plane is zeroed.
				if (IsValidPolygon(new Point3D(0, 0, 0), new Point3D(1, 1, 0), new Point3D(0, 1, 1), new Point3D(0, 0, 0)))
				{ result = false; }

				// not coplanar
				if (IsValidPolygon(new Point3D(0, 0, -1), new Point3D(1, 0, 0), new Point3D(0, 10, 1), new Point3D(-3, 0, 2)))
				{ result = false; }

				// edge crossover
				if (IsValidPolygon(new Point3D(0, 0, 0), new Point3D(0, 1, 0), new Point3D(1, 0, 0), new Point3D(1, 1, 0)))
				{ result = false; }
				
				return result;
			}

			private static bool RunTest_ConvexityAndCollinearity()
			{
				bool result = true;

				// ONE CONVEX VERTICE - AKA: Part of a square
				Point3D[] threeVerticesOneCorner = new Point3D[] { new Point3D(0, -10, 0),
																   new Point3D(0, 0, 0),
																   new Point3D(0, 0, 5) };
				if (!Test_Convexity(threeVerticesOneCorner, expectedIsConvex: true)) { result = false; }
				if (!Test_Collinearity(threeVerticesOneCorner, expectedHasCollinear: false)) { result = false; }


				// ONE CONVEX VERTICE AND ONE COLLINEAR
				Point3D[] fourVerticesOneCornerOneCollinear = new Point3D[] { new Point3D(0, -10, 0),
																			  new Point3D(0, 0, 0),
																			  new Point3D(0, 0, 2),
																			  new Point3D(0, 0, 5) };
				if (!Test_Convexity(fourVerticesOneCornerOneCollinear, expectedIsConvex: true)) { result = false; }
				if (!Test_Collinearity(fourVerticesOneCornerOneCollinear, expectedHasCollinear: true)) { result = false; }
				

				// FOUR CONVEX VERTICES.
				Point3D[] convexTest1 = new Point3D[] { new Point3D(0, 0, 0),
														new Point3D(3, 2, 0),
														new Point3D(7, 4, 0),
														new Point3D(10, 1, 0) };
				if (!Test_Convexity(convexTest1, expectedIsConvex: true)) { result = false; }
				if (!Test_Collinearity(convexTest1, expectedHasCollinear: false)) { result = false; }


				// SIX CONVEX VERTICES, TWO COLLINEAR.
				Point3D[] convexTest2 = new Point3D[] { new Point3D(0, 0, 0),
														new Point3D(0, -3, 4),
														new Point3D(1, -3, 4),
														new Point3D(10, -3, 4),
														new Point3D(10, -1.5f, 2),
														new Point3D(10, 0, 0) };
				if (!Test_Convexity(convexTest2, expectedIsConvex: true)) { result = false; }
				if (!Test_Collinearity(convexTest2, expectedHasCollinear: true)) { result = false; }


				// SIX CONVEX VERTICES IN DIFFERENT ORDER, TWO COLLINEAR.
				Point3D[] convexTest3 = new Point3D[] { new Point3D(0, 0, 0),
														new Point3D(10, 0, 0),
														new Point3D(10, -1.5f, 2),
														new Point3D(10, -3, 4),
														new Point3D(1, -3, 4),
														new Point3D(0, -3, 4) };
				if (!Test_Convexity(convexTest3, expectedIsConvex: true)) { result = false; }
				if (!Test_Collinearity(convexTest3, expectedHasCollinear: true)) { result = false; }


				// EIGHT VERTICES, FOUR CONCAVE.
				Point3D[] concaveTest1 = new Point3D[] { new Point3D(10, 0, 6),
														 new Point3D(8, 0, 6),
														 new Point3D(8, 0, 8),
														 new Point3D(10, 0, 8),
														 new Point3D(10, 0, 10),
														 new Point3D(0, 0, 10),
														 new Point3D(0, 0, 0),
														 new Point3D(10, 0, 0) };
				if (!Test_Convexity(concaveTest1, expectedIsConvex: false)) { result = false; }
				if (!Test_Collinearity(concaveTest1, expectedHasCollinear: false)) { result = false; }


				// NINE VERTICES, FOUR CONCAVE, TWO COLLINEAR.
				Point3D[] concaveTest2 = new Point3D[] { new Point3D(10, 0, 6),
														 new Point3D(8, 0, 6),
														 new Point3D(8, 0, 8),
														 new Point3D(10, 0, 8),
														 new Point3D(10, 0, 10),
														 new Point3D(0, 0, 10),
														 new Point3D(0, 0, 5),
														 new Point3D(0, 0, 0),
														 new Point3D(10, 0, 0) };
				if (!Test_Convexity(concaveTest2, expectedIsConvex: false)) { result = false; }
				if (!Test_Collinearity(concaveTest2, expectedHasCollinear: true)) { result = false; }


				return result;
			}
			

			private static bool RunTest_Reverse()
			{
				bool result = true;

				// WITH DEFAULT VALID POLYGON 
				// tri, convex
				Point3D[] tri = new Point3D[] { new Point3D(0, -10, 0),
												new Point3D(0, 0, 0),
												new Point3D(0, 0, 5) };
				if (!Test_Reverse(tri)) { result = false; }


				// quad
				Point3D[] quad1 = new Point3D[] { new Point3D(0, -10, 0),
												  new Point3D(0, 0, 0),
												  new Point3D(0, 0, 5),
												  new Point3D(0, -10, 5) };
				if (!Test_Reverse(quad1)) { result = false; }


				// quad convex
				Point3D[] quad2 = new Point3D[] { new Point3D(0, 0, 0),
												  new Point3D(10, 0, 0),
												  new Point3D(10, 0, 5),
												  new Point3D(0, 0, 5) };
				if (!Test_Reverse(quad2)) { result = false; }


				// 4 vertices
				Point3D[] verts1 = new Point3D[] { new Point3D(10, 10, 5),
												   new Point3D(13, 14, 5),
												   new Point3D(13, 14, 0),
												   new Point3D(10, 10, 0) };
				if (!Test_Reverse(verts1)) { result = false; }


				// 4 vertices, 3d
				Point3D[] verts2 = new Point3D[] { new Point3D(0, 0, 0),
												   new Point3D(10, 0, 0),
												   new Point3D(13, 0, 4),
												   new Point3D(3, 0, 4) };
				if (!Test_Reverse(verts2)) { result = false; }


				// 4 vertices, test 1 (needed 4 vertices because triangles will always be convex)
				Point3D[] difficult1vertices = new Point3D[] { new Point3D(0, 0, 0),
															   new Point3D(10, 1, 0),
															   new Point3D(7, 4, 0),
															   new Point3D(3, 2, 0) };
				if (!Test_Reverse(difficult1vertices)) { result = false; }


				// 4 vertices, test 2 (needed 4 vertices because triangles will always be convex)
				Point3D[] difficult2vertices = new Point3D[] { new Point3D(0, 0, 0),
															   new Point3D(3, 2, 0),
															   new Point3D(7, 4, 0),
															   new Point3D(10, 1, 0) };
				if (!Test_Reverse(difficult2vertices)) { result = false; }


				// 4 vertices, test 3 (needed 4 vertices because triangles will always be convex)
				Point3D[] difficult3vertices = new Point3D[] { new Point3D(0, 0, 0),
															   new Point3D(10, 0, 0),
															   new Point3D(10, 3, 4),
															   new Point3D(0, 3, 4) };
				if (!Test_Reverse(difficult3vertices)) { result = false; }


				// 4 vertices, test 4 (needed 4 vertices because triangles will always be convex)
				Point3D[] difficult4vertices = new Point3D[] { new Point3D(0, 0, 0),
															   new Point3D(0, -3, 4),
															   new Point3D(10, -3, 4),
															   new Point3D(10, 0, 0) };
				if (!Test_Reverse(difficult4vertices)) { result = false; }


				// 9 vertices, test 5, has concave point and coincident edges.
				Point3D[] difficult5vertices = new Point3D[] { new Point3D(10, 0, 6),
															   new Point3D(8, 0, 6),
															   new Point3D(8, 0, 8),
															   new Point3D(10, 0, 8),
															   new Point3D(10, 0, 10),
															   new Point3D(0, 0, 10),
															   new Point3D(0, 0, 5),
															   new Point3D(0, 0, 0),
															   new Point3D(10, 0, 0) };
				if (!Test_Reverse(difficult5vertices)) { result = false; }


				return result;
			}

			private static bool Test_Reverse(Point3D[] vertices)
			{
				Polygon3DImmutable polygon = Polygon3DImmutable.Create(vertices);
				if (polygon == null)
				{ return false; }

				Polygon3DImmutable reverse = polygon.Reverse();
				if (polygon == null)
				{ return false; }

				// Reversal keeps the same vertex loop, so coincidence must hold both ways.
				if (!reverse.IsCoincident(polygon) || !polygon.IsCoincident(reverse) || !reverse.IsCoincident(reverse))
				{ return false; }

				// A reversed polygon has the opposite normal, so IsEqual must fail between the two
				// while each still equals itself.
				if (reverse.IsEqual(polygon) || polygon.IsEqual(reverse) || !(reverse.IsEqual(reverse)))
				{ return false; }

				// The two unit normals must cancel exactly for the zero-vector check to pass.
				if (!(reverse.Normal + polygon.Normal).IsZeroVector())
				{ return false; }

				return true;
			}

			private static bool Test_Convexity(Point3D[] poly, bool expectedIsConvex)
			{
				Polygon3DImmutable polygon = Polygon3DImmutable.Create(poly);
				if (polygon == null)
				{ return false; }

				// A valid polygon must be exactly one of convex or concave; both or neither means
				// the classifications disagree.
				if (!polygon.IsConcave && !polygon.IsConvex)
				{ return false; }
				if (polygon.IsConcave && polygon.IsConvex)
				{ return false; }
				if (expectedIsConvex && !polygon.IsConvex)
				{ return false; }
				if (!expectedIsConvex && !polygon.IsConcave)
				{ return false; }

				return true;
			}

			private static bool Test_Collinearity(Point3D[] poly, bool expectedHasCollinear)
			{
				Polygon3DImmutable polygon = Polygon3DImmutable.Create(poly);
				if (polygon == null)
				{ return false; }

				if (polygon.ContainsCollinearVertices != expectedHasCollinear)
				{ return false; }

				// Collinearity test
				int verticesBefore = polygon.NumberOfVertices;
				Polygon3DImmutable noCollinearPoly = polygon.RemoveCollinearVertices();
				int verticesAfter = noCollinearPoly.NumberOfVertices;
				int numberRemoved = verticesBefore - verticesAfter;

				// Confirm collinear vertices were removed when there are some
				if (numberRemoved == 0 && polygon.ContainsCollinearVertices)
				{ return false; }

				// Confirm nothing was removed when there are no collinear vertices
				if (numberRemoved != 0 && !polygon.ContainsCollinearVertices)
				{ return false; }


				return true;
			}
		}
		#endregion
	}
}
