using System;
using System.Globalization;
using Daldaren.Geometry;

// How the material takeoff writes a member's end cut (part 004's outlooker gives its bevel or miter
// columns through it), which no part holds: written from that caller.
namespace Daldaren.ServiceInterfaces
{
    public static class ReportInMaterialTakeoffUtilities
    {
        /// <summary>
        /// The cut at one end of a member, in degrees off square to one decimal: the edge of the
        /// member's outline that closes that end (its start where leftSide, else its end), measured
        /// against the square to the reference segment. Negative where the cut leans back from the
        /// side the given point lies on; empty for a square cut, or an outline with no end edge.
        /// </summary>
        public static string GetReportingCutString(PolygonN memberPolygon, LineSeg referenceSegment, bool leftSide, FPoint sidePoint)
        {
            FPoint[] points = memberPolygon.Points;
            FPoint origin = referenceSegment.StartPoint;
            float dx = referenceSegment.EndPoint.X - origin.X;
            float dy = referenceSegment.EndPoint.Y - origin.Y;
            float length = (float)Math.Sqrt(dx * dx + dy * dy);
            if (points.Length < 3 || length == 0)
                return string.Empty;
            dx /= length;
            dy /= length;
            // How far out of the end a point lies, along the member.
            Func<FPoint, float> outward = point => (leftSide ? -1 : 1) * ((point.X - origin.X) * dx + (point.Y - origin.Y) * dy);
            FPoint cutStart = null, cutEnd = null;
            float best = float.MinValue;
            for (int i = 0; i < points.Length; i++)
            {
                FPoint a = points[i], b = points[(i + 1) % points.Length];
                float ex = b.X - a.X, ey = b.Y - a.Y;
                float edgeLength = (float)Math.Sqrt(ex * ex + ey * ey);
                // An edge along the member is a side, not an end.
                if (edgeLength == 0 || Math.Abs(ex * dy - ey * dx) / edgeLength < 0.1f)
                    continue;
                float middle = 0.5f * (outward(a) + outward(b));
                if (middle > best)
                {
                    best = middle;
                    cutStart = a;
                    cutEnd = b;
                }
            }
            if (cutStart == null)
                return string.Empty;
            float cx = cutEnd.X - cutStart.X, cy = cutEnd.Y - cutStart.Y;
            double degrees = Math.Asin(Math.Min(1.0, Math.Abs(cx * dx + cy * dy) / Math.Sqrt(cx * cx + cy * cy))) * 180.0 / Math.PI;
            if (degrees < 0.05)
                return string.Empty;
            FPoint nearSide = cutStart.Distance(sidePoint) <= cutEnd.Distance(sidePoint) ? cutStart : cutEnd;
            FPoint farSide = nearSide == cutStart ? cutEnd : cutStart;
            if (outward(nearSide) < outward(farSide))
                degrees = -degrees;
            return degrees.ToString("0.0", CultureInfo.InvariantCulture);
        }
    }
}
