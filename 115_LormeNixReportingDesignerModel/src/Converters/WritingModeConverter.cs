/*
 * Offers the two writing modes as string values with localization keys, kept in one static
 * collection that GetStandardValues returns regardless of context.
 */
using System.ComponentModel;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Converters
{
    internal class WritingModeConverter : ExpressionStandardListConverter
    {
        #region Private and internal variables
        private static TypeConverter.StandardValuesCollection _standardValues;
        #endregion

        static WritingModeConverter()
        {
            // The values are lower-case codes, lr_tb and tb_rl, used as given in both the value
            // and the key. The comma after the second row is allowed in C# and adds no third row.
            _standardValues = CreateLocalizedStringStandardValues(new string[,] 
                                                             {
                                                                 {"lr_tb", "DesignerModel_WritingModeEnum_lr_tb"}, 
                                                                 {"tb_rl", "DesignerModel_WritingModeEnum_tb_rl"},
															  });
        }

        #region TypeConverter overrides
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return _standardValues;
        }
        #endregion
    }
}
