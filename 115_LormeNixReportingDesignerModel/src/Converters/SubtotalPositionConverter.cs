/*
 * Offers the two subtotal positions, Before and After, as SubtotalPositionEnum values with
 * localization keys, built once statically and returned by GetStandardValues.
 */
using System.ComponentModel;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Converters
{
    /// <summary>
    /// Public, unlike the other converters here, which are internal, so code outside this assembly
    /// can reference it.
    /// </summary>
    public class SubtotalPositionConverter : BaseNamedValueConverter
    {
        #region Private and internal variables
        private static TypeConverter.StandardValuesCollection _standardValues;
        #endregion

        static SubtotalPositionConverter()
        {
            // Two rows, Before then After; the leading comma is only layout.
            _standardValues = CreateLocalizedObjectStandardValues(new object[,] 
                                                                  {{SubtotalPositionEnum.Before, "DesignerModel_SubtotalPositionEnum_Before"}
                                                                  ,{SubtotalPositionEnum.After, "DesignerModel_SubtotalPositionEnum_After"}});
        }

        #region TypeConverter overrides
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return _standardValues;
        }
        #endregion
    }
}
