/*
 * Supplies the fixed list of data label positions that a property editor offers, each entry
 * pairing a DataLabelPositionEnum value with a localization key. The list is built once in the
 * static constructor and kept in a static field. GetStandardValues hands back that same collection
 * on every call, whatever the context.
 */
using System.ComponentModel;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Converters
{
    internal class DataLabelPositionConverter : ExpressionStandardListConverter
    {
        #region Private and internal variables
        /// <summary>
        /// Shared by every instance. It is assigned before any instance can exist, so it is already
        /// set when GetStandardValues runs.
        /// </summary>
        private static TypeConverter.StandardValuesCollection _standardValues;
        #endregion

        static DataLabelPositionConverter()
        {
            // Eleven rows in the order shown, each an enum value and its key. The enum values
            // themselves are passed, not their names, even though the base is the expression list
            // converter. The comma after the last row adds no row. If the helper throws here, the
            // type cannot initialise, and each later use raises TypeInitializationException.
            _standardValues = CreateLocalizedObjectStandardValues(new object[,] {
                                                                    {DataLabelPositionEnum.Auto, "DesignerModel_DataLabelPositionEnum_Auto"}, 
                                                                    {DataLabelPositionEnum.Top, "DesignerModel_DataLabelPositionEnum_Top"},
                                                                    {DataLabelPositionEnum.TopLeft, "DesignerModel_DataLabelPositionEnum_TopLeft"},
                                                                    {DataLabelPositionEnum.TopRight, "DesignerModel_DataLabelPositionEnum_TopRight"},
                                                                    {DataLabelPositionEnum.Left, "DesignerModel_DataLabelPositionEnum_Left"},
                                                                    {DataLabelPositionEnum.Center, "DesignerModel_DataLabelPositionEnum_Center"},
                                                                    {DataLabelPositionEnum.Right, "DesignerModel_DataLabelPositionEnum_Right"},
                                                                    {DataLabelPositionEnum.BottomRight, "DesignerModel_DataLabelPositionEnum_BottomRight"},
                                                                    {DataLabelPositionEnum.Bottom, "DesignerModel_DataLabelPositionEnum_Bottom"},
                                                                    {DataLabelPositionEnum.BottomLeft, "DesignerModel_DataLabelPositionEnum_BottomLeft"},
                                                                    {DataLabelPositionEnum.Outside, "DesignerModel_DataLabelPositionEnum_Outside"},
                                                                  });
        }

        #region TypeConverter overrides
        /// <summary>
        /// The context is not read, so every property using this converter gets the same list.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return _standardValues;
        }
        #endregion
    }
}
