/*
 * Offers horizontal text alignment choices as string values with localization keys, held in one
 * static collection that GetStandardValues returns on every call.
 */
using System.ComponentModel;
using System.Windows;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Converters
{
    internal class TextAlignConverter : ExpressionStandardListConverter
    {
        #region Private and internal variables
        private static TypeConverter.StandardValuesCollection _standardValues;
        #endregion

        static TextAlignConverter()
        {
            // Four rows: Left, Center, Right and General. General is a value in its own right,
            // listed last, and each key ends with the value it pairs with.
            _standardValues = CreateLocalizedStringStandardValues(new string[,] 
                                                             {{"Left", "DesignerModel_TextAlign_Left"}, 
                                                              {"Center", "DesignerModel_TextAlign_Center"}, 
                                                              {"Right", "DesignerModel_TextAlign_Right"}, 
                                                              {"General", "DesignerModel_TextAlign_General"}});
        }

        #region TypeConverter overrides
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return _standardValues;
        }
        #endregion
    }
}
