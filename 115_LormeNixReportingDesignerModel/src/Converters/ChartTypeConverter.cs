using System;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;
using System.ComponentModel;
namespace LormeNix.Reporting.DesignerModel.Converters
{
    /// <summary>
    /// Converter to run the chart type property.
    /// </summary>
    class ChartTypeConverter : BaseNamedValueConverter
    {
        private static TypeConverter.StandardValuesCollection _standardValues;

        static ChartTypeConverter()
        {
            // Stock is not offered here, though ChartSubTypeConverter does list subtypes for it.
            _standardValues = CreateLocalizedObjectStandardValues(new object[,] {
                { ChartTypeEnum.Column, "DesignerModel_ChartTypeEnum_Column"},
                { ChartTypeEnum.Bar, "DesignerModel_ChartTypeEnum_Bar"},
                { ChartTypeEnum.Line, "DesignerModel_ChartTypeEnum_Line"},
                { ChartTypeEnum.Pie, "DesignerModel_ChartTypeEnum_Pie"},
                { ChartTypeEnum.Scatter, "DesignerModel_ChartTypeEnum_Scatter"},
                { ChartTypeEnum.Bubble, "DesignerModel_ChartTypeEnum_Bubble"},
                { ChartTypeEnum.Area, "DesignerModel_ChartTypeEnum_Area"},
                { ChartTypeEnum.Doughnut, "DesignerModel_ChartTypeEnum_Doughnut"}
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
