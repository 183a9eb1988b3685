/*
 * Presents a chart legend as a selectable, drawable designer item. It wraps the RDL Legend and its
 * style, writes Visible, Position, Layout and InsidePlotArea through to the RDL object, and asks
 * the parent DesignChart to recalculate its layout and redraw when Position or Layout changes.
 * Canvas position is stored relative to the parent and turned into absolute coordinates on read;
 * size is held locally, and the item reports that it cannot be resized. The WritingMode property
 * is removed from the property, comparison and format-painter lists.
 */
using System.ComponentModel;
using System.Xml;

using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Facade
{
	[System.Serializable]
	public class DesignLegend : VisualDesignItem
	{
		/// <summary>
		/// Offsets from the parent plus a locally held size; ToXml writes none of these four.
		/// </summary>
		private double _canvasLeft;
		private double _canvasTop;
		private double _canvasWidth;
		private double _canvasHeight;

		private Legend _rdlLegend;
		private DesignStyle _Style;

		internal DesignLegend(BaseDesignItem parent, Legend rdlLegend)
			: base(parent, rdlLegend)
		{
			_rdlLegend = rdlLegend;

			// optional
			if (_rdlLegend.Style == null)
				_rdlLegend.Style = CreateRDLStyle();

			_Style = new DesignStyle(this, _rdlLegend.Style);

			this.ClearInheritHints = true;
		}

		// these cancel the coordinates from base to fully inherit parent's placement
		[Expandable(ExpansionMode.NotVisible)]
		public override double CanvasLeft
		{
			// The getter adds the parent offset and the setter subtracts it. With a parent offset
			// of 40, setting 100 stores 60, and reading gives 100 again while the parent stays
			// put. Changes raise a non-design notification.
			get
			{
				return CalculateParentOffsetLeft() + _canvasLeft;
			}
			set
			{
				double dBouncedLeft = value - CalculateParentOffsetLeft(); // charting element inside other charting elements

				if (dBouncedLeft != _canvasLeft)
				{
					_canvasLeft = dBouncedLeft;
					OnNonDesignPropertyChanged("CanvasLeft");
				}
			}
		}

		/// <summary>
		/// The raw offset from the parent, without the parent's own position added.
		/// </summary>
		[Expandable(ExpansionMode.NotVisible)]
		internal double OffsetLeft
		{
			get
			{
				return _canvasLeft;
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public override double CanvasTop
		{
			get
			{
				return CalculateParentOffsetTop() + _canvasTop;
			}
			set
			{
				double dBouncedTop = value - CalculateParentOffsetTop();

				if (dBouncedTop != _canvasTop)
				{
					_canvasTop = dBouncedTop;
					OnNonDesignPropertyChanged("CanvasTop");
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		internal double OffsetTop
		{
			get
			{
				return _canvasTop;
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public override double CanvasWidth
		{
			get
			{
				return _canvasWidth;
			}
			set
			{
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
			get
			{
				return _canvasHeight;
			}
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
			get
			{
				return ReportingResourceHelper.GetResourceString("DesignerModel_DesignLegend_DesignName");
			}
		}

		[Description("DesignerModel_DesignLegend_Description_Visible")]
		[Category("DesignerModel_CategoryName_Legend")]
		[CategoryPriority(10)]
		public bool Visible
		{
			get
			{
				return _rdlLegend.Visible;
			}
			set
			{
				if (_rdlLegend.Visible != value)
				{
					_rdlLegend.Visible = value;
					OnPropertyChanged("Visible");
				}
			}
		}

		[Expandable(ExpansionMode.ExpandedOnly)]
		public DesignStyle Style
		{
			get
			{
				return _Style;
			}
		}

		[Description("DesignerModel_DesignLegend_Description_Position")]
		[Category("DesignerModel_CategoryName_Legend")]
		[TypeConverter(typeof(LegendPositionConverter))]
		public LegendPositionEnum Position
		{
			get
			{
				return _rdlLegend.Position;
			}
			set
			{
				// After the notification, a chart parent recalculates its layout and redraws all
				// visuals, because the legend's position changes the space the chart uses. Other
				// parents get only the notification.
				if (_rdlLegend.Position != value)
				{
					_rdlLegend.Position = value;
					OnPropertyChanged("Position");

					DesignChart chart = DesignParent as DesignChart;

					if(chart != null)
					{
						chart.RecalculateLayout();
						chart.UpdateAllVisuals();
					}
				}
			}
		}

		[Description("DesignerModel_DesignLegend_Description_Layout")]
		[Category("DesignerModel_CategoryName_Legend")]
		[TypeConverter(typeof(LegendLayoutConverter))]
		public LegendLayoutEnum Layout
		{
			get
			{
				return _rdlLegend.Layout;
			}
			set
			{
				if (_rdlLegend.Layout != value)
				{
					_rdlLegend.Layout = value;
					OnPropertyChanged("Layout");

					DesignChart chart = DesignParent as DesignChart;

					if (chart != null)
					{
						chart.RecalculateLayout();
						chart.UpdateAllVisuals();
					}
				}
			}
		}

		[Description("DesignerModel_DesignLegend_Description_InsidePlotArea")]
		[Category("DesignerModel_CategoryName_Legend")]
		public bool InsidePlotArea
		{
			get
			{
				return _rdlLegend.InsidePlotArea;
			}
			set
			{
				if (_rdlLegend.InsidePlotArea != value)
				{
					_rdlLegend.InsidePlotArea = value;
					OnPropertyChanged("InsidePlotArea");
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		internal override bool IsPopulated
		{
			get
			{
				// True as soon as any value leaves its default: Visible true, a populated style,
				// Position other than RightCenter, Layout other than Row, or InsidePlotArea true.
				return _rdlLegend.Visible ||
					   _Style.IsPopulated ||
					   _rdlLegend.Position != LegendPositionEnum.RightCenter ||
					   _rdlLegend.Layout != LegendLayoutEnum.Row ||
					   _rdlLegend.InsidePlotArea != false;
			}
		}

		public override System.Collections.Generic.ICollection<LormeNix.Reporting.Services.PageProcessingService.Drawing.DrawCommand> DrawingCommands
		{
			get
			{
				// A new list is built on each read. Without a chart parent the list stays empty,
				// so nothing is drawn.
				var commands = new System.Collections.Generic.List<DrawCommand>();

				DesignChart chart = DesignParent as DesignChart;

				if (chart != null)
				{
					LormeNix.Reporting.DesignerModel.Helpers.ChartDrawingHelper helper = new LormeNix.Reporting.DesignerModel.Helpers.ChartDrawingHelper(chart);
					helper.DrawLegend(commands);
				}

				return commands; 
			}
		}

		public override bool CanResize
		{
			get
			{
				return false;
			}
		}

		internal override void ToXml(XmlWriter writer)
		{
			writer.WriteStartElement("Legend");

			RdlPersistenceHelper.Serialize(writer, "Visible", _rdlLegend.Visible, false);
			RdlPersistenceHelper.Serialize(writer, _Style);

			// Position and Layout are written, as enum names, only when they differ from the
			// defaults used by IsPopulated.
			if (_rdlLegend.Position != LegendPositionEnum.RightCenter)
				writer.WriteElementString("Position", _rdlLegend.Position.ToString());

			if (_rdlLegend.Layout != LegendLayoutEnum.Row)
				writer.WriteElementString("Layout", _rdlLegend.Layout.ToString());

			RdlPersistenceHelper.Serialize(writer, "InsidePlotArea", _rdlLegend.InsidePlotArea, false);

			writer.WriteEndElement();
		}

		internal override void PerformSearch(BaseSearcher searcher)
		{
			// The legend's own values and style are searched before the base class search.
			searcher.Search(this, "Visible", Visible);
			searcher.Search(this, "Position", Position);
			searcher.Search(this, "Layout", this.Layout);
			searcher.Search(this, "InsidePlotArea", InsidePlotArea);
			SearchStyle(Style, searcher);

			base.PerformSearch(searcher);
		}

		protected internal override void ResolveDesignTimeStyle(LormeNix.Reporting.ReportEngine.Core.Style style, LormeNix.Reporting.ReportEngine.Core.StyleManager styleManager, bool styleForLine)
		{
			// Merges the legend's own RDL style into the given style; styleManager and
			// styleForLine are not used.
			style.CombineDesignTimeStyle(_Style.RdlStyle, false);
		}

		public override string ToString()
		{
			// Returns the position name, such as RightCenter.
			return _rdlLegend.Position.ToString();
		}

		public override System.Collections.Generic.List<DesignProperty> GetDesignProperties()
		{
			System.Collections.Generic.List<DesignProperty> props = base.GetDesignProperties();
			RemoveProperty(props, "WritingMode", typeof(DesignExpression));

			return props;
		}

		// GetComparisonProperties - used for properties grid comparison (after primary selection)
		internal override System.Collections.Generic.List<DesignProperty> GetComparisonProperties(bool beingExpanded)
		{
			// remove WritingMode from comparison properties
			System.Collections.Generic.List<DesignProperty> props = base.GetComparisonProperties(beingExpanded);
			RemoveProperty(props, "WritingMode", typeof(DesignExpression));

			return props;
		}

		// GetFormatPainterProperties to display in format painter user interface
		internal override System.Collections.Generic.List<DesignProperty> GetFormatPainterProperties()
		{
			// remove WritingMode
			System.Collections.Generic.List<DesignProperty> props = base.GetFormatPainterProperties();
			RemoveProperty(props, "WritingMode", typeof(DesignExpression));
			return props;
		}
	}
}
