using Daldaren.Geometry;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Daldaren.Shared.GeometryLibrary
{
    /// <summary>
    /// A static class used to clip geometry against each other.
    /// </summary>
    public static class ClippingUtility
    {
        /// <summary>
        /// Clips one polygon away from another.
        /// </summary>
        /// <remarks>
        /// Geometry is always assummed to work in +ve y as UP.
        /// Please ensure to convert coordinate space if using this for screen coordinates.
        /// </remarks>
        /// <param name="objectPoly">
        /// The subject polygon to clip against.
        /// </param>
        /// <param name="subtractionPoly">
        /// The polygon to which be clipped from objectPoly.
        /// </param>
        /// <returns>
        /// A list of polygons retaining the object polygon's remaining vertices and winding order.
        /// </returns>
        public static List<List<PointF>> SubtractPolygons(List<PointF> objectPoly, List<PointF> subtractionPoly)
        {
            PolygonN subject = new PolygonN(ToFPointArray(objectPoly));
            PolygonN subtraction = new PolygonN(ToFPointArray(subtractionPoly));

            // The subtraction can leave zero, one or several polygons.
            var newPolys = subject - subtraction;

            return newPolys.Cast<PolygonN>().Select(poly => ToPointFList(poly.Points)).ToList();
        }

        /// <summary>
        /// Splits the poly in two using the line defined by the two vertex intersection points.
        /// </summary>
        /// <remarks>
        /// Geometry is always assummed to work in +ve y as UP.
        /// Please ensure to convert coordinate space if using this for screen coordinates.
        /// </remarks>
        /// <param name="objectPoly">
        /// The poly to be split in two.
        /// </param>
        /// <param name="intersect1">
        /// The first intersection vertex.
        /// </param>
        /// <param name="intersect2">
        /// The second intersection vertex.
        /// </param>
        /// <returns>
        /// A list containing one or two sets of points.
        /// If 1 it failed to split the poly.
        /// If 2 it did split the polys - use is as normal.
        /// </returns>
        public static List<List<PointF>> SplitPolygon(List<PointF> objectPoly, PointF intersect1, PointF intersect2)
        {
            // The two points only define the line; it extends past them, and they need not lie on
            // the polygon outline.
            LineEq lineEquation = new LineEq((FPoint)intersect1, (FPoint)intersect2);
            return SplitPolygon(objectPoly, lineEquation);
        }

        /// <summary>
        /// Splits the poly in two using the given line equation.
        /// </summary>
        /// <remarks>
        /// The basic formula is ax + by + c = 0.
        /// Geometry is always assummed to work in +ve y as UP.
        /// Please ensure to convert coordinate space if using this for screen coordinates.
        /// </remarks>
        /// <param name="objectPoly">
        /// The poly to be split in two.
        /// </param>
        /// <param name="lineA">
        /// The term denoting Ax.
        /// </param>
        /// <param name="lineB">
        /// The term denoting By.
        /// </param>
        /// <param name="lineC">
        /// The term denoting C.
        /// </param>
        /// <returns>
        /// A list containing one or two sets of points.
        /// If 1 it failed to split the poly.
        /// If 2 it did split the polys - use is as normal.
        /// </returns>
        public static List<List<PointF>> SplitPolygon(List<PointF> objectPoly, float lineA, float lineB, float lineC)
        {
            LineEq lineEquation = new LineEq(lineA, lineB, lineC);
            return SplitPolygon(objectPoly, lineEquation);
        }

        private static List<List<PointF>> SplitPolygon(List<PointF> objectPoly, LineEq splitLine)
        {
            // Both the split and the conversions below work in a +y up space; screen coordinates
            // should be flipped first.
            var subject = new PolygonN(ToFPointArray(objectPoly));

            var newPolys = subject.Split(splitLine);

            // One returned polygon means the line did not split the shape.
            return newPolys.Select(poly => ToPointFList(poly.Points)).ToList();
        }

        /// <summary>
        /// Clips out the intersection between these two polys.
        /// </summary>
        /// <remarks>
        /// Geometry is always assummed to work in +ve y as UP.
        /// Please ensure to convert coordinate space if using this for screen coordinates.
        /// </remarks>
        /// <param name="subjectPoly">
        /// The primary poly to be clipped.
        /// </param>
        /// <param name="objectPoly">
        /// The poly coordinates used to clip the subjectPoly.
        /// These are only used to clip the subject.
        /// </param>
        /// <returns>
        /// Returns a list containing a list of points to define the polygons remaining after clipping the subject poly.
        /// </returns>
        public static List<List<PointF>> ClipPolygon(List<PointF> subjectPoly, List<PointF> objectPoly)
        {
            PolygonN subject = new PolygonN(ToFPointArray(subjectPoly));
            PolygonN clip = new PolygonN(ToFPointArray(objectPoly));

            // Unlike SubtractPolygons, this keeps the area shared by both polygons.
            var newPolys = PolygonN.GenericClip(subject, clip);

            return newPolys.Cast<PolygonN>().Select(poly => ToPointFList(poly.Points)).ToList();
        }

        private static FPoint[] ToFPointArray(List<PointF> points)
        {
            // Converts point by point, keeping vertex order and so the winding order.
            return points.Select(p => new FPoint(p)).ToArray();
        }

        private static List<PointF> ToPointFList(FPoint[] points)
        {
            // Coordinates are copied back as X and Y, with no change of axis.
            return points.Select(p => new PointF(p.X, p.Y)).ToList();
        }
    }
}
