/*
 * Wraps an RDL ChartSeries object for the designer. Property reads and writes go straight through
 * to that object, and a change notification is raised only when a value actually differs. The
 * series' data points are wrapped once, in the constructor, in a DesignDataPoints collection. The
 * chart-role properties, such as ColumnHeight, YValue and BubbleSize, are views onto the values of
 * the first data point. Which role properties a comparison shows depends on the type of the
 * nearest DesignChart ancestor, and ToXml writes the series settings followed by its data points
 * inside a ChartSeries element.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;

using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// Design representating the RDL construct ChartSeries.
    /// </summary>
    [Serializable]
    public class DesignChartSeries : BaseDesignItem
    {
        ChartSeries _rdlChartSeries;
        DesignDataPoints _Datapoints;

        #region Construction
        internal DesignChartSeries(BaseDesignItem parent, ChartSeries rdlChartSeries) : base(parent, rdlChartSeries)
        {
            _rdlChartSeries = rdlChartSeries;
            // Guarantees a non-null RDL data-point collection, so _Datapoints always wraps
            // something; IsPopulated and GetDataValue dereference it without null checks.
            if (_rdlChartSeries.Datapoints == null)
                _rdlChartSeries.Datapoints = CreateRDLDataPoints();
            _Datapoints = new DesignDataPoints(this, _rdlChartSeries.Datapoints);
        }
        #endregion

        #region Facade properties

        #region Rdl Object Model
        [Expandable(ExpansionMode.NotVisible)]
        public  string Colour
        {
            get { return _rdlChartSeries.Colour; }
            set
            {
                if (_rdlChartSeries.Colour != value)
                {
                    _rdlChartSeries.Colour = value;
                    OnPropertyChanged("Colour");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public ObservableCollection<DesignDataPoint> Datapoints
        {
            get { return _Datapoints; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal PlotTypeEnum PlotType
        {
            get { return _rdlChartSeries.PlotType; }
            set
            {
                if (_rdlChartSeries.PlotType != value)
                {
                    _rdlChartSeries.PlotType = value;
                    OnPropertyChanged("PlotType");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public string YAxis
        {
            get { return _rdlChartSeries.YAxis; }
            set
            {
                if (_rdlChartSeries.YAxis != value)
                {
                    _rdlChartSeries.YAxis = value;
                    OnPropertyChanged("YAxis");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public bool NoMarker
        {
            get { return _rdlChartSeries.NoMarker; }
            set
            {
                if (_rdlChartSeries.NoMarker != value)
                {
                    _rdlChartSeries.NoMarker = value;
                    OnPropertyChanged("NoMarker");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public string LineSize
        {
            get { return _rdlChartSeries.LineSize; }
            set
            {
                if (_rdlChartSeries.LineSize != value)
                {
                    _rdlChartSeries.LineSize = value;
                    OnPropertyChanged("LineSize");
                }
            }
        }
        #endregion

        #region Facade Object Model
        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            // A series counts as populated only through its data points; colour, axis, marker and
            // line settings alone never make it populated.
            get { return _Datapoints.IsPopulated; }
        }

        /// <summary>
        /// ColumnHeight, BarLength, XValue, PieSliceSize and DoughnutSliceSize all return the first
        /// data value of the first data point; GetComparisonProperties decides per chart type which
        /// of them is shown.
        /// </summary>
        [Comparable(ExpansionMode.VisibleOnly)]
        [Expandable(ExpansionMode.NotVisible)]
        public DesignExpression ColumnHeight
        {
            get { return GetDataValue(0); }
        }

        [Comparable(ExpansionMode.VisibleOnly)]
        [Expandable(ExpansionMode.NotVisible)]
        public DesignExpression BarLength
        {
            get { return GetDataValue(0); }
        }

        [Comparable(ExpansionMode.VisibleOnly)]
        [Expandable(ExpansionMode.NotVisible)]
        public  DesignExpression XValue
        {
            get { return GetDataValue(0); }
        }

        [Comparable(ExpansionMode.VisibleOnly)]
        [Expandable(ExpansionMode.NotVisible)]
        public DesignExpression YValue
        {
            get 
            {
                DesignChart chart;
                // YValue reads index 0 for Bubble and Radar charts and index 1 for every other
                // chart type; without a DesignChart ancestor it is null even when data values
                // exist.
                if (TryFindAncestor(out chart))
                {
                    if (chart.Type == ChartTypeEnum.Bubble || chart.Type == ChartTypeEnum.Radar)
                        return GetDataValue(0);

                    return GetDataValue(1);
                }
                return null;
            }
        }

        [Comparable(ExpansionMode.VisibleOnly)]
        [Expandable(ExpansionMode.NotVisible)]
        public DesignExpression BubbleSize
        {
            // Third data value of the first data point; it is null when that point has fewer than
            // three values.
            get { return GetDataValue(2); }
        }

        [Comparable(ExpansionMode.VisibleOnly)]
        [Expandable(ExpansionMode.NotVisible)]
        public DesignExpression PieSliceSize
        {
            get { return GetDataValue(0); }
        }

        [Comparable(ExpansionMode.VisibleOnly)]
        [Expandable(ExpansionMode.NotVisible)]
        public DesignExpression DoughnutSliceSize
        {
            get { return GetDataValue(0); }
        }
        #endregion

        #endregion

        #region Serialization
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("ChartSeries");

            // PlotType is written only when it differs from Auto, so an Auto series has no
            // PlotType element at all.
            if (_rdlChartSeries.PlotType != PlotTypeEnum.Auto)
                writer.WriteElementString("PlotType", _rdlChartSeries.PlotType.ToString());
            // Each remaining setting is passed together with its default value: "Left", false,
            // "Regular" and an empty string.
            RdlPersistenceHelper.Serialize(writer, "YAxis", _rdlChartSeries.YAxis, "Left");
            RdlPersistenceHelper.Serialize(writer, "NoMarker", _rdlChartSeries.NoMarker, false);
            RdlPersistenceHelper.Serialize(writer, "LineSize", _rdlChartSeries.LineSize, "Regular");
            // The property is named Colour, but its value is persisted under the element name
            // "Color".
            RdlPersistenceHelper.Serialize(writer, "Color", _rdlChartSeries.Colour, String.Empty);

            // The data points are written inside the ChartSeries element, after all the scalar
            // settings.
            _Datapoints.ToXml(writer);

            writer.WriteEndElement();
        }
        #endregion

        #region Display control
        internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
        {
            var list = base.GetComparisonProperties(beingExpanded);

            ChartTypeEnum chartType;
            DesignChart chart;
            // With no DesignChart ancestor the type falls back to Area. Area matches none of the
            // tests below, so all seven role properties are removed from the list.
            chartType = TryFindAncestor(out chart) ? chart.Type : ChartTypeEnum.Area;
            if (chartType != ChartTypeEnum.Bar)
                RemoveProperty(list, "ColumnHeight", typeof(DesignExpression));

            if (chartType != ChartTypeEnum.Bar)
                RemoveProperty(list, "BarLength", typeof(DesignExpression));

            // XValue stays in the list only for Scatter charts.
            if (chartType != ChartTypeEnum.Scatter && chartType != ChartTypeEnum.Scatter)
                RemoveProperty(list, "XValue", typeof(DesignExpression));

            // YValue is kept for Bubble, Radar and Scatter charts and removed for every other
            // type.
            if (chartType != ChartTypeEnum.Bubble && chartType != ChartTypeEnum.Radar &&
               chartType != ChartTypeEnum.Scatter && chartType != ChartTypeEnum.Scatter)
                RemoveProperty(list, "YValue", typeof(DesignExpression));

            if (chartType != ChartTypeEnum.Scatter)
                RemoveProperty(list, "BubbleSize", typeof(DesignExpression));

            // Example: for a Pie chart, every test except this one and the one below removes its
            // property, and this test keeps PieSliceSize. The Doughnut test below then removes
            // DoughnutSliceSize, so PieSliceSize is the only role property left.
            if (chartType != ChartTypeEnum.Pie)
                RemoveProperty(list, "PieSliceSize", typeof(DesignExpression));

            if (chartType != ChartTypeEnum.Doughnut)
                RemoveProperty(list, "DoughnutSliceSize", typeof(DesignExpression));

            return list;
        }
        #endregion

        #region Implementation
        DesignExpression GetDataValue(int index)
        {
            // Only the first data point is consulted. Example: with one point holding two values,
            // index 1 returns the second value's expression and index 2 returns null; with no
            // points, every index returns null.
            if (_Datapoints.Count > 0 && _Datapoints[0].DataValues.Count > index)
                return _Datapoints[0].DataValues[index].Value;
            return null;
        }
        #endregion
    }
}
