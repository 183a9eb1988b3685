/*
 * Designer-side wrapper around an RDL Title that sits under a chart or an axis. The constructor
 * makes sure the RDL title has a caption and a style, then wraps both. Caption, style, rotation
 * and position are exposed as editable properties; rotation and position write straight through to
 * the RDL object. The canvas position is stored as an offset from the nearest DesignChart
 * ancestor, so the title moves with its chart, while width and height are kept locally. Drawing,
 * the left/top calculation and property filtering depend on whether a chart ancestor exists or
 * which kind of parent the title has. Serialization writes the style, the caption, the position
 * and the rotation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;
using LormeNix.Reporting.SystemHelper;
using System.ComponentModel;
using System.Xml;
using System.Linq;
using WpfHelper = LormeNix.Reporting.ReportEngine.Core.WpfHelper;
namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// Representation of the title that lives on a chart.
    /// </summary>
    [Serializable]
    public class DesignTitle : VisualDesignItem
    {
        /// <summary>
        /// Offsets of the title from its parent chart's canvas origin. CanvasLeft and CanvasTop add
        /// the chart's current position back when read.
        /// </summary>
        private double _chartOffsetLeft;
        private double _chartOffsetTop;
        /// <summary>
        /// These sizes are not derived from the text or the chart; they hold whatever was last
        /// assigned.
        /// </summary>
        private double _canvasWidth;
        private double _canvasHeight;

        /// <summary>
        /// Position and TextRotation read and write this object directly, with no local copy.
        /// </summary>
        private Title _rdlTitle;

        // Nested properties
        private DesignExpression _Caption;
        private DesignStyle _Style;

        /// <summary>
        /// A missing caption or style is created on the RDL title before wrapping. As a result,
        /// _Caption and _Style are never null after construction, and the RDL object is changed as
        /// a side effect.
        /// </summary>
        internal DesignTitle
            (BaseDesignItem parent, Title rdlTitle)
            : base(parent, rdlTitle)
        {
            // Keep a reference to my RDL modeled equivalent
            _rdlTitle = rdlTitle;
            // We need to store a reference because we do not persist nested objects unless they itself have
            // something to persist; since we are being asked to persist a single feature they are not covered.
            if (_rdlTitle.Caption == null)
                _rdlTitle.Caption = CreateRDLExpression(ExpressionType.String);
            _Caption = new DesignExpression(this, _rdlTitle.Caption);
            if (_rdlTitle.Style == null)
                _rdlTitle.Style = CreateRDLStyle();
            _Style = new DesignStyle(this, _rdlTitle.Style);
            ClearInheritHints = true;
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasLeft
        {
            get
            {
                return CalculateParentChartLeft() + _chartOffsetLeft;
            }
            set
            {
                // Converts the absolute canvas value into an offset. For example, with the chart
                // at left 100, setting 130 stores 30; if the chart then moves to 150, the getter
                // returns 180. Without a chart ancestor, the offset equals the value.
                double fixedValue = value - CalculateParentChartLeft();
                if (fixedValue != _chartOffsetLeft)
                {
                    _chartOffsetLeft = fixedValue;
                    // Uses the non-design notification, unlike TextRotation and Position, which
                    // raise OnPropertyChanged.
                    OnNonDesignPropertyChanged("CanvasLeft");
                }
            }
        }

        /// <summary>
        /// The raw offset, for callers that lay the title out relative to the chart.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        internal double OffsetLeft
        {
            get
            {
                return _chartOffsetLeft;
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasTop
        {
            get
            {
                return CalculateParentChartTop() + _chartOffsetTop;
            }
            set
            {
                // Same conversion as CanvasLeft, but based on the chart's top.
                double fixedValue = value - CalculateParentChartTop();
                if (fixedValue != _chartOffsetTop)
                {
                    _chartOffsetTop = fixedValue;
                    OnNonDesignPropertyChanged("CanvasTop");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal double OffsetTop
        {
            get
            {
                return _chartOffsetTop;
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
                // Notifies only when the value actually changes.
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
                // The name comes from one resource string, so every title shows the same name
                // regardless of its caption.
                return ReportingResourceHelper.GetResourceString("DesignerModel_DesignTitle_DesignName");
            }
        }

        [CategoryPriority(1)]
        [Category("DesignerModel_CategoryName_TitleText")]
        [Description("DesignerModel_DesignTitle_Description_Caption")]
        [Expandable(ExpansionMode.VisibleOnly)]
        public DesignExpression Caption
        {
            get
            {
                return _Caption;
            }
        }

        [Category("DesignerModel_CategoryName_TitleText")]
        [Description("DesignerModel_DesignTitle_Description_Rotation")]
        [Expandable(ExpansionMode.VisibleOnly)]
        public int TextRotation
        {
            get
            {
                return _rdlTitle.TextRotation;
            }
            set
            {
                if (_rdlTitle.TextRotation != value)
                {
                    // The value is clamped to the rotation range first and must then be a multiple
                    // of 90. For example, 45 inside the range throws because 45 % 90 is 45, and a
                    // value beyond the maximum becomes the maximum. On a throw, the RDL rotation
                    // keeps its old value. The equality check above compares the unclamped value.
                    int coercedValue = (int)Math.Min(Math.Max(value, MinimumRotationAngle), MaximumRotationAngle);
                    if (coercedValue % 90 != 0)
                        throw new InvalidOperationException(ReportingResourceHelper.GetResourceString("DesignerModel_ChartRotationProperty_Error"));
                    _rdlTitle.TextRotation = coercedValue;
                    OnPropertyChanged("TextRotation");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public double MaximumRotationAngleDegrees
        {
            get
            {
                return MaximumRotationAngle;
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public double MinimumRotationAngleDegrees
        {
            get
            {
                return MinimumRotationAngle;
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public double RotationAngleIncrement
        {
            get
            {
                // Matches the multiple-of-90 rule that the TextRotation setter enforces.
                return 90;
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

        [Expandable(ExpansionMode.NotVisible)]
        internal Size MaximumSize
        {
            get
            {
                // Measures the caption with the resolved style and zero constraints. For a
                // vertical rotation, width and height are swapped to give the box the rotated text
                // occupies; for example, text measuring 80 by 12 becomes 12 by 80.
                Size s = WpfHelper.MeasureTextBox(ResolvedStyle, _Caption.Expression, 0, 0);
                if (ChartDrawingHelper.IsRotationVertical(_rdlTitle.TextRotation))
                    return new Size(s.Height, s.Width);
                return s;
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public TitlePositionEnum Position
        {
            get
            {
                return _rdlTitle.Position;
            }
            set
            {
                if (_rdlTitle.Position != value)
                {
                    _rdlTitle.Position = value;
                    OnPropertyChanged("Position");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal bool IsHorizontal
        {
            get
            {
                // A title directly under a DesignAxis follows that axis's orientation; under any
                // other parent it counts as horizontal.
                DesignAxis axis = DesignParent as DesignAxis;
                if (axis == null)
                    return true;
                return axis.IsHorizontal;
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get
            {
                // A non-zero rotation alone makes the title populated, even when the caption and
                // style are empty.
                return _Caption.IsPopulated || _Style.IsPopulated || TextRotation != 0;
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override ICollection<DrawCommand> DrawingCommands
        {
            get
            {
                var drawCommands = new List<DrawCommand>();

                // Get the parent chart
                ObservableItem parent;
                // Without a DesignChart ancestor, no commands are produced, so the title draws
                // nothing.
                if (TryFindAncestor(typeof(DesignChart), out parent))
                {
                    var drawingHelper = new ChartDrawingHelper(parent as DesignChart);
                    drawingHelper.DrawTitle(drawCommands, this);
                }
                return drawCommands;
            }
        }

        /// <summary>
        /// Indicates that this item can't support resizing via adorners.
        /// </summary>
        public override bool CanResize
        {
            get
            {
                return false;
            }
        }

        public override List<DesignProperty> GetDesignProperties()
        {
            // The grid, comparison and format painter lists all pass through the same filter, so
            // they offer the same properties.
            return RemoveInappropriateProperties(base.GetDesignProperties());
        }

        internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
        {
            return RemoveInappropriateProperties(base.GetComparisonProperties(beingExpanded));
        }

        internal override List<DesignProperty> GetFormatPainterProperties()
        {
            return RemoveInappropriateProperties(base.GetFormatPainterProperties());
        }

        #region Serialization
        internal override void ToXml(XmlWriter writer)
        {
            #region Standard Serialization for DesignTitle.
            // Position and rotation are passed with Near and 0 as their default values.
            RdlPersistenceHelper.Serialize(writer, _Style);
            RdlPersistenceHelper.Serialize(writer, "Caption", _Caption);
            RdlPersistenceHelper.Serialize(writer, "Position", _rdlTitle.Position.ToString(), TitlePositionEnum.Near.ToString());
            RdlPersistenceHelper.Serialize(writer, "TextRotation", _rdlTitle.TextRotation, 0);

            #endregion
        }
        #endregion

        #region Searching

        internal override void PerformSearch(BaseSearcher searcher)
        {
            // Searches the caption first, then the style, then whatever the base class searches.
            searcher.Search(this, "Caption", this.Caption);
            SearchStyle(this.Style, searcher);
            base.PerformSearch(searcher);
        }
        #endregion

        /// <summary>
        /// Merges this title's own RDL style into the given style; styleManager and styleForLine
        /// are not used here.
        /// </summary>
        protected override internal void ResolveDesignTimeStyle(LormeNix.Reporting.ReportEngine.Core.Style style, StyleManager styleManager, bool styleForLine)
        {
            // Combine by adding style to the style manager; in the event 
            // there is an identical match it will reuse our style object
            style.CombineDesignTimeStyle(_Style.RdlStyle, false);
        }

        public override string ToString()
        {
            // "None" is a fixed string and is not localized.
            if (_Caption == null)
                return "None";
            return _Caption.ToString();
        }

        /// <summary>
        /// Remove inappropriate properties of the title depending on the axis the title is on.
        /// </summary>
        /// <param name="properties">The list of properties to modify.</param>
        /// <returns>The list of properties passed in.</returns>
        private List<DesignProperty> RemoveInappropriateProperties(List<DesignProperty> properties)
        {
            // Position and TextRotation are removed only when the direct parent is a chart, so
            // titles under an axis keep them. WritingMode is removed for every title.
            if (DesignParent is DesignChart)
            {
                ObservableItem.RemoveProperty(properties, "Position", typeof(TitlePositionEnum));
                ObservableItem.RemoveProperty(properties, "TextRotation", typeof(Int32));
            }
            // WritingMode is not supported by GDI+; "ltr", "tbrl", "btrl" and "tlbr" do not have
            // identical working in GDI to what is described in spec so dont support at all
            ObservableItem.RemoveProperty(properties, "WritingMode", typeof(DesignExpression));
            return properties;
        }

        /// <summary>
        /// Calculates the chart's left location by asking the design chart it's left location.
        /// If it cannot fine the chart then it returns zero.
        /// </summary>
        /// <returns>The CanvasLeft of the design chart or zero if not found.</returns>
        private double CalculateParentChartLeft()
        {
            // The ancestor is looked up on each call rather than cached, so the result follows the
            // chart's current position. Without a chart it returns 0, which makes the offsets
            // absolute.
            ObservableItem parent;
            if (TryFindAncestor(typeof(DesignChart), out parent))
            {
                return (parent as DesignChart).CanvasLeft;
            }
            return 0;
        }

        /// <summary>
        /// Calculates the chart's top location by asking the design chart it's top location.
        /// If it cannot fine the chart then it returns zero.
        /// </summary>
        /// <returns>The CanvasTop of the design chart or zero if not found.</returns>
        private double CalculateParentChartTop()
        {
            ObservableItem parent;
            if (TryFindAncestor(typeof(DesignChart), out parent))
            {
                return (parent as DesignChart).CanvasTop;
            }
            return 0;
        }
    }
}
