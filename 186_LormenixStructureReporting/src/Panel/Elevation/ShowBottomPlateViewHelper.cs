/*
 * Draws the bottom plate view of a wood wall into a WPF DrawingContext for a report, and works out
 * the logical region that drawing will take up. The caller first passes the data rows and a
 * vertical shift to DetermineLogicalBottomPlateViewRegion. It measures member polygons, rotated
 * dimension text, label bands and holdback text, and it records rows that carry a connecting-wall
 * label in ButtingWallPolygons. DrawBottomPlateView then draws members, dimension ticks and
 * component labels through the supplied CRIDrawingHelper. Junction labels for interior butting
 * walls look up and consume ButtingWallPolygons, so the region pass has to run first for those
 * labels to find their polygons. All positions are worked out in a Cartesian report space and are
 * converted by DrawingHelper.FromCartesian just before each draw call.
 */
using LormeNix.Structure.Reporting.Panel.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Units;
using LormeNix.Settings;
using Daldaren.Entity;
using Daldaren.Entity.SheetZones;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Settings;
using static Daldaren.Shared.Units;
using Daldaren.Utilities;
using Daldaren.LocalizedStrings;
using Rect = System.Windows.Rect;

namespace LormeNix.Structure.Reporting.Panel.Elevation
{
  public class ShowBottomPlateViewHelper
  {
    /// <summary>
    /// The wall whose bottom plate view is measured and drawn. It is set once by the constructor,
    /// and every entity, extent and property query goes through it.
    /// </summary>
    private readonly Daldaren.Entity.IWoodWall wall;
    /// <summary>
    /// Unit service passed to ConvertUtils.ConvertDistance whenever a distance is turned into
    /// display text for dimensions, rough opening sizes, header heights and holdbacks.
    /// </summary>
    private LormeNix.Reporting.ReportEngine.Units.ICriUnitsService reportUnits;
    /// <summary>
    /// Holds the helper given to DrawBottomPlateView. It stays null until then, which is why every
    /// read goes through the DrawingHelper property.
    /// </summary>
    private LormeNix.Structure.Reporting.Panel.Utils.CRIDrawingHelper drawingHelper;
    /// <summary>
    /// Show flags that decide which members, dimensions and labels are drawn and measured. The
    /// region pass and the draw pass read the same flags, so the two passes agree on the size they
    /// reserve.
    /// </summary>
    private readonly BottomPlateViewDrawingSettings settings;

    #region Convienience properties
    /// <summary>
    /// Read anew from the wall's containing job on every access, so nothing is cached between
    /// calls. The result can be null if the base properties aren't a WallAutoDimensionProperties.
    /// </summary>
    private WallAutoDimensionProperties AudoDimProps
    {
      get
      {
        /// Use the base properties version becuase we dont want the override props.
        return ((DisplayPropertiesBase)Wall.ContainingJob.CreatePropertiesType<DisplayWallAutoDimensionProperties>()).GetBaseProperties() as WallAutoDimensionProperties;
      }
    }

    private IWoodWall Wall
    {
      get
      {
        return wall;
      }
    }

    /// <summary>
    /// Before DrawBottomPlateView stores a helper, each access builds a new helper from empty
    /// rectangles and zero values and doesn't keep it, so code that touches DrawingHelper during
    /// measuring still has an object to call.
    /// </summary>
    private CRIDrawingHelper DrawingHelper
    {
      get
      {
        if (drawingHelper == null)
        {
          return new CRIDrawingHelper(new System.Windows.Rect(), new System.Windows.Rect(), 0, 0, 0, 0);
        }
        return drawingHelper;
      }
    }

    private BottomPlateViewDrawingSettings Settings
    {
      get
      {
        return settings;
      }
    }

    /// <summary>
    /// Comes from whichever helper DrawingHelper returns, so drawing only reaches the report's
    /// context after DrawBottomPlateView has stored the caller's helper.
    /// </summary>
    private DrawingContext DC
    {
      get
      {
        return DrawingHelper.DC;
      }
    }

