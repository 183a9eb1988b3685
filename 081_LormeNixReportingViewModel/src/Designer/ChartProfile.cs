/*
 * Describes how the chart data editor should present its chart: the tab and field labels to show,
 * looked up from resources, and three flags saying whether the chart groups by categories, plots
 * coordinates, and shows a bubble size. RefreshData derives all of these from the chart's Type,
 * with one case per supported type, and the constructor runs it once. ChartDataViewModel reads
 * PlotsCoordinates and ShowBubbleSize to decide how many value slots it builds and validates, and
 * ValueExpressionLabel for its error text. Type is read only when RefreshData runs, so after the
 * chart's type changes the profile must be refreshed before ChartDataViewModel.RefreshData.
 */
using System.Xml.Schema;
using LormeNix.Reporting.DesignerModel.Layout;
using System;
using System.Xml.Serialization;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// This is a container class for the label on each tab of the Chart Data editor.
    /// </summary>
    public class ChartProfile
    {
        /// <summary>
        /// True for Bar, Column, Line, Area, Pie and Doughnut; false for Scatter and Bubble.
        /// </summary>
        private bool _usesCategories;
        /// <summary>
        /// Set by every category type, set to empty by Bubble and not set at all by Scatter.
        /// </summary>
        private string _categoryTabLabel;
        private string _seriesTabLabel;
        /// <summary>
        /// Shown for the main value field; ChartDataViewModel also strips and lowercases it for its
        /// must-be-set message.
        /// </summary>
        private string _valueExpressionLabel;
        private string _seriesColourLabel;
        /// <summary>
        /// True only for Scatter and Bubble; it makes ChartDataViewModel add and validate a second
        /// value slot.
        /// </summary>
        private bool _plotsCoordinates;
        /// <summary>
        /// True only for Bubble, which also sets _plotsCoordinates, so the bubble slot always lands
        /// at index 2 of the value list.
        /// </summary>
        private bool _showBubbleSize;
        /// <summary>
        /// The chart object never changes; only its Type is reread by RefreshData.
        /// </summary>
        private readonly DesignChart _chart;

        /// <summary>
        /// Gets the chart.
        /// </summary>
        /// <value>The chart.</value>
        public DesignChart Chart
        {
            get { return _chart; }
        }

        /// <summary>
        /// Gets the CategoryTabLabel.
        /// </summary>
        /// <value>The category tab label.</value>
        public string CategoryTabLabel
        {
            get { return _categoryTabLabel; }
        }

        /// <summary>
        /// Gets the SeriesTabLabel.
        /// </summary>
        /// <value>The series tab label.</value>
        public string SeriesTabLabel
        {
            get { return _seriesTabLabel; }
        }

        /// <summary>
        /// Gets the SeriesColourLabel.
        /// </summary>
        /// <value>The color of the series.</value>
        public string SeriesColourLabel
        {
            get { return _seriesColourLabel; }
        }

        /// <summary>
        /// Gets the ValueExpressionLabel.
        /// </summary>
        /// <value>The value expression label.</value>
        public string ValueExpressionLabel
        {
            get { return _valueExpressionLabel; }
        }

        /// <summary>
        /// Gets the UsesCategories.
        /// </summary>
        /// <value><c>true</c> if [uses categories]; otherwise, <c>false</c>.</value>
        public bool UsesCategories
        {
            get { return _usesCategories; }
        }


        /// <summary>
        /// Gets the PlotsCoordinates.
        /// </summary>
        /// <value><c>true</c> if [plots coordinates]; otherwise, <c>false</c>.</value>
        public bool PlotsCoordinates
        {
            get { return _plotsCoordinates; }
        }

        /// <summary>
        /// Gets the ShowBubbleSize.
        /// </summary>
        /// <value><c>true</c> if [show bubble size]; otherwise, <c>false</c>.</value>
        public bool ShowBubbleSize
        {
            get { return _showBubbleSize; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartProfile"/> class.
        /// </summary>
        /// <param name="chart">The chart.</param>
        public ChartProfile(DesignChart chart)
        {
            _chart = chart;
            // Runs at once so the labels and flags are filled in as soon as the profile exists.
            RefreshData();
        }

        /// <summary>
        /// Updates the information about the type of chart which is being edited.
        /// </summary>
        public void RefreshData()
        {
            // Each case sets all three flags, so after a supported type the flags never carry over
            // from an earlier type. The labels are looked up again on every call.
            switch (_chart.Type)
            {
                // A type with no case keeps whatever was there before: false and null on a fresh
                // profile, or the previous type's values after a refresh.
                default:
                    break;
                // Bar is the only category type that takes the Y grouping tab label; Column, Line
                // and Area take the X grouping one.
                case ChartTypeEnum.Bar:
                    {
                        _usesCategories = true;
                        _showBubbleSize = false;
                        _plotsCoordinates = false;
                        _categoryTabLabel = ReportingResourceHelper.GetResourceString("EditChartData_YGroupingTabLabel");
                        _seriesTabLabel = ReportingResourceHelper.GetResourceString("EditChartData_BarGroupingTabLabel");
                        _seriesColourLabel = ReportingResourceHelper.GetResourceString("EditChartData_BarColourLabel");
                        _valueExpressionLabel = ReportingResourceHelper.GetResourceString("EditChartData_BarLengthsLabel");
                        break;
                    }
                case ChartTypeEnum.Column:
                    {
                        _usesCategories = true;
                        _showBubbleSize = false;
                        _plotsCoordinates = false;
                        _categoryTabLabel = ReportingResourceHelper.GetResourceString("EditChartData_XGroupingTabLabel");
                        _seriesTabLabel = ReportingResourceHelper.GetResourceString("EditChartData_ColumnGroupingTabLabel");
                        _seriesColourLabel = ReportingResourceHelper.GetResourceString("EditChartData_ColumnColourLabel");
                        _valueExpressionLabel = ReportingResourceHelper.GetResourceString("EditChartData_ColumnHeightsLabel");
                        break;
                    }
                // Line, Area, Scatter and Bubble share the Y value label for the value field,
                // while Bar, Column, Pie and Doughnut each use their own key.
                case ChartTypeEnum.Line:
                    {
                        _usesCategories = true;
                        _showBubbleSize = false;
                        _plotsCoordinates = false;
                        _categoryTabLabel = ReportingResourceHelper.GetResourceString("EditChartData_XGroupingTabLabel");
                        _seriesTabLabel = ReportingResourceHelper.GetResourceString("EditChartData_LineGroupingTabLabel");
                        _seriesColourLabel = ReportingResourceHelper.GetResourceString("EditChartData_LineColourLabel");
                        _valueExpressionLabel = ReportingResourceHelper.GetResourceString("EditChartData_YValueLabel");
                        break;
                    }
                case ChartTypeEnum.Area:
                    {
                        _usesCategories = true;
                        _showBubbleSize = false;
                        _plotsCoordinates = false;
                        _categoryTabLabel = ReportingResourceHelper.GetResourceString("EditChartData_XGroupingTabLabel");
                        _seriesTabLabel = ReportingResourceHelper.GetResourceString("EditChartData_AreaGroupingTabLabel");
                        _seriesColourLabel = ReportingResourceHelper.GetResourceString("EditChartData_AreaColourLabel");
                        _valueExpressionLabel = ReportingResourceHelper.GetResourceString("EditChartData_YValueLabel");
                        break;
                    }
                // Pie and Doughnut differ from each other only in their resource keys; their flags
                // match the other category types.
                case ChartTypeEnum.Pie:
                    {
                        _usesCategories = true;
                        _showBubbleSize = false;
                        _plotsCoordinates = false;
                        _categoryTabLabel = ReportingResourceHelper.GetResourceString("EditChartData_PieChartGrouping");
                        _seriesTabLabel = ReportingResourceHelper.GetResourceString("EditChartData_PieSliceGrouping");
                        _seriesColourLabel = ReportingResourceHelper.GetResourceString("EditChartData_PieSliceColourLabel");
                        _valueExpressionLabel = ReportingResourceHelper.GetResourceString("EditChartData_PieSliceSizeLabel");
                        break;
                    }
                case ChartTypeEnum.Doughnut:
                    {
                        _usesCategories = true;
                        _showBubbleSize = false;
                        _plotsCoordinates = false;
                        _categoryTabLabel = ReportingResourceHelper.GetResourceString("EditChartData_DoughnutChartGrouping");
                        _seriesTabLabel = ReportingResourceHelper.GetResourceString("EditChartData_DoughnutSliceGrouping");
                        _seriesColourLabel = ReportingResourceHelper.GetResourceString("EditChartData_DoughnutSliceColourLabel");
                        _valueExpressionLabel = ReportingResourceHelper.GetResourceString("EditChartData_DoughnutSliceSizeLabel");
                        break;
                    }
                // Scatter leaves _categoryTabLabel untouched, so after a refresh from a category
                // type the old label is still returned by CategoryTabLabel.
                case ChartTypeEnum.Scatter:
                    {
                        _usesCategories = false;
                        _showBubbleSize = false;
                        _plotsCoordinates = true;
                        _seriesTabLabel = ReportingResourceHelper.GetResourceString("EditChartData_PointGroupingTabLabel");
                        _seriesColourLabel = ReportingResourceHelper.GetResourceString("EditChartData_PointSeriesColourLabel");
                        _valueExpressionLabel = ReportingResourceHelper.GetResourceString("EditChartData_YValueLabel");
                        break;
                    }
                // Bubble is the only type with ShowBubbleSize true, so it is the only one for
                // which ChartDataViewModel builds three slots.
                case ChartTypeEnum.Bubble:
                    {
                        _usesCategories = false;
                        _showBubbleSize = true;
                        _plotsCoordinates = true;
                        _seriesTabLabel = ReportingResourceHelper.GetResourceString("EditChartData_BubbleGroupingTabLabel");
                        _seriesColourLabel = ReportingResourceHelper.GetResourceString("EditChartData_BubbleSeriesColourLabel");
                        _valueExpressionLabel = ReportingResourceHelper.GetResourceString("EditChartData_YValueLabel");
                        _categoryTabLabel = String.Empty;
                        break;
                    }
            }
        }
    }
}
