/*
 * Wraps a chart plot-style engine object for the designer. It covers a data label, a chart item
 * style, two pie chart settings and four relative sizes for item spacing and gaps. The constructor
 * fills any missing engine part with a new default, so none of the wrapper fields is null. Canvas
 * left and top are stored relative to the nearest DesignChart ancestor. The two pie settings are
 * read and written directly on the engine object, raising a change event only when the value
 * differs. IsPopulated gates ToXml, so an unset plot style writes no element at all. Drawing goes
 * through a chart drawing helper, search visits each editable value and both styles, and the three
 * property lists drop WritingMode.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Windows;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Search;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    using ReportEngine = LormeNix.Reporting.ReportEngine.Core;
	/// <summary>
	/// A design wrapper for a <see cref="ReportEngine.PlotStyle"/> object.
	/// </summary>
	public class DesignPlotStyle : VisualDesignItem
	{
		#region Instance fields

		// The RDL object wrapped by this model object.
		private readonly ReportEngine.PlotStyle _rdlPlotStyle;
		/// <summary>
		/// Set once from the plot area's DesignParent cast to DesignChart, so it is null when that
		/// parent is not a chart. Only DrawingCommands uses it; canvas positions look up the chart
		/// ancestor separately.
		/// </summary>
		private DesignChart _chart = null;
		private readonly DesignDataLabel _dataLabel;
		private readonly DesignStyle _labelStyle;
		private readonly DesignStyle _chartItemStyle;
		private readonly DesignRSize _spaceBefore, _spaceAfter, _interSeriesGap, _interCategoryGap;
		private double _canvasLeft, _canvasTop, _canvasWidth, _canvasHeight;

		#endregion Instance fields
		#region Constructors

		internal DesignPlotStyle(DesignPlotArea parent, ReportEngine.PlotStyle rdlPlotStyle)
			: base(parent, rdlPlotStyle)
		{
			_chart = parent.DesignParent as DesignChart;
			_rdlPlotStyle = rdlPlotStyle;
			if (_rdlPlotStyle.DataLabel == null)
			{
				_rdlPlotStyle.DataLabel = CreateRDLDataLabel();
			}
			_dataLabel = new DesignDataLabel(this, _rdlPlotStyle.DataLabel);
			// This is the data label's own style object, not a copy, so label style edits and this
			// field refer to the same style.
			_labelStyle = _dataLabel.Style;
			
			if (_rdlPlotStyle.Style == null)
			{
				_rdlPlotStyle.Style = CreateRDLStyle();
			}
			// Wraps the engine Style, which is separate from the data label's style held in
			// _labelStyle.
			_chartItemStyle = new DesignStyle(this, _rdlPlotStyle.Style);

			// Each of the four sizes gets the same treatment: a missing one is created relative to
			// Size, stored on the engine object, then wrapped.
			if (_rdlPlotStyle.SpaceBefore == null)
			{
				_rdlPlotStyle.SpaceBefore = CreateRDLRSize(ReportEngine.RelativeTo.Size);
			}
			_spaceBefore = new DesignRSize(this, _rdlPlotStyle.SpaceBefore);
			if (_rdlPlotStyle.SpaceAfter == null)
			{
				_rdlPlotStyle.SpaceAfter = CreateRDLRSize(ReportEngine.RelativeTo.Size);
			}
			_spaceAfter = new DesignRSize(this, _rdlPlotStyle.SpaceAfter);
			if (_rdlPlotStyle.InterSeriesGap == null)
			{
				_rdlPlotStyle.InterSeriesGap = CreateRDLRSize(ReportEngine.RelativeTo.Size);
			}
			_interSeriesGap = new DesignRSize(this, _rdlPlotStyle.InterSeriesGap);
			if (_rdlPlotStyle.InterCategoryGap == null)
			{
				_rdlPlotStyle.InterCategoryGap = CreateRDLRSize(ReportEngine.RelativeTo.Size);
			}
			_interCategoryGap = new DesignRSize(this, _rdlPlotStyle.InterCategoryGap);

			ClearInheritHints = true; 
		}

		#endregion Constructors
		#region Properties

		[Expandable(ExpansionMode.NotVisible)]
		public override double CanvasLeft
		{
			// For example, with the chart ancestor at left 40 and a stored offset of 10, this
			// returns 50. With no chart ancestor it returns just 10.
			get => CalculateParentChartLeft() + _canvasLeft;
			set
			{
				// Converts to an offset from the chart ancestor. With a chart left of 40 and a
				// value of 50, it stores 10, and it notifies only if that differs.
				var calculatedOffset = value - CalculateParentChartLeft();
				if (calculatedOffset != _canvasLeft)
				{
					_canvasLeft = calculatedOffset;
					OnNonDesignPropertyChanged("CanvasLeft");
				}
			}
		}

		/// <summary>
		/// The stored offset, without the chart position that CanvasLeft adds.
		/// </summary>
		[Expandable(ExpansionMode.NotVisible)]
		internal double OffsetLeft => _canvasLeft;

		[Expandable(ExpansionMode.NotVisible)]
		public override double CanvasTop
		{
			get => CalculateParentChartTop() + _canvasTop;
			set
			{
				// Same conversion as CanvasLeft, using the chart ancestor's top.
				var calculatedOffset = value - CalculateParentChartTop();
				if (calculatedOffset != _canvasTop)
				{
					_canvasTop = calculatedOffset;
					OnNonDesignPropertyChanged("CanvasTop");
				}
			}
		}

		/// <summary>
		/// The stored offset, without the chart position that CanvasTop adds.
		/// </summary>
		[Expandable(ExpansionMode.NotVisible)]
		internal double OffsetTop => _canvasTop;

		[Expandable(ExpansionMode.NotVisible)]
		public override double CanvasWidth
		{
			get => _canvasWidth;
			set
			{
				// Width and height are absolute and notify only on change.
				if (_canvasWidth != value)
				{
					_canvasWidth = value;
					OnNonDesignPropertyChanged("CanvasWidth");
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public override double CanvasHeight
		{
			get => _canvasHeight;
			set
			{
				if (_canvasHeight != value)
				{
					_canvasHeight = value;
					OnNonDesignPropertyChanged("CanvasHeight");
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public override string DesignName
		{
			get => ReportingResourceHelper.GetResourceString("DesignerModel_DesignPlotStyle_DesignName");
		}

		/// <summary>
		/// Gets the design style of this data label.
		/// </summary>
		/// <value>The design style of this data label.</value>
		[Expandable(ExpansionMode.NotVisible)]
		public DesignStyle LabelStyle => _labelStyle;

		/// <summary>
		/// Gets the design chart item style.
		/// </summary>
		/// <value>The design chart item style.</value>
		[Expandable(ExpansionMode.NotVisible)]
		public DesignStyle ChartItemStyle => _chartItemStyle;

		/// <summary>
		/// Gets a value indicating whether this instance contains any properties with 'real' values.
		/// </summary>
		/// <value>
		/// <see langword="true"/> if this instance is populated; otherwise, <see langword="false"/>.
		/// </value>
		[Expandable(ExpansionMode.NotVisible)]
		internal override bool IsPopulated
		{
			// This must agree with the conditions in ToXml. AtZero counts as unset, and
			// PieChartFixedSize counts only when it is true.
			get => 
				_dataLabel.IsPopulated || 
				_chartItemStyle.IsPopulated ||
				PieChartZero != ReportEngine.PieChartZeroPositionEnum.AtZero ||
				PieChartFixedSize ||
				_spaceBefore.IsPopulated || _spaceAfter.IsPopulated ||
				_interSeriesGap.IsPopulated || _interCategoryGap.IsPopulated;
		}

		/// <summary>
		/// Gets the maximum size of the plot style. If data label is not visible, returns empty.
		/// </summary>
		/// <value>The maximum size of the data label.</value>
		[Expandable(ExpansionMode.NotVisible)]
		internal Size MaximumSize
		{
			get 
			{
				if (_dataLabel.Visible)
				{

					// A fixed sample string is measured with the resolved style, so the size
					// depends on the label style and not on actual data values.
					Size size = ReportEngine.WpfHelper.MeasureTextBox(ResolvedStyle, "{000000}", 0, 0);
					// For vertical rotations, width and height are swapped; a 60 by 14 measurement
					// becomes 14 by 60.
					if (ChartDrawingHelper.IsRotationVertical(_dataLabel.Rotation))
						return new Size(size.Height, size.Width);
					return size;
				}
				// A hidden data label reserves no space.
				return Size.Empty;
			}
		}

		/// <summary>
		/// Get the drawing commands for this design item
		/// </summary>
		/// <value></value>
		[Expandable(ExpansionMode.NotVisible)]
		public override ICollection<DrawCommand> DrawingCommands
		{
			get 
			{
				List<DrawCommand> commands = new List<DrawCommand>();
				// Built from _chart and given this plot style, so the helper draws with both the
				// chart and this item's settings.
				ChartDrawingHelper chartHelper = new ChartDrawingHelper(_chart);
				chartHelper.DrawPlotStyle(commands, this);

				return commands;
			}
		}

		#endregion Properties
		#region Methods

		public override bool CanResize => false;

		/// <summary>
		/// Priority and category priority place this value in the Chart Format group of the
		/// property grid.
		/// </summary>
		[Category("DesignerModel_CategoryName_ChartFormat")]
		[CategoryPriority(5)]
		[Priority(10)]
		[DefaultValue(ReportEngine.PieChartZeroPositionEnum.AtZero)]
		[Description("DesignerModel_DesignPlotStyle_Description_PieChartZero")]
		[TypeConverter(typeof(PieChartZeroPositionConverter))]
		[Expandable(ExpansionMode.VisibleOnly)]
		public ReportEngine.PieChartZeroPositionEnum PieChartZero
		{
			// No state is held here; the value lives on the engine object.
			get => _rdlPlotStyle.PieChartZero;
			set
			{
				// Assigning the current value again raises no change event.
				if (_rdlPlotStyle.PieChartZero != value)
				{
					_rdlPlotStyle.PieChartZero = value;
					OnPropertyChanged("PieChartZero");
				}
			}
		}

		[Category("DesignerModel_CategoryName_ChartFormat")]
		[DefaultValue(false)]
		[Description("DesignerModel_DesignPlotStyle_Description_PieChartFixedSize")]
		public bool PieChartFixedSize
		{
			// Also read and written straight on the engine object. It counts toward IsPopulated
			// only when true.
			get => _rdlPlotStyle.PieChartFixedSize;
			set
			{
				if (_rdlPlotStyle.PieChartFixedSize != value)
				{
					_rdlPlotStyle.PieChartFixedSize = value;
					OnPropertyChanged("PieChartFixedSize");
				}
			}
		}

		/// <summary>
		/// The three border properties expose the Default expression of the chart item style's
		/// border style, colour and width. Edits to them change that style directly.
		/// </summary>
		[Category("DesignerModel_CategoryName_ChartFormat")]
		[Description("DesignerModel_DesignPlotStyle_Description_ChartItemBorderLineStyle")]
		public DesignExpression ChartItemBorderLineStyle => _chartItemStyle.BorderStyle.Default;

		[Category("DesignerModel_CategoryName_ChartFormat")]
		[Description("DesignerModel_DesignPlotStyle_Description_ChartItemBorderColour")]
		public DesignExpression ChartItemBorderColour => _chartItemStyle.BorderColor.Default;

		[Category("DesignerModel_CategoryName_ChartFormat")]
		[Description("DesignerModel_DesignPlotStyle_Description_ChartItemBorderWidth")]
		public DesignExpression ChartItemBorderWidth => _chartItemStyle.BorderWidth.Default;

		[Expandable(ExpansionMode.ExpandedOnly)]
		public DesignDataLabel DataLabel => _dataLabel;

		/// <summary>
		/// Each size returns the wrapper built in the constructor, which always exists even when no
		/// size was set.
		/// </summary>
		[Category("DesignerModel_CategoryName_ChartFormat")]
		[Description("DesignerModel_DesignPlotStyle_Description_ChartItemSpaceBefore")]
		[DefaultValue("0.0pt")]
		public DesignRSize ChartItemSpaceBefore => _spaceBefore;

		[Category("DesignerModel_CategoryName_ChartFormat")]
		[Description("DesignerModel_DesignPlotStyle_Description_ChartItemSpaceAfter")]
		[DefaultValue("0.0pt")]
		public DesignRSize ChartItemSpaceAfter => _spaceAfter;

		[Category("DesignerModel_CategoryName_ChartFormat")]
		[Description("DesignerModel_DesignPlotStyle_Description_ChartItemInterSeriesGap")]
		[DefaultValue("0.0pt")]
		public DesignRSize ChartItemInterSeriesGap => _interSeriesGap;

		[Category("DesignerModel_CategoryName_ChartFormat")]
		[Description("DesignerModel_DesignPlotStyle_Description_ChartItemInterCategoryGap")]
		[DefaultValue("0.0pt")]
		public DesignRSize ChartItemInterCategoryGap => _interCategoryGap;

		/// <summary>
		/// Output this chart data's xml definition to the designated XmlWriter.
		/// </summary>
		/// <param name="writer">XmlWriter to serialize to.</param>
		internal override void ToXml(XmlWriter writer)
		{
			// When nothing is populated, no PlotStyle element is written at all.
			if (IsPopulated)
			{
				writer.WriteStartElement("PlotStyle");
				RdlPersistenceHelper.Serialize(writer, _dataLabel);
				_chartItemStyle.ToXml(writer);
				// AtZero is left out of the output, which matches how IsPopulated treats it as
				// unset.
				if (PieChartZero != ReportEngine.PieChartZeroPositionEnum.AtZero)
				{
					writer.WriteElementString("PieChartZero", PieChartZero.ToString());
				}
				// False is passed as the default for PieChartFixedSize, in line with its
				// DefaultValue attribute.
				RdlPersistenceHelper.Serialize(writer, "PieChartFixedSize", PieChartFixedSize, false);
				RdlPersistenceHelper.Serialize(writer, "SpaceBefore", _spaceBefore);
				RdlPersistenceHelper.Serialize(writer, "SpaceAfter", _spaceAfter);
				RdlPersistenceHelper.Serialize(writer, "InterSeriesGap", _interSeriesGap);
				RdlPersistenceHelper.Serialize(writer, "InterCategoryGap", _interCategoryGap);
				// This flag comes straight from the engine object and does not count toward
				// IsPopulated. It is therefore written only when some other setting makes the plot
				// style populated.
				RdlPersistenceHelper.Serialize(writer, "PieChartSpacingFixApplied", _rdlPlotStyle.PieChartSpacingFixApplied);
				writer.WriteEndElement();
			}
		}

		internal override void PerformSearch(BaseSearcher searcher)
		{
			// Plot settings are searched first, then the chart item style, then the data label
			// fields and label style, and finally the base class.
			searcher.Search(this, "PieChartZero", PieChartZero);
			searcher.Search(this, "PieChartFixedSize", PieChartFixedSize);
			searcher.Search(this, "ChartItemBorderWidth", ChartItemBorderWidth);
			searcher.Search(this, "ChartItemBorderColour", ChartItemBorderColour);
			searcher.Search(this, "ChartItemBorderLineStyle", ChartItemBorderLineStyle);
			searcher.Search(this, "ChartItemSpaceAfter", ChartItemSpaceAfter);
			searcher.Search(this, "ChartItemSpaceBefore", ChartItemSpaceBefore);
			searcher.Search(this, "ChartItemInterSeriesGap", ChartItemInterSeriesGap);
			searcher.Search(this, "ChartItemInterCategoryGap", ChartItemInterCategoryGap);
			SearchStyle(ChartItemStyle, searcher);
			// Data label fields are reported under this plot style with bare names such as Visible
			// and Value.
			searcher.Search(this, "Visible", _dataLabel.Visible);
			searcher.Search(this, "Value", _dataLabel.Value);
			searcher.Search(this, "Position", _dataLabel.Position);
			searcher.Search(this, "Rotation", _dataLabel.Rotation);
			searcher.Search(this, "Offset", _dataLabel.Offset);
			SearchStyle(LabelStyle, searcher);
			base.PerformSearch(searcher);
		}

		protected internal override void ResolveDesignTimeStyle(
			ReportEngine.Style style, 
			ReportEngine.StyleManager styleManager, 
			bool styleForLine)
		{
			// Combines the data label's style, not the chart item style.
			style.CombineDesignTimeStyle(_labelStyle.RdlStyle, false);
		}

		/// <summary>
		/// Returns a collection of <see cref="DesignProperty"/> instances that describe
		/// the properties exposed by this design item.
		/// </summary>
		/// <returns>A collection of design properties.</returns>
		public override List<DesignProperty> GetDesignProperties()
		{
			// WritingMode is removed from the design, comparison and format-painter lists alike.
			List<DesignProperty> properties = base.GetDesignProperties();
			ObservableItem.RemoveProperty(properties, "WritingMode", typeof(DesignExpression));
			return properties;
		}

		/// <summary>
		/// Returns a collection of <see cref="DesignProperty"/> instances that describe
		/// the properties to be used for comparisons against other design items.
		/// </summary>
		/// <returns>A collection of design properties.</returns>
		internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
		{
			List<DesignProperty> properties = base.GetComparisonProperties(beingExpanded);
			ObservableItem.RemoveProperty(properties, "WritingMode", typeof(DesignExpression));
			return properties;
		}
		
		/// <summary>
		/// Original design properties for format painter
		/// </summary>
		/// <returns>A collection of design properties.</returns>
		internal override List<DesignProperty> GetFormatPainterProperties()
		{
			List<DesignProperty> properties = base.GetFormatPainterProperties();
			ObservableItem.RemoveProperty(properties, "WritingMode", typeof(DesignExpression));
			return properties;
		}

		/// <summary>
		/// Returns CanvasLeft of the DesignChart ancestor found by TryFindAncestor, or 0 when none
		/// is found. In that case the canvas left equals the stored offset.
		/// </summary>
		private double CalculateParentChartLeft()
		{
			ObservableItem designParent;
			if (TryFindAncestor(typeof(DesignChart), out designParent) == true)
			{
				DesignChart chart = designParent as DesignChart;
				return chart.CanvasLeft;
			}
			return 0;
		}

		/// <summary>
		/// Same lookup as CalculateParentChartLeft, but returns the chart's CanvasTop, or 0 with no
		/// chart ancestor.
		/// </summary>
		private double CalculateParentChartTop()
		{
			ObservableItem designParent;
			if (TryFindAncestor(typeof(DesignChart), out designParent) == true)
			{
				DesignChart chart = designParent as DesignChart;
				return chart.CanvasTop;
			}
			return 0;
		}

		#endregion Methods
	}
}
