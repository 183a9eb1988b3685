using System;
using Clipper2Lib;

namespace LormeNix.Geometry.Utilities
{
	/// <summary>
	/// Clips polygons made of pc_ contours and splits a polygon with holes into strips. Contours
	/// are read with the even-odd rule; the Clipper2 package does the clipping and triangulation.
	/// </summary>
	internal class PolygonClipper
	{
		private const int DecimalPlaces = 4;

		public void pc_polygon_clip(operation op, pc_polygon subject, pc_polygon clip, ref pc_polygon result)
		{
			ClipType clipType = op == operation.DIFFERENCE ? ClipType.Difference
				: op == operation.INTERSECTION ? ClipType.Intersection
				: op == operation.XOR ? ClipType.Xor : ClipType.Union;
			result = ToPolygon(Clipper.BooleanOp(clipType, ToPaths(subject), ToPaths(clip), FillRule.EvenOdd, DecimalPlaces));
		}

		/// <summary>
		/// Appends a contour to the polygon; hole is 1 for a hole, 0 for an outline.
		/// </summary>
		public void pc_add_contour(ref pc_polygon polygon, ref pc_vertex_list contour, int hole)
		{
			int count = polygon.num_contours;
			Array.Resize(ref polygon.contour, count + 1);
			Array.Resize(ref polygon.hole, count + 1);
			polygon.contour[count] = contour;
			polygon.hole[count] = hole;
			polygon.num_contours = count + 1;
		}

		/// <summary>
		/// Splits the area of the polygon into strips: each strip is one triangle.
		/// </summary>
		public void pc_polygon_to_extpolyset(ref pc_polygon polygon, ref pc_extpolyset result)
		{
			PathsD area = Clipper.Union(ToPaths(polygon), FillRule.EvenOdd);
			PathsD triangles;
			if (Clipper.Triangulate(area, DecimalPlaces, out triangles) != TriangulateResult.success)
			{
				triangles = new PathsD();
			}
			pc_polygon strips = ToPolygon(triangles);
			result.num_extpolys = strips.num_contours;
			result.extpolys = strips.contour;
		}

		private static PathsD ToPaths(pc_polygon polygon)
		{
			PathsD paths = new PathsD();
			for (int i = 0; i < polygon.num_contours; i++)
			{
				PathD path = new PathD();
				for (int j = 0; j < polygon.contour[i].num_vertices; j++)
				{
					path.Add(new PointD(polygon.contour[i].vertex[j].x, polygon.contour[i].vertex[j].y));
				}
				paths.Add(path);
			}
			return paths;
		}

		private static pc_polygon ToPolygon(PathsD paths)
		{
			pc_polygon polygon = new pc_polygon();
			polygon.num_contours = paths.Count;
			polygon.setup_contours();
			polygon.hole = new int[paths.Count];
			for (int i = 0; i < paths.Count; i++)
			{
				polygon.hole[i] = Clipper.IsPositive(paths[i]) ? 0 : 1;
				polygon.contour[i].num_vertices = paths[i].Count;
				polygon.contour[i].setup_vertices();
				for (int j = 0; j < paths[i].Count; j++)
				{
					polygon.contour[i].vertex[j].x = (float)paths[i][j].x;
					polygon.contour[i].vertex[j].y = (float)paths[i][j].y;
				}
			}
			return polygon;
		}
	}
}
