/*
 * Builds and writes one ink annotation record for a floor. The constructor anchors the label 12
 * units right of the left-most decking and 12 units above the lowest of those left-most deckings,
 * and sets a second point 12 units higher on the same X and Z. Write converts the X and Y values
 * through the writer and stores them back into the properties, so afterwards they hold writer
 * units rather than the constructor's values. It then emits the version marker, the begin point,
 * the end point when the version is not V3, and the label.
 */
using LormeNix.Production.Output.CDT.Enums;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.Sections.Members;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.Sections
{
    public class CDTFloorLabel
    {
        private const string MARKER_V3 = "INK";
        private const string MARKER_V4 = "INKT";

        private double _xBegin;
        private double _yBegin;
        private CDTValue _zBegin;

        private double _xEnd;
        private double _yEnd;
        private CDTValue _zEnd;
        private string _label;

        public CDTFloorLabel() { }

        public CDTFloorLabel(List<CDTDecking> floorDeckings, string label)
        {
            var minX = floorDeckings.Min(d => d.MinX);
            // Only deckings whose MinX matches the overall minimum within tolerance are
            // considered, so this is the bottom of the left-most deckings, not of the whole floor.
            // For deckings with (MinX, MinY) of (0, 50), (0, 20) and (30, 5), minY is 20.
            var minY = floorDeckings.Where(d => NumericComparisonHelper.IsEqual(minX, d.MinX, Tolerance.Distance)).Min(d => d.MinY);
            // Ordering descending and taking the first yields the largest converted Z;
            // null if the list were empty.
            var maxZValue = floorDeckings.Select(d => d.MaxZValue).OrderByDescending(v => v.ConvertedValue).FirstOrDefault();

            // The default Annotation X,Y position is 12" from the left-most decking and 12" from the bottom-most decking at the left.
            _xBegin = minX + 12;
            // With minX 100 and minY 40, the begin point is (112, 52) and the end point set below
            // is (112, 64).
            _yBegin = minY + 12;
            _zBegin = maxZValue;
            _xEnd = _xBegin;
            // The end point keeps the begin X and Z, so the two points form a vertical segment 12
            // units long.
            _yEnd = _yBegin + 12;
            _zEnd = _zBegin;
            _label = label;
        }

        public double XBegin
        {
            get { return _xBegin; }
            set { _xBegin = value; }
        }

        public double YBegin
        {
            get { return _yBegin; }
            set { _yBegin = value; }
        }

        public CDTValue ZBegin
        {
            get { return _zBegin; }
            set { _zBegin = value; }
        }

        public double XEnd
        {
            get { return _xEnd; }
            set { _xEnd = value; }
        }

        public double YEnd
        {
            get { return _yEnd; }
            set { _yEnd = value; }
        }

        public CDTValue ZEnd
        {
            get { return _zEnd; }
            set { _zEnd = value; }
        }

        public string Label
        {
            get { return _label; }
            set { _label = value; }
        }
        public void Write(CDTWriter writer)
        {
            XBegin = writer.ConvertValue(XBegin);
            YBegin = writer.ConvertValue(YBegin);
            XEnd = writer.ConvertValue(XEnd);
            YEnd = writer.ConvertValue(YEnd);

            // V3 gets the shorter marker and, further down, only the begin point; every other
            // version gets the longer marker and both points.
            if (writer.Version == CDTVersion.V3)
            {
                writer.Write($"{MARKER_V3}:");
            }
            else
            {
                writer.Write($"{MARKER_V4}:");
            }

            writer.Write($"{XBegin,8}:");
            writer.Write($"{YBegin,8}:");
            // Z is a CDTValue that carries its own converted value, so it is written unchanged
            // instead of going through ConvertValue like X and Y.
            writer.WriteWithoutConvert(ZBegin.ConvertedValue, "{0,8}:");

            if (writer.Version != CDTVersion.V3)
            {
                writer.Write($"{XEnd,8}:");
                writer.Write($"{YEnd,8}:");
                writer.WriteWithoutConvert(ZEnd.ConvertedValue, "{0,8}:");
            }

            // The label is right-aligned in a 20-character field; longer labels are not cut, and
            // the semicolon ends the record.
            writer.Write($"{Label,20};");
            writer.WriteLine("");
        }
    }
}
