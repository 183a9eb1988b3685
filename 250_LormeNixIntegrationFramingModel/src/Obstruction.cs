/*
 * Models an obstruction as a profile running between two 3D points. The profile is a circle of a
 * given diameter, a rectangle of a given width and height, or any shape type with a label. The
 * endpoints are kept in a two-element array, and StartPoint and EndPoint index into it.
 */
using System;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using ProfileShapeType = LormeNix.Integration.FramingModel.ProfileShapeType;

namespace LormeNix.Integration.FramingModel
{
  [Serializable]
  public class Obstruction : IObstruction
  {
    private readonly Point3D[] _points;

    public Obstruction(Point3D startPoint, Point3D endPoint, float diameter)
    {
      ShapeType = ProfileShapeType.Circle;
      // A circle stores its diameter as both width and height, so reading either ShapeWidth or
      // ShapeHeight gives the diameter.
      ShapeHeight = ShapeWidth = diameter;
      _points = new[] { startPoint, endPoint };
    }

    public Obstruction(Point3D startPoint, Point3D endPoint, float width, float height)
    {
      ShapeType = ProfileShapeType.Rectangle;
      ShapeWidth = width;
      ShapeHeight = height;
      _points = new[] { startPoint, endPoint };
    }

    public Obstruction(Point3D startPoint, Point3D endPoint, float width, float height, String label, ProfileShapeType shapeType)
    {
      ShapeType = shapeType;
      ShapeWidth = width;
      ShapeHeight = height;
      _points = new[] { startPoint, endPoint };
      Label = label;
    }

    public float ShapeHeight { get; private set; }

    public ProfileShapeType ShapeType { get; private set; }

    public float ShapeWidth { get; private set; }

    public Point3D StartPoint
    {
      get { return _points[0]; }
    }

    public Point3D EndPoint
    {
      get { return _points[1]; }
    }

    /// <summary>
    /// Returns the array itself, so writing Points[0] or Points[1] changes what StartPoint or
    /// EndPoint return.
    /// </summary>
    public Point3D[] Points
    {
      get { return _points; }
    }

    /// <summary>
    /// Stays null unless the labeled constructor was used.
    /// </summary>
    public string Label { get; private set; }
  }
}
