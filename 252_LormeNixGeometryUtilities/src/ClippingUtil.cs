/*
 * Computes polygon differences, intersections and convex splits on Polygon2D values.
 * SubtractPolygons and ClipPolygon first reverse each input in place, if needed, through
 * MakeClockwise. They then either settle containment cases directly or copy the vertices into
 * single-contour pc_polygon structures and run PolygonClipper. When the subtracted polygon lies
 * wholly inside the other, the difference is instead built from a two-contour pc_polygon converted
 * into an extended polygon set, whose vertices ReorderPointsFromTriangulateStripToPolygon
 * rearranges into an outline. SplitConvexPolygon clips one polygon against both sides of a line
 * with ClipConvexPolygonToLine.
 */
using LormeNix.Geometry.Polygons;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Geometry.Utilities
{
	public static class ClippingUtil
	{
		/// <summary>
		/// Returns objectPoly minus subtractionPoly. Both inputs may be reversed in place to make
		/// them clockwise. If an exception is thrown, null is returned. Pieces with fewer than
		/// three points after duplicate removal are dropped.
		/// </summary>
		public static List<Polygon2D> SubtractPolygons(Polygon2D objectPoly, Polygon2D subtractionPoly)
		{
			List<Polygon2D> list = new List<Polygon2D>();
			Polygon2D polygon2D = objectPoly;
			Polygon2D polygon2D2 = subtractionPoly;
			try
			{
				// If objectPoly has fewer than three points or cannot be made clockwise, the list
				// stays empty. If only subtractionPoly fails, objectPoly itself is returned as the
				// single piece.
				if (MakeClockwise(polygon2D))
				{
					if (MakeClockwise(polygon2D2))
					{
						// flag stays true only when every vertex of subtractionPoly is inside
						// objectPoly and no vertex of objectPoly lies on subtractionPoly's
						// boundary; that case goes straight to DoExtPolygonOperation.
						bool flag = true;
						for (int i = 0; i < polygon2D2.Count; i++)
						{
							if (!Polygon2DUtils.IsPointInPolygonWithConcaveAngles(polygon2D2[i], polygon2D))
							{
								flag = false;
								break;
							}
						}
						if (flag)
						{
							for (int j = 0; j < polygon2D.Count; j++)
							{
								if (Polygon2DExtensions.IsPointOnBoundary(polygon2D2, polygon2D[j]))
								{
									flag = false;
									break;
								}
							}
						}
						if (flag)
						{
							list = DoExtPolygonOperation(operation.DIFFERENCE, polygon2D, polygon2D2);
						}
						else
						{
							list = DoPolygonOperation(operation.DIFFERENCE, polygon2D, polygon2D2);
							// A two-piece result that equals the two inputs, in either order and
							// from any start vertex, is redone through DoExtPolygonOperation, the
							// same path as the containment case above.
							if (list.Count == 2)
							{
								bool flag2 = false;
								if (Polygon2DUtils.AreEqualStartVertexIndependent(polygon2D, list[0]))
								{
									flag2 = Polygon2DUtils.AreEqualStartVertexIndependent(polygon2D2, list[1]);
								}
								else if (Polygon2DUtils.AreEqualStartVertexIndependent(polygon2D, list[1]))
								{
									flag2 = Polygon2DUtils.AreEqualStartVertexIndependent(polygon2D2, list[0]);
								}
								if (flag2)
								{
									list = DoExtPolygonOperation(operation.DIFFERENCE, polygon2D, polygon2D2);
								}
							}
						}
					}
					else
					{
						list.Add(polygon2D);
					}
				}
			}
			catch (Exception)
			{
				// Any exception in the tests or the clipper makes the method return null rather
				// than an empty list.
				list = null;
			}
			List<Polygon2D> result = null;
			if (list != null)
			{
				result = new List<Polygon2D>();
				foreach (Polygon2D item in list)
				{
					// Duplicate removal can shrink a piece below three points, so the size check
					// has to come after it.
					Polygon2DUtils.RemoveDuplicatePoints(item);
					if (item.Count > 2)
					{
						result.Add(item);
					}
				}
			}
			return result;
		}

		public static List<Polygon2D> SplitConvexPolygon(Polygon2D objectPoly, Point2D intersect1, Point2D intersect2)
		{
			Line splitLine = new Line(intersect1, intersect2);
			return SplitConvexPolygon(objectPoly, splitLine);
		}

		public static List<Polygon2D> SplitConvexPolygon(Polygon2D objectPoly, Line splitLine)
		{
			bool clippingPerformed;
			Polygon2D polygon2D = ClipConvexPolygonToLine(objectPoly, splitLine, out clippingPerformed);
			// Negating A, B and C flips which side Lines.Evaluate reports as positive, so this
			// second clip keeps the opposite half.
			Line line = new Line(0f - splitLine.A, 0f - splitLine.B, 0f - splitLine.C);
			Polygon2D polygon2D2 = ClipConvexPolygonToLine(objectPoly, line, out clippingPerformed);
			Polygon2DUtils.RemoveDuplicatePoints(polygon2D);
			Polygon2DUtils.RemoveDuplicatePoints(polygon2D2);
			List<Polygon2D> list = new List<Polygon2D>();
			// Halves left with fewer than three points after deduplication are dropped, so the
			// list may hold zero, one or two polygons.
			if (polygon2D.Count > 2)
			{
				list.Add(polygon2D);
			}
			if (polygon2D2.Count > 2)
			{
				list.Add(polygon2D2);
			}
			return list;
		}

		/// <summary>
		/// Keeps the part of the polygon on the positive side of line, walking vertices in order.
		/// Each vertex whose Lines.Evaluate value is positive is kept. Before it goes the crossing
		/// point of the edge from the previous vertex, when that previous value is nonzero and
		/// iIntersectLine2 returns 1 with tolerance 0.001. clippingPerformed becomes true once any
		/// crossing point is added.
		/// </summary>
		public static Polygon2D ClipConvexPolygonToLine(Polygon2D polygon, Line line, out bool clippingPerformed)
		{
			clippingPerformed = false;
			// With fewer than three vertices a new polygon with the same points is returned
			// unclipped and clippingPerformed stays false.
			if (polygon.Count < 3)
			{
				return new Polygon2D((IEnumerable<Point2D>)polygon);
			}
			List<Point2D> list = new List<Point2D>();
			float[] array = new float[polygon.Count];
			for (int i = 0; i < polygon.Count; i++)
			{
				array[i] = Lines.Evaluate(line, polygon[i]);
			}
			for (int j = 0; j < polygon.Count; j++)
			{
				float num = array[j];
				// A vertex exactly on the line is kept if the nearest nonzero value after it is
				// positive, or else if the nearest nonzero value before it is. Each scan covers
				// Count - 2 neighbours. For example, values [0, -1, -2, 5] keep vertex 0: the
				// forward scan meets -1, then the backward scan meets 5.
				if (num == 0f)
				{
					bool flag = false;
					for (int k = j + 1; k < j + polygon.Count - 1; k++)
					{
						float num2 = array[k % polygon.Count];
						if (num2 != 0f)
						{
							flag = num2 > 0f;
							break;
						}
					}
					if (!flag)
					{
						for (int l = j - 1; l > j - polygon.Count + 1; l--)
						{
							float num3 = array[(l + polygon.Count) % polygon.Count];
							if (num3 != 0f)
							{
								flag = num3 > 0f;
								break;
							}
						}
					}
					if (flag)
					{
						list.Add(polygon[j]);
					}
					continue;
				}
				// The index wraps with (j - 1 + Count) % Count so vertex 0 takes the last vertex
				// as its previous point.
				Point2D p = polygon[(j - 1 + polygon.Count) % polygon.Count];
				float num4 = array[(j - 1 + polygon.Count) % polygon.Count];
				Point2D p2 = polygon[j];
				LineSeg2D lines = new LineSeg2D(p, p2);
				// When the previous vertex lies exactly on the line it was handled as an on-line
				// vertex, so no crossing point is added for this edge.
				if (num4 != 0f && LineSeg2DUtils.iIntersectLine2(out var ip, lines, line, 0.001f) == 1)
				{
					list.Add(ip);
					clippingPerformed = true;
				}
				if (num > 0f)
				{
					list.Add(polygon[j]);
				}
			}
			return new Polygon2D(list);
		}

		/// <summary>
		/// Returns the overlap of the two polygons after making each clockwise in place. When one
		/// polygon completely encloses the other, the inner one is returned without running the
		/// clipper. An exception leaves the initial empty list, so failure gives an empty list, not
		/// null.
		/// </summary>
		public static List<Polygon2D> ClipPolygon(Polygon2D subjectPoly, Polygon2D objectPoly)
		{
			List<Polygon2D> list = new List<Polygon2D>();
			try
			{
				// Because of &&, objectPoly is not reoriented when subjectPoly fails.
				if (MakeClockwise(subjectPoly) && MakeClockwise(objectPoly))
				{
					if (Polygon2DExtensions.CompletelyEncloses(subjectPoly, objectPoly))
					{
						list.Add(objectPoly);
					}
					else if (Polygon2DExtensions.CompletelyEncloses(objectPoly, subjectPoly))
					{
						list.Add(subjectPoly);
					}
					else
					{
						list = DoPolygonOperation(operation.INTERSECTION, subjectPoly, objectPoly);
					}
				}
			}
			catch (Exception)
			{
			}
			return list;
		}

		/// <summary>
		/// Copies each polygon into a one-contour pc_polygon, runs the clipper, and returns every
		/// result contour as a separate Polygon2D; the result's hole array is not read.
		/// </summary>
		private static List<Polygon2D> DoPolygonOperation(operation op, Polygon2D p1, Polygon2D p2)
		{
			List<Polygon2D> list = new List<Polygon2D>();
			pc_polygon pc_polygon = new pc_polygon();
			// num_contours must be set before setup_contours, and num_vertices before
			// setup_vertices, because those methods size their arrays from the counts.
			pc_polygon.num_contours = 1;
			pc_polygon.setup_contours();
			for (int i = 0; i < pc_polygon.num_contours; i++)
			{
				pc_polygon.contour[i].num_vertices = p1.Count;
				pc_polygon.contour[i].setup_vertices();
				for (int j = 0; j < p1.Count; j++)
				{
					pc_polygon.contour[i].vertex[j].x = p1[j].X;
					pc_polygon.contour[i].vertex[j].y = p1[j].Y;
				}
			}
			pc_polygon pc_polygon2 = new pc_polygon();
			pc_polygon2.num_contours = 1;
			pc_polygon2.setup_contours();
			for (int k = 0; k < pc_polygon2.num_contours; k++)
			{
				pc_polygon2.contour[k].num_vertices = p2.Count;
				pc_polygon2.contour[k].setup_vertices();
				for (int l = 0; l < p2.Count; l++)
				{
					pc_polygon2.contour[k].vertex[l].x = p2[l].X;
					pc_polygon2.contour[k].vertex[l].y = p2[l].Y;
				}
			}
			pc_polygon pc_polygon3 = new pc_polygon();
			PolygonClipper polygonClipper = new PolygonClipper();
			polygonClipper.pc_polygon_clip(op, pc_polygon, pc_polygon2, ref pc_polygon3);
			for (int m = 0; m < pc_polygon3.num_contours; m++)
			{
				Polygon2D item = new Polygon2D(from v in pc_polygon3.contour[m].vertex
					select new Point2D(v.x, v.y));
				list.Add(item);
			}
			return list;
		}

		/// <summary>
		/// Reverses p in place when it is not clockwise. Returns false for fewer than three points,
		/// or when the reversed order still fails IsClockwiseEx, in which case p is left reversed.
		/// </summary>
		private static bool MakeClockwise(Polygon2D p)
		{
			if (p.Count < 3)
			{
				return false;
			}
			if (!p.IsClockwiseEx())
			{
				p.Reverse();
				if (!p.IsClockwiseEx())
				{
					return false;
				}
			}
			return true;
		}

		private static List<Polygon2D> DoExtPolygonOperation(operation op, Polygon2D p1, Polygon2D p2)
		{
			List<Polygon2D> list = new List<Polygon2D>();
			pc_polygon pc_polygon = new pc_polygon();
			pc_polygon.num_contours = 1;
			pc_polygon.setup_contours();
			for (int i = 0; i < pc_polygon.num_contours; i++)
			{
				pc_polygon.contour[i].num_vertices = p1.Count;
				pc_polygon.contour[i].setup_vertices();
				for (int j = 0; j < p1.Count; j++)
				{
					pc_polygon.contour[i].vertex[j].x = p1[j].X;
					pc_polygon.contour[i].vertex[j].y = p1[j].Y;
				}
			}
			pc_polygon pc_polygon2 = new pc_polygon();
			pc_polygon2.num_contours = 1;
			pc_polygon2.setup_contours();
			for (int k = 0; k < pc_polygon2.num_contours; k++)
			{
				pc_polygon2.contour[k].num_vertices = p2.Count;
				pc_polygon2.contour[k].setup_vertices();
				for (int l = 0; l < p2.Count; l++)
				{
					pc_polygon2.contour[k].vertex[l].x = p2[l].X;
					pc_polygon2.contour[k].vertex[l].y = p2[l].Y;
				}
			}
			PolygonClipper polygonClipper = new PolygonClipper();
			// Appends the second polygon's contour to the first pc_polygon, so the two-contour
			// polygon is what gets converted into the extended polygon set.
			polygonClipper.pc_add_contour(ref pc_polygon, ref pc_polygon2.contour[0], 1);
			pc_extpolyset pc_extpolyset = new pc_extpolyset();
			polygonClipper.pc_polygon_to_extpolyset(ref pc_polygon, ref pc_extpolyset);
			for (int m = 0; m < pc_extpolyset.num_extpolys; m++)
			{
				List<Point2D> list2 = new List<Point2D>();
				for (int n = 0; n < pc_extpolyset.extpolys[m].num_vertices; n++)
				{
					list2.Add(new Point2D((float)pc_extpolyset.extpolys[m].vertex[n].x, (float)pc_extpolyset.extpolys[m].vertex[n].y));
				}
				Polygon2D item;
				// The reordered outline is used only when it comes out clockwise; otherwise the
				// vertices are kept in the order the set produced them.
				if (ReorderPointsFromTriangulateStripToPolygon(list2, out var resultPolygon))
				{
					item = resultPolygon;
				}
				else
				{
					Point2D[] vertices = list2.ToArray();
					item = new Polygon2D(vertices);
				}
				list.Add(item);
			}
			return list;
		}

		/// <summary>
		/// Rebuilds an outline from a zig-zag point order by taking even indices forward and then
		/// odd indices backward. Six points p0..p5 become p0, p2, p4, p5, p3, p1, and five points
		/// become p0, p2, p4, p3, p1. Returns true only if the counts match and the result is
		/// clockwise.
		/// </summary>
		private static bool ReorderPointsFromTriangulateStripToPolygon(List<Point2D> resultPoints, out Polygon2D resultPolygon)
		{
			resultPolygon = new Polygon2D();
			for (int i = 0; i < resultPoints.Count; i += 2)
			{
				resultPolygon.Add(resultPoints[i]);
			}
			// num starts at the last odd index: Count - 1 when that is odd, else Count - 2.
			int num = resultPoints.Count - 1;
			if (num % 2 == 0)
			{
				num--;
			}
			for (int num2 = num; num2 > 0; num2 -= 2)
			{
				resultPolygon.Add(resultPoints[num2]);
			}
			if (resultPolygon.Count != resultPoints.Count || !resultPolygon.IsClockwiseEx())
			{
				return false;
			}
			return true;
		}
	}
}
