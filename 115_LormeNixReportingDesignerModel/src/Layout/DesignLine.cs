using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;

namespace LormeNix.Reporting.DesignerModel.Layout
{
    [Serializable]
    internal class DesignLine : LayoutDesignItem
    {
        private readonly Line _rdlLine;

        public DesignLine(BaseDesignItem parent, Line rdlLine)
            : base(parent, rdlLine)
        {
            _rdlLine = rdlLine;
        }

        #region Properties
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasWidth
        {
            // When the parent arranges the line, the raw signed width is passed through. Otherwise
            // the magnitude is reported, because a drag towards negative X can leave a negative
            // width.
            get
            {
                return IsArrangedByParent ? base.CanvasWidth : Math.Abs(base.CanvasWidth);
            }

            // A vertical line always has zero width, whatever value is assigned. This keeps it
            // upright through resizes and property edits.
            set
            {
                if (LineType == LineTypeEnum.Vertical)
                    base.CanvasWidth = 0.0;
                else
                    base.CanvasWidth = value;
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasHeight
        {
            // Same rule as CanvasWidth: the signed value is kept under parent arrangement, and the
            // magnitude is used otherwise.
            get
            {
                return IsArrangedByParent ? base.CanvasHeight : Math.Abs(base.CanvasHeight);
            }

            // A horizontal line always has zero height, whatever value is assigned.
            set
            {
                if (LineType == LineTypeEnum.Horizontal)
                    base.CanvasHeight = 0.0;
                else
                    base.CanvasHeight = value;
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override ICollection<DrawCommand> DrawingCommands
        {
            // The line is drawn as a single border stroke across the item's box. It is drawn only
            // when the top border has a positive width and a style other than None. Otherwise the
            // base drawing is used.
            get
            {
                StyleInfo si = ResolvedStyle;

                if (si.BWidthTop > 0 && si.BStyleTop != BorderStyleEnum.None)
                {
                    // Create all the draw commands we need to draw all the fine bits of the border.
                    List<DrawCommand> commands = new List<DrawCommand>();

                    LineDrawCommand boldLinecommand = null;
                    double startX = 0;
                    double endX = 0;
                    double startY = 0;
                    double endY = 0;

                    // Endpoints are in item coordinates starting at (0,0). ForwardSlash runs from
                    // bottom-left to top-right. Horizontal runs along y = 0, and vertical runs
                    // along x = 0. Every other type, including BackSlash, runs from top-left to
                    // bottom-right.
                    switch (LineType)
                    {
                        case LineTypeEnum.BottomToTop:
                            {
                                endX = CanvasWidth;
                                startY = CanvasHeight;
                                break;
                            }
                        case LineTypeEnum.Horizontal:
                            {
                                endX = CanvasWidth;
                                break;
                            }
                        case LineTypeEnum.Vertical:
                            {
                                endY = CanvasHeight;
                                break;
                            }
                        default:
                            {
                                endX = CanvasWidth;
                                endY = CanvasHeight;
                                break;
                            }
                    }

                    // Colour, style and width come from the default border values. The width is
                    // converted to WPF pixels. Some styles add a second command through the out
                    // parameter, which is appended after the main stroke.
                    commands.Add(PageDrawing.CreateLineDrawCommand(
                    PageDrawing.GdiToWpfAlphaColour(si.BColorDefault),
                    si.BStyleDefault,
                    PageDrawing.WPFPixelsX(si.BWidthDefault),
                    startX,
                    startY,
                    endX,
                    endY,
                    DrawLineHelper.LineIntent.Line,
                    false,
                    false,
                    0d, 0d, 1, 1, out boldLinecommand));

                    if (boldLinecommand != null)
                    {
                        commands.Add(boldLinecommand);
                    }

                    return commands;
                }
                else
                {
                    return base.DrawingCommands;
                }
            }
        }
        [Priority(0)]
        [CategoryPriority(20)]
        [Category(nameof(DesignerModelResources.DesignerModel_CategoryName_Line))]
        [Description(nameof(DesignerModelResources.DesignerModel_DesignLine_Description_Type))]
        [TypeConverter(typeof(LineTypeConverter))]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public LineTypeEnum LineType
        {
            get
            {
                return _rdlLine.LineType;
            }

            // Changing the type changes the shape. The old non-zero dimension moves to the new
            // axis so that the line keeps its length. For example, a vertical line 40 high becomes
            // a horizontal line 40 wide.
            set
            {
                if (_rdlLine.LineType != value)
                {
                    _rdlLine.LineType = value;

                    switch (_rdlLine.LineType)
                    {
                        case LineTypeEnum.Horizontal:
                            if (CanvasWidth == 0)
                                CanvasWidth = CanvasHeight;

                            // This must run after the width is copied, because it throws away the
                            // height the width was taken from.
                            CanvasHeight = 0.0;
                            break;
                        case LineTypeEnum.Vertical:
                            if (CanvasHeight == 0)
                                CanvasHeight = CanvasWidth;
                            // This must run after the height is copied, because it throws away the
                            // width the height was taken from.
                            CanvasWidth = 0.0;
                            break;
                    }
                    // Listeners see the change only when the type actually differs. Setting the
                    // same value again is a no-op.
                    OnPropertyChanged("LineType");
                }
            }
        }
        [Priority(5)]
        [Category(nameof(DesignerModelResources.DesignerModel_CategoryName_Line))]
        [Description(nameof(DesignerModelResources.DesignerModel_DesignLine_Description_Style))]
        [Hint(HintMode.InhertitFromStyle)]
        [LivePreview(LivePreviewPropertyMode.LiveUpdate)]
        [FormatPainter(ExpansionMode.VisibleOnly)]
        public DesignExpression LineStyle
        {
            get
            {
                return Style.BorderStyle.Default;
            }
        }

        [Priority(10)]
        [Category(nameof(DesignerModelResources.DesignerModel_CategoryName_Line))]
        [Description(nameof(DesignerModelResources.DesignerModel_DesignLine_Description_Colour))]
        [TypeConverter(typeof(ColorConverter))]
        [Hint(HintMode.InhertitFromStyle)]
        [LivePreview(LivePreviewPropertyMode.LiveUpdate)]
        [FormatPainter(ExpansionMode.VisibleOnly)]
        public DesignExpression LineColour
        {
            get
            {
                return Style.BorderColor.Default;
            }
        }

        [Priority(15)]
        [Category(nameof(DesignerModelResources.DesignerModel_CategoryName_Line))]
        [Description(nameof(DesignerModelResources.DesignerModel_DesignLine_Description_Width))]
        [Hint(HintMode.InhertitFromStyle)]
        [LivePreview(LivePreviewPropertyMode.LiveUpdate)]
        [FormatPainter(ExpansionMode.VisibleOnly)]
        public DesignExpression LineWidth
        {
            get
            {
                return Style.BorderWidth.Default;
            }
        }

        /// <summary>
        /// Handles that would give a straight line thickness are disabled. A horizontal line cannot
        /// be resized north or south, and a vertical line cannot be resized east or west.
        /// </summary>
        public override bool CanResizeNorth
        {
            get { return _rdlLine.LineType != LineTypeEnum.Horizontal && base.CanResizeNorth; }
        }

        public override bool CanResizeEast
        {
            get { return _rdlLine.LineType != LineTypeEnum.Vertical && base.CanResizeEast; }
        }

        public override bool CanResizeSouth
        {
            get { return _rdlLine.LineType != LineTypeEnum.Horizontal && base.CanResizeSouth; }
        }

        public override bool CanResizeWest
        {
            get { return _rdlLine.LineType != LineTypeEnum.Vertical && base.CanResizeWest; }
        }
        #endregion Properties

        #region Basic operations
        protected static DesignLine CreateInstance(CreationParameters createParams)
        {
            string defaultName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignLine_DefaultName");
            string rdlSkeleton = @"<Line Name=""{0}"">
             <Style>
               <BorderStyle>
                 <Default>Solid</Default>
               </BorderStyle>
               <BorderColor>
                  <Default>Black</Default>
               </BorderColor>
               <BorderWidth>
                  <Default>1pt</Default>
               </BorderWidth>
             </Style>
             <LineType>{1}</LineType>
         </Line>";

            DesignReport designreport = createParams.VisualParent.GetDesignReport();
            if (designreport != null)
            {
                defaultName = designreport.DesignItemNames.GenerateName(
                                defaultName,
                                false);
            }
            // The drag decides the type first: a rise of under 3 units is horizontal, then a run
            // of under 3 is vertical. For example, a drag from (10,10) to (60,12) is horizontal,
            // even though X also changed.
            LineTypeEnum lte = DefineLineType(createParams);

            // Walk every visual ancestor, not just the direct parent. A line anywhere below a
            // table cell or matrix counts as inside it.
            bool isNotInsideMatrix = true;
            VisualDesignItem tmpParent = createParams.VisualParent;
            while (tmpParent != null)
            {
                if (tmpParent is DesignTableCell || tmpParent is DesignMatrix)
                {
                    isNotInsideMatrix = false;
                    break;
                }
                tmpParent = tmpParent.VisualParent;
            }

            // Inside a table cell or matrix, a horizontal or vertical drag becomes a BackSlash
            // line. The zero-size fix-up after initialisation then leaves both dimensions alone.
            if (!isNotInsideMatrix)
            {
                if (lte == LineTypeEnum.Vertical || lte == LineTypeEnum.Horizontal)
                {
                    lte = LineTypeEnum.TopToBottom;
                }
            }

            // The name and line type go into the report-definition skeleton. The new line starts
            // with a solid black 1pt border unless the style is changed later.
            XmlNode rdlFragment = CreateRDLFragment(string.Format(rdlSkeleton, defaultName, lte));

            Line rdlLine = new Line(createParams.VisualParent.GetOwnerReport(), createParams.VisualParent.Link, rdlFragment);

            DesignLine designLine = new DesignLine(createParams.VisualParent, rdlLine);

            // The size is forced to zero only after InitialiseCreatedItem has applied the drag
            // size. Doing it first would let the drag size overwrite the zero.
            designLine.InitialiseCreatedItem(createParams);

            switch (lte)
            {
                case LineTypeEnum.Horizontal:
                    designLine.CanvasHeight = 0.0;
                    break;
                case LineTypeEnum.Vertical:
                    designLine.CanvasWidth = 0;
                    break;
            }

            return designLine;
        }

        /// <summary>
        /// Maps the drag direction to a line type. Down-right or up-left is BackSlash, and
        /// down-left or up-right is ForwardSlash. Nearly flat or nearly upright drags are checked
        /// first, so each case here has both deltas at least 3.
        /// </summary>
        private static LineTypeEnum DefineLineType(CreationParameters createParams)
        {
            if (Math.Abs(createParams.End.Y - createParams.Start.Y) < 3)
            {
                return LineTypeEnum.Horizontal;
            }

            if (Math.Abs(createParams.End.X - createParams.Start.X) < 3)
            {
                return LineTypeEnum.Vertical;
            }

            if ((createParams.End.Y > createParams.Start.Y && createParams.End.X > createParams.Start.X) ||
                (createParams.End.Y < createParams.Start.Y && createParams.End.X < createParams.Start.X))
            {
                return LineTypeEnum.TopToBottom;
            }

            if ((createParams.End.Y > createParams.Start.Y && createParams.End.X < createParams.Start.X) ||
                (createParams.End.Y < createParams.Start.Y && createParams.End.X > createParams.Start.X))
            {
                return LineTypeEnum.BottomToTop;
            }

            // Not reachable with numeric coordinates, because the earlier checks cover every case
            // where both deltas are at least 3.
            return LineTypeEnum.BottomToTop;
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("Line");

            // Order matters here. The base content is written inside the Line element, and
            // LineType is written after it and before the element is closed.
            base.ToXml(writer);
            RdlPersistenceHelper.Serialize(writer, "LineType", LineType.ToString());

            writer.WriteEndElement();
        }

        internal override void PerformSearch(BaseSearcher searcher)
        {
            searcher.Search(this, "LineType", LineType);
            searcher.Search(this, "LineStyle", LineStyle);
            searcher.Search(this, "LineColour", LineColour);
            searcher.Search(this, "LineWidth", LineWidth);

            base.PerformSearch(searcher);
        }
        #endregion

        #region comparison methods

        /// <summary>
        /// Every property list goes through the same filter, so text, background, padding and
        /// similar entries never appear for a line.
        /// </summary>
        public override List<DesignProperty> GetDesignProperties()
        {
            List<DesignProperty> properties = base.GetDesignProperties();
            return RemoveNonLineProperties(properties, false);
        }

        public override List<DesignProperty> GetLivePreviewProperties()
        {
            List<DesignProperty> properties = base.GetLivePreviewProperties();
            return RemoveNonLineProperties(properties, false);
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "base item needs dynamic value")]
        internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
        {
            List<DesignProperty> properties = base.GetComparisonProperties(beingExpanded);

            return RemoveNonLineProperties(properties, true);
        }
        internal override List<DesignProperty> GetFormatPainterProperties()
        {
            List<DesignProperty> properties = base.GetFormatPainterProperties();
            return RemoveNonLineProperties(properties, false);
        }
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "DesignProperty Initialiser")]
        private static List<DesignProperty> RemoveNonLineProperties(List<DesignProperty> properties, bool forComparison)
        {
            RemoveCategoryProperties(properties, nameof(DesignerModelResources.DesignerModel_CategoryName_XML));
            RemoveCategoryProperties(properties, nameof(DesignerModelResources.DesignerModel_CategoryName_Text));
            RemoveCategoryProperties(properties, nameof(DesignerModelResources.DesignerModel_CategoryName_Background));
            RemoveCategoryProperties(properties, nameof(DesignerModelResources.DesignerModel_CategoryName_BackgroundImage));

            RemoveProperty(properties, "PaddingLeft", typeof(DesignExpression));
            RemoveProperty(properties, "PaddingRight", typeof(DesignExpression));
            RemoveProperty(properties, "PaddingTop", typeof(DesignExpression));
            RemoveProperty(properties, "PaddingBottom", typeof(DesignExpression));
            // Comparison lists drop the per-side border entries. Other lists drop the grouped
            // BorderStyle property instead, because style, colour and width appear as LineStyle,
            // LineColour and LineWidth.
            if (forComparison)
            {
                RemoveProperty(properties, "Default", typeof(DesignExpression));
                RemoveProperty(properties, "Left", typeof(DesignExpression));
                RemoveProperty(properties, "Right", typeof(DesignExpression));
                RemoveProperty(properties, "Top", typeof(DesignExpression));
                RemoveProperty(properties, "Bottom", typeof(DesignExpression));

                RemoveProperty(properties, "Default", typeof(DesignExpression));
                RemoveProperty(properties, "Left", typeof(DesignExpression));
                RemoveProperty(properties, "Right", typeof(DesignExpression));
                RemoveProperty(properties, "Top", typeof(DesignExpression));
                RemoveProperty(properties, "Bottom", typeof(DesignExpression));

                RemoveProperty(properties, "Default", typeof(DesignExpression));
                RemoveProperty(properties, "Left", typeof(DesignExpression));
                RemoveProperty(properties, "Right", typeof(DesignExpression));
                RemoveProperty(properties, "Top", typeof(DesignExpression));
                RemoveProperty(properties, "Bottom", typeof(DesignExpression));
            }
            else
            {
                RemoveProperty(properties, nameof(BorderStyle), typeof(DesignStyleBorderStyle));
            }
            RemoveProperty(properties, nameof(NamedStyle), typeof(string));
            RemoveProperty(properties, nameof(LineHeight), typeof(DesignExpression));
            return properties;
        }
        #endregion

        #region Layout Calculations
        private double CalculateLeftOffset()
        {
            double offset = Width.LayoutValue;
            if (offset >= 0)
                offset = 0;

            return offset;
        }

        private double CalculateTopOffset()
        {
            double offset = Height.LayoutValue;
            if (offset >= 0)
                offset = 0;

            return offset;
        }

        /// <summary>
        /// A horizontal line has no height to stretch, so vertical deltas are passed through
        /// unchanged instead of being adjusted by the base.
        /// </summary>
        internal override double AdjustCanvasStretchTopDelta(double delta)
        {
            if (LineType == LineTypeEnum.Horizontal)
                return delta;

            return base.AdjustCanvasStretchTopDelta(delta);
        }

        internal override double AdjustCanvasStretchBottomDelta(double delta)
        {
            if (LineType == LineTypeEnum.Horizontal)
                return delta;

            return base.AdjustCanvasStretchBottomDelta(delta);
        }

        /// <summary>
        /// A vertical line has no width to stretch, so horizontal deltas are passed through
        /// unchanged.
        /// </summary>
        internal override double AdjustCanvasStretchLeftDelta(double delta)
        {
            if (LineType == LineTypeEnum.Vertical)
                return delta;

            return base.AdjustCanvasStretchLeftDelta(delta);
        }

        internal override double AdjustCanvasStretchRightDelta(double delta)
        {
            if (LineType == LineTypeEnum.Vertical)
                return delta;

            return base.AdjustCanvasStretchRightDelta(delta);
        }

        /// <summary>
        /// A type change alters which resize handles are available, so it counts as affecting
        /// manipulation.
        /// </summary>
        public override bool AffectsManipulationProperties(string propertyName)
        {
            return propertyName == "LineType" || base.AffectsManipulationProperties(propertyName);
        }
        #endregion
    }
}
