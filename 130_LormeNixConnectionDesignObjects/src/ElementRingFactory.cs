/*
 * Builds the four-cornered outline ring of a member from its RingCreationArgs. A bottom line and a
 * top line run through the offset, and two vertical lines cut them. The four intersection points
 * become the ring's points.
 */
using System;
using System.Collections.Generic;

using LormeNix.Foundation;
using LormeNix.Geometry;

namespace LormeNix.ConnectionDesign.Objects
{
    internal static class ElementRingFactory
    {
        #region Public Methods

        public static Ring CreateElementRing(RingCreationArgs memberDimensions)
        {
            // The bottom line uses BottomSlope and the top line uses TopSlope, so a wall with a
            // flattened bottom keeps its sloped top.
            Line bottomLine = BottomLine(memberDimensions.Offset, memberDimensions.BottomSlope);
            Line topLine = TopLine(memberDimensions.Offset, memberDimensions.TotalHeight, memberDimensions.TopSlope);
            

            // Only the top slope sets the horizontal span of the ring.
            return CreateRing(bottomLine, topLine, memberDimensions.TopSlope, memberDimensions.SlopedLength);
        }

        #endregion Public Methods

        #region Private Methods

        private static Ring CreateRing(Line bottomLine, Line topLine, float slopeInRadians, float slopedLength)
        {
            Ring result = new Ring();
            float xdist = 0.0f;
            // The right edge sits at the horizontal projection of the sloped length, cos(slope)
            // times length; e.g. length 10 at 60 degrees gives 5. The left edge stays at x = 0
            // whatever the offset's X.
            float ydist = (float)System.Math.Cos(slopeInRadians) * slopedLength + xdist;
            Point2D b, c, d;
            Point2D a = new Point2D();
            b = c = d = new Point2D();
            Line lineLeft = LormeNix.Geometry.Utilities.Lines.CalcLineVert(xdist);
            Line lineRight = LormeNix.Geometry.Utilities.Lines.CalcLineVert(ydist);
            // Corners are taken in order: bottom-left, bottom-right, top-right, top-left.
            var ptType = LormeNix.Geometry.Utilities.Point2DUtils.IntersectLines(out a, lineLeft, bottomLine);
            ptType = LormeNix.Geometry.Utilities.Point2DUtils.IntersectLines(out b, lineRight, bottomLine);
            ptType = LormeNix.Geometry.Utilities.Point2DUtils.IntersectLines(out c, lineRight, topLine);
            ptType = LormeNix.Geometry.Utilities.Point2DUtils.IntersectLines(out d, lineLeft, topLine);
            var points = new LormeNix.Geometry.Point2D[] { a, b, c, d };
            var ptsConverted = new List<LormeNix.Geometry.Point3D>(points.Length);           
            foreach (var pt in points)
            {
                // Points are lifted to 3D with z = 0 before they are added to the ring.
                ptsConverted.Add(new Point3D(pt.X, pt.Y, 0));
            }

            LormeNix.Geometry.Utilities.RingUtils.AddPoints(result, ptsConverted);
            return result;
        }

        private static Line TopLine(Point2D origin, float depth, float slopeInRadians)
        {
            // Uses the same origin and angle as BottomLine; only the depth passed as the last
            // argument differs.
            return LormeNix.Geometry.Utilities.Lines.CalcLinePointAngle(origin, slopeInRadians, depth);
        }

        private static Line BottomLine(Point2D origin, float slopeInRadians)
        {
            return LormeNix.Geometry.Utilities.Lines.CalcLinePointAngle(origin, slopeInRadians, 0.0f);
        }

        #endregion Private Methods

    }
}
