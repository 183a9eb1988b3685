/*
 * Holds one nailing line as plain numbers taken from a nailing-line record and writes it as a
 * single NR line. The constructor shifts both X coordinates by an optional spacing and resolves
 * the nail type to a fastener ID from the scheme, and the values do not change after that. Write
 * emits the fields in a fixed order, and IsEqual compares two lines within the distance tolerance.
 */
using System.IO;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using System.Linq;

namespace LormeNix.Production.Output.WUP.Components
{
    public class WUPNailLine
    {
        #region Private member data

        private double _startPointX = 0.0;
        private double _startPointY = 0.0;
        private double _endPointX = 0.0;
        private double _endPointY = 0.0;
        private double _distance = 0.0;
        private int _type = 0;
        #endregion Private member data

        #region Constructor

        /// <summary>
        /// Only X is shifted by spacing, so a spacing of 120 moves a line from (10,0)-(10,900) to
        /// (130,0)-(130,900) while Y stays the same.
        /// </summary>
        public WUPNailLine(IOutputNailingLineRecord nailLineRecord, WUPScheme scheme, double spacing = 0)
        {
            _startPointX = nailLineRecord.NailLine.StartPoint.X + spacing;
            _startPointY = nailLineRecord.NailLine.StartPoint.Y;
            _endPointX = nailLineRecord.NailLine.EndPoint.X + spacing;
            _endPointY = nailLineRecord.NailLine.EndPoint.Y;
            _distance = nailLineRecord.MaximumNailSpacing;

            // The first fastener in the scheme's list whose Name appears anywhere inside NailType
            // is used, so when one name contains another, list order decides; with no match the
            // scheme's default ID is used.
            FastenerInfo matchingFastener = scheme.JobFastenerInfos.FirstOrDefault(f => nailLineRecord.NailType.Contains(f.Name));
            if (matchingFastener == null)
            {
                _type = scheme.DefaultFastenerID;
            }
            else
            {
                _type = matchingFastener.ID;
            }
        }
        #endregion Constructor

        #region Public properties

        public double StartPointX
        {
            get { return _startPointX; }
        }

        public double StartPointY
        {
            get { return _startPointY; }
        }

        public double EndPointX
        {
            get { return _endPointX; }
        }

        public double EndPointY
        {
            get { return _endPointY; }
        }

        public double Distance
        {
            get { return _distance; }
        }

        public int Type
        {
            get { return _type; }
        }

        #endregion Public properties

        #region Public methods

        /// <summary>
        /// Coordinates are rounded but the spacing is truncated, and the type is right-aligned to
        /// nine characters by the format string. The writer is flushed after every line.
        /// </summary>
        public void Write(StreamWriter writer, bool isIncludeDecimals)
        {
            writer.Write("NR " + WUPCommonHelper.ConvertRoundNumberToString(_startPointX, isIncludeDecimals, 16) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_startPointY, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_endPointX, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_endPointY, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertTruncateNumberToString(_distance, isIncludeDecimals, 9) + ",");
            writer.Write(string.Format("{0,9};", _type));
            writer.WriteLine();
            writer.Flush();
        }

        /// <summary>
        /// Type is not compared, so two lines with the same geometry and spacing but different
        /// fasteners count as equal; each of the five values may differ by up to
        /// Tolerance.Distance.
        /// </summary>
        public bool IsEqual(WUPNailLine nailingLine)
        {
            return NumericComparisonHelper.IsEqual(StartPointX, nailingLine.StartPointX, (double)Tolerance.Distance) &&
                   NumericComparisonHelper.IsEqual(EndPointX, nailingLine.EndPointX, (double)Tolerance.Distance) &&
                   NumericComparisonHelper.IsEqual(StartPointY, nailingLine.StartPointY, (double)Tolerance.Distance) &&
                   NumericComparisonHelper.IsEqual(EndPointY, nailingLine.EndPointY, (double)Tolerance.Distance) &&
                   NumericComparisonHelper.IsEqual(Distance, nailingLine.Distance, (double)Tolerance.Distance);

        }

        #endregion Public methods
    }
}
