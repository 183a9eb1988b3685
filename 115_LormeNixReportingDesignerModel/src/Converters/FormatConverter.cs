/*
 * Offers the format choices taken from DesignerUtility.StaticLists.FormatList, read once when the
 * type is first used and returned by GetStandardValues on every call.
 */
using System.ComponentModel;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Converters
{
    internal class FormatConverter : ExpressionStandardListConverter
    {
        #region Private and internal variables
        private static TypeConverter.StandardValuesCollection _standardValues;
        #endregion

        static FormatConverter()
        {
            // Unlike its sibling converters, the values go straight into the collection with no
            // localization keys.
            _standardValues = new TypeConverter.StandardValuesCollection(DesignerUtility.StaticLists.FormatList);
        }

        #region TypeConverter overrides
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return _standardValues;
        }
        #endregion
    }
}
