/*
 * Offers the vertical alignment choices as string values with localization keys, built into one
 * static collection that GetStandardValues returns on every call.
 */
using System.ComponentModel;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Converters
{
    internal class VerticalAlignConverter : ExpressionStandardListConverter
    {
        #region Private and internal variables
        private static TypeConverter.StandardValuesCollection _standardValues;
        #endregion

        static VerticalAlignConverter()
        {
            // Three rows from top to bottom. The middle position is spelled Middle here and
            // carries that string, while TextAlignConverter uses Center.
            _standardValues = CreateLocalizedStringStandardValues(new string[,] 
                                                             {{"Top", "DesignerModel_VerticalAlignEnum_Top"}, 
                                                              {"Middle", "DesignerModel_VerticalAlignEnum_Middle"}, 
                                                              {"Bottom", "DesignerModel_VerticalAlignEnum_Bottom"}});
        }

        #region TypeConverter overrides
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return _standardValues;
        }
        #endregion
    }
}
