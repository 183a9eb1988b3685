/*
 * Provides the design surface for one report part: an ItemsControl that wraps each item in a
 * LayoutCanvasItem, draws the page outline, margins and body column guides behind the items, and
 * turns mouse input into selection or insertion calls on a bound SelectionManager. A left press
 * records a start point, a later move past the drag threshold turns that point into a
 * RubberbandSelectionAdorner for box selection or sized insertion, and a left release ends any
 * insertion in progress. The page geometry lives in dependency properties registered to affect
 * rendering, so changing any size or margin redraws the surface. SelectionManager must be bound
 * before mouse input arrives, because the handlers use it without a null check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using LormeNix.Reporting.BusinessLogic.Commands;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Helper;
using Point = System.Windows.Point;
using LormeNix.Reporting.View.Billboard;

namespace LormeNix.Reporting.View.Designer
{
  /// <summary>
  /// Interaction logic for LayoutDesignControl.xaml
  /// </summary>
  public partial class LayoutDesignControl : ItemsControl
  {
    /// <summary>
    /// Runs before any instance exists, so every property handle and both shared pens are ready
    /// when the first control is built. ReportPart is registered to affect measure and arrange,
    /// while the page geometry values go through RegisterVisualProperty and only trigger a redraw.
    /// The pens are frozen so one instance can be shared by every control and needs no change
    /// tracking while rendering.
    /// </summary>
    static LayoutDesignControl()
    {
      SelectionManagerProperty = DependencyProperty.Register("SelectionManager", typeof(SelectionManager), typeof(LayoutDesignControl));
      var reportPartMetadata = new FrameworkPropertyMetadata(null) { AffectsArrange = true, AffectsMeasure = true, BindsTwoWayByDefault = false };
      ReportPartProperty = DependencyProperty.Register("ReportPart", typeof(VisualDesignItem), typeof(LayoutDesignControl), reportPartMetadata);
      PhysicalWidthProperty = RegisterVisualProperty("PhysicalWidth", typeof(double), 0.0);
      UsableHeightProperty = RegisterVisualProperty("UsableHeight", typeof(double), 0.0);
      LeftMarginProperty = RegisterVisualProperty("LeftMargin", typeof(double), 0.0);
      TopMarginProperty = RegisterVisualProperty("TopMargin", typeof(double), 0.0);
      RightMarginProperty = RegisterVisualProperty("RightMargin", typeof(double), 0.0);
      BottomMarginProperty = RegisterVisualProperty("BottomMargin", typeof(double), 0.0);
      RefreshColumnRenderingProperty = RegisterVisualProperty("RefreshColumnRendering", typeof(Int32), -1);

      _marginPen = new Pen(Brushes.Black, 1.0) { DashStyle = DashStyles.Dash };
          _marginPen.Freeze();
      _borderPen = new Pen(Brushes.Black, 1.0);
          _borderPen.Freeze();
    }

    public LayoutDesignControl()
    {
      InitializeComponent();
      // The margin fill brush is static, so only the first instance looks it up and later
      // instances reuse it; if the resource is not a SolidColorBrush the cast leaves it null and
      // the margin bands are drawn without fill.
      if (_marginBackgroundBrush == null)
      {
        var brush = FindResource(ResourceKeys.DesignerPageMarginBrushKey);
        if (brush != null)
        {
          _marginBackgroundBrush = brush as SolidColorBrush;
        }
      }
    }

    #region Properties
    public static readonly DependencyProperty ExpressionEditorCommandProperty = DependencyProperty.Register
    (
      "ExpressionEditorCommand",
      typeof(ICommand),
      typeof(LayoutDesignControl)
    );
    /// <summary>
    /// Command to invoke the Expression Editor.
    /// </summary>
    public ICommand ExpressionEditorCommand
    {
      get { return (ICommand)GetValue(ExpressionEditorCommandProperty); }
      set { SetValue(ExpressionEditorCommandProperty, value); }
    }

    public static readonly DependencyProperty EditChartDataCommandProperty = DependencyProperty.Register
    (
      "EditChartDataCommand",
      typeof(ICommand),
      typeof(LayoutDesignControl)
    );

    /// <summary>
    /// Command to invoke the Chart Data Designer.
    /// </summary>
    public ICommand EditChartDataCommand
    {
      get { return (ICommand)GetValue(EditChartDataCommandProperty); }
      set { SetValue(EditChartDataCommandProperty, value); }
    }

    public static readonly DependencyProperty OpenSubreportCommandProperty = DependencyProperty.Register
    (
      "OpenSubreportCommand",
      typeof(ICommand),
      typeof(LayoutDesignControl)
    );

    /// <summary>
    /// Command to invoke the Subreport import.
    /// </summary>
    public ICommand OpenSubreportCommand
    {
      get { return (ICommand)GetValue(OpenSubreportCommandProperty); }
      set { SetValue(OpenSubreportCommandProperty, value); }
    }

    #endregion


    #region Layout Command Handlers

    /// <summary>
    /// Shared entry point for a left press, called from OnMouseLeftButtonDown. The press position
    /// is always stored, even when nothing else happens, so that OnMouseMove can later start a
    /// rubber band from it.
    /// </summary>
    public void InternalLeftMouseButtonDown(MouseButtonEventArgs e)
    {
      Point point = e.GetPosition(this);

      _rubberbandSelectionStartPoint = point;
      bool isHandled = true;
      if (SelectionManager.IsInInsertMode)
      {
        // In insert mode a press in the top or left margin (or outside the right and bottom
        // margins when the part is constrained) starts nothing, but is still marked handled.
        if (IsInsertionPointValid(point))
        {
          SelectionManager.BeginInsertion(null, _rubberbandSelectionStartPoint.Value);
        }
      }
      else if (SelectionManager.IsInSelectMode)
      {
        ModifierKeys modifiers = Keyboard.Modifiers;
        // Holding Ctrl or Shift keeps the existing selection so the press can add to it; a plain
        // click clears it first.
        if ((modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == 0)
        {
          SelectionManager.ClearSelection();
        }
        this.Focus();
      }
      else
      {
        // In any other mode the press is left unhandled so it keeps routing.
        isHandled = false;
      }
      e.Handled = isHandled;
    }
    #endregion

    #region Protected Methods
    protected override bool IsItemItsOwnContainerOverride(object item)
    {
      // Items that are already LayoutCanvasItem instances serve as their own containers; anything
      // else gets a new one from GetContainerForItemOverride.
      return item is LayoutCanvasItem;
    }

    protected override DependencyObject GetContainerForItemOverride()
    {
      // Each generated container receives the SelectionManager bound at the moment it is created.
      return new LayoutCanvasItem(SelectionManager);
    }

    /// <summary>
    /// Called when [prepare container for item override].
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="item">The item.</param>
    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
      // The item becomes the container's Content; an element that is not a LayoutCanvasItem is
      // left untouched.
      LayoutCanvasItem container = element as LayoutCanvasItem;
      if (container != null)
      {
        container.Content = item;
      }
    }

    /// <summary>
    /// Called when [mouse left button down].
    /// </summary>
    /// <param name="e">The e.</param>
    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      base.OnMouseLeftButtonDown(e);

      InternalLeftMouseButtonDown(e);
    }

    /// <summary>
    /// Called when [mouse right button down].
    /// </summary>
    /// <param name="e">The e.</param>
    protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
    {
      // A right click drops out of insert mode before the base handling runs, so that handling
      // sees the surface in its ordinary state.
      if (SelectionManager.IsInInsertMode)
      {
        SelectionManager.IsInInsertMode = false;
      }
      base.OnMouseRightButtonDown(e);
    }

    /// <summary>
    /// Called when [mouse move].
    /// </summary>
    /// <param name="e">The e.</param>
    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      // A move with the left button up means the press was released without this control seeing
      // it, so the stale start point is discarded and no rubber band can start from it.
      if (e.LeftButton != MouseButtonState.Pressed)
      {
        _rubberbandSelectionStartPoint = null;
      }
      if (_rubberbandSelectionStartPoint.HasValue)
      {
        Point curPoint = e.GetPosition(this);
        // Nothing happens until the pointer has travelled far enough from the press point for
        // DragDropHelper to count it as a drag.
        bool canDrag = DragDropHelper.HasDragStarted(_rubberbandSelectionStartPoint.Value, curPoint);
        if (canDrag)
        {
          // A rubber band is allowed in select mode, or in any other mode where insertion is not a
          // single point, provided the press point passed the same margin check used for
          // insertion; with point insertion outside select mode no band is drawn.
          bool canSelect = SelectionManager.IsInSelectMode;
          if ((!canSelect) && (!SelectionManager.IsPointInsertion))
          {
            canSelect = IsInsertionPointValid(_rubberbandSelectionStartPoint.Value);
          }
          if (canSelect)
          {
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(this);
            if (adornerLayer != null)
            {
              RubberbandSelectionAdorner adorner = new RubberbandSelectionAdorner(this, SelectionManager, _rubberbandSelectionStartPoint);
              if (adorner != null)
              {
                adorner.DataContext = SelectionManager;
                // In select mode the manager is told a box selection has begun, and the cursor
                // follows FormatPainterBoxCursor only while the format painter is active.
                if (SelectionManager.IsInSelectMode)
                {
                  SelectionManager.StartBoxSelection();
                  if (SelectionManager.IsInFormatPainterMode)
                  {
                    adorner.SetBinding(FrameworkElement.CursorProperty, new System.Windows.Data.Binding("FormatPainterBoxCursor"));
                  }
                }
                else if (SelectionManager.IsInInsertMode)
                {
                  // In insert mode the cursor follows InsertionCursor, and the band is confined to
                  // its parent only when the report part is constrained to its margins.
                  adorner.SetBinding(FrameworkElement.CursorProperty, new System.Windows.Data.Binding("InsertionCursor"));
                  DesignReportPart drp = ReportPart as DesignReportPart;
                  if (drp != null)
                  {
                    adorner.ConstrainToParent = drp.ConstrainToMargins;
                  }
                }
                adornerLayer.Add(adorner);
                // Clearing the start point means one press creates at most one adorner, however
                // many moves follow.
                _rubberbandSelectionStartPoint = null;
              }
            }
          }
        }
      }
      // Every mouse move is marked handled, whether or not a rubber band was started.
      e.Handled = true;
    }

    /// <summary>
    /// Called when [mouse left button up].
    /// </summary>
    /// <param name="e">The e.</param>
    protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
    {
      base.OnMouseUp(e);
      // Only an insertion in progress is completed here, at the release point and with the current
      // modifier keys; the start point is cleared in every case so the next move cannot start a
      // band.
      if (SelectionManager.IsInserting)
      {
        Point curPoint = e.GetPosition(this);
        SelectionManager.EndInsertion(curPoint, Keyboard.Modifiers);
        e.Handled = true;
      }
      _rubberbandSelectionStartPoint = null;
    }

    /// <summary>
    /// Called when [render].
    /// </summary>
    /// <param name="context">The context.</param>
    protected override void OnRender(DrawingContext context)
    {
      base.OnRender(context);

      // Page guides are drawn only for a DesignReportPart that sits under a DesignReport;
      // otherwise only the base rendering happens. Drawing order matters: white page first, then
      // column shading, then margin bands and lines on top.
      DesignReportPart drp = ReportPart as DesignReportPart;
      if (drp != null)
      {
        ObservableItem oi = null;
        // Look for a DesignReport parent to compute Physical and Usable Width and Height
        if (drp.TryFindAncestor(typeof(DesignReport), out oi))
        {
          // Negative property values are clamped to zero so no rectangle gets a negative size.
          double leftMargin = Math.Max(LeftMargin, 0.0f);
          double rightMargin = Math.Max(RightMargin, 0.0f);
          double topMargin = Math.Max(TopMargin, 0.0f);
          double bottomMargin = Math.Max(BottomMargin, 0.0f);
          double physicalWidth = Math.Max(PhysicalWidth, 0.0f);
          double usableHeight = Math.Max(UsableHeight, 0.0f);
          // Only the usable height is bound, so the full page height is rebuilt from it; e.g.
          // usable 500, top 20, bottom 30 gives 550, and bottomEdge below becomes 520.
          double physicalHeight = usableHeight + topMargin + bottomMargin;

          // Physical area
          Rect physicalRect = new Rect(0, 0, physicalWidth, physicalHeight);
          context.DrawRectangle(Brushes.White, _borderPen, physicalRect);

          // usable area
          double rightEdge = (physicalWidth - rightMargin);
          double bottomEdge = (usableHeight + topMargin);
          DesignBody db = drp as DesignBody;
          // Column guides appear only for a body with two or more columns. The shaded "don't use"
          // block starts after the first column and the top offset is capped at bottomEdge, so its
          // height is never negative.
          if ((db != null) && (db.BodyColumns > 1))
          {
            double colWidth = db.ColumnWidth.LayoutValue;
            double colGap = db.BodyColumnSpacing.LayoutValue;
            double colFirstPage = Math.Min(topMargin + db.ColumnFirstPageTopOffset.LayoutValue, bottomEdge);
            double colFirstPageHeight = Math.Max(0.0, bottomEdge - colFirstPage);
            // E.g. left margin 40, column width 200 and right edge 560 give a shaded block from x
            // 240, 320 wide.
            double colFirstPageWidth = Math.Max(0.0, rightEdge - (leftMargin + colWidth));
            Rect colRect = new Rect(leftMargin + colWidth, colFirstPage, colFirstPageWidth, colFirstPageHeight);
            // "Don't use" the working / design area beside the first column
            context.DrawRectangle(DrawingHelper.ColumnDontUseBrush, null, colRect);
            // The same rectangle is reused for the gaps, keeping the first-page top and height, so
            // each gap runs from the offset top down to bottomEdge. One gap is drawn between each
            // pair of columns: 3 columns, width 200, gap 20 and left margin 40 put gaps at x 240
            // and 460.
            colRect.X = leftMargin + colWidth;
            colRect.Width = colGap;
            for (int i = 1; i < db.BodyColumns; i++)
            {
              // A gap of 0.1 or less is shown only as a single divider line instead of a filled
              // band.
              if (colGap > 0.1)
              {
                context.DrawRectangle(DrawingHelper.ColumnGapBrush, null, colRect);
                context.DrawLine(DrawingHelper.ColumnGapPen, colRect.TopLeft, colRect.BottomLeft);
                context.DrawLine(DrawingHelper.ColumnGapPen, colRect.TopRight, colRect.BottomRight);
                // A top edge is added to the gap only when the first page has a column offset
                // greater than 1.
                if (db.ColumnFirstPageTopOffset.LayoutValue > 1.0)
                {
                  context.DrawLine(DrawingHelper.ColumnGapPen, colRect.TopLeft, colRect.TopRight);
                }
              }
              else
              {
                context.DrawLine(DrawingHelper.ColumnGapPen, colRect.TopLeft, colRect.BottomLeft);
              }
              colRect.X += colGap + colWidth;
            }
          }
          
          // Margins
          if (physicalHeight > 0.0)
          {
            //Left edge
            if (leftMargin > 0.0)
            {
              // Margin bands are inset by MarginPageEdgeOffset from the page edge. The 1-wide
              // border stroke is centred on the edge, so its inner half stays visible instead of
              // being painted over.
              context.DrawRectangle(_marginBackgroundBrush, null, new Rect(new Point(MarginPageEdgeOffset, MarginPageEdgeOffset), new Point(leftMargin - MarginPageEdgeOffset, physicalHeight - MarginPageEdgeOffset)));
            }
            //Right edge
            if (rightMargin > 0.0)
            {
              // The right band starts half a unit past rightEdge, leaving the dashed margin line
              // at rightEdge uncovered.
              context.DrawRectangle(_marginBackgroundBrush, null, new Rect(new Point(rightEdge + MarginPageEdgeOffset, MarginPageEdgeOffset), new Point(physicalWidth - MarginPageEdgeOffset, physicalHeight - MarginPageEdgeOffset)));
            }
          }

          if (bottomEdge > 0.0)
          {
            // Left edge
            if (leftMargin > 0.0)
            {
              // Vertical dashed margin lines run only across the usable height, from topMargin to
              // bottomEdge.
              context.DrawLine(_marginPen, new Point(leftMargin, topMargin), new Point(leftMargin, bottomEdge));
            }
            // Right edge
            if (rightMargin > 0.0)
            {
              context.DrawLine(_marginPen, new Point(rightEdge, topMargin), new Point(rightEdge, bottomEdge));
            }
          }


          if (physicalWidth > 0.0)
          {
            //Top
            if (topMargin > 0.0)
            {
              // Top and bottom bands span horizontally from just inside the left band to just
              // inside the right band, so they meet the side bands without overlapping them.
              context.DrawRectangle(_marginBackgroundBrush, null, new Rect(new Point(leftMargin - MarginPageEdgeOffset, MarginPageEdgeOffset), new Point(rightEdge + MarginPageEdgeOffset, topMargin - MarginPageEdgeOffset)));
              context.DrawLine(_marginPen, new Point(leftMargin, topMargin), new Point(rightEdge, topMargin));
            }
            //Bottom
            if (bottomMargin > 0.0)
            {
              context.DrawRectangle(_marginBackgroundBrush, null, new Rect(new Point(leftMargin - MarginPageEdgeOffset, bottomEdge + MarginPageEdgeOffset), new Point(rightEdge + MarginPageEdgeOffset, physicalHeight - MarginPageEdgeOffset)));
              context.DrawLine(_marginPen, new Point(leftMargin, bottomEdge), new Point(rightEdge, bottomEdge));
            }
          }
        }
      }
    }

    #endregion

    #region Private Methods
    /// <summary>
    /// Registers a geometry property with AffectsRender, so any change invalidates the drawing and
    /// OnRender runs again.
    /// </summary>
    private static DependencyProperty RegisterVisualProperty(string name, Type dataType, object startValue)
    {
      FrameworkPropertyMetadata metadata = new FrameworkPropertyMetadata(startValue);
      metadata.AffectsRender = true;
      return DependencyProperty.Register(name, dataType, typeof(LayoutDesignControl), metadata);
    }

    /// <summary>
    /// A point is valid when it lies right of the left margin and below the top margin. Only when
    /// the report part is constrained to margins must it also lie inside the right and bottom
    /// margins, measured from the control's Width and Height: e.g. Width 600 with right margin 40
    /// allows x up to 560.
    /// </summary>
    private bool IsInsertionPointValid(Point pt)
    {
      bool isValid = (pt.X >= LeftMargin) && (pt.Y >= TopMargin);
      bool isInsideMargins = true;
      DesignReportPart drp = ReportPart as DesignReportPart;
      if ((drp != null) && drp.ConstrainToMargins)
      {
        double emptyRight = Width - RightMargin;
        double emptyBottom = Height - BottomMargin;
        isInsideMargins = (pt.X <= emptyRight) && (pt.Y <= emptyBottom);
      }
      return isValid && isInsideMargins;
    }
    #endregion

    #region Fields and Properties
    /// <summary>
    /// Must be bound before any mouse input or container generation, since those paths call it
    /// without checking for null.
    /// </summary>
    public SelectionManager SelectionManager
    {
      get { return GetValue(SelectionManagerProperty) as SelectionManager; }
      set { SetValue(SelectionManagerProperty, value); }
    }

    /// <summary>
    /// Only a DesignReportPart gets page guides and margin checks; a DesignBody with more than one
    /// column also gets column guides.
    /// </summary>
    public VisualDesignItem ReportPart
    {
      get { return (VisualDesignItem)GetValue(ReportPartProperty); }
      set { SetValue(ReportPartProperty, value); }
    }

    public double PhysicalWidth
    {
      get { return (double)GetValue(PhysicalWidthProperty); }
      set { SetValue(PhysicalWidthProperty, value); }
    }

    public double UsableHeight
    {
      get { return (double)GetValue(UsableHeightProperty); }
      set { SetValue(UsableHeightProperty, value); }
    }

    public double LeftMargin
    {
      get { return (double)GetValue(LeftMarginProperty); }
      set { SetValue(LeftMarginProperty, value); }
    }

    public double TopMargin
    {
      get { return (double)GetValue(TopMarginProperty); }
      set { SetValue(TopMarginProperty, value); }
    }

    public double RightMargin
    {
      get { return (double)GetValue(RightMarginProperty); }
      set { SetValue(RightMarginProperty, value); }
    }

    public double BottomMargin
    {
      get { return (double)GetValue(BottomMarginProperty); }
      set { SetValue(BottomMarginProperty, value); }
    }

    /// <summary>
    /// Starts at -1 and is never read when drawing; because it is registered to affect rendering,
    /// assigning it a different value forces a redraw.
    /// </summary>
    public int RefreshColumnRendering
    {
      get { return (int)GetValue(RefreshColumnRenderingProperty); }
      set { SetValue(RefreshColumnRenderingProperty, value); }
    }

    /// <summary>
    /// Half the border pen's thickness, used to keep margin fills off the page border stroke.
    /// </summary>
    private const double MarginPageEdgeOffset = 0.5;
    private const double MarginDesignAreaOffset = 0.5;

    /// <summary>
    /// Set on a left press and cleared on release, on a move with the button up, or once an adorner
    /// has been created from it.
    /// </summary>
    private Point? _rubberbandSelectionStartPoint = null;

    private static Pen _marginPen;
    private static Pen _borderPen;
    /// <summary>
    /// Shared by all instances and resolved by the first one constructed.
    /// </summary>
    private static Brush _marginBackgroundBrush;

    // Using a DependencyProperty as the backing store for SelectionManager.  This enables animation, styling, binding, etc...
    private static DependencyProperty SelectionManagerProperty;

    // Using a DependencyProperty as the backing store for ReportPart. This enables animation, styling, binding, etc...
    private static DependencyProperty ReportPartProperty;

    // Using a DependencyProperty as the backing store for PhysicalWidth. This enables animation, styling, binding, etc...
    private static DependencyProperty PhysicalWidthProperty;

    // Using a DependencyProperty as the backing store for UsableHeight. This enables animation, styling, binding, etc...
    private static DependencyProperty UsableHeightProperty;

    // Using a DependencyProperty as the backing store for LeftMargin. This enables animation, styling, binding, etc...
    private static DependencyProperty LeftMarginProperty;

    // Using a DependencyProperty as the backing store for TopMargin. This enables animation, styling, binding, etc...
    private static DependencyProperty TopMarginProperty;

    // Using a DependencyProperty as the backing store for RightMargin.  This enables animation, styling, binding, etc...
    private static DependencyProperty RightMarginProperty;

    // Using a DependencyProperty as the backing store for BottomMargin. This enables animation, styling, binding, etc...
    private static DependencyProperty BottomMarginProperty;

    // Using a DependencyProperty as the backing store for RefreshColumnRendering - to invalidate a column background rendering.  This enables animation, styling, binding, etc...
    private static DependencyProperty RefreshColumnRenderingProperty;

    #endregion
  }
}
