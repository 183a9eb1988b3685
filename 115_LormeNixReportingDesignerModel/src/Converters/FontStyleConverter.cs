/*
 * Offers the font styles Normal and Italic as a string list, built once in the static constructor
 * and handed back unchanged by GetStandardValues regardless of context.
 */
using System.ComponentModel;
using System.Windows;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Converters
{
    internal class FontStyleConverter : ExpressionStandardListConverter
    {
        #region Private and internal variables
        private static TypeConverter.StandardValuesCollection _standardValues;
        #endregion

        static FontStyleConverter()
        {
            // Only two rows. The first column string is the value side of each pair, so the Italic
            // entry carries the text "Italic".
            _standardValues = CreateLocalizedStringStandardValues(new string[,] 
                                                             {{"Normal", "DesignerModel_FontStyleEnum_Normal"}, 
                                                              {"Italic", "DesignerModel_FontStyleEnum_Italic"}});
        }

        #region TypeConverter overrides
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return _standardValues;
        }
        #endregion
    }
}
