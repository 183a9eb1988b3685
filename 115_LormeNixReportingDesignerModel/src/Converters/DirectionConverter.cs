/*
 * Offers the two text directions, LTR and RTL, as a list built once in the static constructor and
 * returned unchanged by GetStandardValues.
 */
using System.ComponentModel;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Converters
{
    internal class DirectionConverter : ExpressionStandardListConverter
    {
        #region Private and internal variables
        private static TypeConverter.StandardValuesCollection _standardValues;
        #endregion

        static DirectionConverter()
        {
            // The first column is the plain string value and the second its localization key.
            // new[,] with string elements infers a string[,] array.
            _standardValues = CreateLocalizedStringStandardValues(new[,] 
                                                             {{"LTR", "DesignerModel_DirectionEnum_LTR"}, 
                                                              {"RTL", "DesignerModel_DirectionEnum_RTL"}});
        }

        #region TypeConverter overrides
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return _standardValues;
        }
        #endregion
    }
}
