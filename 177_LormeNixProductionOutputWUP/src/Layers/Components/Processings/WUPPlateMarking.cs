/*
 * Holds one plate marking, a segment from a start X to an end X across a Y range, and writes it as
 * an MPL record. The constructors take the Y range as minZ and maxZ, so the member's Z extent
 * becomes the record's Y values. TranslateX shifts both X ends, so the marking moves without
 * changing its length.
 */
using LormeNix.Production.Output.WUP.Utilities;

namespace LormeNix.Production.Output.WUP.Layers.Components.Processings
{
    public class WUPPlateMarking
    {
        /// <summary>
        /// Single-position marking: end X equals start X, so the written segment has zero length
        /// along X.
        /// </summary>
        public WUPPlateMarking(double startX, double minZ, double maxZ, int controlCode, int referencePlane)
        {
            _startX = startX;
            _endX = startX;
            _startY = minZ;
            _endY = maxZ;

            _controlCode = controlCode;
            _referencePlane = referencePlane;
        }

        public WUPPlateMarking(double startX, double endX, double minZ, double maxZ, int controlCode, int referencePlane)
        {
            _startX = startX;
            _endX = endX;
            _startY = minZ;
            _endY = maxZ;

            _controlCode = controlCode;
            _referencePlane = referencePlane;
        }

        private double _startX;
        public double StartX
        {
            get
            {
                return _startX;
            }
            set
            {
                _startX = value;
            }
        }

        private double _endX;
        public double EndX
        {
            get
            {
                return _endX;
            }
            set
            {
                _endX = value;
            }
        }

        private double _startY;
        public double StartY
        {
            get
            {
                return _startY;
            }
            set
            {
                _startY = value;
            }
        }

        private double _endY;
        /// <summary>
        /// Control code and reference plane are written as plain integers, right-aligned in nine
        /// characters.
        /// </summary>
        private int _controlCode;
        private int _referencePlane;

        #region IWUPComponent implementation

        public void Write(WUPWriter writer)
        {
            // Record layout: MPL padded to ten characters, then start X, start Y, end X, end Y,
            // control code and reference plane, comma separated and ended by a semicolon and a
            // line break.
            writer.Write("MPL".ToString().PadRight(10));
            writer.Write(writer.GetOutputRoundedValue(_startX, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(_startY, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(_endX, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(_endY, 9) + ",");

            writer.Write(string.Format("{0,9},", _controlCode));
            writer.Write(string.Format("{0,9};", _referencePlane));
            writer.WriteLine("");
        }

        public void TranslateX(double xAmount)
        {
            _startX += xAmount;
            _endX += xAmount;
        }

        #endregion

    }
}
