/*
 * Builds a milling path from a list of line segments, written as one MLB begin record, one ML
 * record per segment end, and an MLE terminator. One constructor takes segments directly. The
 * other takes an opening hole, pulls it in by the sheet zone's hold-backs, and uses the sides of
 * the resulting polygon. Both shift X by the optional spacing, and ShiftY later moves every
 * segment in Y.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.Sections.CutLines
{
    public class CDTMillingLine : CDTCutLine
    {
        private const double DEFAULT_INCLINATION_ANGLE = 1.0;
        private const int DEFAULT_TOOL_INDEX = 1;
        private CDTValue _startZ;
        private CDTValue _endZ;
        private List<LineSeg> _millingCutLines = new List<LineSeg>();
        private double _inclinationAngle;
        private int _toolIndex;
        /// <summary>
        /// When false, Write leaves out the final segment of the list.
        /// </summary>
        private bool _isCutBottomOfDoorways;

        public CDTMillingLine(List<LineSeg> cutLines, CDTValue startZ, CDTValue endZ, CDTValue spacingValue = null)
        {
            _startZ = startZ;
            _endZ = endZ;
            _inclinationAngle = DEFAULT_INCLINATION_ANGLE;
            _toolIndex = DEFAULT_TOOL_INDEX;
            _isCutBottomOfDoorways = true;
            // A null spacing means no X offset.
            var spacing = (spacingValue != null) ? (float)spacingValue.Value : 0;

            _millingCutLines.AddRange(cutLines.Select(l => CDTHelper.Translation(l, spacing, 0)));
        }

        public CDTMillingLine(IOutputOpeningHole openingHole, IOutputWallSheetZoneRecord sheetZoneRecord,
            CDTValue startZ, CDTValue endZ, bool isCutBottomOfDoorWays, CDTValue spacingValue)
        {
            _startZ = startZ;
            _endZ = endZ;
            _inclinationAngle = DEFAULT_INCLINATION_ANGLE;
            _toolIndex = DEFAULT_TOOL_INDEX;
            _isCutBottomOfDoorways = isCutBottomOfDoorWays;
            var spacing = (spacingValue != null) ? (float)spacingValue.Value : 0;

            // The hole is pulled in by its hold-backs and made clockwise before the spacing moves
            // it in X, so the sides follow the clockwise order.
            var poly = AdjustOpeningHole(openingHole, sheetZoneRecord).Translation(spacing, 0);

            _millingCutLines.AddRange(poly.Sides);
        }

        public override void Write(CDTWriter writer)
        {
            // At least one segment is required, because the list indexer throws on an empty list.
            WriteMLB(writer, _millingCutLines[0].StartPoint);
            var lineCount = _millingCutLines.Count;
            if (!_isCutBottomOfDoorways)            //doorways do not have a cut line at the bottom, so skip it
            {
                // For a four-sided hole with the flag false, only three ML records are written,
                // and the last side in the list is not cut.
                lineCount--;
            }
            for (int i = 0; i < lineCount; i++)
            {
                WriteML(writer, _millingCutLines[i].EndPoint);
            }
            writer.WriteLine("MLE;");
        }

        public override void ShiftY(double shiftValue, CDTScheme scheme)
        {
            // The scheme is not used. Each segment is replaced by a copy moved by shiftValue in Y,
            // and X is unchanged.
            _millingCutLines = _millingCutLines.Select(l => CDTHelper.Translation(l, 0, (float)shiftValue)).ToList();
        }

        private void WriteMLB(CDTWriter writer, FPoint point)
        {
            var fromBottomFace = (_startZ.Value < 0 || _endZ.Value < 0); // Swap start and end Z when Z values are negative.

            writer.Write("MLB:");
            writer.Write(point.X, "{0,8}:");
            writer.Write(point.Y, "{0,8}:");
            // The begin record holds two Z values at the same X and Y. With startZ 0 and endZ
            // -0.75, fromBottomFace is true, so -0.75 is written first and 0 second.
            writer.WriteWithoutConvert(fromBottomFace ? _endZ.ConvertedValue : _startZ.ConvertedValue, "{0,8}:");
            writer.Write(point.X, "{0,8}:");
            writer.Write(point.Y, "{0,8}:");
            // This Z is already converted, like the start Z above.
            writer.WriteWithoutConvert(fromBottomFace ? _startZ.ConvertedValue : _endZ.ConvertedValue, "{0,8}:");
            writer.Write(_inclinationAngle, "{0,8}:");
            writer.Write($"{_toolIndex,8};");
            writer.WriteLine("");
        }

        private void WriteML(CDTWriter writer, FPoint point)
        {
            writer.Write("ML:");
            writer.Write(point.X, "{0,8}:");
            writer.Write(point.Y, "{0,8}:");
            // Every ML record uses endZ, whether or not the begin record swapped its Z values.
            writer.WriteWithoutConvert(_endZ.ConvertedValue, "{0,8};");
            writer.WriteLine("");
        }
    }
}
