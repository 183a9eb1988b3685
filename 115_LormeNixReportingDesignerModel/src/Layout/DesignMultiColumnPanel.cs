/*
 * Designer item for a rectangle that lays its content out in several columns. The constructor
 * fills in a default inter-column gap and last-column hold-back expression in the RDL object, and
 * listens for Columns and gap changes so the canvas width is recomputed. DrawDesignerPreview
 * builds the design-surface picture: filled gaps, shaded columns after the first, gap lines, an
 * optional hold-back band in the last column, and the panel's own style applied to the first
 * column only. It also stores that first column's width, which AvailableCanvasWidth and
 * CalculateLegalCanvasBounds then report.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;
using System.Collections.Generic;
using RSizeDP = LormeNix.Reporting.ReportEngine.Core.RSize; //  Avoid conflict with facade.

namespace LormeNix.Reporting.DesignerModel.Layout
   {
   internal class DesignMultiColumnPanel : DesignRectangle
      {
      public DesignMultiColumnPanel(BaseDesignItem parent, MultiColumnPanel rdlMultiColumnPanel)
         : base(parent, rdlMultiColumnPanel)
         {
         _rdlMultiColumnPanel = rdlMultiColumnPanel;

         // Defaults are created in RDL before wrapping so the wrappers never get null; the gap is
         // a width-relative size and the hold-back a double-typed expression.
         if (_rdlMultiColumnPanel.InterColumnGap == null)
            _rdlMultiColumnPanel.InterColumnGap = CreateRDLRSize(RelativeTo.Width);

         _interColumnGap = new DesignRSize(this, _rdlMultiColumnPanel.InterColumnGap);

         if (_rdlMultiColumnPanel.LastColumnHoldBack == null)
            _rdlMultiColumnPanel.LastColumnHoldBack = CreateRDLExpression(ExpressionType.Double);

         _lastColumnHoldBack = new DesignExpression(this, _rdlMultiColumnPanel.LastColumnHoldBack);

         // Both the panel and the gap report into OnColumnWidthChanged, which filters for Columns
         // and for the gap's layout value.
         PropertyChanged += OnColumnWidthChanged;
         _interColumnGap.PropertyChanged += OnColumnWidthChanged;
         }

      [Priority(0)]
      [Category("DesignerModel_CategoryName_Layout")]
      [Description("DesignerModel_DesignMultiColumnPanel_Description_Columns")]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public int Columns
         {
         get { return _rdlMultiColumnPanel.Columns; }
         set
            {
            // A repeated value raises no Columns notification; a real change also reaches
            // OnColumnWidthChanged through the panel's own PropertyChanged event.
            if (_rdlMultiColumnPanel.Columns != value)
               {
               _rdlMultiColumnPanel.Columns = value;
               OnPropertyChanged("Columns");
               }
            }
         }

      [Priority(2)]
      [Category("DesignerModel_CategoryName_Layout")]
      [Description("DesignerModel_DesignMultiColumnPanel_Description_InterColumnGap")]
      [DefaultValue("0.0pt")]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public DesignRSize InterColumnGap
         {
         get { return _interColumnGap; }
         }

      [Priority(4)]
      [Category("DesignerModel_CategoryName_Layout")]
      [Description("DesignerModel_DesignMultiColumnPanel_Description_LastColumnHoldBack")]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public DesignExpression LastColumnHoldBack
         {
         get { return _lastColumnHoldBack; }

         set
            {
            // Only the expression text is copied into the existing wrapper, so the wrapper bound
            // to the RDL object stays the same instance; a changed value also asks the report for
            // a live-preview refresh.
            if (_lastColumnHoldBack.Expression != value.Expression)
               {
               _lastColumnHoldBack.Expression = value.Expression;
               OnPropertyChanged("LastColumnHoldBack");
               GetDesignReport().LivePreviewRefreshNeeded = true;
               }
            }
         }

      [Expandable(ExpansionMode.NotVisible)]
      public override ICollection<DrawCommand> DrawingCommands
         {
         get { return DrawDesignerPreview(); }
         }

      [Expandable(ExpansionMode.NotVisible)]
      public override double AvailableCanvasWidth
         {
         // This is the single-column width last computed by DrawDesignerPreview, not the panel
         // width; it stays zero until DrawingCommands has been read.
         get { return _columnWidth; }
         }

      protected static DesignMultiColumnPanel CreateInstance(CreationParameters createParams)
         {
         string itemName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignMultiColumnPanel_DefaultName");
         // New panels start with two columns, matching the default ToXml passes for Columns.
         string newXml = @"<MultiColumnPanel Name=""{0}"">
            <Columns>2</Columns>
         </MultiColumnPanel>";

         DesignReport parent = createParams.VisualParent.GetDesignReport();

         // Without a design report, the default name from resources is used unchanged.
         if (parent != null)
            itemName = parent.DesignItemNames.GenerateName(itemName, false);

         XmlNode elementNode = ObservableItem.CreateRDLFragment(string.Format(newXml, itemName));

         MultiColumnPanel rdlPanel = new MultiColumnPanel(createParams.VisualParent.GetOwnerReport(), createParams.VisualParent.Link, elementNode);
         DesignMultiColumnPanel designMultiColumnPanel = new DesignMultiColumnPanel(createParams.VisualParent, rdlPanel);

         designMultiColumnPanel.InitialiseCreatedItem(createParams);

         // A default-sized panel starts at the left edge and spans the parent's available width,
         // limited by CalculateMaxAllowedWidth; for example, an available width of 500 and a
         // maximum of 400 gives 400.
         if (createParams.HasDefaultSize)
            {
            createParams.IsConstrainedToPage = false;
            createParams.ExpandParentBoundaries = true;

            var availableWidth = createParams.VisualParent.AvailableCanvasWidth;
            var maxWidth = CalculateMaxAllowedWidth(createParams, availableWidth);

            designMultiColumnPanel.CanvasLeft = 0d;
            designMultiColumnPanel.CanvasWidth = Math.Min(availableWidth, maxWidth);
            }

         return designMultiColumnPanel;
         }

      public static void ToMultiColumnPanelXml(XmlWriter writer, DesignRectangle panel)
         {
         // Writes any rectangle's inner XML wrapped as a MultiColumnPanel with a fixed two
         // columns.
         writer.WriteStartElement("MultiColumnPanel");
         panel.ToInnerXml(writer);
         writer.WriteStartElement("Columns");
         writer.WriteValue(2);
         writer.WriteEndElement();
         writer.WriteEndElement();
         }

      private ICollection<DrawCommand> DrawDesignerPreview()
         {
         var commands = new List<DrawCommand>();
         var style = ResolvedStyle;

         // The outer outline is drawn with an empty style; the panel's real style is applied to
         // the first column further down.
         DrawingHelper.AppendRectangleBorderCommands(commands, this, _emptyStyle);

         var columns = Columns;
         var columnGaps = columns - 1;
         var columnGapWidth = Math.Max(WpfHelper.WpfFromPoints((float)InterColumnGap.Points), 0d);
         // The width left after the gaps is split evenly: a 300-wide panel with 3 columns and a
         // gap of 15 gives (300 - 30) / 3 = 90. Negative results are clamped to zero.
         var columnWidth = Math.Max((CanvasWidth - (columnGapWidth * columnGaps)) / columns, 0d);
         var columnHeight = Math.Max(CanvasHeight, 0d);
         var columnBoundsRect = new Rect(0d, 0d, columnWidth, columnHeight);
         var origin = new Point(0d, 0d);

         //  Draw columns and gaps.
         for (int j = 0; j < columnGaps; j++)
            {
            // Each pass moves past the previous column, fills the gap, then fills the next column
            // with the do-not-use brush, so only the first column stays unshaded. With the numbers
            // above, gaps sit at 90 and 195, and shaded columns at 105 and 210.
            columnBoundsRect.X += columnWidth;

            //  Draw gap.
            if (columnGapWidth > 0)
               {
               columnBoundsRect.Width = columnGapWidth;
               commands.Add(new RectangleDrawCommand(DrawingHelper.ColumnGapBrush, columnBoundsRect, origin, 1.0, 1.0));
               columnBoundsRect.X += columnGapWidth;
               columnBoundsRect.Width = columnWidth;
               }

            //  Draw column.
            commands.Add(new RectangleDrawCommand(DrawingHelper.ColumnDontUseBrush, columnBoundsRect, origin, 1.0, 1.0));
            }

         // Restarts at the right edge of the first column for the gap lines.
         columnBoundsRect.X = columnWidth;
         columnBoundsRect.Width = columnGapWidth;

         //  Draw column gap lines.
         for (int j = 0; j < columnGaps; j++)
            {
            if (columnGapWidth > 0)
               {
               // The left edge of the first gap is skipped because it is the first column's right
               // edge, which gets that column's borders at the end. In the example, lines fall at
               // 105, 195 and 210.
               if (j > 0)
                  commands.Add(new LineDrawCommand(DrawingHelper.ColumnGapPen, columnBoundsRect.TopLeft, columnBoundsRect.BottomLeft, origin, 1.0, 1.0));

               commands.Add(new LineDrawCommand(DrawingHelper.ColumnGapPen, columnBoundsRect.TopRight, columnBoundsRect.BottomRight, origin, 1.0, 1.0));
               columnBoundsRect.X += columnGapWidth;
               }
            else
               {
               // With no gap, a single line separates neighbouring columns, and the first boundary
               // is again left to the first column's border.
               if (j > 0)
                  commands.Add(new LineDrawCommand(DrawingHelper.ColumnGapPen, columnBoundsRect.TopLeft, columnBoundsRect.BottomLeft, origin, 1.0, 1.0));
               }

            // After the loop, X is the panel's right edge (300 in the example), and the hold-back
            // code steps back from there.
            columnBoundsRect.X += columnWidth;
            }

         //  See if a tail end hold back is set.
         if (LastColumnHoldBack.IsPopulated)
            {
            bool drawHoldback;
            // The band is capped at a third of the column height: a 300-high column allows at most
            // 100, which is also the height used when the expression cannot be evaluated.
            double holdbackHeight = columnHeight / 3d;
            double holdback = holdbackHeight;
            object evaluatedValue;

            //  An expression that cannot be evaluated here is shown as a third of the column height.
            if (LastColumnHoldBack.TryEvaluateExpression(out evaluatedValue))
               {
               string rawValue = evaluatedValue as string;

               // A string result is parsed as a height-relative size in points and drawn only when
               // positive; any other evaluated result draws no band.
               if (rawValue != null)
                  {
                  holdback = RSizeDP.Evaluate(rawValue, LastColumnHoldBack.Link, RSizeUnit.Points, RelativeTo.Height);
                  drawHoldback = holdback > 0d;
                  }
               else
                  drawHoldback = false;
               }
            else
               drawHoldback = true;

            if (drawHoldback)
               {
               holdback = Math.Min(holdback, holdbackHeight);
               // Steps back one column width to the last column's left edge and places the band
               // along its bottom; with a single column, this is the first column.
               columnBoundsRect.X -= columnWidth;
               columnBoundsRect.Y = columnBoundsRect.Bottom - holdback;
               columnBoundsRect.Height = holdback;
               columnBoundsRect.Width = columnWidth;
               commands.Add(new RectangleDrawCommand(DrawingHelper.ColumnGapBrush, columnBoundsRect, origin, 1.0, 1.0));
               commands.Add(new LineDrawCommand(DrawingHelper.ColumnGapPen, columnBoundsRect.TopLeft, columnBoundsRect.TopRight, origin, 1.0, 1.0));
               }
            }

         //  Draw background and borders of the first column.
         columnBoundsRect = new Rect(0d, 0d, columnWidth, columnHeight);
         // Background, image and borders go to the first column only, matching the width reported
         // as AvailableCanvasWidth.
         var bordersDrawn = DrawingHelper.AppendBackgroundFillCommands(commands, columnBoundsRect, style);

         if (style.BackgroundImage != null)
            bordersDrawn |= DrawingHelper.AppendBackgroundImageCommands(commands, columnBoundsRect, this, style);

         DrawingHelper.AppendBorderCommands(commands, columnBoundsRect, style);

         //  Setting the layout value here avoids a complete override of SetCanvasLayoutProperties and of the related
         //  code in DesignReportPart.
         _columnWidth = columnWidth;
         return commands;
         }

      public override Rect CalculateLegalCanvasBounds()
         {
         // Legal bounds are limited to one column's width at the panel's position.
         return new Rect(CanvasLeft, CanvasTop, _columnWidth, CanvasHeight);
         }

      internal override void ToXml(XmlWriter writer)
         {
         writer.WriteStartElement("MultiColumnPanel");
         ToInnerXml(writer);
         // Columns is written with 2 as its default; the gap and hold-back are written only when
         // they are set.
         RdlPersistenceHelper.Serialize(writer, "Columns", _rdlMultiColumnPanel.Columns, 2);

         if (!_interColumnGap.IsEmpty)
            RdlPersistenceHelper.Serialize(writer, "InterColumnGap", _interColumnGap);

         if (LastColumnHoldBack != null && LastColumnHoldBack.IsPopulated)
            RdlPersistenceHelper.Serialize(writer, "LastColumnHoldBack", LastColumnHoldBack);

         writer.WriteEndElement();
         }

      internal override void PerformSearch(BaseSearcher searcher)
         {
         searcher.Search(this, "Columns", Columns);
         searcher.Search(this, "InterColumnGap", InterColumnGap);
         searcher.Search(this, "LastColumnHoldBack", LastColumnHoldBack);

         base.PerformSearch(searcher);
         }

      public override List<DesignProperty> GetDesignProperties()
         {
         return RemoveNonMultiColumnPanelProperties(base.GetDesignProperties());
         }

      public override List<DesignProperty> GetLivePreviewProperties()
         {
         return RemoveNonMultiColumnPanelProperties(base.GetLivePreviewProperties());
         }

      internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
         {
         return RemoveNonMultiColumnPanelProperties(base.GetComparisonProperties(beingExpanded));
         }

      internal override List<DesignProperty> GetFormatPainterProperties()
         {
         return RemoveNonMultiColumnPanelProperties(base.GetFormatPainterProperties());
         }

      /// <summary>
      /// Corner settings are removed from every property list the panel exposes, including live
      /// preview, comparison and format painter.
      /// </summary>
      private static List<DesignProperty> RemoveNonMultiColumnPanelProperties(List<DesignProperty> properties)
         {
         RemoveProperty(properties, "CornerStyle", typeof(CornerStyle));
         RemoveProperty(properties, "CornerOffset", typeof(DesignRSize));

         return properties;
         }

      internal override bool TryGetInputLimits(string propertyName, out double minValue, out double maxValue, out double incrementValue)
         {
         // The Columns editor is limited to 2 through 10 in steps of 1; other properties use the
         // base limits.
         if (propertyName == "Columns")
            {
            minValue = 2d;
            maxValue = 10d;
            incrementValue = 1d;
            return true;
            }

         return base.TryGetInputLimits(propertyName, out minValue, out maxValue, out incrementValue);
         }

      protected override void RefreshVisualSizeProperties()
         {
         base.RefreshVisualSizeProperties();
         InterColumnGap.Refresh();
         }

      protected override void ConvertSizeProperties(RSizeConvertOptions convertOptions, IDocumentChangeContext context)
         {
         base.ConvertSizeProperties(convertOptions, context);

         ConvertSizeProperty(InterColumnGap, convertOptions, context);
         }

      private void OnColumnWidthChanged(object sender, PropertyChangedEventArgs e)
         {
         // A change in column count or in the gap's layout value alters the column width, so
         // CanvasWidth is cascaded.
         if ((sender == this && e.PropertyName == "Columns")
            || (sender == _interColumnGap && e.PropertyName == RSizeDP.LayoutValuePropertyName))
            {
            OnCascadePropertyChanged("CanvasWidth");
            }
         }

      private MultiColumnPanel _rdlMultiColumnPanel;

      private readonly static StyleInfo _emptyStyle = new StyleInfo();

      private DesignRSize _interColumnGap;
      private DesignExpression _lastColumnHoldBack;
      /// <summary>
      /// Set at the end of each DrawDesignerPreview call.
      /// </summary>
      private double _columnWidth;
      }
   }
