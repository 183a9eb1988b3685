/*
 * Defines cut lines written as text records through a CDTWriter. CDTRoutingLine supplies the ROB,
 * RL and ROE records that open, step through and close a routing path, choosing the depth by
 * whether either Z bound is negative. CDTSawLine writes one SL record per straight saw cut.
 * GetSawLineSet turns the adjusted outline of an opening hole into saw lines, one per side, and
 * can leave out the bottom side of a doorway. Both types override ShiftY, so lines can be moved
 * along Y after they are built.
 */
using System.Collections.Generic;
using LormeNix.ProductionShared.Geometry;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.Production.Output.Sections.CutLines
{
    /// <summary>
    /// Base for routing paths: a subclass calls WriteROB once, WriteRL for each point and then
    /// WriteROE.
    /// </summary>
    public abstract class CDTRoutingLine : CDTCutLine
    {
        private const int DEFAULT_INDEX = 1;
        private PolygonN _routPolygon;
        private CDTValue _maxZ;

        private CDTValue _minZ;

        public CDTRoutingLine(CDTValue maxZ, CDTValue minZ)
        {
            _maxZ = maxZ;
            _minZ = minZ;
        }

        public PolygonN RoutPolygon
        {
            get { return _routPolygon; }
            set { _routPolygon = value; }
        }

        public CDTValue MaxZ
        {
            get { return _maxZ; }
        }

        public CDTValue MinZ
        {
            get { return _minZ; }
        }

        /// <summary>
        /// True when the raw Value of either Z bound is negative; this flips which bound WriteROB
        /// and WriteRL use.
        /// </summary>
        public bool InInsideLayer
        {
            get { return (MaxZ.Value < 0 || MinZ.Value < 0); }
        }

        /// <summary>
        /// Opens a routing path at the given point. Inside the layer the start depth is MinZ,
        /// otherwise MaxZ: MaxZ = -2 and MinZ = -10 start at -10, while MaxZ = 10 and MinZ = 2
        /// start at 10. Z is taken from ConvertedValue and written with WriteWithoutConvert, unlike
        /// X and Y, which go through Write.
        /// </summary>
        protected void WriteROB(CDTWriter writer, FPoint point)
        {
            double zValue = InInsideLayer ? MinZ.ConvertedValue : MaxZ.ConvertedValue;
            writer.Write("ROB:");
            writer.Write(point.X, "{0,8}:");
            writer.Write(point.Y, "{0,8}:");
            writer.WriteWithoutConvert(zValue, "{0,8}:");
            writer.Write(string.Format("{0,8};", DEFAULT_INDEX));//不要转换
            writer.WriteLine("");
        }

        /// <summary>
        /// Each routing step uses the opposite bound from WriteROB: MaxZ inside the layer, MinZ
        /// otherwise. The height field goes through Write, like X and Y.
        /// </summary>
        protected void WriteRL(CDTWriter writer, FPoint point, double height)
        {
            double zValue = InInsideLayer ? MaxZ.ConvertedValue : MinZ.ConvertedValue;
            writer.Write("RL:");
            writer.Write(point.X, "{0,8}:");
            writer.Write(point.Y, "{0,8}:");
            writer.WriteWithoutConvert(zValue, "{0,8}:");
            writer.Write(height, "{0,8};");
            writer.WriteLine("");
        }

        protected void WriteROE(CDTWriter writer)
        {
            writer.WriteLine("ROE;");
        }

        /// <summary>
        /// The translated polygon replaces the stored one, and a null polygon is skipped. Only the
        /// polygon moves; MaxZ and MinZ stay unchanged.
        /// </summary>
        public override void ShiftY(double shiftValue, CDTScheme scheme)
        {
            if (_routPolygon != null)
            {
                _routPolygon = _routPolygon.Translation(0, (float)shiftValue);
            }
        }
    }

    public class CDTSawLine : CDTCutLine
    {
        private const double DEFAULT_INCLINATION_ANGLE = 900;
        private const int DEFAULT_TOOL_INDEX = 1;

        private CDTValue _startXValue;
        private CDTValue _startYValue;
        private CDTValue _startZValue;

        private CDTValue _endXValue;
        private CDTValue _endYValue;
        private CDTValue _endZValue;

        private double _inclinationAngle;
        private int _toolIndex;

        /// <summary>
        /// A negative layer index swaps which Z value is written at the start and which at the end
        /// of the SL record.
        /// </summary>
        private int _layerIndex;

        /// <summary>
        /// Converts the segment endpoints to CDT values with the scheme and adds spacingValue to
        /// both X values only, so the cut moves along X while Y is unchanged.
        /// </summary>
        public CDTSawLine(LineSeg line, CDTValue startZValue, CDTValue endZValue, CDTValue spacingValue, int layerIndex, CDTScheme scheme)
        {
            CDTValue xStartValue = CDTHelper.CreateValue(line.StartPoint.X, scheme);
            this._startXValue = xStartValue + spacingValue;
            this._startYValue = CDTHelper.CreateValue(line.StartPoint.Y, scheme);
            this._startZValue = startZValue;

            CDTValue xEndvalue = CDTHelper.CreateValue(line.EndPoint.X, scheme);
            this._endXValue = xEndvalue + spacingValue;
            this._endYValue = CDTHelper.CreateValue(line.EndPoint.Y, scheme);
            this._endZValue = endZValue;

            this._inclinationAngle = DEFAULT_INCLINATION_ANGLE;
            this._toolIndex = DEFAULT_TOOL_INDEX;
            this._layerIndex = layerIndex;
        }

        public CDTSawLine(CDTValue startX, CDTValue startY, CDTValue startZ, CDTValue endX, CDTValue endY, CDTValue endZ, CDTValue spacingValue, int layerIndex)
        {
            this._startXValue = startX + spacingValue;
            this._startYValue = startY;
            this._startZValue = startZ;

            this._endXValue = endX + spacingValue;
            this._endYValue = endY;
            this._endZValue = endZ;

            this._inclinationAngle = DEFAULT_INCLINATION_ANGLE;
            this._toolIndex = DEFAULT_TOOL_INDEX;
            this._layerIndex = layerIndex;
        }

        /// <summary>
        /// Writes one SL record: start X, Y and Z, end X, Y and Z, then angle and tool, each
        /// right-aligned in eight characters. When layerIndex is below zero the Z values swap, so a
        /// line built with start Z 5 and end Z 1 writes 1 first and 5 last.
        /// </summary>
        public override void Write(CDTWriter writer)
        {
            bool isInLayer1 = _layerIndex < 0;
            writer.Write("SL:");
            writer.WriteWithoutConvert(this._startXValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(this._startYValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(isInLayer1 ? this._endZValue.ConvertedValue : this._startZValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(this._endXValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(this._endYValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(isInLayer1 ? this._startZValue.ConvertedValue : this._endZValue.ConvertedValue, "{0,8}:");
            writer.Write(string.Format("{0,8}:", this._inclinationAngle));
            writer.Write(string.Format("{0,8};", this._toolIndex));
            writer.WriteLine("");
        }

        /// <summary>
        /// Turns the raw shift into a CDTValue with the scheme, then adds it to both Y ends; X and
        /// Z stay as they are.
        /// </summary>
        public override void ShiftY(double shiftValue, CDTScheme scheme)
        {
            CDTValue shiftValueY = CDTHelper.CreateValue(shiftValue, scheme);
            this._startYValue += shiftValueY;
            this._endYValue += shiftValueY;
        }

        /// <summary>
        /// Each side of the adjusted hole outline becomes a saw line running from maxZValue at its
        /// start to minZValue at its end. A side is dropped only when all of these hold: both of
        /// its endpoints lie on the polygon's Bottom() Y within Tolerance.Distance, the hole is a
        /// doorway whose bottom is not cut, and BottomEdgeHoldBack is zero. The same condition
        /// turns off the closing segment in CDTRectangleRoutingLine.
        /// </summary>
        public static List<CDTSawLine> GetSawLineSet(IOutputOpeningHole openingHole, IOutputWallSheetZoneRecord sheetZoneRecord, 
                                                    CDTValue minZValue, CDTValue maxZValue, bool isDoorway, bool isCutBottomOfDoorWay,
                                                    CDTValue spacingValue, int layerIndex, CDTScheme scheme)
        {

            PolygonN checkPolygon = AdjustOpeningHole(openingHole, sheetZoneRecord);

            var maxY = checkPolygon.Bottom();
            List<CDTSawLine> lineList = new List<CDTSawLine>();
            foreach (var p in checkPolygon.Sides)
            {
                if (!(NumericComparisonHelper.IsEqual(p.StartPoint.Y, maxY, Tolerance.Distance) && NumericComparisonHelper.IsEqual(p.EndPoint.Y, maxY, Tolerance.Distance) &&
                    (isDoorway && !isCutBottomOfDoorWay && sheetZoneRecord.BottomEdgeHoldBack == 0)))
                {
                    lineList.Add(new CDTSawLine(p, maxZValue, minZValue, spacingValue, layerIndex, scheme));
                }
            }
            return lineList;
        }
    }
}
