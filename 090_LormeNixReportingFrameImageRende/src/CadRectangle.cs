/*
 * Builds and draws an editable rectangle artefact. InitialiseData scales the origin and sizes to
 * internal units and lays out four corners. When the angle is non-zero it rotates them about the
 * origin, then records world bounds. Draw renders those corners with the rectangle's CadStyle,
 * shifted by any interactive drag delta. DumpState logs bounds built from the corner extremities.
 * InitialiseData must run before Draw, FindExtremity or DumpState, because _polygonPoints stays
 * null until then.
 */
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using System.Globalization;

namespace LormeNix.Reporting.FrameImageRenderer
{
  internal class CadRectangle : Editable, ILoggable
  {
    /// <summary>
    /// Stays -1 until RefId is assigned.
    /// </summary>
    int _refId = -1;
    Vector2 _originPoint;
    CadStyle _style = new CadStyle();
    double _xSize;
    double _ySize;
    double _angle;
    Vector2Collection _polygonPoints;

    public int RefId
    {
      get { return _refId; }
      set
      {
        // InteractiveId is rewritten only when the id actually changes, and always as
        // invariant-culture text.
        if (_refId != value)
        {
          _refId = value;
          InteractiveId = _refId.ToString(CultureInfo.InvariantCulture);
        }
      }
    }

    /// <summary>
    /// By default the rectangle can be moved and deleted, but its text cannot be edited.
    /// </summary>
    public CadRectangle() : this( MovementConstraint.Movable, true, false ) { }

    protected CadRectangle(MovementConstraint movementConstraints, bool canDelete, bool canEditText)
      : base( ArtefactType.PolygonGroup, movementConstraints, canDelete, canEditText ) { }

    internal void InitialiseData(Vector2 originPoint, double length,  double width, double angle, Vector2 scaleToInternal, CadStyle style)
    {
      _originPoint = originPoint * scaleToInternal;
      _xSize = length * scaleToInternal.X;
      _ySize = width * scaleToInternal.X;
      _angle = angle;
      _style = style;

      _polygonPoints = new Vector2Collection();

      // Corners run origin, +X, +X and -Y, then -Y. For example, origin (0,0) with sizes 10 and 4
      // gives (0,0), (10,0), (10,-4), (0,-4).
      _polygonPoints.Add(_originPoint);
      _polygonPoints.Add(new Vector2(_originPoint.X + _xSize, _originPoint.Y));
      _polygonPoints.Add(new Vector2(_originPoint.X + _xSize, _originPoint.Y - _ySize));
      _polygonPoints.Add(new Vector2(_originPoint.X, _originPoint.Y - _ySize));

      if (_angle != 0.0)
      {
        // The degree angle is negated before conversion, so 90 becomes -π/2 radians passed to
        // Rotate.
        double angleRad = Angle.DegreesToRadians(-_angle);
        Polygon rotatedPolygon = new Polygon(_polygonPoints);

        rotatedPolygon.Rotate(angleRad, _originPoint, 0.0001);
        rotatedPolygon.Points.Translate(_originPoint);

        // Rotated points are copied back by index, so the corner order built above is kept.
        for (int pointIndex = 0; pointIndex < _polygonPoints.Count; ++pointIndex)
        {
          _polygonPoints[pointIndex] = rotatedPolygon.Points[pointIndex];
        }
      }

      // Bounds use the final, possibly rotated, corners.
      UpdateWorldBounds( _polygonPoints, true );
    }

    public override void Draw(OutputContext output)
    {
      // The base Draw runs even for a deleted rectangle; only the polygon drawing is skipped.
      base.Draw(output);

      if (IsDeleted)
      {
        return;
      }

      _style.ConfigureOutput(output);

      // During an interactive move a translated copy is drawn, leaving the stored corners
      // untouched.
      if (InteractivePositionDelta != Vector2.Origin)
      {
        var moved = new Vector2Collection(_polygonPoints);
        moved.Translate(InteractivePositionDelta);
        output.DrawWorldPolygon(moved);
      }
      else
      {
        output.DrawWorldPolygon(_polygonPoints);
      }

      // Be nice and tidy by deselecting any pen/brush we've used.
      output.SelectStockObject(StockObject.NullPen);
      output.SelectStockObject(StockObject.NullBrush);
    }

    /// <summary>
    /// Uses CadStyle.FindExtremity, where Topmost means smallest Y and Bottommost means largest Y.
    /// </summary>
    public Vector2 FindExtremity(ExtremityType extremityType)
    {
      return CadStyle.FindExtremity(extremityType, _polygonPoints);
    }

    public void ApplyStyleOverride(DimensionStyleOverride styleOverride, ColourParser colours)
    {
      _style.ApplyStyleOverride(styleOverride, colours);
    }

    /// <summary>
    /// A short identification label for logging, e.g. "#47"
    /// </summary>
    public string LogId => string.Format(CultureInfo.InvariantCulture, "#{0:D2}", _refId);

    /// <summary>
    /// An indication of the type of loggable object, e.g. "BearingLocation"
    /// </summary>
    public string ObjectType => "CadRectangle";

    /// <summary>
    /// Writes non-default properties of the object to the stream.
    /// </summary>
    /// <param name="output">The output stream to write to.</param>
    public void DumpState(Log output)
    {
      // For the unrotated 10 by 4 example the extremities give left X 0, top Y -4, right X 10 and
      // bottom Y 0. The bounds are therefore (0,-4) to (10,0).
      var bounds = new Rectangle(
        new Vector2(FindExtremity(ExtremityType.Leftmost).X, FindExtremity(ExtremityType.Topmost).Y),
        new Vector2(FindExtremity(ExtremityType.Rightmost).X, FindExtremity(ExtremityType.Bottommost).Y));
      output.WriteRectangleField("Bounds", bounds);
      output.WriteVectorField("Origin", _originPoint);
      output.WriteDistanceField("Size X", _xSize);
      output.WriteDistanceField("Size Y", _ySize);
      // The angle is logged in degrees, as supplied to InitialiseData.
      output.WriteRealField("Angle", _angle);
      output.LogState(_style);
    }
  }
}
