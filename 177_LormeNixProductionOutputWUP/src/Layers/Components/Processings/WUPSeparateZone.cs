/*
 * Describes a zone along X by its start and length and writes it as an SZ record; TranslateX moves
 * only the start.
 */
using LormeNix.Production.Output.WUP.Utilities;
using System;

namespace LormeNix.Production.Output.WUP.Layers.Components.Processings
{
    public class WUPSeparateZone
    {
        #region constructor

        public WUPSeparateZone(Double x, Double length)
        {
            this._x = x;
            this._length = length;
        }

        /// <summary>
        /// Centers the zone on the hole: X 500 with diameter 20 gives a start of 490 and a length
        /// of 20.
        /// </summary>
        public WUPSeparateZone(WUPMemberDrillHole drillHole)
        {
            this._x = drillHole.X - (drillHole.Diameter / 2);
            this._length = drillHole.Diameter;
        }

        #endregion

        #region properties

        private Double _x;
        public Double X
        {
            get { return _x; }
            set { _x = value; }
        }

        private Double _length;
        public Double Length
        {
            get { return _length; }
            set { _length = value; }
        }

        #endregion

        #region Write methods

        public void Write(WUPWriter writer)
        {
            // Record layout: SZ padded to ten characters, start X, a comma, the length and a
            // semicolon, then a line break.
            writer.Write("SZ".PadRight(10));
            writer.Write(writer.GetOutputRoundedValue(_x, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(_length, 9) + ";");
            writer.WriteLine("");
        }

        public void TranslateX(double xAmount)
        {
            _x += xAmount;
        }

        #endregion
    }
}
