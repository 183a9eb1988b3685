/*
 * Wraps a chart's plot-area engine object for the designer, making sure the engine object has a
 * style and a plot style before wrapping each one in a design object. Canvas left and top are
 * stored as offsets from the parent offset: the getters add that offset back and the setters
 * subtract it. The plot style is the only visual child. Drawing is handed to a chart drawing
 * helper built from the parent chart. Serialization writes a PlotArea element around the style and
 * the plot style, and the edit, comparison and format-painter property lists are all trimmed by
 * the same filter.
 */
using System.Collections.Generic;
using System.Xml;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Search;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    using ReportEngine = LormeNix.Reporting.ReportEngine.Core;
  /// <summary>
  /// A design wrapper for a <see cref="ReportEngine.PlotArea"/> object.
  /// </summary>
  public class DesignPlotArea : VisualDesignItem
  {
    #region Instance fields

    // The RDL object wrapped by this model object.
    private readonly ReportEngine.PlotArea _rdlPlotArea;
    /// <summary>
    /// Wraps _rdlPlotArea.Style, which the constructor guarantees is non-null before this is built.
    /// </summary>
    private readonly DesignStyle _style;
    private readonly DesignPlotStyle _plotStyle;

    /// <summary>
    /// Left and top hold offsets relative to CalculateParentOffsetLeft/Top, while width and height
    /// hold absolute values. For example, with a parent offset of 100, setting CanvasLeft to 130
    /// stores 30. If the parent offset later becomes 150, CanvasLeft reads 180.
    /// </summary>
    private double _canvasLeft, _canvasTop, _canvasWidth, _canvasHeight;

    #endregion Instance fields
    #region Constructors

    internal DesignPlotArea(DesignChart parent, ReportEngine.PlotArea rdlPlotArea) :
      base(parent, rdlPlotArea)
    {
      _rdlPlotArea = rdlPlotArea;

      // A missing style is created and stored back on the engine object, so this wrapper and later
      // serialization see the same non-null object.
      if (_rdlPlotArea.Style == null)
      {
        _rdlPlotArea.Style = CreateRDLStyle();
      }
      _style = new DesignStyle(this, _rdlPlotArea.Style);

      if (_rdlPlotArea.PlotStyle == null)
      {
        _rdlPlotArea.PlotStyle = CreateRDLPlotStyle();
        // FinalPass runs only on a plot style created here, never on one the engine object already
        // had.
        _rdlPlotArea.PlotStyle.FinalPass();
      }
      // Passes this plot area as parent, which lets the plot style reach the chart through this
      // item's DesignParent.
      _plotStyle = new DesignPlotStyle(this, rdlPlotArea.PlotStyle);

      ClearInheritHints = true;
    }

    #endregion Constructors
    #region Properties

    [Expandable(ExpansionMode.NotVisible)]
    public override double CanvasLeft
    {
        get => CalculateParentOffsetLeft() + _canvasLeft;
        set
        {
            // Converts the absolute value to an offset. With a parent offset of 100 and a value of
            // 130, the stored offset is 30.
            var calculatedOffset = value - CalculateParentOffsetLeft();
            // Notifies only when the stored offset changes, so setting the same absolute value
            // again raises no event.
            if (calculatedOffset != _canvasLeft)
            {
                _canvasLeft = calculatedOffset;
                OnNonDesignPropertyChanged("CanvasLeft");
            }
        }
    }

    /// <summary>
    /// The raw offset, without the parent offset that CanvasLeft adds.
    /// </summary>
    [Expandable(ExpansionMode.NotVisible)]
    internal double OffsetLeft => _canvasLeft;

    [Expandable(ExpansionMode.NotVisible)]
    public override double CanvasTop
    {
        get => CalculateParentOffsetTop() + _canvasTop;
        set
        {
            var calculatedOffset = value - CalculateParentOffsetTop();
            if (calculatedOffset != _canvasTop)
            {
                _canvasTop = calculatedOffset;
                OnNonDesignPropertyChanged("CanvasTop");
            }
        }
    }

    /// <summary>
    /// The raw offset, without the parent offset that CanvasTop adds.
    /// </summary>
    [Expandable(ExpansionMode.NotVisible)]
    internal double OffsetTop => _canvasTop;

    [Expandable(ExpansionMode.NotVisible)]
    public override double CanvasWidth
    {
        get => _canvasWidth;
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
      get => ReportingResourceHelper.GetResourceString("DesignerModel_DesignPlotArea_DesignName");
    }

    /// <summary>
    /// Gets the design style of the plot area.
    /// </summary>
    /// <value>The design style of the plot area.</value>
    [Expandable(ExpansionMode.ExpandedOnly)]
    public DesignStyle Style => _style;

    /// <summary>
    /// True when either the area style or the plot style carries a set value.
    /// </summary>
    [Expandable(ExpansionMode.NotVisible)]
    internal override bool IsPopulated => _style.IsPopulated || _plotStyle.IsPopulated;
    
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
                // The helper is built from the parent cast to DesignChart, which is null if the
                // parent is not a chart. The helper draws from the chart rather than from this
                // object.
                ChartDrawingHelper chartHelper = new ChartDrawingHelper(DesignParent as DesignChart);
                chartHelper.DrawPlotArea(commands);

                return commands;
            }
		}

    [Expandable(ExpansionMode.NotVisible)]
    public DesignPlotStyle PlotStyle => _plotStyle;

    [Expandable(ExpansionMode.NotVisible)]
    public override List<VisualDesignItem> VisualChildren
    {
      get
      {
        // A new list is built on every read, so callers cannot change the children through it.
        return new List<VisualDesignItem> { _plotStyle };
      }
    }

    #endregion Properties
    #region Methods

    /// <summary>
    /// See description on base class
    /// </summary>
    public override bool CanResize => false;

    /// <summary>
    /// Output this design plot area's xml definition to the designated XmlWriter.
    /// </summary>
    /// <param name="writer">XmlWriter to serialize to.</param>
    internal override void ToXml(XmlWriter writer)
    {
      // The PlotArea element is always written, even when neither style is populated. The plot
      // style writes nothing of its own when it is unpopulated.
      writer.WriteStartElement("PlotArea");
      _style.ToXml(writer);
      _plotStyle.ToXml(writer);
      writer.WriteEndElement();
    }

    internal override void PerformSearch(BaseSearcher searcher)
    {
      // The area style is searched before the base class search.
      SearchStyle(Style, searcher);
      base.PerformSearch(searcher);
    }

    protected internal override void ResolveDesignTimeStyle(
      ReportEngine.Style style, 
      ReportEngine.StyleManager styleManager, 
      bool styleForLine)
    {
      // Only this area's own style is combined; styleManager and styleForLine are not used.
      style.CombineDesignTimeStyle(_style.RdlStyle, false);
    }

    /// <summary>
    /// Returns a collection of <see cref="DesignProperty"/> instances that describe
    /// the properties exposed by this design item.
    /// </summary>
    /// <returns>A collection of design properties.</returns>
    public override List<DesignProperty> GetDesignProperties()
    {
      // The same filter is applied to the design, comparison and format-painter lists, so all
      // three expose the same properties.
      return RemoveInappropriateProperties(base.GetDesignProperties());
    }

    /// <summary>
    /// Returns a collection of <see cref="DesignProperty"/> instances that describe
    /// the properties to be used for comparisons against other design items.
    /// </summary>
    /// <returns>A collection of design properties.</returns>
    internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
    {
      return RemoveInappropriateProperties(base.GetComparisonProperties(beingExpanded));
    }
    
        /// <summary>
        /// Original format painter properties for this design item
        /// </summary>
        /// <returns>A collection of design properties.</returns>
        internal override List<DesignProperty> GetFormatPainterProperties()
        {
            return RemoveInappropriateProperties(base.GetFormatPainterProperties());
        }
    
        /// <summary>
        /// Removes entries in place and returns the same list instance. It drops the text category
        /// and the line-height and padding expressions.
        /// </summary>
        private static List<DesignProperty> RemoveInappropriateProperties(List<DesignProperty> properties)
        {
            ObservableItem.RemoveCategoryProperties(properties, "DesignerModel_CategoryName_Text");
            ObservableItem.RemoveProperty(properties, "LineHeight", typeof(DesignExpression));
            ObservableItem.RemoveProperty(properties, "PaddingLeft", typeof(DesignExpression));
            ObservableItem.RemoveProperty(properties, "PaddingTop", typeof(DesignExpression));
            ObservableItem.RemoveProperty(properties, "PaddingRight", typeof(DesignExpression));
            ObservableItem.RemoveProperty(properties, "PaddingBottom", typeof(DesignExpression));
            return properties;
    }

    #endregion Methods
  }
}
