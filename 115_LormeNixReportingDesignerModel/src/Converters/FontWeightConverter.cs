/*
 * Provides the font weight choices as a string list, built once in the static constructor and
 * returned as the same collection by GetStandardValues. The entries are plain strings rather than
 * enum members, each paired with its own localization key.
 */
using System.ComponentModel;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Converters
{
    internal class FontWeightConverter : ExpressionStandardListConverter
    {
        #region Private and internal variables
        /// <summary>
        /// Static, so one collection serves every instance and every property that uses this
        /// converter.
        /// </summary>
        private static TypeConverter.StandardValuesCollection _standardValues;
        #endregion

        static FontWeightConverter()
        {
            // Thirteen rows in two groups: four relative names (Lighter, Normal, Bold, Bolder) and
            // nine numeric steps, W100 through W900, in increments of 100. Normal and W400 are
            // separate rows, so the two spellings stay distinct values in the list.
            _standardValues = CreateLocalizedStringStandardValues(new string[,] 
                                                            {{"Lighter", "DesignerModel_FontWeightEnum_Lighter"},
                                                             {"Normal", "DesignerModel_FontWeightEnum_Normal"}, 
                                                             {"Bold", "DesignerModel_FontWeightEnum_Bold"}, 
                                                             {"Bolder", "DesignerModel_FontWeightEnum_Bolder"}, 
                                                             {"W100", "DesignerModel_FontWeightEnum_W100"}, 
                                                             {"W200", "DesignerModel_FontWeightEnum_W200"}, 
                                                             {"W300", "DesignerModel_FontWeightEnum_W300"}, 
                                                             {"W400", "DesignerModel_FontWeightEnum_W400"}, 
                                                             {"W500", "DesignerModel_FontWeightEnum_W500"},
                                                             {"W600", "DesignerModel_FontWeightEnum_W600"},
                                                             {"W700", "DesignerModel_FontWeightEnum_W700"}, 
                                                             {"W800", "DesignerModel_FontWeightEnum_W800"},
                                                             {"W900", "DesignerModel_FontWeightEnum_W900"}});
        }

        #region TypeConverter overrides
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return _standardValues;
        }
        #endregion
    }
}
