using System;
using System.Collections.Generic;
using System.Text;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;

namespace LormeNix.Reporting.FrameImageRenderer
{
  internal class Dimension : Editable, ICloneable, ILoggable
  {
    private DimensionOptions _dimensionOptions;
    private DiagramOptions _diagramOptions;

    private DimensionPointOptions _lastPoint;

    private List<UnusedDimensionPoint> _unusedPoints;
    private int _pointIdSeed;

    private List<DimPoint> _points;
    private List<DimPoint> _alternativeLinePoints;
    private List<Label> _labels;
    private List<AngleDim> _angleDimensions;
    private List<Annotation> _annotations;

    private Vector2Collection _shapeLimits;
    private LineEquation2 _line;
    private bool _isDistanceStyleOverruled;
    private bool _isNonZero;
    private int _plateId;
    private bool _suppressOffsetIncrement;
    private double _textDistance;
    private DimensionOrientation _orientation;
    private int _priority;
    private double _nearPoint;
    private double _dimensionLineAngle;
    private LineStyle _lineStyle;
    private EndStyle _endStyle;
    private Colour _lineColour;
    private Colour _endColour;
    private DistanceStyle _distanceStyle;
    private RakedPosition _rakedOrientation;
    private double _tickHeight;
    private Vector2 _apex;
    private Vector2 _lowerApex;
    private Vector2 _jigRef;
    private string _format;
    private string _definition;
    private double _arrowWidth;
    private double _arrowLength;
    private int _numberOfSides;
    private bool _isOpaque;
    private bool _isSpecialBottomPanel;
    private bool _displayOnlyHorizontalDimension;
    private bool _displyOnlyBCHorizontalDimension;
    private bool _leaderLinesDrawn;

    /// <summary>
    /// When TRUE, adjacent collision points will attempt to stack, rather than alternating side
    /// </summary>
    private bool _useStackedCollisionAvoidance;

    private DistanceValue _internalDistanceOrientation;
    private static int _nextDimPointGroupId = 1;

    private double? _lineThicknessOverride;
    private bool _isTextDistanceOverridden;
    private bool _isOpaqueOverridden;

    /// <summary>
    /// The global identifier of the Xrefernce Dimension Options creating this instance.
    /// </summary>
    public Guid DefinitionId
    {
      get
      {
        return _dimensionOptions.Id;
      }
    }

    /// <summary>
    /// The name from the Diagram options that this diemsnoim is based upon
    /// </summary>
    public string DefinitionName
    {
      get
      {
        return _dimensionOptions.Name;
      }
    }

    /// <summary>
    /// The optional label from the diagram options
    /// </summary>
    public string OptionalLabel
    {
      get
      {
        return _dimensionOptions.Label;
      }
    }

    /// <summary>
    /// The metric unit hint from Diagram Options, or empty if not defined
    /// </summary>
    public string MetricUnitsHint
    {
      get
      {
        return _dimensionOptions.MetricUnitsHint;
      }
    }

    /// <summary>
    /// The imperial unit hint from Diagram Options, or empty if not defined
    /// </summary>
    public string ImperialUnitsHint
    {
      get
      {
        return _dimensionOptions.ImperialUnitsHint;
      }
    }

    /// <summary>
    /// Gets /sets The points we have to draw the dimension.
    /// </summary>
    public List<DimPoint> Points
    {
      get
      {
        return _points;
      }
    }

    /// <summary>
    /// Gets the alternative line points. 
    /// </summary>
    public List<DimPoint> AlternativeLinePoints
    {
      get
      {
        return _alternativeLinePoints;
      }
    }

    /// <summary>
    /// Gets /sets the labels we have.
    /// </summary>
    public List<Label> Labels
    {
      get
      {
        return _labels;
      }
    }

    /// <summary>
    /// Gets /sets the angles we have.
    /// </summary>
    public List<AngleDim> AngleDimensions
    {
      get
      {
        return _angleDimensions;
      }
    }

    /// <summary>
    /// Gets /sets the annotations we have.
    /// </summary>
    public List<Annotation> Annotations
    {
      get
      {
        return _annotations;
      }
    }

    /// <summary>
    /// Gets a value indicating whether is non zero.
    /// </summary>
    public bool IsNonZero
    {
      get
      {
        return _isNonZero;
      }
    }

