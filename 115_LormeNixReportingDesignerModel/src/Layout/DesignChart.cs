/*
 * Wraps an RDL chart element for the report designer. The constructor fills in any missing chart
 * parts, builds a design-time wrapper over each one and lays out the title, legend, plot area,
 * axes and axis titles inside the chart's canvas rectangle. New charts come from CreateInstance,
 * either from a default one-series column template or from wizard options written with an
 * XmlWriter, and ToXml writes the chart back out from the wrappers. Setting Type stores the new
 * type and then calls OnChartTypeChange, which corrects the subtype and then either swaps the axes
 * or rebuilds the category, series and data blocks through UpdateChartData. Width and height
 * changes and child property changes rerun RecalculateLayout before the visuals are refreshed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using System.Security;
using System.Text;
using System.Xml;

using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;

namespace LormeNix.Reporting.DesignerModel.Layout
{
    /// <summary>
    /// Design-time chart that keeps the RDL Chart it was built from plus one wrapper per chart
    /// part, each wrapper built over the matching member of _rdlChart. UpdateChartData and
    /// UpdateCustomPalette replace the RDL member and its wrapper together, so code that changes
    /// the data structure should go through them and not assign either side alone.
    /// </summary>
    [Serializable]
    public class DesignChart : DesignDataRegion
    {
        #region Constants

        // Default chart size
        const double _defaultChartWidth = 576;
        /// <summary>
        /// Default size for a new chart in the same units as the canvas sizes. CreateInstance caps
        /// each default at the maximum the parent allows: a parent that allows only 300 in height
        /// gives Math.Min(384, 300) = 300.
        /// </summary>
        const double _defaultChartHeight = 384;

        // Default chart caption style RDL fragments
        const string _defaultTitleStyleRdl =
            "<Style>\r\n" +
            "        <FontWeight>Bold</FontWeight>\r\n" +
            "        <TextDecoration>Underline</TextDecoration>\r\n" +
            "        <TextAlign>Center</TextAlign>\r\n" +
            "      </Style>";

        /// <summary>
        /// Same as the default title style plus 2pt of bottom padding. GetDefaultTitleStyleRdl
        /// picks it for the axis-based types (Area, Bar, Column, Line, Scatter, StackedColumn), so
        /// their title sits a little further from the plot.
        /// </summary>
        const string _chartWithGridlinesTitleStyleRdl =
            "<Style>\r\n" +
            "        <FontWeight>Bold</FontWeight>\r\n" +
            "        <TextDecoration>Underline</TextDecoration>\r\n" +
            "        <TextAlign>Center</TextAlign>\r\n" +
            "        <PaddingBottom>2pt</PaddingBottom>\r\n" +
            "      </Style>";

        // Default chart axis styling RDL fragments
        const string _verticalCategoryAxisRdl =
            "<CategoryAxis>\r\n" +
            "      <Axis>\r\n" +
            "        <Visible>true</Visible>\r\n" +
            "        <Style>\r\n" +
            "          <TextAlign>Right</TextAlign>\r\n" +
            "          <VerticalAlign>Middle</VerticalAlign>\r\n" +
            "          <PaddingLeft>2pt</PaddingLeft>\r\n" +
            "          <PaddingRight>4pt</PaddingRight>\r\n" +
            "        </Style>\r\n" +
            "        <Title>\r\n" +
            "          <Style>\r\n" +
            "            <TextAlign>Center</TextAlign>\r\n" +
            "            <VerticalAlign>Middle</VerticalAlign>\r\n" +
            "          </Style>\r\n" +
            "          <Caption>Categories</Caption>\r\n" +
            "          <TextRotation>90</TextRotation>\r\n" +
            "        </Title>\r\n" +
            "        <MajorTickMarks>Outside</MajorTickMarks>\r\n" +
            "        <MajorGridLines>\r\n" +
            "          <ShowGridLines>true</ShowGridLines>\r\n" +
            "        </MajorGridLines>\r\n" +
            "      </Axis>\r\n" +
            "    </CategoryAxis>";

        /// <summary>
        /// Category axis used when categories run along the bottom: Column, Area, Line, Scatter,
        /// StackedColumn and any unlisted type. Its title is not rotated, unlike the vertical
        /// variant above, which Bar uses and which rotates its title 90 degrees and right-aligns
        /// the labels.
        /// </summary>
        const string _horizontalCategoryAxisRdl =
            "<CategoryAxis>\r\n" +
            "      <Axis>\r\n" +
            "        <Visible>true</Visible>\r\n" +
            "        <Style>\r\n" +
            "          <TextAlign>Center</TextAlign>\r\n" +
            "          <PaddingTop>2pt</PaddingTop>\r\n" +
            "          <PaddingBottom>2pt</PaddingBottom>\r\n" +
            "        </Style>\r\n" +
            "        <Title>\r\n" +
            "          <Style>\r\n" +
            "            <TextAlign>Center</TextAlign>\r\n" +
            "          </Style>\r\n" +
            "          <Caption>Categories</Caption>\r\n" +
            "        </Title>\r\n" +
            "        <MajorTickMarks>Outside</MajorTickMarks>\r\n" +
            "        <MajorGridLines>\r\n" +
            "          <ShowGridLines>true</ShowGridLines>\r\n" +
            "        </MajorGridLines>\r\n" +
            "      </Axis>\r\n" +
            "    </CategoryAxis>";

        /// <summary>
        /// Category axis for Pie and Pyramid. It keeps the visible flag, tick marks and gridline
        /// settings of the other variants but drops padding and vertical alignment.
        /// </summary>
        const string _pieChartCategoryAxisRdl =
            "<CategoryAxis>\r\n" +
            "      <Axis>\r\n" +
            "        <Visible>true</Visible>\r\n" +
            "        <Style>\r\n" +
            "          <TextAlign>Center</TextAlign>\r\n" +
            "        </Style>\r\n" +
            "        <Title>\r\n" +
            "          <Style>\r\n" +
            "            <TextAlign>Center</TextAlign>\r\n" +
            "          </Style>\r\n" +
            "          <Caption>Categories</Caption>\r\n" +
            "        </Title>\r\n" +
            "        <MajorTickMarks>Outside</MajorTickMarks>\r\n" +
            "        <MajorGridLines>\r\n" +
            "          <ShowGridLines>true</ShowGridLines>\r\n" +
            "        </MajorGridLines>\r\n" +
            "      </Axis>\r\n" +
            "    </CategoryAxis>";

        /// <summary>
        /// Value axis used when values run up the side, for the same types that get the horizontal
        /// category axis. Labels are right-aligned and the "Values" title is rotated 90 degrees.
        /// </summary>
        const string _verticalValueAxisRdl =
            "<ValueAxis>\r\n" +
            "      <Axis>\r\n" +
            "        <Visible>true</Visible>\r\n" +
            "        <Style>\r\n" +
            "          <TextAlign>Right</TextAlign>\r\n" +
            "          <PaddingLeft>2pt</PaddingLeft>\r\n" +
            "          <PaddingRight>2pt</PaddingRight>\r\n" +
            "        </Style>\r\n" +
            "        <Title>\r\n" +
            "          <Style>\r\n" +
            "            <TextAlign>Center</TextAlign>\r\n" +
            "            <VerticalAlign>Middle</VerticalAlign>\r\n" +
            "          </Style>\r\n" +
            "          <Caption>Values</Caption>\r\n" +
            "          <TextRotation>90</TextRotation>\r\n" +
            "        </Title>\r\n" +
            "        <MajorTickMarks>Outside</MajorTickMarks>\r\n" +
            "        <MajorGridLines>\r\n" +
            "          <ShowGridLines>true</ShowGridLines>\r\n" +
            "        </MajorGridLines>\r\n" +
            "      </Axis>\r\n" +
            "    </ValueAxis>";

        /// <summary>
        /// Value axis for Bar, where values run along the bottom. It has top and bottom padding and
        /// an unrotated title, mirroring the horizontal category axis.
        /// </summary>
        const string _horizontalValueAxisRdl =
            "<ValueAxis>\r\n" +
            "      <Axis>\r\n" +
            "        <Visible>true</Visible>\r\n" +
            "        <Style>\r\n" +
            "          <TextAlign>Center</TextAlign>\r\n" +
            "          <PaddingTop>2pt</PaddingTop>\r\n" +
            "          <PaddingBottom>2pt</PaddingBottom>\r\n" +
            "        </Style>\r\n" +
            "        <Title>\r\n" +
            "          <Style>\r\n" +
            "            <TextAlign>Center</TextAlign>\r\n" +
            "            <VerticalAlign>Middle</VerticalAlign>\r\n" +
            "          </Style>\r\n" +
            "          <Caption>Values</Caption>\r\n" +
            "        </Title>\r\n" +
            "        <MajorTickMarks>Outside</MajorTickMarks>\r\n" +
            "        <MajorGridLines>\r\n" +
            "          <ShowGridLines>true</ShowGridLines>\r\n" +
            "        </MajorGridLines>\r\n" +
            "      </Axis>\r\n" +
            "    </ValueAxis>";

        /// <summary>
        /// Value axis for Pie and Pyramid. Unlike every other axis fragment here it is not visible
        /// and has an empty caption.
        /// </summary>
        const string _pieChartValueAxisRdl =
            "<ValueAxis>\r\n" +
            "      <Axis>\r\n" +
            "        <Visible>false</Visible>\r\n" +
            "        <Style>\r\n" +
            "          <PaddingLeft>4pt</PaddingLeft>\r\n" +
            "        </Style>\r\n" +
            "        <Title>\r\n" +
            "          <Style>\r\n" +
            "            <TextAlign>Center</TextAlign>\r\n" +
            "            <VerticalAlign>Middle</VerticalAlign>\r\n" +
            "          </Style>\r\n" +
            "          <Caption />\r\n" +
            "          <TextRotation>90</TextRotation>\r\n" +
            "        </Title>\r\n" +
            "        <MajorTickMarks>Outside</MajorTickMarks>\r\n" +
            "        <MajorGridLines>\r\n" +
            "          <ShowGridLines>true</ShowGridLines>\r\n" +
            "        </MajorGridLines>\r\n" +
            "      </Axis>\r\n" +
            "    </ValueAxis>";
        #endregion

        #region Fields
        /// <summary>
        /// The RDL chart this item edits. Type, PointWidth and ChartElementOutput have no field of
        /// their own and read and write straight through to it.
        /// </summary>
        private Chart _rdlChart;

        /// <summary>
        /// Subtype expression, typed to ChartSubTypeEnum. OnChartTypeChange rewrites it when it
        /// holds a constant that no longer suits the new chart type.
        /// </summary>
        private DesignExpression _subtype;
        /// <summary>
        /// Category and series groupings. UpdateChartData replaces both, and
        /// RemoveExistingGroupingNames walks them to release their names from the design report.
        /// </summary>
        private DesignSeriesGroupings _seriesGroupings;
        private DesignCategoryGroupings _categoryGroupings;
        /// <summary>
        /// One DesignChartSeries per RDL ChartSeries. PerformSearch and OnChartTypeChange read only
        /// the first series and its first data point.
        /// </summary>
        private DesignChartData _chartData;
        private DesignCategoryAxis _categoryAxis;
        private DesignLegend _legend;
        private DesignExpression _palette;
        /// <summary>
        /// Custom colours. GetCustomPaletteBrushes turns them into brushes, and UpdateCustomPalette
        /// swaps in a whole new collection.
        /// </summary>
        private DesignCustomColours _customPalette;
        private DesignTitle _title;
        private DesignPlotArea _plotArea;
        private DesignValueAxis _valueAxis;
        /// <summary>
        /// Tooltip flags and formats. They are created with no enum type and no change handler, and
        /// ToXml writes them in the "fyi" namespace.
        /// </summary>
        private DesignExpression _showTooltips;
        private DesignExpression _showTooltipsX;
        private DesignExpression _toolTipYFormat;
        private DesignExpression _toolTipXFormat;

        #endregion

        #region Construction

        /// <summary>
        /// Builds the design chart over an existing RDL chart. Each missing RDL part is created on
        /// the RDL object first and then wrapped, so all fifteen wrapper fields are set when the
        /// constructor ends. RecalculateLayout comes last because it reads the title, legend, plot
        /// area and both axes through XAxis and YAxis, and all of these must already exist.
        /// </summary>
        internal DesignChart(BaseDesignItem parent, Chart rdlChart)
            : base(parent, rdlChart)
        {
            // Stored before the checks below, which read and fill members of this same object.
            _rdlChart = rdlChart;

            // Ensure the chart has the mandatory RDL fragments
            if (_rdlChart.CategoryGroupings == null)
                _rdlChart.CategoryGroupings = CreateRDLCategoryGroupings();
            // Each part follows the same pattern: create a default RDL fragment only when the
            // member is null, then wrap whatever is there. A part that was loaded from a report is
            // therefore wrapped as it is.
            _categoryGroupings = new DesignCategoryGroupings(this, _rdlChart.CategoryGroupings);

            if (_rdlChart.SeriesGroupings == null)
                _rdlChart.SeriesGroupings = CreateRDLSeriesGroupings();
            _seriesGroupings = new DesignSeriesGroupings(this, _rdlChart.SeriesGroupings);

            if (_rdlChart.ChartData == null)
                _rdlChart.ChartData = CreateRDLChartData();
            // The chart type is passed to the data wrapper as well, because the layout of data
            // values depends on it. OnChartTypeChange treats value 0 as Y and value 1 as X for
            // line and scatter charts.
            _chartData = new DesignChartData(this, _rdlChart.ChartData, _rdlChart.Type);

            if (_rdlChart.CategoryAxis == null)
                _rdlChart.CategoryAxis = CreateRDLCategoryAxis();
            _categoryAxis = new DesignCategoryAxis(this, _rdlChart.CategoryAxis);

            if (_rdlChart.Legend == null)
                _rdlChart.Legend = CreateRDLLegend();
            _legend = new DesignLegend(this, _rdlChart.Legend);

            if (_rdlChart.Palette == null)
                _rdlChart.Palette = CreateRDLExpression(ExpressionType.Variant);
            _palette = new DesignExpression(this, _rdlChart.Palette, typeof(ChartPaletteEnum));
            // Palette and subtype are the only expressions whose changes trigger
            // OnVisualExpressionChanged, which redraws when the property "Expression" changes.
            _palette.PropertyChanged += OnVisualExpressionChanged;

            if (_rdlChart.CustomColours == null)
                _rdlChart.CustomColours = CreateRDLCustomColours();
            _customPalette = new DesignCustomColours(this, _rdlChart.CustomColours);

            if (_rdlChart.Title == null)
                _rdlChart.Title = CreateRDLTitle();
            _title = new DesignTitle(this, _rdlChart.Title);

            if (_rdlChart.PlotArea == null)
                _rdlChart.PlotArea = CreateRDLPlotArea();
            _plotArea = new DesignPlotArea(this, _rdlChart.PlotArea);

            if (_rdlChart.ValueAxis == null)
                _rdlChart.ValueAxis = CreateRDLValueAxis();
            _valueAxis = new DesignValueAxis(this, _rdlChart.ValueAxis);

            if (_rdlChart.Subtype == null)
                _rdlChart.Subtype = CreateRDLExpression(ExpressionType.Variant);
            _subtype = new DesignExpression(this, _rdlChart.Subtype, typeof(ChartSubTypeEnum));
            _subtype.PropertyChanged += OnVisualExpressionChanged;

            if (_rdlChart._showTooltips == null)
                _rdlChart._showTooltips = CreateRDLExpression(ExpressionType.Boolean);
            // The four tooltip settings use the Boolean expression type and get no change handler.
            // Editing them changes the RDL but does not trigger a redraw here.
            _showTooltips = new DesignExpression(this, _rdlChart._showTooltips);

            if (_rdlChart._showTooltipsX == null)
                _rdlChart._showTooltipsX = CreateRDLExpression(ExpressionType.Boolean);
            _showTooltipsX = new DesignExpression(this, _rdlChart._showTooltipsX);

            if (_rdlChart._ToolTipYFormat == null)
                _rdlChart._ToolTipYFormat = CreateRDLExpression(ExpressionType.Boolean);
            _toolTipYFormat = new DesignExpression(this, _rdlChart._ToolTipYFormat);

            if (_rdlChart._ToolTipXFormat == null)
                _rdlChart._ToolTipXFormat = CreateRDLExpression(ExpressionType.Boolean);
            _toolTipXFormat = new DesignExpression(this, _rdlChart._ToolTipXFormat);

            // Uses canvas sizes. If either side is below 1, the call returns without placing any
            // child.
            RecalculateLayout();

            // Make sure all child's RDL-defaulted and ad-hoc-defaulted properties are left untouched
            ClearInheritHints = true;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Only an actual change of the flag raises OnDesignVisualChanged, and it fires before the
        /// base value is stored. DrawingCommands draws the full chart when the flag is set and only
        /// the chart area when it is not, so the redraw must follow every change.
        /// </summary>
        public override bool IsAnchorSelection
        {
            get { return base.IsAnchorSelection; }
            set
            {
                if (base.IsAnchorSelection != value)
                {
                    OnDesignVisualChanged();
                    base.IsAnchorSelection = value;
                }
            }
        }

        /// <summary>
        /// Returns the current field. UpdateChartData replaces the field with a new collection and
        /// raises "CategoryGroupings", so a collection obtained before that call is no longer the
        /// chart's.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public ObservableCollection<DesignCategoryGrouping> CategoryGroupings { get { return _categoryGroupings; } }

        /// <summary>
        /// Same rule as CategoryGroupings: UpdateChartData replaces the collection and raises
        /// "SeriesGroupings".
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public ObservableCollection<DesignSeriesGrouping> SeriesGroupings { get { return _seriesGroupings; } }
        #endregion

        #region Public Properties
        [Category("DesignerModel_CategoryName_Chart")]
        [Expandable(ExpansionMode.NotVisible)]
        public DesignCategoryAxis CategoryAxis { get { return _categoryAxis; } }

        [Category("DesignerModel_CategoryName_Chart")]
        [Expandable(ExpansionMode.NotVisible)]
        public DesignValueAxis ValueAxis { get { return _valueAxis; } }

        [Category("DesignerModel_CategoryName_Chart")]
        [Description("DesignerModel_DesignChart_Description_ChartData")]
        [Expandable(ExpansionMode.NotVisible)]
        public ObservableCollection<DesignChartSeries> ChartData { get { return _chartData; } }

        /// <summary>
        /// Maps the horizontal axis onto a wrapper. Bar charts run values left to right, so X is
        /// the value axis; every other type, pie included, uses the category axis. The mapping is
        /// evaluated on each read, so it follows Type right after the setter stores a new value.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public DesignAxis XAxis
        {
            get
            {
                return _rdlChart.Type == ChartTypeEnum.Bar ? ValueAxis.Axis : CategoryAxis.Axis;
            }
        }

        /// <summary>
        /// Mirror of XAxis: the category axis for Bar and the value axis for every other type.
        /// RecalculateLayout sizes whatever this returns as the vertical axis strip to the left of
        /// the plot.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public DesignAxis YAxis
        {
            get
            {
                return _rdlChart.Type == ChartTypeEnum.Bar ? CategoryAxis.Axis : ValueAxis.Axis;
            }
        }

        [Category("DesignerModel_CategoryName_Chart")]
        [Expandable(ExpansionMode.NotVisible)]
        public DesignLegend Legend { get { return _legend; } }

        /// <summary>
        /// Shown in the property grid through PaletteConverter and refreshed in live preview.
        /// Changes to its expression redraw the chart through OnVisualExpressionChanged.
        /// </summary>
        [Category("DesignerModel_CategoryName_Chart")]
        [Description("DesignerModel_DesignChart_Description_Palette")]
        [TypeConverter(typeof(PaletteConverter))]
        [Expandable(ExpansionMode.VisibleOnly)]
        [Priority(40)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignExpression Palette { get { return _palette; } }

        /// <summary>
        /// Edited as a whole collection through UpdateCustomPalette, which replaces this object. A
        /// reference kept by a caller stops reflecting the chart after such an update.
        /// </summary>
        [Category("DesignerModel_CategoryName_Chart")]
        [Comparable(ExpansionMode.NotVisible)]
        [Description("DesignerModel_DesignChart_Description_CustomPalette")]
        [Expandable(ExpansionMode.VisibleOnly)]
        [Priority(41)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public ObservableCollection<DesignCustomColour> CustomPalette { get { return _customPalette; } }

        /// <summary>
        /// Stored directly on the RDL chart. ToXml writes it with 0 as its default, and an
        /// unchanged value raises no notification.
        /// </summary>
        [Category("DesignerModel_CategoryName_Chart")]
        [Expandable(ExpansionMode.NotVisible)]
        [Priority(90)]
        public int PointWidth
        {
            get { return _rdlChart.PointWidth; }
            set
            {
                if (_rdlChart.PointWidth != value)
                {
                    _rdlChart.PointWidth = value;
                    OnPropertyChanged("PointWidth");
                }
            }
        }

        /// <summary>
        /// Title wrapper. RecalculateLayout stretches it across the full chart width at the top,
        /// with its height taken from its MaximumSize and kept to at least 10.
        /// </summary>
        [Category("DesignerModel_CategoryName_DataRegion")]
        [Comparable(ExpansionMode.NotVisible)]
        [Description("DesignerModel_DesignChart_Description_ChartData")]
        [Expandable(ExpansionMode.VisibleOnly)]
        [Priority(15)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignTitle ChartTitle { get { return _title; } }

        [Expandable(ExpansionMode.NotVisible)]
        public DesignPlotArea PlotArea { get { return _plotArea; } }
        #endregion

        #region Designer Properties
        /// <summary>
        /// Setter captures the old type before overwriting it, because OnChartTypeChange needs
        /// both. The new type is stored before that call, so XAxis, YAxis and DesignChartData
        /// creation inside it already use the new type.
        /// </summary>
        [CategoryPriority(15)]
        [Category("DesignerModel_CategoryName_Chart")]
        [Comparable(ExpansionMode.VisibleOnly, false)]
        [Description("DesignerModel_DesignChart_Description_Type")]
        [TypeConverter(typeof(ChartTypeConverter))]
        [Expandable(ExpansionMode.VisibleOnly)]
        [Priority(10)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public ChartTypeEnum Type
        {
            get { return _rdlChart.Type; }
            set
            {
                if (_rdlChart.Type != value)
                {
                    var oldType = _rdlChart.Type;
                    _rdlChart.Type = value;
                    OnChartTypeChange(oldType, value);
                }
            }
        }

        /// <summary>
        /// Subtype expression. OnChartTypeChange may overwrite it with a subtype that is valid for
        /// the new type, but only when it holds a constant.
        /// </summary>
        [Expandable(ExpansionMode.VisibleOnly)]
        [Category("DesignerModel_CategoryName_Chart")]
        [Description("DesignerModel_DesignChart_Description_SubType")]
        [TypeConverter(typeof(ChartSubTypeConverter))]
        [Priority(20)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignExpression SubType { get { return _subtype; } }

        /// <summary>
        /// Written by ToXml only when it differs from ChartElementOutputEnum.Output, so Output is
        /// never emitted explicitly.
        /// </summary>
        [Expandable(ExpansionMode.VisibleOnly)]
        [Category("DesignerModel_CategoryName_XML")]
        [Description("DesignerModel_DesignChart_Description_ChartElementOutput")]
        public ChartElementOutputEnum ChartElementOutput
        {
            get { return _rdlChart.ChartElementOutput; }
            set
            {
                if (_rdlChart.ChartElementOutput != value)
                {
                    _rdlChart.ChartElementOutput = value;
                    OnPropertyChanged("ChartElementOutput");
                }
            }
        }

        /// <summary>
        /// The tooltip properties are hidden from expansion. Their Priority values order them as
        /// ShowToolTips (50), ShowToolTipsX (60), ToolTipsXFormat (70) and ToolTipsYFormat (80).
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        [Category("DesignerModel_CategoryName_Chart")]
        [Priority(50)]
        public DesignExpression ShowToolTips { get { return _showTooltips; } }

        [Expandable(ExpansionMode.NotVisible)]
        [Category("DesignerModel_CategoryName_Chart")]
        [Priority(60)]
        public DesignExpression ShowToolTipsX { get { return _showTooltipsX; } }

        [Expandable(ExpansionMode.NotVisible)]
        [Category("DesignerModel_CategoryName_Chart")]
        [Priority(80)]
        public DesignExpression ToolTipsYFormat { get { return _toolTipYFormat; } }

        [Expandable(ExpansionMode.NotVisible)]
        [Category("DesignerModel_CategoryName_Chart")]
        [Priority(70)]
        public DesignExpression ToolTipsXFormat { get { return _toolTipXFormat; } }
        #endregion

        #region Drawing

        /// <summary>
        /// Builds a fresh list and a fresh ChartDrawingHelper on every read, so nothing is cached
        /// between redraws. The anchor-selected chart gets the full drawing; any other state draws
        /// only the chart area.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override ICollection<DrawCommand> DrawingCommands
        {
            get
            {
                // Create a new set of draw commands
                var drawCommands = new List<DrawCommand>();

                // Resolve style now
                var resolvedStyle = ResolvedStyle;

                var chartDrawingHelper = new ChartDrawingHelper(this);

                if (IsAnchorSelection)
                {
                    // Draw complete chart
                    chartDrawingHelper.DrawChart(drawCommands);
                }
                else
                {
                    // Draw simplified chart without plot area, axis and data (to improve performance)
                    chartDrawingHelper.DrawChartArea(drawCommands);
                }

                return drawCommands;
            }
        }

        /// <summary>
        /// A new list on each read, in the order title, plot area, legend, X axis, Y axis. The axes
        /// are resolved through XAxis and YAxis, so for Bar the value axis appears fourth.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override List<VisualDesignItem> VisualChildren
        {
            get
            {
                return new List<VisualDesignItem>()
                    {
                        _title,
                        _plotArea,
                        _legend,
                        XAxis,
                        YAxis
                    };
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Builds a new chart. Without ChartCreationOptions it fills a fixed template that has one
        /// dynamic category grouping, one series with one empty value, both axes, a legend and a
        /// title. With options it writes the RDL from the wizard's choices. Parts missing from
        /// either source, such as PlotArea, are filled in by the constructor.
        /// </summary>
        public static DesignChart CreateInstance(CreationParameters createParams)
        {
            // A null result, either because no extra parameters were passed or because they are of
            // another type, selects the default template.
            var options = createParams.ExtraParameters as ChartCreationOptions;

            XmlNode chartNode;

            // Default
            if (options == null)
            {
                // Base names come from resources and are made unique against the report below
                // before they fill the {0}, {1} and {2} placeholders.
                var defaultName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignChart_DefaultName");
                var defaultVirtualCategoryName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignDynamicCategory_DefaultName");
                var defaultVirtualSeriesName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignDynamicSeries_DefaultName");

                // A 1 dimension column chart with 1 series
                string defaultChartRdlTemplate =
                    "<Chart Name=\"{0}\">\r\n" +
                    "    <Type>Column</Type>\r\n" +
                    "    <CategoryGroupings>\r\n" +
                    "      <CategoryGrouping>\r\n" +
                    "        <DynamicCategories>\r\n" +
                    "          <Grouping Name=\"{1}\">\r\n" +
                    "            <GroupExpressions>\r\n" +
                    "              <GroupExpression/>\r\n" +
                    "            </GroupExpressions>\r\n" +
                    "          </Grouping>\r\n" +
                    "        </DynamicCategories>\r\n" +
                    "      </CategoryGrouping>\r\n" +
                    "    </CategoryGroupings>" +
                    GetDefaultCategoryAxisRdl(ChartTypeEnum.Column) +
                    "<ChartData>\r\n" +
                    "      <ChartSeries>\r\n" +
                    "        <DataPoints>\r\n" +
                    "          <DataPoint>\r\n" +
                    "            <DataValues>\r\n" +
                    "              <DataValue>\r\n" +
                    "                <Value/>\r\n" +
                    "              </DataValue>\r\n" +
                    "            </DataValues>\r\n" +
                    "          </DataPoint>\r\n" +
                    "        </DataPoints>\r\n" +
                    "      </ChartSeries>\r\n" +
                    "    </ChartData>" +
                    GetDefaultValueAxisRdl(ChartTypeEnum.Column) +
                    "<Legend>\r\n" +
                    "      <Visible>true</Visible>\r\n" +
                    "      <Style>\r\n" +
                    "        <PaddingLeft>4pt</PaddingLeft>\r\n" +
                    "      </Style>\r\n" +
                    "      <Position>RightCenter</Position>\r\n" +
                    "    </Legend>\r\n" +
                    "    <Title>" +
                    GetDefaultTitleStyleRdl(ChartTypeEnum.Column) +
                    "<Caption>Chart Title</Caption>\r\n" +
                    "    </Title>\r\n" +
                    "    <SeriesGroupings>\r\n" +
                    "      <SeriesGrouping>\r\n" +
                    "        <DynamicSeries>\r\n" +
                    "          <Grouping Name=\"{2}\">\r\n" +
                    "            <GroupExpressions>\r\n" +
                    "              <GroupExpression/>\r\n" +
                    "            </GroupExpressions>\r\n" +
                    "          </Grouping>\r\n" +
                    "        </DynamicSeries>\r\n" +
                    "      </SeriesGrouping>\r\n" +
                    "    </SeriesGroupings>\r\n" +
                    "  </Chart>";


                // Item names and grouping names are tracked separately on the design report, so
                // the chart name and the two grouping names come from different generators.
                var report = createParams.VisualParent.GetDesignReport();
                var designItemNames = report.DesignItemNames;
                var groupingNames = report.DesignGroupingNames;

                // Names reserved within this call. The category name is added before the series
                // name is generated, so the second GenerateVirtualName call receives it.
                var virtualNames = new HashSet<String>();

                var chartName = designItemNames.GenerateName(defaultName, true);
                var virtualCategoryName = groupingNames.GenerateVirtualName(defaultVirtualCategoryName, virtualNames);
                virtualNames.Add(virtualCategoryName);
                var virtualSeriesName = groupingNames.GenerateVirtualName(defaultVirtualSeriesName, virtualNames);

                // {0} becomes the chart's Name attribute, {1} the category grouping name and {2}
                // the series grouping name, in that order inside the template.
                var defaultChartRdl = string.Format(defaultChartRdlTemplate, chartName, virtualCategoryName, virtualSeriesName);

                chartNode = ObservableItem.CreateRDLFragment(defaultChartRdl);
            }
            // Use the parameters passed from the chart wizard to define the new chart
            else
            {
                // Wizard path; the axis and title styles still come from the same per-type
                // constants as the default template.
                chartNode = CreateChartFromOptions(createParams, options);
            }

            // Create the chart
            var rdlChart = new Chart(createParams.VisualParent.GetOwnerReport(), createParams.VisualParent.Link, chartNode);
            // Wrapped with the visual parent as the design parent. The constructor adds PlotArea,
            // Palette, Subtype, custom colours and the tooltip expressions, none of which the
            // default template contains.
            var chart = new DesignChart(createParams.VisualParent, rdlChart);

            // Runs before sizing so the sizing step can rely on the item being set up under its
            // parent, including IsArrangedByParent.
            chart.InitialiseCreatedItem(createParams);

            // Default size and position for new chart (subject to parent size & position limitations)
            if (createParams.HasDefaultSize)
            {
                // Each default is capped by the parent's limit. With a limit of 400 wide and 500
                // high the chart becomes 400 by 384.
                var maxAllowedHeight = LayoutDesignItem.CalculateMaxAllowedHeight(createParams, _defaultChartHeight);
                var maxAllowedWidth = LayoutDesignItem.CalculateMaxAllowedWidth(createParams, _defaultChartWidth);

                // If parent has layout, set layout size
                if (chart.IsArrangedByParent)
                {
                    // Parent-arranged items are sized through layout values. The canvas sizes are
                    // not set in this branch, so the layout is recalculated from the layout sizes.
                    chart.Height.LayoutValue = Math.Min(_defaultChartHeight, maxAllowedHeight);
                    chart.Width.LayoutValue = Math.Min(_defaultChartWidth, maxAllowedWidth);
                    chart.RecalculateLayout(true);
                }
                else
                {
                    // Free-placed items take canvas sizes. When FillParentBoundaries is set the
                    // width is left as it is, and only the height gets the default.
                    chart.CanvasHeight = Math.Min(_defaultChartHeight, maxAllowedHeight);
                    if (!createParams.FillParentBoundaries)
                        chart.CanvasWidth = Math.Min(_defaultChartWidth, maxAllowedWidth);
                }
            }

            return chart;
        }

        /// <summary>
        /// Replaces the whole palette: it serializes the given colours into a new CustomColours RDL
        /// node, runs FinalPass on it, stores it on the RDL chart and wraps it in a new collection
        /// before raising "CustomPalette". Callers pass the full desired list, not a change set.
        /// </summary>
        internal void UpdateCustomPalette(ObservableCollection<DesignCustomColour> updatedValues)
        {
            var customColoursNode = ObservableItem.CreateRDLCollection("CustomColours", updatedValues);
            var customColours = new CustomColours(this.GetOwnerReport(), this.Link, customColoursNode);
            customColours.FinalPass();
            _rdlChart.CustomColours = customColours;
            _customPalette = new DesignCustomColours(this, customColours);
            OnPropertyChanged("CustomPalette");
        }

        /// <summary>
        /// Returns one solid brush per custom colour, in collection order, so three colours give
        /// three brushes. An empty palette returns a single white brush, so callers always get at
        /// least one entry to cycle through.
        /// </summary>
        internal Brush[] GetCustomPaletteBrushes()
        {
            Brush[] palette;
            if (_customPalette.Count > 0)
            {
                palette = new Brush[_customPalette.Count];
                var i = 0;
                foreach (var designCustomColour in _customPalette)
                    palette[i++] = PageDrawingHelper.FindSolidBrush(designCustomColour.DesignTimeColor);
            }
            else
            {
                palette = new Brush[] { Brushes.White };
            }
            return palette;
        }
        
        #endregion

        #region Persistence

        /// <summary>
        /// Writes a complete Chart element from wizard options in this order: Name, DataSetName,
        /// Type, Subtype, Palette, Filters, groupings, ChartData, both axes, Legend and Title. It
        /// is then parsed back into an RDL node. Optional blocks are skipped when their option is
        /// null or, for filters, empty; the axis fragments are always written.
        /// </summary>
        private static XmlNode CreateChartFromOptions(CreationParameters createParams, ChartCreationOptions options)
        {
            var sb = new StringBuilder();

            // The writer is disposed before sb is read, which flushes everything it buffered into
            // the builder.
            using (var writer = XmlWriter.Create(sb))
            {
                writer.WriteStartElement("Chart");
                writer.WriteAttributeString("Name", options.Name);

                // Element: DataSetName
                if (!String.IsNullOrWhiteSpace(options.DataSetName))
                    writer.WriteElementString("DataSetName", options.DataSetName);

                // Element: Type
                writer.Serialize("Type", options.ChartType.ToString());

                // Element: SubType
                writer.Serialize("Subtype", options.Subtype, "Plain");

                // Element: Palette
                writer.Serialize("Palette", options.Palette, "Default");

                // Block: Filters
                if (options.Filters.Count > 0)
                {
                    // An empty filter list writes no Filters element at all, not an empty one.
                    writer.WriteStartElement("Filters");
                    foreach (var filter in options.Filters)
                        filter.ToXml(writer);
                    writer.WriteEndElement();
                }

                // Block: CategoryGroupings
                WriteCategoriesGroupingsBlock(writer, options.Categories);

                //Block: SeriesGroupings
                WriteSeriesGroupingsBlock(writer, options.Series);

                // Block: ChartData
                if (options.DataValues != null)
                {
                    // Skipped when DataValues is null; the constructor then creates default chart
                    // data.
                    writer.WriteStartElement("ChartData");
                    options.DataValues.ToXml(writer);
                    writer.WriteEndElement();
                }

                // Inline block: CategoryAxis, ValueAxis
                writer.WriteRaw(GetDefaultCategoryAxisRdl(options.ChartType));
                // Both axis fragments are constant text chosen by chart type and inserted
                // unchanged by WriteRaw, so they must stay well-formed on their own.
                writer.WriteRaw(GetDefaultValueAxisRdl(options.ChartType));

                // Block: Legend
                if (options.Legend != null)
                    options.Legend.ToXml(writer);

                // Block: Title
                if (options.Caption != null)
                {
                    // The title is written only when a caption was given. Its style is the
                    // per-type constant inserted unchanged ahead of the caption.
                    writer.WriteStartElement("Title");

                    // Inline block: Style
                    writer.WriteRaw(GetDefaultTitleStyleRdl(options.ChartType));

                    writer.Serialize("Caption", options.Caption);

                    writer.WriteEndElement();
                }

                // Close
                writer.WriteEndElement();
            }

            // The closing end element and the disposal above must both happen before this parse,
            // or the text would be incomplete.
            return ObservableItem.CreateRDLFragment(sb.ToString());
        }

        /// <summary>
        /// Writes CategoryGroupings containing one CategoryGrouping around the categories' own XML.
        /// It writes nothing when either argument is null, which leaves the constructor to supply
        /// default groupings.
        /// </summary>
        private static void WriteCategoriesGroupingsBlock(XmlWriter writer, DesignDynamicCategories categories)
        {
            if (categories != null && writer != null)
            {
                writer.WriteStartElement("CategoryGroupings");
                writer.WriteStartElement("CategoryGrouping");
                categories.ToXml(writer);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Same structure for series. UpdateChartData replaces a null series with a default one
        /// before calling, so on that path the block is always written.
        /// </summary>
        private static void WriteSeriesGroupingsBlock(XmlWriter writer, DesignDynamicSeries series)
        {
            if (series != null && writer != null)
            {
                writer.WriteStartElement("SeriesGroupings");
                writer.WriteStartElement("SeriesGrouping");
                series.ToXml(writer);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes the chart in a fixed element order: base properties first, then type, subtype,
        /// groupings, axes, data, legend, title, plot area, point width, palettes, element output
        /// and tooltips. ChartElementOutput is left out when it equals Output.
        /// </summary>
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("Chart");
            // Base properties go inside the Chart element, ahead of every chart-specific element.
            base.ToXml(writer);

            writer.Serialize("Type", _rdlChart.Type.ToString());
            writer.Serialize("Subtype", _subtype, "Plain");
            _categoryGroupings.ToXml(writer);
            writer.Serialize(_categoryAxis);
            _chartData.ToXml(writer);
            writer.Serialize(_valueAxis);
            writer.Serialize(_legend);
            writer.Serialize("Title", _title);
            writer.Serialize(_plotArea);
            _seriesGroupings.ToXml(writer);

            writer.Serialize("PointWidth", _rdlChart.PointWidth, 0);
            writer.Serialize("Palette", _palette, "Default");

            _customPalette.ToXml(writer);

            if (_rdlChart.ChartElementOutput != ChartElementOutputEnum.Output)
                writer.WriteElementString("ChartElementOutput", _rdlChart.ChartElementOutput.ToString());

            // Tooltip settings go in the "fyi" namespace, separate from the standard chart
            // elements, with "False" passed alongside the two flags.
            writer.Serialize("fyi", "Tooltip", _showTooltips, "False");
            writer.Serialize("fyi", "TooltipX", _showTooltipsX, "False");

            writer.Serialize("fyi", "TooltipXFormat", _toolTipXFormat);
            writer.Serialize("fyi", "TooltipYFormat", _toolTipYFormat);

            writer.WriteEndElement();
        }

        #endregion

        #region Search
        /// <summary>
        /// Searches the chart's expressions and reports most of the matches under "ChartTitle".
        /// Line and scatter charts skip the category groupings and search more data values: one for
        /// most types, two for Line and three for Scatter. A scatter point with four values
        /// therefore has three of them searched, and a column point with two values has one.
        /// </summary>
        internal override void PerformSearch(BaseSearcher searcher)
        {
            bool firstSearch = true;

            int maxMembers = 1;
            if (Type == ChartTypeEnum.Line)
            {
                maxMembers = 2;
                firstSearch = false;
            }
            else if (Type == ChartTypeEnum.Scatter)
            {
                maxMembers = 3;
                firstSearch = false;
            }

            // Only the first category grouping is searched, and only when it has dynamic
            // categories.
            if (firstSearch && CategoryGroupings.Count > 0)
            {
                var groupings = CategoryGroupings[0].DynamicCategories;
                if (groupings != null)
                {
                    searcher.Search(this, "ChartTitle", groupings.Grouping.Name);
                    searcher.Search(this, "ChartTitle", groupings.Label);
                    foreach (var groupExpression in groupings.Grouping.GroupExpressions)
                        searcher.Search(this, "ChartTitle", groupExpression.GroupExpression);
                    foreach (var sortExpression in groupings.Sorting)
                        searcher.Search(this, "ChartTitle", sortExpression.SortExpression);
                    foreach (var filter in groupings.Grouping.Filters)
                    {
                        searcher.Search(this, "ChartTitle", filter.FilterExpression);
                        foreach (var filterValue in filter.FilterValues)
                            searcher.Search(this, "ChartTitle", filterValue.FilterValueExpression);
                    }
                }
            }

            // Series groupings are searched for every chart type, again only the first one, and
            // for series the colour expression is included.
            if (SeriesGroupings.Count > 0)
            {
                var groupings = SeriesGroupings[0].DynamicSeries;
                if (groupings != null)
                {
                    searcher.Search(this, "ChartTitle", groupings.Grouping.Name);
                    searcher.Search(this, "ChartTitle", groupings.Label);
                    searcher.Search(this, "ChartTitle", groupings.Colour);
                    foreach (var groupExpression in groupings.Grouping.GroupExpressions)
                        searcher.Search(this, "ChartTitle", groupExpression.GroupExpression);
                    foreach (var sortExpression in groupings.Sorting)
                        searcher.Search(this, "ChartTitle", sortExpression.SortExpression);
                    foreach (var filter in groupings.Grouping.Filters)
                    {
                        searcher.Search(this, "ChartTitle", filter.FilterExpression);
                        foreach (var filterValue in filter.FilterValues)
                            searcher.Search(this, "ChartTitle", filterValue.FilterValueExpression);
                    }
                }
            }

            // Guards every index used below. A chart with no series, no data points or no values
            // skips this step.
            if (ChartData.Count > 0 &&
                ChartData[0].Datapoints.Count > 0 &&
                ChartData[0].Datapoints[0].DataValues.Count > 0)
            {
                var values = ChartData[0].Datapoints[0].DataValues;
                var i = 0;
                // Stops at whichever comes first, the value count or maxMembers.
                while (i < values.Count && i < maxMembers)
                {
                    var value = values[i++].Value;
                    searcher.Search(this, "ChartTitle", value);
                }
            }

            // Chart-level settings are reported under their own property names before the base
            // search runs.
            searcher.Search(this, "Type", Type);
            searcher.Search(this, "SubType", SubType);
            searcher.Search(this, "Palette", Palette);

            foreach (var paletteColour in _customPalette)
                searcher.Search(this, "CustomPalette", paletteColour.ColourExpression);

            searcher.Search(this, "ChartElementOutput", ChartElementOutput);

            base.PerformSearch(searcher);
        }
        #endregion

        #region Methods

        /// <summary>
        /// The base delete runs first; the grouping names are then released so new groupings can
        /// reuse them.
        /// </summary>
        public override void Delete()
        {
            base.Delete();

            // Remove all grouping names from design report
            RemoveExistingGroupingNames();
        }

        /// <summary>
        /// Removes every category and series grouping name from the design report's tracking list,
        /// and does nothing when there is no design report. Each grouping must carry dynamic
        /// categories or series, because their grouping name is read without a null check.
        /// </summary>
        private void RemoveExistingGroupingNames()
        {
            var report = GetDesignReport();
            if (report != null)
            {
                foreach (var categoryGrouping in _categoryGroupings)
                    report.DesignGroupingNames.Remove(categoryGrouping.DynamicCategories.Grouping.Name);
                foreach (var seriesGrouping in _seriesGroupings)
                    report.DesignGroupingNames.Remove(seriesGrouping.DynamicSeries.Grouping.Name);
            }
        }

        /// <summary>
        /// Lays out the children from the current canvas size.
        /// </summary>
        internal void RecalculateLayout()
        {
            RecalculateLayout(false);
        }

        /// <summary>
        /// Splits the chart rectangle into strips. The title goes on top. Along the width come the
        /// Y title, the Y axis, the legend and the rest for the plot; along the height come the
        /// title, the legend, the X axis, the X title and the rest for the plot. When the minimums
        /// do not fit, each side is scaled down proportionally. useLayoutSizes reads layout values
        /// instead of canvas sizes, which CreateInstance needs before the canvas is sized.
        /// </summary>
        private void RecalculateLayout(bool useLayoutSizes)
        {
            // Extent updates are deferred while the children move, so the canvas is not
            // recalculated after every single assignment. The early return below clears the flag
            // too.
            DeferCanvasExtentsUpdates = true;

            var drawHelper = new ChartDrawingHelper(this);

            // Sample chart size and location
            var cl = CanvasLeft;
            // Position and size are read once, so all children are placed against one consistent
            // rectangle.
            var ct = CanvasTop;
            var cw = useLayoutSizes ? Width.LayoutValue : CanvasWidth;
            var ch = useLayoutSizes ? Height.LayoutValue : CanvasHeight;

            // Axis wrappers are resolved through XAxis and YAxis, so for Bar the value axis is
            // laid out below the plot and the category axis to its left.
            var originalXAxis = XAxis;
            var originalYAxis = YAxis;
            var originalXTitle = originalXAxis.AxisTitle;
            var originalYTitle = originalYAxis.AxisTitle;
            // PlotStyle is placed in a spacer strip above the plot area, further down.
            var originalPlotArea = PlotArea.PlotStyle;

            // Exit out if the design chart is too small to draw
            if (cw < 1 || ch < 1)
            {
                // Too small to lay out. The deferral flag must be cleared here too, or canvas
                // extents would stay frozen.
                DeferCanvasExtentsUpdates = false;
                return;
            }

            // Gather required supporting information
            var preferedHeight_Title = Math.Max(_title.MaximumSize.Height, 10d);
            var preferedWidth_YAxis = originalYAxis.Visible ? 48d : 10d;
            var preferedWidth_YTitle = Math.Max(originalYAxis.AxisTitle.MaximumSize.Width, 10d);
            var preferedWidth_XAxis = originalXAxis.Visible ? 48d : 10d;
            var preferedHeight_XTitle = Math.Max(originalXAxis.AxisTitle.MaximumSize.Height, 10d);
            var preferedWidth_Legend = 0.0;
            var preferedHeight_Legend = 0.0;
            // 48 is the starting minimum for the plot's own width and height. Each is replaced
            // with the leftover space, or shrunk, below.
            var finalWidth_YAxis = 48d;
            var finalHeight_XAxis = 48d;
            // The spacer above the plot comes from PlotStyle's maximum height, clamped between 10
            // and 48. A plot style with a maximum height of 100 gives 48.
            var finalHeight_UpperSpacer = Math.Min(Math.Max(originalPlotArea.MaximumSize.Height, 10d), 48d);
            var legendAboveChart = false;
            var legendUnderXAxis = false;

            // Find out where the legend is positioned
            switch (_legend.Position)
            {
                // Top positions put the legend just under the title and the plot below it. Bottom
                // positions keep the plot under the title and the legend below the X title. Left
                // positions put the legend at the left edge. Right positions match no case, so the
                // legend goes to the right of the plot.
                case LegendPositionEnum.TopLeft:
                case LegendPositionEnum.TopCenter:
                case LegendPositionEnum.TopRight:
                    legendAboveChart = true;
                    legendUnderXAxis = true;
                    break;
                case LegendPositionEnum.LeftTop:
                case LegendPositionEnum.LeftCenter:
                case LegendPositionEnum.LeftBottom:
                    legendUnderXAxis = true;
                    break;
                case LegendPositionEnum.BottomLeft:
                case LegendPositionEnum.BottomCenter:
                case LegendPositionEnum.BottomRight:
                    legendAboveChart = true;
                    break;
            }

            Size legendSize;
            // A visible legend is measured by the drawing helper. A hidden one still reserves a 10
            // by 10 gap, so the plot never touches the chart edge on that side.
            if (_legend.Visible)
            {
                Size desiredLegendSize;
                legendSize = drawHelper.CalculateLegendSize(out desiredLegendSize);
            }
            else
            {
                // Give 'gap' spacing around legend
                legendSize = new Size(10d, 10d);
            }
            preferedWidth_Legend = legendSize.Width;
            preferedHeight_Legend = legendSize.Height;

            // Find out required width (and prepare a possible shrink factor until later) - try to fit everything along the chart width
            var marginalWidth_Required = preferedWidth_Legend + preferedWidth_YAxis + preferedWidth_YTitle + finalWidth_YAxis;
            // Minimum totals per side, including 48 for the plot itself. Example: legend 80 by 30,
            // Y axis 48, Y title 20, title 20, X axis 48, X title 16 give a width of 80+48+20+48 =
            // 196 and a height of 20+30+48+16+48 = 162.
            var marginalHeight_Required = preferedHeight_Title + preferedHeight_Legend + preferedWidth_XAxis + preferedHeight_XTitle + finalHeight_XAxis;

            // Do we need to consider shrinking the axis?
            if (marginalWidth_Required > cw)
            {
                // Proportional shrink: a chart 150 wide against 196 required gives a factor of
                // about 0.765, so the legend becomes 61.2 and the Y axis 36.7.
                var shrinkFactor = (cw / marginalWidth_Required);
                preferedWidth_Legend *= shrinkFactor;
                preferedWidth_YAxis *= shrinkFactor;
                preferedWidth_YTitle *= shrinkFactor;
                finalWidth_YAxis *= shrinkFactor;
            }
            else if (marginalWidth_Required < cw)
            {
                // Leftover width goes to the plot. For a chart 576 wide with the numbers above
                // this gives 576 - (20+48) - 80 = 428. An exact fit leaves it at 48.
                finalWidth_YAxis = cw - (preferedWidth_YTitle + preferedWidth_YAxis) - preferedWidth_Legend;
            }

            // Do we need to consider shrinking the axis?
            if (marginalHeight_Required > ch)
            {
                // Same proportional shrink for height; the upper spacer shrinks with the rest.
                var shrinkFactor = ch / marginalHeight_Required;
                preferedHeight_Title *= shrinkFactor;
                preferedHeight_Legend *= shrinkFactor;
                preferedHeight_XTitle *= shrinkFactor;
                preferedWidth_XAxis *= shrinkFactor;
                finalHeight_XAxis *= shrinkFactor;
                finalHeight_UpperSpacer *= shrinkFactor;
            }
            else if (marginalHeight_Required < ch)
            {
                // Leftover height for the plot: for a chart 384 high, 384 - (16+48+20) - 30 = 270.
                // It is only used later to place a bottom legend.
                finalHeight_XAxis = ch - (preferedHeight_XTitle + preferedWidth_XAxis + preferedHeight_Title) - preferedHeight_Legend;
            }

            // Set title sizes and positions
            _title.CanvasLeft = cl;
            // The title spans the full chart width at the top-left corner.
            _title.CanvasTop = ct;
            _title.CanvasWidth = cw;
            _title.CanvasHeight = preferedHeight_Title;

            // Rectangle between the axes, before the upper spacer is taken off its top.
            Rect plotArea = new Rect();
            if (legendAboveChart)
            {
                // Top edge of everything under the title.
                var spacingAboveXAxis = ct + preferedHeight_Title;

                // Set legend sizes and positions
                _legend.CanvasLeft = cl;
                // A top legend sits directly under the title. A bottom legend sits below the plot,
                // X axis and X title strips. Both span the full width.
                _legend.CanvasTop = legendUnderXAxis ? spacingAboveXAxis : spacingAboveXAxis + finalHeight_XAxis + preferedWidth_XAxis + preferedHeight_XTitle;
                _legend.CanvasWidth = cw;
                _legend.CanvasHeight = preferedHeight_Legend;

                // Set chart area positions
                plotArea.X = cl + preferedWidth_YAxis + preferedWidth_YTitle;
                // A top legend pushes the plot down by the legend height; a bottom legend leaves
                // the plot directly under the title.
                plotArea.Y = legendUnderXAxis ? spacingAboveXAxis + preferedHeight_Legend : spacingAboveXAxis;
                plotArea.Width = cw - (preferedWidth_YAxis + preferedWidth_YTitle);
                // Height left after the title, legend, X axis and X title. With the example
                // numbers: 384 - (20+30+48+16) = 270.
                plotArea.Height = ch - (preferedHeight_Title + preferedHeight_Legend + preferedWidth_XAxis + preferedHeight_XTitle);
            }
            else
            {
                // Set legend sizes and positions
                _legend.CanvasLeft = legendUnderXAxis ? cl : cl + preferedWidth_YAxis + preferedWidth_YTitle + finalWidth_YAxis;
                // A side legend runs from under the title to the bottom of the chart.
                _legend.CanvasTop = ct + preferedHeight_Title;
                _legend.CanvasWidth = preferedWidth_Legend;
                _legend.CanvasHeight = ch - preferedHeight_Title;

                // Set chart area positions
                var marginalWidth = cl + preferedWidth_YAxis + preferedWidth_YTitle;
                // A left legend pushes the plot right by its width. With the example numbers for a
                // right legend: X = cl+68, width 576-(48+20+80) = 428, and the legend starts at
                // cl+68+428 = cl+496.
                plotArea.X = legendUnderXAxis ? marginalWidth + preferedWidth_Legend : marginalWidth;
                plotArea.Y = ct + preferedHeight_Title;
                plotArea.Width = cw - (preferedWidth_YAxis + preferedWidth_YTitle + preferedWidth_Legend);
                // Height without a legend strip: 384 - (20+48+16) = 300 with the example numbers.
                plotArea.Height = ch - (preferedHeight_Title + preferedWidth_XAxis + preferedHeight_XTitle);
            }

            // Cap spacer at 50% of the plot area's height
            finalHeight_UpperSpacer = Math.Min(finalHeight_UpperSpacer, plotArea.Height / 2);

            // Set plot area size and position
            _plotArea.CanvasLeft = plotArea.X;
            // The plot starts below the spacer, which is capped at half the plot height. A
            // 300-high plot with a 10 spacer gets top +10 and height 290.
            _plotArea.CanvasTop = plotArea.Y + finalHeight_UpperSpacer;
            _plotArea.CanvasWidth = plotArea.Width;
            _plotArea.CanvasHeight = plotArea.Height - finalHeight_UpperSpacer;

            // PlotStyle takes the spacer strip itself, across the plot's width.
            originalPlotArea.CanvasLeft = _plotArea.CanvasLeft;
            originalPlotArea.CanvasTop = plotArea.Y;
            originalPlotArea.CanvasWidth = _plotArea.CanvasWidth;
            originalPlotArea.CanvasHeight = finalHeight_UpperSpacer;

            // Set axes size and positions
            originalYAxis.CanvasLeft = plotArea.X - preferedWidth_YAxis;
            // The Y axis sits immediately left of the plot, matching its full height including the
            // spacer.
            originalYAxis.CanvasTop = plotArea.Y;
            originalYAxis.CanvasWidth = preferedWidth_YAxis;
            originalYAxis.CanvasHeight = plotArea.Height;

            // The X axis sits immediately below the plot, matching its width. Its height is the
            // value carried in preferedWidth_XAxis.
            originalXAxis.CanvasLeft = plotArea.X;
            originalXAxis.CanvasTop = plotArea.Y + plotArea.Height;
            originalXAxis.CanvasWidth = plotArea.Width;
            originalXAxis.CanvasHeight = preferedWidth_XAxis;

            // Set axes titles size and positions
            originalYTitle.CanvasLeft = plotArea.X - (preferedWidth_YAxis + preferedWidth_YTitle);
            // The Y title sits left of the Y axis, with its left edge back at the chart's left
            // edge plus any left legend.
            originalYTitle.CanvasTop = plotArea.Y;
            originalYTitle.CanvasWidth = preferedWidth_YTitle;
            originalYTitle.CanvasHeight = plotArea.Height;

            // The X title sits directly under the X axis.
            originalXTitle.CanvasLeft = plotArea.X;
            originalXTitle.CanvasTop = plotArea.Y + plotArea.Height + preferedWidth_XAxis;
            originalXTitle.CanvasWidth = plotArea.Width;
            originalXTitle.CanvasHeight = preferedHeight_XTitle;

            // Re-enabled only after every child has been placed.
            DeferCanvasExtentsUpdates = false;
        }

        /// <summary>
        /// The four property lists below run the base list through the same filter, so the property
        /// grid, live preview, comparison and format painter all hide the same entries.
        /// </summary>
        public override List<DesignProperty> GetDesignProperties()
        {
            return RemoveNonChartProperties(base.GetDesignProperties());
        }

        public override List<DesignProperty> GetLivePreviewProperties()
        {
            return RemoveNonChartProperties(base.GetLivePreviewProperties());
        }

        internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
        {
            return RemoveNonChartProperties(base.GetComparisonProperties(beingExpanded));
        }

        internal override List<DesignProperty> GetFormatPainterProperties()
        {
            return RemoveNonChartProperties(base.GetFormatPainterProperties());
        }

        /// <summary>
        /// Removes the whole text category and the named style, line height, CSV repeat and padding
        /// entries, and returns the same list it was given.
        /// </summary>
        private List<DesignProperty> RemoveNonChartProperties(List<DesignProperty> properties)
        {
            DesignChart.RemoveCategoryProperties(properties, "DesignerModel_CategoryName_Text");
            DesignChart.RemoveProperty(properties, "NamedStyle", typeof(string));
            DesignChart.RemoveProperty(properties, "LineHeight", typeof(DesignExpression));
            DesignChart.RemoveProperty(properties, "RepeatContentInCsv", typeof(bool));
            DesignChart.RemoveProperty(properties, "PaddingLeft", typeof(DesignExpression));
            DesignChart.RemoveProperty(properties, "PaddingTop", typeof(DesignExpression));
            DesignChart.RemoveProperty(properties, "PaddingRight", typeof(DesignExpression));
            DesignChart.RemoveProperty(properties, "PaddingBottom", typeof(DesignExpression));
            return properties;
        }

        /// <summary>
        /// Each InsertRange at index 0 goes in front of the previous one, so the final order is
        /// chart data, custom palette, category groupings, series groupings, then the base
        /// children. The inserts run in reverse of the desired order for that reason.
        /// </summary>
        public override List<BaseDesignItem> GetComparisonChildren()
        {
            // Specifically force the charts's series, category groups and palette to go first in the comparison window
            var children = base.GetComparisonChildren();
            children.InsertRange(0, _seriesGroupings);
            children.InsertRange(0, _categoryGroupings);
            children.InsertRange(0, _customPalette);
            children.InsertRange(0, _chartData);
            return children;
        }

        /// <summary>
        /// Size changes re-layout the children before the visuals refresh; any other name passes
        /// straight to the base.
        /// </summary>
        public override void OnNonDesignPropertyChanged(string propertyName)
        {
            if (propertyName == "Width" || propertyName == "Height")
            {
                RecalculateLayout();
                UpdateAllVisuals();
            }
            base.OnNonDesignPropertyChanged(propertyName);
        }

        /// <summary>
        /// Builds one series with a single data point holding one DataValue per string, in
        /// enumeration order. Each string is placed as the Value text. An empty collection yields a
        /// data point with no values.
        /// </summary>
        internal DesignChartSeries CreateChartSeries(ICollection<string> values)
        {
            var sb = new StringBuilder();
            foreach (var value in values)
            {
                sb.AppendFormat("<DataValue><Value>{0}</Value></DataValue>", value);
            }

            const string RdlTemplate =
"<ChartSeries>\r\n" +
"            <DataPoints>\r\n" +
"               <DataPoint>\r\n" +
"                  <DataValues>\r\n" +
"                     {0}\r\n" +
"                  </DataValues>\r\n" +
"               </DataPoint>\r\n" +
"            </DataPoints>\r\n" +
"         </ChartSeries>";

            var node = ObservableItem.CreateRDLFragment(String.Format(RdlTemplate, sb.ToString()));
            var chartSeries = new ChartSeries(this.GetOwnerReport(), Link, node);
            return new DesignChartSeries(this, chartSeries);
        }

        /// <summary>
        /// Replaces categories, series and data in one step. Old grouping names are released first,
        /// while the fields still hold the old wrappers. Null categories give default empty
        /// groupings, null series gives a default dynamic series, and values becomes the only chart
        /// series. The layout is not recalculated here.
        /// </summary>
        internal void UpdateChartData(DesignDynamicCategories categories, DesignDynamicSeries series, DesignChartSeries values)
        {
            var report = GetOwnerReport();

            // Remove any existing groupings from the design-report grouping tracking list
            RemoveExistingGroupingNames();

            // Categories
            if (categories == null)
            {
                _rdlChart.CategoryGroupings = CreateRDLCategoryGroupings();
                _categoryGroupings = new DesignCategoryGroupings(this, _rdlChart.CategoryGroupings);
            }
            else
            {
                var sb = new StringBuilder();
                using (var writer = XmlWriter.Create(sb))
                    WriteCategoriesGroupingsBlock(writer, categories);
                var node = ObservableItem.CreateRDLFragment(sb.ToString());

                // The RDL objects are built against the owner report, not the design report used
                // for name tracking.
                _rdlChart.CategoryGroupings = new CategoryGroupings(report, Link, node);
                _categoryGroupings = new DesignCategoryGroupings(this, _rdlChart.CategoryGroupings);
            }

            // Series
            if (series == null)
                series = new DesignDynamicSeries(this, CreateRDLDynamicSeries());

            // With series made non-null above, the writer always produces a SeriesGroupings block
            // here.
            var sb2 = new StringBuilder();
            using (var writer = XmlWriter.Create(sb2))
                WriteSeriesGroupingsBlock(writer, series);
            var node2 = ObservableItem.CreateRDLFragment(sb2.ToString());

            _rdlChart.SeriesGroupings = new SeriesGroupings(report, Link, node2);
            _seriesGroupings = new DesignSeriesGroupings(this, _rdlChart.SeriesGroupings);

            // Data
            var node3 = ObservableItem.CreateRDLCollection("ChartData", new[] { values });
            // Data wrapper uses the chart type now stored, which in OnChartTypeChange is already
            // the new type.
            _rdlChart.ChartData = new ChartData(report, Link, node3);
            _chartData = new DesignChartData(this, _rdlChart.ChartData, _rdlChart.Type);

            // Notify of changes
            OnPropertyChanged("CategoryGroupings");
            OnPropertyChanged("SeriesGroupings");
            OnPropertyChanged("ChartData");
            UpdateAllVisuals();
        }

        /// <summary>
        /// Called when an expression has been updated that affects the visuals
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnVisualExpressionChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only expression changes redraw; other property changes on palette or subtype are
            // ignored.
            if (e.PropertyName == "Expression")
            {
                UpdateAllVisuals();
            }
        }

        /// <summary>
        /// Ensure that the chart re-creates the visual elements if the any required change is made
        /// </summary>
        /// <param name="child">The child.</param>
        /// <param name="propertyName">Name of the property.</param>
        protected override void OnChildPropertyChanged(ObservableItem child, string propertyName)
        {
            // Layout first, so children are placed before the base handling and the redraw run.
            RecalculateLayout();
            base.OnChildPropertyChanged(child, propertyName);
            UpdateAllVisuals();
        }

        /// <summary>
        /// Runs after Type already holds newType. First it corrects a constant subtype, then
        /// classifies both types and converts the data structure or axes when the class changes. It
        /// ends by raising "Type", and "SubType" when that changed.
        /// </summary>
        private void OnChartTypeChange(ChartTypeEnum oldType, ChartTypeEnum newType)
        {
            // Fix the subtype enumeration to be valid for the new chart type
            string newSubType = null;

            // Non-constant subtype expressions are left alone; only a constant symbol is parsed,
            // with Plain used when parsing fails.
            if (SubType.IsConstantExpression())
            {
                ChartSubTypeEnum subType;
                if (!Enum.TryParse(SubType.GetConstantSymbol(), true, out subType))
                    subType = ChartSubTypeEnum.Plain;
                newSubType = ChartDrawingHelper.FixChartSubType(newType, subType).ToString();
                SubType.Expression = newSubType;
            }

            // Create array of old & new types. We need to know if we're dealing with vertical, horizontal, or pie charts plus what data structure we need
            var chartTypes = new[] { oldType, newType };
            // Class codes: 1 for Bar, 2 for Line and Scatter, 0 for every other type. Column to
            // Bar is 0 to 1, which swaps axes. Line to Column is 2 to 0, which builds categories.
            // Column or Bar to Scatter is 0 or 1 to 2, which folds categories into series values.
            // Scatter to Line is 2 to 2, so nothing is converted.
            var chartType = new int[2];
            for (int i = 0; i < chartTypes.Length; i++)
            {
                chartType[i] = 0;
                var t = chartTypes[i];

                // We already default to 0 for standard "constant scale" vertical charts
                if (t == ChartTypeEnum.Bar)
                {
                    chartType[i] = 1;
                }
                else if (t == ChartTypeEnum.Line || t == ChartTypeEnum.Scatter)
                {
                    chartType[i] = 2;
                }
            }

            // Perform any requried axis-swapping or series/category recreation
            if (chartType[0] != chartType[1])
            {
                // Normal vs Scales (vertical <-> horizontal)
                if ((chartType[0] == 0 && chartType[1] == 1 || chartType[0] == 1 && chartType[1] == 0))
                {
                    // Between vertical and horizontal types the data stays the same; only the axis
                    // wrappers change places.
                    SwapAxis();
                }
                // From a scatter/line type to any other type
                else if (chartType[0] == 2)
                {
                    // The conversion step from: Series only => Series + single Categories
                    if (_chartData.Count > 0 &&
                        _chartData[0].Datapoints.Count > 0 &&
                        _chartData[0].Datapoints[0].DataValues.Count > 1)
                    {
                        // In the line and scatter layout, value 1 holds X. It becomes the new
                        // category group expression, and value 0 stays as Y in the series reused
                        // below.
                        var xVal = _chartData[0].Datapoints[0].DataValues[1];
                        const string sgTemplate =
                          "<DynamicCategories>\r\n" +
                          "                     <Grouping Name=\"{0}\">\r\n" +
                          "                        <GroupExpressions>\r\n" +
                          "                           <GroupExpression>{1}</GroupExpression>\r\n" +
                          "                        </GroupExpressions>\r\n" +
                          "                     </Grouping>\r\n" +
                          "                  </DynamicCategories>";

                        string groupingName;
                        // Keeps the existing category grouping name when there is one, otherwise
                        // generates a fresh name against the design report.
                        if (_categoryGroupings.Count > 0)
                        {
                            groupingName = _categoryGroupings[0].DynamicCategories.Grouping.Name;
                        }
                        else
                        {
                            var report = GetDesignReport();
                            var defaultCategoryName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignDynamicCategory_DefaultName");
                            groupingName = report.DesignGroupingNames.GenerateVirtualName(defaultCategoryName, new HashSet<string>());
                        }

                        // The X expression is escaped before it is inserted into the XML text, so
                        // markup characters do not change the structure of the fragment.
                        var sg = String.Format(sgTemplate, groupingName, SecurityElement.Escape(xVal.Value.Expression));

                        // The category wrapper is built straight from the fragment and not added
                        // to the report.
                        var dynamicCategories = new DesignDynamicCategories(this, new DynamicCategories(GetOwnerReport(), Link, ObservableItem.CreateRDLFragment(sg)));

                        // Reuses the first series grouping and first series as they are, so
                        // _seriesGroupings must hold at least one entry here.
                        UpdateChartData(dynamicCategories, _seriesGroupings[0].DynamicSeries, _chartData[0]);
                    }
                }
                // The conversion step from: Series + single Categories => Series only
                else if (_categoryGroupings.Count > 0 && 
                    _categoryGroupings[0].DynamicCategories.Grouping.GroupExpressions.Count > 0)
                {
                    // X comes from the first group expression and Y from the first data value, or
                    // empty when there is none. They are written as value 0 (Y) and value 1 (X).
                    var xValue = _categoryGroupings[0].DynamicCategories.Grouping.GroupExpressions[0].GroupExpression.Expression;
                    string yValue;
                    if (_chartData.Count > 0 &&
                        _chartData[0].Datapoints.Count > 0 &&
                        _chartData[0].Datapoints[0].DataValues.Count > 0)
                    {
                        yValue = _chartData[0].Datapoints[0].DataValues[0].Value.Expression;
                    }
                    else
                    {
                        yValue = String.Empty;
                    }

                    // The order is Y first, then X, each escaped for the XML text. This matches
                    // the scatter-to-category step above, which reads the X value from index 1.
                    var node = ObservableItem.CreateRDLFragment(String.Format(
                        "<ChartSeries>\r\n" +
                        "                        <DataPoints>\r\n" +
                        "                           <DataPoint>\r\n" +
                        "                              <DataValues>\r\n" +
                        "                                 <DataValue>\r\n" +
                        "                                    <Value>{0}</Value>\r\n" +
                        "                                 </DataValue>\r\n" +
                        "                                 <DataValue>\r\n" +
                        "                                    <Value>{1}</Value>\r\n" +
                        "                                 </DataValue>\r\n" +
                        "                              </DataValues>\r\n" +
                        "                           </DataPoint>\r\n" +
                        "                        </DataPoints>\r\n" +
                        "                     </ChartSeries>", SecurityElement.Escape(yValue), SecurityElement.Escape(xValue)));

                    // Categories are passed as null, so UpdateChartData installs default empty
                    // groupings and the X value lives only in the series.
                    var chartSeries = new ChartSeries(GetOwnerReport(), Link, node);
                    UpdateChartData(
                        null,
                        _seriesGroupings[0].DynamicSeries,
                        new DesignChartSeries(this, chartSeries));
                }
            }

            // "Type" is raised after any data conversion, so listeners see the final structure.
            // The subtype is assigned again here before "SubType" is raised.
            OnPropertyChanged("Type");
            if (!String.IsNullOrEmpty(newSubType))
            {
                SubType.Expression = newSubType;
                OnPropertyChanged("SubType");
            }
            UpdateAllVisuals();
        }

        /// <summary>
        /// Deletes the two axis visuals, re-lays out with the new type, then announces both axes as
        /// added and VisualChildren as changed. Both properties resolve through the current Type,
        /// so the two calls cover both wrappers whichever is X.
        /// </summary>
        private void SwapAxis()
        {
            // Delete the two axes
            YAxis.Delete();
            XAxis.Delete();

            // Recalculate the chart layout
            RecalculateLayout();

            // Fire off the change notifications so the visuals are updated in the designer
            OnVisualItemsAdded(XAxis, YAxis);
            OnNonDesignPropertyChanged("VisualChildren");
        }
        #endregion

        #region Static RDL Factories

        /// <summary>
        /// Axis-based types get the padded title style, while Pie, Pyramid and unlisted types get
        /// the plain one.
        /// </summary>
        private static string GetDefaultTitleStyleRdl(ChartTypeEnum chartType)
        {
            switch (chartType)
            {
                case ChartTypeEnum.Area:
                case ChartTypeEnum.Bar:
                case ChartTypeEnum.Column:
                case ChartTypeEnum.Line:
                case ChartTypeEnum.Scatter:
                case ChartTypeEnum.StackedColumn:
                    return _chartWithGridlinesTitleStyleRdl;
                case ChartTypeEnum.Pie:
                case ChartTypeEnum.Pyramid:
                    return _defaultTitleStyleRdl;
                default:
                    return _defaultTitleStyleRdl;
            }
        }

        /// <summary>
        /// Bar gets the vertical category axis, Pie and Pyramid the pie variant, and every other
        /// type, unlisted ones included, the horizontal one.
        /// </summary>
        private static string GetDefaultCategoryAxisRdl(ChartTypeEnum chartType)
        {
            switch (chartType)
            {
                case ChartTypeEnum.Area:
                case ChartTypeEnum.Column:
                case ChartTypeEnum.Line:
                case ChartTypeEnum.Scatter:
                case ChartTypeEnum.StackedColumn:
                    return _horizontalCategoryAxisRdl;
                case ChartTypeEnum.Bar:
                    return _verticalCategoryAxisRdl;
                case ChartTypeEnum.Pie:
                case ChartTypeEnum.Pyramid:
                    return _pieChartCategoryAxisRdl;
                default:
                    return _horizontalCategoryAxisRdl;
            }
        }

        /// <summary>
        /// Mirror of the category choice: Bar gets the horizontal value axis, Pie and Pyramid the
        /// hidden pie axis, and the rest the vertical one.
        /// </summary>
        private static string GetDefaultValueAxisRdl(ChartTypeEnum chartType)
        {
            switch (chartType)
            {
                case ChartTypeEnum.Area:
                case ChartTypeEnum.Column:
                case ChartTypeEnum.Line:
                case ChartTypeEnum.Scatter:
                case ChartTypeEnum.StackedColumn:
                    return _verticalValueAxisRdl;
                case ChartTypeEnum.Bar:
                    return _horizontalValueAxisRdl;
                case ChartTypeEnum.Pie:
                case ChartTypeEnum.Pyramid:
                    return _pieChartValueAxisRdl;
                default:
                    return _verticalValueAxisRdl;
            }
        }
        #endregion
    }
}
