/*
 * Holds one marking line on a material piece and writes it as a single MPL record. Either
 * constructor sets both endpoints, the control code and the reference plane. The X and Y
 * properties let callers move the line afterwards. Write then emits the current values as one line
 * and flushes.
 */
using LormeNix.Production.Output.WUP.Utilities;
using System.IO;

namespace LormeNix.Production.Output.WUP.Components
{
    /// <summary>
    /// Represents a marking on a piece of material.  Can be a cut line.
    /// Applicable to messages:  MPL statement
    /// </summary>
    public class WUPPlateMarking
    {
        /// <summary>
        /// The Y fields hold the extent passed in as minZ and maxZ. Write emits them as the second
        /// and fourth fields.
        /// </summary>
        private double _startX;
        private double _startY;
        private double _endX;
        private double _endY;
        private int _controlCode;
        private int _referencePlane;
        private bool _isCutMarking;
        private ProductionShared.DriverControlInterfaces.Common.PieceFace _face;

        #region Constructors
        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="startX"></param>
        /// <param name="minZ"></param>
        /// <param name="maxZ"></param>
        /// <param name="controlCode"></param>
        /// <param name="referencePlane"></param>
        public WUPPlateMarking(double startX, double minZ, double maxZ, int controlCode, int referencePlane)
        {
            // Start and end share one X, so this marking is a line parallel to the Y axis: new
            // WUPPlateMarking(120, 0, 89, 3, 1) runs from (120,0) to (120,89).
            _startX = startX;
            _endX = startX;
            _startY = minZ;
            _endY = maxZ;
            _controlCode = controlCode;
            _referencePlane = referencePlane;
            _isCutMarking = false;
        }

        /// <summary>
        /// Constructor for cut markings
        /// </summary>
        /// <param name="startX"></param>
        /// <param name="endX"></param>
        /// <param name="minZ"></param>
        /// <param name="maxZ"></param>
        /// <param name="controlCode"></param>
        /// <param name="referencePlane"></param>
        /// <param name="face"></param>
        public WUPPlateMarking(double startX, double endX, double minZ, double maxZ, int controlCode, int referencePlane, ProductionShared.DriverControlInterfaces.Common.PieceFace face)
        {
            // Here endX is supplied separately, so the line may run along X or slant, unlike the
            // standard constructor.
            _startX = startX;
            _endX = endX;
            _startY = minZ;
            _endY = maxZ;
            _controlCode = controlCode;
            _referencePlane = referencePlane;
            _isCutMarking = true;
            _face = face;
        }
        #endregion

        #region Public Properties
        public double StartX { get => _startX; set => _startX = value; }
        public double EndX { get => _endX; set => _endX = value; }
        public double StartY { get => _startY; set => _startY = value; }
        #endregion

        #region Public Methods
        public void Write(StreamWriter writer, bool isIncludeDecimals)
        {
            // Record layout is the keyword padded to 10 characters, then six fields separated by
            // commas and ended by a semicolon. Each field is formatted by the helper with width
            // argument 9 and the caller's decimals flag.
            writer.Write("MPL".ToString().PadRight(10));
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_startX, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_startY, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_endX, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_endY, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_controlCode, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_referencePlane, isIncludeDecimals, 9) + ";");
            writer.WriteLine();
            // Flushing after every record pushes each line to the underlying stream as soon as it
            // is written.
            writer.Flush();
        }
        #endregion
    }
}
