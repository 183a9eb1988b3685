/*
 * Stores the geometry and labeling of one floor panel lifting point: shape, hole count, size, a 3D
 * center and angle, outline points, a location type and a member label. Explicit interface members
 * give a read-only view that forwards to the public properties. The outline is exposed there as
 * IEnumerable<PointF> and publicly as the live List<PointF>.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using LormeNix.Geometry;

namespace LormeNix.Integration.FramingModel
{
  [Serializable]
  public class FloorPanelLiftingPoint : IFloorPanelLiftingPoint
  {
    private string _shape = String.Empty;
    /// <summary>
    /// The hole count is kept as text, not a number, and like the other string fields it defaults
    /// to an empty string.
    /// </summary>
    private string _numberOfHoles = String.Empty;
    private float _diameter;
    private float _width;
    private float _length;
    /// <summary>
    /// There is no initializer, so Center holds the default value of its type until it is set.
    /// </summary>
    private Point3D _center;
    private float _angle;
    /// <summary>
    /// Created once with no public setter; outline points are added to the list that Points
    /// returns.
    /// </summary>
    private List<PointF> _points = new List<PointF>();
    private string _locationType = String.Empty;
    private string _memberLabel = String.Empty;

    string IFloorPanelLiftingPoint.Shape
    {
      get { return Shape; }
    }

    string IFloorPanelLiftingPoint.NumberOfHoles
    {
      get { return NumberOfHoles; }
    }

    float IFloorPanelLiftingPoint.Diameter
    {
      get { return Diameter; }
    }

    float IFloorPanelLiftingPoint.Width
    {
      get { return Width; }
    }

    float IFloorPanelLiftingPoint.Length
    {
      get { return Length; }
    }

    Point3D IFloorPanelLiftingPoint.Center
    {
      get { return Center; }
    }

    float IFloorPanelLiftingPoint.Angle
    {
      get { return Angle; }
    }

    /// <summary>
    /// Returns the same list instance, so a caller holding this enumerable also sees points added
    /// later.
    /// </summary>
    IEnumerable<PointF> IFloorPanelLiftingPoint.Points
    {
      get { return Points; }
    }

    string IFloorPanelLiftingPoint.LocationType
    {
      get { return LocationType; }
    }

    string IFloorPanelLiftingPoint.MemberLabel
    {
      get { return MemberLabel; }
    }

    public string Shape
    {
      get { return _shape; }
      set { _shape = value; }
    }

    public string NumberOfHoles
    {
      get { return _numberOfHoles; }
      set { _numberOfHoles = value; }
    }

    public float Diameter
    {
      get { return _diameter; }
      set { _diameter = value; }
    }

    public float Width
    {
      get { return _width; }
      set { _width = value; }
    }

    public float Length
    {
      get { return _length; }
      set { _length = value; }
    }

    public Point3D Center
    {
      get { return _center; }
      set { _center = value; }
    }

    public float Angle
    {
      get { return _angle; }
      set { _angle = value; }
    }

    public List<PointF> Points
    {
      get { return _points; }
    }

    public string LocationType
    {
      get { return _locationType; }
      set { _locationType = value; }
    }

    public string MemberLabel
    {
      get { return _memberLabel; }
      set { _memberLabel = value; }
    }
  }
}
