/*
 * Presents a chart axis from the report engine as an editable designer item. Flags and numbers
 * such as visibility, reverse, tick marks and rotation are read from and written to the wrapped
 * engine axis. Style, both titles, both grid-line sets and the four numeric expressions are held
 * in designer wrappers. The constructor creates any missing engine parts first, so every wrapper
 * field is non-null afterwards. Setters raise a change notice only when the value actually
 * changes. Changes in child objects make the owning DesignChart recalculate its layout and redraw,
 * and ToXml writes everything back as an Axis element.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;
using System.Xml;

namespace LormeNix.Reporting.DesignerModel.Facade
{
	[Serializable]
	public class DesignAxis : VisualDesignItem
	{
		/// <summary>
		/// The engine axis that is edited in place; every flag and number property below reads and
		/// writes it directly, with no copy kept here.
		/// </summary>
		private LormeNix.Reporting.ReportEngine.Core.Axis _rdlAxis;
		/// <summary>
		/// Position relative to the parent's offset, not absolute; CanvasLeft adds the parent
		/// offset back on every read.
		/// </summary>
		private double _canvasLeft;
		private double _canvasTop;
		/// <summary>
		/// Width and height are stored as given, unlike left and top, which are stored relative to
		/// the parent.
		/// </summary>
		private double _canvasWidth;
		private double _canvasHeight;
		private DesignStyle _style;
		private DesignTitle _title;
		private DesignTitle _title2;
		private DesignChartGridLines _majorGridLines;
		private DesignChartGridLines _minorGridLines;
		/// <summary>
		/// The four expression wrappers are built over engine expressions of type Double that the
		/// constructor creates when the engine axis has none.
		/// </summary>
		private DesignExpression _majorInterval;
		private DesignExpression _minorInterval;
		private DesignExpression _min;
		private DesignExpression _max;

		[Expandable(ExpansionMode.NotVisible)]
		public override double CanvasLeft
		{
			// Absolute position is derived on each read. With a parent offset of 100 and a stored
			// offset of 30, this returns 130. If the parent later moves to 120, it returns 150
			// without the axis changing.
			get { return CalculateParentOffsetLeft() + _canvasLeft; }
			set
			{
				// Converts the absolute value back to a parent-relative one. Setting 130 under a
				// parent offset of 100 stores 30. Setting the same absolute value again stores
				// nothing and raises no notice.
				double offsetLeft = value - CalculateParentOffsetLeft();
				if (offsetLeft != _canvasLeft)
				{
					_canvasLeft = offsetLeft;
					OnNonDesignPropertyChanged("CanvasLeft");
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		internal double OffsetLeft
		{
			// Exposes the raw parent-relative offset, with no parent offset added.
			get { return _canvasLeft; }
		}
		[Expandable(ExpansionMode.NotVisible)]
		public override double CanvasTop
		{
			get { return CalculateParentOffsetTop() + _canvasTop; }
			set
			{
				double offsetTop = value - CalculateParentOffsetTop();
				if (offsetTop != _canvasTop)
				{
					_canvasTop = offsetTop;
					OnNonDesignPropertyChanged("CanvasTop");
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		internal double OffsetTop
		{
			get { return _canvasTop; }
		}

		[Expandable(ExpansionMode.NotVisible)]
		public override double CanvasWidth
		{
			get { return _canvasWidth; }
			set
			{
				// Size changes go through the non-design notification, as the position changes do,
				// and not through OnPropertyChanged.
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
			get { return _canvasHeight; }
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
				// The letter is formatted into a localized resource string, so the final wording
				// comes from resources.
				string axisName = IsHorizontal ? "X" : "Y";
				return String.Format(ReportingResourceHelper.GetResourceString("DesignerModel_DesignAxis_DesignName"), axisName);
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public bool IsHorizontal
		{
			get
			{
				ObservableItem chart;
				// Returns true unless the nearest DesignChart ancestor holds this exact instance
				// as its YAxis. An axis with no chart ancestor, or one that is not the chart's
				// YAxis, counts as horizontal.
				if (TryFindAncestor(typeof(DesignChart), out chart))
				{
					DesignChart designChart = chart as DesignChart;
					if (designChart != null && designChart.YAxis == this)
					{
						return false;
					}
				}
				return true;
			}
		}

		[Description("DesignerModel_DesignAxis_Description_Visible"),
		Category("DesignerModel_CategoryName_Axis"),
		CategoryPriority(10),
		Expandable(ExpansionMode.VisibleOnly)]
		public bool Visible
		{
			get { return _rdlAxis.Visible; }
			set
			{
				// Writes straight to the engine axis and raises a design-property notice; the same
				// pattern is repeated by the other flag setters below.
				if (_rdlAxis.Visible != value)
				{
					_rdlAxis.Visible = value;
					OnPropertyChanged("Visible");
				}
			}
		}

		[Expandable(ExpansionMode.ExpandedOnly)]
		public DesignStyle Style
		{
			get { return _style; }
		}

		[Category("DesignerModel_CategoryName_AxisText"),
		CategoryPriority(18),
		Description("DesignerModel_DesignAxis_Description_Rotation"),
		Expandable(ExpansionMode.VisibleOnly)]
		public int TextRotation
		{
			get { return _rdlAxis.TextRotation; }
			set
			{
				// The comparison uses the raw incoming value. A value that differs here but clamps
				// to the current rotation is still written and still raises a notice.
				if (_rdlAxis.TextRotation != value)
				{
					// Clamps into the MinimumRotationAngle to MaximumRotationAngle range before
					// validating. A value above the maximum therefore passes only if that limit
					// itself is a multiple of 90.
					int rotation = (int)Math.Min(Math.Max(value, MinimumRotationAngle), MaximumRotationAngle);
					// Only quarter turns are accepted. A value of 45 inside the limits gives 45 %
					// 90 = 45, which throws and leaves the stored rotation unchanged. A value of
					// -90 gives a remainder of 0 and is stored.
					if ((rotation % 90) != 0)
					{
						throw new InvalidOperationException(ReportingResourceHelper.GetResourceString("DesignerModel_ChartRotationProperty_Error"));
					}
					_rdlAxis.TextRotation = rotation;
					OnPropertyChanged("TextRotation");
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public double MaximumRotationAngleDegrees
		{
			get { return MaximumRotationAngle; }
		}

		[Expandable(ExpansionMode.NotVisible)]
		public double MinimumRotationAngleDegrees
		{
			get { return MinimumRotationAngle; }
		}

		[Expandable(ExpansionMode.NotVisible)]
		public double RotationAngleIncrement
		{
			// Matches the 90-degree step that the TextRotation setter enforces.
			get { return 90; }
		}

		[Expandable(ExpansionMode.NotVisible)]
		public DesignTitle AxisTitle
		{
			get { return _title; }
			set
			{
				// Replaces only the wrapper; the engine axis's Title is not reassigned here. ToXml
				// and VisualChildren both use this field.
				if (_title != value)
				{
					_title = value;
					OnPropertyChanged("AxisTitle");
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public DesignTitle AxisTitle2
		{
			get { return _title2; }
			set
			{
				if (_title2 != value)
				{
					_title2 = value;
					OnPropertyChanged("AxisTitle2");
				}
			}
		}

		[Description("DesignerModel_DesignAxis_Description_Margin"),
		Category("DesignerModel_CategoryName_Axis"),
		Expandable(ExpansionMode.NotVisible)]
		public bool AxisMargin
		{
			get { return _rdlAxis.Margin; }
			set
			{
				if (_rdlAxis.Margin != value)
				{
					_rdlAxis.Margin = value;
					OnPropertyChanged("AxisMargin");
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public DesignChartGridLines MajorGridLines
		{
			get { return _majorGridLines; }
		}

		[Expandable(ExpansionMode.VisibleOnly),
		Category("DesignerModel_CategoryName_AxisMajorGridLines"),
		Description("DesignerModel_DesignAxis_Description_ShowMajorGridLines"),
		CategoryPriority(12)]
		public bool ShowMajorGridLines
		{
			get { return _majorGridLines.ShowGridLines; }
			// Delegates to the major grid-lines object, and no notice is raised from this class.
			// Any redraw comes through OnChildPropertyChanged if the child reports the change.
			set { _majorGridLines.ShowGridLines = value; }
		}

		[Expandable(ExpansionMode.VisibleOnly),
		Category("DesignerModel_CategoryName_AxisMajorGridLines"),
		Description("DesignerModel_DesignAxis_Description_MajorGridLineStyle")]
		public DesignExpression MajorGridLineStyle
		{
			// Returns the grid-lines object's own expression, so edits made through it change the
			// major grid lines directly.
			get { return _majorGridLines.ChartGridLinesLineStyle; }
		}

		[Expandable(ExpansionMode.VisibleOnly),
		Description("DesignerModel_DesignLine_Description_Colour"),
		TypeConverter(typeof(Converters.ColorConverter)),
		Category("DesignerModel_CategoryName_AxisMajorGridLines")]
		public DesignExpression MajorGridLineColour
		{
			get { return _majorGridLines.ChartGridLinesColor; }
		}

		[Expandable(ExpansionMode.VisibleOnly),
		Category("DesignerModel_CategoryName_AxisMajorGridLines"),
		Description("DesignerModel_DesignAxis_Description_MajorGridLineWidth")]
		public DesignExpression MajorGridLineWidth
		{
			get { return _majorGridLines.ChartGridLinesWidth; }
		}

		[Description("DesignerModel_DesignAxis_Description_MajorTickMarks"),
		Category("DesignerModel_CategoryName_AxisMajorGridLines"),
		Expandable(ExpansionMode.VisibleOnly),
		TypeConverter(typeof(AxisTickMarkConverter))]
		public AxisTickMarksEnum AxisMajorTickMarks
		{
			// Tick marks live on the engine axis rather than on the grid-lines object, even though
			// they are listed under the grid-line category.
			get { return _rdlAxis.MajorTickMarks; }
			set
			{
				if (_rdlAxis.MajorTickMarks != value)
				{
					_rdlAxis.MajorTickMarks = value;
					OnPropertyChanged("AxisMajorTickMarks");
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public DesignChartGridLines MinorGridLines
		{
			get { return _minorGridLines; }
		}
		[Expandable(ExpansionMode.NotVisible),
		CategoryPriority(14),
		Category("DesignerModel_PropertyName_AxisMinorGridLines")]
		public bool ShowMinorGridLines
		{
			get { return _minorGridLines.ShowGridLines; }
			// Same delegation as ShowMajorGridLines, but for the minor grid lines, which are
			// hidden from the property grid.
			set { _minorGridLines.ShowGridLines = value; }
		}

		[Expandable(ExpansionMode.NotVisible),
		Category("DesignerModel_PropertyName_AxisMinorGridLines")]
		public DesignExpression MinorGridLineStyle
		{
			get { return _minorGridLines.ChartGridLinesLineStyle; }
		}
		[Expandable(ExpansionMode.NotVisible),
		Description("DesignerModel_DesignLine_Description_Colour"),
		Category("DesignerModel_PropertyName_AxisMinorGridLines"),
		TypeConverter(typeof(Converters.ColorConverter))]
		public DesignExpression MinorGridLineColour
		{
			get { return _minorGridLines.ChartGridLinesColor; }
		}


		[Expandable(ExpansionMode.NotVisible),
		Category("DesignerModel_PropertyName_AxisMinorGridLines")]
		public DesignExpression MinorGridLineWidth
		{
			get { return _minorGridLines.ChartGridLinesWidth; }
		}

		[Description("DesignerModel_DesignAxis_Description_MinorTickMarks"),
		Category("DesignerModel_PropertyName_AxisMinorGridLines"),
		Expandable(ExpansionMode.NotVisible),
		TypeConverter(typeof(AxisTickMarkConverter))]
		public AxisTickMarksEnum AxisMinorTickMarks
		{
			get { return _rdlAxis.MinorTickMarks; }
			set
			{
				if (_rdlAxis.MinorTickMarks != value)
				{
					_rdlAxis.MinorTickMarks = value;
					OnPropertyChanged("AxisMinorTickMarks");
				}
			}
		}

		[Description("DesignerModel_DesignAxis_Description_MajorInterval"),
		Category("DesignerModel_CategoryName_AxisMajorGridLines"),
		Expandable(ExpansionMode.VisibleOnly)]
		public DesignExpression AxisMajorInterval
		{
			get { return _majorInterval; }
			set
			{
				// Reference comparison: assigning a different wrapper that holds the same
				// expression still counts as a change.
				if (_majorInterval != value)
				{
					_majorInterval = value;
					OnPropertyChanged("AxisMajorInterval");
				}
			}
		}

		[Description("DesignerModel_DesignAxis_Description_MinorInterval"),
		Category("DesignerModel_PropertyName_AxisMinorGridLines"),
		Expandable(ExpansionMode.NotVisible)]
		public DesignExpression AxisMinorInterval
		{
			get { return _minorInterval; }
			set
			{
				if (_minorInterval != value)
				{
					_minorInterval = value;
					OnPropertyChanged("AxisMinorInterval");
				}
			}
		}

		[Description("DesignerModel_DesignAxis_Description_Reverse"),
		Category("DesignerModel_CategoryName_Axis"),
		Expandable(ExpansionMode.NotVisible)]
		public bool AxisReverse
		{
			get { return _rdlAxis.Reverse; }
			set
			{
				if (_rdlAxis.Reverse != value)
				{
					_rdlAxis.Reverse = value;
					OnPropertyChanged("AxisReverse");
				}
			}
		}

		[Description("DesignerModel_DesignAxis_Description_CrossAt"),
		Category("DesignerModel_CategoryName_Axis"),
		Expandable(ExpansionMode.NotVisible)]
		public int AxisCrossAt
		{
			// CrossAt is an integer on the engine axis; ToXml passes 0 as its default.
			get { return _rdlAxis.CrossAt; }
			set
			{
				if (_rdlAxis.CrossAt != value)
				{
					_rdlAxis.CrossAt = value;
					OnPropertyChanged("AxisCrossAt");
				}
			}
		}

		[Description("DesignerModel_DesignAxis_Description_Interlaced"),
		Category("DesignerModel_CategoryName_Axis"),
		Expandable(ExpansionMode.NotVisible)]
		public bool AxisInterlaced
		{
			get { return _rdlAxis.Interlaced; }
			set
			{
				if (_rdlAxis.Interlaced != value)
				{
					_rdlAxis.Interlaced = value;
					OnPropertyChanged("AxisInterlaced");
				}
			}
		}

		[Description("DesignerModel_DesignAxis_Description_Scalar"),
		Category("DesignerModel_CategoryName_Axis"),
		Expandable(ExpansionMode.NotVisible)]
		public bool AxisScalar
		{
			get { return _rdlAxis.Scalar; }
			set
			{
				if (_rdlAxis.Scalar != value)
				{
					_rdlAxis.Scalar = value;
					OnPropertyChanged("AxisScalar");
				}
			}
		}

		[Description("DesignerModel_DesignAxis_Description_Min"),
		Category("DesignerModel_CategoryName_Axis"),
		Expandable(ExpansionMode.VisibleOnly)]
		public DesignExpression AxisMin
		{
			get { return _min; }
			set
			{
				if (_min != value)
				{
					_min = value;
					OnPropertyChanged("AxisMin");
				}
			}
		}

		[Description("DesignerModel_DesignAxis_Description_Max"),
		Category("DesignerModel_CategoryName_Axis"),
		Expandable(ExpansionMode.VisibleOnly)]
		public DesignExpression AxisMax
		{
			get { return _max; }
			set
			{
				if (_max != value)
				{
					_max = value;
					OnPropertyChanged("AxisMax");
				}
			}
		}

		[Description("DesignerModel_DesignAxis_Description_LogScale"),
		Category("DesignerModel_CategoryName_Axis"),
		Expandable(ExpansionMode.NotVisible)]
		public bool AxisLogScale
		{
			get { return _rdlAxis.LogScale; }
			set
			{
				if (_rdlAxis.LogScale != value)
				{
					_rdlAxis.LogScale = value;
					OnPropertyChanged("AxisLogScale");
				}
			}
		}

		[Description("DesignerModel_DesignAxis_Description_Month"),
		Category("DesignerModel_CategoryName_Axis"),
		Expandable(ExpansionMode.VisibleOnly)]
		public bool AxisMonth
		{
			get { return _rdlAxis.Month; }
			set
			{
				if (_rdlAxis.Month != value)
				{
					_rdlAxis.Month = value;
					OnPropertyChanged("AxisMonth");
				}
			}
		}
		[Description("DesignerModel_DesignAxis_Description_CanOmit"),
		Category("DesignerModel_CategoryName_Axis"),
		Expandable(ExpansionMode.VisibleOnly)]
		public bool AxisCanOmit
		{
			get { return _rdlAxis.CanOmit; }
			set
			{
				if (_rdlAxis.CanOmit != value)
				{
					_rdlAxis.CanOmit = value;
					OnPropertyChanged("AxisCanOmit");
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public override List<VisualDesignItem> VisualChildren
		{
			// A new list is built on each read and holds only the first title; the second title is
			// not included as a visual child.
			get { return new List<VisualDesignItem> { _title }; }
		}

		[Expandable(ExpansionMode.NotVisible)]
		internal override bool IsPopulated
		{
			get
			{
				// An axis counts as populated only through its child wrappers or a non-zero
				// rotation. Flags such as Visible, Reverse or LogScale do not make it populated.
				return (_style.IsPopulated ||
					_title.IsPopulated ||
					_title2.IsPopulated ||
					_majorGridLines.IsPopulated ||
					_minorGridLines.IsPopulated ||
					_majorInterval.IsPopulated ||
					_minorInterval.IsPopulated ||
					_min.IsPopulated ||
					_max.IsPopulated ||
					this.TextRotation != 0);
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public override ICollection<DrawCommand> DrawingCommands
		{
			get
			{
				// A fresh list is returned on each read. It stays empty when the axis has no
				// DesignChart ancestor, because the drawing depends on the chart's layout.
				List<DrawCommand> drawCommands = new List<DrawCommand>();
				ObservableItem parentObservable;

				if (TryFindAncestor(typeof(DesignChart), out parentObservable))
				{
					// A new helper is built for each read, from the chart found above, and fills
					// the list with this axis's commands.
					ChartDrawingHelper chartDrawingHelper = new ChartDrawingHelper(parentObservable as DesignChart);
					chartDrawingHelper.DrawAxis(drawCommands, this);
				}

				return drawCommands;
			}
		}

		public override bool CanResize
		{
			// Axis size comes from the chart layout, so the designer never offers resize handles
			// for it.
			get { return false; }
		}

		internal override void ToXml(XmlWriter writer)
		{
			// Child elements are written in this fixed sequence, so reordering these lines changes
			// the element order in the output. Each flag is passed together with its default
			// value.
			writer.WriteStartElement("Axis");
			RdlPersistenceHelper.Serialize(writer, "Visible", _rdlAxis.Visible, false);
			RdlPersistenceHelper.Serialize(writer, _style);
			RdlPersistenceHelper.Serialize(writer, "Title", _title);
			RdlPersistenceHelper.Serialize(writer, "Title2", _title2);
			RdlPersistenceHelper.Serialize(writer, "Margin", _rdlAxis.Margin, false);
			// Tick marks are written as the enum name and only when they are not None, so None
			// never appears in the output.
			if (_rdlAxis.MajorTickMarks != AxisTickMarksEnum.None)
			{
				writer.WriteElementString("MajorTickMarks", _rdlAxis.MajorTickMarks.ToString());
			}
			if (_rdlAxis.MinorTickMarks != AxisTickMarksEnum.None)
			{
				writer.WriteElementString("MinorTickMarks", _rdlAxis.MinorTickMarks.ToString());
			}
			RdlPersistenceHelper.Serialize(writer, "MajorGridLines", _majorGridLines);
			RdlPersistenceHelper.Serialize(writer, "MinorGridLines", _minorGridLines);
			RdlPersistenceHelper.Serialize(writer, "MajorInterval", _majorInterval);
			RdlPersistenceHelper.Serialize(writer, "MinorInterval", _minorInterval);
			RdlPersistenceHelper.Serialize(writer, "Min", _min);
			RdlPersistenceHelper.Serialize(writer, "Max", _max);
			RdlPersistenceHelper.Serialize(writer, "Reverse", _rdlAxis.Reverse, false);
			RdlPersistenceHelper.Serialize(writer, "CrossAt", _rdlAxis.CrossAt, 0);
			RdlPersistenceHelper.Serialize(writer, "Interlaced", _rdlAxis.Interlaced, false);
			RdlPersistenceHelper.Serialize(writer, "Scalar", _rdlAxis.Scalar, false);
			RdlPersistenceHelper.Serialize(writer, "LogScale", _rdlAxis.LogScale, false);
			RdlPersistenceHelper.Serialize(writer, "Month", _rdlAxis.Month, false);
			RdlPersistenceHelper.Serialize(writer, "CanOmit", _rdlAxis.CanOmit, false);
			RdlPersistenceHelper.Serialize(writer, "TextRotation", _rdlAxis.TextRotation, 0);
			writer.WriteEndElement();
		}

		internal override void PerformSearch(BaseSearcher searcher)
		{
			// Only this subset of properties is searched. Minor grid lines, Reverse, CrossAt,
			// Interlaced, Scalar, LogScale and the titles are not visited here, apart from
			// anything the base call covers.
			searcher.Search(this, "Visible", Visible);
			searcher.Search(this, "AxisMin", AxisMin);
			searcher.Search(this, "AxisMax", AxisMax);
			searcher.Search(this, "AxisMonth", AxisMonth);
			searcher.Search(this, "AxisCanOmit", AxisCanOmit);
			searcher.Search(this, "ShowMajorGridLines", ShowMajorGridLines);
			searcher.Search(this, "MajorGridLineStyle", MajorGridLineStyle);
			searcher.Search(this, "MajorGridLineColour", MajorGridLineColour);
			searcher.Search(this, "MajorGridLineWidth", MajorGridLineWidth);
			searcher.Search(this, "AxisMajorTickMarks", AxisMajorTickMarks);
			searcher.Search(this, "AxisMajorInterval", AxisMajorInterval);
			// Style is searched after the axis's own properties, and the base search runs last.
			SearchStyle(Style, searcher);
			base.PerformSearch(searcher);
		}

		protected override void OnChildPropertyChanged(ObservableItem child, string propertyName)
		{
			// The base handling runs first. The chart is then told to lay out again before all
			// visuals update, so redraws use the new positions.
			base.OnChildPropertyChanged(child, propertyName);

			ObservableItem designChart;
			// With no chart ancestor, only the base handling happens and nothing is redrawn.
			if (TryFindAncestor(typeof(DesignChart), out designChart))
			{
				DesignChart chart = designChart as DesignChart;
				chart.RecalculateLayout();
				chart.UpdateAllVisuals();
			}
		}

		public override List<DesignProperty> GetDesignProperties()
		{
			List<DesignProperty> designProps = base.GetDesignProperties();
			// WritingMode is removed from the property grid list; the comparison and
			// format-painter lists below drop it in the same way.
			RemoveProperty(designProps, "WritingMode", typeof(DesignExpression));
			return designProps;
		}

		internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
		{
			List<DesignProperty> designProps = base.GetComparisonProperties(beingExpanded);
			RemoveProperty(designProps, "WritingMode", typeof(DesignExpression));
			return designProps;
		}

		internal override List<DesignProperty> GetFormatPainterProperties()
		{
			List<DesignProperty> designProps = base.GetFormatPainterProperties();
			RemoveProperty(designProps, "WritingMode", typeof(DesignExpression));
			return designProps;
		}

		protected internal override void ResolveDesignTimeStyle(Style style, StyleManager styleManager, bool styleForLine)
		{
			// Only the axis's own style is merged into the given style. The styleManager and
			// styleForLine arguments are not used.
			style.CombineDesignTimeStyle(_style.RdlStyle, false);
		}

		public override string ToString()
		{
			// The text shown for the axis depends only on its visibility flag.
			if (!_rdlAxis.Visible)
			{
				return ReportingResourceHelper.GetResourceString("DesignerModel_DesignAxis_Hidden");
			}
			return ReportingResourceHelper.GetResourceString("DesignerModel_DesignAxis_Visible");
		}

		internal DesignAxis(BaseDesignItem parent, LormeNix.Reporting.ReportEngine.Core.Axis rdlAxis)
			: base(parent, rdlAxis)
		{
			// The engine axis is stored before its missing parts are filled in. The fills below
			// modify the engine object itself, not a copy.
			_rdlAxis = rdlAxis;
			if (_rdlAxis.Style == null)
			{
				// Each null engine part is replaced with a new one before its wrapper is built.
				// The wrapper and the engine axis then share the same object, so edits through
				// either one are seen by the other.
				_rdlAxis.Style = CreateRDLStyle();
			}
			_style = new DesignStyle(this, _rdlAxis.Style);
			if (_rdlAxis.Title == null)
			{
				_rdlAxis.Title = CreateRDLTitle();
			}
			_title = new DesignTitle(this, _rdlAxis.Title);
			if (_rdlAxis.Title2 == null)
			{
				_rdlAxis.Title2 = CreateRDLTitle();
			}
			_title2 = new DesignTitle(this, _rdlAxis.Title2);
			if (_rdlAxis.MajorGridLines == null)
			{
				_rdlAxis.MajorGridLines = CreateRDLChartGridLines();
			}
			_majorGridLines = new DesignChartGridLines(this, _rdlAxis.MajorGridLines);
			if (_rdlAxis.MinorGridLines == null)
			{
				_rdlAxis.MinorGridLines = CreateRDLChartGridLines();
			}
			_minorGridLines = new DesignChartGridLines(this, _rdlAxis.MinorGridLines);
			if (_rdlAxis.MajorInterval == null)
			{
				// The interval, min and max expressions are all created as Double expressions when
				// missing.
				_rdlAxis.MajorInterval = CreateRDLExpression(ExpressionType.Double);
			}
			_majorInterval = new DesignExpression(this, _rdlAxis.MajorInterval);
			if (_rdlAxis.MinorInterval == null)
			{
				_rdlAxis.MinorInterval = CreateRDLExpression(ExpressionType.Double);
			}
			_minorInterval = new DesignExpression(this, _rdlAxis.MinorInterval);
			if (_rdlAxis.Min == null)
			{
				_rdlAxis.Min = CreateRDLExpression(ExpressionType.Double);
			}
			_min = new DesignExpression(this, _rdlAxis.Min);
			if (_rdlAxis.Max == null)
			{
				_rdlAxis.Max = CreateRDLExpression(ExpressionType.Double);
			}
			_max = new DesignExpression(this, _rdlAxis.Max);
			// Set last, after every wrapper exists.
			ClearInheritHints = true;
		}
	}
}
