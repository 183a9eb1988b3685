/*
 * Builds one drawn diagram of a frame for a given selection, then lays it out, scales it and
 * renders it as a truss plot, a joint or plate blowup, or a stack chord blowup. The constructor
 * stores the selection, builds the options, creates empty collections, resolves which joint,
 * plate, part and plan layer to focus on, reads style and dimension data from the frame, and ends
 * by building every dimension list. Drawing then goes through the focus switches:
 * CalculateDiagramLayoutAndScale and Render share one zoom rectangle, while DrawBlowup, DrawStack
 * and DrawTrussPlot do both steps in one call. DrawTrussPlot can change options, clear the
 * dimension lists and rebuild them when the scale search fails. The contact model is built on
 * first use from the shape's members and the bearings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using F = LormeNix.Reporting.FrameImageHelper.Enumerations;

namespace LormeNix.Reporting.FrameImageRenderer
{
  /// <summary>
  /// An LormeNix drawn diagram
  /// </summary>
  internal partial class Diagram : ILoggable
  {
    private const double _clipMargin = 10d;
    private const double _nearZeroScaleTolerance = 0.001;
    private const int _maximumScaleIterations = 100;
    private const int _bottomPanelPriorityBoost = 1000000;
    private const int _atticAccidentPartId = 100;

    /// <summary>
    /// Names used as keys when asking the options for a style override, as CreateDimensions does
    /// with the user dimension name.
    /// </summary>
    internal const string AnalogStyleOverrideName = "Analog";
    internal const string BearingsStyleOverrideName = "Bearings";
    internal const string BracesStyleOverrideName = "Braces";
    internal const string JigPuckBottomLeftRevolutionsOverrideName = "Jig puck bottom left revolutions";
    internal const string JigPuckBottomRightRevolutionsOverrideName = "Jig puck bottom right revolutions";
    internal const string JigPuckRevolutionsEjectorsOverrideName = "Jig puck revolutions - ejectors";
    internal const string JigPuckRevolutionsRailsOverrideName = "Jig puck revolutions - rails";
    internal const string JigPuckTopLeftRevolutionsOverrideName = "Jig puck top left revolutions";
    internal const string JigPuckTopRightRevolutionsOverrideName = "Jig puck top right revolutions";
    internal const string JigReferenceMarkerOverrideName = "Jig reference marker";
    internal const string MemberLabelsStyleOverrideName = "Member Label";
    internal const string MembersStyleOverrideName = "Members";
    internal const string TurboWebStyleOverrideName = "Turb-O-Web Overlay";
    internal const string PlateDirectionsStyleOverrideName = "Plate directions";
    internal const string PlateLocatorsStyleOverrideName = "Plate locators";
    internal const string PlateOffsetsStyleOverrideName = "Plate offsets";
    internal const string PlatesStyleOverrideName = "Plates";
    internal const string ScaleTextStyleOverrideName = "Scale Text";
    internal const string DrawingNotesStyleOverrideName = "Drawing notes";
    internal const string DimUserStyleOverrideName = "Dim user";

    private DiagramSelection _outputSelection;
    private DiagramOptions _options;
    private List<UnusedDimension> _unusedDimensions;
    private List<PolygonContainer> _members;
    private List<PolygonContainer> _dimensioningMembers;
    private List<PolygonContainer> _posiMembers;
    private List<Plate> _plates;
    private List<PanelOpening> _panelOpenings;
    private DimensionCollection _internalDimensions;
    private DimensionCollection _topHorizontalDimensions;
    private DimensionCollection _bottomHorizontalDimensions;
    private DimensionCollection _leftVerticalDimensions;
    private DimensionCollection _rightVerticalDimensions;
    private DimensionCollection _topRakedDimensions;
    private DimensionCollection _bottomRakedDimensions;
    private DimensionCollection _userInternalDimensions;
    private DimensionCollection _offsetDimensions;
    private DimensionCollection _topTruncatedAreaDimensions;
    private List<Dimension> _preloadedInternalDimensions;
    private List<Dimension> _preloadedTopHorizontalDimensions;
    private List<Dimension> _preloadedBottomHorizontalDimensions;
    private List<Dimension> _preloadedLeftVerticalDimensions;
    private List<Dimension> _preloadedRightVerticalDimensions;
    private List<Dimension> _preloadedTopRakedDimensions;
    private List<Dimension> _preloadedBottomRakedDimensions;
    private List<Dimension> _preloadedUserInternalDimensions;
    private List<Dimension> _preloadedOffsetDimensions;
    private List<Dimension> _preloadedTopTruncatedAreaDimensions;
    private List<RakedLine> _rakedLines;
    private List<RakedLine> _bottomRakedLines;
    private List<UserDimension> _userDimensions;
    private List<UserDimension> _offsetUserDimensions;
    private List<Bearing> _bearings;
    private List<Bearing> _innerBearings;
    private List<Annotation> _annotations;
    private List<Annotation> _userAnnotations;
    private List<Plywood> _plywoodSheets;
    private List<Bracing> _bracings;
    private List<Jig> _jigPoints;
    private List<Label> _interiorLabels;
    private HashSet<string> _outputPlywoodLabels;
    private List<CadLine> _cadLines;
    private List<CadRectangle> _cadRectangles;
    private List<CadCircle> _cadCircles;
    private List<CadAnnotation> _cadAnnotations;
    private Dimension _titleDimension;
    private Dimension _topAnnotationDimension;
    private Dimension _bottomAnnotationDimension;
    private AtticRoomAnnotation _atticRoomAnnotation;
    private List<MemberCluster> _studClusters;
    private List<string> _autoNotes;
    private Shape _mainShape;
    private ContactModel _contactModel;
    private Deflection _deflection;
    private Moments _moments;
    private Analog _analog;
    private HangerData _hangerData;
    private ScaleData _scaleData;
    private bool _isChanged;
    private bool _useSavedWidthAndHeight;
    private bool _isScabJointDiagram;
    private int _scabJointId;
    private string _diagramTypeName;
    private Vector2 _apex;
    private Vector2 _lowerApex;
    private bool _isSymmetric;
    private TrussApplicationType _trussApplication;
    private string _trussType;
    private double _scaleWorldUnitsToLogicalUnits;
    private double _setScaleInWorldUnits;
    private Rectangle _rectangle;
    private double _widthInWorldUnits;
    private double _heightInWorldUnits;
    private double _scaledWidthInLogicalUnits;
    private double _scaledHeightInLogicalUnits;
    private Vector2 _origin;
    private double _zoomWidth;
    private double _zoomHeight;
    private Vector2 _zoomOrigin;
    private double _externalZoomWidth;
    private double _externalZoomHeight;
    private double _totalZoomWidth;
    private double _totalZoomHeight;
    private Vector2 _zoomPoint;
    private double _scaleToDisplay;
    private bool _showMemberText;
    private bool _showSymmetricZigZag;
    private bool _showAutoNotes;
    private bool _showRaked;
    private int _showPartId;
    private int _numberOfParts;
    private int _showPlanLayer;
    private List<List<string>> _planLayers;
    private LormeNix.Reporting.Utilities.GraphicsHelper.Colour _originMarkerColour;
    private double _markerSize;
    private bool _isLeftStubDefined;
    private bool _isRightStubDefined;
    private LineEquation2 _leftStubLine;
    private LineEquation2 _rightStubLine;
    private string _trussDetail;
    private bool _isRoomHeightDimensionAdded;
    private bool _isUltraspanTruss;
    private bool _isRotated;
    private TrussRotationStatus _rotationStatus;
    private double _rotationAngle;
    private F.RotationStyle _rotationStyle;
    private double _oldWidth;
    private double _oldHeight;
    private HeelHeightInfo _leftHeelHeightInfo;
    private HeelHeightInfo _rightHeelHeightInfo;
    private bool _isVariant;
    private int _jointId;
    private int _plateId;
    private string _jobReference;
    private string _trussReference;
    private bool _hideDefaultRafterBracing;
    private List<PartDescriptor> _partNames;
    private List<DrawingItem> _horizontalViewDrawingItems;
    private List<DrawingItem> _verticalViewDrawingItems;
    private double _horizontalViewDimensionOffset;
    private ViewType _viewType;
    private string _wmfPath;
    private bool _isJigExtraDataSupported;
    private Vector2 _startLeftTruncatedArea;
    private Vector2 _startRightTruncatedArea;
    private bool _isTruncatedAreaAvailable;
    private JigTable _jigTable;

    /// <summary>
    /// Multiplier with X = 1 and Y = -1, used to negate the Y of user dimension points before they
    /// are placed on the diagram.
    /// </summary>
    private readonly Vector2 _reverseY = new Vector2(1d, -1d);

    public Shape MainShape { get { return _mainShape; } }

    /// <summary>
    /// Built only on the first get and then cached, so it reflects the members and bearings present
    /// at that moment; later changes to either are not picked up.
    /// </summary>
    public ContactModel Contacts
    {
      get
      {
        if (_contactModel == null)
        {
          _contactModel = BuildContactModel();
        }

        return _contactModel;
      }
    }

    public Analog Analog { get { return _analog; } }

    public IList<Bracing> Braces { get { return _bracings; } }

    public IList<Plate> Plates { get { return _plates; } }

    public IList<Bearing> Bearings { get { return _bearings; } }

    public IList<Bearing> InnerBearings { get { return _innerBearings; } }

    /// <summary>
    /// Read straight through the hanger data object created in Initialise.
    /// </summary>
    public IEnumerable<Hanger> Hangers { get { return _hangerData.Hangers; } }

    public IList<Annotation> Annotations { get { return _annotations; } }

    public IList<Annotation> UserAnnotations { get { return _userAnnotations; } }

    public AtticRoomAnnotation AtticRoom { get { return _atticRoomAnnotation; } }

    public IList<Plywood> Sheathing { get { return _plywoodSheets; } }

    public IList<Jig> JigPoints { get { return _jigPoints; } }

    public ScaleData ScalingParameters { get { return _scaleData; } }

    public IList<Dimension> InternalDimensions { get { return _internalDimensions; } }

    public IList<Dimension> TopTruncatedAreaDimensions { get { return _topTruncatedAreaDimensions; } }

    public IList<Dimension> TopHorizontalDimensions { get { return _topHorizontalDimensions; } }

    public IList<Dimension> BottomHorizontalDimensions { get { return _bottomHorizontalDimensions; } }

    public IList<Dimension> LeftVerticalDimensions { get { return _leftVerticalDimensions; } }

    public IList<Dimension> RightVerticalDimensions { get { return _rightVerticalDimensions; } }

    public IList<Dimension> TopRakedDimensions { get { return _topRakedDimensions; } }

    public IList<Dimension> BottomRakedDimensions { get { return _bottomRakedDimensions; } }

    public IList<Dimension> UserInternalDimensions { get { return _userInternalDimensions; } }

    public IList<Dimension> OffsetDimensions { get { return _offsetDimensions; } }

    public IList<CadLine> CadLines { get { return _cadLines; } }

    public IList<CadRectangle> CadRectangles { get { return _cadRectangles; } }

    public IList<CadCircle> CadCircles { get { return _cadCircles; } }

    public IList<CadAnnotation> CadAnnotations { get { return _cadAnnotations; } }

    /// <summary>
    /// True only when the selection's focus is the plan diagram.
    /// </summary>
    private bool IsPlanDiagram
    {
      get
      {
        return _outputSelection.Focus == DiagramFocus.PlanDiagram;
      }
    }

    /// <summary>
    /// Creates the diagram for the given selection
    /// </summary>
    /// <param name="selection">The selection</param>
    /// <param name="outputContext">The output context (frame and settings)</param>
    /// <param name="log">Debugging</param>
    /// <param name="styleId">The identifier of the style to be used for the diagram. If <see cref="Guid.Empty"/> then the style id is read from <paramref name="outputContext"/></param>
    public Diagram(DiagramSelection selection, FrameOutputContext outputContext, ILogStream log, Guid styleId)
    {
      // settings is taken before the try block so the catch handler can still build a diagnostic
      // log. If the image settings are not FrameSettings, the null is hit inside the try and the
      // exception is rethrown without a diagnostic log.
      var settings = outputContext.ImageSettings as FrameSettings;

      try
      {
        // Kept for later calls: DrawStack reads its end joint, and the layout and render switches
        // read its focus.
        _outputSelection = selection;

        // Decided by the runtime type of the frame, not by any setting.
        _isJigExtraDataSupported = selection.Frame is IJigExtraData;

        // Options must exist before Initialise runs, because Initialise passes them to the shape,
        // the analog data and the hanger data.
        _options = new DiagramOptions(selection, settings, styleId, outputContext);

        Initialise();

        // The unused dimension list is created only when diagnostic output and missing points are
        // both enabled; otherwise it stays null.
        if (settings.DiagnosticOutput.IsEnabled && settings.DiagnosticOutput.IncludeMissingPoints)
        {
          _unusedDimensions = new List<UnusedDimension>();
        }

        IFrameDimensionInfo frame = selection.Frame;

        // For plate QC blowups the frame is swapped for one transformed around the chosen joint
        // and plate; the later reads from frame use the transformed one, while selection.Frame is
        // still the original.
        if (selection.Focus == DiagramFocus.CvrBlowup && _options.ShowPlateQCData)
        {
          frame = FrameDimensionInfoHelper.TransformForJointBlowup(frame, selection.JointId, selection.PlateId);

          if (_options.ShowPlateQCLegend)
          {
            _mainShape.PlateLocationTolerance = frame.PlateLocationTolerance;
          }
        }

        _wmfPath = frame.PathWmfDirectory;

        InitialiseWithDefaultValues();

        bool isPlanDiagram = selection.Focus == DiagramFocus.PlanDiagram;

        DimensionPointOptions pointOptions;

        // Joint and plate blowups focus on the joint alone, so the plate id is set to -1.
        if (selection.Focus == DiagramFocus.Blowup || selection.Focus == DiagramFocus.ScabBlowup)
        {
          _jointId = selection.JointId;
          _plateId = -1;
        }
        else if (selection.Focus == DiagramFocus.CvrBlowup)
        {
          _jointId = selection.JointId; // joint won't move but we query the plate's center

          // A positive plate id is taken as given. Otherwise the given value is kept unless a
          // plate on the focused joint is found, in which case the first match wins. Example:
          // plate id 0, joint 7, plates on joints 3 and 7 give the second plate's PlateJoint.
          if (selection.PlateId > 0)
          {
            _plateId = selection.PlateId;
          }
          else
          {
            _plateId = selection.PlateId;
            if (selection.Frame.Plates != null)
            {
              foreach (IPlate plate in selection.Frame.Plates)
              {
                if (plate.JointId == _jointId)
                {
                  _plateId = plate.PlateJoint;
                  break;
                }
              }
            }
          }
        }
        else
        {
          // Every other focus uses -1 for both the joint and the plate.
          _jointId = -1;
          _plateId = -1;
        }

        _showPartId = selection.PartId;

        if (isPlanDiagram)
        {
          // When generating plan plates, make sure we generate just the layers of interest
          _showPlanLayer = selection.PlanLayer;
          // A plan layer of 0 skips the lookup. Otherwise it is clamped to the layers found for
          // the top or bottom side. Example: layer 5 with 3 layers becomes 3. A value below 1, no
          // layer list, or a failed lookup all give 0.
          if (_showPlanLayer != 0)
          {
            List<List<string>> topLayers;
            List<List<string>> bottomLayers;
            if (FramePlanHelper.TryGetPlanLayers(selection.Frame, out topLayers, out bottomLayers))
            {
              if (selection.PlanFocus == PlanFocus.Top)
              {
                _planLayers = topLayers;
              }
              else
              {
                _planLayers = bottomLayers;
              }

              if (_planLayers == null || _showPlanLayer < 1)
              {
                _showPlanLayer = 0;
              }
              else
              {
                // If we've specified a layer beyond the number that are actually available,
                // adjust to the actual last layer
                if (_showPlanLayer > _planLayers.Count)
                {
                  _showPlanLayer = _planLayers.Count;
                }
              }
            }
            else
            {
              // No layers available
              _showPlanLayer = 0;
            }
          }
        }

        // A scab blowup reuses the joint id picked above as its scab joint.
        _isScabJointDiagram = selection.Focus == DiagramFocus.ScabBlowup;
        _scabJointId = _jointId;

        _diagramTypeName = _options.StyleName;

        _rakedLines.Clear();
        _bottomRakedLines.Clear();

        _trussType = frame.TrussType;
        _trussApplication = frame.TrussApplication;

        _viewType = ViewType.Standard;

        ReadDiagramStyleSettings(frame);

        ReadDimInfo(frame);

        // Save pre-populated dimensions to avoid racing vs interactive modifications by other threads
        SavePreloadedDimensions();

        // do this last, since I preserve a lot of other options when generating them
        if (_options.ShowHorizontalView)
        {
          // The horizontal view is placed from the bottommost Y of the main shape, and the
          // vertical view from its leftmost X.
          double bottomY = _mainShape.FindExtremity(ExtremityType.Bottommost).Y;

          GenerateHorizontalView(bottomY);
        }

        if (_options.ShowVerticalView)
        {
          double leftX = _mainShape.FindExtremity(ExtremityType.Leftmost).X;

          GenerateVerticalView(leftX);
        }

        if (_options.ShowGableOutline)
        {
          bool isEnd = frame.TrussGabEnd;
          int setDown = frame.TrussGSetDown;

          // The outline is generated only for gable end frames; it is added to the annotation list
          // and takes the frame's set down value.
          if (_options.ShowGableOutline && isEnd)
          {
            _mainShape.GenerateOutline(_annotations, setDown);
          }
        }

        // Windows behavior - part of the guard on the ShowRafterBracing get override
        _isVariant = !string.IsNullOrWhiteSpace(frame.TrussMaster);

        // For a variant frame, the variant rafter, chevron and web bracing flags replace the
        // standard ones before dimensions are built.
        if (_isVariant)
        {
          _options.ShowRafterBracing = _options.ShowVariantRafterBracing;
          _options.ShowChevronBracing = _options.ShowVariantChevronBracing;
          _options.ShowWebBracing = _options.ShowVariantWebBracing;
        }

        // Whether raked items are shown comes from the result of the quick exterior calculation on
        // the main shape.
        _showRaked = _mainShape.CalculateQuickExterior();

        // The origin marker takes its colour and radius from the default point style.
        pointOptions = _options.PointStyleDefaults;
        _originMarkerColour = pointOptions.MarkerColour;
        _markerSize = pointOptions.MarkerRadius;

        // Builds every dimension list from the data read above, so it has to run after the frame
        // data and options are in place.
        CreateDimensions();
      }
      catch
      {
        // The output context log is null when LormeNixDrawDiagram->MapLog is not called (LormenixXML.LogServer is null)
        // MapLog is not called consistently e.g., in both MasterSeries and MasterSeries.Rendering
        // Always use output settings to determine if output logging should be enabled.
        if (settings != null)
        {
          // Logs whatever state the diagram reached before the failure. The bare throw then
          // rethrows the same exception with its stack trace kept.
          Log diagnosticLog = new Log(log, settings.DiagnosticOutput);
          diagnosticLog.LogState(this);
        }
        throw;
      }
    }

    /// <summary>
    /// Fills the dimension lists from the frame data and the user dimensions, then adds labels and
    /// fixed dimensions and sorts the raked lists. DrawTrussPlot can call it again after clearing
    /// the lists, so it resets its own flag first.
    /// </summary>
    private void CreateDimensions()
    {
      _isRoomHeightDimensionAdded = false;

      AddDimensions();

      DimensionStyleOverride newStyle;
      // The user dimension override is looked up once and applied to every user dimension, both
      // before and after its points or angle are set.
      bool hasStyleOverride = _options.TryGetStyleOverride(DimUserStyleOverrideName, out newStyle);

      foreach (UserDimension dimension in _userDimensions)
      {
        Dimension newDimension = CreateDimension(_options.DefaultDimension, dimension.Orientation);

        newDimension.IsOpaque = _options.UseOpaqueText;

        newDimension.TextDistance = 0d;
        newDimension.LineStyle = F.LineStyle.Dashed;
        newDimension.EndStyle = F.EndStyle.ArchitecturalTick;
        newDimension.UpdateDistanceStyle(F.DistanceStyle.FormattedValue);

        if (hasStyleOverride)
        {
          newDimension.ApplyStyleOverride(newStyle, _options.ColourParser);
        }

        // Stays at the origin for angle dimensions; only linear dimensions use it in the
        // orientation test below.
        Vector2 newPointPosition1 = Vector2.Origin;

        if (dimension.IsAngle)
        {
          // For an angle, Start holds the position and End.X holds the angle in radians. Degrees
          // above 90 and up to 180 lose 180, and degrees above 180 lose 360. Example: 135 becomes
          // -45 and 270 becomes -90; values up to 90 stay as they are.
          Vector2 newAnglePosition = dimension.Start * _reverseY;

          double radians = dimension.End.X;
          double degrees = Angle.RadiansToDegrees(radians);

          if (degrees > 90 && degrees <= 180)
          {
            degrees -= 180;
          }
          else if (degrees > 180)
          {
            degrees -= 360;
          }

          var dim = new AngleDim(_options.OutputContext, _options.DefaultDimension)
          {
            AnglePosition = newAnglePosition,
            OriginalAnglePosition = newAnglePosition,
            DimensionAngle = degrees,
          };

          newDimension.AddAngle(dim);
        }
        else
        {
          // The segment angle is folded for drawing. Below pi/2 it is negated (0.3 gives -0.3).
          // From pi/2 up to pi it becomes pi minus the angle (2.0 gives about 1.14). Above 3pi/2
          // it becomes 2pi minus the angle (5.0 gives about 1.28). Within 0.1 of pi, pi is
          // subtracted (3.2 gives about 0.06). Other angles are kept.
          double dimAngle = Legacy.GetLsegAngle2(dimension.Start, dimension.End, 0.5);

          if (dimAngle < Math.PI / 2)
          {
            dimAngle *= -1;
          }
          else if (dimAngle < Math.PI)
          {
            dimAngle -= Math.PI;
            dimAngle *= -1;
          }
          else if (dimAngle > 3 * Math.PI / 2)
          {
            dimAngle -= 2 * Math.PI;
            dimAngle *= -1;
          }
          else if (Tolerance.IsNearEqual(dimAngle, Math.PI, 0.1))
          {
            dimAngle -= Math.PI;
          }

          var userDimPoint = new DimPoint(_options.PointStyleDefaults);

          newDimension.DimensionLineAngle = dimAngle;

          // Tick lengths are set from the orientation the dimension has before it is changed to
          // Exterior further down.
          UpdateTickLengths(newDimension.Orientation, userDimPoint);

          userDimPoint.TickStyle = F.TickStyle.FullArchitecturalTick;
          userDimPoint.TextOrientation = F.TextOrientation.Parallel;

          userDimPoint.TextLocation = F.TextPosition.Hidden;
          userDimPoint.UpdateTextFontName(_options.StandardFont);
          userDimPoint.UpdateTextSize(-8);
          userDimPoint.UpdateTextWeight(_options.StandardFontWeight);
          userDimPoint.UpdateAngle(Angle.RadiansToDegrees(newDimension.DimensionLineAngle));
          userDimPoint.TextSpot = false;
          userDimPoint.ToggleMidText = 1;

          newPointPosition1 = dimension.Start * _reverseY;
          Vector2 newPointPosition2 = dimension.End * _reverseY;

          newDimension.Orientation = F.DimensionOrientation.Exterior;

          F.DistanceValue displayValue;

          // Points within 0.5 of each other in X show a height, points within 0.5 in Y show a
          // width, and all others show the true length.
          if (Tolerance.IsNearEqual(newPointPosition1.X, newPointPosition2.X, 0.5))
          {
            displayValue = F.DistanceValue.Height;
          }
          else if (Tolerance.IsNearEqual(newPointPosition1.Y, newPointPosition2.Y, 0.5))
          {
            displayValue = F.DistanceValue.Width;
          }
          else
          {
            displayValue = F.DistanceValue.Length;
          }

          userDimPoint.UpdateCoordinatePosition(newPointPosition1);
          userDimPoint.UpdateOriginalPosition(newPointPosition1, true);
          userDimPoint.DisplayValue = displayValue;

          // A clone is added because the same point object is then moved to the second position
          // and added as the second point.
          newDimension.AddPoint(userDimPoint.Clone() as DimPoint);

          userDimPoint.UpdateCoordinatePosition(newPointPosition2);
          userDimPoint.UpdateOriginalPosition(newPointPosition2, true);
          userDimPoint.DisplayValue = displayValue;

          newDimension.AddPoint(userDimPoint);
        }

        // Applied again now that the points or the angle are in place, as the last step before
        // Calculate.
        if (hasStyleOverride)
        {
          newDimension.ApplyStyleOverride(newStyle, _options.ColourParser);
        }

        newDimension.Calculate();

        // may change...
        bool userDimFixedOrientation = false;
        F.DimensionOrientation newOrientation = dimension.Orientation;

        // Only linear user dimensions are checked against the truss extremities; angle dimensions
        // keep their orientation and are never marked fixed.
        if (!dimension.IsAngle)
        {
          // if the orientation matches, leave it as-is
          // otherwise adjust for outside the trussplate

          double trussLeft = _mainShape.FindExtremity(ExtremityType.Leftmost).X;
          double trussRight = _mainShape.FindExtremity(ExtremityType.Rightmost).X;
          double trussBottom = _mainShape.FindExtremity(ExtremityType.Bottommost).Y;
          double trussTop = _mainShape.FindExtremity(ExtremityType.Topmost).Y;

          if (newOrientation == F.DimensionOrientation.Vertical)
          {
            // Points use reversed Y, so a larger Y than the bottom extremity lies below the truss.
            // A vertical dimension there becomes BottomVertical, and one above the top stays
            // Vertical; both are marked fixed.
            if (newPointPosition1.Y > trussBottom) // below truss bottom
            {
              newOrientation = F.DimensionOrientation.BottomVertical;
              userDimFixedOrientation = true;
            }
            else if (newPointPosition1.Y < trussTop) // above truss top
            {
              newOrientation = F.DimensionOrientation.Vertical;
              userDimFixedOrientation = true;
            }
          }

          if (newOrientation == F.DimensionOrientation.Horizontal)
          {
            // A horizontal dimension left of the truss stays Horizontal, and one right of it
            // becomes TopHorizontal; both are marked fixed. Dimensions that start inside the truss
            // extent are not marked fixed.
            if (newPointPosition1.X < trussLeft) // left of truss left
            {
              newOrientation = F.DimensionOrientation.Horizontal;
              userDimFixedOrientation = true;
            }
            else if (newPointPosition1.X > trussRight) // right of truss right
            {
              newOrientation = F.DimensionOrientation.TopHorizontal;
              userDimFixedOrientation = true;
            }
          }
        }

        // Outside dimensions join the ordinary dimension lists with priority 0, unless the options
        // treat user dimensions as fixed. Those, and all dimensions inside the truss extent, go to
        // the user internal list.
        if (userDimFixedOrientation && !_options.TreatUserDimAsFixed)
        {
          newDimension.Orientation = newOrientation;
          newDimension.Priority = 0;

          AddDimension(newDimension);
        }
        else
        {
          AddUserInternalDimension(newDimension);
        }
      }

      if (_options.ShowInteriorJointLabels)
      {
        CreateInteriorJointLabels();
      }

      // Fixed scab connection dimensions are added only for scab blowups.
      if (_isScabJointDiagram && _options.ShowScabConnectionFixedDims)
      {
        AddScabJointFixedDimensions();
      }

      if (_options.ShowMomentConnections && _options.ShowMomentConnectionFixedDims)
      {
        AddMomentRowDimensions();
        AddMomentColumnDimensions();
      }

      // sort for drawing; this will eliminate line crossings
      SpecialSort(_topRakedDimensions);
      SpecialSort(_bottomRakedDimensions);

      // must come AFTER SpecialSort since angles may be merged, and therefore removed
      SieveAngles(_topRakedDimensions);
    }

    /// <summary>
    /// An end joint of -1 means there is no chord row, so the joint is drawn as an ordinary blowup.
    /// Otherwise the stack chord layout can adjust the zoom rectangle, and the adjusted rectangle
    /// is used to render.
    /// </summary>
    public void DrawStack(ISimpleGraphicsContext deviceContext, Rectangle zoomRectangle)
    {
      int endJointId = _outputSelection.EndJointId;

      // since it's not a chord row... meh, blow up the joint
      if (endJointId == -1)
      {
        DrawBlowup(deviceContext, zoomRectangle);
        return;
      }

      CalculateStackChordBlowupLayoutAndScale(ref zoomRectangle);

      RenderStackChordBlowup(deviceContext, zoomRectangle);
    }

    /// <summary>
    /// Draws a joint or plate blowup
    /// </summary>
    /// <param name="deviceContext">Destination stream</param>
    /// <param name="zoomRectangle">Zoom rectangle/quarter view extent</param>
    public void DrawBlowup(ISimpleGraphicsContext deviceContext, Rectangle zoomRectangle)
    {
        // The layout step can change the zoom rectangle passed by reference, and rendering uses
        // the changed rectangle.
        CalculateJointBlowupLayoutAndScale(ref zoomRectangle);

        RenderJointBlowup(deviceContext, zoomRectangle);
    }

    /// <summary>
    /// Only the layout is computed here; Render draws it afterwards for the same focus. The truss
    /// plot ignores the zoom area, and any focus not listed, such as the plan diagram, leaves the
    /// layout untouched.
    /// </summary>
    public void CalculateDiagramLayoutAndScale(ref Rectangle zoomArea)
    {
      switch (_outputSelection.Focus)
      {
        case DiagramFocus.TrussPlot:
          LegacyCalculateTrussPlotLayoutAndScale();
          break;

        case DiagramFocus.Blowup:
        case DiagramFocus.ScabBlowup:
        case DiagramFocus.CvrBlowup:
          CalculateJointBlowupLayoutAndScale(ref zoomArea);
          break;

        case DiagramFocus.StackChord:
          CalculateStackChordBlowupLayoutAndScale(ref zoomArea);
          break;
      }
    }

    /// <summary>
    /// Computes no layout or scale itself, unlike DrawBlowup and DrawTrussPlot. Focuses not listed
    /// draw nothing.
    /// </summary>
    public void Render(ISimpleGraphicsContext deviceContext, Rectangle zoomArea)
    {
      switch (_outputSelection.Focus)
      {
        case DiagramFocus.TrussPlot:
          RenderTrussPlot(deviceContext);
          break;

        case DiagramFocus.Blowup:
        case DiagramFocus.ScabBlowup:
        case DiagramFocus.CvrBlowup:
          RenderJointBlowup(deviceContext, zoomArea);
          break;

        case DiagramFocus.StackChord:
          RenderStackChordBlowup(deviceContext, zoomArea);
          break;
      }
    }

    /// <summary>
    /// Calculates the truss plot layout and scale, then renders it. Every path ends with success
    /// set to true, so the plot is always rendered.
    /// </summary>
    public void DrawTrussPlot(ISimpleGraphicsContext deviceContext)
    {
      bool success;

      if (_options.UseLegacyScaleCalculation)
      {
        success = true;
        LegacyCalculateTrussPlotLayoutAndScale();
      }
      else
      {
        // If the new scale search fails, it retries first with single line labels and then with
        // offset plate labels. Each retry resets scaling, clears the dimension lists and rebuilds
        // them, since the option changes alter the dimensions. The last fallback is the legacy
        // calculation. Option changes stay on the options for the rest of this diagram's life.
        success = NewCalculateTrussPlotLayoutAndScale();
        if (!success)
        {
          // Found during help diagram validation.
          // These test frames where a small truss height would fail due to overlapping member dimensions
          // The last ditch effort is to revert back to the original outside-attached-model-algorithm behavior, e.g., not respecting targetScale constraints

          if (!_options.PreferSingleLineLabels)
          {
            _options.PreferSingleLineLabels = true;

            InitialiseScaling();
            ResetDimensionLists();

            CreateDimensions();
            success = NewCalculateTrussPlotLayoutAndScale();
          }

          // As above; these cases were not present in Windows code.
          if (!success && _options.PlateLabelLayoutMode != F.PlateLabelLayoutMode.OffsetPlateLabel)
          {
            _options.PlateLabelLayoutMode = F.PlateLabelLayoutMode.OffsetPlateLabel;

            InitialiseScaling();
            ResetDimensionLists();

            CreateDimensions();
            success = NewCalculateTrussPlotLayoutAndScale();
          }

          if (!success)
          {
            success = true;
            InitialiseScaling();
            ResetDimensionLists();

            CreateDimensions();
            LegacyCalculateTrussPlotLayoutAndScale();
          }
        }
      }

      if (success)
      {
        RenderTrussPlot(deviceContext);
      }
    }

    /// <summary>
    /// Gives every collection an empty instance, so later steps can add items without null checks.
    /// It needs the options to be set already, as the shape, analog and hanger data are built from
    /// them.
    /// </summary>
    private void Initialise()
    {
      _members = new List<PolygonContainer>();
      _dimensioningMembers = new List<PolygonContainer>();
      _posiMembers = new List<PolygonContainer>();

      _plates = new List<Plate>();
      _panelOpenings = new List<PanelOpening>();

      _internalDimensions = new DimensionCollection();
      _topTruncatedAreaDimensions = new DimensionCollection();
      _topHorizontalDimensions = new DimensionCollection();
      _bottomHorizontalDimensions = new DimensionCollection();
      _leftVerticalDimensions = new DimensionCollection();
      _rightVerticalDimensions = new DimensionCollection();
      _topRakedDimensions = new DimensionCollection();
      _bottomRakedDimensions = new DimensionCollection();
      _userInternalDimensions = new DimensionCollection();
      _offsetDimensions = new DimensionCollection();

      _rakedLines = new List<RakedLine>();
      _bottomRakedLines = new List<RakedLine>();
      _userDimensions = new List<UserDimension>();
      _offsetUserDimensions = new List<UserDimension>();
      _bearings = new List<Bearing>();
      _innerBearings = new List<Bearing>();
      _annotations = new List<Annotation>();
      _userAnnotations = new List<Annotation>();
      _plywoodSheets = new List<Plywood>();
      _bracings = new List<Bracing>();
      _jigPoints = new List<Jig>();
      _interiorLabels = new List<Label>();

      _atticRoomAnnotation = new AtticRoomAnnotation();
      _studClusters = new List<MemberCluster>();
      _autoNotes = new List<string>();

      _cadLines = new List<CadLine>();
      _cadRectangles = new List<CadRectangle>();
      _cadCircles = new List<CadCircle>();
      _cadAnnotations = new List<CadAnnotation>();

      _mainShape = new Shape(_options);

      _deflection = new Deflection();
      _moments = new Moments();
      _analog = new Analog(_options);
      _hangerData = new HangerData(_options.OutputContext);
      _partNames = new List<PartDescriptor>();
      _horizontalViewDrawingItems = new List<DrawingItem>();
      _verticalViewDrawingItems = new List<DrawingItem>();
      _horizontalViewDimensionOffset = 0;
    }

    /// <summary>
    /// Adds all of the main shape's members and then all outer bearings to the builder; inner
    /// bearings are not included.
    /// </summary>
    private ContactModel BuildContactModel()
    {
      ContactModelBuilder builder = new ContactModelBuilder();

      foreach (Member member in _mainShape.Members)
      {
        builder.AddMember(member);
      }

      foreach (Bearing bearing in _bearings)
      {
        builder.AddBearing(bearing);
      }

      return builder.Build();
    }
  }
}
