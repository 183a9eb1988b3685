/*
 * Builds a V4 framing station record as a segment that starts at the given point and runs along Y
 * by the scheme's nail length, with X and Z unchanged. The type field comes from the scheme.
 * ShiftY moves both Y ends together, so the segment keeps its length. Write emits the FST line
 * with the begin and end coordinates, the type and the comment.
 */
using LormeNix.Production.Output.CDT.Enums;
using System.Diagnostics.CodeAnalysis;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Sections.Abstracts;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.Sections.Members;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.CDT.Sections
{
    public class CDTFramingStationV4 : CDTFramingStation
    {
        public CDTFramingStationV4(CDTValue xBegin, CDTValue yBegin, CDTValue zBegin, CDTScheme scheme, bool isNailedOnTop, long memberId) : 
            base(xBegin, yBegin, zBegin, memberId)
        {
            XEnd = xBegin;
            // The nail length is turned into a CDTValue through the scheme so it can be combined
            // with the Y coordinate.
            var nailLength = CDTHelper.CreateValue(scheme.NailLength, scheme);
            // Nailed on top runs toward smaller Y: Y 100 with nail length 3 ends at 97, otherwise
            // at 103.
            if (isNailedOnTop == true)
            {
                YEnd = yBegin - nailLength;
            }
            else
            {
                YEnd = yBegin + nailLength;
            }

            ZEnd = zBegin;
            // A V3 scheme gets type 0; any other version uses the scheme's framing nail index.
            if (scheme.Version == CDTVersion.V3)
            {
                FramingStationType = 0;
            }
            else
            {
                FramingStationType = scheme.FramingNailIndex;
            }
            
            Comment = string.Empty;
        }

        #region Properties
        private const string MARKER = "FST";
        private const string DEFAULT_FRAMINGSTATIONV4_TYPE = "12";
        private const string DEFAULT_FRAMINGSTATIONV5_TOOLINDEX = "0"; 

        private CDTValue _xEnd;
        public CDTValue XEnd
        {
            get { return _xEnd; }
            set { _xEnd = value; }
        }

        private CDTValue _yEnd;
        public CDTValue YEnd
        {
            get { return _yEnd; }
            set { _yEnd = value; }
        }

        private CDTValue _zEnd;
        public CDTValue ZEnd
        {
            get { return _zEnd; }
            set { _zEnd = value; }
        }

        private int _framingStationType;
        public int FramingStationType
        {
            get { return _framingStationType; }
            set { _framingStationType = value; }
        }

        private string _comment;
        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        #endregion

        #region Methods

        [ExcludeFromCodeCoverage]
        public override void Write(CDTWriter writer)
        {
            writer.Write(MARKER + ":");
            // Coordinates go out as already converted values, each eight characters wide; the
            // comment field takes twenty and ends the record with a semicolon.
            writer.WriteWithoutConvert(this.XBegin.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(this.YBegin.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(this.ZBegin.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(this.XEnd.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(this.YEnd.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(this.ZEnd.ConvertedValue, "{0,8}:");
            writer.Write(string.Format("{0,8}:", this.FramingStationType));
            writer.Write(string.Format("{0,20};", this.Comment));
            writer.WriteLine("");
        }

        public override void ShiftY(double shiftValue, CDTScheme scheme)
        {
            // Both Y values are rebuilt from their raw Value plus the shift, so begin and end move
            // by the same amount; X and Z are untouched.
            _yBeginValue = CDTHelper.CreateValue(_yBeginValue.Value + shiftValue, scheme);
            _yEnd = CDTHelper.CreateValue(_yEnd.Value + shiftValue, scheme);
        }

        #endregion
    }
}
