/*
 * Supplies the chart sub type choices that fit the chart being edited. The static constructor
 * builds six localized string lists once and maps each chart type to one of them. Several chart
 * types share the same collection instance: Column, Bar and Area use one list, and Pie and
 * Doughnut use another. GetStandardValues looks up the edited DesignChart's Type in this map. When
 * there is no chart, or its type has no entry, it falls back to the Unknown entry, which offers
 * only Plain. The stored values are invariant strings such as "Stacked"; only the display names
 * are localized.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;
using System.ComponentModel;
namespace LormeNix.Reporting.DesignerModel.Converters
{
    /// <summary>
    /// Converter to run the chart sub type expression.
    /// </summary>
    class ChartSubTypeConverter : ExpressionStandardListConverter
    {
        /// <summary>
        /// Keyed by chart type. It is filled once in the static constructor and only read
        /// afterwards.
        /// </summary>
        private static Dictionary<ChartTypeEnum, StandardValuesCollection> _values;

        static ChartSubTypeConverter()
        {
            _values = new Dictionary<ChartTypeEnum, StandardValuesCollection>();
            // Do them one at a time;

            // Basic
            var plain = "Plain";
            // Each sub type pairs an invariant value string with the resource key for its display
            // name. Reusing one pair across lists keeps the same value and text in every list that
            // offers it.
            var plainKey = "DesignerModel_ChartSubTypeEnum_Plain";
            var stacked = "Stacked";
            var stackedKey = "DesignerModel_ChartSubTypeEnum_Stacked";
            var percentStacked = "PercentStacked";
            var percentStackedKey = "DesignerModel_ChartSubTypeEnum_PercentStacked";
            var exploded = "Exploded";
            var explodedKey = "DesignerModel_ChartSubTypeEnum_Exploded";
            var line = "Line";
            var lineKey = "DesignerModel_ChartSubTypeEnum_Line";
            var smoothLine = "SmoothLine";
            var smoothLineKey = "DesignerModel_ChartSubTypeEnum_SmoothLine";
            var highLowClose = "HighLowClose";
            var highLowCloseKey = "DesignerModel_ChartSubTypeEnum_HighLowClose";
            var openHighLowClose = "OpenHighLowClose";
            var openHighLowCloseKey = "DesignerModel_ChartSubTypeEnum_OpenHighLowClose";
            var candlestick = "Candlestick";
            var candlestickKey = "DesignerModel_ChartSubTypeEnum_Candlestick";

            // Plain
            StandardValuesCollection plainOnly = CreateLocalizedStringStandardValues(
                new string[,] {{plain, plainKey}, });
            // Stacked
            StandardValuesCollection stackedOptional = CreateLocalizedStringStandardValues(
                new string[,] {{plain, plainKey}, {stacked, stackedKey}, {percentStacked, percentStackedKey}, });
            // Smooth Line
            StandardValuesCollection smoothLineOptional = CreateLocalizedStringStandardValues(
                new string[,] {{plain, plainKey}, {smoothLine, smoothLineKey}, });
            // Line
            StandardValuesCollection lineOptional = CreateLocalizedStringStandardValues(
                new string[,] {{plain, plainKey}, {line, lineKey}, {smoothLine, smoothLineKey}, });
            // Pie
            StandardValuesCollection pieOptional = CreateLocalizedStringStandardValues(
                new string[,] {{plain, plainKey}, {exploded, explodedKey}});
            // high low close has no optional
            StandardValuesCollection highLowCloseOptional = CreateLocalizedStringStandardValues(
                new string[,] { { highLowClose, highLowCloseKey }, { openHighLowClose, openHighLowCloseKey },
                { candlestick, candlestickKey }, });

            // Dictionary.Add throws on a duplicate key, so each chart type may appear only once.
            // Unknown must stay in the map because GetStandardValues relies on it as the fallback.
            _values.Add(ChartTypeEnum.Unknown, plainOnly);
            _values.Add(ChartTypeEnum.Column, stackedOptional);
            _values.Add(ChartTypeEnum.Bar, stackedOptional);
            _values.Add(ChartTypeEnum.Line, smoothLineOptional);
            _values.Add(ChartTypeEnum.Pie, pieOptional);
            _values.Add(ChartTypeEnum.Scatter, lineOptional);
            _values.Add(ChartTypeEnum.Bubble, plainOnly);
            _values.Add(ChartTypeEnum.Area, stackedOptional);
            _values.Add(ChartTypeEnum.Doughnut, pieOptional);
            // Stock gets only the three price styles and no Plain option.
            _values.Add(ChartTypeEnum.Stock, highLowCloseOptional);
        }

        /// <summary>
        /// Returns a collection of standard values for the data type this type converter is designed for
        /// when provided with a format context.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            StandardValuesCollection sc = null;
            // For example, a chart whose Type is Pie gets Plain and Exploded. A type missing from
            // the map leaves sc null, so the Unknown fallback below applies.
            if (context != null && context.Instance is DesignChart)
            {
                DesignChart dc = context.Instance as DesignChart;
                _values.TryGetValue(dc.Type, out sc);
            }

            // Not able to match to a specific type, default to combination
            if (sc == null)
                _values.TryGetValue(ChartTypeEnum.Unknown, out sc);

            // This is not null, because the static constructor always adds Unknown.
            return sc;
        }

    }
}
