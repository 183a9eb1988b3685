using System;
using System.Linq;
using Clipper2Lib;

namespace Daldaren.Geometry
{
    /// <summary>
    /// The clipping operations PolygonN asks of PolygonClipper.
    /// </summary>
    internal enum operation { DIFFERENCE, INTERSECTION, XOR, UNION }

    /// <summary>
    /// PolygonN's polygon clipper on pc_ contours, handed on to the Clipper2 package. Contours are
    /// read with the even-odd rule, so a hole contour takes its area away; coordinates are kept to
    /// four decimals.
    /// </summary>
    internal class PolygonClipper
    {
        private const int Precision = 4;

        public void pc_polygon_clip(operation op, pc_polygon subject, pc_polygon clip, ref pc_polygon result)
        {
            var clipType = (ClipType)Enum.Parse(typeof(ClipType), op.ToString(), true);
            result = Contours(Clipper.BooleanOp(clipType, Paths(subject), Paths(clip), FillRule.EvenOdd, Precision));
        }

        /// <summary>
        /// Appends the contour; hole is 1 for a hole and 0 for an outline.
        /// </summary>
        public void pc_add_contour(ref pc_polygon polygon, ref pc_vertex_list contour, int hole)
        {
            polygon.contour = polygon.contour.Take(polygon.num_contours).Append(contour).ToArray();
            polygon.hole = polygon.hole.Concat(new int[polygon.num_contours]).Take(polygon.num_contours).Append(hole).ToArray();
            polygon.num_contours++;
        }

        /// <summary>
        /// Splits the polygon's area into strips of three vertices (triangles).
        /// </summary>
        public void pc_polygon_to_extpolyset(ref pc_polygon polygon, ref pc_extpolyset result)
        {
            PathsD triangles;
            if (Clipper.Triangulate(Clipper.Union(Paths(polygon), FillRule.EvenOdd), Precision, out triangles) != TriangulateResult.success)
                triangles = new PathsD();
            pc_polygon strips = Contours(triangles);
            result.num_extpolys = strips.num_contours;
            result.extpolys = strips.contour;
        }

        private static PathsD Paths(pc_polygon polygon)
        {
            return new PathsD(Enumerable.Range(0, polygon.num_contours).Select(i => polygon.contour[i])
                .Select(contour => new PathD(contour.vertex.Take(contour.num_vertices).Select(v => new PointD(v.x, v.y)))));
        }

        private static pc_polygon Contours(PathsD paths)
        {
            var polygon = new pc_polygon { num_contours = paths.Count, hole = paths.Select(path => Clipper.IsPositive(path) ? 0 : 1).ToArray() };
            polygon.setup_contours();
            for (int i = 0; i < paths.Count; i++)
            {
                polygon.contour[i].num_vertices = paths[i].Count;
                polygon.contour[i].vertex = paths[i].Select(point => new pc_vertex { x = (float)point.x, y = (float)point.y }).ToArray();
            }
            return polygon;
        }
    }
}
