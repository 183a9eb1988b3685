/*
 * Provides the base for cut-line entries, where each subclass writes its own records and supports
 * a vertical shift. Its static helpers turn an opening hole into a clockwise float polygon. They
 * also pull the polygon's vertices on each bounding-box edge inward by that edge's hold-back
 * distance. Finally, they map groups of segments to concrete cut lines according to the scheme's
 * perimeter trimming type.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.CDT.Enums;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.Sections.CutLines
{
    /// <summary>
    /// A Base Class that generate the top level definition of a cut line entries for the CET
    /// </summary>
    public abstract class CDTCutLine
    {
        public abstract void Write(CDTWriter writer);

        /// <summary>
        /// Implementations move their geometry by shiftValue in Y. The scheme is passed along for
        /// subclasses that need it.
        /// </summary>
        public abstract void ShiftY(double shiftValue, CDTScheme scheme);

        public static PolygonN GetIOutputOpeningHolePolygon(IOutputOpeningHole openingHole)
        {
            // Coordinates are narrowed to float, and the winding is made clockwise so that callers
            // walking the sides get a consistent direction.
            return CommonUtils.MakeClockwise(new PolygonN(openingHole.CoordinateList.Select(p => new FPoint((float)p.X, (float)p.Y)).ToArray()));
        }

        /// <summary>
        /// Only vertices lying on the bounding box, within tolerance, move inward. Other vertices
        /// keep their place. With left 0, right 100, LeftEdgeHoldBack 1 and RightEdgeHoldBack 2, X
        /// 0 becomes 1 and X 100 becomes 98.
        /// </summary>
        public static PolygonN AdjustOpeningHole(IOutputOpeningHole openingHole, IOutputWallSheetZoneRecord sheetZoneRecord)
        {
            var polygon = GetIOutputOpeningHolePolygon(openingHole);
            polygon.CalcBounds(out float left, out float right, out float bottom, out float top);

            var pts = new List<FPoint>();
            foreach (var point in polygon.Points)
            {
                var x = point.X;
                var y = point.Y;
                // Because of the else-if, a vertex matching both left and right, as in a hole
                // narrower than the tolerance, gets only the left hold-back. The same applies to
                // bottom and top.
                if (NumericComparisonHelper.IsEqual(x, left, Tolerance.Distance))
                {
                    x += sheetZoneRecord.LeftEdgeHoldBack;
                }
                else if (NumericComparisonHelper.IsEqual(x, right, Tolerance.Distance))
                {
                    x -= sheetZoneRecord.RightEdgeHoldBack;
                }

                if (NumericComparisonHelper.IsEqual(y, bottom, Tolerance.Distance))
                {
                    y += sheetZoneRecord.BottomEdgeHoldBack;
                }
                else if (NumericComparisonHelper.IsEqual(y, top, Tolerance.Distance))
                {
                    y -= sheetZoneRecord.TopEdgeHoldBack;
                }

                pts.Add(new FPoint(x, y));
            }
            // The winding is normalised again after the vertices are moved.
            return CommonUtils.MakeClockwise(new PolygonN(pts.ToArray()));
        }

        public static List<CDTCutLine> CreateCutLines(List<List<LineSeg>> cutLineGroups, CDTValue minZValue, CDTValue maxZValue, CDTScheme scheme, CDTValue spacingValue = null, int layerIndex = 0)
        {
            var newList = new List<CDTCutLine>();
            foreach (var cutLines in cutLineGroups)
            {
                // Milling makes one path per group, saw lines make one entry per segment, and
                // routing makes one rectangle per group. Any other trimming type adds nothing for
                // the group.
                if (scheme.PerimeterTrimming == CDTRoutType.MillingLines)
                {
                    newList.Add(new CDTMillingLine(cutLines, minZValue, maxZValue, spacingValue));
                }
                else if (scheme.PerimeterTrimming == CDTRoutType.SawLines)
                {
                    foreach (var cutLine in cutLines)
                    {
                        // The saw line receives maxZValue before minZValue, and it is the only
                        // type given the layer index and the scheme.
                        newList.Add(new CDTSawLine(cutLine, maxZValue, minZValue, spacingValue, layerIndex, scheme));
                    }
                }
                else if (scheme.PerimeterTrimming == CDTRoutType.RoutLines)
                {
                    newList.Add(new CDTRectangleRoutingLine(cutLines, true, minZValue, maxZValue, spacingValue));
                }
            }
            // An empty group list, or an unmatched trimming type, yields an empty list.
            return newList;
        }
    }
}
