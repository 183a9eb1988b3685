using System;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;
using System.ComponentModel;
namespace LormeNix.Reporting.DesignerModel.Converters
{
    /// <summary>
    /// Converter to run the block layout type property.
    /// </summary>
    class BlockLayoutTypeConverter : BaseNamedValueConverter
    {
        private static TypeConverter.StandardValuesCollection _standardValues;

        static BlockLayoutTypeConverter()
        {
            // The lists are built once per type, so their names are localized for the culture
            // active at first use.
            _standardValues = CreateLocalizedObjectStandardValues(new object[,] {
                { BlockLayoutType.Spanning, "DesignerModel_BlockLayoutType_Spanning"},
                { BlockLayoutType.Floating, "DesignerModel_BlockLayoutType_Floating"}
            });
}

        /// <summary>
        /// Returns a collection of standard values for the data type this type converter is designed for
        /// when provided with a format context.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return _standardValues;
        }

    }
}