    /// <summary>
    /// Length of each vertical dimension tick in report internal units. Under the Resale
    /// configuration it is half an inch. Otherwise it is Units.TolTwelveInchToInternal, converted
    /// to report space through the static units. The region pass uses the same value to reserve
    /// room below shiftDown.
    /// </summary>
    public static float DimensionLineLength
    {
      get
      {
        if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Resale))
        {
          return UnitsAPI.ConvertToInternal(0.5f, LormeNix.Foundation.Units.LengthMeasurementUnit.Inch);
        }
        return ConvertUtils.ConvertDistanceToReportInternal(units, Units.TolTwelveInchToInternal);
      }
    }

    private float FontSizeDimensions
    {
      get
      {
        return CRIDrawingHelper.FontSizeDimensions;
      }
    }

    /// <summary>
    /// Connecting-wall label text height: 3.6 mm converted to internal units on each access.
    /// </summary>
    private float FontSizeConnectingWallLabels
    {
      get
      {
        return UnitsAPI.ConvertToInternal(3.6f, LormeNix.Foundation.Units.LengthMeasurementUnit.Millimeter);

      }
    }

    /// <summary>
    /// Text size shared by opening, bracing, subcomponent, junction and holdback labels, and by the
    /// sample strings used to measure those label bands.
    /// </summary>
    private float FontSizeComponentLabels
    {
      get
      {
        return UnitsAPI.ConvertToInternal(3.6f, LormeNix.Foundation.Units.LengthMeasurementUnit.Millimeter);
        
      }
    }

    private SolidColorBrush DrawColor
    {
      get
      {
        return Brushes.Black;
      }
    }

    private Typeface Font
    {
      get
      {
        return font;
      }
    }

    /// <summary>
    /// The pen lives in a static field, so the first access creates it and every instance shares it
    /// afterward. Freezing makes it read-only, which is what lets one pen be reused across
    /// drawings.
    /// </summary>
    private Pen WallPen
    {
      get
      {
        if (wallPen == null)
        {
          float thickness = UnitsAPI.ConvertToInternal(0.15f, LormeNix.Foundation.Units.LengthMeasurementUnit.Millimeter);
          wallPen = new Pen(Brushes.Black, thickness);
          if (wallPen.CanFreeze)
          {
            wallPen.Freeze();
          }
        }
        return wallPen;
      }
    }

    /// <summary>
    /// A thinner pen, 0.1 mm, kept only for dimension ticks. It is static and frozen in the same
    /// way as WallPen.
    /// </summary>
    private Pen DimensionPen
    {
      get
      {
        if (dimensionPen == null)
        {
          float thickness = UnitsAPI.ConvertToInternal(0.1f, LormeNix.Foundation.Units.LengthMeasurementUnit.Millimeter);
          dimensionPen = new Pen(Brushes.Black, thickness);
          if (dimensionPen.CanFreeze)
          {
            dimensionPen.Freeze();
          }
        }
        return dimensionPen;
      }
    }

    /// <summary>
    /// Fill for compound component pieces and other general members. It is created with the brush's
    /// default color and frozen on first use.
    /// </summary>
    private SolidColorBrush BrushGeneral
    {
      get
      {
        if (_brush == null)
        {
          _brush = new SolidColorBrush();
          if (_brush.CanFreeze)
          {
            _brush.Freeze();
          }
        }
        return _brush;
      }
    }

    /// <summary>
    /// The choice between gray shading and the default color is made once, on first access, from
    /// Settings.ShowShading. Changes to that flag made later aren't picked up by this instance.
    /// </summary>
    private SolidColorBrush BrushVerticalMbrs
    {
      get
      {
        if (_brushVerticalMbrs == null)
        {
          if (Settings.ShowShading)
          {
            _brushVerticalMbrs = new SolidColorBrush(Color.FromRgb(192, 192, 192));
          }
          else
          {
            _brushVerticalMbrs = new SolidColorBrush();
          }

          if (_brushVerticalMbrs.CanFreeze)
          {
            _brushVerticalMbrs.Freeze();
          }
        }
        return _brushVerticalMbrs;
      }
    }

    /// <summary>
    /// Fill for rungs, lighter than the vertical member fill when shading is on. Like the vertical
    /// member fill, it is decided once on first access.
    /// </summary>
    private SolidColorBrush BrushRungs
    {
      get
      {
        if (_brushRungs == null)
        {
          if (Settings.ShowShading)
          {
            _brushRungs = new SolidColorBrush(Color.FromRgb(228, 228, 228));
          }
          else
          {
            _brushRungs = new SolidColorBrush();
          }

          if (_brushRungs.CanFreeze)
          {
            _brushRungs.Freeze();
          }
        }
        return _brushRungs;
      }
    }

    /// <summary>
    /// A semi-transparent gray fill with alpha 90, used for rough opening rows. Members drawn after
    /// it stay visible through it.
    /// </summary>
    private SolidColorBrush BrushHeader
    {
      get
      {
        if (_brushHeader == null)
        {
          _brushHeader = new SolidColorBrush(Color.FromArgb(90, 150, 150, 150));

          if (_brushHeader.CanFreeze)
          {
            _brushHeader.Freeze();
          }
        }
        return _brushHeader;
      }
    }

    /// <summary>
    /// The same semi-transparent gray as the header fill, kept in its own field for shear panel
    /// rows.
    /// </summary>
    private SolidColorBrush BrushShearPanel
    {
      get
      {
        if (_brushShearPanel == null)
        {
          _brushShearPanel = new SolidColorBrush(Color.FromArgb(90, 150, 150, 150));

          if (_brushShearPanel.CanFreeze)
          {
            _brushShearPanel.Freeze();
          }
        }
        return _brushShearPanel;
      }
    }

    #endregion Convienience properties

    #region Fields
    /// <summary>
    /// Default units instance used for every conversion from model distances to report internal
    /// distances in this class.
    /// </summary>
    private static readonly Daldaren.Shared.Units units = UnitsFactory.DefaultInstance;

    /* Fonts */
    private static Typeface font = new Typeface("Arial");

    /* PENS */
    private static Pen wallPen = null;
    private static Pen dimensionPen = null;

    private SolidColorBrush _brush;
    private SolidColorBrush _brushRungs;
    private SolidColorBrush _brushVerticalMbrs;
    private SolidColorBrush _brushShearPanel;
    private SolidColorBrush _brushHeader;
    /// <summary>
    /// Bottom plate point arrays of rows whose connecting-wall label isn't empty. The region pass
    /// appends to it and nothing here clears it. GetHeightOfJunctionLabels reads it, and
    /// DrawJunctionLabel removes each polygon it matches so that the next junction can't reuse it.
    /// </summary>
    private List<Point[]> ButtingWallPolygons = new List<Point[]>();
    /// <summary>
    /// Horizontal gap between a wall end and a junction label placed beyond that end: half an inch
    /// in report space.
    /// </summary>
    private static float JunctionExtensionSpace = ConvertUtils.ConvertDistanceToReportInternal(units, Units.TolHalfInchToInternal);
    /// <summary>
    /// Horizontal gap between the outermost drawn item and the holdback text: one inch in report
    /// space. WidthOfSheathingExtensionText also counts it.
    /// </summary>
    private static float SheathingExtensionSpace = ConvertUtils.ConvertDistanceToReportInternal(units, Units.TolInchToInternal);

    #endregion Fields

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="wallToDraw"></param>
    public ShowBottomPlateViewHelper(Daldaren.Entity.IWoodWall wallToDraw, BottomPlateViewDrawingSettings drawingSettings, LormeNix.Reporting.ReportEngine.Units.ICriUnitsService criUnits)
    {
      // Only stores its inputs. The drawing helper stays unset until DrawBottomPlateView runs, and
      // no brush or measurement is created here.
      this.settings = drawingSettings;
      wall = wallToDraw;
      reportUnits = criUnits;
    }

    /// <summary>
    /// Attempts to find the appropriate location for the bottom plate label
    /// <para>The label should be place at the center of the polygon (which is me the wall polygon)
    ///       in the z axis and at the top or bottom in the y axis</para>
    /// </summary>
    /// <param name="connWall">The connecting wall. This cant be an IFloorContainerBahavior
    ///                        because they dont 'actually pyshically exists</param>
    /// <param name="connWallPoly">The polygon for the connecting walls on the given elevation</param>
    /// <param name="bottomPlateCenter">The center of the polygon</param>
    /// <returns></returns>
    public static Point GetConnectingWallBtmPlateLabelLocation(IWall connWall, PolygonN connWallPoly, FPoint bottomPlateCenter)
    {
      if (connWallPoly.Points.Length < 4)
      {
        return new Point(bottomPlateCenter.X, bottomPlateCenter.Y);
      }

      // Reorders the caller's polygon in place to clockwise winding, so the caller sees the change
      // after this method returns.
      if (connWallPoly.IsClockwise() == false)
      {
        connWallPoly.MakeClockwiseOrAntiClockwise(true);
      }

      float x = (connWallPoly.Left() + connWallPoly.Right()) / 2;
      float yloc = 0;
      FPoint wallCentroid = connWallPoly.Centre();
      // This comparison happens in model units, before conversion, because the centre point and
      // the polygon bounds share that space.
      if (bottomPlateCenter.Y < wallCentroid.Y)
      {
        yloc = connWallPoly.Top();
      }
      else
      {
        yloc = (float)connWallPoly.Bottom();
      }

      // Only the chosen X and Y are converted to report space. The early return above passes the
      // centre through unconverted.
      x = ConvertUtils.ConvertDistanceToReportInternal(units, x);
      yloc = ConvertUtils.ConvertDistanceToReportInternal(units, yloc);

      return new Point(x, yloc);
    }

  /// <summary>
  /// Used to determine the portion of the CRI logical region allocated if drawing the bottom plate view
  /// </summary>
  /// <param name="rows">the rows of the bottom plate view data</param>
  /// <param name="shiftDown">the amount the shift the drawing items. This should be the total amount of space required for the Components</param>
  /// <returns></returns>
    public System.Windows.Rect DetermineLogicalBottomPlateViewRegion(IBottomPlateViewDataRow[] rows, float shiftDown)
    {
      System.Windows.Rect returnRectangle = System.Windows.Rect.Empty;
      foreach (IBottomPlateViewDataRow row in rows)
      {
        float left, bottom, right, top;
        PolygonN verticalBottomPlatePoly = new PolygonN();
        if (row.BottomPoints != null)
        {
          foreach (System.Windows.Point pt in row.BottomPoints)
          {
            // shiftDown is added to every Y, so the bounds are measured in the same shifted space
            // that DrawWallItem draws in.
            verticalBottomPlatePoly.AddPoint(new FPoint((float)pt.X, (float)pt.Y + shiftDown));
          }
          if (verticalBottomPlatePoly.NumPoints > 0)
          {
            verticalBottomPlatePoly.CalcBounds(out left, out right, out bottom, out top);
            // Y grows upward in this space, so the polygon's bottom (its minimum Y) becomes the
            // rectangle's Y and the height runs up to its top.
            System.Windows.Rect rect = new System.Windows.Rect((double)left, (double)bottom, right - left, top - bottom);
            returnRectangle = System.Windows.Rect.Union(returnRectangle, rect);
          }

          // Rows with a connecting-wall label are recorded here rather than during drawing.
          // Junction label placement during drawing depends on this list.
          if (row.BottomPlateWallLabel != string.Empty)
          {
            ButtingWallPolygons.Add(row.BottomPoints);
          }
        }
      }

      // The same locations DrawDimensions will draw, so the reserved room matches the ticks and
      // text actually produced.
      FloatCollection dimensionLocations = GetBottomPlateDimensionLocations(rows);

      if (dimensionLocations != null && dimensionLocations.Count > 0)
      {
        PolygonN polyDimensions = new PolygonN();
        // Ticks hang downward from shiftDown by DimensionLineLength, and each label then runs
        // further down by its text width.
        float LocationOfDimensionLineBottom = shiftDown - DimensionLineLength;
        // Sorted ascending, in the same way as the draw pass.
        dimensionLocations.Sort(new System.Collections.Comparer(new System.Globalization.CultureInfo("en-US")));

        for (int i = 0; i < dimensionLocations.Count; i++)
        {
          float xcoord = dimensionLocations[i];
          // Only the width of this text is used. Dimension labels are drawn rotated 90 degrees, so
          // their width becomes vertical extent below the tick.
          FormattedText title = new FormattedText(ConvertUtils.ConvertDistance(xcoord, reportUnits, units), CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, Font, FontSizeDimensions, DrawColor);

          polyDimensions.AddPoint(new FPoint(xcoord, LocationOfDimensionLineBottom));
          polyDimensions.AddPoint(new FPoint(xcoord, LocationOfDimensionLineBottom - (float)title.Width));
        }

        if (polyDimensions.NumPoints > 0)
        {
          float left, bottom, right, top;
          polyDimensions.CalcBounds(out left, out right, out bottom, out top);
          System.Windows.Rect rect = new System.Windows.Rect((double)left, (double)bottom, right - left, top - bottom);
          returnRectangle = System.Windows.Rect.Union(returnRectangle, rect);
        }
      }

      // Both values are overwritten by the out call that follows, so the initializer has no
      // effect.
      float junctionLabelHeight, subcomponentLabelHeight = 0f;
      GetHeightOfJunctionLabels(out junctionLabelHeight, out subcomponentLabelHeight);
      // The top band is the taller of the opening or bracing label rows and any junction labels
      // above the wall. It extends from the rectangle's Top, its smallest Y, by topHeight toward
      // smaller Y.
      float topHeight = Math.Max(TotalTopComponentLabelsHeight, junctionLabelHeight);
      Rect rectangleTop = new Rect(new Point(returnRectangle.Left, returnRectangle.Top - topHeight), new Point(returnRectangle.Right, returnRectangle.Top));
      returnRectangle.Union(rectangleTop);

      float bottomHeight = Math.Max(HeightOfSubcomponentLabelLines, subcomponentLabelHeight);
      // The bottom band spans from shiftDown minus the taller of the subcomponent label length and
      // the lower junction label height, up to the current Top.
      Rect rectangleBottom = new Rect(new Point(returnRectangle.Left, shiftDown - bottomHeight), new Point(returnRectangle.Right, returnRectangle.Top));
      returnRectangle.Union(rectangleBottom);

      // Widens both sides by the width of a three-character sample string to leave room for end
      // junction labels.
      if (Settings.ShowJunctionLabels)
      {
        Rect left = new Rect(new Point(returnRectangle.Left - TextWidthOfJunctionLabels, returnRectangle.Bottom), new Point(returnRectangle.Right, returnRectangle.Top));
        returnRectangle.Union(left);

        Rect right = new Rect(new Point(returnRectangle.Left, returnRectangle.Bottom), new Point(returnRectangle.Right + TextWidthOfJunctionLabels, returnRectangle.Top));
        returnRectangle.Union(right);
      }

      // Inflates both sides horizontally by the holdback text width, which is zero when holdbacks
      // aren't shown or the wall has no sheet zone.
      returnRectangle.Inflate(WidthOfSheathingExtensionText, 0);

      return returnRectangle;
    }

    /// <summary>
    /// Stores the caller's helper, then draws members, then dimensions, then labels. The order
    /// matters, because member drawing yields the horizontal extents and the dimension start Y that
    /// the later steps use. Any exception ends the call: items already drawn stay in the context
    /// and the later steps are skipped.
    /// </summary>
    public void DrawBottomPlateView(LormeNix.Structure.Reporting.Panel.Utils.CRIDrawingHelper criDrawingHelper, IBottomPlateViewDataRow[] rows, float shiftDown)
    {
      try
      {
        drawingHelper = criDrawingHelper;

        // Members sit below the top label band. For example, shiftDown 100 with a label band of 20
        // gives wallBottomY 80, and both passes use that same band height.
        float wallBottomY = shiftDown - TotalTopComponentLabelsHeight;

        float wallMidY; float wallLeftX, wallRightX;
        // DrawWallItems' second out parameter is the smallest X, so the local named wallRightX
        // receives the left extent. Passing it first to DrawComponentLabels puts it back into that
        // method's wallLeftX, so the two swaps cancel.
        DrawWallItems(rows, wallBottomY, out wallRightX, out wallLeftX, out wallMidY);

        // The value is min(0, the lowest Y among the rows that set the dimension start) plus the
        // member shift. Ticks start there and run downward.
        DrawDimensions(rows, wallMidY);

        DrawComponentLabels(wallBottomY, wallRightX, wallLeftX);
      }
      catch (Exception)
      {
        //Continue on with remaining items
        return;
      }
    }

    /// <summary>
    /// Collects report-space X positions for dimension ticks. Member positions come from the left
    /// or right edge of eligible vertical members, according to the auto-dimension setting.
    /// Component positions come from the edges of openings, beam pockets, subassemblies, shear
    /// components, junctions and custom components. A value within Units.ToleranceDistance of one
    /// already collected is skipped, so coincident edges give one tick.
    /// </summary>
    private FloatCollection GetBottomPlateDimensionLocations(IBottomPlateViewDataRow[] rows)
    {
      FloatCollection dimensions = new FloatCollection();

      if (Settings.ShowMemberDimensions)
      {
        foreach (IBottomPlateViewDataRow row in rows)
        {
          if (row.BottomPoints != null && row.BottomPoints.Length > 0)
          {
            MemberType mbrType = (MemberType)row.PartTypeEnum;
            if (row.BottomPoints != null && row.BottomPoints.Length > 0 && IsMemberDimensionDrawn(mbrType, row.MemberIsVertical))
            {
              // Point 0 is used when measuring to the left and point 3 when measuring to the
              // right. Row points are already in report space, so no conversion is applied here.
              float xcoord = AudoDimProps.NonSlopedPieceMeasureTo == LeftOrRight.Left ?
                (float)row.BottomPoints[0].X : (float)row.BottomPoints[3].X;

              if (!dimensions.Contains(xcoord, Units.ToleranceDistance))
              {
                dimensions.Add(xcoord);
              }
            }
          }
        }
      }

      if (Settings.ShowMajorComponentDimensions)
      {
        // The Filter call with these types collects every component kind that contributes edges to
        // the major component dimensions.
        foreach (IWoodWallComponent comp in Wall.Entities.Filter(false, typeof(OpeningAssembly), typeof(BeamPocket), typeof(Subassembly), typeof(ShearComponent), typeof(IJunction), typeof(CustomComponent)))
        {
          float leftside, rightSide;

          WallAutoDimensionProperties audoDimprops =
          ((DisplayPropertiesBase)Wall.ContainingJob.CreatePropertiesType<DisplayWallAutoDimensionProperties>()).GetBaseProperties() as WallAutoDimensionProperties;
          // When the auto-dimension setting asks for the contained rough opening, openings are
          // measured by that rough opening's projection on the elevation instead of by the
          // assembly's own extents.
          if (comp is OpeningAssembly && audoDimprops.AutodimOpeningDimension == OpeningDimension.ContainedRoughOpeningDim)
          {
            Polygon4 elevviewPoly = ((OpeningAssembly)comp).ContainedRoughOpening.CalcOpeningElevProjExtents(true, Wall as CommonWall);
            leftside = elevviewPoly.Left();
            rightSide = elevviewPoly.Right();
          }
          else
          {
            float compLocalStartX, compLocalendingX;
            comp.Extents(out compLocalStartX, out compLocalendingX);

            // Mirroring reverses left and right. The local end becomes the left side: a component
            // spanning local X 2 to 5 takes its left edge from the mirrored 5.
            if (Wall.StartsAtRightEnd)
            {
              leftside = Wall.MirrorElevation(compLocalendingX);
              rightSide = Wall.MirrorElevation(compLocalStartX);
            }
            else
            {
              leftside = compLocalStartX;
              rightSide = compLocalendingX;
            }
          }

          leftside = ConvertUtils.ConvertDistanceToReportInternal(units, leftside);
          rightSide = ConvertUtils.ConvertDistanceToReportInternal(units, rightSide);
          if (!dimensions.Contains(leftside, Units.ToleranceDistance))
          {
            dimensions.Add(leftside);
          }
          // Junctions and beam pockets add only their left edge. Every other component adds both
          // edges.
          if (!(comp is IJunction || comp is BeamPocket) && !dimensions.Contains(rightSide, Units.ToleranceDistance))
          {
            dimensions.Add(rightSide);
          }
        }
      }

      return dimensions;
    }

    /// <summary>
    /// Only vertical rows qualify. The listed stud, king, jack, connector and panel types always
    /// return true, cripples follow Settings.ShowCripples, and every other type returns false.
    /// </summary>
    private bool IsVerticalMemberDrawn(MemberType mbrType, bool isVertical)
    {
      if (isVertical)
      {
        if (mbrType == MemberType.CommonStud || mbrType == MemberType.WallSpacerStud || mbrType == MemberType.UnusedStud ||
            mbrType == MemberType.MoistureStud || mbrType == MemberType.King ||
            mbrType == MemberType.SolidSawnWood || mbrType == MemberType.IJoist ||
            mbrType == MemberType.ShearPanel || mbrType == MemberType.RefUplift ||
            mbrType == MemberType.StudConnector || mbrType == MemberType.WindowsDoorsStuds ||
            mbrType == MemberType.Jack)
        {
          return true;
        }
        else if (mbrType == MemberType.CrippleTop || mbrType == MemberType.CrippleBottom || mbrType == MemberType.CrippleMid)
        {
          return this.Settings.ShowCripples;
        }
      }
      return false;
    }

    /// <summary>
    /// Same as IsVerticalMemberDrawn, except that window and door studs, stud connectors and shear
    /// panels are drawn but never dimensioned.
    /// </summary>
    private bool IsMemberDimensionDrawn(MemberType mbrType, bool isVertical)
    {
      if (mbrType != MemberType.WindowsDoorsStuds && mbrType != MemberType.StudConnector && mbrType != MemberType.ShearPanel && IsVerticalMemberDrawn(mbrType, isVertical))
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// The extremes are seeded with MaxValue and MinValue so the first point replaces them. The
    /// dimension start is seeded at zero, so only points below zero lower it. Row points are
    /// unshifted, which is why shiftDown is added at the end.
    /// </summary>
    private void DrawWallItems(IBottomPlateViewDataRow[] rows, float shiftDown, out float wallLeftX, out float wallRightX, out float dimensionStartY)
    {
      dimensionStartY = 0;
      wallLeftX = float.MaxValue;
      wallRightX = float.MinValue;

      // We want to draw openings first because of ShowStudIndicator issues
      DrawOpeningItems(rows, shiftDown, ref wallLeftX, ref wallRightX, ref dimensionStartY);
      DrawNonOpeningItems(rows, shiftDown, ref wallLeftX, ref wallRightX, ref dimensionStartY);

      dimensionStartY += shiftDown;
    }

    /// <summary>
    /// Handles only rough opening rows, and the non-opening pass follows it, so studs and other
    /// members are painted over the semi-transparent opening fill.
    /// </summary>
    private void DrawOpeningItems(IBottomPlateViewDataRow[] rows, float shiftDown, ref float wallLeftX, ref float wallRightX, ref float dimensionStartY)
    {
      foreach (IBottomPlateViewDataRow row in rows)
      {
        if ((MemberType)(row.PartTypeEnum) == MemberType.RoughOpening)
        {
          DrawWallItem(row, ref wallLeftX, ref wallRightX, ref dimensionStartY, shiftDown);
        }
      }
    }

    /// <summary>
    /// Handles every row that isn't a rough opening, after the opening pass.
    /// </summary>
    private void DrawNonOpeningItems(IBottomPlateViewDataRow[] rows, float shiftDown, ref float wallLeftX, ref float wallRightX, ref float dimensionStartY)
    {
      foreach (IBottomPlateViewDataRow row in rows)
      {
        if ((MemberType)(row.PartTypeEnum) != MemberType.RoughOpening)
        {
          DrawWallItem(row, ref wallLeftX, ref wallRightX, ref dimensionStartY, shiftDown);
        }
      }
    }

    /// <summary>
    /// Chooses a fill by member type and may add stud indicators. It flags most filled rows to
    /// lower the dimension start, and it always widens the horizontal extents with the row's
    /// points. A type that matches no branch isn't drawn but still counts toward the extents. A row
    /// with a connecting-wall label never lowers the dimension start.
    /// </summary>
    private void DrawWallItem(IBottomPlateViewDataRow row, ref float wallLeftX, ref float wallRightX, ref float dimensionStartY, float shiftDown)
    {
      // determine this location dimension put start amount
      bool mustFindDimensionStartAtEnd = false;

      System.Windows.Point[] bottomPlatePoints = row.BottomPoints;
      bool isTopPlateConnected = row.IsTopPlateConnected;
      bool isBottomPlateConnected = row.IsBottomPlateConnected;
      MemberType mbrType = (MemberType)(row.PartTypeEnum);
      string label = row.BottomPlateWallLabel;
      System.Windows.Point labelLocation = row.BottomPlateWallLabelLocation;

      #region Draw member rectangle and any indicators
      PathGeometry _polyGeometryCutLine = new PathGeometry();
      // The helper builds the outline with shiftDown applied, so the points stored in the row stay
      // unshifted.
      DrawingHelper.AddPolygon(_polyGeometryCutLine, bottomPlatePoints, shiftDown);

      if (mbrType == MemberType.Rung)
      {
        DC.DrawGeometry(BrushRungs, WallPen, _polyGeometryCutLine);
        DrawIndicators(bottomPlatePoints, true, false, shiftDown);
        mustFindDimensionStartAtEnd = true;
      }
      else if (mbrType == MemberType.RoughOpening)
      {
        DC.DrawGeometry(BrushHeader, WallPen, _polyGeometryCutLine);
        mustFindDimensionStartAtEnd = true;
      }
      else if (mbrType == MemberType.ShearPanel)
      {
        DC.DrawGeometry(BrushShearPanel, WallPen, _polyGeometryCutLine);
        mustFindDimensionStartAtEnd = true;
      }
      else if (IsVerticalMemberDrawn(mbrType, row.MemberIsVertical))
      {
        DC.DrawGeometry(BrushVerticalMbrs, WallPen, _polyGeometryCutLine);
        // One diagonal is drawn when either plate is connected and both diagonals when both are.
        // The non-short-circuit operators give the same result on bools here.
        DrawIndicators(bottomPlatePoints, isTopPlateConnected | isBottomPlateConnected, isBottomPlateConnected & isTopPlateConnected, shiftDown);
        mustFindDimensionStartAtEnd = true;
      }
      // Compound comps other than Shearblock
      else if (mbrType == MemberType.MainPiece || mbrType == MemberType.Spacer ||
        mbrType == MemberType.GirderExtension || mbrType == MemberType.StructuralGable)
      {
        DC.DrawGeometry(BrushGeneral, WallPen, _polyGeometryCutLine);
        mustFindDimensionStartAtEnd = true;
      }
      // Critical stud connectors
      else if (mbrType == MemberType.StickStudConnector || mbrType == MemberType.StudConnector || mbrType == MemberType.RigidStudConnector)
      {
        DC.DrawGeometry(BrushVerticalMbrs, WallPen, _polyGeometryCutLine);
        mustFindDimensionStartAtEnd = true;
      }
      #endregion

      // A non-empty label marks a butting wall row. Its text is drawn only when the setting is on,
      // but the row is excluded from the dimension start either way.
      if (label != string.Empty)
      {
        if (this.Settings.ShowConnectingWallLabels == true)
        {
          FormattedText title = new FormattedText(label, CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, Font, FontSizeConnectingWallLabels, DrawColor);
          title.TextAlignment = System.Windows.TextAlignment.Center;

          /// The text starts at its lower left hand point. </summary>
          float greatestYInPts = float.NegativeInfinity;
          DetermineGreatestY(bottomPlatePoints, ref greatestYInPts);
          double yloc = labelLocation.Y + shiftDown;
          // When the label location is at or above the polygon's highest point, yloc is lifted by
          // one text height. For example, with the top at 10 and the label at 10, yloc becomes 10
          // + shiftDown + height.
          if (labelLocation.Y >= greatestYInPts)
          {
            yloc += title.Height;
          }

          Point titlerLocation = DrawingHelper.FromCartesian(new Point(labelLocation.X, yloc));
          DC.DrawText(title, titlerLocation);
        }
        mustFindDimensionStartAtEnd = false;
      }

      // Only rows flagged above can lower the dimension start, so connecting walls and unmatched
      // types don't push the ticks down.
      if (mustFindDimensionStartAtEnd)
      {
        DetermineSmallestY(bottomPlatePoints, ref dimensionStartY);
      }

      DetermineSmallestX(bottomPlatePoints, ref wallLeftX);
      DetermineGreatestX(bottomPlatePoints, ref wallRightX);
    }

    /// <summary>
    /// Indicators are drawn only when enabled and the row has at least four points. The line from
    /// point 0 to point 2 is the single indicator. Adding point 1 to point 3 forms a cross for the
    /// double indicator.
    /// </summary>
    private void DrawIndicators(System.Windows.Point[] bottomPts, bool drawSingle, bool drawDouble, float shiftDown)
    {
      if (Settings.ShowStudIndicators && bottomPts.Length > 3)
      {
        Point start;
        Point end;

        if (drawSingle == true || drawDouble == true)
        {
          start = new Point(bottomPts[0].X, bottomPts[0].Y + shiftDown);
          end = new Point(bottomPts[2].X, bottomPts[2].Y + shiftDown);
          start = DrawingHelper.FromCartesian(start);
          end = DrawingHelper.FromCartesian(end);
          DC.DrawLine(WallPen, start, end);
        }

        if (drawDouble == true)
        {
          start = new Point(bottomPts[1].X, bottomPts[1].Y + shiftDown);
          end = new Point(bottomPts[3].X, bottomPts[3].Y + shiftDown);

          start = DrawingHelper.FromCartesian(start);
          end = DrawingHelper.FromCartesian(end);
          DC.DrawLine(WallPen, start, end);
        }
      }
    }

    /// <summary>
    /// Lowers smallestY only when a point is below it. The caller supplies the seed, so a seed of
    /// zero ignores points above zero.
    /// </summary>
    private void DetermineSmallestY(System.Windows.Point[] pts, ref float smallestY)
    {
      foreach (Point pt in pts)
      {
        if (pt.Y < smallestY)
        {
          smallestY = (float)pt.Y;
        }
      }
    }

    /// <summary>
    /// Raises greatestY to the highest point. The caller seeds it, usually with negative infinity,
    /// so the first point always wins.
    /// </summary>
    private void DetermineGreatestY(System.Windows.Point[] pts, ref float greatestY)
    {
      foreach (Point pt in pts)
      {
        if (pt.Y > greatestY)
        {
          greatestY = (float)pt.Y;
        }
      }
    }

    /// <summary>
    /// Lowers smallestX to the leftmost point. It works on the caller's running value, so calls
    /// across many rows build a common extent.
    /// </summary>
    private void DetermineSmallestX(System.Windows.Point[] pts, ref float smallestX)
    {
      foreach (Point pt in pts)
      {
        if (pt.X < smallestX)
        {
          smallestX = (float)pt.X;
        }
      }
    }

    /// <summary>
    /// Raises greatestX to the rightmost point, accumulating across calls in the same way as
    /// DetermineSmallestX.
    /// </summary>
    private void DetermineGreatestX(System.Windows.Point[] pts, ref float greatestX)
    {
      foreach (Point pt in pts)
      {
        if (pt.X > greatestX)
        {
          greatestX = (float)pt.X;
        }
      }
    }

    /// <summary>
    /// Picks the wall's reference X for measured distances from the panel measure-from side and the
    /// wall's direction, mirroring when the side and the direction disagree. It converts that X to
    /// report space and hands the tick locations to the overload that draws them.
    /// </summary>
    private void DrawDimensions(IBottomPlateViewDataRow[] rows, float startY)
    {
      FloatCollection bottomPlateDimensionLocations = GetBottomPlateDimensionLocations(rows);
      float wallStartX = 0;

      if (AudoDimProps.NonSlopedPanelMeasureFrom == LeftOrRight.Left)
      {
        if (Wall.StartsAtRightEnd)
        {
          wallStartX = Wall.MirrorElevation(Wall.LocalEndX);
        }
        else
        {
          wallStartX = Wall.LocalStartX;
        }
      }
      else
      {
        if (Wall.StartsAtRightEnd)
        {
          wallStartX = wall.LocalEndX;
        }
        else
        {
          wallStartX = Wall.MirrorElevation(Wall.LocalStartX);
        }
      }
      wallStartX = ConvertUtils.ConvertDistanceToReportInternal(units, wallStartX);
      // Ticks run from the dimension start downward by DimensionLineLength.
      float endY = startY - DimensionLineLength;

      DrawDimensions(startY, endY, wallStartX, bottomPlateDimensionLocations);
    }

    /// <summary>
    /// Sorts the locations and draws one vertical tick each, with a label rotated 90 degrees that
    /// gives the absolute distance from wallStartX. When a tick lies left of where the previous
    /// label ended, its lower end is bent right so the labels don't stack. For example, with text
    /// height 2 a tick at 10 sets prevPoint to 11.6, so a tick at 11 ends at 11.61 and its text
    /// starts at 12.61.
    /// </summary>
    private void DrawDimensions(float startY, float endY, float wallStartX, FloatCollection bottomPlateDimensionLocations)
    {
      // -999 marks "no previous label". Locations at or below -999 are skipped entirely.
      double prevPoint = -999;
      if (bottomPlateDimensionLocations.Count == 0)
      {
        return;
      }

      bottomPlateDimensionLocations.Sort(new System.Collections.Comparer(new System.Globalization.CultureInfo("en-US")));
      for (int i = 0; i < bottomPlateDimensionLocations.Count; i++)
      {
        double cc = bottomPlateDimensionLocations[i];
        if (cc > -999)
        {
          Point[] cutLine = new Point[2];
          cutLine[0].X = (float)cc;
          cutLine[0].Y = (float)startY;
          cutLine[1].X = (float)cc;
          cutLine[1].Y = (float)endY;

          if (i > 0)
          {
            if (cc < prevPoint)
            {
              cutLine[1].X = (float)(prevPoint + 0.01);
            }
          }

          Point start = DrawingHelper.FromCartesian(cutLine[0]);
          Point end = DrawingHelper.FromCartesian(cutLine[1]);
          DC.DrawLine(DimensionPen, start, end);
          float dts = (float)Math.Abs(cc - wallStartX);
          string distance;
          // Under Resale, metric display rounds to one decimal using "#####.0", and other display
          // units round to a whole number. In other configurations the distance is divided by 12.0
          // before ConvertDistance formats it.
          if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Resale))
          {
            /// The resale project has use millimeter
            if (UnitsFactory.DefaultInstance.DisplayUnits == Units.UnitSet.Metric1_Output)
            {
              distance = Math.Round(dts, 1).ToString("#####.0");
            }
            else
            {
              distance = Math.Round(dts, 0).ToString("");
            }
          }
          else
          {
            distance = ConvertUtils.ConvertDistance(dts / 12.0f, reportUnits, units);
          }
          FormattedText title = new FormattedText(distance, CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, Font, FontSizeDimensions, DrawColor);
          title.TextAlignment = System.Windows.TextAlignment.Left;
          // The text starts half a text height right of the tick's lower end, so after rotation it
          // sits beside the tick.
          Point distanceCoord = new Point(cutLine[1].X + (title.Height / 2), cutLine[1].Y);
          distanceCoord = DrawingHelper.FromCartesian(distanceCoord);

          // Rotating about the text origin and popping right after keeps the rotation limited to
          // this one label.
          RotateTransform t = new RotateTransform(90, distanceCoord.X, distanceCoord.Y);
          DC.PushTransform(t);
          DC.DrawText(title, distanceCoord);
          DC.Pop();

          //Keep track of location
          prevPoint = cutLine[1].X + (title.Height / 2) + (0.3 * title.Height);
        }
      }
    }

    /// <summary>
    /// Places bracing and opening labels above the wall's full thickness plus sheet zone thickness,
    /// and junction and holdback labels at mid-thickness. Junction labels run before the holdbacks
    /// because they push the sheathing extents outward, so the holdback text lands beyond any end
    /// junction label.
    /// </summary>
    private void DrawComponentLabels(float wallBottomY, float wallLeftX, float wallRightX)
    {
      float labelLocationYforSheetZone =
                wallBottomY + ConvertUtils.ConvertDistanceToReportInternal(units, Wall.Thickness + Wall.TotalSheetZoneThickness);
      float labelLocationYforSubcomponentPolies =
                wallBottomY + ConvertUtils.ConvertDistanceToReportInternal(units, Wall.Thickness / 2f);

      if (Settings.ShowBracingLabels)
      {
        foreach (ISheetZone zone in Wall.Entities.Filter(false, typeof(ISheetZone)))
        {
          if (zone.Properties.ZoneType == SheetZoneType.Primary)
          {
            DrawBracingLabel(zone, labelLocationYforSheetZone);
          }
        }
      }

      if (Settings.ShowSubcomponentLabels)
      {
        foreach (IJunction sComponent in Wall.Entities.Filter(false, typeof(IJunction)))
        {
          DrawSubcomponentLabel(sComponent, wallBottomY);
        }
      }

      float leftSheathingEndingX = wallLeftX;
      float rightSheathingEndingX = wallRightX;

      if (Settings.ShowJunctionLabels)
      {
        // The junction labels come from JunctionLabelUtilities for the elevation view of this wall
        // in its job.
        foreach (IJunctionLabel junctionLabel in JunctionLabelUtilities.GetJunctionLabels(Wall.ContainingJob, Wall, ViewType.Elevation))
        {
          DrawJunctionLabel(junctionLabel, wallBottomY, labelLocationYforSubcomponentPolies, labelLocationYforSheetZone,
            wallLeftX, wallRightX, ref leftSheathingEndingX, ref rightSheathingEndingX);
        }
      }

      DrawSheathingExtensions(leftSheathingEndingX, rightSheathingEndingX, labelLocationYforSubcomponentPolies);

      // Opening labels are drawn only when at least one opening label setting is on and the wall
      // has an opening assembly or a custom component.
      if (NumberOfOpeningLabelLines > 0)
      {
        foreach (OpeningAssembly comp in Wall.Entities.Filter(false, typeof(OpeningAssembly)))
        {
          DrawOpeningLabel(Wall, comp, comp.ContainedRoughOpening, comp.ContainedRoughOpening.Properties, comp.Properties.WallHeaderProperties, comp.Properties.IncludeHeader, labelLocationYforSheetZone);
        }

        foreach (CustomComponent comp in Wall.Entities.Filter(false, typeof(CustomComponent)))
        {
          foreach (CustomComponentRoughOpening opening in comp.ContainedRoughOpenings)
          {
            DrawOpeningLabel(Wall, comp, opening, opening.Properties, null, false, labelLocationYforSheetZone);
          }
        }
      }
    }

    /// <summary>
    /// Builds one text block with a line for each enabled item, each ending in a newline, and
    /// centers it over the opening's bottom plate extents. The block is lifted above wallTopY by
    /// its own height times the opening's tier plus one. When includeHeader is false, headerProps
    /// isn't read, which is how custom components can pass null.
    /// </summary>
    private void DrawOpeningLabel(IWoodWall parentWall, IWoodWallComponent comp, IRoughOpening opening, RoughOpeningProperties roProps, HeaderProperties headerProps, bool includeHeader, float wallTopY)
    {
      string openinginformation = roProps.Label;
      string openingsize = string.Format("R.O. {0} x {1}",
        ConvertUtils.ConvertDistance(roProps.RoughOpeningWidth, reportUnits, units),
        ConvertUtils.ConvertDistance(roProps.RoughOpeningHeight, reportUnits, units));
      string headerinformation = !includeHeader ? "No Header" : (headerProps.HeaderStyleProps.Name + " [" + headerProps.HeaderMaterial.SelectedMaterialName + "]");
      string headerheight = ConvertUtils.ConvertDistance(roProps.RoughOpeningTopHeight, reportUnits, units);

      float openingCenteredX =
        ConvertUtils.ConvertDistanceToReportInternal(units, (opening.CalcBottomPlateExtents(parentWall, 0).Left() + opening.CalcBottomPlateExtents(parentWall, 0).Right()) / 2);
      double openingCenteredY = wallTopY;

      string finalString = string.Empty;
      if (Settings.ShowOpeningLabels)
      {
        finalString += openinginformation + Environment.NewLine;
      }
      if (Settings.ShowOpeningSizeLabels)
      {
        finalString += openingsize + Environment.NewLine;
      }
      if (Settings.ShowHeaderLabels)
      {
        finalString += headerinformation + Environment.NewLine;
      }
      if (Settings.ShowHeaderHeightLabels)
      {
        finalString += headerheight + Environment.NewLine;
      }
      if (finalString.Length > 0)
      {
        FormattedText labelNameText = new FormattedText(finalString, CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, Font, FontSizeComponentLabels, DrawColor);
        labelNameText.TextAlignment = System.Windows.TextAlignment.Center;
        if (comp is OpeningAssembly)
        {
          // For example, tier 0 lifts the block one block height above wallTopY and tier 1 lifts
          // it two, so stacked openings don't overlap.
          openingCenteredY += labelNameText.Height * ((comp as OpeningAssembly).BottomPlateViewStackedLabelTier() + 1);
        }
        else if (comp is CustomComponent && opening is CustomComponentRoughOpening)
        {
          openingCenteredY += labelNameText.Height * ((comp as CustomComponent).GetNumberOpeningsBelow(opening as CustomComponentRoughOpening) + 1);
        }
        Point openingLabelCoord = new Point(openingCenteredX, openingCenteredY);
        openingLabelCoord = DrawingHelper.FromCartesian(openingLabelCoord);
        DC.DrawText(labelNameText, openingLabelCoord);
      }
    }

    /// <summary>
    /// The line count times the height of one line of label text, measured on a sample word.
    /// </summary>
    private float HeightOfOpeningLabelLines
    {
      get
      {
        FormattedText title = new FormattedText("Temp", CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, Font, FontSizeComponentLabels, DrawColor);
        return NumberOfOpeningLabelLines * (float)title.Height;
      }
    }

    /// <summary>
    /// The lines per opening, one for each enabled setting, times the deepest stack tier plus one,
    /// taken as the maximum over all openings. For example, three enabled settings with a highest
    /// tier of 1 give 6. The result is zero when no setting is on or the wall has no openings.
    /// </summary>
    private int NumberOfOpeningLabelLines
    {
      get
      {
        int numberOfOpenings = 0;
        if (Settings.ShowOpeningLabels || Settings.ShowOpeningSizeLabels || Settings.ShowHeaderLabels || Settings.ShowHeaderHeightLabels)
        {
          if (Wall.Entities.Contains(typeof(OpeningAssembly), false) || Wall.Entities.Contains(typeof(CustomComponent), false))
          {
            int perOpeninglabels = 0;
            if (Settings.ShowOpeningLabels)
            {
              perOpeninglabels++;
            }
            if (Settings.ShowOpeningSizeLabels)
            {
              perOpeninglabels++;
            }
            if (Settings.ShowHeaderLabels)
            {
              perOpeninglabels++;
            }
            if (Settings.ShowHeaderHeightLabels)
            {
              perOpeninglabels++;
            }

            foreach (OpeningAssembly comp in Wall.Entities.Filter(false, typeof(OpeningAssembly)))
            {
              numberOfOpenings = Math.Max(numberOfOpenings, perOpeninglabels * (comp.BottomPlateViewStackedLabelTier() + 1));
            }
            foreach (CustomComponent cchOpening in Wall.Entities.Filter(false, typeof(CustomComponent)))
            {
              foreach (CustomComponentRoughOpening opening in cchOpening.ContainedRoughOpenings)
              {
                numberOfOpenings = Math.Max(numberOfOpenings, perOpeninglabels * (cchOpening.GetNumberOpeningsBelow(opening) + 1));
              }
            }
          }
        }
        return numberOfOpenings;
      }
    }

    /// <summary>
    /// Centers the primary zone's material name over the zone, one text height above wallTopY. An
    /// empty name draws nothing.
    /// </summary>
    private void DrawBracingLabel(ISheetZone sheetZone, float wallTopY)
    {
      float componentXpos = GetComponentLabelXLocation(sheetZone);
      double componentYpos = wallTopY;
      string materialName = sheetZone.Properties.PrimaryMaterialPicker.SelectedMaterialName;
      if (materialName.Length > 0)
      {
        FormattedText title = new FormattedText(materialName, CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, Font, FontSizeComponentLabels, DrawColor);
        title.TextAlignment = System.Windows.TextAlignment.Center;

        componentYpos += title.Height;
        Point distanceCoord = new Point(componentXpos, componentYpos);
        distanceCoord = DrawingHelper.FromCartesian(distanceCoord);
        DC.DrawText(title, distanceCoord);
      }
    }

    private float HeightOfBracingLabelLines
    {
      get
      {
        FormattedText title = new FormattedText("Temp", CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, Font, FontSizeComponentLabels, DrawColor);
        return NumberOfBracingLabelLines * (float)title.Height;
      }
    }

    /// <summary>
    /// At most one line, because every primary zone label shares the same row.
    /// </summary>
    private int NumberOfBracingLabelLines
    {
      get
      {
        int numberOfBracing = 0;
        if (Settings.ShowBracingLabels)
        {
          foreach (IEntity entity in Wall.Entities.Filter(false, typeof(ISheetZone)))
          {
            if (((ISheetZone)entity).Properties.ZoneType == SheetZoneType.Primary)
            {
              numberOfBracing = 1;
              break;
            }
          }
        }
        return numberOfBracing;
      }
    }

    /// <summary>
    /// Draws the junction template name rotated 90 degrees at the junction's center, starting at
    /// the wall bottom. When the junction has a flat facing, the start is lowered by the height of
    /// the wall on the other side of its first connection only. A junction without a template draws
    /// nothing.
    /// </summary>
    private void DrawSubcomponentLabel(IJunction subcomponent, float wallBottomY)
    {
      string shapeLabel = (subcomponent.Properties.Template != null) ? subcomponent.Properties.Template.Name : string.Empty;
      if (shapeLabel.Length > 0)
      {
        float componentXpos = GetComponentLabelXLocation(subcomponent);
        double componentYpos = wallBottomY;
        // need height of shape label
        if (subcomponent.Properties.FlatFacingType != FlatFacingEnum.None)
        {
          foreach (ConnectionObject connObj in subcomponent.ConnectionObjects)
          {
            // Takes the wall on the far side of the connection from this junction's parent wall,
            // whichever role that wall has.
            IWall connWall = ((connObj.Supported == ((IBelongInWall)subcomponent).ParentWall) ? connObj.Supporter as IWall : connObj.Supported as IWall);
            PolygonN connWallPoly = wall.GetFullyOrientedConnectingWallBottomViewPoly(connWall);
            float height = ConvertUtils.ConvertDistanceToReportInternal(units, connWallPoly.Top() - connWallPoly.Bottom());
            componentYpos -= height;
            break;
          }
        }

        FormattedText title = new FormattedText(shapeLabel, CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, Font, FontSizeComponentLabels, DrawColor);
        title.TextAlignment = System.Windows.TextAlignment.Left;

        Point distanceCoord = new Point(componentXpos + ((title.Height / 2)), componentYpos);
        distanceCoord = DrawingHelper.FromCartesian(distanceCoord);

        RotateTransform t = new RotateTransform(90, distanceCoord.X, distanceCoord.Y);
        DC.PushTransform(t);
        DC.DrawText(title, distanceCoord);
        DC.Pop();
      }
    }

    /// <summary>
    /// Returns the measured width of the longest template name, chosen by character count. The
    /// label is drawn rotated, so its width is its vertical extent. The result is zero when the
    /// setting is off or no names exist.
    /// </summary>
    private float HeightOfSubcomponentLabelLines
    {
      get
      {
        float subcomponentLabelWidth = 0f;
        string longestSubcomponentLabel = string.Empty;

        if (Settings.ShowSubcomponentLabels)
        {
          foreach (IJunction sComponent in Wall.Entities.Filter(false, typeof(IJunction)))
          {
            string shapeLabel = (sComponent.Properties.Template != null) ? sComponent.Properties.Template.Name : string.Empty;
            if (shapeLabel.Length > longestSubcomponentLabel.Length)
            {
              longestSubcomponentLabel = shapeLabel;
            }
          }
        }

        if (longestSubcomponentLabel.Length > 0)
        {
          FormattedText title = new FormattedText(longestSubcomponentLabel, CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, Font, FontSizeComponentLabels, DrawColor);
          subcomponentLabelWidth = (float)title.Width;
        }
        return subcomponentLabelWidth;
      }
    }

    /// <summary>
    /// A label on one wall, or near an end within the other wall's thickness, goes beyond the
    /// nearer wall end and widens the sheathing extents. An interior butting label takes its X from
    /// the defining point mapped into elevation space. Its Y comes from the first recorded butting
    /// polygon that spans that X: above wallTopY if the polygon stays at or below it, otherwise at
    /// the lower of the wall bottom and the polygon bottom.
    /// </summary>
    private void DrawJunctionLabel(IJunctionLabel junctionLabel, float wallBottomY, float wallMidY, float wallTopY, float wallLeftX, float WallRightX, ref float junctionLeftX, ref float junctionRightX)
    {
      string shapeLabel = ((ILabelProperties)((IEntityLabel)junctionLabel).Label).Text;

      if (shapeLabel.Length > 0)
      {
        FormattedText title = new FormattedText(shapeLabel, CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, Font, FontSizeComponentLabels, DrawColor);
        title.TextAlignment = System.Windows.TextAlignment.Center;

        float wallThickness = ConvertUtils.ConvertDistanceToReportInternal(units, (Wall as ICommonWallStructural).WallThickness);
        LineEq centerline = (Wall as CommonWall).CenterLine;

        float junctionXPos;
        double junctionYpos = wallMidY + (title.Height / 2);

        // In elevation order, the start is the wall's end point when the wall starts at the right
        // end, so "start" always means the left side of the drawing.
        LineEq startPerp = Wall.StartsAtRightEnd ?
          centerline.Perpendicular(Wall.CenterSegment.EndPoint) : centerline.Perpendicular(Wall.CenterSegment.StartPoint);
        LineEq endPerp = Wall.StartsAtRightEnd ?
          centerline.Perpendicular(Wall.CenterSegment.StartPoint) : centerline.Perpendicular(Wall.CenterSegment.EndPoint);

        // Distances from the label's defining point to lines square to the wall at its left and
        // right elevation ends, converted to report space.
        float distToStartPerp = ConvertUtils.ConvertDistanceToReportInternal(units, startPerp.Distance(junctionLabel.DefiningPoint));
        float distToEndPerp = ConvertUtils.ConvertDistanceToReportInternal(units, endPerp.Distance(junctionLabel.DefiningPoint));

        if (junctionLabel.Walls.Count == 1)
        {
          if (distToStartPerp < distToEndPerp)
          {
            junctionXPos = wallLeftX - JunctionExtensionSpace;
            title.TextAlignment = System.Windows.TextAlignment.Right;
            junctionLeftX = (float)Math.Min((junctionXPos - title.Width), junctionLeftX);
          }
          else
          {
            junctionXPos = WallRightX + JunctionExtensionSpace;
            title.TextAlignment = System.Windows.TextAlignment.Left;
            junctionRightX = (float)Math.Max((junctionXPos + title.Width), junctionRightX);
          }
        }
        else
        {
          // Only the first two walls are checked, and the one that isn't this wall is taken as the
          // other wall.
          CommonWall otherWall = (junctionLabel.Walls[1] == Wall ? junctionLabel.Walls[0] : junctionLabel.Walls[1]) as CommonWall;
          float otherWallThickness = ConvertUtils.ConvertDistanceToReportInternal(units, otherWall.WallThickness);
          // For example, with distances 3 and 40 and an other-wall thickness of 5.5, the label
          // counts as at an end and goes left of the wall.
          if (distToStartPerp.IsLessThanOrEqual(otherWallThickness, Units.ToleranceDistance) || distToEndPerp.IsLessThanOrEqual(otherWallThickness, Units.ToleranceDistance))
          {
            if (distToStartPerp < distToEndPerp)
            {
              junctionXPos = wallLeftX - JunctionExtensionSpace;
              title.TextAlignment = System.Windows.TextAlignment.Right;
              junctionLeftX = (float)Math.Min((junctionXPos - title.Width), junctionLeftX);
            }
            else
            {
              junctionXPos = WallRightX + JunctionExtensionSpace;
              title.TextAlignment = System.Windows.TextAlignment.Left;
              junctionRightX = (float)Math.Max((junctionXPos + title.Width), junctionRightX);
            }
          }
          else
          {
            Point[] match = null;

            var realWorldPoint = Wall.PlanViewTransformer.Reverse(junctionLabel.DefiningPoint);
            var wallSideDefiningPoint = (FPoint)realWorldPoint;
            FPoint mirroredPoint = wallSideDefiningPoint;
            if (Wall.StartsAtRightEnd)
            {
              mirroredPoint = Wall.MirrorElevation(wallSideDefiningPoint);
            }

            junctionXPos = ConvertUtils.ConvertDistanceToReportInternal(units, mirroredPoint.X);

            foreach (Point[] bottomPolyPts in ButtingWallPolygons)
            {
              float smallestBtmPlateX = float.PositiveInfinity;
              float smallestBtmPlateY = float.PositiveInfinity;
              float greatestBtmPlateX = float.NegativeInfinity;
              float greatestBtmPlateY = float.NegativeInfinity;
              DetermineSmallestX(bottomPolyPts, ref smallestBtmPlateX);
              DetermineSmallestY(bottomPolyPts, ref smallestBtmPlateY);
              DetermineGreatestX(bottomPolyPts, ref greatestBtmPlateX);
              DetermineGreatestY(bottomPolyPts, ref greatestBtmPlateY);

              if (junctionXPos.IsGreaterThanOrEqual(smallestBtmPlateX, Units.ToleranceDistance) && junctionXPos.IsLessThanOrEqual(greatestBtmPlateX, Units.ToleranceDistance))
              {
                // Recorded polygon points are unshifted, so they are moved by wallBottomY to match
                // the space the labels are placed in.
                smallestBtmPlateY += wallBottomY;
                greatestBtmPlateY += wallBottomY;
                if (greatestBtmPlateY.IsLessThanOrEqual(wallTopY, Units.ToleranceDistance))
                {
                  junctionYpos = wallTopY + title.Height;
                }
                else
                {
                  junctionYpos = Math.Min(wallBottomY, smallestBtmPlateY);
                }
                match = bottomPolyPts;
                break;
              }

            }
            // Removes the matched polygon so later junctions at the same X use another one. When
            // nothing matched, match is null, nothing is removed, and Y stays at the mid-thickness
            // default.
            ButtingWallPolygons.Remove(match);
          }
        }

        Point junctionLabelCoords = new Point(junctionXPos, junctionYpos);
        junctionLabelCoords = DrawingHelper.FromCartesian(junctionLabelCoords);
        DC.DrawText(title, junctionLabelCoords);
      }
    }

    /// <summary>
    /// For each recorded butting polygon whose top is at or below the top of the wall's bottom
    /// plate view polygon, the top height becomes one label height. Any other polygon sets the
    /// bottom height instead. Each result is therefore either zero or exactly one line, however
    /// many polygons there are.
    /// </summary>
    private void GetHeightOfJunctionLabels(out float topJunctionHeight, out float bottomJunctionHeight)
    {
      topJunctionHeight = 0;
      bottomJunctionHeight = 0;
      if (Settings.ShowJunctionLabels)
      {
        PolygonN wallTopSoleplate = Wall.GetBottomPlateViewPoly(0);

        foreach (Point[] btmPlateMbr in ButtingWallPolygons)
        {
          float greatestBtmPlateY = float.NegativeInfinity;
          DetermineGreatestY(btmPlateMbr, ref greatestBtmPlateY);

          if (greatestBtmPlateY.IsLessThanOrEqual(ConvertUtils.ConvertDistanceToReportInternal(units, wallTopSoleplate.Top()), Units.ToleranceDistance))
          {
            topJunctionHeight = TextHeightOfJunctionLabels;
          }
          else
          {
            bottomJunctionHeight = TextHeightOfJunctionLabels;
          }
        }
      }
    }

    /// <summary>
    /// The width of a three-character sample, reserved on each side for end junction labels. It is
    /// a sample measurement, not the width of any actual label.
    /// </summary>
    private float TextWidthOfJunctionLabels
    {
      get
      {
        FormattedText title = new FormattedText("123", CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, Font, FontSizeComponentLabels, DrawColor);
        return (float)title.Width;
      }
    }

    /// <summary>
    /// The height of one line at the component label size, used for the junction label bands.
    /// </summary>
    private float TextHeightOfJunctionLabels
    {
      get
      {
        FormattedText title = new FormattedText("Temp", CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, Font, FontSizeComponentLabels, DrawColor);
        return (float)title.Height;
      }
    }

    /// <summary>
    /// Draws the left and right holdback text only when enabled and the wall has a sheet zone, each
    /// pushed outward by SheathingExtensionSpace from extents that junction labels may already have
    /// widened.
    /// </summary>
    private void DrawSheathingExtensions(float leftX, float rightX, float wallMidY)
    {
      if (Settings.ShowSheathingExtensions && Wall.Entities.Contains(typeof(ISheetZone), false))
      {
        DrawSheathingExtension(Wall.LeftSheathingHoldback, TextAlignment.Right, leftX - SheathingExtensionSpace, wallMidY);
        DrawSheathingExtension(Wall.RightSheathingHoldback, TextAlignment.Left, rightX + SheathingExtensionSpace, wallMidY);
      }
    }

    /// <summary>
    /// An extension greater than the tolerance gets the inside text, one less than the negative
    /// tolerance gets the outside text, and anything in between gets the flush text with no number.
    /// For example, half the tolerance reads as flush.
    /// </summary>
    private void DrawSheathingExtension(float extension, TextAlignment alignment, float xLoc, float yLoc)
    {
      string label;
      if (extension > Units.ToleranceDistance)
      {
        label = Strings.Text(Strings.ID.holdback_inside_label_text) + ConvertUtils.ConvertDistance(extension, reportUnits, units);
      }
      else if (extension < -Units.ToleranceDistance)
      {
        label = Strings.Text(Strings.ID.holdback_outside_label_text) + ConvertUtils.ConvertDistance(extension, reportUnits, units);
      }
      else
      {
        label = Strings.Text(Strings.ID.holdback_flush_label_text);
      }
      FormattedText title = new FormattedText(label, CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight,
                                              Font, FontSizeComponentLabels, DrawColor);
      title.TextAlignment = alignment;

      // Lifted by half a text height so the text sits centered on the mid-thickness line.
      Point titleLocation = new Point(xLoc, yLoc + (title.Height / 2));
      titleLocation = DrawingHelper.FromCartesian(titleLocation);
      DC.DrawText(title, titleLocation);
    }

    /// <summary>
    /// The width of a fixed sample string plus the spacing, reserved on both sides by the region
    /// pass. It is zero under the same conditions that suppress holdback drawing.
    /// </summary>
    private float WidthOfSheathingExtensionText
    {
      get
      {
        float sheatingExtensionTextWidth = 0f;
        if (Settings.ShowSheathingExtensions && Wall.Entities.Contains(typeof(ISheetZone), false))
        {
          FormattedText title = new FormattedText("Holdback: XXXXXX", CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight,
                                                  Font, FontSizeComponentLabels, DrawColor);

          sheatingExtensionTextWidth = (float)title.Width + SheathingExtensionSpace;
        }
        return sheatingExtensionTextWidth;
      }
    }

    /// <summary>
    /// Sheet zones use the midpoint of their elevation view polygon as it is. Other components use
    /// the midpoint of their local extents, mirrored when the wall starts at its right end. Both
    /// are then converted to report space.
    /// </summary>
    private float GetComponentLabelXLocation(IWoodWallComponent component)
    {
      float componentStartsX, componentEndsX, componentXpos;
      if (component is ISheetZone)
      {
        ISheetZone sheetz = component as ISheetZone;

        componentStartsX = sheetz.ElevationViewPolygon.Left();
        componentEndsX = sheetz.ElevationViewPolygon.Right();
        componentXpos = (componentStartsX + componentEndsX) / 2;
      }
      else
      {
        component.Extents(out componentStartsX, out componentEndsX);
        componentXpos = (componentStartsX + componentEndsX) / 2;

        if (Wall.StartsAtRightEnd)
        {
          componentXpos = Wall.MirrorElevation(componentXpos);
        }
      }
      componentXpos = ConvertUtils.ConvertDistanceToReportInternal(units, componentXpos);

      return componentXpos;
    }

    /// <summary>
    /// The taller of the opening label band and the bracing label band. The region pass and
    /// DrawBottomPlateView both read it, so the wall is placed below a band of the same size in
    /// both passes.
    /// </summary>
    private float TotalTopComponentLabelsHeight
    {
      get
      {
        return Math.Max(HeightOfOpeningLabelLines, HeightOfBracingLabelLines);
      }
    }
  }
}
