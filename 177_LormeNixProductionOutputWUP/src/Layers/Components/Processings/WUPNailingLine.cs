/*
 * Holds one nailing line, with its start and end points, maximum nail spacing and a fastener ID,
 * and writes it as an NR line of WUP output. The fastener ID is either looked up in the scheme's
 * job fasteners or given directly, depending on the constructor used. TranslateX shifts the line
 * along X before it is written.
 */
namespace LormeNix.Production.Output.WUP.Layers.Components.Processings
{
    using LormeNix.Foundation.Units;
    using LormeNix.ProductionShared.DriverControlInterfaces.Common;
    using LormeNix.ProductionShared.Geometry;
    using LormeNix.ProductionShared.OutputSecurity;
    using LormeNix.Production.Output.WUP.Enums;
    using LormeNix.Production.Output.WUP.Utilities;
    using System.Linq;

    public class WUPNailingLine
    {
        public WUPNailingLine(IOutputNailingLineRecord nailLineRecord, WUPScheme scheme)
        {
            _startPointX = nailLineRecord.NailLine.StartPoint.X;
            _startPointY = nailLineRecord.NailLine.StartPoint.Y;
            _endPointX = nailLineRecord.NailLine.EndPoint.X;
            _endPointY = nailLineRecord.NailLine.EndPoint.Y;
            _distance = nailLineRecord.MaximumNailSpacing;

            // The first job fastener whose Name occurs anywhere in NailType wins, so with several
            // matching names the order of JobFastenerInfos decides; the match is a case-sensitive
            // substring test.
            FastenerInfo fasterInfo = scheme.JobFastenerInfos.FirstOrDefault(f => nailLineRecord.NailType.Contains(f.Name));
            if (fasterInfo == null)
            {
                // With no match, the scheme's default fastener ID is used rather than failing.
                _type = scheme.DefaultFastenerID;
            }
            else
            {
                _type = fasterInfo.ID;
            }
        }

        /// <summary>
        /// Copies the same geometry but skips the lookup, taking the fastener ID as given.
        /// </summary>
        public WUPNailingLine(IOutputNailingLineRecord nailLineRecord, int id)
        {
            _startPointX = nailLineRecord.NailLine.StartPoint.X;
            _startPointY = nailLineRecord.NailLine.StartPoint.Y;
            _endPointX = nailLineRecord.NailLine.EndPoint.X;
            _endPointY = nailLineRecord.NailLine.EndPoint.Y;
            _distance = nailLineRecord.MaximumNailSpacing;

            _type = id;
        }

        public double StartPointX
        {
            get
            {
                return _startPointX;
            }
        }

        public double StartPointY
        {
            get
            {
                return _startPointY;
            }
        }

        public double EndPointX
        {
            get
            {
                return _endPointX;
            }
        }

        public double EndPointY
        {
            get
            {
                return _endPointY;
            }
        }

        public void Write(WUPWriter writer)
        {
            writer.Write("NR " + writer.GetOutputRoundedValueWithoutDigit(_startPointX, 16) + ",");
            writer.Write(writer.GetOutputRoundedValueWithoutDigit(_startPointY, 9) + ",");
            writer.Write(writer.GetOutputRoundedValueWithoutDigit(_endPointX, 9) + ",");
            writer.Write(writer.GetOutputRoundedValueWithoutDigit(_endPointY, 9) + ",");
            // Spacing is truncated rather than rounded, unlike the four coordinates.
            writer.Write(writer.GetOutputTruncatedValueWithoutDigit(_distance, 9) + ",");
            // The fastener ID is right-aligned in nine characters, and the semicolon ends the
            // record.
            writer.Write(string.Format("{0,9};", _type));
            writer.WriteLine("");
        }

        /// <summary>
        /// Translate the nail line by the specified amount for the chords.
        /// </summary>
        /// <param name="xAmount">The translation amount.</param>
        public void TranslateX(double xAmount)
        {
            // Y values stay unchanged and both ends move by the same amount, so length and
            // direction are kept: an amount of 10 moves (0, 5) to (100, 5) onto (10, 5) to (110,
            // 5).
            _startPointX += xAmount;
            _endPointX += xAmount;
        }

        private double _startPointX;
        private double _startPointY;
        private double _endPointX;
        private double _endPointY;
        private double _distance;
        private int _type;
    }
}
