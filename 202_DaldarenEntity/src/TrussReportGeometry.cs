using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

// What part 186's truss and bearing reports read of a roof truss's elevation: where each bearing
// carries it, and the outline of a ripped tail (a top chord overhang ripped down to a depth to match).
// Written from those callers, the truss's elevation profile (TrussEntity.TrussProfile: X along the
// centre line from its start, Y the height) and its properties.
namespace Daldaren.Entity
{
    public static class TrussReportGeometry
    {
        /// <summary>
        /// The bearing's outline in the truss's elevation, as four corners: its near edge at its
        /// bottom, its near edge at its top, its far edge at its top, its far edge at its bottom
        /// (so points 0 and 2 give its two edges along the truss). The bearing's contact in 3D gives
        /// the edges and heights; without it, its contact in plan, from the truss's bottom down by the
        /// bearing's width. An edge past the truss's ends is held to them, and
        /// <paramref name="newPointIsPlaced"/> then turns true. Null when the bearing has no
        /// contact or lies beyond the truss.
        /// </summary>
        public static FPoint[] CalcElevationBearingPoints(this ITruss truss, IBearing bearing, ref bool newPointIsPlaced)
        {
            LineSeg centreLine = truss == null ? null : truss.tLineC;
            if (bearing == null || centreLine == null)
                return null;
            float length = centreLine.Length();
            if (length <= 0f)
                return null;
            float dirX = (centreLine.EndPoint.X - centreLine.StartPoint.X) / length;
            float dirY = (centreLine.EndPoint.Y - centreLine.StartPoint.Y) / length;

            List<FPoint> along = new List<FPoint>();
            List<Point3D> outline = bearing.PolyThing == null ? new List<Point3D>() : bearing.PolyThing.ToList();
            if (outline.Count > 0)
            {
                foreach (Point3D point in outline)
                    along.Add(new FPoint((point.X - centreLine.StartPoint.X) * dirX + (point.Y - centreLine.StartPoint.Y) * dirY, point.Z));
            }
            else
            {
                PolygonN contact = bearing.ContactPlanPolygon;
                if (contact == null || contact.NumPoints == 0)
                    return null;
                float bottom = truss.BottomHeight;
                float depth = BearingUtilities.CalculateBearingWidth(bearing);
                foreach (FPoint point in contact.Points)
                {
                    float x = (point.X - centreLine.StartPoint.X) * dirX + (point.Y - centreLine.StartPoint.Y) * dirY;
                    along.Add(new FPoint(x, bottom));
                    along.Add(new FPoint(x, bottom - depth));
                }
            }

            float near = along.Min(p => p.X);
            float far = along.Max(p => p.X);
            float low = along.Min(p => p.Y);
            float high = along.Max(p => p.Y);
            if (far < 0f || near > length)
                return null;
            if (near < 0f || far > length)
            {
                near = Math.Max(near, 0f);
                far = Math.Min(far, length);
                newPointIsPlaced = true;
            }
            return new[] { new FPoint(near, low), new FPoint(near, high), new FPoint(far, high), new FPoint(far, low) };
        }

        /// <summary>
        /// The left ripped tail's outline, closed (five points): the tail's tip on the top chord, the
        /// top chord over the left heel, the chord's bottom there (its full depth), the rip's end
        /// under the tip (the depth to match, no deeper than the chord), and the tip again. Empty
        /// where the top chord does not run past the heel.
        /// </summary>
        public static List<FPoint> LeftRippedTailPolygon(this ITruss truss)
        {
            TrussProfile profile = (truss as TrussEntity)?.TrussProfile;
            LineSeg overhang = profile == null ? null : profile.LeftOverhangSeg;
            return RippedTailPolygon(truss, overhang == null ? null : overhang.StartPoint, overhang == null ? null : overhang.EndPoint, truss.Properties == null ? 0f : truss.Properties.LeftDepthToMatch);
        }

        /// <summary>
        /// The right ripped tail's outline, as the left's (see <see cref="LeftRippedTailPolygon"/>).
        /// </summary>
        public static List<FPoint> RightRippedTailPolygon(this ITruss truss)
        {
            TrussProfile profile = (truss as TrussEntity)?.TrussProfile;
            LineSeg overhang = profile == null ? null : profile.RightOverhangSeg;
            return RippedTailPolygon(truss, overhang == null ? null : overhang.EndPoint, overhang == null ? null : overhang.StartPoint, truss.Properties == null ? 0f : truss.Properties.RightDepthToMatch);
        }

        /// <summary>
        /// The outline of a tail whose top chord runs from its tip to the top of its heel (the
        /// overhang of the truss's elevation profile); empty without an overhang.
        /// </summary>
        private static List<FPoint> RippedTailPolygon(ITruss truss, FPoint tipTop, FPoint heelTop, float depthToMatch)
        {
            List<FPoint> polygon = new List<FPoint>();
            if (tipTop == null || heelTop == null)
                return polygon;
            float slopeLength = (float)Math.Sqrt((heelTop.X - tipTop.X) * (heelTop.X - tipTop.X) + (heelTop.Y - tipTop.Y) * (heelTop.Y - tipTop.Y));
            float run = Math.Abs(heelTop.X - tipTop.X);
            float cosine = slopeLength > 0f && run > 0f ? run / slopeLength : 1f;
            float fullDepth = (truss.Properties == null ? 0f : truss.Properties.TopChordDepth) / cosine;
            float rippedDepth = Math.Min(Math.Max(depthToMatch, 0f), fullDepth);

            polygon.Add(new FPoint(tipTop.X, tipTop.Y));
            polygon.Add(new FPoint(heelTop.X, heelTop.Y));
            polygon.Add(new FPoint(heelTop.X, heelTop.Y - fullDepth));
            polygon.Add(new FPoint(tipTop.X, tipTop.Y - rippedDepth));
            polygon.Add(new FPoint(tipTop.X, tipTop.Y));
            return polygon;
        }
    }
}
