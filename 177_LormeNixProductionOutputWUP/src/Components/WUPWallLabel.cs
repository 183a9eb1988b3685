/*
 * Writes a KN label record that places the panel's external name on the bottom plate. The
 * constructor derives the position from the plate, and any field can be replaced through its
 * setter before Write. Write prints the six fields as one line and flushes.
 */
using LormeNix.Production.Output.WUP.Utilities;
using System.IO;

namespace LormeNix.Production.Output.WUP.Components
{
    public class WUPWallLabel
    {
        #region Private Members
        private double _x;
        private double _e;
        private string _txt;
        private double _y;
        private double _z;
        private double _i;
        #endregion

        #region Constructors
        /// <summary>
        /// Standard constructor
        /// </summary>
        public WUPWallLabel()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="bottomPlate">The bottom plate component object</param>
        /// <param name="panelNameExternal">The NameExternal for the assembly, used as the marker for the wall</param>
        public WUPWallLabel(WUPComponent bottomPlate, string panelNameExternal)
        {
            // adjust x and y so that the label points to the middle of the bottom plate
            double startPosition = bottomPlate.Marker == "QS" ? bottomPlate.YPosition : bottomPlate.XPosition;
            // The start position cancels out, leaving half the plate length. For example, a start
            // of 100 and a length of 2400 give (100+100+2400)/2 - 100 = 1200, the midpoint
            // measured from the plate start, whichever axis the QS check picked.
            _x = (startPosition + startPosition + bottomPlate.Length) / 2.0 - startPosition;
            _e = 3.0;
            _txt = panelNameExternal;
            _y = 0.0;
            // Half the plate height puts the label at the plate's mid-height.
            _z = bottomPlate.Height / 2.0;
            _i = 0.0;
        }
        #endregion

        #region Public Properties
        public double X { get => _x; set => _x = value; }
        public double E { get => _e; set => _e = value; }
        public string Txt { get => _txt; set => _txt = value; }
        public double Y { get => _y; set => _y = value; }
        public double Z { get => _z; set => _z = value; }
        public double I { get => _i; set => _i = value; }
        #endregion

        #region Public Methods
        public void Write(StreamWriter writer, bool isIncludeDecimals)
        {
            writer.Write("KN".PadRight(10));
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_x, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_e, isIncludeDecimals, 9) + ",");
            // The text is left-padded to 9 characters; longer names are not truncated and widen
            // the field. A null text throws here.
            writer.Write(_txt.PadLeft(9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_y, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_z, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_i, isIncludeDecimals, 9) + ";");
            writer.WriteLine();
            writer.Flush();
        }
        #endregion
    }
}
