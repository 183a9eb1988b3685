/*
 * An abstract edge on a ContactPolygon, given by two corner indices of the parent's source
 * outline. Start and end parameters along the side between those corners let an edge cover only
 * part of it. Subclasses supply corner lookup and winding. The constructor turns these into a unit
 * outward normal, which drives the upper, lower, left and right tests. SharedEdge links the edge
 * to a touching edge on another polygon.
 */
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
  internal abstract class ContactEdge
  {
    ContactPolygon _parent;
    ContactEdgeType _edgeType;

    int _startPointIndex;
    int _endPointIndex;
    double _startParameter;
    double _endParameter;

    ContactEdge _sharedEdge;

    Vector2 _outsideNormal;

    public ContactPolygon Parent => _parent;
    public ContactEdgeType EdgeType => _edgeType;

    /// <summary>
    /// A parameter within 1e-6 of 0 or 1 counts as lying at the corner.
    /// </summary>
    public bool IsAtParentStart => Tolerance.IsNearZero(_startParameter, 1.0e-6);
    public int StartPointIndex => _startPointIndex;
    public double StartParameter => _startParameter;
    /// <summary>
    /// An exact parameter of 0 returns the corner directly. Any other value interpolates along the
    /// full side; for example, 0.5 gives its midpoint.
    /// </summary>
    public Vector2 StartPoint => _startParameter == 0 ? GetIndexedPoint(_startPointIndex) : ParentSegment.GetParameterPoint(_startParameter);

    public bool IsAtParentEnd => Tolerance.IsNearEqual(_endParameter, 1.0, 1.0e-6);
    public int EndPointIndex => _endPointIndex;
    public double EndParameter => _endParameter;
    public Vector2 EndPoint => _endParameter == 1.0 ? GetIndexedPoint(_endPointIndex) : ParentSegment.GetParameterPoint(_endParameter);

    /// <summary>
    /// Direction comes from the whole parent side, not the partial segment. It is normalised so the
    /// 1e-6 tolerance applies to a unit vector.
    /// </summary>
    public bool IsVertical
    {
      get
      {
        var delta = GetIndexedPoint(_endPointIndex) - GetIndexedPoint(_startPointIndex);
        delta.Normalise();
        return Tolerance.IsNearZero(delta.X, 1.0e-6);
      }
    }

    public bool IsHorizontal
    {
      get
      {
        var delta = GetIndexedPoint(_endPointIndex) - GetIndexedPoint(_startPointIndex);
        delta.Normalise();
        return Tolerance.IsNearZero(delta.Y, 1.0e-6);
      }
    }

    public LineSegment2 Segment
    {
      get
      {
        var parentSegment = ParentSegment;
        // Exact 0 and 1 return the full parent side; any other pair builds a shorter segment
        // between the interpolated points.
        if (_startParameter == 0 && _endParameter == 1.0)
        {
          return parentSegment;
        }

        return new LineSegment2(parentSegment.GetParameterPoint(_startParameter), parentSegment.GetParameterPoint(_endParameter));
      }
    }
    
    public LineSegment2 ParentSegment => new LineSegment2(GetIndexedPoint(_startPointIndex), GetIndexedPoint(_endPointIndex));

    public ContactEdge SharedEdge { get => _sharedEdge; set => _sharedEdge = value; }

    public Vector2 OutsideNormal => _outsideNormal;
    /// <summary>
    /// An outward normal whose component is within 1e-6 of zero leaves the edge neither upper nor
    /// lower, or neither left nor right.
    /// </summary>
    public bool IsUpperEdge => !Tolerance.IsGreaterThanOrNearEqual(_outsideNormal.Y, 0.0, 1.0e-6);
    public bool IsLowerEdge => !Tolerance.IsLessThanOrNearEqual(_outsideNormal.Y, 0.0, 1.0e-6);
    public bool IsLeftEdge => !Tolerance.IsGreaterThanOrNearEqual(_outsideNormal.X, 0.0, 1.0e-6);
    public bool IsRightEdge => !Tolerance.IsLessThanOrNearEqual(_outsideNormal.X, 0.0, 1.0e-6);

    public abstract bool IsSourceClockwise { get; }

    public ContactEdge(ContactPolygon parent, ContactEdgeType edgeType, int startPtIndex, double startPtParam, int endPtIndex, double endPtParam)
    {
      _parent = parent;
      _edgeType = edgeType;
      _startPointIndex = startPtIndex;
      _endPointIndex = endPtIndex;
      _startParameter = startPtParam;
      _endParameter = endPtParam;

      // The fields must be set before this call, because the overridden GetIndexedPoint and
      // IsSourceClockwise read Parent and the indices.
      var edgeDirection = GetIndexedPoint(EndPointIndex) - GetIndexedPoint(StartPointIndex);
      edgeDirection.Normalise();
      if (IsSourceClockwise)
      {
        // For a clockwise source, direction (1,0) gives normal (0,-1), which IsUpperEdge reports
        // as upper. A counter-clockwise source gives (0,1), a lower edge.
        _outsideNormal = new Vector2(edgeDirection.Y, -edgeDirection.X);
      }
      else
      {
        _outsideNormal = new Vector2(-edgeDirection.Y, edgeDirection.X);
      }
    }

    protected abstract Vector2 GetIndexedPoint(int index);
  }
}
