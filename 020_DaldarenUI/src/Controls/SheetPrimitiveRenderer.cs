/*
 * Draws a sheet of drawing primitives in a buffered, zoomable 2D view and lets the user move and
 * resize the plotted content on that sheet with the mouse. The sheet size, a scale that pivots on
 * the centre of the content's world bounds, and a world offset together form the sheet transform.
 * DrawPrimitives applies that transform before the base class draws, and
 * GetPrintedContentManipulator repeats the same math to build the on-screen selection rectangle
 * and its corner handles. Mouse down picks a handle or the content area, mouse move turns pixel
 * deltas into new offset or scale values, and mouse up raises SheetTransformChanged once for a
 * drag that changed them. Overlays such as the page border, rulers, text panel and progress bar
 * are drawn after the primitives, and the printing path adds a y-up, inch-based transform and
 * hides non-printable primitives.
 */
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Printing;
using static Daldaren.Shared.Units;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Daldaren.UI.Controls
{
    using Math = System.Math; // parts 185/186 hold a namespace Daldaren.Math, which would hide System.Math here
  public class SheetPrimitiveRenderer : BufferDraw2D
  {
    /// <summary>
    /// Scale factor for the content, pivoting on the centre of its world bounds. The property
    /// setter refuses zero, and a resize drag keeps it strictly between 1/384 and 32.
    /// </summary>
    private float sheetScale = 1.0f;
    /// <summary>
    /// Sheet width and height in world units. When empty, the border, the rulers and CenterPlot are
    /// all skipped, and best-fit falls back to the content bounds.
    /// </summary>
    private SizeF sheetSize;
    /// <summary>
    /// World-unit translation applied after the scale. A drag of the content area adds to it
    /// directly.
    /// </summary>
    private PointF sheetOffset;
    /// <summary>
    /// When true, non-printable primitives are hidden and plot colours are used while drawing.
    /// </summary>
    private bool printing;
    private bool displayRulers = true;
    private bool displayRulerNumbers = true;
    private bool progressBarEnable;
    /// <summary>
    /// Progress value as a fraction. It is clamped to the range 0..1 only when drawn.
    /// </summary>
    private float progressBarValue = 0;
    private string progressBarText;
    private bool displayTextEnable;
    private string[] displayTextLines;
    /// <summary>
    /// Font style overrides keyed by zero-based line index into displayTextLines.
    /// </summary>
    private Dictionary<int, FontStyle> displayTextLineStyles = new Dictionary<int, FontStyle>();
    private UserScalingModes scalingMode;
    private ContentMouseMode userMouseMode;
    private bool userMouseEditEnable = true;

    public SheetPrimitiveRenderer()
    {
      // Printing starts out true, so a new renderer hides non-printable primitives until Printing
      // is cleared.
      printing = true;
      ScrollBarSize = SystemInformation.HorizontalScrollBarHeight;
      MouseNavigationButton = MouseButtons.Middle;
      ChangeCursorOnlyWhenMouseDown = true;
    }

    public SizeF SheetSize
    {
      get { return sheetSize; }
      set
      {
        // Only a changed size calls OnResize, so assigning the same size again does not trigger a
        // relayout.
        if (value != sheetSize)
        {
          sheetSize = value;
          OnResize(new EventArgs());
        }
      }
    }

    public PointF SheetOffset
    {
      get { return sheetOffset; }
      // Setting the offset raises no event. CenterPlot, ResetPlot and OnMouseUp raise
      // SheetTransformChanged themselves.
      set { sheetOffset = value; }
    }

    public float SheetScale
    {
      get { return sheetScale; }
      set
      {
        // A zero scale is ignored and the previous scale stays, since a zero factor would collapse
        // the content matrix. Negative values are accepted.
        if (value != 0)
        {
          sheetScale = value;
        }
      }
    }

    /// <summary>
    /// Raised by CenterPlot and ResetPlot, and at mouse up after a drag that changed the offset or
    /// the scale.
    /// </summary>
    public event EventHandler SheetTransformChanged;

    protected void OnSheetTransformChanged(EventArgs e)
    {
      if (SheetTransformChanged != null)
      {
        SheetTransformChanged(this, e);
      }
    }

    public bool Printing
    {
      get { return printing; }
      set { printing = value; }
    }

    public bool DisplayRulers
    {
      get { return displayRulers; }
      set { displayRulers = value; }
    }

    public bool DisplayRulerNumbers
    {
      get { return displayRulerNumbers; }
      set { displayRulerNumbers = value; }
    }

    public bool ProgressIndicatorEnable
    {
      get { return progressBarEnable; }
      set { progressBarEnable = value; }
    }

    public float ProgressIndicatorValue
    {
      get { return progressBarValue; }
      set { progressBarValue = value; }
    }

    public string ProgressIndicatorText
    {
      get { return progressBarText; }
      set { progressBarText = value; }
    }

    public bool DisplayTextEnable
    {
      get { return displayTextEnable; }
      set { displayTextEnable = value; }
    }

    public string[] DisplayTextLines
    {
      get { return displayTextLines; }
      set { displayTextLines = value; }
    }

    public Dictionary<int, FontStyle> DisplayTextLineStyles
    {
      get { return displayTextLineStyles; }
    }

    /// <summary>
    /// Chooses what a corner drag keeps fixed. ContentCenter keeps the content centre in place,
    /// because scaling pivots there; AdjacentCorner also shifts the offset so the handle opposite
    /// the dragged one stays put.
    /// </summary>
    public UserScalingModes ContentScalingMode
    {
      get { return scalingMode; }
      set
      {
        scalingMode = value;
      }
    }

    public ContentMouseMode UserMouseMode
    {
      get { return userMouseMode; }
      set
      {
        // Assigning the current mode again does nothing, so navigation settings changed by hand
        // survive a repeated assignment.
        if (userMouseMode != value)
        {
          userMouseMode = value;
          switch (value)
          {
            // The middle button pans the view and the left button stays free for selecting and
            // dragging content.
            case ContentMouseMode.Edit:
              MouseNavigationButton = MouseButtons.Middle;
              ChangeCursorOnlyWhenMouseDown = true;
              NavigationMode = NavigationType.Pan;
              ContentMouseEditEnable = true;
              break;
            // The left button drives navigation (panning or zoom window) and editing is turned
            // off, which also clears any selection through ContentMouseEditEnable.
            case ContentMouseMode.Pan:
            case ContentMouseMode.ZoomWindow:
              MouseNavigationButton = MouseButtons.Left;
              ChangeCursorOnlyWhenMouseDown = false;
              NavigationMode = (value == ContentMouseMode.Pan) ? NavigationType.Pan : NavigationType.Window;
              ContentMouseEditEnable = false;
              break;
          }
        }
      }
    }

    public bool ContentMouseEditEnable
    {
      get { return userMouseEditEnable; }
      set
      {
        userMouseEditEnable = value;
        // Turning editing off drops an active selection and repaints so the handles disappear.
        // Turning it back on does not restore the selection.
        if (!userMouseEditEnable && printedContentAreaSelected)
        {
          printedContentAreaSelected = false;
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Copies the primitives, sheet size, scale and offset from the layout sheet, and registers its
    /// colour/line-style set only when a collection is given. A null sheet clears just the
    /// primitives and leaves size, scale and offset as they were. No SheetTransformChanged is
    /// raised here.
    /// </summary>
    public void UpdateSheetRendererDisplay(LayoutSheetPrimitive sheetPrimitive, ColorLineStyleSetCollection setCollection)
    {
      if (sheetPrimitive != null)
      {
        //  only with loaded plot layout means the drawing data will be valid (from file)
        DrawingPrimitives = sheetPrimitive.Primitives;
        SheetSize = new SizeF(sheetPrimitive.Properties.SheetWidth, sheetPrimitive.Properties.SheetHeight);
        if (setCollection != null)
        {
          RuntimeDrawingDataManager.SetPlotDrawingData(
            sheetPrimitive.Properties.ColorLineStyleSetName,
            setCollection.Find(sheetPrimitive.Properties.ColorLineStyleSetName));
        }
        // A plot scale of zero stored in the properties is ignored by the setter, so the previous
        // scale is kept.
        SheetScale = sheetPrimitive.Properties.PlotScale;
        SheetOffset = new PointF(sheetPrimitive.Properties.PlotOffsetX, sheetPrimitive.Properties.PlotOffsetY);
      }
      else
      {
        DrawingPrimitives = null;
      }
    }

    /// <summary>
    /// Moves the content so the centre of its bounds lands on the sheet centre. For example, a
    /// 100×50 sheet with bounds X=10, Y=5, W=40, H=20 gives dx=(100−40)/2−10=20 and
    /// dy=(50−20)/2−5=10, so the content spans 30..70 by 15..35. Because scaling pivots on that
    /// same centre, this holds for any SheetScale.
    /// </summary>
    public void CenterPlot()
    {
      if (!sheetSize.IsEmpty)
      {
        RectangleF bounds = DrawingPrimitives.WorldBounds;
        float dx = (sheetSize.Width - bounds.Width) / 2 - bounds.X;
        float dy = (sheetSize.Height - bounds.Height) / 2 - bounds.Y;
        SheetOffset = new PointF(dx, dy);
        OnSheetTransformChanged(new EventArgs());
      }
    }

    /// <summary>
    /// Goes back to an untransformed plot and notifies listeners.
    /// </summary>
    public void ResetPlot()
    {
      SheetOffset = PointF.Empty;
      SheetScale = 1;
      OnSheetTransformChanged(new EventArgs());
    }

    /// <summary>
    /// used the sheet size to determine bestfit
    /// </summary>
    public override void BestFitView()
    {
      // A non-empty sheet always wins. Otherwise the content bounds are used, and a 10×10 area is
      // the fallback when there are no primitives or their bounds are empty.
      RectangleF sheetArea = new RectangleF(0, 0, SheetSize.Width, SheetSize.Height);

      // default the mode in case there is no primitives
      RectangleF boundsArea = new RectangleF(0, 0, 10, 10);
      if (HasPrimitives)
      {
        RectangleF drawingArea = DrawingPrimitives.WorldBounds;
        if (!drawingArea.IsEmpty)
        {
          boundsArea = drawingArea;
        }
      }

      if (!sheetArea.IsEmpty)
      {
        //  use the sheet...
        BestFitView(sheetArea);
      }
      else
      {
        //  use the drawing (of the model) area
        BestFitView(boundsArea);
      }
    }

    public void SetupGraphicsTransform(Graphics grfx)
    {
      SetupGraphicsTransform(grfx, 1);
    }

    /// <summary>
    /// Fits the sheet into the visible clip area of the graphics, or fits the content bounds when
    /// no sheet size is set. A factor of 0 leaves the fitted scale unchanged, while a factor such
    /// as 0.9 makes the fitted area 90% of its full-fit size.
    /// </summary>
    public void SetupGraphicsTransform(Graphics grfx, float bestFitAreaPercent)
    {

      SizeF clientSize = new SizeF(grfx.VisibleClipBounds.Width, grfx.VisibleClipBounds.Height);

      // default the mode in case there are no primitives
      RectangleF sheetArea = new RectangleF(0, 0, SheetSize.Width, SheetSize.Height);
      if (sheetArea.IsEmpty)
      {
        //  prefer showing primitives, otherwise show the whole sheet.
        sheetArea = DrawingPrimitives.WorldBounds;
      }

      PointF worldCenter;
      float worldScale;
      GetBestFitViewParams(clientSize, sheetArea, out worldScale, out worldCenter);

      if (bestFitAreaPercent != 0)
      {
        worldScale *= bestFitAreaPercent;
      }

      ApplyViewTransform(grfx, clientSize, worldScale, worldCenter);
    }

    public void SetupGraphicsTransform_Printer(Graphics grfx, SizeF actualPageSize)
    {
      // Starts from a clean transform in inch page units, so the clip bounds read next are
      // measured in inches.
      grfx.ResetTransform();
      grfx.PageScale = 1;
      grfx.PageUnit = GraphicsUnit.Inch;
      RectangleF displayRect = grfx.VisibleClipBounds;

      // The GDI+ calls below prepend by default, so points meet them in reverse order: first the
      // unit scale, then the shift by page height, then the y flip, and finally the appended
      // centring offset. As a result, world y=0 ends up at the bottom of the page.
      grfx.ScaleTransform(1, -1);                                 //  flip y axis
      grfx.TranslateTransform(0, -actualPageSize.Height); //  translate to bottom of the margin area

      // Centres a page of the actual size inside the printable area that is reported.
      float xPageOffset = (displayRect.Width - actualPageSize.Width) / 2;
      float yPageOffset = (displayRect.Height - actualPageSize.Height) / 2;
      grfx.TranslateTransform(xPageOffset, yPageOffset, System.Drawing.Drawing2D.MatrixOrder.Append);

      // Converts internal distance units to inches: a length equal to one inch in internal units
      // becomes 1.0 after this scale.
      float factor = 1.0f / UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, LengthUnits.Inches);
      grfx.ScaleTransform(factor, factor);         //  scale to inches
    }

    public void DrawToDevice_Printer(Graphics grfx)
    {
      DrawToDevice(grfx, false, false, DrawFlags.PrintDevice);
    }

    public void DrawToDevice(Graphics grfx)
    {
      DrawToDevice(grfx, false, false);
    }

    public void DrawToDevice(Graphics grfx, bool setDeviceScale, bool drawPage)
    {
      // The plain overloads take the device flag from the printing field, while
      // DrawToDevice_Printer always forces PrintDevice.
      DrawToDevice(grfx, setDeviceScale, drawPage, printing ? DrawFlags.PrintDevice : DrawFlags.None);
    }

    /// <summary>
    /// With setDeviceScale, the view is first fitted at full size. With drawPage, the border is
    /// drawn after the primitives so it sits on top of them.
    /// </summary>
    protected void DrawToDevice(Graphics grfx, bool setDeviceScale, bool drawPage, DrawFlags drawFlags)
    {
      if (setDeviceScale)
      {
        SetupGraphicsTransform(grfx);
      }

      DrawPrimitives(grfx, drawFlags);

      if (drawPage)
      {
        DrawPageBorder(grfx);
      }
    }

    protected override bool IsVisible(Primitive prim, CheckVisibilityArgs args)
    {
      // While printing, a primitive must pass both the base visibility test and be printable.
      var retVal = base.IsVisible(prim, args);
      if (printing)
      {
        retVal &= prim.IsPrintable;
      }
      return retVal;
    }

    public override void DrawPrimitives(Graphics grfx, DrawFlags drawFlags)
    {
      // The graphics state is saved so the sheet transform does not leak into the overlays drawn
      // later.
      GraphicsState graphicsState = grfx.Save();
      Matrix matrix = new Matrix();
      if (sheetScale != 1)
      {
        RectangleF worldBounds = DrawingPrimitives.WorldBounds;
        PointF centerPoint = new PointF(worldBounds.X + worldBounds.Width / 2, worldBounds.Y + worldBounds.Height / 2);
        // Matrix steps are appended in this order: move the bounds centre to the origin, scale,
        // move back, then offset. For example, with centre (50,25), scale 2 and offset (10,0), the
        // point (60,25) goes to (10,0), then (20,0), then (70,25), and finally (80,25).
        matrix.Translate(-centerPoint.X, -centerPoint.Y, MatrixOrder.Append);
        matrix.Scale(sheetScale, sheetScale, MatrixOrder.Append);
        matrix.Translate(centerPoint.X, centerPoint.Y, MatrixOrder.Append);
      }
      if (!sheetOffset.IsEmpty)
      {
        matrix.Translate(sheetOffset.X, sheetOffset.Y, MatrixOrder.Append);
      }
      // MultiplyTransform prepends by default, so the sheet transform acts on world points before
      // the view transform.
      grfx.MultiplyTransform(matrix);

      // While printing, the colour type is switched to plot colours for the base draw only, and
      // the previous type is put back afterwards.
      RuntimeDrawingDataManager.DrawingColorType colorRuntimeDrawingDataType = RuntimeDrawingDataManager.ColorRuntimeDrawingDataType;
      if (printing)
      {
        RuntimeDrawingDataManager.ColorRuntimeDrawingDataType = RuntimeDrawingDataManager.DrawingColorType.Plot;
      }
      base.DrawPrimitives(grfx, drawFlags);
      if (printing)
      {
        RuntimeDrawingDataManager.ColorRuntimeDrawingDataType = colorRuntimeDrawingDataType;
      }

      grfx.Restore(graphicsState);
    }

    /// <summary>
    /// Screen-space outline of the transformed content, with four 10-pixel handle squares centred
    /// on its corners. The world bounds it came from are kept alongside.
    /// </summary>
    private struct PrintedContentAreaManipulator
    {
      public RectangleF WorldBounds;
      public Rectangle Bounds;
      public Rectangle SnapLeftBottom;
      public Rectangle SnapLeftTop;
      public Rectangle SnapRightBottom;
      public Rectangle SnapRightTop;

      public bool PointOnSnapArea(Point pt)
      {
        return
          SnapLeftBottom.Contains(pt) ||
          SnapRightTop.Contains(pt) ||
          SnapLeftTop.Contains(pt) ||
          SnapRightBottom.Contains(pt);
      }

      public SnapPointTypes GetSnapPointType(Point pt)
      {
        SnapPointTypes type = SnapPointTypes.None;
        // The handles are tested before Bounds, so a point inside both a corner square and the
        // content rectangle counts as that handle. Among overlapping handles, the first match in
        // this order wins.
        if (SnapLeftBottom.Contains(pt))
        {
          type = SnapPointTypes.LeftBottom;
        }
        else if (SnapLeftTop.Contains(pt))
        {
          type = SnapPointTypes.LeftTop;
        }
        else if (SnapRightBottom.Contains(pt))
        {
          type = SnapPointTypes.RightBottom;
        }
        else if (SnapRightTop.Contains(pt))
        {
          type = SnapPointTypes.RightTop;
        }
        else if (Bounds.Contains(pt))
        {
          type = SnapPointTypes.ContentArea;
        }
        return type;
      }

      private Point GetRectangleCenterPoint(Rectangle rect)
      {
        return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
      }

      public Point GetSnapPoint(SnapPointTypes snapType)
      {
        // Point.Empty is returned for None and ContentArea, because those have no corner.
        Point pt = Point.Empty;
        switch (snapType)
        {
          case SnapPointTypes.None:
          case SnapPointTypes.ContentArea:
            //  no-op
            break;

          case SnapPointTypes.LeftBottom:
            pt = GetRectangleCenterPoint(SnapLeftBottom);
            break;

          case SnapPointTypes.LeftTop:
            pt = GetRectangleCenterPoint(SnapLeftTop);
            break;

          case SnapPointTypes.RightBottom:
            pt = GetRectangleCenterPoint(SnapRightBottom);
            break;

          case SnapPointTypes.RightTop:
            pt = GetRectangleCenterPoint(SnapRightTop);
            break;
        }
        return pt;
      }

      /// <summary>
      /// Maps each corner to the corner diagonally across from it. Anything that is not a corner
      /// maps to None.
      /// </summary>
      private SnapPointTypes GetOppositeSnapType(SnapPointTypes snapType)
      {
        SnapPointTypes opposite = SnapPointTypes.None;
        switch (snapType)
        {
          case SnapPointTypes.None:
          case SnapPointTypes.ContentArea:
            //  no-op
            break;

          case SnapPointTypes.LeftBottom:
            opposite = SnapPointTypes.RightTop;
            break;

          case SnapPointTypes.LeftTop:
            opposite = SnapPointTypes.RightBottom;
            break;

          case SnapPointTypes.RightBottom:
            opposite = SnapPointTypes.LeftTop;
            break;

          case SnapPointTypes.RightTop:
            opposite = SnapPointTypes.LeftBottom;
            break;
        }
        return opposite;
      }

      public Point GetSnapPointOpposite(SnapPointTypes snapType)
      {
        return GetSnapPoint(GetOppositeSnapType(snapType));
      }

      public Point GetCenterPoint()
      {
        return GetRectangleCenterPoint(Bounds);
      }
    }

    private PrintedContentAreaManipulator GetPrintedContentManipulator()
    {
      // Repeats the math of DrawPrimitives: the offset shifts the bounds, and inflating each side
      // by half the size growth matches a scale about the centre. For example, width 40 at scale
      // 1.5 gives dx=(60−40)/2=10, so the width becomes 60 around the same centre.
      RectangleF bounds = DrawingPrimitives.WorldBounds;
      bounds.X += sheetOffset.X;
      bounds.Y += sheetOffset.Y;
      float dx = (bounds.Width * sheetScale - bounds.Width) / 2;
      float dy = (bounds.Height * sheetScale - bounds.Height) / 2;
      bounds.Inflate(dx, dy);

      // The world minimum corner (tl) supplies the left and bottom handles, and the maximum corner
      // (br) supplies the right and top handles.
      Point tl = WPtoDP(bounds.Location);
      Point br = WPtoDP(new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height));
      int SZ = 10;
      int hsz = SZ / 2;
      PrintedContentAreaManipulator info = new PrintedContentAreaManipulator();
      info.WorldBounds = bounds;
      // Bounds takes its top from br.Y, which gives a positive height when the view maps larger
      // world Y to smaller screen Y.
      info.Bounds = Rectangle.FromLTRB(tl.X, br.Y, br.X, tl.Y);
      info.SnapLeftBottom = new Rectangle(tl.X - hsz, tl.Y - hsz, SZ, SZ);
      info.SnapLeftTop = new Rectangle(tl.X - hsz, br.Y - hsz, SZ, SZ);
      info.SnapRightBottom = new Rectangle(br.X - hsz, tl.Y - hsz, SZ, SZ);
      info.SnapRightTop = new Rectangle(br.X - hsz, br.Y - hsz, SZ, SZ);
      return info;
    }

    private void DrawPageBorder(Graphics grfx)
    {
      // Nothing is drawn without a sheet size. A pen width of 0 draws a one-device-pixel line at
      // any zoom.
      if (!sheetSize.IsEmpty)
      {
        Pen pen = new Pen(Color.DarkGray, 0.0f);
        pen.Width = 0;

        Brush shadow = new SolidBrush(Color.FromArgb(64, Color.Black));
        grfx.DrawRectangle(pen, 0, 0, sheetSize.Width, sheetSize.Height);

        // The shadow is 1/60 of the sheet width thick and runs below y=0 and to the right of the
        // sheet. For a 600-wide sheet, it is 10 units thick and starts 5 units in from the left
        // edge.
        float shadowWidth = sheetSize.Width / 60;
        float shadowHalf = shadowWidth / 2;
        grfx.FillRectangle(shadow, shadowHalf, -shadowWidth, sheetSize.Width + shadowWidth - shadowHalf, shadowWidth);
        grfx.FillRectangle(shadow, sheetSize.Width, 0, shadowWidth, sheetSize.Height - shadowHalf);

        pen.Dispose();
        shadow.Dispose();
      }
    }

    private void DrawPageScaleRulers(Graphics grfx)
    {
      // inchSize is the world length of one major ruler division, and everything that follows
      // works in multiples of it.
      float inchSize = 1 / 12.0f;
      if (!IsUnitSetImperial(UnitsFactory.DefaultInstance.DisplayUnits))
      {
        float inchToMeters = UnitsFactory.DefaultInstance.InternalToDistance(inchSize, LengthUnits.Meters);
        inchSize = inchSize / inchToMeters;     // apply scale (based on current unit set)
      }

      //  compute the current margins (if any)
      int MAX_MAJOR_SIZE = 14;
      int MINOR_GRID = 4, SUBMINOR_GRID = 1;
      if (sheetSize != Size.Empty && displayRulers)
      {
        Brush outsideArea = new SolidBrush(Color.FromArgb(32, Color.Black));
        Brush insideArea = new SolidBrush(Color.FromArgb(192, Color.White));

        // query the drawing transform
        Point p0 = WPtoDP(new PointF(0, 0));
        Point p1 = WPtoDP(new PointF(inchSize, inchSize));
        int inchDisplaySize = p1.X - p0.X;
        if (inchDisplaySize <= MINOR_GRID)
        {
          MINOR_GRID = 1;
        }

        //  exit if it is too small to be useful
        if (inchDisplaySize <= 1)
        {
          return;
        }

        int majorSegments = inchDisplaySize / MAX_MAJOR_SIZE;
        if (majorSegments < 2)
        {
          MINOR_GRID = 1;
        }
        else if (majorSegments < 4)
        {
          MINOR_GRID = 2;
        }

        Size drawingSize = GetDrawingSize();
        // bl and tr are the world coordinates of the bottom-left and top-right corners of the
        // visible drawing area.
        PointF bl = DPtoWP(new Point(0, drawingSize.Height));
        PointF tr = DPtoWP(new Point(drawingSize.Width, 0));

        float minorGridInches = inchSize / MINOR_GRID;
        // These convert pixels into world lengths: the band is as thick as 14 pixels, and the pens
        // are one pixel wide. With a 70-pixel division, majorSize is 0.2 of a division.
        float majorSize = (float)MAX_MAJOR_SIZE / (float)inchDisplaySize * inchSize;
        Font rulerNumberFont = new Font(FontFamily.GenericMonospace, majorSize * 2 / 3);
        float subMinorSize = (float)SUBMINOR_GRID / (float)inchDisplaySize * inchSize;
        Pen majorPen = new Pen(Color.DimGray, subMinorSize);
        majorPen.Width = subMinorSize;
        Pen subMinorPen = new Pen(Color.DarkGray, subMinorSize);
        subMinorPen.Width = subMinorSize;

        // draw the top ruler
        if (bl.X <= sheetSize.Width && tr.X >= 0)
        {
          // The top band hangs down from the top visible edge. It is whitened across the full
          // sheet width only when the sheet is in view horizontally.
          grfx.FillRectangle(insideArea, 0, tr.Y - majorSize, sheetSize.Width, majorSize);
        }

        int xCount = (int)Math.Ceiling((tr.X - bl.X) / inchSize);
        // Ticks start at the minor step nearest the left edge, truncated toward zero. A tick
        // counts as major when it lies within 0.0001 of a whole division, and numbers appear only
        // when a division is at least 18 pixels wide.
        float bnd = (int)(bl.X / minorGridInches) * minorGridInches;
        for (int i = 0; i < xCount * MINOR_GRID; i++)
        {
          float x = bnd + i * minorGridInches;
          if ((Math.Abs(x / inchSize - (int)Math.Round(x / inchSize)) < 0.0001))
          {
            // major
            grfx.DrawLine(majorPen, x, tr.Y, x, tr.Y - majorSize);
            if (inchDisplaySize >= 18 && displayRulerNumbers)
            {
              // The number is drawn in a locally y-flipped state so the text reads upright in the
              // y-up world, and the state is restored afterwards.
              GraphicsState grfxState = grfx.Save();
              grfx.TranslateTransform(0, tr.Y + majorSize / 4, MatrixOrder.Prepend);
              grfx.ScaleTransform(1, -1);
              string text = string.Format("{0:F0}", x / inchSize);
              SizeF sz = grfx.MeasureString(text, rulerNumberFont);
              RectangleF textBounds = new RectangleF(x, 0, sz.Width, sz.Height);
              grfx.DrawString(text, rulerNumberFont, Brushes.DimGray, textBounds.Location);
              grfx.Restore(grfxState);
            }
          }
          else
          {
            // minor ---
            grfx.DrawLine(subMinorPen, x, tr.Y - majorSize / 2, x, tr.Y - majorSize);
          }
        }
        // The parts of the band that lie beyond the sheet's left and right edges are darkened.
        if (bl.X < 0)
        {
          grfx.FillRectangle(outsideArea, bl.X, tr.Y - majorSize, -bl.X, majorSize);
        }
        if (tr.X > sheetSize.Width)
        {
          grfx.FillRectangle(outsideArea, sheetSize.Width, tr.Y - majorSize, tr.X - sheetSize.Width, majorSize);
        }

        if (bl.Y <= sheetSize.Height && tr.Y >= 0)
        {
          grfx.FillRectangle(insideArea, bl.X, 0, majorSize, sheetSize.Height);
        }

        // The left ruler follows the same scheme. Its tick count covers the visible height minus
        // the top band's thickness.
        int yCount = (int)Math.Ceiling((tr.Y - bl.Y - majorSize) / inchSize);
        bnd = (int)(bl.Y / minorGridInches) * minorGridInches;
        for (int i = 0; i < yCount * MINOR_GRID; i++)
        {
          float y = bnd + i * minorGridInches;
          if ((Math.Abs(y / inchSize - (int)Math.Round(y / inchSize)) < 0.0001))
          {
            // major
            grfx.DrawLine(majorPen, bl.X, y, bl.X + majorSize, y);
            if (inchDisplaySize >= 18 && displayRulerNumbers)
            {
              // Each number's origin is moved to the band's inner edge and mirrored in x, then
              // drawn with vertical text direction.
              GraphicsState grfxState = grfx.Save();
              grfx.TranslateTransform(bl.X + majorSize, 0, MatrixOrder.Prepend);
              grfx.ScaleTransform(-1, 1);
              string text = string.Format("{0:F0}", y / inchSize);
              SizeF sz = grfx.MeasureString(text, rulerNumberFont);
              RectangleF textBounds = new RectangleF(0, y, sz.Width, sz.Height);
              StringFormat sf = new StringFormat(StringFormatFlags.DirectionVertical);
              grfx.DrawString(text, rulerNumberFont, Brushes.Black, textBounds.Location, sf);
              sf.Dispose();
              grfx.Restore(grfxState);
            }
          }
          else
          {
            // minor ---
            grfx.DrawLine(subMinorPen, bl.X + majorSize / 2, y, bl.X + majorSize, y);
          }
        }
        if (bl.Y < 0)
        {
          grfx.FillRectangle(outsideArea, bl.X, bl.Y, majorSize, -bl.Y);
        }
        // The area above the sheet is darkened only up to the lower edge of the top band.
        if (tr.Y > sheetSize.Height)
        {
          grfx.FillRectangle(outsideArea, bl.X, sheetSize.Height, majorSize, tr.Y - sheetSize.Height - majorSize);
        }

        majorPen.Dispose();
        subMinorPen.Dispose();
        rulerNumberFont.Dispose();
        outsideArea.Dispose();
        insideArea.Dispose();
      }
    }

    private void DrawProgressIndicator(Graphics grfx)
    {
      // When enabled, the progress indicator dims the whole clip area and draws a centred bar 80%
      // of the client width. Without custom text, the label shows the percentage, so 0.456 reads
      // "45.6%".
      if (progressBarEnable)
      {
        Brush brush = new SolidBrush(Color.FromArgb(64, Color.Black));
        grfx.FillRectangle(brush, grfx.ClipBounds);
        brush.Dispose();

        float value = progressBarValue;
        if (value < 0.0f)
        {
          value = 0.0f;
        }
        else if (value > 1.0f)
        {
          value = 1.0f;
        }

        int SPACE = 10;
        int w = (int)(ClientSize.Width * 0.8f);
        int x = (ClientSize.Width - w) / 2;
        Font font = new Font(Font.FontFamily, 12, FontStyle.Bold);
        Pen framePen = new Pen(Color.DarkGray, 0.0f);
        framePen.Width = 0;

        string text = progressBarText;
        if (string.IsNullOrEmpty(text))
        {
          text = string.Format("{0:F1}%", value * 100);
        }
        SizeF textSize = grfx.MeasureString(text, font);

        int h = (int)textSize.Height + (SPACE * 2);
        int y = (ClientSize.Height - h) / 2;

        Brush insideBrush = new LinearGradientBrush(new Point(0, y), new Point(0, y + h), Color.White, Color.Gainsboro);
        Brush outsideBrush = new LinearGradientBrush(new Point(0, y), new Point(0, y + h), Color.Gray, Color.Black);

        int textX = x + ((w - (int)textSize.Width) / 2);
        int textY = y + ((h - (int)textSize.Height) / 2);
        // First pass: a dark bar with light text across the full width.
        grfx.FillRectangle(outsideBrush, x, y, w, h);
        grfx.DrawString(text, font, insideBrush, textX, textY);

        int partial = (int)(w * value);
        int unpartial = w - partial;

        // Second pass, clipped to the unfilled right part: a light fill with dark text, so the
        // text colour flips at the progress boundary. For example, w=400 at value 0.25 clips from
        // x+100 with a width of 300.
        Rectangle clipRect = new Rectangle(x + partial, y, unpartial, h);
        GraphicsState grfxState = grfx.Save();
        grfx.SetClip(clipRect);
        grfx.FillRectangle(insideBrush, x, y, w, h);
        grfx.DrawString(text, font, outsideBrush, textX, textY);
        grfx.Restore(grfxState);

        grfx.DrawRectangle(framePen, x, y, w, h);

        font.Dispose();
        framePen.Dispose();
        insideBrush.Dispose();
        outsideBrush.Dispose();
      }
    }

    private void DrawTextInformation(Graphics grfx)
    {
      // The text panel is at least 60% of the client width, widens to fit the longest measured
      // line, and is one font height tall per line.
      if (displayTextEnable && displayTextLines != null)
      {
        int SHADOW_SIZE = 25;
        int SHADOW_OFFSET = 5;
        SolidBrush textBrush = new SolidBrush(Color.Black);
        Font textFont = new Font(Font.FontFamily, 10, FontStyle.Regular);
        Pen borderPen = new Pen(Color.DarkGray);
        borderPen.Width = 0;

        //  setup to center
        int w = (int)(ClientSize.Width * 0.6f);
        int h = displayTextLines.Length * textFont.Height;
        List<float> tabs = new List<float>();
        foreach (string line in displayTextLines)
        {
          SizeF sz = grfx.MeasureString(line, textFont);
          float lineWidth = sz.Width;
          if (lineWidth > w)
          {
            w = (int)lineWidth;
          }
          // For tab-separated lines, each column's stop becomes the widest measured part at that
          // column index across all lines, plus 5%. SetTabStops treats each entry as a distance
          // from the previous stop, so these column widths line up the columns.
          if (line.IndexOf('\t') >= 0)
          {
            string[] tabParts = line.Split('\t');
            for (int i = 0; i < tabParts.Length; i++)
            {
              SizeF tabSize = grfx.MeasureString(tabParts[i], textFont);
              float tabWidth = tabSize.Width * 1.05f; //  add a bit for padding
              if (tabs.Count > i)
              {
                if (tabs[i] < tabWidth)
                {
                  tabs[i] = tabWidth;
                }
              }
              else
              {
                tabs.Add(tabWidth);
              }
            }
          }
        }
        int baseX = (ClientSize.Width - w) / 2;
        int baseY = (ClientSize.Height - h) / 2;
        Rectangle textRectangle = new Rectangle(baseX, baseY, w, h);
        // The background extends 25 pixels beyond the text on every side, and a solid black copy
        // offset by 5 pixels is drawn first to act as its shadow.
        Rectangle backgroundRect = Rectangle.Inflate(textRectangle, SHADOW_SIZE, SHADOW_SIZE);

        Brush backgroundBrush = new LinearGradientBrush(
          backgroundRect, Color.White, Color.Gainsboro, LinearGradientMode.Vertical);

        //  draw the shadowed background
        grfx.FillRectangle(textBrush, backgroundRect.X + SHADOW_OFFSET, backgroundRect.Y + SHADOW_OFFSET, backgroundRect.Width, backgroundRect.Height);
        grfx.FillRectangle(backgroundBrush, backgroundRect);
        grfx.DrawRectangle(borderPen, backgroundRect);


        StringFormat fmt = new StringFormat();
        fmt.SetTabStops(0.0f, tabs.ToArray());
        float x = textRectangle.X;
        float y = textRectangle.Y;
        int lineNumber = 0;
        foreach (string line in displayTextLines)
        {
          // Lines listed in displayTextLineStyles get a styled copy of the font, and all other
          // lines use the regular font.
          if (displayTextLineStyles.ContainsKey(lineNumber))
          {
            FontStyle style = displayTextLineStyles[lineNumber];
            Font styledFont = new Font(textFont, style);
            grfx.DrawString(line, styledFont, textBrush, x, y, fmt);
            styledFont.Dispose();
          }
          else
          {
            grfx.DrawString(line, textFont, textBrush, x, y, fmt);
          }
          ++lineNumber;
          y += textFont.Height;
        }

        textFont.Dispose();
        backgroundBrush.Dispose();
        textBrush.Dispose();
        borderPen.Dispose();
      }
    }


    protected override void DrawDisplayInfo(Graphics grfx)
    {
      base.DrawDisplayInfo(grfx);

      // The border and rulers are drawn in the current world transform. After the reset, the
      // selection outline, which is computed in device pixels, draws in pixels.
      DrawPageBorder(grfx);
      DrawPageScaleRulers(grfx);
      grfx.ResetTransform();

      if (printedContentAreaSelected)
      {
        PrintedContentAreaManipulator manipulator = GetPrintedContentManipulator();
        Pen pen = new Pen(Color.DodgerBlue, 2);
        grfx.DrawRectangle(pen, manipulator.Bounds);
        grfx.DrawRectangle(pen, manipulator.SnapLeftBottom);
        grfx.DrawRectangle(pen, manipulator.SnapLeftTop);
        grfx.DrawRectangle(pen, manipulator.SnapRightBottom);
        grfx.DrawRectangle(pen, manipulator.SnapRightTop);
        pen.Dispose();
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      // The text panel and the progress bar are painted after the base paint so they sit over
      // everything, and the progress bar comes last so its dimming also covers the panel.
      DrawTextInformation(e.Graphics);
      DrawProgressIndicator(e.Graphics);
    }

    protected override void SetMouseCursor(MouseButtons buttonState)
    {
      base.SetMouseCursor(buttonState);
    }

    /// <summary>
    /// State of the current left-button edit: whether the content is selected, whether a drag is in
    /// progress, the last processed pointer position, which handle was grabbed, and the guard
    /// against re-entry when the cursor is moved in code.
    /// </summary>
    bool printedContentAreaSelected;
    bool startPointSet;
    Point startPt;
    Point movePt;
    SnapPointTypes snapType;
    bool triggeredMouseMove;

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);

      // process only for plot primitives
      if (HasPrimitives)
      {
        // Only a left click with editing enabled starts an edit, and only when primitives exist.
        if (e.Button == MouseButtons.Left && userMouseEditEnable)
        {
          startPt = movePt = e.Location;
          startPointSet = true;
          PrintedContentAreaManipulator manipulator = GetPrintedContentManipulator();
          snapType = manipulator.GetSnapPointType(e.Location);
          // When nothing is selected, or the click misses all handles, selection becomes whether
          // the click hit the content area. Handles therefore only start a resize once the content
          // is already selected.
          if (!printedContentAreaSelected || snapType == SnapPointTypes.None || snapType == SnapPointTypes.ContentArea)
          {
            printedContentAreaSelected = snapType == SnapPointTypes.ContentArea;
            Invalidate();
          }
        }
      }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      // Ignores the synthetic move caused by setting Cursor.Position further below.
      if (triggeredMouseMove)
      {
        return;
      }

      base.OnMouseMove(e);

      // process only for plot primitives
      if (HasPrimitives && printedContentAreaSelected)
      {
        bool dragContentPositionEnable = false;
        PrintedContentAreaManipulator manipulator = GetPrintedContentManipulator();
        SnapPointTypes mouseMoveType = SnapPointTypes.None;
        // While the left button is held, the handle grabbed at mouse down keeps its role even if
        // the pointer leaves it. Otherwise, the hovered part decides the cursor.
        if (e.Button == MouseButtons.Left)
        {
          mouseMoveType = snapType;
        }
        else
        {
          mouseMoveType = manipulator.GetSnapPointType(e.Location);
        }

        // The cursor is changed, and content dragging enabled, only when the pressed button is not
        // the navigation button.
        if ((MouseNavigationButton & e.Button) == 0)
        {   //  always use the appropriate cursor, even when we're at the last position by chance
          if (mouseMoveType == SnapPointTypes.LeftTop || mouseMoveType == SnapPointTypes.RightBottom)
          {
            Cursor = Cursors.SizeNWSE;
          }
          else if (mouseMoveType == SnapPointTypes.LeftBottom || mouseMoveType == SnapPointTypes.RightTop)
          {
            Cursor = Cursors.SizeNESW;
          }
          else if (mouseMoveType == SnapPointTypes.ContentArea)
          {
            Cursor = Cursors.SizeAll;
            dragContentPositionEnable = true;
          }
        }

        if (e.Button == MouseButtons.Left && startPointSet)
        {
          // The delta is measured from the last processed position, not from the drag start.
          Point deltaPoint = new Point(e.X - movePt.X, e.Y - movePt.Y);
          movePt = e.Location;
          if (deltaPoint != Point.Empty)
          {
            if (dragContentPositionEnable)
            {
              // convert to world coordinates and update the sheet offset
              PointF origin = DPtoWP(e.Location);
              PointF target = DPtoWP(new Point(e.X + deltaPoint.X, e.Y + deltaPoint.Y));
              PointF delta = new PointF(target.X - origin.X, target.Y - origin.Y);
              sheetOffset.X += delta.X;
              sheetOffset.Y += delta.Y;
            }
            else if (mouseMoveType != SnapPointTypes.None)
            {
              // Compares the pixel span between the dragged handle and its opposite before and
              // after the move, and uses the ratio of the axis that changed more. For a 200×100
              // span dragged 20 pixels to the right, x=200/220≈0.909 and y=1, so the scale becomes
              // scale/0.909, about 1.1 times larger.
              Point snapPoint = manipulator.GetSnapPoint(mouseMoveType);
              Point snapPointOpposite = manipulator.GetSnapPointOpposite(mouseMoveType);
              Size beforeDelta = new Size(Math.Abs(snapPointOpposite.X - snapPoint.X), Math.Abs(snapPointOpposite.Y - snapPoint.Y));

              snapPoint.X += deltaPoint.X;
              snapPoint.Y += deltaPoint.Y;
              Size afterDelta = new Size(Math.Abs(snapPointOpposite.X - snapPoint.X), Math.Abs(snapPointOpposite.Y - snapPoint.Y));

              float x = (float)beforeDelta.Width / (float)afterDelta.Width;
              float y = (float)beforeDelta.Height / (float)afterDelta.Height;
              float ratio = 1.0f;
              if (x != 1.0f &&
                Math.Abs(1.0f - x) > Math.Abs(1.0f - y))
              {
                ratio = x;
              }
              else if (y != 1.0f &&
                 Math.Abs(1.0f - y) > Math.Abs(1.0f - x))
              {
                ratio = y;
              }
              float testScale = (sheetScale * 1.0f / ratio);
              const float minScale = (1.0f / 384);    //  64mm*6 is smallest size
              const float maxScale = 32.0f;           //  inch*32 is the maximum scale
              // Scales at or beyond these exclusive limits are ignored, and then the pointer is
              // not repositioned.
              if (testScale > minScale && testScale < maxScale)
              {
                sheetScale = testScale;
                if (scalingMode == UserScalingModes.AdjacentCorner)
                {
                  // Scaling pivots on the centre, which moves the opposite handle. Adding the
                  // world difference between its old and new positions to the offset keeps that
                  // handle fixed.
                  PointF screenOpposite = DPtoWP(manipulator.GetSnapPointOpposite(mouseMoveType));
                  PrintedContentAreaManipulator scaledManipulator = GetPrintedContentManipulator();
                  PointF newScreenOpposite = DPtoWP(scaledManipulator.GetSnapPointOpposite(mouseMoveType));
                  PointF worldDelta = new PointF(screenOpposite.X - newScreenOpposite.X, screenOpposite.Y - newScreenOpposite.Y);
                  sheetOffset.X += worldDelta.X;
                  sheetOffset.Y += worldDelta.Y;
                }

                // The pointer is moved to the old handle point shifted by the delta times the
                // ratio, and movePt follows it so the next delta is measured from there. The guard
                // flag is set around the move.
                triggeredMouseMove = true;
                // setting the cursor position calls back OnMouseMove, so we MUST avoid that here to prevent recursion
                Point newPoint = manipulator.GetSnapPoint(mouseMoveType);
                newPoint.Offset((int)(deltaPoint.X * ratio), (int)(deltaPoint.Y * ratio));
                Cursor.Position = PointToScreen(newPoint);
                movePt = newPoint;
                triggeredMouseMove = false;
              }
            }

            // Any non-zero delta repaints and marks the transform as modified, even when the new
            // scale was rejected.
            Invalidate();
            sheetTransformModified = true;
          }
        }
      }
    }

    bool sheetTransformModified;

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);

      startPointSet = false;

      // SheetTransformChanged is raised once per drag, here rather than on every move.
      if (sheetTransformModified)
      {
        sheetTransformModified = false;
        OnSheetTransformChanged(new EventArgs());
      }
    }

    private enum SnapPointTypes
    {
      /// <summary>
      /// None means the point missed the content entirely. ContentArea means it is inside the
      /// bounds but not on any handle.
      /// </summary>
      None, LeftBottom, LeftTop, RightBottom, RightTop, ContentArea
    }

    public enum ContentMouseMode
    {
      Edit,
      Pan,
      ZoomWindow,
    }

    public enum UserScalingModes
    {
      /// <summary>
      /// ContentCenter is the default value.
      /// </summary>
      ContentCenter,
      AdjacentCorner,
    }
  }
}
