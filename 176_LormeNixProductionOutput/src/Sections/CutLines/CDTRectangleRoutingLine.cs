/*
 * Builds and writes rectangular routing paths around openings and obstructions. Depending on the
 * constructor, a path is either a chain of line segments or a polygon, and Write emits it as one
 * ROB record, a series of RL records and one ROE record through the base helpers. The static
 * factories build axis-aligned rectangles from a hole's bounds inset by the courtesy offset, from
 * the safety cut height, or from an obstruction's extent, and all of them go through
 * CreateRectangleRouting. Each constructor shifts its geometry along X by the raw spacing value,
 * and ShiftY later moves both segments and polygon along Y.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.Sections.Members;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.CommonUtilities;

namespace LormeNix.Production.Output.Sections.CutLines
{
    public class CDTRectangleRoutingLine : CDTRoutingLine
    {
        /// <summary>
        /// Only the segment constructor fills this list; when it is empty, ShiftY leaves it alone.
        /// </summary>
        List<LineSeg> _cutLines = new List<LineSeg>();
        /// <summary>
        /// When true, WriteByPolygon adds a final RL back to the first point, which closes the edge
        /// between the last corner and the first.
        /// </summary>
        private bool _isRoutBottom;
        private bool _isRoutByLine;

        /// <summary>
        /// Segment mode: each line is moved along X by the raw spacing Value cast to float, or by 0
        /// when spacingValue is null. The parameters come in min then max order, but the base
        /// constructor receives them as max then min.
        /// </summary>
        public CDTRectangleRoutingLine(List<LineSeg> cutLines, bool isCutBottom, CDTValue minZValue, CDTValue maxZValue, CDTValue spacingValue = null)
            :base(maxZValue, minZValue)
        {
            _isRoutByLine = true;
            float spacing = spacingValue != null ? (float)spacingValue.Value : 0;
            _cutLines.AddRange(cutLines.Select(l => { return CDTHelper.Translation(l, spacing, 0); }));
        }

        public CDTRectangleRoutingLine(PolygonN routPolygon, bool isCutBottom, CDTValue minZValue, CDTValue maxZValue, CDTValue spacingValue = null)
            : base(maxZValue, minZValue)
        {
            float spacing = spacingValue != null ? (float)spacingValue.Value : 0;
            RoutPolygon = routPolygon.Translation(spacing, 0);
            _isRoutBottom = isCutBottom;
        }

        /// <summary>
        /// Uses the hole outline after AdjustOpeningHole, shifted along X by the spacing. The
        /// closing segment is routed unless the hole is a doorway whose bottom is not cut and whose
        /// BottomEdgeHoldBack is zero.
        /// </summary>
        public CDTRectangleRoutingLine(IOutputOpeningHole openingHole, IOutputWallSheetZoneRecord sheetZoneRecord, bool isDoorway, bool isCutBottomOfDoorWays, CDTValue minZValue, CDTValue maxZValue, CDTValue spacingValue = null)
            : base(maxZValue, minZValue)
        {

            float spacing = spacingValue != null ? (float)spacingValue.Value : 0;

            RoutPolygon = AdjustOpeningHole(openingHole, sheetZoneRecord).Translation(spacing, 0);
            _isRoutBottom = true;
            if (isDoorway && !isCutBottomOfDoorWays && sheetZoneRecord.BottomEdgeHoldBack == 0)
            {
                _isRoutBottom = false;
            }
        }

        /// <summary>
        /// Takes the polygon as given, shifts it along X by the spacing and always routes the
        /// closing segment.
        /// </summary>
        public CDTRectangleRoutingLine(IOutputOpeningHole openingHole, PolygonN routPolygon, CDTValue minZValue, CDTValue maxZValue, CDTValue spacingValue = null)
            : base(maxZValue, minZValue)
        {

            float spacing = spacingValue != null ? (float)spacingValue.Value : 0;

            RoutPolygon = routPolygon.Translation(spacing, 0);
            _isRoutBottom = true;
        }

        public override void Write(CDTWriter writer)
        {
            if (_isRoutByLine)
            {
                WriteByLine(writer);
            }
            else
            {
                WriteByPolygon(writer);
            }
        }

        /// <summary>
        /// Needs at least one point, because ElementAt(0) throws otherwise. The first point serves
        /// for ROB and again as the first RL, so a four-corner rectangle writes one ROB, four RL
        /// lines, a fifth RL back to the start when _isRoutBottom is set, and then ROE.
        /// </summary>
        private void WriteByPolygon(CDTWriter writer)
        {
            WriteROB(writer, RoutPolygon.Points.ElementAt(0));

            foreach (var point in RoutPolygon.Points)
            {
                WriteRL(writer, point, 0);
            }
            if (_isRoutBottom)
            {
                WriteRL(writer, RoutPolygon.Points.ElementAt(0), 0);
            }
            WriteROE(writer);
        }

        /// <summary>
        /// Needs at least one segment. Each segment contributes its start point, and the end point
        /// of the last segment closes the chain: segments A→B and B→C write ROB A, RL A, RL B, RL
        /// C, ROE. No end point except the last one is written, so each segment is expected to
        /// start where the previous one ended.
        /// </summary>
        private void WriteByLine(CDTWriter writer)
        {
            FPoint startPoint = _cutLines[0].StartPoint;
            WriteROB(writer, startPoint);
            FPoint endPoint = _cutLines[0].EndPoint;
            foreach (LineSeg line in _cutLines)
            {
                WriteRL(writer, line.StartPoint, 0);
                endPoint = line.EndPoint;
            }
            WriteRL(writer, endPoint, 0);
            WriteROE(writer);
        }

        /// <summary>
        /// Cuts an L-shaped relief at each corner of the hole bounds after insetting them by
        /// CourtesyCutOffset on every side. At each corner a W×L piece runs along the side and an
        /// (L−W)×W piece runs along the edge from its inner face, so the two pieces meet without
        /// overlapping. For example, with W = 2, L = 10 and bounds 0..100 by 0..200, the left
        /// pieces at yMax cover x 0..2, y 190..200 and x 2..10, y 198..200.
        /// </summary>
        public static List<CDTRectangleRoutingLine> GetSlotRoutingLineSet(IOutputOpeningHole openingHole, IOutputWallSheetZoneRecord sheetZoneRecord,
                                                                               bool isDoorway, bool isCutBottomDoorway, CDTValue minZValue,
                                                                               CDTValue maxZValue, CDTValue spacingValue)
        {
            float xMin, yMin, xMax, yMax;
            PolygonN polygon = GetIOutputOpeningHolePolygon(openingHole);
            // CalcBounds fills xMin, xMax, yMin and yMax in that order, which differs from the
            // order the variables are declared in.
            polygon.CalcBounds(out xMin, out xMax, out yMin, out yMax);

            xMin += sheetZoneRecord.CourtesyCutOffset;
            yMin += sheetZoneRecord.CourtesyCutOffset;
            xMax -= sheetZoneRecord.CourtesyCutOffset;
            yMax -= sheetZoneRecord.CourtesyCutOffset;
            double courtsRotationWidthSize = sheetZoneRecord.CourtesyCutWidthSize;
            double courtsRotationLengthSize = sheetZoneRecord.CourtesyCutLengthSize;

            List<CDTRectangleRoutingLine> CDTRectangleRoutingLineLists = new List<CDTRectangleRoutingLine>();
            //Left Top
            CDTRectangleRoutingLineLists.Add(CreateRectangleRouting(xMin, yMin, courtsRotationWidthSize, courtsRotationLengthSize, minZValue, maxZValue, spacingValue));
            //Left Bottom
            CDTRectangleRoutingLineLists.Add(CreateRectangleRouting(xMin, yMax - courtsRotationLengthSize, courtsRotationWidthSize, courtsRotationLengthSize, minZValue, maxZValue, spacingValue));
            //Buttom Left
            CDTRectangleRoutingLineLists.Add(CreateRectangleRouting(xMin + courtsRotationWidthSize, yMax - courtsRotationWidthSize, courtsRotationLengthSize - courtsRotationWidthSize, courtsRotationWidthSize, minZValue, maxZValue, spacingValue));
            //Bottom Right
            CDTRectangleRoutingLineLists.Add(CreateRectangleRouting(xMax - courtsRotationLengthSize, yMax - courtsRotationWidthSize, courtsRotationLengthSize - courtsRotationWidthSize, courtsRotationWidthSize, minZValue, maxZValue, spacingValue));
            //Right Bottom
            CDTRectangleRoutingLineLists.Add(CreateRectangleRouting(xMax - courtsRotationWidthSize, yMax - courtsRotationLengthSize, courtsRotationWidthSize, courtsRotationLengthSize, minZValue, maxZValue, spacingValue));
            //Right Top
            CDTRectangleRoutingLineLists.Add(CreateRectangleRouting(xMax - courtsRotationWidthSize, yMin, courtsRotationWidthSize, courtsRotationLengthSize, minZValue, maxZValue, spacingValue));
            // The two pieces along the yMin edge are skipped only for a doorway whose bottom is
            // not cut, which leaves six rectangles instead of eight.
            if (!isDoorway || ((isDoorway) && (isCutBottomDoorway)))
            {
                //Top Right
                CDTRectangleRoutingLineLists.Add(CreateRectangleRouting(xMax - courtsRotationLengthSize, yMin, courtsRotationLengthSize - courtsRotationWidthSize, courtsRotationWidthSize, minZValue, maxZValue, spacingValue));
                //Top Left
                CDTRectangleRoutingLineLists.Add(CreateRectangleRouting(xMin + courtsRotationWidthSize, yMin, courtsRotationLengthSize - courtsRotationWidthSize, courtsRotationWidthSize, minZValue, maxZValue, spacingValue));
            }
            return CDTRectangleRoutingLineLists;
        }

        /// <summary>
        /// Uses the same inset bounds and treats SafetyCutBottomHeight as an absolute Y: one
        /// full-width rectangle runs from that Y to yMax, with height yMax − SafetyCutBottomHeight.
        /// </summary>
        public static List<CDTRectangleRoutingLine> GetSafetyRoutingLineSet(IOutputOpeningHole openingHole, IOutputWallSheetZoneRecord sheetZoneRecord,
                                                                            CDTValue minZValue, CDTValue maxZValue, CDTValue spacingValue)
        {
            float xMin, yMin, xMax, yMax;
            PolygonN polygon = GetIOutputOpeningHolePolygon(openingHole);
            polygon.CalcBounds(out xMin, out xMax, out yMin, out yMax);

            xMin += sheetZoneRecord.CourtesyCutOffset;
            xMax -= sheetZoneRecord.CourtesyCutOffset;
            yMax -= sheetZoneRecord.CourtesyCutOffset;
            yMin += sheetZoneRecord.CourtesyCutOffset;
            var safeCutBottomHeight = sheetZoneRecord.SafetyCutBottomHeight;
            var courtsRotationLengthSize = sheetZoneRecord.CourtesyCutLengthSize;
            var courtsRotationWidthSize = sheetZoneRecord.CourtesyCutWidthSize;

            List<CDTRectangleRoutingLine> RectangleRoutingLineLists = new List<CDTRectangleRoutingLine>();
            var tmpHeight = yMax - safeCutBottomHeight;
            // When the gap between yMin and the safety Y is larger than CourtesyCutLengthSize, the
            // two yMin corners get L-shaped reliefs as in GetSlotRoutingLineSet; otherwise each
            // corner gets a single strip that is L wide and W tall. For example, with yMin 0 and L
            // 10, a safety Y of 50 gives five rectangles and a safety Y of 8 gives three.
            if (safeCutBottomHeight - yMin > courtsRotationLengthSize)
            {
                //topleft
                RectangleRoutingLineLists.Add(CreateRectangleRouting(xMin, yMin, courtsRotationWidthSize, courtsRotationLengthSize, minZValue, maxZValue, spacingValue));
                //bottom
                RectangleRoutingLineLists.Add(CreateRectangleRouting(xMin, safeCutBottomHeight, xMax - xMin, tmpHeight, minZValue, maxZValue, spacingValue));
                //topright
                RectangleRoutingLineLists.Add(CreateRectangleRouting(xMax - courtsRotationWidthSize, yMin, courtsRotationWidthSize, courtsRotationLengthSize, minZValue, maxZValue, spacingValue));
                //righttop
                RectangleRoutingLineLists.Add(CreateRectangleRouting(xMax - courtsRotationLengthSize, yMin, courtsRotationLengthSize - courtsRotationWidthSize, courtsRotationWidthSize, minZValue, maxZValue, spacingValue));
                //lefttop
                RectangleRoutingLineLists.Add(CreateRectangleRouting(xMin + courtsRotationWidthSize, yMin, courtsRotationLengthSize - courtsRotationWidthSize, courtsRotationWidthSize, minZValue, maxZValue, spacingValue));
            }
            else
            {
                //topleft
                RectangleRoutingLineLists.Add(CreateRectangleRouting(xMin, yMin, courtsRotationLengthSize, courtsRotationWidthSize, minZValue, maxZValue, spacingValue));
                //bottom
                RectangleRoutingLineLists.Add(CreateRectangleRouting(xMin, safeCutBottomHeight, xMax - xMin, tmpHeight, minZValue, maxZValue, spacingValue));
                //topright
                RectangleRoutingLineLists.Add(CreateRectangleRouting(xMax - courtsRotationLengthSize, yMin, courtsRotationLengthSize, courtsRotationWidthSize, minZValue, maxZValue, spacingValue));
            }

            return RectangleRoutingLineLists;
        }

        /// <summary>
        /// Corners are added as (minX, minY), (minX, minY + height), (minX + width, minY + height)
        /// and (minX + width, minY), so the closing RL written when isRoutBottom is true runs along
        /// the minY edge. Width runs along X and height along Y.
        /// </summary>
        public static CDTRectangleRoutingLine CreateRectangleRouting(double minX, double minY, double width, double height, CDTValue minZValue, CDTValue maxZValue, CDTValue spacingValue = null, bool isRoutBottom = true)
        {
            PolygonN checkPolygon = new PolygonN();
            checkPolygon.AddPoint(new FPoint((float)minX, (float)minY));
            checkPolygon.AddPoint(new FPoint((float)(minX), (float)(minY + height)));
            checkPolygon.AddPoint(new FPoint((float)(minX + width), (float)(minY + height)));
            checkPolygon.AddPoint(new FPoint((float)(minX + width), (float)(minY)));
            return new CDTRectangleRoutingLine(checkPolygon, isRoutBottom, minZValue, maxZValue, spacingValue);
        }




        /// <summary>
        /// For each decking whose member bounding box meets the hole, collects the parts of the
        /// hole's sides that cross that box. It then builds one polygon from all start points
        /// followed by all end points, removes duplicate and collinear points within
        /// Tolerance.Distance, and orders the result clockwise.
        /// </summary>
        private PolygonN GetIntersectArea(IEnumerable<CDTDecking> deckingList, IOutputOpeningHole hole)
        {
            PolygonN holePolygon = new PolygonN(hole.CoordinateList.Select(p => new FPoint((float)p.X, (float)p.Y)).ToArray());
            List<LineSeg> intersectLines = new List<LineSeg>();
            foreach (var decking in deckingList)
            {
                var deckingPolygon = CommonUtils.GetMemberPolygon(decking.BaseMemberRecord, true).BoundingBox();

                if (deckingPolygon.Intersect(holePolygon))
                {
                    foreach (var linseg in holePolygon.Sides)
                    {
                        intersectLines.AddRange(deckingPolygon.GetIntersectLineSegments(linseg, Tolerance.Distance));
                    }
                }
            }
            List<FPoint> points = new List<FPoint>();
            points.AddRange(intersectLines.Select(s => s.StartPoint));
            points.AddRange(intersectLines.Select(s => s.EndPoint));
            return CommonUtils.MakeClockwise(new PolygonN(points.ToArray()).RemovedDuplicatePoints(Tolerance.Distance).RemoveCollinearPoints(Tolerance.Distance, true));
        }

        /// <summary>
        /// Routes the axis-aligned bounding box of the obstruction polygon, using panelMaxZValue as
        /// the lower depth bound and sheathingMaxZValue as the upper one.
        /// </summary>
        public static CDTRectangleRoutingLine GetObstructionRouting(IOutputAssemblyObstructionRecord obstructionRecord, CDTValue panelMaxZValue, CDTValue sheathingMaxZValue, CDTValue spacingValue = null)
        {
            var xMin = obstructionRecord.Polygon.Min(p => p.X);
            var yMin = obstructionRecord.Polygon.Min(p => p.Y);
            var xMax = obstructionRecord.Polygon.Max(p => p.X);
            var yMax = obstructionRecord.Polygon.Max(p => p.Y);
            return CreateRectangleRouting(xMin, yMin, xMax - xMin, yMax - yMin, panelMaxZValue, sheathingMaxZValue, spacingValue);
        }

        /// <summary>
        /// The segment list is rebuilt through ToList before Clear, because the lazy Select would
        /// otherwise read the already-cleared list. The base call then moves RoutPolygon, so both
        /// modes get shifted.
        /// </summary>
        public override void ShiftY(double shiftValue, CDTScheme scheme)
        {
            if (_cutLines.Count > 0)
            {
                List<LineSeg> shiftedLines = _cutLines.Select(l => { return CDTHelper.Translation(l, 0, (float)shiftValue); }).ToList();
                _cutLines.Clear();
                _cutLines.AddRange(shiftedLines);
            }
            base.ShiftY(shiftValue, scheme);
        }
    }
}
