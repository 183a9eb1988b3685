/*
 * Offers the four line orientations as LineTypeEnum values paired with localization keys, built
 * once by the static constructor and returned as one shared collection by GetStandardValues.
 */
using System.ComponentModel;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Converters
{
    internal class LineTypeConverter : BaseNamedValueConverter
    {
        #region Private and internal variables
        private static TypeConverter.StandardValuesCollection _standardValues;
        #endregion

        static LineTypeConverter()
        {
            // Two straight orientations, Horizontal and Vertical, come first, then two diagonals,
            // TopToBottom and BottomToTop. The enum values themselves are passed, not their names.
            _standardValues = CreateLocalizedObjectStandardValues(new object[,] 
                                                                  {{LineTypeEnum.Horizontal, "DesignerModel_LineTypeEnum_Horizontal"},
                                                                  {LineTypeEnum.Vertical, "DesignerModel_LineTypeEnum_Vertical"},
                                                                  {LineTypeEnum.TopToBottom, "DesignerModel_LineTypeEnum_TopToBottom"},
                                                                  {LineTypeEnum.BottomToTop, "DesignerModel_LineTypeEnum_BottomToTop"}});
        }

        #region TypeConverter overrides
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return _standardValues;
        }
        #endregion
    }
}
