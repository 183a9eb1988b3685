/*
 * Converts between the serializable symbol model and WPF shapes, and between a composite and its
 * XML text. Shape conversion in either direction carries only geometry: size, margin, corner
 * radii, endpoints and points. Stroke, fill and transforms are therefore lost, and going into the
 * model rounds every value to two decimals through the symbol setters. Null or blank collection
 * and text inputs give empty results, while unsupported shape types throw NotImplementedException
 * unless ToSymbolShape is told otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using LormeNix.Foundation.Utilities.Serialization;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace LormeNix.Foundation.Utilities.SymbolsLibrary
{
  public static class ShapesXMLConverter
  {
    public static string ToXml(this CompositeSymbolShape composite)
    {
      // Serializes through SerializationHelper; ToCompositeSymbolShape(string) is the reverse
      // path, and Clone uses both.
      return SerializationHelper.ObjectToString((object) composite, true);
    }

    public static CompositeSymbolShape ToCompositeSymbolShape(string xml)
    {
      // Null, empty or whitespace text gives an empty composite without attempting a parse.
      return string.IsNullOrWhiteSpace(xml) ? new CompositeSymbolShape() : SerializationHelper.StringToObject<CompositeSymbolShape>(xml);
    }

    public static IEnumerable<Shape> ToShapes(this CompositeSymbolShape composite)
    {
      List<Shape> shapes = new List<Shape>();
      // A null composite counts as having no shapes. Each shape goes through ToShape, so a single
      // unsupported shape throws and no list is returned.
      foreach (SymbolShape symbolShape in composite?.Shapes ?? Enumerable.Empty<SymbolShape>())
        shapes.Add(ShapesXMLConverter.ToShape(symbolShape));
      return (IEnumerable<Shape>) shapes;
    }

    /// <summary>
    /// The model types are sealed, so case order does not matter. Point shapes get a new
    /// PointCollection built from the model's list.
    /// </summary>
    public static Shape ToShape(SymbolShape symbolShape)
    {
      switch (symbolShape)
      {
        case EllipseSymbolShape ellipseSymbolShape:
          return (Shape) new System.Windows.Shapes.Ellipse()
          {
            Width = ellipseSymbolShape.Width,
            Height = ellipseSymbolShape.Height,
            Margin = ellipseSymbolShape.Margin
          };
        case RectangleSymbolShape rectangleSymbolShape:
          return (Shape) new Rectangle()
          {
            Width = rectangleSymbolShape.Width,
            Height = rectangleSymbolShape.Height,
            Margin = rectangleSymbolShape.Margin,
            RadiusX = rectangleSymbolShape.RadiusX,
            RadiusY = rectangleSymbolShape.RadiusY
          };
        case LineSymbolShape lineSymbolShape:
          return (Shape) new System.Windows.Shapes.Line()
          {
            X1 = lineSymbolShape.X1,
            Y1 = lineSymbolShape.Y1,
            X2 = lineSymbolShape.X2,
            Y2 = lineSymbolShape.Y2
          };
        case PolylineSymbolShape polylineSymbolShape:
          return (Shape) new System.Windows.Shapes.Polyline()
          {
            Points = new PointCollection((IEnumerable<Point>) polylineSymbolShape.Points)
          };
        case PolygonSymbolShape polygonSymbolShape:
          return (Shape) new System.Windows.Shapes.Polygon()
          {
            Points = new PointCollection((IEnumerable<Point>) polygonSymbolShape.Points)
          };
        default:
          throw new NotImplementedException(string.Format("Unexpected symbol shape type '{0}'", (object) symbolShape?.GetType()));
      }
    }

    public static CompositeSymbolShape ToCompositeSymbolShape(this IEnumerable<Shape> shapes)
    {
      List<SymbolShape> source = new List<SymbolShape>();
      // Null input gives an empty composite. Each shape converts with throwIfUnknown true, so a
      // single unsupported shape throws.
      foreach (Shape shape in shapes ?? Enumerable.Empty<Shape>())
        source.Add(ShapesXMLConverter.ToSymbolShape(shape));
      return new CompositeSymbolShape()
      {
        Shapes = source.ToArray()
      };
    }

    /// <summary>
    /// Maps a WPF shape to its model type, with values passing through the rounding setters; for
    /// example, Width 12.3456 is stored as 12.35. With throwIfUnknown false, null or an unsupported
    /// type returns null instead of throwing, which GetPoints relies on to produce an empty list.
    /// </summary>
    public static SymbolShape ToSymbolShape(Shape shape, bool throwIfUnknown = true)
    {
      SymbolShape symbolShape = (SymbolShape) null;
      switch (shape)
      {
        case System.Windows.Shapes.Ellipse ellipse:
          symbolShape = (SymbolShape) new EllipseSymbolShape()
          {
            Width = ellipse.Width,
            Height = ellipse.Height,
            Margin = ellipse.Margin
          };
          break;
        case Rectangle rectangle:
          symbolShape = (SymbolShape) new RectangleSymbolShape()
          {
            Width = rectangle.Width,
            Height = rectangle.Height,
            Margin = rectangle.Margin,
            RadiusX = rectangle.RadiusX,
            RadiusY = rectangle.RadiusY
          };
          break;
        case System.Windows.Shapes.Line line:
          symbolShape = (SymbolShape) new LineSymbolShape()
          {
            X1 = line.X1,
            Y1 = line.Y1,
            X2 = line.X2,
            Y2 = line.Y2
          };
          break;
        case System.Windows.Shapes.Polyline polyline:
          symbolShape = (SymbolShape) new PolylineSymbolShape()
          {
            // The Points setter copies and rounds the WPF collection into the model's own list.
            Points = polyline.Points
          };
          break;
        case System.Windows.Shapes.Polygon polygon:
          symbolShape = (SymbolShape) new PolygonSymbolShape()
          {
            Points = polygon.Points
          };
          break;
        default:
          if (throwIfUnknown)
            throw new NotImplementedException(string.Format("Unexpected shape type '{0}'", (object) shape?.GetType()));
          break;
      }
      return symbolShape;
    }
  }
}
