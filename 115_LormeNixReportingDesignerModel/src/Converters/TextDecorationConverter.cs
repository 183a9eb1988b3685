/*
 * Offers text decoration choices as string values with localization keys, built once in the static
 * constructor and returned by GetStandardValues without regard to context.
 */
using System.ComponentModel;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Converters
{
    internal class TextDecorationConverter : ExpressionStandardListConverter
    {
        #region Private and internal variables
        /// <summary>
        /// Static, so the list is shared by every instance.
        /// </summary>
        private static TypeConverter.StandardValuesCollection _standardValues;
        #endregion

        static TextDecorationConverter()
        {
            // Four rows with None first. The list holds no row that combines two decorations, such
            // as Underline with LineThrough.
            _standardValues = CreateLocalizedStringStandardValues(new string[,] 
                                                             {{"None", "DesignerModel_TextDecorationEnum_None"}, 
                                                              {"Underline", "DesignerModel_TextDecorationEnum_Underline"}, 
                                                              {"Overline", "DesignerModel_TextDecorationEnum_Overline"}, 
                                                              {"LineThrough", "DesignerModel_TextDecorationEnum_LineThrough"}});
        }

        #region TypeConverter overrides
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return _standardValues;
        }
        #endregion
    }
}
