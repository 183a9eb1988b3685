/*
 * Writes a text marking as one INKT record whose text is clipped to a given X range. Write
 * converts every coordinate into writer units. It estimates the text's width at CHARACTER_WIDTH
 * units per character and compares that span with the actual start and end X. AdjustMarkingText
 * then drops characters from either end that would fall outside the range. The record places both
 * points at the actual X limits on the same Y and Z.
 */
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.ProductionShared.Geometry;
using System;

namespace LormeNix.Production.Output.Sections
{
    public class CDTTextMarking
    {
        private const string TEXT_MARKING_SYMBOL = "INKT";
        public const int CHARACTER_WIDTH = 25;
        private FPoint _startPoint;
        private CDTValue _maxZValue;
        private string _markingText;
        private float _actualStartX;
        private float _actualEndX;

        public CDTTextMarking(FPoint startPoint, CDTValue maxZValue, string markingText, float actualStartX, float actualEndX)
        {
            _startPoint = startPoint;
            _maxZValue = maxZValue;
            _markingText = markingText;
            _actualStartX = actualStartX;
            _actualEndX = actualEndX;
        }


        public void Write(CDTWriter writer)
        {
            var markingStartX = (float)writer.ConvertValue(_startPoint.X);
            // The text's extent is estimated in converted units. For a start of 100 and six
            // characters, it ends at 250.
            var markingEndX = markingStartX + (_markingText.Length * CHARACTER_WIDTH);
            var markingStartY = (float)writer.ConvertValue(_startPoint.Y);
            var actualStartX = (float)writer.ConvertValue(_actualStartX);
            var actualEndX = (float)writer.ConvertValue(_actualEndX);
            // The overhangs are clamped at zero, so a range wider than the text trims nothing.
            var adjustStart = Math.Max(0f, actualStartX - markingStartX);
            var adjustEnd = Math.Max(0f, markingEndX - actualEndX);
            var markingText = AdjustMarkingText(adjustStart, adjustEnd, _markingText);

            writer.Write($"{TEXT_MARKING_SYMBOL}:");
            // The record uses the actual X range rather than the estimated text extent, and it
            // repeats Y and Z for both points, so the marking is horizontal.
            writer.Write($"{actualStartX,8}:");
            writer.Write($"{markingStartY,8}:");
            writer.WriteWithoutConvert(_maxZValue.ConvertedValue, "{0,8}:");
            writer.Write($"{actualEndX,8}:");
            writer.Write($"{markingStartY,8}:");
            writer.WriteWithoutConvert(_maxZValue.ConvertedValue, "{0,8}:");
            writer.Write($"{markingText};");
            writer.WriteLine("");
        }

        private string AdjustMarkingText(float adjustStart, float adjustEnd, string markingText)
        {
            var result = markingText;
            // The cast applies before the division, so the start trim rounds down. With start 100,
            // text "ABCDEF" and actual start 160, the overhang is 60 and 60 / 25 gives 2, which
            // leaves "CDEF".
            int beginAdjust = (int)adjustStart / CHARACTER_WIDTH;
            if (beginAdjust > 0 && beginAdjust < result.Length)
            {
                result = markingText.Substring(beginAdjust);
            }
            // The end trim rounds up. With an actual end of 200 against an estimated end of 250,
            // ceil(50 / 25) = 2, and "CDEF" becomes "CD". A count not smaller than the remaining
            // length leaves the text as it is.
            var endAdjust = (int)Math.Ceiling(adjustEnd / CHARACTER_WIDTH);
            if (endAdjust > 0 && endAdjust < result.Length)
            {
                result = result.Substring(0, result.Length - endAdjust);
            }

            return result;
        }

    }
}
