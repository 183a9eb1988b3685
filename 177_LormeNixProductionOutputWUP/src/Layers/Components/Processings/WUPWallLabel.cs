/*
 * Holds a text label placed from a bottom plate and writes it as a KN record: position X, an E
 * value, the text, then Y, Z and I. The parameterless constructor leaves every field at its
 * default, including a null text, and Write calls PadLeft on the text, so Txt must be set first.
 */
using LormeNix.Production.Output.WUP.Utilities;
using System;

namespace LormeNix.Production.Output.WUP.Layers.Components.Processings
{
    public class WUPWallLabel
    {
        #region constructor

        public WUPWallLabel()
        {

        }

        public WUPWallLabel(WUPComponent bottomPlate, String panelNameExternal)
        {
            Double bottomPlateMinPosition;

            // A QS marker makes the plate's Y minimum the reference instead of its X minimum.
            if (bottomPlate.Marker == "QS")
            {
                bottomPlateMinPosition = bottomPlate.MinY;
            }
            else
            {
                bottomPlateMinPosition = bottomPlate.MinX;
            }

            // This reduces to half the template length: with a minimum of 100 and a length of
            // 2400, (100 + 100 + 2400) / 2 - 100 = 1200, so the reference minimum cancels out.
            this._x = (bottomPlateMinPosition + bottomPlateMinPosition + bottomPlate.Template.Length) / 2 - bottomPlateMinPosition;
            this._e = 3;
            this._txt = panelNameExternal;
            this._y = 0;
            this._z = bottomPlate.Template.Height / 2;
            this._i = 0;
        }

        #endregion

        #region properties

        private Double _x;
        public Double X
        {
            get { return _x; }
            set { _x = value; }
        }

        private Double _e;
        public Double E
        {
            get { return _e; }
            set { _e = value; }
        }

        private String _txt;
        public String Txt
        {
            get { return _txt; }
            set { _txt = value; }
        }

        private Double _y;
        public Double Y
        {
            get { return _y; }
            set { _y = value; }
        }

        private Double _z;
        public Double Z
        {
            get { return _z; }
            set { _z = value; }
        }

        private Double _i;
        public Double I
        {
            get { return _i; }
            set { _i = value; }
        }

        #endregion

        #region Write methods
        public void Write(WUPWriter writer)
        {
            writer.Write("KN".PadRight(10));
            writer.Write(writer.GetOutputRoundedValue(_x, 9) + ",");
            writer.Write(string.Format("{0,9},", _e));
            // The text is right-aligned in nine characters, and longer text is written in full.
            writer.Write(_txt.PadLeft(9) + ",");
            writer.Write(writer.GetOutputRoundedValue(_y, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(_z, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(_i, 9) + ";");
            writer.WriteLine("");
        }

        public void TranslateX(double xAmount)
        {
            _x += xAmount;
        }
        #endregion
    }
}
