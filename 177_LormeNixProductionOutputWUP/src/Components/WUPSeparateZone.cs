using LormeNix.Production.Output.WUP.Utilities;
using System.IO;

namespace LormeNix.Production.Output.WUP.Components
{
    /// <summary>
    /// Represents a removable section between two plates
    /// </summary>
    /// <remarks>
    /// Applicable message:  SZ statement
    /// </remarks>
    public class WUPSeparateZone
    {
        private double _x;
        private double _length;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="x"></param>
        /// <param name="length"></param>
        public WUPSeparateZone(double x, double length)
        {
            _x = x;
            _length = length;
        }

        /// <summary>
        /// For use on webs with notches
        /// </summary>
        /// <param name="drillHole"></param>
        public WUPSeparateZone(WUPMemberDrillHole drillHole)
        {
            // The zone starts at the hole's left edge and spans its diameter. For X 100 and
            // diameter 30, the zone starts at 85 with length 30.
            _x = drillHole.X - drillHole.Diameter / 2.0;
            _length = drillHole.Diameter;
        }

        #region Public Properties
        public double X { get => _x; set => _x = value; }
        public double Length { get => _length; set => _length = value; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Writes the SZ keyword padded to 10 columns, then the start and the length as 9-wide
        /// fields.
        /// </summary>
        public void Write(StreamWriter writer, bool isIncludeDecimals)
        {
            writer.Write("SZ".PadRight(10));
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_x, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_length, isIncludeDecimals, 9) + ";");
            writer.WriteLine();
            writer.Flush();
        }
        #endregion
    }
}
