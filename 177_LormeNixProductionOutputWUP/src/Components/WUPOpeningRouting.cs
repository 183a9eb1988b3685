/*
 * Builds routings for opening holes by clipping an opening polygon against other polygons, and
 * writes each result either as a polygon outline or as an outline with an arc on top. Two factory
 * methods produce the routings: one clips against perimeter routings, and the other clips against
 * decking polygons, falling back to edges that only touch when nothing overlaps. Each routing
 * keeps a counterclockwise copy of its polygon, an optional blocking-area routing for doorways,
 * and an arch drop distance. Write takes the arc path only when that distance is non-zero, and it
 * writes the blocking area afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LormeNix.Production.Output.WUP;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.WUP.Components
{
    public class WUPOpeningRouting : WUPRouting
    {
        #region Private member data

        private PolygonN _routingPolygon;
        private WUPBlockingAreaRouting _blockingAreaRouting;
        private float _archDropDistance;

        #endregion Private member data

        #region Constructor

        /// <summary>
        /// ArchDropDistance is kept only when Shape is 1; any other shape leaves it at 0, which
        /// sends Write down the outline path. A doorway also gets a blocking-area routing built
        /// from the same ordered polygon.
        /// </summary>
        public WUPOpeningRouting(IOutputOpeningHole openingHole, PolygonN openingRoutingPolygon, double sheathingDepth, string trimmingType)
            :base(trimmingType, sheathingDepth)
        {
            PolygonN orderedPolygon = WUPGeometryHelper.OrderPolygonCounterClockwise(openingRoutingPolygon);
            _routingPolygon = orderedPolygon;

            if (WUPCommonHelper.IsDoorWay(openingHole))
            {
                _blockingAreaRouting = new WUPBlockingAreaRouting(orderedPolygon, sheathingDepth);
            }

            if (openingHole.Shape == 1)
            {
                _archDropDistance = openingHole.ArchDropDistance;
            }
        }

        public static List<WUPRouting> CreateOpeningRouting(IOutputOpeningHole openingHole, PolygonN openingRoutingPolygon, List<WUPPerimeterRouting> perimeterRoutingList, double sheathingDepth, WUPScheme scheme, double spacing)
        {
            List<WUPRouting> openingRoutings = new List<WUPRouting>();

            foreach (WUPPerimeterRouting perimeterRouting in perimeterRoutingList)
            {
                // The opening is shifted along X by spacing before clipping, and a clip can yield
                // several pieces, each of which is checked and turned into its own routing.
                foreach (PolygonN basePerimeterRoutingPolygon in PolygonN.GenericClip(openingRoutingPolygon.Translation((float)spacing, 0), perimeterRouting.BasePerimeterRoutingPolygon))
                {
                    // The copy without duplicate points is used for the point count, and the
                    // routing receives that copy.
                    PolygonN orderedPolygon = basePerimeterRoutingPolygon.RemovedDuplicatePoints(Tolerance.Distance);
                    // Pieces left with fewer than three points after duplicate removal enclose no
                    // area and are dropped.
                    if (orderedPolygon.NumPoints >= 3)
                    {
                        openingRoutings.Add(new WUPOpeningRouting(openingHole, orderedPolygon, sheathingDepth, scheme.SelectedOpeningTrimming));
                    }
                }
            }

            return openingRoutings;
        }

        /// <summary>
        /// This method runs lazily through yield return, so no clipping happens until the caller
        /// enumerates the result, and the clipping is repeated on each enumeration.
        /// </summary>
        public static IEnumerable<WUPOpeningRouting> CreateOpeningRouting(IOutputOpeningHole opening, List<PolygonN> deckingPolygons, double sheathingDepth, string trimmingType)
        {
            PolygonN openingPolygon = WUPGeometryHelper.GetOpeningHolePolygon(opening);

            List<PolygonN> finalPolygons = new List<PolygonN>();
            foreach (var deckingPolygon in deckingPolygons)
            {
                var overLapPolygon = PolygonN.GenericClip(deckingPolygon, openingPolygon)
                                        .Cast<PolygonN>();
                finalPolygons.AddRange(overLapPolygon);
            }

            // When nothing overlaps, the edges shared with the decking are joined into a polygon
            // instead; if there are no shared edges either, the result is empty.
            if (finalPolygons.Count == 0)
            {
                PolygonN touchedPolygon = GetTouchedPolygon(openingPolygon, deckingPolygons);
                if (touchedPolygon != null)
                {
                    finalPolygons.Add(touchedPolygon);
                }
            }

            List<PolygonN> mergedPolygons = WUPGeometryHelper.MergePolygons(finalPolygons);
            foreach (var mergedPolygon in mergedPolygons)
            {
                // Pieces from different decking polygons are merged first, then oriented and
                // cleaned up, and only results with at least three points become routings.
                mergedPolygon.MakeClockwiseOrAntiClockwise(true);
                PolygonN cleanedPolygon = mergedPolygon.CleanUp(Tolerance.Distance);
                if (cleanedPolygon.NumPoints >= 3)
                {
                    yield return new WUPOpeningRouting(opening, cleanedPolygon, sheathingDepth, trimmingType);
                }
            }
        }

        /// <summary>
        /// Collects the segments where the opening's edges coincide with each decking polygon's
        /// edges and joins them into one polygon; returns null when no segment coincides.
        /// </summary>
        private static PolygonN GetTouchedPolygon(PolygonN openingPolygon, IEnumerable<PolygonN> deckingPolygons)
        {
            LineSegArray overlapLines = new LineSegArray();

            //Get split lines coincide opening polygon
            foreach (var deckingPolygon in deckingPolygons)
            {
                overlapLines.Add(WUPGeometryHelper.GetOverlapLineSegs(openingPolygon, deckingPolygon));
            }

            if (overlapLines.Count == 0)
            {
                return null;
            }

            PolygonN touchedPolygon = PolygonN.LineSegArrayToPolygonN(overlapLines);
            return touchedPolygon;
        }
        #endregion Constructor

        #region Public methods

        public override void Write(StreamWriter writer, WUPScheme scheme)
        {
            if (NumericComparisonHelper.IsZero(_archDropDistance, (double)Tolerance.Distance))
            {
                WriteRectangularPolygon(writer, _routingPolygon, Type, scheme.IsIncludeDecimals);
            }
            else
            {
                // The arc path reads points 0 to 3 by position, so the polygon needs at least four
                // points. It writes points 0, 1 and 2, then an arc from 2 to 3, then points 3 and
                // 0 again to close the outline.
                writer.WriteLine(Type + ";");
                WritePP(writer, _routingPolygon.Points.ElementAt(0), scheme.IsIncludeDecimals);
                WritePP(writer, _routingPolygon.Points.ElementAt(1), scheme.IsIncludeDecimals);
                WritePP(writer, _routingPolygon.Points.ElementAt(2), scheme.IsIncludeDecimals);
                // The arc peak sits above the polygon's horizontal centre at Top plus the drop:
                // centre X 500, top 2000 and drop 150 give (500, 2150).
                FPoint archTopPoint = new FPoint(_routingPolygon.Centre().X, _routingPolygon.Top() + _archDropDistance);
                WriteKB(writer, _routingPolygon.Points.ElementAt(2), _routingPolygon.Points.ElementAt(3), archTopPoint, scheme.IsIncludeDecimals);
                WritePP(writer, _routingPolygon.Points.ElementAt(3), scheme.IsIncludeDecimals);
                WritePP(writer, _routingPolygon.Points.ElementAt(0), scheme.IsIncludeDecimals);
            }

            // The blocking area is written after the opening's own outline, and the writer is
            // flushed once both have been written.
            if (_blockingAreaRouting != null)
            {
                _blockingAreaRouting.Write(writer, scheme);
            }

            writer.Flush();
        }

        /// <summary>
        /// The arc is defined by the circle through start, end and peak, but only the end point and
        /// radius are written; the start is the PP point written just before the arc.
        /// </summary>
        private void WriteKB(StreamWriter writer, FPoint startPoint, FPoint endPoint, FPoint archTopPoint, bool isIncludeDecimals)
        {
            CircleEq circle = CircleEq.FromThreePoints(startPoint, endPoint, archTopPoint);
            writer.Write("KB ");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(endPoint.X, isIncludeDecimals, 16) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(endPoint.Y, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(circle.Radius, isIncludeDecimals, 9) + ",");

            // Angles up to π, within the angle tolerance, write Acc, and larger ones write ACC;
            // each is padded on the left to nine characters.
            if (NumericComparisonHelper.IsLessThanOrEqual((double)GetArchAngle(startPoint, endPoint, circle), Math.PI, (double)Tolerance.Angle))
            {
                writer.Write("Acc,".PadLeft(9));
            }
            else
            {
                writer.Write("ACC,".PadLeft(9));
            }

            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(SheathingDepth, isIncludeDecimals, 9) + ",");
            writer.Write("      121,        0,        0;");
            writer.WriteLine();
        }

        /// <summary>
        /// Measures the angle between the segment from the start point to the circle's centre and
        /// the segment from the centre to the end point; WriteKB compares this angle with π.
        /// </summary>
        private float GetArchAngle(FPoint startPoint, FPoint endPoint, CircleEq circle)
        {
            FPoint centerPoint = new FPoint(circle.XCenter, circle.YCenter);
            LineSeg sp1 = new LineSeg(startPoint, centerPoint);
            LineSeg sp2 = new LineSeg(centerPoint, endPoint);

            return sp1.AngleBetweenSegments(sp2);
        }

        #endregion Public methods
    }
}