    /// <summary>
    /// Gets /sets the plate id.
    /// </summary>
    public int PlateId
    {
      get
      {
        return _plateId;
      }

      set
      {
        _plateId = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the dimension is opaque, clearing an area around it.
    /// </summary>
    public bool IsOpaque
    {
      get
      {
        return _isOpaque;
      }

      set
      {
        _isOpaque = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the dimension is a special bottom panel.
    /// </summary>
    public bool IsSpecialBottomPanel
    {
      get
      {
        return _isSpecialBottomPanel;
      }

      set
      {
        _isSpecialBottomPanel = value;
      }
    }

    /// <summary>
    /// Gets or sets the distance from tick to text.
    /// </summary>
    public double TextDistance
    {
      get
      {
        return _textDistance;
      }

      set
      {
        // The value is ignored once a style or the options override it, so an override survives
        // layout passes.
        if (!_isTextDistanceOverridden && !_dimensionOptions.IsTextDistanceOverridden)
        {
          _textDistance = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets the height of the Tick in points
    /// </summary>
    public double TickHeight
    {
      get
      {
        return _tickHeight;
      }

      set
      {
        _tickHeight = value;
      }
    }

    /// <summary>
    /// Gets or sets the priority of the dimension. 
    /// </summary>
    public int Priority
    {
      get
      {
        return _priority;
      }

      set
      {
        _priority = value;
      }
    }

    /// <summary>
    /// Gets or sets the dimension line angle.
    /// </summary>
    public double DimensionLineAngle
    {
      get
      {
        return _dimensionLineAngle;
      }

      set
      {
        _dimensionLineAngle = value;
      }
    }

    /// <summary>
    /// Gets or sets the apex position.
    /// </summary>
    public Vector2 Apex
    {
      get
      {
        return _apex;
      }

      set
      {
        _apex = value;
      }
    }

    /// <summary>
    /// Gets or sets the position of the apex for the lower chord
    /// </summary>
    public Vector2 LowerApex
    {
      get
      {
        return _lowerApex;
      }

      set
      {
        _lowerApex = value;
      }
    }

    /// <summary>
    /// Gets or sets the position of the jig reference if any
    /// </summary>
    public Vector2 JigRef
    {
      get
      {
        return _jigRef;
      }

      set
      {
        _jigRef = value;
      }
    }

    /// <summary>
    /// Gets or sets the orientation of the dimension.
    /// </summary>
    public DimensionOrientation Orientation
    {
      get
      {
        return _orientation;
      }

      set
      {
        _orientation = value;
        // Setting the orientation also resets the line angle: 90 degrees for side dimensions, and
        // 0 otherwise.
        switch (_orientation)
        {
          case DimensionOrientation.LeftToRight:
          case DimensionOrientation.RightToLeft:
            _dimensionLineAngle = Angle.DegreesToRadians(90);
            break;
          case DimensionOrientation.Below:
          case DimensionOrientation.Above:
          case DimensionOrientation.BelowWithArrow:
            _dimensionLineAngle = 0;
            break;
          default:
            _dimensionLineAngle = 0;
            break;
        }
      }
    }

    /// <summary>
    /// Gets or sets the line style.
    /// </summary>
    public LineStyle LineStyle
    {
      get
      {
        return _lineStyle;
      }

      set
      {
        _lineStyle = value;
      }
    }

    /// <summary>
    /// Gets or sets the end style.
    /// </summary>
    public EndStyle EndStyle
    {
      get
      {
        return _endStyle;
      }

      set
      {
        _endStyle = value;
      }
    }

    /// <summary>
    /// Gets or sets the line colour.
    /// </summary>
    public Colour LineColour
    {
      get
      {
        return _lineColour;
      }

      set
      {
        _lineColour = value;
      }
    }

    /// <summary>
    /// Gets or sets the end colour.
    /// </summary>
    public Colour EndColour
    {
      get
      {
        return _endColour;
      }

      set
      {
        _endColour = value;
      }
    }

    /// <summary>
    /// Gets or sets the raked orientation.
    /// </summary>
    public RakedPosition RakedOrientation
    {
      get
      {
        return _rakedOrientation;
      }

      set
      {
        _rakedOrientation = value;
      }
    }

    /// <summary>
    /// Gets or sets the format text.
    /// </summary>
    public string FormatText
    {
      get
      {
        return _format;
      }

      set
      {
        // Null or empty values are ignored, so the format is never cleared.
        if (!string.IsNullOrEmpty(value))
        {
          _format = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets the definition.
    /// </summary>
    public string Definition
    {
      get
      {
        return _definition;
      }

      set
      {
        _definition = value;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the offset should not be increased when dimensions overlap.
    /// </summary>
    public bool SuppressOffset
    {
      get
      {
        return _suppressOffsetIncrement;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to display only horizontal dimension or not.
    /// </summary>
    public bool DisplayOnlyHorizontalDimension
    {
      get
      {
        return _displayOnlyHorizontalDimension;
      }

      set
      {
        _displayOnlyHorizontalDimension = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to display only BC horizontal dimension or not
    /// </summary>
    public bool DisplayOnlyBCHorizontalDimension
    {
      get
      {
        return _displyOnlyBCHorizontalDimension;
      }

      set
      {
        _displyOnlyBCHorizontalDimension = value;
      }
    }

    /// <summary>
    /// Set the internal dimension orientation
    /// </summary>
    public DistanceValue InternalDistanceOrientation
    {
      get
      {
        return _internalDistanceOrientation;
      }
      set
      {
        _internalDistanceOrientation = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the dimension uses stacked collision avoidance
    /// </summary>
    public bool UseStackedCollisionAvoidance
    {
      get
      {
        return _useStackedCollisionAvoidance;
      }
      set
      {
        _useStackedCollisionAvoidance = value;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the dimensions opaque value was overriden by the  style
    /// </summary>
    public bool IsOpaqueOverridden
    {
      get
      {
        return _isOpaqueOverridden;
      }
    }

    /// <summary>
    /// Gets a value indicating TextDistance been overriden by the style
    /// </summary>
    /// <returns>true if overriden</returns>
    public bool HasOwnTextDistance
    {
      get
      {
        return _dimensionOptions.HasOwnTextDistance;
      }
    }

    /// <summary>
    /// Gets a value indicating whether or not the dimension should be internally shifted
    /// </summary>
    public bool HasInternalShift
    {
      get
      {
        return Orientation == DimensionOrientation.Internal &&
          InternalDimensionShiftY != 0;
      }
    }

    /// <summary>
    /// Returns the Y Axis Shift in Points
    /// </summary>
    public double InternalDimensionShiftY
    {
      get
      {
        return _dimensionOptions.InternalShiftY;
      }
    }

    public Dimension(DimensionOptions dimensionSettings, DiagramOptions outputOptions)
      : base(ArtefactType.Dimension, Editable.MovementConstraint.Offsetable, true, false)
    {
      _dimensionOptions = dimensionSettings;
      _diagramOptions = outputOptions;
      _unusedPoints = new List<UnusedDimensionPoint>();

      InteractiveId = _dimensionOptions.Id.ToString();

      _points = new List<DimPoint>();
      _alternativeLinePoints = new List<DimPoint>();
      _labels = new List<Label>();
      _angleDimensions = new List<AngleDim>();
      _annotations = new List<Annotation>();
      _shapeLimits = new Vector2Collection();
      _tickHeight = 4;
      _textDistance = _dimensionOptions.TextDistance;
      _arrowWidth = 15;
      _arrowLength = 5;
      _orientation = _dimensionOptions.Orientation;
      _nearPoint = 0;
      _dimensionLineAngle = 0;
      _lineStyle = _dimensionOptions.LineStyle;
      _endStyle = _dimensionOptions.EndStyle;
      _lineColour = _dimensionOptions.LineColour;
      _endColour = _dimensionOptions.EndSymbolColour;
      _rakedOrientation = RakedPosition.Inside;
      _distanceStyle = dimensionSettings.DistanceStyle;
      // Any defined style on the options overrides the style of each point.
      _isDistanceStyleOverruled = dimensionSettings.DistanceStyle != DistanceStyle.Undefined;
      _format = string.Empty;
      _priority = 0;
      _apex = Vector2.Origin;
      _lowerApex = Vector2.Origin;
      _jigRef = Vector2.Origin;
      _line = new LineEquation2();
      _suppressOffsetIncrement = dimensionSettings.SurpressOffset;
      _isNonZero = false;
      _numberOfSides = 1;
      _isOpaque = dimensionSettings.IsOpaque;
      _isOpaqueOverridden = dimensionSettings.IsOpaqueOverridden;
      _plateId = -1;
      _isSpecialBottomPanel = false;
      _displayOnlyHorizontalDimension = false;
      _displyOnlyBCHorizontalDimension = false;
      _leaderLinesDrawn = false;
    }

    private Dimension(Dimension dimension)
      : base(dimension)
    {
      // The lists are new, but they hold the same point, label, angle and annotation objects.
      // Layout changes to those objects therefore affect both dimensions.
      _dimensionOptions = dimension._dimensionOptions;
      _diagramOptions = dimension._diagramOptions;
      _unusedPoints = new System.Collections.Generic.List<UnusedDimensionPoint>(dimension._unusedPoints);

      _points = new System.Collections.Generic.List<DimPoint>(dimension._points);
      _alternativeLinePoints = new System.Collections.Generic.List<DimPoint>(dimension._alternativeLinePoints);
      _labels = new System.Collections.Generic.List<Label>(dimension._labels);
      _angleDimensions = new System.Collections.Generic.List<AngleDim>(dimension._angleDimensions);
      _annotations = new System.Collections.Generic.List<Annotation>(dimension._annotations);
      _shapeLimits = new Vector2Collection(dimension._shapeLimits);

      _textDistance = dimension.TextDistance;
      _tickHeight = dimension.TickHeight;
      _arrowLength = dimension._arrowLength;
      _arrowWidth = dimension._arrowWidth;
      _orientation = dimension.Orientation;
      _nearPoint = dimension._nearPoint;
      _dimensionLineAngle = dimension._dimensionLineAngle;
      _lineStyle = dimension.LineStyle;
      _endStyle = dimension.EndStyle;
      _lineColour = dimension.LineColour;
      _endColour = dimension.EndColour;
      _rakedOrientation = dimension.RakedOrientation;
      _distanceStyle = dimension._distanceStyle;
      _format = dimension.FormatText;
      _priority = dimension.Priority;
      _apex = dimension._apex;
      _lowerApex = dimension.LowerApex;
      _jigRef = dimension._jigRef;
      _line = dimension._line;
      _definition = dimension._definition;
      _isDistanceStyleOverruled = dimension._isDistanceStyleOverruled;
      _suppressOffsetIncrement = dimension._suppressOffsetIncrement;
      _isNonZero = dimension._isNonZero;
      _numberOfSides = dimension._numberOfSides;
      _isOpaque = dimension.IsOpaque;
      _isOpaqueOverridden = dimension.IsOpaqueOverridden;
      _plateId = dimension._plateId;
      _isSpecialBottomPanel = dimension._isSpecialBottomPanel;
      _displayOnlyHorizontalDimension = dimension._displayOnlyHorizontalDimension;
      _displyOnlyBCHorizontalDimension = dimension._displyOnlyBCHorizontalDimension;
      _internalDistanceOrientation = dimension._internalDistanceOrientation;
      _leaderLinesDrawn = dimension._leaderLinesDrawn;
    }

    public void AddUnusedDimensionPoint(DimensionPointOptions point)
    {
      _unusedPoints.Add(new UnusedDimensionPoint(point));
    }

    /// <summary>
    /// Add the provided DimPoint to the correct collection.#
    /// Logic indicates that if a DimPoint is added and is similar to the
    /// DimPoint last added, it is assumed both have the same end coordinates.
    /// This also applies to drawing 2 dimlines in the same direction parallel
    /// to each other, ie drawing dimlines above and below the framing member.
    /// </summary>
    /// <param name="dimPoint">the point to add</param>
    /// <returns>returns true if successful, false if not</returns>
    public bool AddPoint(DimPoint dimPoint)
    {
      // Points sharing the last style get consecutive ref ids, starting at 1. A new style restarts
      // the count, so ids are per style run and not per dimension.
      if (dimPoint.Style == _lastPoint)
      {
        dimPoint.RefId = _pointIdSeed++;
      }
      else
      {
        dimPoint.RefId = 1;
        _lastPoint = dimPoint.Style;
        _pointIdSeed = 2;
      }

      bool successful = false;
      dimPoint.TextOffset = _textDistance;

      var side = dimPoint.Side;

      // Increase the number of sides, we are only concerned anyway if there are 2 sides.
      if (side > _numberOfSides)
      {
        _numberOfSides = side;
      }

      if (side < 2)
      {
        successful = InsertIntoPointList(_points, dimPoint);
      }
      else
      {
        successful = InsertIntoPointList(_alternativeLinePoints, dimPoint);
      }

      return successful;
    }

    /// <summary>
    /// Indicates whether this dimension has the same points and labels as the provided dimension
    /// </summary>
    /// <param name="dimensionToCompare">The dimension to compare</param>
    /// <returns>True if the key parts of the dimension are the same</returns>
    public bool SameAs(Dimension dimensionToCompare)
    {
      // Dimensions match only when their points, labels (positions within 0.5 and output options),
      // the first angle of each, and distance style agree. Any annotation makes them different.
      bool dimensionsAreSame = false;

      if (AreSamePointCollections(_points, dimensionToCompare._points) && AreSamePointCollections(_alternativeLinePoints, dimensionToCompare._alternativeLinePoints))
        dimensionsAreSame = true;

      if (dimensionsAreSame)
      {
        if (dimensionToCompare._labels.Count == _labels.Count)
        {
          if (dimensionToCompare._labels.Count > 0 && _labels.Count > 0)
          {
            dimensionsAreSame = true;

            int thisLabelsIndex = 0;
            int otherLabelsIndex = 0;

            while (thisLabelsIndex < _labels.Count && dimensionsAreSame)
            {
              var pos = _labels[thisLabelsIndex].OrigLabelPosition;
              var otherPos = dimensionToCompare._labels[otherLabelsIndex].OrigLabelPosition;

              if (pos.IsNearEqual(otherPos, 0.5) && _labels[thisLabelsIndex].SameOutputOptionsAs(dimensionToCompare._labels[otherLabelsIndex]))
              {
                ++thisLabelsIndex;
                ++otherLabelsIndex;
              }
              else
              {
                dimensionsAreSame = false;
              }
            }
          }
        }
        else
        {
          dimensionsAreSame = false;
        }
      }

      if (dimensionsAreSame)
      {
        // Both dimensions have a single valid anlge, compare them for equality
        if (_angleDimensions.Count > 0 && dimensionToCompare._angleDimensions.Count > 0)
        {
          var thisAngleDim = _angleDimensions[0].Line;
          var otherAngleDim = dimensionToCompare._angleDimensions[0].Line;

          // we have to use tolerant comparison here as the computations for the
          // angle dimensions are calculated differently so they may be very slightly different
          // depending on the location of the dimension.
          dimensionsAreSame = Tolerance.IsNearEqual(otherAngleDim.Alpha, thisAngleDim.Alpha, 0.5)
            && Tolerance.IsNearEqual(otherAngleDim.Beta, thisAngleDim.Beta, 0.5)
            && Tolerance.IsNearEqual(otherAngleDim.Distance, thisAngleDim.Distance, 0.5);
        }
        else if (_angleDimensions.Count == dimensionToCompare._angleDimensions.Count)
        {
          // Never mind, both have no angle dimensions
          dimensionsAreSame = true;
        }
        else
        {
          // They differ in angle dimensions
          dimensionsAreSame = false;
        }
      }

      if (dimensionsAreSame)
      {
        if (_annotations.Count > 0 || dimensionToCompare._annotations.Count > 0)
        {
          dimensionsAreSame = false;
        }
      }

      // For dimension style, the distance style style of this definition overrides the provided one
      if (dimensionsAreSame)
      {
        if (dimensionToCompare._distanceStyle != _distanceStyle)
        {
          dimensionsAreSame = false;
        }
      }

      return dimensionsAreSame;
    }

    /// <summary>
    /// Keep only the points from members listed by name
    /// and remove all other points
    /// </summary>
    /// <param name="allowedMemberIds">The members to show</param>
    public void KeepOnly(List<string> allowedMemberIds)
    {
      // Member ids are matched case-insensitively, so every id is upper-cased before lookup.
      HashSet<string> visibleMemberIds = new HashSet<string>();

      // This sorts the caller's list in place as a side effect.
      allowedMemberIds.Sort();

      foreach (string allowedMemberId in allowedMemberIds)
      {
        visibleMemberIds.Add(allowedMemberId.ToUpperInvariant());
      }

      SortedSet<string> matchingMemberIds = new SortedSet<string>();

      {
        int pointNo = 0;

        while (pointNo < _points.Count)
        {
          string memberIdUpper = _points[pointNo].MemberId.ToUpperInvariant();

          if (visibleMemberIds.Contains(memberIdUpper))
          {
            ++pointNo;

            matchingMemberIds.Add(memberIdUpper);
          }
          else
          {
            // Remove this point from the dimension
            _points.RemoveAt(pointNo);
          }
        }
      }

      {
        int pointNo = 0;

        while (pointNo < _alternativeLinePoints.Count)
        {
          string memberIdUpper = _alternativeLinePoints[pointNo].MemberId.ToUpperInvariant();

          if (visibleMemberIds.Contains(memberIdUpper))
          {
            ++pointNo;

            matchingMemberIds.Add(memberIdUpper);
          }
          else
          {
            // Remove this point from the dimension
            _alternativeLinePoints.RemoveAt(pointNo);
          }
        }
      }

      {
        int labelNo = 0;

        while (labelNo < _labels.Count)
        {
          string memberIdUpper = _labels[labelNo].MemberId.ToUpperInvariant();

          if (visibleMemberIds.Contains(memberIdUpper))
          {
            ++labelNo;

            matchingMemberIds.Add(memberIdUpper);
          }
          else
          {
            // Remove this label from the dimension
            _labels.RemoveAt(labelNo);
          }
        }
      }

      {
        int angleNo = 0;

        while (angleNo < _angleDimensions.Count)
        {
          string memberIdUpper = _angleDimensions[angleNo].MemberId.ToUpperInvariant();

          if (visibleMemberIds.Contains(memberIdUpper))
          {
            ++angleNo;
            matchingMemberIds.Add(memberIdUpper);
          }
          else
          {
            // Remove this angle from the dimension
            _angleDimensions.RemoveAt(angleNo);
          }
        }
      }

      // The interactive id becomes the options id followed by each kept member in sorted upper
      // case, so it stays stable for the same member set. It is unchanged when nothing matched.
      if (matchingMemberIds.Count > 0)
      {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        sb.Append(_dimensionOptions.Id);

        foreach (string matchingId in matchingMemberIds)
        {
          sb.Append('-');
          sb.Append(matchingId.ToUpperInvariant());
        }

        InteractiveId = sb.ToString();
      }
    }

    /// <summary>
    /// Create a list of member identifiers referenced by this dimension.
    /// </summary>
    /// <returns>The member identifiers referenced</returns>
    public void CreateMemberList(out List<string> memberIds)
    {
      // The first spelling seen for each case-insensitive id is kept.
      Dictionary<string, string> memberIdByUpper = new Dictionary<string, string>();

      foreach (DimPoint dimensionPoint in _points)
      {
        string id = dimensionPoint.MemberId;
        string idUpper = id.ToUpperInvariant();

        if (!memberIdByUpper.ContainsKey(idUpper))
        {
          memberIdByUpper.Add(idUpper, id);
        }
      }

      foreach (DimPoint dimensionPoint in _alternativeLinePoints)
      {
        string id = dimensionPoint.MemberId;
        string idUpper = id.ToUpperInvariant();

        if (!memberIdByUpper.ContainsKey(idUpper))
        {
          memberIdByUpper.Add(idUpper, id);
        }
      }

      foreach (Label label in _labels)
      {
        string id = label.MemberId;
        string idUpper = id.ToUpperInvariant();

        if (!memberIdByUpper.ContainsKey(idUpper))
        {
          memberIdByUpper.Add(idUpper, id);
        }
      }

      foreach (AngleDim angleDimension in _angleDimensions)
      {
        string id = angleDimension.MemberId;
        string idUpper = id.ToUpperInvariant();

        if (!memberIdByUpper.ContainsKey(idUpper))
        {
          memberIdByUpper.Add(idUpper, id);
        }
      }

      memberIds = new List<string>(memberIdByUpper.Values);
    }

    /// <summary>
    /// Calculates the raked dimension info.
    /// </summary>
    /// <param name="mainShape">shape</param>
    public void RakedCalculate(Shape mainShape)
    {
      // This relies on the raked orientations being contiguous in the enum, from LeftRaked to
      // InternalRaked.
      if (Orientation >= DimensionOrientation.LeftRaked &&
          Orientation <= DimensionOrientation.InternalRaked)
      {
        _isNonZero = false;
        // First time we have encountered a member this dimension refers to where the joint outside should
        // have the text.
        bool firstLabel = true;

        int outsideLabelIndex = -1;

        // start with top side
        for (int i = 0; i < _points.Count;)
        {
          var dimPoint = _points[i];

          string nodeId = dimPoint.MemberId;

          var pos = dimPoint.Position;

          var line = new LineEquation2();

          // The angle below is the angle of inclination skewed by the dimension line angle.
          if (!mainShape.SnapToExterior(nodeId, out line))
          {
            _points.RemoveAt(i);
            continue;
          }

          dimPoint.Line = line;
          // Points further than 0.1 from their chord are snapped back onto it. The snapped spot
          // becomes the new original, so later distance calculations measure from it.
          if (!Legacy.IsPointOnLine(pos, line, 0.1))
          {
            // set new position
            ResetPoint(dimPoint, 0);

            dimPoint.UpdateOriginalPosition(dimPoint.Position, false);
          }

          // Store the chord line in the shape limits.  This is currently used for identifying
          // the direction of markers in a variety of situations so it is convenient to reuse it here.
          _line = line;

          double angle = Angle.RadiansToDegrees(Legacy.GetLineAngle(line));

          // Angles past 180 are folded by half a turn and truncated to whole degrees. For example,
          // 250.7 becomes 70.
          if (angle > 180.0)
          {
            angle = ((int)(angle + 180.0)) % 360;
          }

          dimPoint.UpdateAngle(angle);

          // firstLabel is never cleared, so every point gets Toggle. The last kept point is then
          // switched to MidText, closing the run.
          if (firstLabel)
          {
            dimPoint.ToggleMidText = MidTextToggle.Toggle;
          }

          outsideLabelIndex = i;
          ++i;
        }

        if (outsideLabelIndex >= 0)
        {
          _points[outsideLabelIndex].ToggleMidText = MidTextToggle.MidText;
        }

        // Sorting happens before the calculation, so mid-text insertion sees the points in X
        // order.
        SortPoints(_points);
        CalculatePointList();

        // do the same thing again, by repeating the code above.
        outsideLabelIndex = -1;

        // and then the bottom side
        for (int i = 0; i < _alternativeLinePoints.Count;)
        {
          var dimPoint = _alternativeLinePoints[i];

          string nodeId = dimPoint.MemberId;

          var pos = dimPoint.Position;

          LineEquation2 line;

          if (!mainShape.SnapToExterior(nodeId, out line))
          {
            _alternativeLinePoints.RemoveAt(i);
            continue;
          }

          dimPoint.Line = line;

          if (!Legacy.IsPointOnLine(pos, line, 0.1))
          {
            // set new position								
            ResetPoint(dimPoint, 0); 

            dimPoint.UpdateOriginalPosition(dimPoint.Position, false);
          }

          _line = line;

          double angle = Angle.RadiansToDegrees(Legacy.GetLineAngle(line));

          if (angle > 180.0)
          {
            angle = ((int)(angle + 180.0)) % 360;
          }

          dimPoint.UpdateAngle(angle);
          if (firstLabel)
          {
            dimPoint.ToggleMidText = MidTextToggle.Toggle;
          }

          outsideLabelIndex = i;
          ++i;
        }

        if (outsideLabelIndex >= 0)
        {
          _alternativeLinePoints[outsideLabelIndex].ToggleMidText = MidTextToggle.MidText;
        }

        SortPoints(_alternativeLinePoints);
        CalculateSecondPointList();

        for (int i = 0; i < _labels.Count;)
        {
          var label = _labels[i];

          string nodeId = label.MemberId;
          var line = new LineEquation2();

          if (!mainShape.SnapToExterior(nodeId, out line))
          {
            _labels.RemoveAt(i);
            continue;
          }

          label.Line = line;

          double angle = Angle.RadiansToDegrees(Legacy.GetLineAngle(line));

          _line = line;

          if (angle > 180.0)
          {
            angle = ((int)(angle + 180.0)) % 360;
          }

          label.Angle = angle;
          ++i;
        }

        double prevAngle = 0;

        bool firstRun = true;

        for (int i = 0; i < _angleDimensions.Count;)
        {
          bool markAngleForRemoval = false;
          var angleDim = _angleDimensions[i];

          string nodeId = angleDim.MemberId;

          LineEquation2 line;

          if (mainShape.SnapToExterior(nodeId, out line))
          {
            angleDim.Line = line;

            _line = line;

            double angle = Legacy.GetLineAngle(line);

            // The multiplication by -1 here forces the angles to maintain a positive angle direction.
            if (!Tolerance.IsNearEqual(angle, prevAngle, 0.5) || firstRun)
            {
              // The sign is flipped so that displayed angles turn in a positive direction.
              angleDim.DimensionAngle = (-1) * Angle.RadiansToDegrees(angle);

              ++i;
            }
            else
            {
              markAngleForRemoval = true;
            }

            prevAngle = angle;
            firstRun = false;
          }
          else
          {
            markAngleForRemoval = true;
          }

          if (markAngleForRemoval)
          {
            _angleDimensions.RemoveAt(i);
          }
        }
      }
    }

    /// <summary>
    /// Calculates the dim points.
    /// <remarks>All we do is determine a position for the points on the dimension
    /// where text etc. is to be placed here based the dimension point value,
    /// distance style and orientation of the dimension.</remarks>
    /// </summary>
    public void Calculate()
    {
      _isNonZero = false;
      CalculatePoints(_points);
      CalculatePoints(_alternativeLinePoints);
      CalculateLine();
    }

    /// <summary>
    /// Add a label to the dimension.
    /// </summary>
    /// <param name="label">label to add</param>
    /// <returns>False if something went wrong</returns>
    public bool AddLabel(Label label)
    {
      bool success = false;
      int positionRef = _labels.Count + 1;
      label.RefId = positionRef;

      for (int i = 0; i < _labels.Count; i++)
      {
        Label labelFromCollection = _labels[i];
        if (label.LabelPosition.X < labelFromCollection.LabelPosition.X)
        {
          _labels.Insert(i, label);
          success = true;
          break;
        }
      }

      if (!success)
      {
        _labels.Add(label);
      }

      return true;
    }

    /// <summary>
    /// Add an angle to the dimension. If we could not
    /// add it for some reason, return false.
    /// </summary>
    /// <param name="angle">angle to add</param>
    /// <returns>A boolean success value</returns>
    public bool AddAngle(AngleDim angle)
    {
      angle.RefId = _angleDimensions.Count + 1;
      _angleDimensions.Add(angle);
      return true;
    }

    /// <summary>
    /// Add an annotation to the dimension. If we could not
    /// add it for some reason, return false.
    /// </summary>
    /// <param name="annotation">annotation to add</param>
    /// <returns>A boolean success value</returns>
    public bool AddAnnotation(Annotation annotation)
    {
      _annotations.Add(annotation);
      return true;
    }

    /// <summary>
    /// Draws the leader lines for any point that need them. This needs to be called after diagram is laid out.
    /// </summary>
    /// <param name="output">Output context being drawn to.</param>
    public void DrawLeaderLines(OutputContext output)
    {
      // The leader lines start from each tick's offset position, so they stay attached after the
      // interactive offset.
      Vector2 outset = CalculateDimensionOffset();

      foreach (DimPoint point in _points)
      {
        if (point.HasTickSpot)
        {
          Vector2 pointTickPos = point.Position + outset;
          point.DrawLeaderLine(output, pointTickPos, _lineColour, GetLineThicknessOverride());
          _leaderLinesDrawn = true;
        }
      }

      foreach (DimPoint point in _alternativeLinePoints)
      {
        if (point.HasTickSpot)
        {
          Vector2 pointTickPos = point.Position + outset;
          point.DrawLeaderLine(output, pointTickPos, _lineColour, GetLineThicknessOverride());
          _leaderLinesDrawn = true;
        }
      }
    }

    /// <summary>
    /// Each tick-bearing point closes a segment from the previous tick. Points without a tick are
    /// drawn along the way, and the last drawn position becomes the segment end. The line and end
    /// symbols are drawn only when the point joins.
    /// </summary>
    public void Draw(OutputContext output, string wmfPath)
    {
      base.Draw(output);

      if (IsDeleted)
      {
        return;
      }

      // Points
      Vector2 pointOutset = CalculateDimensionOffset();

      // override the default image to allow partial images to hide the components that exceed their area
      SideInfo sideInfo = SideInfo.Both;

      // With two sides the main line draws top only, leaving the other side to the alternative
      // line.
      if (_numberOfSides > 1)
      {
        sideInfo = SideInfo.Top;
      }

      SideInfo alternativeSide = SideInfo.Both;

      // Draw the first set of points 
      if (_points.Count > 0)
      {
        // If we are opaque, we need to clear an area behind it so it is readable
        if (_isOpaque)
        {
          // Opacity is left on for the alternative line too, and cleared after both have been
          // drawn.
          output.IsOpaque = true;
        }

        Vector2 lastPosition = _points[0].Position + pointOutset;

        int entryPoint = 0;
        while (entryPoint < _points.Count)
        {
          DimPoint dimPoint = _points[entryPoint];
          ++entryPoint;

          Vector2 pointPosition = dimPoint.Position + pointOutset;

          // Draw the start of the dimension line
          Vector2 newPosition = dimPoint.Draw(output, pointPosition, sideInfo, _lineColour, GetLineThicknessOverride());

          while (!dimPoint.HasTickSpot && entryPoint < _points.Count)
          {
            dimPoint = _points[entryPoint];
            ++entryPoint;

            // Move on point along
            pointPosition = dimPoint.Position + pointOutset;

            // Then draw the tick if neccessary 
            newPosition = dimPoint.Draw(output, pointPosition, sideInfo, _lineColour, GetLineThicknessOverride());
          }

          if (dimPoint.JoinStatus)
          {
            // Zero-length segments are skipped on the main line only.
            if (!newPosition.IsNearEqual(lastPosition, 0.1))
            {
              // Draw a line
              DrawDimLine(output, lastPosition, newPosition);

              // Add end symbols
              DrawLineEnds(output, lastPosition, newPosition);
            }
          }

          lastPosition = newPosition;
        }
      }

      // Draws the second set of points 
      if (_alternativeLinePoints.Count > 0)
      {
        var lastPosition = _alternativeLinePoints[0].Position + pointOutset;

        int entryPoint = 0;

        while (entryPoint < _alternativeLinePoints.Count)
        {
          DimPoint dimPoint = _alternativeLinePoints[entryPoint];
          ++entryPoint;

          // Move on one further.
          var pointPosition = dimPoint.Position + pointOutset;

          // Draw the start of the dimension line
          var newPosition = dimPoint.Draw(output, pointPosition, alternativeSide, _lineColour, GetLineThicknessOverride());

          while (!dimPoint.HasTickSpot && entryPoint < _alternativeLinePoints.Count)
          {
            dimPoint = _alternativeLinePoints[entryPoint];
            ++entryPoint;

            // Move on one further.
            pointPosition = dimPoint.Position + pointOutset;

            // Then draw the tick if neccessary 
            newPosition = dimPoint.Draw(output, pointPosition, alternativeSide, _lineColour, GetLineThicknessOverride());
          }

          if (dimPoint.JoinStatus)
          {
            // Draw a line
            DrawDimLine(output, lastPosition, newPosition);

            // Add end symbols
            DrawLineEnds(output, lastPosition, newPosition);
          }

          lastPosition = newPosition;
        }
      }

      // Clear the opaque setting to avoid it being used for other drawing ops.
      if (_isOpaque)
      {
        output.IsOpaque = false;
      }

      // Draws the labels (members we refer to)
      // Ensuring we draw on the correct layer to allow software to identify component
      // parts of trusses.
      if (_labels.Count > 0)
      {
        // The previous layer is restored, so later drawing is unaffected.
        var currentLayer = output.SetCurrentLayer(LayerType.Labels);

        foreach (var label in _labels)
        {
          label.Draw(output);
        }

        output.SetCurrentLayer(currentLayer);
      }

      // Draws the angles we have
      // Ensuring we draw on the correct layer to allow software to identify component
      // parts of trusses.
      if (_angleDimensions.Count > 0)
      {
        var currentLayer = output.SetCurrentLayer(LayerType.Angles);

        foreach (var angle in _angleDimensions)
        {
          angle.Draw(output);
        }

        output.SetCurrentLayer(currentLayer);
      }

      // finally draws the annotations we have
      // Ensuring we draw on the correct layer to allow software to identify component
      // parts of trusses.
      if (_annotations.Count > 0)
      {
        var currentLayer = output.SetCurrentLayer(LayerType.Annotations);
        Annotation.DrawAnnotationsByType(output, _annotations, false, false, false, false);
        output.SetCurrentLayer(currentLayer);
      }
    }

    /// <summary>
    /// Method to update the distance style.
    /// </summary>
    /// <param name="distanceStyle">distance style to set</param>
    public void UpdateDistanceStyle(DistanceStyle distanceStyle)
    {
      _isDistanceStyleOverruled = true;
      _distanceStyle = distanceStyle;
    }

    /// <summary>
    /// Method to finds the max and min points and calculates
    /// the dimension offset required.
    /// </summary>
    /// <returns>Returns whether there is an offset to be used.</returns>
    public double FindOffset()
    {
      // This returns the largest distance that any point, label, angle or annotation reaches
      // beyond its own position, in the orientation's outward direction.
      double maxOffset = 0.0;
      double outer = -1.0;

      foreach (DimPoint dimPoint in _points)
      {
        maxOffset = Math.Max(FindOffset(dimPoint, outer), maxOffset);
      }

      foreach (DimPoint altPoint in _alternativeLinePoints)
      {
        maxOffset = Math.Max(FindOffset(altPoint, outer), maxOffset);
      }

      // Next thing is to deal with the labels (which are members we want to explain)
      double minLabelX = double.NaN;
      double maxLabelX = double.NaN;

      foreach (Label label in _labels)
      {
        double labelExtreme;
        double labelOffset;

        switch (_orientation)
        {
          case DimensionOrientation.InternalRaked:
          case DimensionOrientation.LeftRaked:
          case DimensionOrientation.RightRaked:
            if (AreAllLabelsCentred())
            {
              labelExtreme = label.FindExtremity(ExtremityType.Closest).X;
              labelOffset = label.CalculateLabelOffsetDistance();
            }
            else
            {
              labelExtreme = Math.Abs(label.FindExtremity(ExtremityType.Closest).X);
              labelOffset = Math.Abs(label.CalculateLabelOffsetDistance());
            }

            break;

          case DimensionOrientation.Below:
          case DimensionOrientation.BelowWithArrow:
            labelExtreme = label.FindExtremity(ExtremityType.Bottommost).Y;
            labelOffset = label.CalculateLabelOffsetPosition().Y;
            break;

          case DimensionOrientation.Above:
            labelExtreme = label.FindExtremity(ExtremityType.Topmost).Y;
            labelOffset = label.CalculateLabelOffsetPosition().Y;
            break;

          case DimensionOrientation.LeftToRight:
            labelExtreme = label.FindExtremity(ExtremityType.Rightmost).X;
            labelOffset = label.CalculateLabelOffsetPosition().X;
            break;

          default:
            // we assume anything else is vertical
            labelExtreme = label.FindExtremity(ExtremityType.Leftmost).X;
            labelOffset = label.CalculateLabelOffsetPosition().X;
            break;
        }
        if (double.IsNaN(minLabelX))
        {
          minLabelX = labelExtreme;
        }
        else
        {
          minLabelX = Math.Min(labelExtreme, minLabelX);
        }
        if (double.IsNaN(maxLabelX))
        {
          maxLabelX = labelOffset;
        }
        else
        {
          maxLabelX = Math.Max(labelOffset, maxLabelX);
        }
      }

      // The label range is applied only when at least one label was seen.
      if (!double.IsNaN(minLabelX) && !double.IsNaN(maxLabelX))
      {
        // Max offset is raked dimensions may be adjusted to accomodate member labels when running
        // joist valleys in cut-out trusses.
        maxOffset = Math.Max(Math.Abs(maxLabelX - minLabelX), maxOffset);
      }

      foreach (AngleDim angleDim in _angleDimensions)
      {
        double offsetValue;
        double extremity;

        switch (_orientation)
        {
          case DimensionOrientation.LeftRaked:
          case DimensionOrientation.RightRaked:
            offsetValue = Math.Abs(angleDim.FindExtremity(ExtremityType.OffsetAbove).X);
            break;
          case DimensionOrientation.InternalRaked:
            offsetValue = Math.Abs(angleDim.FindExtremity(ExtremityType.OffsetBelow).X);
            break;
          case DimensionOrientation.Below:
          case DimensionOrientation.BelowWithArrow:
            offsetValue = angleDim.AnglePosition.Y;
            extremity = angleDim.FindExtremity(ExtremityType.Bottommost).Y;

            if (outer < 0.0 || extremity > outer)
            {
              outer = extremity;
            }

            offsetValue = outer - offsetValue;
            break;
          case DimensionOrientation.Above:
            offsetValue = angleDim.AnglePosition.Y;
            extremity = angleDim.FindExtremity(ExtremityType.Topmost).Y;
            if (outer < 0.0 || extremity < outer)
            {
              outer = extremity;
            }

            offsetValue = offsetValue - outer;
            break;
          case DimensionOrientation.LeftToRight:
            offsetValue = angleDim.AnglePosition.X;
            extremity = angleDim.FindExtremity(ExtremityType.Rightmost).X;
            if (outer < 0.0 || extremity > outer)
            {
              outer = extremity;
            }

            offsetValue = outer - offsetValue;
            break;
          default:
            offsetValue = angleDim.AnglePosition.X;
            extremity = angleDim.FindExtremity(ExtremityType.Leftmost).X;
            if (outer < 0.0 || extremity < outer)
            {
              outer = extremity;
            }

            offsetValue = offsetValue - outer;
            break;
        }

        maxOffset = Math.Max(maxOffset, offsetValue);
      }

      // Next thing is to deal with the annotations
      foreach (Annotation annotation in _annotations)
      {
        double offsetValue;
        double extremity;

        switch (_orientation)
        {
          case DimensionOrientation.LeftToRight:
          case DimensionOrientation.RightToLeft:
          case DimensionOrientation.LeftRaked:
          case DimensionOrientation.RightRaked:
          case DimensionOrientation.InternalRaked:
            offsetValue = 0.0;
            break;
          case DimensionOrientation.Below:
          case DimensionOrientation.BelowWithArrow:
            offsetValue = annotation.FindExtremity(ExtremityType.Topmost).Y;
            extremity = annotation.FindExtremity(ExtremityType.Bottommost).Y;
            if (outer < 0.0 || extremity > outer)
            {
              outer = extremity;
            }

            offsetValue = outer - offsetValue;
            break;
          case DimensionOrientation.Above:
            offsetValue = annotation.FindExtremity(ExtremityType.Bottommost).Y;
            extremity = annotation.FindExtremity(ExtremityType.Topmost).Y;
            if (outer < 0.0 || extremity < outer)
            {
              outer = extremity;
            }

            offsetValue = offsetValue - outer;
            break;
          default:
            offsetValue = 0.0;
            break;
        }

        maxOffset = Math.Max(offsetValue, maxOffset);
      }

      return maxOffset;
    }

    /// <summary>
    /// Calculates the height of the dimension from original coordinates
    /// </summary>
    /// <returns>The logical height from top to bottom in logical units</returns>
    public double CalculateHeight()
    {
      // First calculate the min and max x values of the
      // various points in this dimension.
      double minX = Double.MaxValue;
      double maxX = -Double.MaxValue;

      UpdateLogicalTopAndBottomFromPoints(_points, ref minX, ref maxX);
      UpdateLogicalTopAndBottomFromPoints(_alternativeLinePoints, ref minX, ref maxX);
      UpdateLogicalTopAndBottomFromLabels(ref minX, ref maxX);
      UpdateLogicalTopAndBottomFromAngleDimensions(ref minX, ref maxX);
      UpdateLogicalTopAndBottomFromAnnotations(ref minX, ref maxX);

      double totalHeight = 0.0;
      totalHeight = Math.Max(maxX - minX, totalHeight);

      return totalHeight;
    }

    private void UpdateLogicalTopAndBottomFromPoints(List<DimPoint> points, ref double top, ref double bottom)
    {
      double extremity;
      foreach (DimPoint point in points)
      {
        switch (_orientation)
        {
          case DimensionOrientation.LeftToRight:
          case DimensionOrientation.RightToLeft:
            extremity = point.FindExtremity(ExtremityType.Leftmost, true).X;
            top = Math.Min(top, extremity);
            extremity = point.FindExtremity(ExtremityType.Rightmost, true).X;
            bottom = Math.Max(bottom, extremity);
            break;

          case DimensionOrientation.LeftRaked:
          case DimensionOrientation.RightRaked:
          case DimensionOrientation.InternalRaked:
            extremity = point.FindExtremity(ExtremityType.OffsetBelow, true).X;
            top = Math.Min(top, extremity);
            extremity = point.FindExtremity(ExtremityType.OffsetAbove, true).X;
            bottom = Math.Max(bottom, extremity);
            break;
          default:
            extremity = point.FindExtremity(ExtremityType.Topmost, true).Y;
            top = Math.Min(top, extremity);
            extremity = point.FindExtremity(ExtremityType.Bottommost, true).Y;
            bottom = Math.Max(bottom, extremity);
            break;
        }
      }
    }

    private void UpdateLogicalTopAndBottomFromLabels(ref double top, ref double bottom)
    {
      double extremity;
      foreach (Label label in _labels)
      {
        switch (_orientation)
        {
          case DimensionOrientation.LeftRaked:
          case DimensionOrientation.RightRaked:
          case DimensionOrientation.InternalRaked:
            // The _x values for labels is signed distance from mid point of dimension.
            extremity = Math.Abs(label.FindExtremity(ExtremityType.Closest).X);
            top = Math.Min(top, extremity);
            extremity = Math.Abs(label.FindExtremity(ExtremityType.Furthest).X);
            bottom = Math.Max(bottom, extremity);
            break;
          case DimensionOrientation.LeftToRight:
            extremity = label.FindExtremity(ExtremityType.Leftmost).X;
            top = Math.Min(top, extremity);
            extremity = label.FindExtremity(ExtremityType.Rightmost).X;
            bottom = Math.Max(bottom, extremity);
            break;
          case DimensionOrientation.RightToLeft:
            extremity = label.FindExtremity(ExtremityType.Leftmost).X;
            top = Math.Min(top, extremity);
            extremity = label.FindExtremity(ExtremityType.Rightmost).X;
            bottom = Math.Max(bottom, extremity);
            break;
          default:
            extremity = label.FindExtremity(ExtremityType.Topmost).Y;
            top = Math.Min(top, extremity);
            extremity = label.FindExtremity(ExtremityType.Bottommost).Y;
            bottom = Math.Max(bottom, extremity);
            break;
        }
      }
    }

    private void UpdateLogicalTopAndBottomFromAngleDimensions(ref double top, ref double bottom)
    {
      double extremity;
      foreach (AngleDim angleDim in _angleDimensions)
      {
        switch (_orientation)
        {
          case DimensionOrientation.LeftToRight:
          case DimensionOrientation.RightToLeft:
            extremity = angleDim.FindExtremity(ExtremityType.Leftmost).X;
            top = Math.Min(top, extremity);
            extremity = angleDim.FindExtremity(ExtremityType.Rightmost).X;
            bottom = Math.Max(bottom, extremity);
            break;

          case DimensionOrientation.LeftRaked:
          case DimensionOrientation.RightRaked:
          case DimensionOrientation.InternalRaked:
            extremity = angleDim.FindExtremity(ExtremityType.OffsetBelow).X;
            top = Math.Min(top, extremity);
            extremity = angleDim.FindExtremity(ExtremityType.OffsetAbove).X;
            bottom = Math.Max(bottom, extremity);
            break;
          default:
            extremity = angleDim.FindExtremity(ExtremityType.Topmost).Y;
            top = Math.Min(top, extremity);
            extremity = angleDim.FindExtremity(ExtremityType.Bottommost).Y;
            bottom = Math.Max(bottom, extremity);
            break;
        }
      }
    }

    private void UpdateLogicalTopAndBottomFromAnnotations(ref double top, ref double bottom)
    {
      double extremity;
      foreach (var annotation in _annotations)
      {
        switch (_orientation)
        {
          case DimensionOrientation.LeftToRight:
          case DimensionOrientation.RightToLeft:
          case DimensionOrientation.LeftRaked:
          case DimensionOrientation.RightRaked:
          case DimensionOrientation.InternalRaked:
            break;

          default:
            extremity = annotation.FindExtremity(ExtremityType.Topmost).Y;
            top = Math.Min(top, extremity);
            extremity = annotation.FindExtremity(ExtremityType.Bottommost).Y;
            bottom = Math.Max(bottom, extremity);
            break;
        }
      }
    }

    /// <summary>
    /// Method to reset the label positions for horizontal labels by setting them
    /// to the closest intersecting point.
    /// </summary>
    public void ResetLabels()
    {
      // we want to check the labels first
      foreach (Label label in _labels)
      {
        var member = label.Member;
        // Labels on non-vertical members are moved to where a vertical through them meets the
        // member, raised by half the member depth.
        if (member != null)
        {
          if (!member.IsVertical(false))
          {
            LineEquation2 labelLine = new LineEquation2();
            LineEquation2 memberLine = new LineEquation2();
            var position = label.LabelPosition;
            Legacy.CalcLineVert(ref labelLine, position.X);

            var startPnt = member.FindLineEnd(0, true);
            var endPnt = member.FindLineEnd(1, true);
            if (Legacy.CalcLinePointPoint2(ref memberLine, startPnt, endPnt) > 0)
            {
              Vector2 intersectionPoint = Vector2.Origin;
              if (Legacy.IntersectLines(ref intersectionPoint, labelLine, memberLine))
              {
                var newPosition = label.LabelPosition;
                newPosition.Y = intersectionPoint.Y + (member.Depth / 2);
                label.LabelPosition = newPosition;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Method to update the near point for a raked dimension.
    /// </summary>
    /// <param name="line">line that we should use to update near point</param>
    /// <returns>Returns whether we have moved any points on the dimension.</returns>
    public bool UpdateNearPoint(RakedLine line)
    {
      // A part matches when all three coefficients of its line are within 0.5 of the given line.
      // Matching parts are pushed out by the line's offset.
      bool success = false;
      // Firstly we need to find points on this dimension that match the line.
      foreach (DimPoint point in _points)
      {
        var dimLine = point.Line;
        if (Tolerance.IsNearEqual(dimLine.Alpha, line.Line.Alpha, 0.5) &&
          Tolerance.IsNearEqual(dimLine.Beta, line.Line.Beta, 0.5) &&
          Tolerance.IsNearEqual(dimLine.Distance, line.Line.Distance, 0.5))
        {
          success = true;
          ResetPoint(point, line.Offset);
        }
      }

      foreach (DimPoint altPoint in _alternativeLinePoints)
      {
        var dimLine = altPoint.Line;
        if (Tolerance.IsNearEqual(dimLine.Alpha, line.Line.Alpha, 0.5) &&
          Tolerance.IsNearEqual(dimLine.Beta, line.Line.Beta, 0.5) &&
          Tolerance.IsNearEqual(dimLine.Distance, line.Line.Distance, 0.5))
        {
          success = true;
          ResetPoint(altPoint, line.Offset);
        }
      }

      foreach (Label label in _labels)
      {
        var dimLine = label.Line;
        if (Tolerance.IsNearEqual(dimLine.Alpha, line.Line.Alpha, 0.5) &&
          Tolerance.IsNearEqual(dimLine.Beta, line.Line.Beta, 0.5) &&
          Tolerance.IsNearEqual(dimLine.Distance, line.Line.Distance, 0.5))
        {
          success = true;
          ResetPoint(label, line.Offset);
        }
      }

      foreach (AngleDim angle in _angleDimensions)
      {
        var dimLine = angle.Line;
        if (Tolerance.IsNearEqual(dimLine.Alpha, line.Line.Alpha, 0.5) &&
          Tolerance.IsNearEqual(dimLine.Beta, line.Line.Beta, 0.5) &&
          Tolerance.IsNearEqual(dimLine.Distance, line.Line.Distance, 0.5))
        {
          success = true;
          ResetPoint(angle, line.Offset);
        }
      }

      return success;
    }

    /// <summary>
    /// Increases the near point to the delta given.
    /// </summary>
    /// <param name="delta">delta value</param>
    public void IncreaseNearPoint(double delta)
    {
      double increase = _nearPoint + delta;

      UpdateNearPoint(increase);
    }

    /// <summary>
    /// Updates the near point, updates points if required.
    /// </summary>
    /// <param name="nearPoint">near point to set</param>
    public void UpdateNearPoint(double nearPoint)
    {
      // Changes under 0.5 are ignored, so points are not reset for noise.
      bool haveToMove = !Tolerance.IsNearEqual(nearPoint, _nearPoint, 0.5);

      // If there is a problem we need to update the points positions
      if (haveToMove)
      {
        _nearPoint = nearPoint;

        foreach (DimPoint point in _points)
        {
          ResetPoint(point, 0.0);
        }

        foreach (DimPoint point in _alternativeLinePoints)
        {
          ResetPoint(point, 0.0);
        }

        foreach (Label label in _labels)
        {
          ResetPoint(label, 0.0);
        }

        foreach (Annotation annotation in _annotations)
        {
          ResetPoint(annotation);
        }

        foreach (AngleDim angle in _angleDimensions)
        {
          ResetPoint(angle, 0.0);
        }
      }
    }

    /// <summary>
    /// Method to try to get a shape limit.
    /// </summary>
    /// <param name="extremityType">limit to get</param>
    /// <param name="value">Out value of the new limit.</param>
    /// <remarks>Usually we can only try to find an X or a Y position.</remarks>
    /// <returns>Returns boolean value indicating whether we found a limit value with the specified extremity.</returns>
    public bool TryFindShapeLimit(ExtremityType extremityType, out double value)
    {
      // Only the four axis extremities are supported. Others, or no recorded limits, give false
      // and 0.
      bool success = false;

      var index = -1;
      switch (extremityType)
      {
        case ExtremityType.Leftmost:
          index = _shapeLimits.IndexOfExtreme(ExtremePoint.Left);
          break;

        case ExtremityType.Rightmost:
          index = _shapeLimits.IndexOfExtreme(ExtremePoint.Right);
          break;

        case ExtremityType.Topmost:
          index = _shapeLimits.IndexOfExtreme(ExtremePoint.Top);
          break;

        case ExtremityType.Bottommost:
          index = _shapeLimits.IndexOfExtreme(ExtremePoint.Bottom);
          break;
      }

      if (index >= 0)
      {
        if (extremityType == ExtremityType.Leftmost || extremityType == ExtremityType.Rightmost)
        {
          value = _shapeLimits[index].X;
        }
        else
        {
          value = _shapeLimits[index].Y;
        }

        success = true;
      }
      else
      {
        value = 0.0;
      }

      return success;
    }

    /// <summary>
    /// Method to find the dimension extremity of a specific type.
    /// </summary>
    /// <param name="extremityType">extremity type to find</param>
    /// <returns>Returns the extremity.</returns>
    public Vector2 FindExtremity(ExtremityType extremityType)
    {
      // This starts from the ends of the sorted point lists. Labels and then angles, when present,
      // replace the result outright and are not compared with it.
      bool initialValue = false;
      Vector2 found = Vector2.Origin;
      if (_points.Count > 0)
      {
        switch (extremityType)
        {
          case ExtremityType.Leftmost:
            found = _points[0].Position;
            break;
          case ExtremityType.Rightmost:
          default:
            found = _points[_points.Count - 1].Position;
            break;
        }

        initialValue = true;
      }

      if (_alternativeLinePoints.Count > 0)
      {
        switch (extremityType)
        {
          case ExtremityType.Leftmost:
            {
              Vector2 alt = _alternativeLinePoints[0].Position;
              if (initialValue)
              {
                // Only set if the found so far is greater than this
                if (alt.X < found.X)
                {
                  found = alt;
                }
              }
              else
              {
                // Initially set this
                found = alt;
              }

              break;
            }

          case ExtremityType.Rightmost:
          default:
            {
              Vector2 alt = _alternativeLinePoints[_alternativeLinePoints.Count - 1].Position;
              if (initialValue)
              {
                // Only set if the found so far is greater than this

                if (alt.X > found.X)
                {
                  found = alt;
                }
              }
              else
              {
                // Initially set this
                found = alt;
              }

              break;
            }
        }
      }

      if (_labels.Count > 0)
      {
        switch (extremityType)
        {
          case ExtremityType.Leftmost:
            found = _labels[0].LabelPosition;
            break;
          case ExtremityType.Rightmost:
          default:
            found = _labels[_labels.Count - 1].LabelPosition;
            break;
        }
      }

      if (_angleDimensions.Count > 0)
      {
        switch (extremityType)
        {
          case ExtremityType.Leftmost:
            found = _angleDimensions[0].AnglePosition;
            break;
          case ExtremityType.Rightmost:
          default:
            found = _angleDimensions[_angleDimensions.Count - 1].AnglePosition;
            break;
        }
      }

      return found;
    }

    /// <summary>
    /// Gets a value indicating whether there are any extremities registered. For certain expected cases
    /// the logic in <see cref="FindExtrmity"/> will not function as intended and be used instead.
    /// </summary>
    public bool HasExtremities
    {
      get
      {
        if (_points.Count > 0 || _alternativeLinePoints.Count > 0 ||
          _angleDimensions.Count > 0 || _annotations.Count > 0)
        {
          return true;
        }

        foreach (Label lbl in _labels)
        {
          if (lbl.HasExtremities)
          {
            return true;
          }
        }

        return false;
      }
    }

    /// <summary>
    /// Function to return one of the corners of a dimension which has as its extremes
    /// its minimum and maximum extremities in the x and y directions.
    /// </summary>
    /// <param name="extremityType">Type of corner to return.</param>
    /// <param name="checkForText">Defines whether to find the extremity of dimension text, or the dimension point bounds</param>
    /// <returns>extremity</returns>
    public Vector2 FindExtremity(ExtremityType extremityType, bool checkForText)
    {
      // Each part returns its own extreme. The running best is taken per axis, and an empty
      // dimension returns the origin.
      bool initialValue = false;
      Vector2 found = Vector2.Origin;
      foreach (DimPoint point in _points)
      {
        Vector2 pointExtremity = point.FindExtremity(extremityType, checkForText);

        switch (extremityType)
        {
          case ExtremityType.Leftmost:
            if (!initialValue || (pointExtremity.X < found.X))
            {
              found = pointExtremity;
              initialValue = true;
            }

            break;

          case ExtremityType.Topmost:
            if (!initialValue || (pointExtremity.Y < found.Y))
            {
              found = pointExtremity;
              initialValue = true;
            }

            break;

          case ExtremityType.Rightmost:
            if (!initialValue || (pointExtremity.X > found.X))
            {
              initialValue = true;
              found = pointExtremity;
            }

            break;

          case ExtremityType.Bottommost:
          default:
            if (!initialValue || (pointExtremity.Y > found.Y))
            {
              initialValue = true;
              found = pointExtremity;
            }

            break;
        }
      }

      foreach (DimPoint point in _alternativeLinePoints)
      {
        Vector2 pointExtremity = point.FindExtremity(extremityType, checkForText);

        switch (extremityType)
        {
          case ExtremityType.Leftmost:
            if (!initialValue || (pointExtremity.X < found.X))
            {
              found = pointExtremity;
              initialValue = true;
            }

            break;

          case ExtremityType.Topmost:
            if (!initialValue || (pointExtremity.Y < found.Y))
            {
              found = pointExtremity;
              initialValue = true;
            }

            break;

          case ExtremityType.Rightmost:
            if (!initialValue || (pointExtremity.X > found.X))
            {
              initialValue = true;
              found = pointExtremity;
            }

            break;

          case ExtremityType.Bottommost:
          default:
            if (!initialValue || (pointExtremity.Y > found.Y))
            {
              initialValue = true;
              found = pointExtremity;
            }

            break;
        }
      }

      foreach (Label label in _labels)
      {
        if (label.HasExtremities)
        {
          Vector2 pointExtremity = label.FindExtremity(extremityType);

          switch (extremityType)
          {
            case ExtremityType.Leftmost:
              if (!initialValue || (pointExtremity.X < found.X))
              {
                initialValue = true;
                found = pointExtremity;
              }

              break;
            case ExtremityType.Topmost:
              if (!initialValue || (pointExtremity.Y < found.Y))
              {
                found = pointExtremity;
                initialValue = true;
              }

              break;
            case ExtremityType.Rightmost:
              if (!initialValue || (pointExtremity.X > found.X))
              {
                found = pointExtremity;
                initialValue = true;
              }

              break;
            case ExtremityType.Bottommost:
            default:
              if (!initialValue || (pointExtremity.Y > found.Y))
              {
                found = pointExtremity;
                initialValue = true;
              }

              break;
          }
        }
      }

      foreach (AngleDim angle in _angleDimensions)
      {
        Vector2 pointExtremity = angle.FindExtremity(extremityType);

        switch (extremityType)
        {
          case ExtremityType.Leftmost:
            if (!initialValue || (pointExtremity.X < found.X))
            {
              found = pointExtremity;
              initialValue = true;
            }

            break;
          case ExtremityType.Topmost:
            if (!initialValue || (pointExtremity.Y < found.Y))
            {
              found = pointExtremity;
              initialValue = true;
            }

            break;
          case ExtremityType.Rightmost:
            if (!initialValue || (pointExtremity.X > found.X))
            {
              found = pointExtremity;
              initialValue = true;
            }

            break;
          case ExtremityType.Bottommost:
          default:
            if (!initialValue || (pointExtremity.Y > found.Y))
            {
              found = pointExtremity;
              initialValue = true;
            }

            break;
        }
      }

      foreach (Annotation annotation in _annotations)
      {
        Vector2 pointExtremity = annotation.FindExtremity(extremityType);

        switch (extremityType)
        {
          case ExtremityType.Leftmost:
            if (!initialValue || (pointExtremity.X < found.X))
            {
              found = pointExtremity;
              initialValue = true;
            }

            break;
          case ExtremityType.Topmost:
            if (!initialValue || (pointExtremity.Y < found.Y))
            {
              found = pointExtremity;
              initialValue = true;
            }

            break;
          case ExtremityType.Rightmost:
            if (!initialValue || (pointExtremity.X > found.X))
            {
              found = pointExtremity;
              initialValue = true;
            }

            break;
          case ExtremityType.Bottommost:
          default:
            if (!initialValue || (pointExtremity.Y > found.Y))
            {
              found = pointExtremity;
              initialValue = true;
            }

            break;
        }
      }

      return found;
    }

    /// <summary>
    /// Method to arrange points in the dimension, it will make sure the
    /// points on the dimension don't overlap.
    /// </summary>
    /// <param name="output">Output context for calculations.</param>
    public void ArrangePoints(OutputContext output)
    {
      ArrangePoints(output, null, null);
    }

    /// <summary>
    /// Method to arrange points in the dimension, it will make sure the
    /// points on the dimension don't overlap.
    /// </summary>
    /// <param name="output">Output context for calculations.</param>
    /// <param name="mainShape">The main shape of the output</param>
    /// <param name="options">The dimension options</param>
    public void ArrangePoints(OutputContext output, Shape mainShape, DiagramOptions options)
    {
      bool haveCollision = false;
      bool success = true;

      // We need to check the positioning of points for collision
      if (_points.Count > 0)
      {
        if (UseStackedCollisionAvoidance)
        {
          ApplyStackedCollisionAvoidance(_points, output);
        }
        else
        {
          CheckPointCollisions(_points, output);
        }
      }

      if (_alternativeLinePoints.Count > 0)
      {
        if (UseStackedCollisionAvoidance)
        {
          ApplyStackedCollisionAvoidance(_alternativeLinePoints, output);
        }
        else
        {
          CheckPointCollisions(_alternativeLinePoints, output);
        }
      }

      if (_labels.Count > 0)
      {
        ArrangeLabels(output, mainShape, options);
      }

      // Each angle from the second one on is recalculated until it clears every earlier angle. The
      // loop depends on RecalculateAngle eventually removing the overlap.
      for (int i = 1; i < _angleDimensions.Count; ++i)
      {
        // Start with the second angle, as we don't need to compare the first angle
        // to any other.
        for (int j = 0; j < _angleDimensions.Count && i < _angleDimensions.Count; ++j)
        {
          success = true;

          haveCollision = IsPolygonOverlap(_angleDimensions[j], _angleDimensions[i]);

          if (haveCollision)
          {
            while (haveCollision && success)
            {
              _angleDimensions[i].RecalculateAngle(output);

              haveCollision = IsPolygonOverlap(_angleDimensions[j], _angleDimensions[i]);
            }
          }
        }
      }
    }

    /// <summary>
    /// Re-calculates the dimensions position.
    /// </summary>
    /// <param name="output">Output context for calculations.</param>
    /// <returns>Returns whether recalculation has been successful.</returns>
    public bool RecalculatePosition(OutputContext output)
    {
      foreach (var point in _points)
      {
        point.RecalculateText(output);
      }

      RecalculateMovementDirection();
      RecalculateDimensionBounds();

      foreach (var altPoint in _alternativeLinePoints)
      {
        altPoint.RecalculateText(output);
      }

      foreach (var label in _labels)
      {
        label.RecalculateLabel(output);
      }

      foreach (var angle in _angleDimensions)
      {
        angle.RecalculateAngle(output);
      }

      foreach (var annotation in _annotations)
      {
        annotation.RecalculateBounds(output, _orientation);
      }

      return true;
    }

    /// <summary>
    /// The method to check if this dimension conflicts with any other dimension.
    /// </summary>
    /// <param name="dimension">dimension to check</param>
    /// <param name="output">output to calculate with</param>
    /// <returns>True if we have moved some points on the dimension.</returns>
    public bool ConflictWith(Dimension dimension, OutputContext output)
    {
      bool movedTextOnThisDimension = false;

      if (dimension._points.Count > 0)
      {
        Vector2 firstPoint = dimension.FindSpecialPoint(0);
        Vector2 secondPoint = dimension.FindSpecialPoint(1);

        int evasionMethodLevel = (int)PointEvasionMethodLevel.HardClear;
        int firstPointToCheck = 0;
        for (int i = 0; i < _points.Count; i++)
        {
          DimPoint point = _points[i];

          if (!string.IsNullOrEmpty(point.Text))
          {
            evasionMethodLevel = (int)PointEvasionMethodLevel.ShiftRight;
            bool continueEvasion = true;
            // Texts that sit across the other dimension's span are shifted first. The ladder is
            // started at ShiftRight and stopped before MidClear, so only shifts are tried.
            while (point.IntersectWith(firstPoint, secondPoint) &&
              continueEvasion && evasionMethodLevel < (int)PointEvasionMethodLevel.MidClear)
            {
              continueEvasion = MovePoint(point, ref evasionMethodLevel);
              point.RecalculateText(output);
              movedTextOnThisDimension = true;
            }

            evasionMethodLevel = (int)PointEvasionMethodLevel.HardClear;
            continueEvasion = true;
            // firstPointToCheck is not reset between points. Once the other dimension's points
            // have been scanned for one text point, later points skip that loop.
            for (; firstPointToCheck < dimension._points.Count; firstPointToCheck++)
            {
              DimPoint otherPoint = dimension._points[firstPointToCheck];

              while (IsPolygonOverlap(point, otherPoint) &&
                continueEvasion)
              {
                continueEvasion = MovePoint(point, ref evasionMethodLevel);
                point.RecalculateText(output);
                movedTextOnThisDimension = true;
              }
            }
          }
        }
      }

      return movedTextOnThisDimension;
    }

    /// <summary>
    /// Indicates whether there is any overlapping of the points used in the dimension
    /// E.g.
    /// L1.L1-L2
    /// Dim1 has two points that are close enough to overlap the three points in Dim2
    /// </summary>
    /// <param name="dimension">The other dimension to test overlaps with</param>
    /// <returns>True if there are overlaps in the points, false otherwise</returns>
    public bool HasOverlap(Dimension dimension)
    {
      // This is true when any point of either line overlaps any point of the other dimension's
      // lines.
      return HasPointsOverlap(_points, dimension._points) ||
        HasPointsOverlap(_points, dimension._alternativeLinePoints) ||
        HasPointsOverlap(_alternativeLinePoints, dimension._points) ||
        HasPointsOverlap(_alternativeLinePoints, dimension._alternativeLinePoints);
    }

    /// <summary>
    /// Checks whether this dimension has any angle dimension with a non-zero value
    /// </summary>
    /// <returns>True if there is at least one valid dimension</returns>
    public bool HasValidAngleDimension()
    {
      foreach (AngleDim ad in _angleDimensions)
      {
        if (!Tolerance.IsNearZero(ad.DimensionAngle, 0.001))
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Calculate the angle of the dimension line in degrees.
    /// </summary>
    /// <returns>
    /// The angle of the dimension line in degrees between 0.
    /// </returns>
    public double FindDimensionLineAngle()
    {
      double result = 0.0;

      result = Math.Abs(Angle.RadiansToDegrees(Legacy.GetLineAngle(_line)));

      return result;
    }

    /// <summary>
    /// Determines whether a dimenion has any data, (or whether it is empty and should be discarded
    /// from display).
    /// Note that empty dimension can exist if duplicate definition labels are
    /// specified in output options.
    /// </summary>
    /// <returns>Wether dimeion is empty.</returns>
    public bool IsEmpty()
    {
      // Annotations alone do not keep a dimension, unlike HasData.
      return (_points.Count < 1 && _labels.Count < 1 && _angleDimensions.Count < 1);
    }

    /// <summary>
    /// Convenience method to determine if the Dimension actually HAS dimension data on it.
    /// </summary>
    /// <returns>true if it is not empty</returns>
    public bool HasData()
    {
      return (_points.Count > 0 || _angleDimensions.Count > 0 || _labels.Count > 0
        || _annotations.Count > 0);
    }

    /// <summary>
    /// Indicates whether the dimension points are all different positions so that the
    /// dimension exists
    /// </summary>
    /// <returns>True if there are at least two points with differing coordinates</returns>
    public bool HasValidPoints()
    {
      // This is true when either list has at least two points apart along the measured axis, or
      // more than 0.5 apart for free orientations. A list that is empty counts as distinct.
      bool distinctAnglePoints = true;
      bool distinctDimPoints = true;

      bool horizontal = Orientation == DimensionOrientation.LeftToRight ||
        Orientation == DimensionOrientation.RightToLeft;
      bool vertical = !horizontal && (Orientation == DimensionOrientation.Above ||
        Orientation == DimensionOrientation.Below ||
        Orientation == DimensionOrientation.BelowWithArrow);

      if (_points.Count > 0)
      {
        bool isFirstPoint = true;
        bool mismatchFound = false;
        Vector2 fixedPoint = Vector2.Origin;

        foreach (DimPoint point in _points)
        {
          var newPos = point.Position;

          if (isFirstPoint)
          {
            isFirstPoint = false;
            fixedPoint = newPos;
          }
          else if ((horizontal && !Tolerance.IsNearEqual(fixedPoint.Y, newPos.Y, 0.5)) ||
            (vertical && !Tolerance.IsNearEqual(fixedPoint.X, newPos.X, 0.5)) ||
            (!horizontal && !vertical && fixedPoint.Distance(newPos) > 0.5))
          {
            // If this dimension isn't horizontal, then the points can be anywhere
            // We want to identify something like the headstop dimensions which have multiiple points
            // so there are more values than a simple dimension.
            // We'll do this using a distance test which is suitable for all the the common
            // use cases, but is fragile for the symetrical annotation handling which compares the distance
            // between apex points, so delibrately take care when reviewing or modifying.
            mismatchFound = true;
            break;
          }
        }

        if (!mismatchFound)
        {
          distinctAnglePoints = false;
        }
      }

      if (_alternativeLinePoints.Count > 0)
      {
        bool isFirstPoint = true;
        bool mismatchFound = false;
        Vector2 fixedPoint = Vector2.Origin;

        foreach (DimPoint dimPoint in _alternativeLinePoints)
        {
          var newPos = dimPoint.Position;

          if (isFirstPoint)
          {
            isFirstPoint = false;
            fixedPoint = newPos;
          }
          else if ((horizontal && !Tolerance.IsNearEqual(fixedPoint.Y, newPos.Y, 0.5)) ||
            (vertical && !Tolerance.IsNearEqual(fixedPoint.X, newPos.X, 0.5)) ||
            (!horizontal && !vertical && fixedPoint.Distance(newPos) > 0.5))
          {
            mismatchFound = true;
            break;
          }
        }

        if (!mismatchFound)
        {
          distinctDimPoints = false;
        }
      }

      return (distinctDimPoints || distinctAnglePoints);
    }

    public CutMemberType FindSuitableMemberType()
    {
      CutMemberType memberType = CutMemberType.Unknown;

      if (_orientation == DimensionOrientation.Below || _orientation == DimensionOrientation.LeftRaked
        || _orientation == DimensionOrientation.RightRaked
        || _orientation == DimensionOrientation.LeftToRight
        || _orientation == DimensionOrientation.RightToLeft)
      {
        memberType = CutMemberType.BottomChord;
      }

      return memberType;
    }

    /// <summary>
    /// Update the tick length for the dimension at position zero.
    /// </summary>
    /// <param name="tickLength">
    /// The tick length.
    /// </param>
    public void UpdateTickLengthTop(double tickLength)
    {
      foreach (DimPoint point in _points)
      {
        point.TopTickLength = tickLength;
      }

      foreach (DimPoint point in _alternativeLinePoints)
      {
        point.TopTickLength = tickLength;
      }
    }

    /// <summary>
    /// Update the lower tick length for the dimension
    /// </summary>
    /// <param name="tickLength">The new tick length</param>
    public void SetTickLengthBottom(double tickLength)
    {
      foreach (DimPoint point in _points)
      {
        point.BottomTickLength = tickLength;
      }

      foreach (DimPoint point in _alternativeLinePoints)
      {
        point.BottomTickLength = tickLength;
      }
    }

    /// <summary>
    /// Method to find offset coordinates for dim points, and to set
    /// the original offset values.
    /// </summary>
    /// <param name="offset">offset to find new points with</param>
    public void FindOffsetCoordinates(Vector2 offset)
    {
      // Calculate the new coordinates of the 1st side point
      foreach (DimPoint point in _points)
      {
        Vector2 newPosVector = point.Position + offset;
        point.UpdateCoordinatePosition(newPosVector);
      }

      // Calculate the new coordinates of the 2nd side point
      foreach (DimPoint altPoint in _alternativeLinePoints)
      {
        // Create the 'offset' vector
        Vector2 newPosVector = altPoint.Position + offset;
        altPoint.UpdateCoordinatePosition(newPosVector);
      }
    }

    /// <summary>
    /// Extents indicate the maximum space that this thing requires.
    /// </summary>
    /// <param name="checkForText">If true, only look to find the extents to text, otherwise calculate tick extents</param>
    /// <returns>The extent of the dimensions points</returns>
    public Rectangle CalculateExtents(bool checkForText)
    {
      return new Rectangle(
              new Vector2(FindExtremity(ExtremityType.Leftmost, checkForText).X, FindExtremity(ExtremityType.Topmost, checkForText).Y),
              new Vector2(FindExtremity(ExtremityType.Rightmost, checkForText).X, FindExtremity(ExtremityType.Bottommost, checkForText).Y));
    }

    /// <summary>
    /// Method to calculate the string for dimension distance value,
    /// converts the current dimension us stored to the units used in the
    /// specifications and uses the original value to create and location the dimension description.
    /// </summary>
    /// <param name="internalDistance">
    /// Distance to understand (millimetres).
    /// </param>
    /// <param name="formatPattern">
    /// Optional format string to override the default %Distance% with the value.
    /// </param>
    /// <param name="includeUnits">If the resulting string should include units</param>
    /// <returns>Returns a string representing the distance.</returns>
    public string CalculateDimensionDistanceString(double internalDistance, string formatPattern, bool includeUnits)
    {
      // Used for ordinate handling, and perhaps other measurement types too where rounding may occur.
      string dimensionString = string.Empty;
      FrameOutputContext fc = _diagramOptions.OutputContext;

      double distUnits = Units.MillimetresToNativeUnits(fc, internalDistance);
      string unitHint = fc.IsOutputUnitsImperial ? _dimensionOptions.ImperialUnitsHint : _dimensionOptions.MetricUnitsHint;

      // Format a measurement using this type of dimension's units, using the unit's output precision.
      string distFormatted = fc.FormatMeasurementValue(distUnits, MeasurementType.Dimensional, includeUnits, true, unitHint);
      // If the output was suppressed because some rounding ultimately resulted in 0 from a non-zero value,
      // run the function again with the rounded value zeroed.
      // We need to do all the rounding calculations before hand so as to avoid having to rewrite
      // the ticks/dims Graphicallly processing.  Additionally, we cannot wait until we exit
      // graphic processing as we need this for distribution heuristics.
      if (string.IsNullOrEmpty(distFormatted))
      {
        distFormatted = fc.FormatMeasurementValue(distUnits, MeasurementType.Dimensional, includeUnits, false, unitHint);
      }
      else
      {
        _isNonZero = true;
      }

      // With no pattern, the formatted value is returned as is. Otherwise the Distance token is
      // replaced, and the value is placed with string.Format.
      if (string.IsNullOrWhiteSpace(formatPattern))
      {
        // In this case, don't define any default custom format (empty string) and similarly don't add
        // any formatting tokens here.  If they want to add their own tokens then they need to specify
        // a custom format string.  This is just out of laziness really, they should be specifying their
        // own custom format anyway.
        dimensionString = distFormatted;
      }
      else
      {
        // If something wishes to add more than just the distance or units, the format pattern can
        // have counters replaced with the appropriate values.
        dimensionString = string.Format(Diagram.ReplaceFormattingTokens(formatPattern, new string[] { "Distance" }),
          distFormatted);
      }

      return dimensionString;
    }

    /// <summary>
    /// This only applies when stacked collision avoidance is on.
    /// </summary>
    public void ResetStackedCollisionAvoidance()
    {
      if (UseStackedCollisionAvoidance)
      {
        ResetStackedCollisionAvoidance(_points);
        ResetStackedCollisionAvoidance(_alternativeLinePoints);
      }
    }

    /// <summary>
    /// Applies the given dimension style overrides
    /// </summary>
    /// <param name="styleOverride">The dimension overrides to apply</param>
    /// <param name="colours">The colour parser for colour lookup</param>
    public void ApplyStyleOverride(DimensionStyleOverride styleOverride, ColourParser colours)
    {
      // LineColour update comes before EndSymbolColour to avoid overridding end symbol if
      // it matches old line colour.
      Colour dimColour = default(Colour);
      // The end colour follows the line colour only when the two were equal, so a separately
      // chosen end colour is kept.
      if (styleOverride.TryGetColourProperty("LineColour", colours, ref dimColour))
      {
        if (_endColour.CompareTo(_lineColour) == 0)
        {
          _endColour = dimColour;
        }

        _lineColour = dimColour;
      }

      double dimTextSize;
      if (styleOverride.TryGetSizeProperty("TextDistance", out dimTextSize))
      {
        // This uses the same scale factor as FontSize below. Setting the flag blocks later writes
        // through TextDistance.
        _textDistance = dimTextSize * 2834.645669291339;
        _isTextDistanceOverridden = true;
      }

      bool dimIsOpaque;
      if (styleOverride.TryGetBoolProperty("IsOpaque", out dimIsOpaque))
      {
        _isOpaque = dimIsOpaque;
        _isOpaqueOverridden = true;
      }

      double dimLineThickness;
      if (styleOverride.TryGetSizeProperty("LineThickness", out dimLineThickness))
      {
        _lineThicknessOverride = dimLineThickness;
      }

      // Individuals points have their formatting over-ridden based on the distance style,
      // until more formatting properties are added who really choses the distance style but only
      // wants those two formats (this could change by adding mor enuems to the distance style)
      string fontNameOverride;
      double fontSizeOverride;
      double fontWeightOverride;
      TextStyle fontStyleOverride = TextStyle.Regular;
      Colour fontColourOverride = default(Colour);
      TextOrientation fontOrientationOverride = default(TextOrientation);
      bool boxTextOverride;
      Colour boxColourOverride = default(Colour);

      // Font and box overrides apply to main-line points only.
      foreach (DimPoint currentDimPoint in _points)
      {
        if (styleOverride.TryGetStringProperty("FontName", out fontNameOverride))
        {
          currentDimPoint.UpdateTextFontName(fontNameOverride);
        }

        if (styleOverride.TryGetSizeProperty("FontSize", out fontSizeOverride))
        {
          currentDimPoint.UpdateTextSize(fontSizeOverride * 2834.645669291339);
        }

        if (styleOverride.TryGetDoubleProperty("FontWeight", out fontWeightOverride))
        {
          currentDimPoint.UpdateTextWeight(fontWeightOverride);
        }

        if (styleOverride.TryGetEnumProperty<TextStyle>("TextStyle", ref fontStyleOverride))
        {
          currentDimPoint.UpdateTextStyle(fontStyleOverride);
        }

        if (styleOverride.TryGetColourProperty("TextColour", colours, ref fontColourOverride))
        {
          currentDimPoint.UpdateTextColour(fontColourOverride);
        }

        if (styleOverride.TryGetEnumProperty<TextOrientation>("TextOrientation", ref fontOrientationOverride))
        {
          currentDimPoint.TextOrientation = fontOrientationOverride;
        }

        if (styleOverride.TryGetBoolProperty("ShowBox", out boxTextOverride))
        {
          currentDimPoint.UpdateBoxText(boxTextOverride);
        }

        if (styleOverride.TryGetColourProperty("BoxColour", colours, ref boxColourOverride))
        {
          currentDimPoint.UpdateBoxColour(boxColourOverride);
        }
      }
    }

    /// <summary>
    /// Method to add the new DimPoint into the list, inserting the
    /// point to make sure it is sorted in the dimPoints list.
    /// Return true if the DimPoint is added to the list.
    /// </summary>
    /// <param name="dimPoints">points</param>
    /// <param name="newDimPoint">new dimension point</param>
    /// <returns>successful operation</returns>
    private bool InsertIntoPointList(List<DimPoint> dimPoints, DimPoint newDimPoint)
    {
      // Insertion keeps the list ordered: by X for horizontal lines, by descending Y for vertical
      // ones. For raked dimensions, points at nearly equal X are ordered by rising Y. Points that
      // compare equal go after the existing ones.
      bool success = false;

      // see if we want to use the X or Y aligns
      bool useXAlign = true;

      // If causing toggle and has collision points, use Stacked Collision Avoidance
      bool stackedCollisionAvoidance = false;

      if (dimPoints.Count > 0)
      {
        if (_orientation == DimensionOrientation.Below || _orientation == DimensionOrientation.Above
          || _orientation == DimensionOrientation.BelowWithArrow)
        {
          useXAlign = true;
        }
        else if (_orientation == DimensionOrientation.LeftToRight
          || _orientation == DimensionOrientation.RightToLeft || (_orientation == DimensionOrientation.Internal
          && _internalDistanceOrientation == DistanceValue.Vertical))
        {
          useXAlign = false;
        }

        if ((_orientation >= DimensionOrientation.LeftRaked)
          && (_orientation <= DimensionOrientation.InternalRaked))
        {
          stackedCollisionAvoidance = true;
        }

        for (int i = 0; i < dimPoints.Count && !success; i++)
        {
          DimPoint dimPoint = dimPoints[i];

          if (useXAlign)
          {
            if (dimPoint.Position.X > newDimPoint.Position.X)
            {
              success = true;
              dimPoints.Insert(i, newDimPoint);
            }

            else if (Tolerance.IsNearEqual(dimPoint.Position.X, newDimPoint.Position.X, 0.5) && stackedCollisionAvoidance)
            {
              // If both points have the same X value, then sort the points by increasing Y value
              if (dimPoint.Position.Y > newDimPoint.Position.Y)
              {
                success = true;
                dimPoints.Insert(i, newDimPoint);
              }
            }
          }
          else
          {
            if (dimPoint.Position.Y < newDimPoint.Position.Y)
            {
              success = true;
              dimPoints.Insert(i, newDimPoint);
            }
          }
        }
      }

      if (!success)
      {
        success = true;
        dimPoints.Add(newDimPoint);
      }

      return success;
    }

    /// <summary>
    /// Tests whether there are any points in the given collection
    /// that are identical to those in this collection. There are some rules
    /// on how to treat zero size points.
    /// </summary>
    /// <param name="firstDimPoints">first collection</param>
    /// <param name="secondDimPoints">second collection</param>
    /// <returns>true if they are the same</returns>
    private bool AreSamePointCollections(List<DimPoint> firstDimPoints, List<DimPoint> secondDimPoints)
    {
      // Both lists must line up point by point, ignoring the off-axis coordinate for axis-aligned
      // orientations. Runs of points at the same position are consumed together, and two empty
      // lists count as the same.
      bool pointsAreSame = false;

      if (secondDimPoints.Count > 0 && firstDimPoints.Count > 0)
      {
        pointsAreSame = true;

        int thisPointsIndex = 0;
        for (; thisPointsIndex < firstDimPoints.Count && (!firstDimPoints[thisPointsIndex].HasTickSpot
          && !firstDimPoints[thisPointsIndex].TextSpot); thisPointsIndex++)
        {
        }

        int otherPointsIndex = 0;
        for (; otherPointsIndex < secondDimPoints.Count && (!secondDimPoints[otherPointsIndex].HasTickSpot
          && !secondDimPoints[otherPointsIndex].TextSpot); otherPointsIndex++)
        {
        }

        Vector2 currentPos = Vector2.Origin;
        while (thisPointsIndex < firstDimPoints.Count
          && otherPointsIndex < secondDimPoints.Count
          && pointsAreSame)
        {
          var thisPos = firstDimPoints[thisPointsIndex].Position;
          var otherPos = secondDimPoints[otherPointsIndex].Position;

          // Reset other coordinates based on the orientation.
          if (_orientation == DimensionOrientation.Above ||
              _orientation == DimensionOrientation.Below)
          {
            thisPos.Y = 0;
            otherPos.Y = 0;
          }
          else if (_orientation == DimensionOrientation.LeftToRight ||
                   _orientation == DimensionOrientation.RightToLeft)
          {
            thisPos.X = 0;
            otherPos.X = 0;
          }

          currentPos = thisPos;

          if (thisPos.IsNearEqual(otherPos, 0.5))
          {
            bool pointsIn4CornerIsSame = true;

            // 2. We now have to run through any 4 corner points to make sure they match as well
            ++thisPointsIndex;
            while (thisPointsIndex < firstDimPoints.Count && pointsIn4CornerIsSame)
            {
              thisPos = firstDimPoints[thisPointsIndex].Position;

              // Reset other coordinates based on the orientation.
              if (_orientation == DimensionOrientation.Above ||
                _orientation == DimensionOrientation.Below)
              {
                thisPos.Y = 0;
              }
              else if (_orientation == DimensionOrientation.LeftToRight ||
                       _orientation == DimensionOrientation.RightToLeft)
              {
                thisPos.X = 0;
              }

              if (currentPos.IsNearEqual(thisPos, 0.5))
              {
                ++thisPointsIndex;
              }
              else
              {
                pointsIn4CornerIsSame = false;
              }
            }

            pointsIn4CornerIsSame = true;

            ++otherPointsIndex;
            while (otherPointsIndex < secondDimPoints.Count && pointsIn4CornerIsSame)
            {
              thisPos = secondDimPoints[otherPointsIndex].Position;

              // Reset other coordinates based on the orientation.
              if (_orientation == DimensionOrientation.Above ||
                _orientation == DimensionOrientation.Below)
              {
                thisPos.Y = 0;
              }
              else if (_orientation == DimensionOrientation.LeftToRight ||
                       _orientation == DimensionOrientation.RightToLeft)
              {
                thisPos.X = 0;
              }

              if (currentPos.IsNearEqual(thisPos, 0.5))
              {
                ++otherPointsIndex;
              }
              else
              {
                pointsIn4CornerIsSame = false;
              }
            }
          }
          else
          {
            pointsAreSame = false;
          }
        }

        // Check to see if any of the points has more points at that same position in the
        // second dimension. This check would have been passed if the other.Indices were the number of dimension points.
        if (pointsAreSame)
        {
          if (thisPointsIndex < firstDimPoints.Count)
          {
            // We have more points to the first dimension, so we need to continue counting the points
            // at the current position is we want to see if these points are the exact same dimension
            var thisPos = firstDimPoints[thisPointsIndex].Position;

            // Reset other coordinates based on the orientation.
            if (_orientation == DimensionOrientation.Above ||
              _orientation == DimensionOrientation.Below)
            {
              thisPos.Y = 0;
            }
            else if (_orientation == DimensionOrientation.LeftToRight ||
                     _orientation == DimensionOrientation.RightToLeft)
            {
              thisPos.X = 0;
            }

            while (thisPointsIndex < firstDimPoints.Count && currentPos.IsNearEqual(thisPos, 0.5))
            {
              ++thisPointsIndex;

              if (thisPointsIndex < firstDimPoints.Count)
              {
                thisPos = firstDimPoints[thisPointsIndex].Position;

                // Reset other coordinates based on the orientation.
                if (_orientation == DimensionOrientation.Above ||
                  _orientation == DimensionOrientation.Below)
                {
                  thisPos.Y = 0;
                }
                else if (_orientation == DimensionOrientation.LeftToRight ||
                         _orientation == DimensionOrientation.RightToLeft)
                {
                  thisPos.X = 0;
                }
              }
            }

            if (thisPointsIndex < firstDimPoints.Count)
            {
              // There are still more junk points to this dimension, it means they are not the same
              pointsAreSame = false;
            }
          }
          else if (otherPointsIndex < secondDimPoints.Count)
          {
            // We have more points to the second dimension, so we need to continue counting the points
            // at the current position is we want to see if these points are the exact same dimension
            var thisPos = secondDimPoints[otherPointsIndex].Position;

            // Reset other coordinates based on the orientation.
            if (_orientation == DimensionOrientation.Above ||
              _orientation == DimensionOrientation.Below)
            {
              thisPos.Y = 0;
            }
            else if (_orientation == DimensionOrientation.LeftToRight ||
                     _orientation == DimensionOrientation.RightToLeft)
            {
              thisPos.X = 0;
            }

            while (otherPointsIndex < secondDimPoints.Count && currentPos.IsNearEqual(thisPos, 0.5))
            {
              ++otherPointsIndex;

              if (otherPointsIndex < secondDimPoints.Count)
              {
                thisPos = secondDimPoints[otherPointsIndex].Position;

                // Reset other coordinates based on the orientation.
                if (_orientation == DimensionOrientation.Above ||
                  _orientation == DimensionOrientation.Below)
                {
                  thisPos.Y = 0;
                }
                else if (_orientation == DimensionOrientation.LeftToRight ||
                         _orientation == DimensionOrientation.RightToLeft)
                {
                  thisPos.X = 0;
                }
              }
            }

            if (otherPointsIndex < secondDimPoints.Count)
            {
              // There are still more junk points to this dimension, it means they are not the same
              pointsAreSame = false;
            }
          }
        }
      }
      else
      {
        // Only both-empty counts as equal here, so an empty list never matches a non-empty one.
        pointsAreSame = secondDimPoints.Count < 1 && firstDimPoints.Count < 1;
      }

      return pointsAreSame;
    }

    /// <summary>
    /// The calculate line method works through the list of dimension
    /// points and sets a line for each of the dim points depending on
    /// orientation.
    /// </summary>
    private void CalculateLine()
    {
      // This relies on the axis orientations coming before LeftRaked in the enum. The last item
      // processed sets the shared line.
      if (Orientation < DimensionOrientation.LeftRaked)
      {
        foreach (DimPoint dimPoint in _points)
        {
          if (TryDefinePointLine(dimPoint, Orientation, out LineEquation2 newLine))
          {
            _line = newLine;
          }
        }

        foreach (DimPoint dimPoint in _alternativeLinePoints)
        {
          if (TryDefinePointLine(dimPoint, Orientation, out LineEquation2 newLine))
          {
            _line = newLine;
          }
        }

        foreach (var label in _labels)
        {
          if (TryDefineLabelLine(label, Orientation, out LineEquation2 newLine))
          {
            _line = newLine;
          }
        }
      }

      // For internal dimensions the line runs from the first main point to the last, replacing any
      // line set before.
      if (_orientation == DimensionOrientation.Internal && _points.Count > 0)
      {
        var start = _points[0].Position;
        var end = _points[_points.Count - 1].Position;

        Legacy.CalcLinePointPoint2D(ref _line, start, end);
      }
    }

    /// <summary>
    /// The calculate dim point list calculates the dimensions of all the points in the dim point list.
    /// For final dimension point lines everything is already set, but for intermittent lines we need
    /// to set the dimension and calculate the line from the values.
    /// </summary>
    private void CalculatePointList()
    {
      CalculatePoints(_points);
      CalculateLine();
    }

    /// <summary>
    /// Calculates the dim points, and then the dim line based on those calculations.
    /// </summary>
    private void CalculateSecondPointList()
    {
      CalculatePoints(_alternativeLinePoints);
      CalculateLine();
    }

    /// <summary>
    /// Calculates the dimension points.
    /// </summary>
    /// <param name="dimPoints">points to calculate.</param>
    private void CalculatePoints(List<DimPoint> dimPoints)
    {
      // This walks the points in order and gives each its distance text. The index can jump
      // forward when mid-text points or their clones are inserted, and PostProcessDimPoint
      // advances past runs of equal points.
      if (dimPoints.Count > 0)
      {
        // Toggle points push a reference here and MidText points pop it. While the stack is
        // non-empty, points without a text spot get a generated text point halfway between their
        // neighbours.
        Stack<DimPoint> midTextReferenceDimPoints = new Stack<DimPoint>();

        Vector2 previousPoint = dimPoints[0].RetrieveOriginalPosition(false);
        int dimensionPointIndex = 0;
        while (dimensionPointIndex < dimPoints.Count)
        {
          DimPoint currentDimPoint = dimPoints[dimensionPointIndex];

          // Determines which distance style should be applied
          DistanceStyle distanceStyle = _isDistanceStyleOverruled ?
            _distanceStyle :
            currentDimPoint.DistanceStyle;

          Vector2 startPoint = CalculateStartPoint(
            distanceStyle,
            currentDimPoint,
            dimPoints,
            previousPoint,
            (midTextReferenceDimPoints.Count > 0));

          // Apex, ApexXY and JigRef measure from the point's real origin instead of its recorded
          // original position.
          bool useRealPosition =
              (distanceStyle == DistanceStyle.Apex) ||
              (distanceStyle == DistanceStyle.ApexXY) ||
              (distanceStyle == DistanceStyle.JigRef);

          Vector2 currentPoint;

          if (useRealPosition)
          {
            currentPoint = currentDimPoint.Origin;
          }
          else
          {
            currentPoint = currentDimPoint.RetrieveOriginalPosition(false);
          }

          string text;

          if (currentDimPoint.TextSpot)
          {
            bool isTextRequried; 

            // For Previous, text is dropped when the point has not moved from the previous one
            // along the measured axis, to avoid a zero text. The first point always keeps its
            // text.
            if (distanceStyle == DistanceStyle.Previous && dimensionPointIndex > 0)
            {
              isTextRequried = IsDimensionTextNeeded(startPoint, currentPoint);
            }
            else
            {
              isTextRequried = true;
            }

            // Calculates the distance value
            if (isTextRequried)
            {
              double displayValue = CalculateDistance(startPoint, currentPoint, currentDimPoint.DisplayValue, distanceStyle, useRealPosition);

              // Add a final dimension point to the collection
              string dimensionText = _format;

              // Jig-relative points either add extra vertical and raked points, or mark the
              // measured text with an R suffix through the format pattern.
              if (currentDimPoint.IsJigRelative)
              {
                if (currentDimPoint.DisplayValue == DistanceValue.Horizontal)
                {
                  double verticalDistance = Math.Abs(currentPoint.Y - startPoint.Y);
                  double rakedDistance = Math.Abs(currentPoint.Distance(_apex));
                  CompleteJigReferenceDimensions(currentDimPoint, verticalDistance, rakedDistance, dimPoints, dimensionPointIndex);
                }
                else if (currentDimPoint.DisplayValue == DistanceValue.Measured)
                {
                  dimensionText = "%Distance%R";
                }
              }

              text = CalculateDimensionDistanceString(displayValue, dimensionText, false);
            }
            else
            {
              text = string.Empty;
            }
          }
          else if (midTextReferenceDimPoints.Count > 0)
          {
            text = string.Empty;

            if (IsDimensionTextNeeded(previousPoint, currentPoint))
            {
              // Create a dim point to add to the list
              DimPoint newTextDimPoint = CreateTextDimPoint(currentDimPoint, currentPoint, previousPoint, midTextReferenceDimPoints);

              // Calculate the second coordinate for the distance so we can calculate a distance
              Vector2 secondCoordinate = CalculateEndPoint(distanceStyle, startPoint, currentPoint, previousPoint);

              // Calculates the distance value
              double distanceValue = CalculateDistance(startPoint, secondCoordinate, currentDimPoint.DisplayValue, distanceStyle, useRealPosition);

              // Mid texts below 0.5 are left empty, so no near-zero value is printed between
              // coincident points.
              if (!Tolerance.IsNearZero(distanceValue, 0.5))
              {
                string midText = CalculateDimensionDistanceString(distanceValue, _format, false);
                newTextDimPoint.Text = midText;
              }

              // Finally insert the point in the list in the correct place
              dimensionPointIndex = InsertTextDimPoint(newTextDimPoint, dimPoints, dimensionPointIndex, currentDimPoint.Position);
            }
          }
          else
          {
            text = string.Empty;
          }

          dimensionPointIndex = PostProcessDimPoint(currentDimPoint, dimensionPointIndex, dimPoints, text, midTextReferenceDimPoints);

          // previousPoint always follows the measured position of the point just handled, and
          // never a generated mid-text point.
          previousPoint = currentPoint;
        }
      }
    }

    /// <summary>
    /// This returns the reference point that the current point is measured from, according to the
    /// distance style. Unknown styles measure from the origin.
    /// </summary>
    private Vector2 CalculateStartPoint(DistanceStyle distanceStyle, DimPoint currentDimPoint, List<DimPoint> dimPoints, Vector2 previousPoint, bool isMidTextValue)
    {
      Vector2 startPoint;

      if (distanceStyle == DistanceStyle.Previous)
      {
        // If the value is mid text value, then the start point is actually the previous point to the start point, needs to be calculated based on
        // relative position of these two points in the dimension
        startPoint = previousPoint;
      }
      else if (distanceStyle == DistanceStyle.FirstPosition)
      {
        startPoint = dimPoints[0].RetrieveOriginalPosition(false);
      }
      else if (distanceStyle == DistanceStyle.LastPosition)
      {
        startPoint = dimPoints[dimPoints.Count - 1].RetrieveOriginalPosition(false);
      }
      else if (distanceStyle == DistanceStyle.MinYValue)
      {
        double min = double.MaxValue;
        startPoint = Vector2.Origin;
        foreach (DimPoint point in dimPoints)
        {
          var pointPos = point.RetrieveOriginalPosition(false);
          if (pointPos.Y < min)
          {
            startPoint = pointPos;
            min = pointPos.Y;
          }
        }
      }
      else if (distanceStyle == DistanceStyle.MaxYValue)
      {
        double max = double.MinValue;
        startPoint = Vector2.Origin;
        foreach (DimPoint point in dimPoints)
        {
          var pointPos = point.RetrieveOriginalPosition(false);
          if (pointPos.Y > max)
          {
            startPoint = pointPos;
            max = pointPos.Y;
          }
        }
      }
      else if (distanceStyle == DistanceStyle.Apex)
      {
        startPoint = _apex;
      }
      else if (distanceStyle == DistanceStyle.ApexXY)
      {
        startPoint = Vector2.Origin;
      }
      else if (distanceStyle == DistanceStyle.End)
      {
        var firstPoint = dimPoints[0].RetrieveOriginalPosition(false);
        var lastPoint = dimPoints[dimPoints.Count - 1].RetrieveOriginalPosition(false);

        // End measures from the end nearer the apex when every point lies on one side of it.
        // Otherwise it measures from the apex itself.
        if (firstPoint.X < _apex.X && lastPoint.X < _apex.X)
        {
          startPoint = lastPoint;
        }
        else
        {
          if (lastPoint.X > _apex.X && firstPoint.X > _apex.X)
          {
            startPoint = firstPoint;
          }
          else
          {
            startPoint = _apex;
          }
        }
      }
      else if (distanceStyle == DistanceStyle.HalfApex)
      {
        var currentPosition = currentDimPoint.RetrieveOriginalPosition(false);
        // For a mid-text value, the side of the apex is decided by the midpoint between the
        // previous and current points, not by the current point alone.
        if (isMidTextValue)
        {
          currentPosition = previousPoint + ((currentPosition - previousPoint) / 2);
        }

        // Points within 1.0 of the apex count as the left half, so they measure from the first
        // point.
        if (currentPosition.X < _apex.X ||
          Tolerance.IsNearEqual(currentPosition.X, _apex.X, 1.0))
        {
          startPoint = dimPoints[0].RetrieveOriginalPosition(false);
        }
        else
        {
          startPoint = dimPoints[dimPoints.Count - 1].RetrieveOriginalPosition(false);
        }
      }
      else if (distanceStyle == DistanceStyle.LowerApex)
      {
        startPoint = _lowerApex;
      }
      else if (distanceStyle == DistanceStyle.HalfLowerApex)
      {
        var currentPosition = currentDimPoint.RetrieveOriginalPosition(false);
        if (isMidTextValue)
        {
          currentPosition = previousPoint + ((currentPosition - previousPoint) / 2);
        }

        if (currentPosition.X < _lowerApex.X ||
          Tolerance.IsNearEqual(currentPosition.X, _lowerApex.X, 1.0))
        {
          startPoint = dimPoints[0].RetrieveOriginalPosition(false);
        }
        else
        {
          startPoint = dimPoints[dimPoints.Count - 1].RetrieveOriginalPosition(false);
        }
      }
      else if (distanceStyle == DistanceStyle.JigRef)
      {
        startPoint = _jigRef;
        // This sets a flag on the point as a side effect. CalculatePoints relies on the flag
        // straight afterwards to add jig reference texts.
        currentDimPoint.IsJigRelative = true;
      }
      else
      {
        startPoint = Vector2.Origin;
      }

      return startPoint;
    }

    private bool IsDimensionTextNeeded(Vector2 startPoint, Vector2 currentPoint)
    {
      bool isTextNeeded = true;

      if ((_orientation == DimensionOrientation.Below) ||
        (_orientation == DimensionOrientation.Above))
      {
        // Don't want a zero distance between start and current
        if (Tolerance.IsNearEqual(currentPoint.X, startPoint.X, 0.1))
        {
          isTextNeeded = false;
        }
      }
      else if ((_orientation == DimensionOrientation.LeftToRight) ||
              (_orientation == DimensionOrientation.RightToLeft) ||
               (_orientation == DimensionOrientation.Internal && _internalDistanceOrientation == DistanceValue.Vertical))
      {
        if (Tolerance.IsNearEqual(currentPoint.Y, startPoint.Y, 0.1))
        {
          isTextNeeded = false;
        }
      }

      return isTextNeeded;
    }

    /// <summary>
    /// Horizontal and vertical give signed differences along one axis, and anything else gives the
    /// straight-line length. The sign is dropped unless ShowAbsoluteDistance returns false.
    /// </summary>
    private double CalculateDistance(Vector2 startPoint, Vector2 endPoint, DistanceValue displayValue, DistanceStyle distanceStyle, bool useRealOrigin)
    {
      double distance;
      if (displayValue == DistanceValue.Horizontal)
      {
        distance = endPoint.X - startPoint.X;
      }
      else if (displayValue == DistanceValue.Vertical)
      {
        distance = endPoint.Y - startPoint.Y;
      }
      else
      {
        distance = endPoint.Distance(startPoint);
      }

      if (ShowAbsoluteDistance(distanceStyle, useRealOrigin))
      {
        distance = Math.Abs(distance);
      }

      return distance;
    }

    /// <summary>
    /// A generated text point copies the reference on top of the mid-text stack when there is one.
    /// It has no tick, sits halfway between the two points, and has its off-axis coordinate fixed
    /// according to orientation.
    /// </summary>
    private DimPoint CreateTextDimPoint(DimPoint currentDimPoint, Vector2 currentPoint, Vector2 previousPoint, Stack<DimPoint> midTextReferenceDimPoints)
    {
      DimPoint textDimPoint;
      if (midTextReferenceDimPoints.Count > 0)
      {
        textDimPoint = midTextReferenceDimPoints.Peek().Clone() as DimPoint;
      }
      else
      {
        textDimPoint = new DimPoint(currentDimPoint.Style);
      }

      // Having no tick makes the drawing loop treat this as text only, carried on to the next real
      // tick.
      textDimPoint.HasTickSpot = false;

      // Determine the point
      Vector2 newPosition = previousPoint + ((currentPoint - previousPoint) / 2);

      // Reset other coordinates based on the orientation.
      if ((_orientation == DimensionOrientation.Below) ||
           (_orientation == DimensionOrientation.Above))
      {
        newPosition.Y = 0;
      }
      else if ((_orientation == DimensionOrientation.LeftToRight) ||
               (_orientation == DimensionOrientation.RightToLeft))
      {
        newPosition.X = 0;
      }
      else if (_orientation == DimensionOrientation.Internal && _internalDistanceOrientation == DistanceValue.Vertical)
      {
        newPosition.X = textDimPoint.Position.X;
      }

      textDimPoint.UpdateCoordinatePosition(newPosition);

      return textDimPoint;
    }

    /// <summary>
    /// For non-Previous styles, a point that lies before the start point, or level with it, is
    /// measured to the previous point instead. This keeps mid texts as the span between neighbours.
    /// </summary>
    private Vector2 CalculateEndPoint(DistanceStyle distanceStyle, Vector2 startPoint, Vector2 currentPoint, Vector2 previousPoint)
    {
      Vector2 secondCoordinate = currentPoint;

      if (distanceStyle != DistanceStyle.Previous)
      {
        if ((_orientation == DimensionOrientation.Below) ||
        (_orientation == DimensionOrientation.Above))
        {
          if (currentPoint.X < startPoint.X)
          {
            secondCoordinate = previousPoint;
          }
          else if (Tolerance.IsNearEqual(currentPoint.X, startPoint.X, 0.1))
          {
            // FirstPosition and LastPosition keep the current point even when it is level with the
            // start.
            if (distanceStyle != DistanceStyle.FirstPosition &&
                distanceStyle != DistanceStyle.LastPosition)
            {
              // If they are both the same, we want to use an appropiate previous point 
              secondCoordinate = previousPoint;
            }
          }
        }
        else if ((_orientation == DimensionOrientation.LeftToRight) ||
                  (_orientation == DimensionOrientation.RightToLeft) ||
                  (_orientation == DimensionOrientation.Internal && _internalDistanceOrientation == DistanceValue.Vertical))
        {
          if (currentPoint.Y > startPoint.Y)
          {
            secondCoordinate = previousPoint;
          }
          else if (Tolerance.IsNearEqual(currentPoint.Y, startPoint.Y, 0.1))
          {
            if (distanceStyle != DistanceStyle.FirstPosition &&
                distanceStyle != DistanceStyle.LastPosition)
            {
              // If they are both the same, we want to use an appropriate previous point 
              secondCoordinate = previousPoint;
            }
          }
        }
        else if (currentPoint.X < startPoint.X)
        {
          secondCoordinate = previousPoint;
        }
        else if (Tolerance.IsNearEqual(currentPoint.X, startPoint.X, 0.1) ||
          Tolerance.IsNearEqual(currentPoint.Y, startPoint.Y, 0.1))
        {
          if (distanceStyle != DistanceStyle.FirstPosition &&
            distanceStyle != DistanceStyle.LastPosition)
          {
            if (currentPoint.X == startPoint.X)
            {
              secondCoordinate = previousPoint;
            }
          }
        }
      }

      return secondCoordinate;
    }

    /// <summary>
    /// This searches backwards for the nearest point at a different position, and inserts the text
    /// point just after it. If there is none, it inserts at the start. The current index is moved
    /// forward when the insert lands at or before it.
    /// </summary>
    private static int InsertTextDimPoint(DimPoint textDimPoint, List<DimPoint> dimPoints, int currentIndex, Vector2 currentPosition)
    {
      int lastIndex = dimPoints.Count - 1;
      int searchPosition = currentIndex - 1;
      bool insertThere = false;

      // Work out where to put text between depending on the position and whether actual points are there
      while ((searchPosition >= 0) &&
             (searchPosition < dimPoints.Count) &&
             (!insertThere))
      {
        if (!dimPoints[searchPosition].Position.IsNearEqual(currentPosition, 0.1))
        {
          insertThere = true;

          // We want to insert into this position so inc it
          searchPosition++;

          // An insert next to the last point takes that point's font, so the closing text matches.
          if (searchPosition == lastIndex)
          {
            // Also ensure we take into account the point underneath
            textDimPoint.UpdateFont(dimPoints[searchPosition].LogicalFont);
          }
        }
        else
        {
          // Have to move to a lower point
          searchPosition--;
        }
      }

      if (!insertThere)
      {
        searchPosition = 0;
      }

      dimPoints.Insert(searchPosition, textDimPoint);

      if (searchPosition <= currentIndex)
      {
        currentIndex++;
      }

      return currentIndex;
    }

    /// <summary>
    /// The text is assigned only to the first point of a run. Following points that are not
    /// IsNotEqual to its clone are stepped over with empty text, so duplicates do not repeat the
    /// value.
    /// </summary>
    private static int PostProcessDimPoint(DimPoint currentDimPoint, int dimPointIndex, List<DimPoint> dimPoints, string text, Stack<DimPoint> midTextReferenceDimPoints)
    {
      bool haveBeenThrough = false;

      while (!haveBeenThrough)
      {
        // This clone is the comparison baseline for the run. When the point toggles, it is
        // replaced by a fresh clone that is also pushed as the mid-text reference.
        DimPoint point = currentDimPoint.Clone() as DimPoint;
        currentDimPoint.Text = text;
        text = string.Empty;

        if (currentDimPoint.ToggleMidText == MidTextToggle.Toggle)
        {
          // Add another midpoint reference to the stack
          point = currentDimPoint.Clone() as DimPoint;
          midTextReferenceDimPoints.Push(point);
        }
        else if (currentDimPoint.ToggleMidText == MidTextToggle.MidText &&
          midTextReferenceDimPoints.Count > 0)
        {
          // Remove the top most reference from the stack
          midTextReferenceDimPoints.Pop();
        }

        // Move on one further.
        dimPointIndex++;

        if (dimPointIndex < dimPoints.Count)
        {
          // Move on to next point
          currentDimPoint = dimPoints[dimPointIndex];
          if (currentDimPoint.IsNotEqual(point))
          {
            haveBeenThrough = true;
          }
        }
        else
        {
          haveBeenThrough = true;
        }
      }

      return dimPointIndex;
    }

    /// <summary>
    /// Signs are kept for JigRef always, and for real-origin styles only when the options ask for
    /// negative values.
    /// </summary>
    private bool ShowAbsoluteDistance(DistanceStyle distanceStyle, bool usesRealOrigin)
    {
      return !(
        (distanceStyle == DistanceStyle.JigRef) ||
        (usesRealOrigin && _dimensionOptions.ShowNegativeValues));
    }

    /// <summary>
    /// Up to two clones are inserted after the run of points equal to this one: a raked point
    /// measured from the apex, then a vertical point. They share a new group id, so the collision
    /// logic never moves them.
    /// </summary>
    private void CompleteJigReferenceDimensions(DimPoint dimPoint, double yDistance, double rakedDistance, List<DimPoint> dimPoints, int dimPointIndex)
    {
      if (dimPoint.IsJigRelative)
      {
        bool addExtra =
          (_orientation == DimensionOrientation.Below && !_displayOnlyHorizontalDimension) ||
          (_orientation == DimensionOrientation.Above && !_displyOnlyBCHorizontalDimension);

        if (addExtra)
        {
          // Assign an identifier to all points produced from this jig profile point.
          dimPoint.GroupId = _nextDimPointGroupId;
          // The group counter is static, so ids stay unique across all dimensions in the process.
          ++_nextDimPointGroupId;

          // There is no vertical or raked companion when its distance is within 0.01 of zero.
          if (!Tolerance.IsNearZero(yDistance, 0.01))
          {
            // Calculate position of jig relative points.
            // We need to manually set the position the insert to ensure these occur after the primary
            // dimension point.
            int offsetIndex = dimPointIndex + 1;

            while (offsetIndex < dimPoints.Count &&
              !dimPoints[offsetIndex].IsNotEqual(dimPoint))
            {
              ++offsetIndex;
            }

            if (!Tolerance.IsNearZero(rakedDistance, 0.01))
            {
              // We need a point on the dimension to from the apex to the jig reference, the one drwan may overlap with
              // the primary point and dimension raked description, so will be offset by a little bit to ensure
              // the point is labelled separately.
              DimPoint rakedPoint = dimPoint.Clone() as DimPoint;
              rakedPoint.DisplayValue = DistanceValue.Measured;
              rakedPoint.TextLocation = TextPosition.Default;
              rakedPoint.TextAlignmentLocation = DistanceLocation.Start;
              rakedPoint.TextOrientation = TextOrientation.Horizontal;
              rakedPoint.DistanceStyle = DistanceStyle.Apex;

              dimPoints.Insert(offsetIndex, rakedPoint);
              ++offsetIndex;
            }

            DimPoint verticalPoint = dimPoint.Clone() as DimPoint;
            verticalPoint.DisplayValue = DistanceValue.Vertical;
            verticalPoint.TextLocation = TextPosition.Default;
            verticalPoint.TextOrientation = TextOrientation.Horizontal;
            verticalPoint.TextAlignmentLocation = DistanceLocation.Middle;

            dimPoints.Insert(offsetIndex, verticalPoint);
          }
        }
      }

      return;
    }

    /// <summary>
    /// If there are points in the point collection, then the dimension offset can
    /// be calculated.
    /// If no points and the offset is set then there is an error in the data
    /// or in the reading.
    /// If there are points and the offset is 0 then there is something screwy.
    /// </summary>
    /// <returns>
    /// A Vector with the calculated offset.
    /// </returns>
    private Vector2 CalculateDimensionOffset()
    {
      // The interactive offset moves every point along the movement direction. With no main points
      // there is nothing to move, so the offset is zero.
      Vector2 vector;

      if ((_points.Count > 0) && (InteractivePositionOffset != 0.0))
      {
        vector = MovementDirection * InteractivePositionOffset;
      }
      else
      {
        vector = Vector2.Origin;
      }

      return vector;
    }

    /// <summary>
    /// Finds the offset of a dimpoint.
    /// </summary>
    /// <param name="dimPoint">dimpoint to find externals of.</param>
    /// <param name="outer">outer extent to test.</param>
    /// <returns>Returns the offset needed for this dimension to fit the DimPoint.</returns>
    private double FindOffset(DimPoint dimPoint, double outer)
    {
      double doubleToReturn;
      switch (_orientation)
      {
        case DimensionOrientation.LeftRaked:
        case DimensionOrientation.RightRaked:
          if (_rakedOrientation == RakedPosition.Outside)
          {
            doubleToReturn = Math.Abs(dimPoint.FindExtremity(ExtremityType.OffsetAbove, true).X);
          }
          else
          {
            doubleToReturn = Math.Abs(dimPoint.FindExtremity(ExtremityType.OffsetBelow, true).X);
          }

          break;

        case DimensionOrientation.InternalRaked:
          if (_rakedOrientation == RakedPosition.Outside)
          {
            doubleToReturn = Math.Abs(dimPoint.FindExtremity(ExtremityType.OffsetBelow, true).X);
          }
          else
          {
            doubleToReturn = Math.Abs(dimPoint.FindExtremity(ExtremityType.OffsetAbove, true).X);
          }

          break;

        case DimensionOrientation.Below:
        case DimensionOrientation.BelowWithArrow:
          double thisVector = dimPoint.Position.Y;

          double extremityPoint;
          extremityPoint = dimPoint.FindExtremity(ExtremityType.Bottommost, true).Y;
          if (outer < 0.0 || extremityPoint > outer)
          {
            outer = extremityPoint;
          }

          doubleToReturn = outer - thisVector;
          break;

        case DimensionOrientation.Above:
          double thisVector2 = dimPoint.Position.Y;

          double extremityPoint2;
          extremityPoint2 = dimPoint.FindExtremity(ExtremityType.Topmost, true).Y;
          if (outer < 0.0 || extremityPoint2 < outer)
          {
            outer = extremityPoint2;
          }

          doubleToReturn = thisVector2 - outer;
          break;

        case DimensionOrientation.LeftToRight:
          double thisVector3 = dimPoint.Position.X;

          double extremityPoint3;
          extremityPoint3 = dimPoint.FindExtremity(ExtremityType.Rightmost, true).X;
          if (outer < 0.0 || extremityPoint3 > outer)
          {
            outer = extremityPoint3;
          }

          doubleToReturn = outer - thisVector3;
          break;

        default:

          double thisVector4 = dimPoint.Position.X;

          double extremityPoint4;
          extremityPoint4 = dimPoint.FindExtremity(ExtremityType.Leftmost, true).X;
          if (outer < 0.0 || extremityPoint4 < outer)
          {
            outer = extremityPoint4;
          }

          doubleToReturn = thisVector4 - outer;
          break;
      }

      return doubleToReturn;
    }

    /// <summary>
    /// Resets the point off the line they reference.
    /// </summary>
    /// <param name="dimPoint">dimpoint to reset.</param>
    /// <param name="offset">offset distance to place dimpoint.</param>
    /// <returns>Returns the new position position of the dimpoint.</returns>
    private Vector2 ResetPoint(DimPoint dimPoint, double offset)
    {
      // Axis orientations pin the along-offset coordinate to the near point. Raked orientations
      // drop the point onto its chord, record the foot as a shape limit, then move it out along
      // the perpendicular by the offset.
      Vector2 newPosVector = dimPoint.Position;

      switch (_orientation)
      {
        case DimensionOrientation.Below:
        case DimensionOrientation.BelowWithArrow:
        case DimensionOrientation.Above:
          newPosVector.Y = _nearPoint;
          break;
        case DimensionOrientation.LeftToRight:
        case DimensionOrientation.RightToLeft:
          newPosVector.X = _nearPoint;
          break;
        case DimensionOrientation.RightRaked:
        case DimensionOrientation.LeftRaked:
        case DimensionOrientation.InternalRaked:
          var chordLine = dimPoint.Line;

          LineEquation2 perpLine = new LineEquation2();
          Legacy.CalcLinePerpPoint(ref perpLine, chordLine, newPosVector, 0.0);
          Legacy.IntersectLines(ref newPosVector, perpLine, chordLine);

          _shapeLimits.Add(newPosVector);

          // Lets update the new position depending on whether it is in the positive 
          // quadrant or not.
          double angle = Angle.RadiansToDegrees(Legacy.GetLineAngle(chordLine));

          Vector2 offsetVector;
          // Both raked positions choose the same direction here, and only the chord's quadrant
          // changes it.
          if (_rakedOrientation == RakedPosition.Outside)
          {
            if (angle >= 0.0 && angle <= 90.0)
            {
              offsetVector = new Vector2(1, -1);
            }
            else
            {
              offsetVector = new Vector2(-1, 1);
            }
          }
          else
          {
            if (angle >= 0.0 && angle <= 90.0)
            {
              offsetVector = new Vector2(1, -1);
            }
            else
            {
              offsetVector = new Vector2(-1, 1);
            }
          }

          // The perpendicular's coefficients are swapped to give a direction vector.
          Vector2 perpLineCoordinates = new Vector2(perpLine.Beta, perpLine.Alpha);

          newPosVector += offsetVector * perpLineCoordinates * offset;
          break;
        default:
          newPosVector.Y = _nearPoint;
          break;
      }

      dimPoint.UpdateCoordinatePosition(newPosVector);

      return newPosVector;
    }

    private Vector2 ResetPoint(Label label, double offset)
    {
      Vector2 newPosVector = label.LabelPosition;

      switch (_orientation)
      {
        case DimensionOrientation.Below:
        case DimensionOrientation.BelowWithArrow:
        case DimensionOrientation.Above:
          newPosVector.Y = _nearPoint;
          break;
        case DimensionOrientation.LeftToRight:
        case DimensionOrientation.RightToLeft:
          newPosVector.X = _nearPoint;
          break;
        case DimensionOrientation.RightRaked:
        case DimensionOrientation.LeftRaked:
        case DimensionOrientation.InternalRaked:
          LineEquation2 perpLine = new LineEquation2();
          var chordLine = label.Line;

          Legacy.CalcLinePerpPoint(ref perpLine, chordLine, newPosVector, 0.0);
          Legacy.IntersectLines(ref newPosVector, perpLine, chordLine);

          _shapeLimits.Add(newPosVector);

          double angle = Angle.RadiansToDegrees(Legacy.GetLineAngle(chordLine));

          label.LineAngle = angle;

          label.LabelOrientation = _rakedOrientation;

          // Lets update the new position depending on whether it is in the positive 
          // quadrant or not.
          Vector2 offsetVector;
          if (_rakedOrientation == RakedPosition.Outside)
          {
            if (angle >= 0.0 && angle <= 90.0)
            {
              offsetVector = new Vector2(1, -1);
            }
            else
            {
              offsetVector = new Vector2(-1, 1);
            }
          }
          else
          {
            if (angle >= 0.0 && angle <= 90.0)
            {
              offsetVector = new Vector2(1, -1);
            }
            else
            {
              offsetVector = new Vector2(-1, 1);
            }
          }

          Vector2 perpLineCoordinates = new Vector2(perpLine.Beta, perpLine.Alpha);

          newPosVector += offsetVector * perpLineCoordinates * offset;
          break;
        default:
          newPosVector.Y = _nearPoint;
          break;
      }

      label.LabelPosition = newPosVector;

      return newPosVector;
    }

    /// <summary>
    /// Resets an annotation position.
    /// </summary>
    /// <param name="annotation">annotation to reset.</param>
    /// <returns>Returns the new position vector of this label.</returns>
    private Vector2 ResetPoint(Annotation annotation)
    {
      // Below keeps the top corner and Above the bottom corner, each pinned to the near point.
      // Side and raked orientations leave annotations alone and return the origin.
      Vector2 newPosVector = Vector2.Origin;

      switch (_orientation)
      {
        case DimensionOrientation.Below:
        case DimensionOrientation.BelowWithArrow:
          newPosVector = annotation.FindCorner(true);
          newPosVector.Y = _nearPoint;
          annotation.UpdateCorner(newPosVector, true);
          break;

        case DimensionOrientation.Above:
          newPosVector = annotation.FindCorner(false);
          newPosVector.Y = _nearPoint;
          annotation.UpdateCorner(newPosVector, false);
          break;

        case DimensionOrientation.LeftToRight:
        case DimensionOrientation.RightToLeft:
        case DimensionOrientation.RightRaked:
        case DimensionOrientation.LeftRaked:
        case DimensionOrientation.InternalRaked:
          break;

        default:
          newPosVector = annotation.FindCorner(true);
          newPosVector.Y = _nearPoint;
          annotation.UpdateCorner(newPosVector, true);
          break;
      }

      return newPosVector;
    }

    /// <summary>
    /// Resets the angle position for the given angel dimension.
    /// </summary>
    /// <param name="angleDimension">angleDimension to reset.</param>
    /// <param name="offset">offset distance to place the point.</param>
    /// <returns>Returns the new position of this angle</returns>
    private Vector2 ResetPoint(AngleDim angleDimension, double offset)
    {
      Vector2 newPosVector = angleDimension.AnglePosition;

      switch (_orientation)
      {
        case DimensionOrientation.Below:
        case DimensionOrientation.BelowWithArrow:
        case DimensionOrientation.Above:
          newPosVector.Y = _nearPoint;
          break;
        case DimensionOrientation.LeftToRight:
        case DimensionOrientation.RightToLeft:
          newPosVector.X = _nearPoint;
          break;
        case DimensionOrientation.RightRaked:
        case DimensionOrientation.LeftRaked:
        case DimensionOrientation.InternalRaked:
          LineEquation2 perpLine = new LineEquation2();
          var chordLine = angleDimension.Line;

          Legacy.CalcLinePerpPoint(ref perpLine, chordLine, newPosVector, 0.0);
          Legacy.IntersectLines(ref newPosVector, perpLine, chordLine);

          _shapeLimits.Add(newPosVector);

          double angle = Angle.RadiansToDegrees(Legacy.GetLineAngle(chordLine));

          angleDimension.LineAngle = angle;

          Vector2 offsetVector;

          if (angle >= 0.0 && angle <= 90.0)
          {
            offsetVector = new Vector2(1, -1);
          }
          else
          {
            offsetVector = new Vector2(-1, 1);
          }

          Vector2 perpLineCoordinates = new Vector2(perpLine.Beta, perpLine.Alpha);

          newPosVector += offsetVector * perpLineCoordinates * offset;
          break;
        default:
          newPosVector.Y = _nearPoint;
          break;
      }

      angleDimension.AnglePosition = newPosVector;

      return newPosVector;
    }

    /// <summary>
    /// Draws a dimension line using an optional pen, or a solid pen otherwise.
    /// </summary>
    /// <param name="output">Output where dimension is being drawn to</param>
    /// <param name="lineStartPoint">Start of the line in logical coordinates</param>
    /// <param name="lineEndPoint">End of the line in logical coordinates</param>
    private void DrawDimLine(OutputContext output, Vector2 lineStartPoint, Vector2 lineEndPoint)
    {
      switch (_lineStyle)
      {
        case LineStyle.Wmf:
          output.SelectPen(PenList.Dimension, _lineColour, GetLineThicknessOverride());
          output.MoveToWorldPosition(lineStartPoint);
          output.DrawWorldLineTo(lineEndPoint);

          break;
        case LineStyle.WmfDash:
          // Dot line, smaller.
          output.SelectPen(PenList.Dimension, _lineColour, PenType.Dot, GetLineThicknessOverride());
          output.MoveToWorldPosition(lineStartPoint);
          output.DrawWorldLineTo(lineEndPoint);

          break;
        case LineStyle.Invisible:
          break;
        default:
          // Implicit Solid Line.
          output.SelectPen(PenList.Dimension, _lineColour, GetLineThicknessOverride());
          output.MoveToWorldPosition(lineStartPoint);
          output.DrawWorldLineTo(lineEndPoint);

          break;
      }

      output.SelectStockObject(StockObject.NullPen);
    }

    /// <summary>
    /// Draws an end at the coordinates given.
    /// </summary>
    /// <param name="output">Output context being drawn to.</param>
    /// <param name="lineStartPoint">First coordinate on the line</param>
    /// <param name="lineEndPoint">Second coordinate on the line</param>
    private void DrawLineEnds(OutputContext output, Vector2 lineStartPoint, Vector2 lineEndPoint)
    {
      // Nothing is drawn for a segment under 0.1 long.
      if (!lineStartPoint.IsNearEqual(lineEndPoint, 0.1))
      {
        Vector2 outsidePoint = Vector2.Origin;
        bool hasOutSidePoint = false;

        Vector2 apex;

        switch (_endStyle)
        {
          case EndStyle.Closed:
            DrawArrow(output, lineStartPoint, lineEndPoint, ArrowStyle.AnBoth, _endColour);
            break;

          case EndStyle.LeftClosed:
            DrawArrow(output, lineStartPoint, lineEndPoint, ArrowStyle.AnIn, _endColour);
            break;
          case EndStyle.RightClosed:
            DrawArrow(output, lineStartPoint, lineEndPoint, ArrowStyle.AnOut, _endColour);
            break;
          case EndStyle.LeftDot:
            DrawEndCircle(output, lineStartPoint, true, _endColour);
            break;
          case EndStyle.RightDot:
            DrawEndCircle(output, lineEndPoint, true, _endColour);
            break;
          case EndStyle.Dot:
            DrawEndCircle(output, lineStartPoint, true, _endColour);
            DrawEndCircle(output, lineEndPoint, true, _endColour);
            break;
          case EndStyle.LeftCircle:
            DrawEndCircle(output, lineStartPoint, false, _endColour);
            break;
          case EndStyle.RightCircle:
            DrawEndCircle(output, lineEndPoint, false, _endColour);
            break;
          case EndStyle.Circle:
            DrawEndCircle(output, lineStartPoint, false, _endColour);
            DrawEndCircle(output, lineEndPoint, false, _endColour);
            break;
          case EndStyle.ClosedApex:
            // The arrow goes on the end nearest the apex. When all points lie on one side, the
            // inner end stands in for the apex.
            apex = _apex;

            var firstPoint = _points[0].Position;
            var lastPoint = _points[_points.Count - 1].Position;
            if (_alternativeLinePoints.Count > 0)
            {
              var altFirstPoint = _alternativeLinePoints[0].Position;
              var altLastPoint = _alternativeLinePoints[_alternativeLinePoints.Count - 1].Position;
              if (altFirstPoint.X < firstPoint.X)
              {
                firstPoint = altFirstPoint;
              }

              if (altLastPoint.X > lastPoint.X)
              {
                lastPoint = altLastPoint;
              }
            }

            if (firstPoint.X < apex.X && lastPoint.X < apex.X)
            {
              apex = lastPoint;
            }
            else
            {
              if (lastPoint.X > apex.X && firstPoint.X > apex.X)
              {
                apex = firstPoint;
              }
            }

            if (_orientation == DimensionOrientation.Above ||
              _orientation == DimensionOrientation.Below)
            {
              if (Tolerance.IsNearEqual(apex.X, lineStartPoint.X, 0.1))
              {
                DrawArrow(output, lineStartPoint, lineEndPoint, ArrowStyle.AnIn, _endColour);
              }
              else if (Tolerance.IsNearEqual(apex.X, lineEndPoint.X, 0.1))
              {
                DrawArrow(output, lineStartPoint, lineEndPoint, ArrowStyle.AnOut, _endColour);
              }
            }
            else if ((_orientation == DimensionOrientation.LeftToRight) ||
                      (_orientation == DimensionOrientation.RightToLeft))
            {
              if (Tolerance.IsNearEqual(apex.Y, lineStartPoint.Y, 0.1))
              {
                DrawArrow(output, lineStartPoint, lineEndPoint, ArrowStyle.AnIn, _endColour);
              }
              else if (Tolerance.IsNearEqual(apex.Y, lineEndPoint.Y, 0.1))
              {
                DrawArrow(output, lineStartPoint, lineEndPoint, ArrowStyle.AnOut, _endColour);
              }
            }
            else if (apex.IsNearEqual(lineStartPoint, 0.1))
            {
              DrawArrow(output, lineStartPoint, lineEndPoint, ArrowStyle.AnIn, _endColour);
            }
            else if (apex.IsNearEqual(lineEndPoint, 0.1))
            {
              DrawArrow(output, lineStartPoint, lineEndPoint, ArrowStyle.AnOut, _endColour);
            }

            // A second arrow is always drawn on the end further from the apex. A tie puts it at
            // the start.
            double dist = Legacy.GetDistPointPoint(_apex, lineStartPoint);

            ArrowStyle apexArrowStyle;

            if (Legacy.GetDistPointPoint(_apex, lineEndPoint) > dist)
            {
              apexArrowStyle = ArrowStyle.AnOut;
            }
            else
            {
              apexArrowStyle = ArrowStyle.AnIn;
            }

            DrawArrow(output, lineStartPoint, lineEndPoint, apexArrowStyle, _endColour);
            break;
          case EndStyle.OpenApex:
            apex = _apex;
            firstPoint = _points[0].Position;
            lastPoint = _points[_points.Count - 1].Position;

            if (_alternativeLinePoints.Count > 0)
            {
              var altFirstPoint = _alternativeLinePoints[0].Position;
              var altLastPoint = _alternativeLinePoints[_alternativeLinePoints.Count - 1].Position;
              if (altFirstPoint.X < firstPoint.X)
              {
                firstPoint = altFirstPoint;
              }

              if (altLastPoint.X > lastPoint.X)
              {
                lastPoint = altLastPoint;
              }
            }

            // Open apex picks the outer end instead. With points on both sides it marks both ends.
            if (firstPoint.X < apex.X && lastPoint.X < apex.X)
            {
              apex = firstPoint;
            }
            else
            {
              if (lastPoint.X > apex.X && firstPoint.X > apex.X)
              {
                apex = lastPoint;
              }
              else
              {
                // If we haven't managed to find one, then default to drawing both
                apex = firstPoint;
                outsidePoint = lastPoint;
                hasOutSidePoint = true;
              }
            }

            if (_orientation == DimensionOrientation.Above ||
              _orientation == DimensionOrientation.Below)
            {
              if (Tolerance.IsNearEqual(apex.X, lineStartPoint.X, 0.1))
              {
                DrawArrow(output, lineStartPoint, lineEndPoint, ArrowStyle.AnIn, _endColour);
              }
              else if (Tolerance.IsNearEqual(apex.X, lineEndPoint.X, 0.1))
              {
                DrawArrow(output, lineStartPoint, lineEndPoint, ArrowStyle.AnOut, _endColour);
              }
              else if (hasOutSidePoint)
              {
                if (Tolerance.IsNearEqual(outsidePoint.X, lineStartPoint.X, 0.1))
                {
                  DrawArrow(output, lineStartPoint, lineEndPoint, ArrowStyle.AnIn, _endColour);
                }
                else if (Tolerance.IsNearEqual(outsidePoint.X, lineEndPoint.X, 0.1))
                {
                  DrawArrow(output, lineStartPoint, lineEndPoint, ArrowStyle.AnOut, _endColour);
                }
              }
            }
            else if (_orientation == DimensionOrientation.LeftToRight ||
                      _orientation == DimensionOrientation.RightToLeft)
            {
              if (Tolerance.IsNearEqual(apex.Y, lineStartPoint.Y, 0.1))
              {
                DrawArrow(output, lineStartPoint, lineEndPoint, ArrowStyle.AnIn, _endColour);
              }
              else if (Tolerance.IsNearEqual(apex.Y, lineEndPoint.Y, 0.1))
              {
                DrawArrow(output, lineStartPoint, lineEndPoint, ArrowStyle.AnOut, _endColour);
              }
              else if (hasOutSidePoint)
              {
                if (Tolerance.IsNearEqual(outsidePoint.Y, lineStartPoint.Y, 0.1))
                {
                  DrawArrow(output, lineStartPoint, lineEndPoint, ArrowStyle.AnIn, _endColour);
                }
                else if (Tolerance.IsNearEqual(outsidePoint.Y, lineEndPoint.Y, 0.1))
                {
                  DrawArrow(output, lineStartPoint, lineEndPoint, ArrowStyle.AnOut, _endColour);
                }
              }
            }
            else if (apex.IsNearEqual(lineStartPoint, 0.1))
            {
              DrawArrow(output, lineStartPoint, lineEndPoint, ArrowStyle.AnIn, _endColour);
            }
            else if (apex.IsNearEqual(lineEndPoint, 0.1))
            {
              DrawArrow(output, lineStartPoint, lineEndPoint, ArrowStyle.AnOut, _endColour);
            }
            else if (hasOutSidePoint)
            {
              if (outsidePoint.IsNearEqual(lineStartPoint, 0.1))
              {
                DrawArrow(output, lineStartPoint, lineEndPoint, ArrowStyle.AnIn, _endColour);
              }
              else if (outsidePoint.IsNearEqual(lineEndPoint, 0.1))
              {
                DrawArrow(output, lineStartPoint, lineEndPoint, ArrowStyle.AnOut, _endColour);
              }
            }

            dist = Legacy.GetDistPointPoint(_apex, lineStartPoint);

            // The direction is inverted compared with ClosedApex.
            if (Legacy.GetDistPointPoint(_apex, lineEndPoint) > dist)
            {
              apexArrowStyle = ArrowStyle.AnIn;
            }
            else
            {
              apexArrowStyle = ArrowStyle.AnOut;
            }

            DrawArrow(output, lineStartPoint, lineEndPoint, apexArrowStyle, _endColour);
            break;

          case EndStyle.T:
            DrawEndT(output, lineStartPoint, lineEndPoint, _endColour);
            break;
        }
      }
    }

    private void DrawEndT(OutputContext output, Vector2 firstPoint, Vector2 secondPoint, Colour colour)
    {
      // The tick height is in points. Half of it is used on each side of the line.
      double endHeight = OutputContext.ConvertPointsToLogicalUnits(_tickHeight) / 2.0;

      output.SelectPen(PenList.Dimension, colour);

      output.MoveToWorldPosition(firstPoint);

      LineEquation2 offSetLine = new LineEquation2(), attachingLine = new LineEquation2();
      double slope = Legacy.GetLsegAngle2(firstPoint, secondPoint, 0.5);

      double otherEndToDraw = 1.5;

      // For lines sloping 90 degrees or more, the cross strokes are drawn the other way, so they
      // face outward.
      if ((slope > Math.PI / 2.0 && slope < Math.PI) ||
        Tolerance.IsNearEqual(slope, Math.PI / 2.0, 0.01))
      {
        otherEndToDraw = -1.5;
      }

      if (Legacy.CalcLinePointPoint2(ref attachingLine, firstPoint, secondPoint) > 0)
      {
        Legacy.CalcLinePerpPoint(ref offSetLine, attachingLine, firstPoint, 0.0);
        Vector2 offsetCoordinates = new Vector2(offSetLine.Beta, offSetLine.Alpha);

        // Create a position at point
        Vector2 chkPos = offsetCoordinates * endHeight * -1;
        output.DrawWorldPointLine(firstPoint, chkPos.X, chkPos.Y);

        chkPos = offsetCoordinates * endHeight;
        output.DrawWorldPointLine(firstPoint, chkPos.X, chkPos.Y);

        output.MoveToWorldPosition(firstPoint);

        // Draw cross line
        Vector2 perpLineCoordinates = new Vector2(attachingLine.Beta, attachingLine.Alpha);
        chkPos = perpLineCoordinates * otherEndToDraw * endHeight;
        output.DrawWorldPointLine(firstPoint, chkPos.X, chkPos.Y);

        // move to second point
        output.MoveToWorldPosition(secondPoint);

        // Draw the second off-set line
        Legacy.CalcLinePerpPoint(ref offSetLine, attachingLine, secondPoint, 0.0);
        offsetCoordinates = new Vector2(offSetLine.Beta, offSetLine.Alpha);

        // rotate the point
        chkPos = offsetCoordinates * endHeight * -1;
        output.DrawWorldPointLine(secondPoint, chkPos.X, chkPos.Y);

        chkPos = offsetCoordinates * endHeight;
        output.DrawWorldPointLine(secondPoint, chkPos.X, chkPos.Y);

        output.MoveToWorldPosition(secondPoint);

        chkPos = perpLineCoordinates * endHeight * otherEndToDraw * -1;
        output.DrawWorldPointLine(secondPoint, chkPos.X, chkPos.Y);
      }

      output.SelectStockObject(StockObject.NullPen);
    }

    private void DrawEndCircle(OutputContext output, Vector2 centre, bool isFilled, Colour colour)
    {
      Brush dimBrush = new SolidBrush(colour);
      output.SelectPen(PenList.Dimension, colour);

      if (isFilled)
      {
        output.CurrentBrush = dimBrush;
      }

      // The radius is a fifth of the arrow length, in points, adjusted for world scale. With the
      // default length of 5 it is one point.
      double sideSpan = OutputContext.LogicalUnitsPerPoint * ((_arrowLength / 5.0) / output.EffectiveWorldUnitsScale);

      output.DrawWorldEllipse(
        centre.X - sideSpan,
        centre.Y + sideSpan,
        centre.X + sideSpan,
        centre.Y - sideSpan);

      output.SelectStockObject(StockObject.NullPen);
      output.SelectStockObject(StockObject.NullBrush);
    }

    private void DrawArrowHead(OutputContext output, Vector2 startPoint, Vector2 endPoint, double width, double height, Colour colour)
    {
      Brush arrowBrush = new SolidBrush(colour);
      Vector2Collection arrowHead = new Vector2Collection();
      Brush currentBrush = output.CurrentBrush;
      output.CurrentBrush = arrowBrush;

      output.SelectPen(PenList.Dimension, colour);

      arrowHead.Add(startPoint);
      // The head width scales with the shaft by height over width. For example, a shaft of 5 with
      // width 15 and height 5 gives half-width offsets a third of the shaft.
      var deltaUnitVector = ((endPoint - startPoint) * height) / width;
      arrowHead.Add(new Vector2(endPoint.X - deltaUnitVector.Y, endPoint.Y + deltaUnitVector.X));
      arrowHead.Add(new Vector2(endPoint.X + deltaUnitVector.Y, endPoint.Y - deltaUnitVector.X));
      arrowHead.Add(startPoint);

      output.DrawWorldPolygon(arrowHead);

      output.SelectStockObject(StockObject.NullPen);
      output.CurrentBrush = currentBrush;
    }

    private void DrawArrow(OutputContext output, Vector2 startPoint, Vector2 endPoint, ArrowStyle arrowStyle, Colour colour)
    {
      var halfDelta = (endPoint - startPoint) / 2;
      var delta = (endPoint - startPoint);

      var upperNo = output.ConvertPointsToWorldUnits(_arrowWidth);
      var lowerNo = output.ConvertPointsToWorldUnits(_arrowLength);

      double magnitude = delta.Magnitude;

      // A zero-length segment gives a zero vector, which avoids dividing by zero.
      double factor = magnitude > 0.0 ? lowerNo / magnitude : 0.0;
      Vector2 unitVector = delta * factor;

      Vector2 arrowEnd;
      switch (arrowStyle)
      {
        case ArrowStyle.AnIn:
          // Make sure the arrowhead is small, not a massive blob
          if (System.Math.Abs(unitVector.X) > System.Math.Abs(halfDelta.X))
          {
            unitVector.X = halfDelta.X * 0.8;
          }

          if (System.Math.Abs(unitVector.Y) > System.Math.Abs(halfDelta.Y))
          {
            unitVector.Y = halfDelta.Y * 0.8;
          }

          arrowEnd = startPoint + unitVector;
          DrawArrowHead(output, startPoint, arrowEnd, upperNo, lowerNo, colour);
          break;
        case ArrowStyle.AnOut:
          // Make sure the arrowhead is small, not a massive blob
          if (System.Math.Abs(unitVector.X) > System.Math.Abs(halfDelta.X))
          {
            unitVector.X = halfDelta.X * 0.8;
          }

          if (System.Math.Abs(unitVector.Y) > System.Math.Abs(halfDelta.Y))
          {
            unitVector.Y = halfDelta.Y * 0.8;
          }

          arrowEnd = endPoint - unitVector;
          DrawArrowHead(output, endPoint, arrowEnd, upperNo, lowerNo, colour);
          break;
        default:
          // Make sure the arrowhead is small, not a massive blob
          if (System.Math.Abs(unitVector.X) > System.Math.Abs(halfDelta.X))
          {
            unitVector.X = halfDelta.X * 0.8;
          }

          if (System.Math.Abs(unitVector.Y) > System.Math.Abs(halfDelta.Y))
          {
            unitVector.Y = halfDelta.Y * 0.8;
          }

          arrowEnd = startPoint + unitVector;
          DrawArrowHead(output, startPoint, arrowEnd, upperNo, lowerNo, colour);

          arrowEnd = endPoint - unitVector;
          DrawArrowHead(output, endPoint, arrowEnd, upperNo, lowerNo, colour);
          break;
      }

      // The pen is left at the end point for the next line.
      output.MoveToWorldPosition(endPoint);
    }

    /// <summary>
    /// Each later point is compared with every earlier one and moved until it clears. After a
    /// clash, following points at the same spot with the same text copy its final text placement
    /// and are skipped.
    /// </summary>
    private void CheckPointCollisions(List<DimPoint> dimPoints, OutputContext output)
    {
      // Calculate everything then check through from index 1 to its length -1
      for (int i = 1; i < dimPoints.Count; ++i)
      {
        int evasionMethodLevel;

        // Start with index 0 and loop to the start of the list.
        for (int j = 0; (j != i) && (i < dimPoints.Count); ++j)
        {
          bool continueEvasion = true;

          // Move the previous point back to its minimum value
          evasionMethodLevel = (int)PointEvasionMethodLevel.HardClear;

          DimPoint thisPoint = dimPoints[i];
          DimPoint lastPoint = dimPoints[j];

          bool haveCollision = IsPolygonOverlap(lastPoint, thisPoint);

          if (haveCollision)
          {
            while (haveCollision && continueEvasion)
            {
              continueEvasion = MovePoint(thisPoint, ref evasionMethodLevel, lastPoint);
              thisPoint.RecalculateText(output);
              haveCollision = IsPolygonOverlap(lastPoint, thisPoint);
            }

            // Do a final check to see if any of the points have another point directly below it. If so, keep moving that point
            for (int l = i + 1; l < dimPoints.Count; ++l)
            {
              DimPoint finalPoint = dimPoints[l];
              bool nearlyEqualPos = finalPoint.Position.IsNearEqual(thisPoint.Position, 0.5);
              string finalPointText = finalPoint.Text;
              string thisPointText = thisPoint.Text;

              if (nearlyEqualPos && string.Compare(finalPointText, thisPointText, true) == 0)
              {
                finalPoint.TextLocation = thisPoint.TextLocation;
                finalPoint.TextOrientation = thisPoint.TextOrientation;
                finalPoint.RecalculateText(output);
                // i jumps forward to the copied duplicate, so the outer loop resumes after the
                // duplicates.
                i = l;
              }
              else
              {
                break;
              }
            }
          }
        }
      }
    }

    private void ArrangeLabels(OutputContext output, Shape mainShape, DiagramOptions options)
    {
      if (!SingleLineLabelShift(output))
      {
        // Optional alternate label layouts may be requested.
        if (
          options?.PreferSingleLineLabels == true &&
          StretchedSingleLineLabelShift(output, mainShape, options))
        {
          return;
        }
        else
        {
          MultiLineLabelShift(output);
        }
      }
    }

    /// <summary>
    /// This returns how far along the line the second label must move to clear the first. The
    /// corners compared and the sign depend on whether the line rises, falls, or is axis-aligned.
    /// </summary>
    private double DefineOverlapDistance(Label firstLabel, Label secondLabel)
    {
      double doubleToReturn = 0.0;

      if ((_line.Alpha > 0 && _line.Beta > 0) || (_line.Alpha < 0 && _line.Beta < 0))
      {
        Vector2 firstExtremity = new Vector2(firstLabel.FindExtremity(ExtremityType.Rightmost).X,
          firstLabel.FindExtremity(ExtremityType.Topmost).Y);
        Vector2 secondExtremity = new Vector2(secondLabel.FindExtremity(ExtremityType.Leftmost).X,
          secondLabel.FindExtremity(ExtremityType.Bottommost).Y);

        Vector2 vector = new Vector2(Math.Abs(firstExtremity.X - secondExtremity.X), Math.Abs(firstExtremity.Y - secondExtremity.Y));
        Vector2 vector2 = new Vector2(Math.Abs(_line.Beta), Math.Abs(_line.Alpha));
        Vector2 vector3 = vector / vector2;

        // This is negative for lines where Alpha and Beta have the same sign, so the shift runs
        // the other way along the line.
        doubleToReturn = vector3.X < vector3.Y ? -vector3.X : -vector3.Y;
      }
      else if (Tolerance.IsNearZero(_line.Alpha, 0.01) ||
        Tolerance.IsNearZero(_line.Beta, 0.01))
      {
        double firstExtremity = firstLabel.FindExtremity(ExtremityType.Rightmost).X;
        double secondExtremity = secondLabel.FindExtremity(ExtremityType.Leftmost).X;

        doubleToReturn = (Math.Abs(firstExtremity - secondExtremity) / Math.Abs(_line.Beta));
      }
      else
      {
        Vector2 firstExtremity = new Vector2(firstLabel.FindExtremity(ExtremityType.Rightmost).X, firstLabel.FindExtremity(ExtremityType.Bottommost).Y);
        Vector2 secondExtremity = new Vector2(secondLabel.FindExtremity(ExtremityType.Leftmost).X, secondLabel.FindExtremity(ExtremityType.Topmost).Y);

        Vector2 vector = new Vector2(Math.Abs(firstExtremity.X - secondExtremity.X), Math.Abs(firstExtremity.Y - secondExtremity.Y));
        Vector2 vector2 = new Vector2(Math.Abs(_line.Beta), Math.Abs(_line.Alpha));
        Vector2 vector3 = vector / vector2;

        doubleToReturn = Math.Min(vector3.X, vector3.Y);
      }

      return doubleToReturn;
    }

    /// <summary>
    /// This repeats overlap passes until a pass moves nothing, up to 10 passes. It returns false
    /// when the limit is hit, meaning the labels could not be separated.
    /// </summary>
    private bool SpaceLabelsAlongLine(List<Label> labels, OutputContext output)
    {
      bool success = true;

      int loopCount = 0;
      while (success && loopCount < 10)
      {
        success = false;

        for (int i = 0; i < labels.Count; i++)
        {
          Label thisLabel = labels[i];
          for (int j = 0; j != i; j++)
          {
            if (j != i)
            {
              Label lastLabel = labels[j];
              if (IsLabelOverlap(thisLabel, lastLabel))
              {
                double distOut = DefineOverlapDistance(lastLabel, thisLabel);

                // Overlaps of 1.0 or less are tolerated, so tiny rounding overlaps do not cause
                // endless passes.
                if (Math.Abs(distOut) > 1.0)
                {
                  ShiftLabelAlong(thisLabel, OutputContext.LogicalUnitsPerPoint / output.EffectiveWorldUnitsScale, distOut);
                  thisLabel.RecalculateLabel(output);
                  success = true;
                }
              }
            }
          }
        }

        ++loopCount;
      }

      return (loopCount < 10);
    }

    /// <summary>
    /// This resets all label offsets. Each label's along-line extent is subtracted from the
    /// end-to-end distance, and labels are spaced along the line only when that leaves room.
    /// Otherwise it succeeds only for zero or one label.
    /// </summary>
    private bool SingleLineLabelShift(OutputContext output)
    {
      Vector2 firstPoint;
      Vector2 secondPoint;
      double originalDistance;
      double separations;
      bool success;

      foreach (Label label in _labels)
      {
        label.LabelOffset = Vector2.Origin;
        label.RecalculateLabel(output);
      }

      firstPoint = _labels[0].LabelPosition;
      secondPoint = _labels[_labels.Count - 1].LabelPosition;
      originalDistance = Legacy.GetDistPointPoint(firstPoint, secondPoint);
      separations = 0.0;

      foreach (Label label in _labels)
      {
        // Recalculate the separation distance between the two most recently checks actual labels.
        double currentSeparation = 0.0;
        double heightDim = label.FindExtremity(ExtremityType.Topmost).Y - label.FindExtremity(ExtremityType.Bottommost).Y;

        // With a flat or vertical line, 888800000.0 stands in for an unbounded separation, so the
        // Min falls back to the previous label's width term.
        currentSeparation = Math.Min(Tolerance.IsNearZero(_line.Alpha, 0.001) ? 888800000.0 : Math.Abs(heightDim / _line.Alpha), separations);
        originalDistance -= currentSeparation;

        double widthDim = label.FindExtremity(ExtremityType.Rightmost).X - label.FindExtremity(ExtremityType.Leftmost).X;
        separations = Tolerance.IsNearZero(_line.Beta, 0.001) ? 888800000.0 : Math.Abs(widthDim / _line.Beta);
      }

      // We need to adjust the label starting positions?
      if (originalDistance > 0.0)
      {
        success = SpaceLabelsAlongLine(_labels, output);
      }
      else
      {
        success = _labels.Count <= 1;
      }

      return success;
    }

    /// <summary>
    /// This only runs for horizontal lines. The span is widened to horizontal members at each
    /// label's joint. Labels are evenly gapped when they fit, or centred with no gap when they
    /// exceed the span by less than three of the longest labels. Otherwise it gives up.
    /// </summary>
    private bool StretchedSingleLineLabelShift(OutputContext output, Shape mainShape, DiagramOptions options)
    {
      // Return just now if the dims are not horizontal
      if (!Tolerance.IsNearZero(_line.Alpha, 0.01))
        return false;

      // Find the extremities of the dimensions
      double startDimX = _labels[0].LabelPosition.X;
      double endDimX = _labels[_labels.Count - 1].LabelPosition.X;
      double totalLabelsSize = 0.0;
      double maxLabelLength = 0.0;

      foreach (Label label in _labels)
      {
        label.LabelOffset = Vector2.Origin;
        label.RecalculateLabel(output);

        // Watch out for ridges, get the actual referenced joint and see if
        // there are other (horizontal) member extent we can use to span the dims
        if (label.JointId != -1)
        {
          Joint joint = mainShape.FindJoint(label.JointId);

          if (joint != null)
          {
            foreach (string memberId in joint.MemberIds)
            {
              Member member;

              if (!mainShape.TryFindMemberById(memberId, out member) || !member.IsHorizontal())
              {
                continue;
              }

              startDimX = Math.Min(startDimX, member.GetExtremity(ExtremityType.Leftmost).X);
              endDimX = Math.Max(endDimX, member.GetExtremity(ExtremityType.Rightmost).X);
            }
          }

          label.DrawLeaderLine = options?.ShowLabelLines ?? false;
          label.StrechedLayoutLeaderLine = false;
        }

        // Prepare the calculations
        double currentLabelLength = label.FindExtremity(ExtremityType.Rightmost).X - label.FindExtremity(ExtremityType.Leftmost).X;
        totalLabelsSize += currentLabelLength;
        maxLabelLength = Math.Max(maxLabelLength, currentLabelLength);
      }

      double spanX = endDimX - startDimX;
      double gap;

      // We need to adjust the label starting positions depending on the gap
      if (Tolerance.IsLessThan(totalLabelsSize, spanX, 0.01))
      {
        // The gap is shared between labels and both ends. For example, a span of 100 with labels
        // totalling 70 and three labels gives a gap of 7.5.
        gap = (spanX - totalLabelsSize) / (_labels.Count + 1);
      }
      else if (Tolerance.IsLessThan(totalLabelsSize, (spanX + 3.0 * maxLabelLength), 0.01))
      {
        gap = 0;
        // Centring the overflow moves the start left by half the excess. Labels totalling 130 on a
        // span of 100 start 15 earlier.
        startDimX -= (totalLabelsSize - spanX) / 2.0;
      }
      else
      {
        // There isn't enough space for this layout
        return false;
      }

      // And then adjust the Label's x values to the new start point
      SpaceLabelsFromStartX(startDimX, gap, output);
      return true;
    }

    /// <summary>
    /// Labels are placed left to right, each starting a gap after the previous one's right edge.
    /// Every placed label is forced to draw a stretched leader line.
    /// </summary>
    private void SpaceLabelsFromStartX(double startX, double gap, OutputContext output)
    {
      double distOut;
      double curX = startX + gap;

      // Now shift the labels to their place
      double scale = OutputContext.LogicalUnitsPerPoint / output.EffectiveWorldUnitsScale;

      foreach (Label label in _labels)
      {
        distOut = curX - label.FindExtremity(ExtremityType.Leftmost).X;

        ShiftLabelAlong(label, scale, distOut);
        label.RecalculateLabel(output);

        double currentLabelLength = label.FindExtremity(ExtremityType.Rightmost).X - label.FindExtremity(ExtremityType.Leftmost).X;
        curX += currentLabelLength + gap;

        label.DrawLeaderLine = true;
        label.StrechedLayoutLeaderLine = true;
      }
    }

    /// <summary>
    /// Labels are pushed to a higher level whenever they overlap the last kept label on their
    /// level. Each level is then offset from the line by the accumulated heights of the levels
    /// below it.
    /// </summary>
    private void MultiLineLabelShift(OutputContext output)
    {
      // Multiline label shift.
      Dictionary<int, List<Label>> levelLabels = new Dictionary<int, List<Label>>();

      // put all labels into the first level
      levelLabels.Add(0, new List<Label>(_labels));

      int lastLevel = 0;
      for (int level = 0; level <= lastLevel; level++)
      {
        // arrange labels horizontally such that there are no overlaps
        bool firstLabelOnLeftHandSide = true;
        int previousLabel = -1;
        List<Label> currentLevelLabels = levelLabels[level];

        for (int i = 0; i < currentLevelLabels.Count; ++i)
        {
          bool overlaps = false;
          if (firstLabelOnLeftHandSide)
          {
            firstLabelOnLeftHandSide = false;
          }
          else
          {
            Label thisLabel = currentLevelLabels[i];
            Label lastLabel = currentLevelLabels[previousLabel];
            overlaps = IsLabelOverlap(lastLabel, thisLabel);

            if (overlaps)
            {
              lastLevel = level + 1;

              List<Label> labelList;
              if (levelLabels.TryGetValue(lastLevel, out labelList))
              {
                labelList.Add(thisLabel);
              }
              else
              {
                labelList = new List<Label>();
                labelList.Add(thisLabel);

                levelLabels.Add(lastLevel, labelList);
              }

              // delete this label from this level
              currentLevelLabels.RemoveAt(i);
            }
          }

          if (!overlaps)
          {
            previousLabel = i;
          }
          else
          {
            // After a removal the index steps back to the last kept label. The increment then
            // lands on the label that slid into the removed slot.
            i = previousLabel;
          }
        }
      }

      // Above and internal raked dimensions stack levels upward, and the rest stack downward.
      bool stackUp = _orientation == DimensionOrientation.Above ||
        _orientation == DimensionOrientation.InternalRaked;

      if (levelLabels.Count > 1)
      {
        double verticalDistance = 0.0;

        // arrange labels vertically
        for (int level = 0; level <= lastLevel; level++)
        {
          // find max height of labels at this level
          double maxHeight = 0;

          foreach (Label pActiveLabel in levelLabels[level])
          {
            double currentHeight = pActiveLabel.CalculateHeight(_orientation);

            if (currentHeight > maxHeight)
            {
              maxHeight = currentHeight;
            }

            if (verticalDistance > 0.0)
            {
              ShiftLabel(pActiveLabel, verticalDistance, stackUp);
              pActiveLabel.RecalculateLabel(output);
            }
          }

          // Add a little bit extra to ensure label doesn't touch another label overlapping underneath.
          verticalDistance += (maxHeight * output.WorldUnitsScale) + (0.25 * OutputContext.LogicalUnitsPerPoint);
        }
      }
    }

    /// <summary>
    /// The label offset is set to the displacement, in points, between its foot on the line and the
    /// matching spot on a parallel line the given distance away. It does nothing when the line is
    /// all zero.
    /// </summary>
    private bool ShiftLabel(Label label, double distance, bool isDown)
    {
      bool success = false;
      LineEquation2 perpLabelLine = new LineEquation2();
      LineEquation2 unDownsedLineLine = new LineEquation2();

      if (!Tolerance.IsNearZero(_line.Alpha, 0.01) ||
        !Tolerance.IsNearZero(_line.Beta, 0.01) ||
        !Tolerance.IsNearZero(_line.Distance, 0.01))
      {
        if (!isDown)
        {
          distance *= -1;
        }

        // Establish the perpendicular of Picked Point from Line
        Vector2 labelPosition = label.CalculateLabelOffsetPosition();

        Legacy.CalcLinePerpPoint(ref perpLabelLine, _line, labelPosition, 0.0);

        // Establish a line the given distance away from the line
        Legacy.CalcLineAbove(ref unDownsedLineLine, _line, distance);

        // Intersect point and line to establish closest position
        Vector2 undowsedPosition = Vector2.Origin;
        if (Legacy.IntersectLines(ref undowsedPosition, unDownsedLineLine, perpLabelLine))
        {
          Vector2 rawLabelPosition = Vector2.Origin;
          Legacy.CalcLinePerpPoint(ref perpLabelLine, _line, label.LabelPosition, 0.0);

          // Establish point on dimension line
          if (Legacy.IntersectLines(ref rawLabelPosition, perpLabelLine, _line))
          {
            success = true;

            // Establish difference between the points and set as the Text Offset
            Vector2 delta = (undowsedPosition - rawLabelPosition) / OutputContext.LogicalUnitsPerPoint;
            label.LabelOffset = delta;
          }
        }
      }

      return success;
    }

    /// <summary>
    /// The label offset is set to a slide of the given distance along the dimension line, divided
    /// by the scale. Internal dimensions slide along a vertical line through the label instead.
    /// </summary>
    private bool ShiftLabelAlong(Label label, double scale, double distance)
    {
      bool success = false;

      LineEquation2 perpLine = new LineEquation2();

      if (Orientation == DimensionOrientation.Internal)
      {
        // For vertical dimensions (only those, this won't affect horizontal labels), we stash the dimension line in the possition.
        Legacy.CalcLineVert(ref perpLine, label.LabelPosition.X);
      }
      else
      {
        perpLine = _line;
      }

      if (!Tolerance.IsNearZero(_line.Alpha, 0.01) ||
        !Tolerance.IsNearZero(_line.Beta, 0.01))
      {
        // Establish the perpendicular of Picked Point from Line
        Vector2 labelPosition = label.CalculateLabelOffsetPosition(scale);

        LineEquation2 halfLine = new LineEquation2();
        Legacy.CalcLinePerpPoint(ref halfLine, perpLine, labelPosition, 0.0);

        // Establish a line the given distance along
        LineEquation2 postLineMovement = new LineEquation2();
        Legacy.CalcLineAbove(ref postLineMovement, halfLine, distance);

        // Intersect point and line to establish closest position
        Vector2 movedLabelPosition = Vector2.Origin;
        if (Legacy.IntersectLines(ref movedLabelPosition, postLineMovement, perpLine))
        {
          Vector2 rawLabelPosition = Vector2.Origin;
          Legacy.CalcLinePerpPoint(ref halfLine, perpLine, label.LabelPosition, 0.0);

          // Establish point on dimension line
          if (Legacy.IntersectLines(ref rawLabelPosition, halfLine, perpLine))
          {
            success = true;

            // Establish difference between the points and set as the Text Offset
            Vector2 delta = (movedLabelPosition - rawLabelPosition) / scale;
            label.LabelOffset = delta;
          }
        }
      }

      return success;
    }

    private bool ShiftLabelRight(Label label, double scale)
    {
      double positiveSign = -1.0;

      LineEquation2 lineEquation = label.Line;

      if (((lineEquation.Alpha > 0.0) || Tolerance.IsNearZero(lineEquation.Alpha, 0.01)) && lineEquation.Beta < 0.0)
      {
        positiveSign = 1.0;
      }
      else if (lineEquation.Alpha < 0.0 && lineEquation.Beta > 0.0)
      {
        positiveSign = 1.0;
      }

      // A fifth of the label width, from polygon corners 3 and 0, is the step size. The sign is
      // chosen so that right means forward for the line direction.
      double shiftedDistance = positiveSign * ((label.Polygon[3].X - label.Polygon[0].X) / 5.0);

      return ShiftLabelAlong(label, scale, shiftedDistance);
    }

    private bool ShiftLabelLeft(Label label, double scale)
    {
      double negativeSign = 1.0;
      LineEquation2 leqn = label.Line;

      if (((leqn.Alpha > 0.0) || Tolerance.IsNearZero(leqn.Alpha, 0.01)) && leqn.Beta < 0.0)
      {
        negativeSign = -1.0;
      }
      else if (leqn.Alpha < 0.0 && leqn.Beta > 0.0)
      {
        negativeSign = -1.0;
      }

      double distOut = negativeSign * ((label.Polygon[3].X - label.Polygon[0].X) / 5.0);

      return ShiftLabelAlong(label, scale, distOut);
    }

    /// <summary>
    /// Each point takes half the separation vector, in opposite directions. For example, points 10
    /// apart move 5 each, which doubles the gap.
    /// </summary>
    private bool ShiftDimPoint(DimPoint pointToShift, DimPoint endShiftingPoint)
    {
      var delta = (pointToShift.Position - endShiftingPoint.Position) / 2.0;

      pointToShift.AntiCollisionOffset = pointToShift.AntiCollisionOffset + delta;
      endShiftingPoint.AntiCollisionOffset = endShiftingPoint.AntiCollisionOffset - delta;

      return true;
    }

    /// <summary>
    /// This moves the point to where the line through text corners 5 and 4 crosses the segment from
    /// the first main point to the last. It fails when that line is degenerate or misses the
    /// segment.
    /// </summary>
    private bool ShiftPointRight(DimPoint dimPoint)
    {
      Vector2 originalPos = dimPoint.Position;

      bool success = false;

      Vector2 dp3 = dimPoint.Points[5];
      Vector2 dp4 = dimPoint.Points[4];
      Vector2 firstPoint = _points[0].Position;
      Vector2 lastPoint = _points[_points.Count - 1].Position;
      LineEquation2 lineToIntersectWith = new LineEquation2();
      Vector2 newPosVector = Vector2.Origin;

      if (Legacy.CalcLinePointPoint2(ref lineToIntersectWith, dp3, dp4) > 0 &&
        Legacy.IntersectLineLseg(ref newPosVector, firstPoint, lastPoint, lineToIntersectWith))
      {
        success = true;

        Vector2 delta = newPosVector - originalPos;
        Vector2 existingOffset = dimPoint.AntiCollisionOffset;
        dimPoint.AntiCollisionOffset = existingOffset + delta;
      }

      return success;
    }

    private void FlipTextDirection(DimPoint dimPoint)
    {
      TextOrientation newOrientation = dimPoint.TextOrientation;
      if (newOrientation == TextOrientation.Horizontal)
      {
        newOrientation = TextOrientation.VerticalRight;
      }
      else
      {
        newOrientation = TextOrientation.Horizontal;
      }

      dimPoint.TextOrientation = newOrientation;
    }

    private void FlipTextLocation(DimPoint dimPoint)
    {
      TextPosition newTextLocation = dimPoint.TextLocation;
      if (newTextLocation == TextPosition.Default)
      {
        newTextLocation = TextPosition.Alternate;
      }
      else
      {
        newTextLocation = TextPosition.Default;
      }

      dimPoint.TextLocation = newTextLocation;
    }

    private bool MovePoint(DimPoint dimPoint, ref int evasionMethodLevel)
    {
      return MovePoint(dimPoint, ref evasionMethodLevel, null);
    }

    /// <summary>
    /// The evasion level is a ladder: flip the text side, then up to four shifts, then reset and
    /// flip orientation, then hard flip. Each call takes one step and advances the level. The
    /// result is false when the ladder is exhausted, or when a grouped point must not move.
    /// </summary>
    private bool MovePoint(DimPoint dimPoint, ref int evasionMethodLevel, DimPoint finalDimensionPoint)
    {
      bool success = false;

      // If the point is in a group then it should NOT be moved.
      if (dimPoint.GroupId < 1)
      {
        // Attempt to shift the text slightly
        success = true;
        switch (evasionMethodLevel)
        {
          case (int)PointEvasionMethodLevel.HardClear:
            {
              // Flipping the text side only applies to one-sided dimensions, because with two
              // sides the other side is taken.
              if (_numberOfSides < 2)
              {
                if (dimPoint.TextOrientation == TextOrientation.VerticalRight)
                {
                  FlipTextLocation(dimPoint);
                }
              }

              evasionMethodLevel++;
              break;
            }

          case (int)PointEvasionMethodLevel.SoftClear:
            {
              if (_numberOfSides < 2)
              {
                if (dimPoint.TextOrientation == TextOrientation.VerticalRight)
                {
                  FlipTextLocation(dimPoint);
                }
              }

              evasionMethodLevel++;
              break;
            }

          case (int)PointEvasionMethodLevel.ShiftRight:
          case (int)PointEvasionMethodLevel.ShiftRight + 1:
          case (int)PointEvasionMethodLevel.ShiftRight + 2:
          case (int)PointEvasionMethodLevel.ShiftRight + 3:
            {
              // When there is a partner point, the two are pushed apart symmetrically. Otherwise
              // the point is slid along the main line.
              if (finalDimensionPoint != null)
              {
                ShiftDimPoint(dimPoint, finalDimensionPoint);
              }
              else
              {
                ShiftPointRight(dimPoint);
              }

              evasionMethodLevel++;
              break;
            }

          case (int)PointEvasionMethodLevel.MidClear:
            {
              // Remove any shifting we may have applied
              dimPoint.AntiCollisionOffset = Vector2.Origin;

              if (dimPoint.TextOrientation != TextOrientation.Horizontal && dimPoint.GroupId < 1)
              {
                FlipTextDirection(dimPoint);
              }
              else
              {
                success = false;
              }

              evasionMethodLevel++;
              break;
            }

          case (int)PointEvasionMethodLevel.HardShiftDown:
            {
              FlipTextDirection(dimPoint);
              evasionMethodLevel++;
              break;
            }

          default:
            {
              success = false;
              break;
            }
        }
      }

      return success;
    }

    private bool IsLabelOverlap(Label firstLabel, Label secondLabel)
    {
      // Returns TRUE if there is an overlap, FALSE otherwise
      Polygon firstPolygon = new Polygon(firstLabel.Polygon);
      Polygon secondPolygon = new Polygon(secondLabel.Polygon);

      return firstPolygon.IsOverlapping(secondPolygon);
    }

    private bool IsPolygonOverlap(AngleDim firstAngleDim, AngleDim secondAngleDim)
    {
      bool success = false;

      // Angles that share an original position are never reported as overlapping, so coincident
      // angles do not push each other.
      if (firstAngleDim.OriginalAnglePosition.X != secondAngleDim.OriginalAnglePosition.X ||
        firstAngleDim.OriginalAnglePosition.Y != secondAngleDim.OriginalAnglePosition.Y)
      {
        // Main tick
        Polygon firstPolygon = new Polygon(firstAngleDim.MainPolygon);
        Polygon secondPolygon = new Polygon(secondAngleDim.MainPolygon);

        success = firstPolygon.IsOverlapping(secondPolygon);
      }

      return success;
    }

    /// <summary>
    /// Only the text corners (indices 4 to 7) are compared, and only when both points carry text.
    /// Points at exactly the same position never count as overlapping.
    /// </summary>
    private bool IsPolygonOverlap(DimPoint firstDimPoint, DimPoint secondDimPoint)
    {
      bool success = false;

      if (!string.IsNullOrEmpty(firstDimPoint.Text) && !string.IsNullOrEmpty(secondDimPoint.Text))
      {
        if (firstDimPoint.Position.X != secondDimPoint.Position.X ||
          firstDimPoint.Position.Y != secondDimPoint.Position.Y)
        {
          // Text
          Vector2Collection firstCoords = new Vector2Collection(4);
          Vector2Collection secondCoords = new Vector2Collection(4);

          for (int i = 4; i < 8; ++i)
          {
            firstCoords.Add(firstDimPoint.Points[i]);
            secondCoords.Add(secondDimPoint.Points[i]);
          }

          Polygon firstPolygon = new Polygon(firstCoords);
          Polygon secondPolygon = new Polygon(secondCoords);

          success = firstPolygon.IsOverlapping(secondPolygon);
        }
      }

      return success;
    }

    /// <summary>
    /// The tick quad is vertices 0 to 3 and the text quad is 4 to 7. Any corner of one inside a
    /// shape of the other counts as overlap, and text is tested only for points that have it.
    /// </summary>
    private bool IsTotalPolygonOverlap(DimPoint firstDimPoint, DimPoint secondDimPoint)
    {
      bool success = false;

      if (firstDimPoint.Position.X != secondDimPoint.Position.X ||
        firstDimPoint.Position.Y != secondDimPoint.Position.Y)
      {
        // The tick is the first four points in the collection
        Vector2Collection firstCoords = new Vector2Collection(4);
        Vector2Collection secondCoords = new Vector2Collection(4);
        Vector2Collection firstTextCoords = new Vector2Collection(4);
        Vector2Collection secondTextCoords = new Vector2Collection(4);

        bool firstDimPointHasText = !string.IsNullOrEmpty(firstDimPoint.Text);

        bool secondDimPointHasText = !string.IsNullOrEmpty(secondDimPoint.Text);

        int i;
        for (i = 0; i < 4; ++i)
        {
          firstCoords.Add(firstDimPoint.Points[i]);
          secondCoords.Add(secondDimPoint.Points[i]);

          if (firstDimPointHasText)
          {
            firstTextCoords.Add(firstDimPoint.Points[i + 4]);
          }

          if (secondDimPointHasText)
          {
            secondTextCoords.Add(secondDimPoint.Points[i + 4]);
          }
        }

        i = Math.Min(firstCoords.Count, 4);
        int firstTextCount = Math.Min(firstTextCoords.Count, 4);
        int secondcount = Math.Min(secondCoords.Count, 4);
        int secondTextCount = Math.Min(secondTextCoords.Count, 4);

        for (int j = 0; j < 4; ++j)
        {
          if (Legacy.IsPointInPolygon(secondCoords[j], firstCoords, i))
          {
            return true;
          }

          if (firstDimPointHasText && secondDimPointHasText)
          {
            if (Legacy.IsPointInPolygon(secondTextCoords[j], firstTextCoords, i))
            {
              return true;
            }
          }

          if (Legacy.IsPointInPolygon(firstCoords[j], secondCoords, secondcount))
          {
            return true;
          }

          if (secondDimPointHasText && firstDimPointHasText)
          {
            if (Legacy.IsPointInPolygon(firstTextCoords[j], secondTextCoords, secondTextCount))
            {
              return true;
            }
          }

          if (firstDimPointHasText)
          {
            if (Legacy.IsPointInPolygon(secondCoords[j], firstTextCoords, firstTextCount))
            {
              return true;
            }

            if (secondDimPointHasText && Legacy.IsPointInPolygon(secondTextCoords[j], firstTextCoords, firstTextCount))
            {
              return true;
            }
          }

          if (secondDimPointHasText)
          {
            if (Legacy.IsPointInPolygon(firstCoords[j], secondTextCoords, secondTextCount))
            {
              return true;
            }

            if (firstDimPointHasText && Legacy.IsPointInPolygon(firstTextCoords[j], secondTextCoords, secondTextCount))
            {
              return true;
            }
          }
        }
      }

      return success;
    }

    private bool HasPointsOverlap(List<DimPoint> firstDimensionPoints, List<DimPoint> secondDimensionPoints)
    {
      foreach (DimPoint firstPoint in firstDimensionPoints)
      {
        foreach (DimPoint secondPoint in secondDimensionPoints)
        {
          if (IsTotalPolygonOverlap(firstPoint, secondPoint))
          {
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Type 0 gives the leftmost start of either line and any other value the rightmost end. The
    /// alternative list is read only when there are two sides.
    /// </summary>
    private Vector2 FindSpecialPoint(int pointType)
    {
      Vector2 vector2;

      if (pointType == 0)
      {
        vector2 = _points[0].Position;

        if (_numberOfSides > 1)
        {
          Vector2 otherPoint = _alternativeLinePoints[0].Position;

          if (otherPoint.X < vector2.X)
          {
            vector2 = otherPoint;
          }
        }
      }
      else
      {
        vector2 = _points[_points.Count - 1].Position;

        if (_numberOfSides > 1)
        {
          Vector2 otherPoint = _alternativeLinePoints[_alternativeLinePoints.Count - 1].Position;
          if (otherPoint.X > vector2.X)
          {
            vector2 = otherPoint;
          }
        }
      }

      return vector2;
    }

    /// <summary>
    /// Work out the angle of the dim line.
    /// </summary>
    /// <returns>Radian angle of dimension line</returns>
    private double DefineDimensionLineAngleRadians()
    {
      return Legacy.GetLineAngle(_line);
    }

    private void SortPoints(List<DimPoint> dimensionPoints)
    {
      dimensionPoints.Sort(DimPointXComparator.Instance);
    }

    /// <summary>
    /// Each point's line is rebuilt for its orientation, and the result is always true. Other
    /// orientations get an empty line.
    /// </summary>
    private bool TryDefinePointLine(DimPoint point, DimensionOrientation orientation, out LineEquation2 line)
    {
      line = new LineEquation2();

      switch (orientation)
      {
        case DimensionOrientation.Above:
        case DimensionOrientation.BelowWithArrow:
        case DimensionOrientation.Below:
          {
            // fixed y for this point.
            Legacy.CalcLineHorz(ref line, point.Position.Y);

            break;
          }

        case DimensionOrientation.LeftToRight:
        case DimensionOrientation.RightToLeft:
          {
            Legacy.CalcLineVert(ref line, point.Position.X);

            break;
          }
        default:
          {
            line = new LineEquation2();
            break;
          }
      }

      point.Line = line;

      return true;
    }

    private bool TryDefineLabelLine(Label label, DimensionOrientation orientation, out LineEquation2 line)
    {
      line = new LineEquation2();

      switch (orientation)
      {
        case DimensionOrientation.Above:
        case DimensionOrientation.BelowWithArrow:
        case DimensionOrientation.Below:
          {
            Legacy.CalcLineHorz(ref line, label.QueryCoordinate.Y);

            break;
          }

        case DimensionOrientation.LeftToRight:
        case DimensionOrientation.RightToLeft:
          {
            Legacy.CalcLineVert(ref line, label.QueryCoordinate.X);

            break;
          }

        default:
          {
            line = new LineEquation2();
            break;
          }
      }

      label.Line = line;

      return true;
    }

    /// <summary>
    /// Axis orientations move straight outward. Other orientations move perpendicular to the
    /// first-to-last vector, and fall back to downward when that vector is near zero or there is
    /// only one point.
    /// </summary>
    private void RecalculateMovementDirection()
    {
      if (_points.Count > 0)
      {
        switch (_orientation)
        {
          case DimensionOrientation.LeftToRight:
            MovementDirection = new Vector2(-1, 0);
            return;

          case DimensionOrientation.RightToLeft:
            MovementDirection = new Vector2(1, 0);
            return;

          case DimensionOrientation.Below:
          case DimensionOrientation.BelowWithArrow:
            MovementDirection = new Vector2(0, -1);
            return;

          case DimensionOrientation.Above:
          case DimensionOrientation.AboveWithArrow:
            MovementDirection = new Vector2(0, 1);
            return;

          default:
            if (_points.Count > 1)
            {
              Vector2 vector = _points[0].Position;
              Vector2 vector2 = _points[_points.Count - 1].Position - vector;

              if (Tolerance.IsNearZero(vector2.MagnitudeSquare, 0.0001))
              {
                MovementDirection = new Vector2(0, -1);
              }
              else
              {
                vector2.Normalise();
                MovementDirection = vector2.Perpendicular;
              }
            }
            else
            {
              MovementDirection = new Vector2(0, -1);
            }

            break;
        }
      }
      else
      {
        MovementDirection = new Vector2(0, -1);
      }
    }

    /// <summary>
    /// The world bounds are the outline of every tick and text polygon, measured against the line
    /// from the first point to the last. A single point has no line, so its own vertices are used
    /// instead.
    /// </summary>
    private void RecalculateDimensionBounds()
    {
      if (_points.Count > 0)
      {
        var startPos = _points[0].Position;
        var indexOfLastPosition = _points.Count - 1;

        if (indexOfLastPosition > 0)
        {
          // The 0.001 tolerance is the rounding step used for every bounding point of this
          // outline.
          var boundsHelper = new BoundsBuilder(startPos, _points[indexOfLastPosition].Position, 0.001);

          foreach (var point in _points)
          {
            boundsHelper.AddPolygon(point.TickBounds);
            boundsHelper.AddPolygon(point.TextBounds);
          }

          var bounds = boundsHelper.CalculateBounds();

          WorldOrigin = startPos;
          UpdateWorldBounds(bounds, false);
        }
        else
        {
          WorldOrigin = startPos;
          UpdateWorldBounds(_points[0].Points, false);
        }
      }
    }

    /// <summary>
    /// This applies only to above and below orientations. Of two successive vertical texts, the
    /// second is shifted when its left edge starts before the right edge of the first. After a
    /// shift the chain restarts, so the next text becomes the new reference.
    /// </summary>
    private void ApplyStackedCollisionAvoidance(List<DimPoint> dimPoints, OutputContext output)
    {
      if (_orientation != DimensionOrientation.Above &&
        _orientation != DimensionOrientation.AboveWithArrow &&
        _orientation != DimensionOrientation.Below &&
        _orientation != DimensionOrientation.BelowWithArrow)
        return;

      if (dimPoints.Count > 0)
      {
        DimPoint stackedDimPoint = null;
        for (int i = 0; i < dimPoints.Count; ++i)
        {
          var differentDimPoint = dimPoints[i];

          if (differentDimPoint.TextSpot &&
            !string.IsNullOrEmpty(differentDimPoint.Text) &&
            differentDimPoint.TextOrientation == TextOrientation.VerticalRight)
          {
            if (stackedDimPoint != null)
            {
              if (stackedDimPoint.TextBounds[2].X > differentDimPoint.TextBounds[3].X)
              {
                // Apply collision shifting
                differentDimPoint.ApplyStackedCollisionShift(output);
                differentDimPoint.RecalculateText(output);
                stackedDimPoint = null;
              }
              else
              {
                // Last one becomes stacked.
                stackedDimPoint = dimPoints[i];
              }
            }
            else
            {
              // First Text Dimpoint, reference for stacking.
              stackedDimPoint = dimPoints[i];
            }
          }
        }
      }
    }

    /// <summary>
    /// This undoes any stacking shift by restoring every point's text offset to the dimension's
    /// text distance.
    /// </summary>
    private void ResetStackedCollisionAvoidance(List<DimPoint> dimPoints)
    {
      if (dimPoints.Count > 0)
      {
        int dimPointIndex = 0;
        while (dimPointIndex < dimPoints.Count)
        {
          dimPoints[dimPointIndex].TextOffset = _textDistance;
          ++dimPointIndex;
        }
      }
    }

    private double? GetLineThicknessOverride()
    {
      // A style override on this dimension takes precedence over the options.
      return _lineThicknessOverride != null
          ? _lineThicknessOverride
          : _dimensionOptions.LineThicknessOverride;
    }

    internal bool AreAllLabelsCentred()
    {
      foreach (Label label in _labels)
      {
        if (!label.IsCentred())
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Leader lines are drawn first, and only when they were drawn before, so the image repeats its
    /// earlier look.
    /// </summary>
    public override void Draw(OutputContext outputContext)
    {
      if (_leaderLinesDrawn)
      {
        DrawLeaderLines(outputContext);
      }

      Draw(outputContext, string.Empty);
    }

    public override string ToString()
    {
      return _dimensionOptions.ToString();
    }

    public object Clone()
    {
      return new Dimension(this);
    }

    #region ILoggable
    public string LogId
    {
      get
      {
        return string.Format("{0} ({1})", _dimensionOptions.Name, _dimensionOptions.Id.ToString());
      }
    }

    public string ObjectType
    {
      get
      {
        if (_labels.Count > 0)
        {
          return "Labels Dimension";
        }
        else if (_annotations.Count > 0)
        {
          return "Annotations Dimension";
        }
        else
        {
          return "Dimension";
        }
      }
    }

    public void DumpState(Log output)
    {
      output.WriteStringField("Definition", _dimensionOptions.Name);

      if (_labels.Count > 0 && output.Options.HasLabels)
      {
        output.LogState("Labels", _labels);
      }

      if (_annotations.Count > 0 && output.Options.HasAnnotations)
      {
        output.LogState("Annotations", _annotations);
      }

      if (output.Options.HasDimensions)
      {
        if (output.Options.HasDimensionPoints)
        {
          output.LogState("Dimension Points", _points);
          output.LogState("Secondary Dimension Points", _alternativeLinePoints);
          output.LogState("Angles", _angleDimensions);
        }
        else
        {
          if (_points.Count > 1)
          {
            output.WriteLineSegmentField("Dimension Line", _points[0].Origin, _points[_points.Count - 1].Origin);
          }

          if (_alternativeLinePoints.Count > 1)
          {
            output.WriteLineSegmentField(
              "Second Dimension Line",
              _alternativeLinePoints[0].Origin,
              _alternativeLinePoints[_alternativeLinePoints.Count - 1].Origin);
          }
        }
      }

      if (output.Options.IncludeMissingPoints)
      {
        output.LogState("Unused Points", _unusedPoints);
      }

      if (output.Options.IsVerbose)
      {
        output.WriteVerticies("Shape Limits", _shapeLimits);
        output.WriteLineEquation("Line", _line);
        output.WriteBoolField("Distance Style Overruled", _isDistanceStyleOverruled);
        output.WriteBoolField("Non-zero", _isNonZero);
        output.WriteIntField("Plate ID", _plateId);
        output.WriteBoolField("Suppress Offset Increment", _suppressOffsetIncrement);
        output.WriteDistanceField("Text Distance", _textDistance);
        output.WriteEnumField("Orientation", _orientation);
        output.WriteIntField("Priority", _priority);
        output.WriteDistanceField("Near Point", _nearPoint);
        output.WriteAngleField("Angle", _dimensionLineAngle);
        output.WriteEnumField("Line Style", _lineStyle);
        output.WriteEnumField("End Style", _endStyle);
        output.WriteColourField("Line Colour", _lineColour);
        output.WriteColourField("End Colour", _endColour);
        output.WriteEnumField("Distance Style", _distanceStyle);
        output.WriteEnumField("Raked Orientation", _rakedOrientation);
        output.WritePaperSizeField("Offset Tick Height", _tickHeight);
        output.WritePositionField("Apex", _apex);
        output.WritePositionField("Lower Apex", _lowerApex);
        output.WritePositionField("Jig Ref", _jigRef);
        output.WriteStringField("Format", _format);
        output.WriteStringField("Definition", _definition);
        output.WritePaperSizeField("Arrow Width", _arrowWidth);
        output.WritePaperSizeField("Arrow Length", _arrowLength);
        output.WriteIntField("Number of Sides", _numberOfSides);
        output.WriteBoolField("Is Opaque", _isOpaque);
        output.WriteBoolField("Bottom Panel Special", _isSpecialBottomPanel);
      }
    }
    #endregion ILoggable

    #region comparators

    private class DimPointXComparator : IComparer<DimPoint>
    {
      public static readonly DimPointXComparator Instance = new DimPointXComparator();

      /// <summary>
      /// Points within 0.5 in X compare equal, so nearby points keep no particular order after the
      /// sort.
      /// </summary>
      public int Compare(DimPoint lhs, DimPoint rhs)
      {
        var lhsPos = lhs.Position;
        var rhsPos = rhs.Position;

        if (Tolerance.IsNearEqual(rhsPos.X, lhsPos.X, 0.5))
        {
          return 0;
        }
        else
        {
          return lhsPos.X < rhsPos.X ? -1 : 1;
        }
      }
    }
    #endregion comparators

    #region helper classes
    /// <summary>
    /// Private class to string information about a raw DimPointOptions
    /// that represents a part of the dimension definitions but which is not
    /// associated with a definition. For example, the definition may
    /// reference a member that doesn't exist.
    /// </summary>
    private class UnusedDimensionPoint : ILoggable
    {
      private DimensionPointOptions _pointOptions;

      public UnusedDimensionPoint(DimensionPointOptions pointOptions)
      {
        _pointOptions = pointOptions;
      }

      /// <summary>
      /// Textual identifier for the log, in this case, a this is a unique definition
      /// which identifies a specific dimension point. It does NOT identify
      /// any specific member which may be used to do so.
      /// </summary>
      public string LogId
      {
        get
        {
          return Log.SummariseDimensionPoint(_pointOptions);
        }
      }

      public string ObjectType
      {
        get
        {
          return "Dimension Point";
        }
      }

      public void DumpState(Log output)
      {
        // There is nothing to dump other than the log id.
      }
    }

    /// <summary>
    /// Class to store a two dimensional bounding point, wher the parallel offset is the projection
    /// onto a dimension line, and the perpendicular is the signed perpendicular distance from the line
    /// </summary>
    private struct BoundingPoint
    {
      /// <summary>
      /// Gets a value of the length of the projection if the dimension line were rotated to lie on the X axis
      /// </summary>
      public double ParallelOffset
      {
        get
        {
          return _parallelOffset;
        }
      }

      /// <summary>
      /// Gets a signed value of the projection if the dimension line was rotated to lie on the X axis.
      /// A postive value indicates a value on the 'top' of the dimension line, a negative value indicates
      /// a position on the 'bottom'.  For a pair of points defining a segment, and a third point, if
      /// <c>Signum(x * (x - z))</c> becomes negative then the third point intersects the segment.
      /// </summary>
      public double PerpendicularOffset
      {
        get
        {
          return _perpendicularOffset;
        }
      }

      /// <summary>
      /// Gets a value indicating whether the point is above (the dimension line)
      /// </summary>
      public bool IsAboveOrOn
      {
        get
        {
          return _perpendicularOffset >= 0.0;
        }
      }

      /// <summary>
      /// Gets the 2d position of the point itself
      /// </summary>
      public Vector2 Position
      {
        get
        {
          return _position;
        }
      }

      private double _parallelOffset;
      private double _perpendicularOffset;
      private Vector2 _position;

      /// <summary>
      /// A point is reduced to its distance along the dimension line (parallel) and its signed
      /// distance from it (perpendicular). Both are rounded to a multiple of the accuracy, so
      /// points that are nearly equal combine exactly. For example, with accuracy 0.001, a
      /// projection of 12.34567 is stored as 12.346.
      /// </summary>
      public BoundingPoint(LineSegment2 dimensionLine, Vector2 point, double accuracy)
      {
        _position = point;
        double projection;
        double sign;

        // The projection comes back as a fraction of the segment, so it is multiplied by the
        // length to give a distance. A fraction of 0.25 on a line 80 long becomes a parallel
        // offset of 20.
        dimensionLine.DeriveParameterFromPerpPoint(point, out projection, out sign);
        projection *= dimensionLine.Length;

        // Round both coordinates to our accuracy limit so they can be reliably combined.
        _perpendicularOffset = Math.Round(sign / accuracy, 0) * accuracy;
        _parallelOffset = Math.Round(projection / accuracy, 0) * accuracy;
      }

      public override string ToString()
      {
        return string.Format("{0} Offset={1:F3}+{2:F3}", Position, ParallelOffset, PerpendicularOffset);
      }
    }

    /// <summary>
    /// Class to store a segment for the two dimensional bounding shape.
    /// </summary>
    private class BoundingSegment
    {
      /// <summary>
      /// Gets the location of the start of the segment measured as a signed distance from the start of the dimension line,
      /// with a negative indicating a point not normally on the dimension line
      /// </summary>
      public double ParallelStart
      {
        get
        {
          return _start.ParallelOffset;
        }
      }

      /// <summary>
      /// Gets the location of the end of the segment measured as a signed distance from the start of the dimension line,
      /// with a negative indicating a point not normally on the dimension line.
      /// </summary>
      public double ParallelEnd
      {
        get
        {
          return _end.ParallelOffset;
        }
      }

      /// <summary>
      /// Gets the absolute distance of the segment
      /// </summary>
      public double ParallelLength
      {
        get
        {
          return _end.ParallelOffset - _start.ParallelOffset;
        }
      }

      /// <summary>
      /// Gets the absolute perpendicular distance of the segment's mid-point from the dimension line
      /// </summary>
      public double PerpendicularMagnitude
      {
        get
        {
          return Math.Abs((_start.PerpendicularOffset + _end.PerpendicularOffset) * 0.5);
        }
      }

      /// <summary>
      /// Gets or sets the start point of the segment
      /// </summary>
      public BoundingPoint Start
      {
        get
        {
          return _start;
        }

        set
        {
          _start = value;
        }
      }

      /// <summary>
      /// Gets or sets the end point of the segment
      /// </summary>
      public BoundingPoint End
      {
        get
        {
          return _end;
        }

        set
        {
          _end = value;
        }
      }

      private BoundingPoint _start;
      private BoundingPoint _end;

      public BoundingSegment(BoundingPoint pt0, BoundingPoint pt1)
      {
        // Start always holds the smaller parallel offset, so the length is never negative.
        if (pt0.ParallelOffset < pt1.ParallelOffset)
        {
          _start = pt0;
          _end = pt1;
        }
        else
        {
          _start = pt1;
          _end = pt0;
        }
      }
    }

    private class BoundingSegmentsPerpComparer : IComparer<BoundingSegment>
    {
      public int Compare(BoundingSegment lhs, BoundingSegment rhs)
      {
        // Sort in descending order.
        return lhs.PerpendicularMagnitude.CompareTo(rhs.PerpendicularMagnitude) * -1;
      }
    }

    /// <summary>
    /// Helper class for building a two dimensional bounding shape that describes the extents of a
    /// dimension line, such as when processed in a dual summarised description pane output.
    /// </summary>
    private class BoundingSegmentEvent : IComparable<BoundingSegmentEvent>
    {
      private bool _isSegmentStart;
      private BoundingSegment _segment;

      public bool IsStartPoint
      {
        get
        {
          return _isSegmentStart;
        }
      }

      public BoundingSegment Segment
      {
        get
        {
          return _segment;
        }
      }

      public double EventPosition
      {
        get
        {
          return _isSegmentStart ? _segment.ParallelStart : _segment.ParallelEnd;
        }
      }

      public BoundingSegmentEvent(BoundingSegment segment, bool isStart)
      {
        _segment = segment;
        _isSegmentStart = isStart;
      }

      /// <summary>
      /// Ties at the same position put starts before ends.
      /// </summary>
      public int CompareTo(BoundingSegmentEvent rhs)
      {
        int result = this.EventPosition.CompareTo(rhs.EventPosition);

        if (result == 0 && _isSegmentStart != rhs._isSegmentStart)
        {
          result = _isSegmentStart ? -1 : 1;
        }

        return result;
      }
    }

    private class BoundsBuilder
    {
      private static readonly IComparer<BoundingSegment> _compareSegmentByPerpOffset = new BoundingSegmentsPerpComparer();

      private LineSegment2 _dimensionLine;
      private List<BoundingSegment> _topSegments;
      private List<BoundingSegment> _bottomSegments;
      private double _dimensionLineLength;
      private double _tolerance;

      public BoundsBuilder(Vector2 start, Vector2 end, double tolerance)
      {
        _dimensionLine = new LineSegment2(start, end);
        _dimensionLineLength = _dimensionLine.Length;
        _topSegments = new List<BoundingSegment>();
        _bottomSegments = new List<BoundingSegment>();
        _tolerance = tolerance;
      }

      /// <summary>
      /// Add a polygon to the dimension line bounds
      /// </summary>
      /// <param name="points">The points that make up the polygon</param>
      public void AddPolygon(IList<Vector2> points)
      {
        // A polygon needs at least three vertices; null and degenerate inputs add nothing.
        if (points != null && points.Count > 2)
        {
          // Seeding with the last vertex means the loop also visits the closing edge from the last
          // point back to the first.
          BoundingPoint lhs = new BoundingPoint(_dimensionLine, points[points.Count - 1], _tolerance);

          foreach (var point in points)
          {
            var rhs = new BoundingPoint(_dimensionLine, point, _tolerance);

            // Only include a segment whose points lie on the same side of the dimension line
            // and which is noticable along the line.
            if (lhs.IsAboveOrOn == rhs.IsAboveOrOn &&
              !Tolerance.IsNearEqual(lhs.ParallelOffset, rhs.ParallelOffset, 0.001))
            {
              // Create a bounding segment for this pair of points
              var pointA = lhs;
              var pointB = rhs;

              // The outer of the two perpendicular offsets is applied to both ends. This squares
              // off sloped polygon edges, so the bounds never cut inside the polygon.
              if (pointA.PerpendicularOffset < pointB.PerpendicularOffset)
              {
                var crossPoint = CalculatePointFromLine(pointA.ParallelOffset, pointB.PerpendicularOffset);
                pointA = new BoundingPoint(_dimensionLine, crossPoint, _tolerance);
              }
              else if (pointB.PerpendicularOffset < pointA.PerpendicularOffset)
              {
                var crossPoint = CalculatePointFromLine(pointB.ParallelOffset, pointA.PerpendicularOffset);
                pointB = new BoundingPoint(_dimensionLine, crossPoint, _tolerance);
              }

              var boundingSegment = new BoundingSegment(pointA, pointB);

              if (boundingSegment.Start.IsAboveOrOn)
              {
                _topSegments.Add(boundingSegment);
              }
              else
              {
                _bottomSegments.Add(boundingSegment);
              }
            }

            lhs = rhs;
          }
        }
      }

      /// <summary>
      /// Calculate the two dimensional polygon that describes where the dimension line sits
      /// </summary>
      /// <returns>The polygon in a collection of points</returns>
      public Vector2Collection CalculateBounds()
      {
        // Top and bottom edges are built separately. Each is then padded out to the full extent
        // along the line, and the two are joined into one closed outline.
        double topMax;
        double bottomMax;

        List<BoundingPoint> topEdge = CalculateEdgeFromSegments(_topSegments, out topMax);
        List<BoundingPoint> bottomEdge = CalculateEdgeFromSegments(_bottomSegments, out bottomMax);

        // Determine if the line extends beyond the edges at either end, and include those
        // overhangs in the bounds shape.
        double minX = 0.0;
        double maxX = _dimensionLineLength;
        int topIndex = topEdge.Count - 1;
        int bottomIndex = bottomEdge.Count - 1;

        if (topIndex >= 0)
        {
          BoundingPoint point = topEdge[0];
          minX = Math.Min(point.ParallelOffset, minX);

          point = topEdge[topIndex];
          maxX = Math.Max(point.ParallelOffset, maxX);
        }

        if (bottomIndex >= 0)
        {
          BoundingPoint point = bottomEdge[0];
          minX = Math.Min(point.ParallelOffset, minX);

          point = bottomEdge[bottomIndex];
          maxX = Math.Max(point.ParallelOffset, maxX);
        }

        // We can't generate a cross path given the offset from the dimension line, so given that the ends
        // are described by at most three points, they are used as is using the alternative alignment edge (top or bottom)
        if (topIndex >= 0)
        {
          AddEdgeStart(topEdge, minX, topMax);
          AddEdgeEnd(topEdge, maxX, topMax);
        }
        else
        {
          topEdge.Add(CalculateBoundingPoint(minX, 0.0));
          topEdge.Add(CalculateBoundingPoint(maxX, 0.0));
        }

        if (bottomIndex >= 0)
        {
          AddEdgeStart(bottomEdge, minX, bottomMax);
          AddEdgeEnd(bottomEdge, maxX, bottomMax);
        }
        else
        {
          bottomEdge.Add(CalculateBoundingPoint(minX, 0.0));
          bottomEdge.Add(CalculateBoundingPoint(maxX, 0.0));
        }

        Vector2Collection points = new Vector2Collection(topEdge.Count + bottomEdge.Count);

        // Convert to a format to be returned, consisting of the points in a closed path
        // in anti-clockwise order.
        bottomEdge.Reverse();

        foreach (var point in topEdge)
        {
          points.Add(point.Position);
        }

        foreach (var point in bottomEdge)
        {
          points.Add(point.Position);
        }

        return points;
      }

      private void AddEdgeStart(List<BoundingPoint> edgePoints, double minParallelOffset, double minPerpOffset)
      {
        // Add any points required if the set of edge points doesn't extend as far as the start.
        if (edgePoints.Count > 0)
        {
          BoundingPoint existingStart = edgePoints[0];
          double edgeParallelLeft = existingStart.ParallelOffset - minParallelOffset;

          // A start step is added only when the edge begins more than the tolerance after the
          // overall minimum. A second point is added when the perpendicular differs, to keep the
          // corner square.
          if (edgeParallelLeft > _tolerance)
          {
            edgePoints.Insert(0, CalculateBoundingPoint(minParallelOffset, minPerpOffset));

            if (!Tolerance.IsNearEqual(existingStart.PerpendicularOffset, minPerpOffset, _tolerance))
            {
              edgePoints.Insert(1, CalculateBoundingPoint(existingStart.ParallelOffset, minPerpOffset));
            }
          }
        }
      }

      private void AddEdgeEnd(List<BoundingPoint> edgePoints, double maxParallelOffset, double minPerpOffset)
      {
        // Add any points required if the set of edge points doesn't extend as far as the end
        if (edgePoints.Count > 0)
        {
          BoundingPoint existingEnd = edgePoints[edgePoints.Count - 1];
          double edgeParallelRight = maxParallelOffset - existingEnd.ParallelOffset;

          // This mirrors AddEdgeStart: the corner point comes first, then the far end, so the path
          // stays in order along the line.
          if (edgeParallelRight > _tolerance)
          {
            if (!Tolerance.IsNearEqual(existingEnd.PerpendicularOffset, minPerpOffset, _tolerance))
            {
              edgePoints.Add(CalculateBoundingPoint(existingEnd.ParallelOffset, minPerpOffset));
            }

            edgePoints.Add(CalculateBoundingPoint(maxParallelOffset, minPerpOffset));
          }
        }
      }

      /// <summary>
      /// This sweeps segment start and end events in order along the line. It keeps the active
      /// segments sorted by perpendicular magnitude, largest first. A new edge step is emitted each
      /// time the largest active magnitude changes, and the edge drops back to the minimum value
      /// wherever no segment is active.
      /// </summary>
      private List<BoundingPoint> CalculateEdgeFromSegments(List<BoundingSegment> segments, out double minPerpDistance)
      {
        List<BoundingPoint> edgePoints = new List<BoundingPoint>();

        if (segments.Count < 1)
        {
          minPerpDistance = 0.0;
        }
        else
        {
          // First we need an ordered list of the start and end of every segment based on its
          // parallel offset from the dimension line.
          //
          //           +----s2---+     +--s3-+              segments (s0 to s8)
          //  +-s0-+      +--s1-+        +--s5--+       +--s7--+
          //                 +--s4-+         |      +--s6-+
          // 0 1 2 3 4 5 6 7 8 9                                   parallel distance markers
          List<BoundingSegmentEvent> events = new List<BoundingSegmentEvent>(segments.Count * 2);

          // Work out what the minimum perpendicular magnitude is and what the start position of that segment is.
          BoundingSegment segment = segments[0];
          double leastDistance = segment.PerpendicularMagnitude;
          double minPerpValue = segment.Start.PerpendicularOffset;

          minPerpDistance = minPerpValue;

          foreach (var currentSeg in segments)
          {
            if (currentSeg.PerpendicularMagnitude < leastDistance)
            {
              leastDistance = currentSeg.PerpendicularMagnitude;
              minPerpValue = currentSeg.Start.PerpendicularOffset;
            }

            events.Add(new BoundingSegmentEvent(currentSeg, true));
            events.Add(new BoundingSegmentEvent(currentSeg, false));
          }

          // Events are sorted by position. At equal positions a start comes before an end, so
          // touching segments are treated as continuous instead of opening a gap.
          events.Sort();

          var activeSegments = new List<BoundingSegment>();

          // Initialise with the minimum perpendicular distance.  This will change as various portions
          // of the line have different widths.  A space between edges it is given as zero distanace
          double currentLeastDistance = leastDistance;
          double startingPoint = minPerpValue;

          // The sorted array then indicates whether the segment was going in or out of a region, and
          // where the overlap regions are with distance.
          foreach (var evt in events)
          {
            if (evt.IsStartPoint)
            {
              // The comparer sorts in descending order, so index 0 always holds the segment
              // furthest from the line. That segment is the one that defines the outer edge.
              int position = activeSegments.BinarySearch(evt.Segment, _compareSegmentByPerpOffset);

              // If the element isn't present in the list, the returned value is the bitwise complement
              // of the index of the next element that is larger
              if (position < 0)
              {
                position = ~position;
              }

              activeSegments.Insert(position, evt.Segment);

              BoundingSegment best = activeSegments[0];
              // This is an exact comparison of rounded values. It works only because BoundingPoint
              // rounds both offsets to the tolerance.
              if (best.PerpendicularMagnitude != currentLeastDistance)
              {
                edgePoints.Add(CalculateBoundingPoint(evt.Segment.ParallelStart, startingPoint));
                startingPoint = best.Start.PerpendicularOffset;
                currentLeastDistance = best.PerpendicularMagnitude;
                edgePoints.Add(CalculateBoundingPoint(evt.Segment.ParallelStart, startingPoint));
              }
            }
            else
            {
              activeSegments.Remove(evt.Segment);
            }

            // When the active list is empty, the region has ended. The edge closes at the segment
            // end and returns to the minimum perpendicular, and the running state is reset for the
            // next region.
            if (activeSegments.Count < 1)
            {
              edgePoints.Add(evt.Segment.End);
              edgePoints.Add(CalculateBoundingPoint(evt.EventPosition, minPerpValue));

              currentLeastDistance = leastDistance;
              startingPoint = minPerpValue;
            }
            else
            {
              // Workout to see if we have a leading cross on an outside edge
              BoundingSegment best = activeSegments[0];
              if (best.PerpendicularMagnitude != currentLeastDistance)
              {
                if (edgePoints.Count > 0)
                {
                  edgePoints.Add(CalculateBoundingPoint(evt.EventPosition, startingPoint));
                }

                startingPoint = best.Start.PerpendicularOffset;
                currentLeastDistance = best.PerpendicularMagnitude;
                edgePoints.Add(CalculateBoundingPoint(evt.EventPosition, startingPoint));
              }
            }
          }

          // Last iteration will have added one too many points
          if (edgePoints.Count > 0)
          {
            edgePoints.RemoveAt(edgePoints.Count - 1);
          }
        }

        return edgePoints;
      }

      /// <summary>
      /// Calculate a bounding point given the parallel and perpendicular distances, and
      /// rounding it to the nearest value of the accuracy.
      /// </summary>
      /// <param name="parallelOffset">Parallel distance</param>
      /// <param name="perpOffset">Perpendicular distance</param>
      /// <returns>A rounded bounding point</returns>
      private BoundingPoint CalculateBoundingPoint(double parallelOffset, double perpOffset)
      {
        var position = _dimensionLine.CalculatePerpendicularPoint(parallelOffset / _dimensionLineLength, perpOffset);
        return new BoundingPoint(_dimensionLine, position, _tolerance);
      }

      /// <summary>
      /// Calculate a point at the intersection of two perpendicular sets, that is the point
      /// that is parallel and perpendicular to the dimension line
      /// </summary>
      /// <param name="parallelOffset">Distance along the dimension line</param>
      /// <param name="perpOffset">Perpendicular distance from the dimension line</param>
      /// <returns>The two dimensional point</returns>
      private Vector2 CalculatePointFromLine(double parallelOffset, double perpOffset)
      {
        return _dimensionLine.CalculatePerpendicularPoint(parallelOffset / _dimensionLineLength, perpOffset);
      }
    }
    #endregion helper classes
  }
}
