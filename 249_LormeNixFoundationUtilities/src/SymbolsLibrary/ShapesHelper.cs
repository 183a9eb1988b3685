/*
 * Edits WPF Ellipse, Rectangle, Line, Polyline and Polygon shapes by copying, scaling, centering
 * and mirroring them. Each method switches on the concrete type: box shapes move through the
 * margin's Left and Top, lines through their endpoints, and point shapes through GetPoints and
 * SetPoints. Point reads and sizes pass through ShapesXMLConverter.ToSymbolShape, so they see
 * coordinates rounded to two decimals. GetCenterPoint is the pivot for both centering and
 * mirroring.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Polygon = System.Windows.Shapes.Polygon;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace LormeNix.Foundation.Utilities.SymbolsLibrary
{
  public static class ShapesHelper
  {
    /// <summary>
    /// Builds a new shape of the same type and assigns it the source's values for the properties
    /// listed in that case. Unlisted properties keep their defaults, and null or any other type
    /// throws NotImplementedException.
    /// </summary>
    public static Shape CopyShape(this Shape shape)
    {
      switch (shape)
      {
        case Ellipse ellipse:
          return (Shape) new Ellipse()
          {
            Width = ellipse.Width,
            Height = ellipse.Height,
            Margin = ellipse.Margin,
            Stroke = ellipse.Stroke,
            StrokeThickness = ellipse.StrokeThickness,
            Fill = ellipse.Fill,
            Clip = ellipse.Clip,
            RenderTransform = ellipse.RenderTransform,
            RenderTransformOrigin = ellipse.RenderTransformOrigin
          };
        case Rectangle rectangle:
          return (Shape) new Rectangle()
          {
            Width = rectangle.Width,
            Height = rectangle.Height,
            Margin = rectangle.Margin,
            RadiusX = rectangle.RadiusX,
            RadiusY = rectangle.RadiusY,
            Stroke = rectangle.Stroke,
            StrokeThickness = rectangle.StrokeThickness,
            Fill = rectangle.Fill,
            Clip = rectangle.Clip,
            RenderTransform = rectangle.RenderTransform,
            RenderTransformOrigin = rectangle.RenderTransformOrigin
          };
        case Line line:
          return (Shape) new Line()
          {
            X1 = line.X1,
            Y1 = line.Y1,
            X2 = line.X2,
            Y2 = line.Y2,
            Margin = line.Margin,
            Stroke = line.Stroke,
            StrokeDashArray = line.StrokeDashArray,
            StrokeThickness = line.StrokeThickness,
            Fill = line.Fill,
            RenderTransform = line.RenderTransform,
            RenderTransformOrigin = line.RenderTransformOrigin
          };
        case Polyline polyline:
          return (Shape) new Polyline()
          {
            Points = polyline.Points,
            Margin = polyline.Margin,
            Stroke = polyline.Stroke,
            StrokeThickness = polyline.StrokeThickness,
            Fill = polyline.Fill,
            RenderTransform = polyline.RenderTransform,
            RenderTransformOrigin = polyline.RenderTransformOrigin
          };
        case Polygon polygon:
          return (Shape) new Polygon()
          {
            Points = polygon.Points,
            Margin = polygon.Margin,
            Stroke = polygon.Stroke,
            StrokeThickness = polygon.StrokeThickness,
            Fill = polygon.Fill,
            RenderTransform = polygon.RenderTransform,
            RenderTransformOrigin = polygon.RenderTransformOrigin
          };
        default:
          throw new NotImplementedException(string.Format("Unexpected shape type '{0}'", (object) shape?.GetType()));
      }
    }

    /// <summary>
    /// Scales about the origin. Box shapes multiply Width, Height and the margin's Left and Top,
    /// while Right and Bottom stay; a rectangle with margin (10, 20, 5, 5), size 40 by 30 and
    /// factors (2, 0.5) ends with margin (20, 10, 5, 5) and size 80 by 15. Other types are left as
    /// they are.
    /// </summary>
    public static void ScaleShape(System.Windows.Shapes.Shape shape, double scaleFactorX, double scaleFactorY)
    {
      switch (shape)
      {
        case System.Windows.Shapes.Ellipse _:
        case Rectangle _:
          Thickness margin = shape.Margin;
          double left = margin.Left;
          margin = shape.Margin;
          double top = margin.Top;
          margin = shape.Margin;
          double right = margin.Right;
          margin = shape.Margin;
          double bottom = margin.Bottom;
          Thickness thickness = new Thickness(left * scaleFactorX, top * scaleFactorY, right, bottom);
          shape.Width *= scaleFactorX;
          shape.Height *= scaleFactorY;
          shape.Margin = thickness;
          break;
        case Line line:
          line.X1 *= scaleFactorX;
          line.Y1 *= scaleFactorY;
          line.X2 *= scaleFactorX;
          line.Y2 *= scaleFactorY;
          break;
        default:
          if (!(shape is Polyline || shape is Polygon))
            break;
          // The points arrive rounded from GetPoints, are scaled into a new collection, and
          // SetPoints installs that collection.
          PointCollection pointCollection = new PointCollection();
          foreach (Point point1 in ShapesHelper.GetPoints(shape))
          {
            Point point2 = new Point(point1.X * scaleFactorX, point1.Y * scaleFactorY);
            pointCollection.Add(point2);
          }
          ShapesHelper.SetPoints(shape, pointCollection);
          break;
      }
    }

    /// <summary>
    /// Shifts the shape by centerPt minus its current center. A rectangle at margin (0, 0) sized 10
    /// by 20 has center (5, 10), so centering on (50, 50) adds (45, 40) to Left and Top.
    /// </summary>
    public static void CenterShape(this System.Windows.Shapes.Shape shape, Point centerPt)
    {
      // The center is read before the switch, so an unsupported type, or a point shape with no
      // points, throws here before anything moves.
      Point shapeOffset = ShapesHelper.GetCenterPoint(shape);
      double num1 = centerPt.X - shapeOffset.X;
      double num2 = centerPt.Y - shapeOffset.Y;
      switch (shape)
      {
        case System.Windows.Shapes.Ellipse _:
        case Rectangle _:
          Thickness margin1 = shape.Margin;
          double left = margin1.Left + num1;
          margin1 = shape.Margin;
          double top = margin1.Top + num2;
          Thickness thickness1 = new Thickness(left, top, 0.0, 0.0);
          margin1 = shape.Margin;
          thickness1.Right = margin1.Right;
          margin1 = shape.Margin;
          thickness1.Bottom = margin1.Bottom;
          shape.Margin = thickness1;
          break;
        case Line line:
          line.X1 += num1;
          line.Y1 += num2;
          line.X2 += num1;
          line.Y2 += num2;
          break;
        default:
          if (!(shape is Polyline || shape is Polygon))
            break;
          ShapesHelper.OffsetPoints(shape, num1, num2);
          break;
      }
    }

    /// <summary>
    /// Flips the shape within its bounds: Horizontal changes Y values and Vertical changes X
    /// values. A line just swaps its two Y or X coordinates, ellipses and rectangles are left
    /// unchanged, and point shapes reflect each point about GetCenterPoint.
    /// </summary>
    public static void MirrorShape(this System.Windows.Shapes.Shape shape, MirrorDirection direction)
    {
      switch (shape)
      {
        case Line line when direction == MirrorDirection.Horizontal:
          double y1 = line.Y1;
          line.Y1 = line.Y2;
          line.Y2 = y1;
          break;
        case Line line when direction == MirrorDirection.Vertical:
          double x1 = line.X1;
          line.X1 = line.X2;
          line.X2 = x1;
          break;
      }
      if (!(shape is Polyline) && !(shape is Polygon))
        return;
      PointCollection points = ShapesHelper.GetPoints(shape);
      Point centerPoint1 = ShapesHelper.GetCenterPoint(shape);
      PointCollection shapePoints = new PointCollection();
      if (direction == MirrorDirection.Horizontal)
      {
        foreach (Point point1 in (PointCollection) points)
        {
          // Reflecting gives y' = 2·c.Y − y, so with center Y 5 a point at Y 2 moves to Y 8 and
          // the bounding box stays in place.
          double num = centerPoint1.Y - point1.Y;
          Point point2 = new Point(point1.X, centerPoint1.Y + num);
          shapePoints.Add(point2);
        }
      }
      else if (direction == MirrorDirection.Vertical)
      {
        foreach (Point point3 in (PointCollection) points)
        {
          double num = centerPoint1.X - point3.X;
          Point point4 = new Point(centerPoint1.X + num, point3.Y);
          shapePoints.Add(point4);
        }
      }
      // Any direction other than Horizontal or Vertical runs neither loop, so the shape receives
      // an empty collection.
      ShapesHelper.SetPoints(shape, shapePoints);
    }

    /// <summary>
    /// Tracks the minimum and maximum X and Y to get the bounding-box size. The points (1, 5) and
    /// (4, 2) span X 1 to 4 and Y 2 to 5, giving 3 by 3.
    /// </summary>
    public static void GetDimensions(
      IEnumerable<Point> points,
      out double width,
      out double height)
    {
      width = 0.0;
      height = 0.0;
      double x1 = float.MaxValue;
      double y1 = float.MaxValue;
      double x2 = float.MinValue;
      double y2 = float.MinValue;
      foreach (Point point in points)
      {
        if (point.X < x1)
          x1 = point.X;
        if (point.X > x2)
          x2 = point.X;
        if (point.Y < y1)
          y1 = point.Y;
        if (point.Y > y2)
          y2 = point.Y;
      }
      // With no points the minimum still exceeds the maximum, so both outputs stay zero.
      if (x1 > x2)
        return;
      width = Math.Abs(x2 - x1);
      height = Math.Abs(y2 - y1);
    }

    public static void GetDimensions(
      System.Windows.Shapes.Shape shape,
      out double width,
      out double height)
    {
      // Converts with throwIfUnknown true, so unsupported types throw, and the result reflects
      // values rounded to two decimals.
      ShapesHelper.GetDimensions(ShapesXMLConverter.ToSymbolShape(shape), out width, out height);
    }

    /// <summary>
    /// Box shapes report their stored Width and Height whatever their margin, lines report the
    /// absolute spans between endpoints, and point shapes report their bounding box. Null or any
    /// other type throws.
    /// </summary>
    public static void GetDimensions(
      SymbolShape shape,
      out double width,
      out double height)
    {
      switch (shape)
      {
        case RectangularBoundedSymbolShape boundedSymbolShape:
          width = boundedSymbolShape.Width;
          height = boundedSymbolShape.Height;
          break;
        case LineSymbolShape lineSymbolShape:
          width = Math.Abs(lineSymbolShape.X2 - lineSymbolShape.X1);
          height = Math.Abs(lineSymbolShape.Y2 - lineSymbolShape.Y1);
          break;
        case PointsSymbolShape pointsSymbolShape:
          ShapesHelper.GetDimensions(pointsSymbolShape.Points, out width, out height);
          break;
        default:
          throw new NotImplementedException(string.Format("Unexpected shape type '{0}'", (object) shape?.GetType()));
      }
    }

    /// <summary>
    /// Converts without throwing, so an unsupported shape yields an empty collection. An Ellipse
    /// does too, because the symbol overload has no ellipse case.
    /// </summary>
    public static PointCollection GetPoints(this System.Windows.Shapes.Shape shape)
    {
      return new PointCollection(ShapesHelper.GetPoints(ShapesXMLConverter.ToSymbolShape(shape, false)));
    }

    /// <summary>
    /// Returns a new list: a rectangle's corners starting at the margin's top-left, then top-right,
    /// bottom-right and bottom-left; a line's two endpoints; or a copy of a point shape's points.
    /// Other input, null included, gives an empty list. Margin (10, 20) with size 30 by 5 gives
    /// (10, 20), (40, 20), (40, 25), (10, 25).
    /// </summary>
    public static IEnumerable<Point> GetPoints(SymbolShape shape)
    {
      List<Point> points = new List<Point>();
      switch (shape)
      {
        case RectangleSymbolShape rectangleSymbolShape:
          Point point1 = new Point(rectangleSymbolShape.Margin.Left, rectangleSymbolShape.Margin.Top);
          Point point2 = new Point(point1.X + rectangleSymbolShape.Width, point1.Y);
          Point point3 = new Point(point2.X, point2.Y + rectangleSymbolShape.Height);
          Point point4 = new Point(point3.X - rectangleSymbolShape.Width, point3.Y);
          points.Add(point1);
          points.Add(point2);
          points.Add(point3);
          points.Add(point4);
          break;
        case LineSymbolShape lineSymbolShape:
          Point point5 = new Point(lineSymbolShape.X1, lineSymbolShape.Y1);
          Point point6 = new Point(lineSymbolShape.X2, lineSymbolShape.Y2);
          points.Add(point5);
          points.Add(point6);
          break;
        case PointsSymbolShape pointsSymbolShape:
          points.AddRange(pointsSymbolShape.Points);
          break;
      }
      return (IEnumerable<Point>) points;
    }

    /// <summary>
    /// Only Polyline and Polygon take points, and they receive the given collection itself; other
    /// shapes ignore the call.
    /// </summary>
    public static void SetPoints(this System.Windows.Shapes.Shape shape, PointCollection points)
    {
      switch (shape)
      {
        case Polyline polyline:
          polyline.Points = points;
          break;
        case Polygon polygon:
          polygon.Points = points;
          break;
      }
    }

    /// <summary>
    /// Box shapes use the margin's top-left plus half their size, and lines use the midpoint of
    /// their endpoints. Other shapes use the minimum X and Y of their points plus half the bounding
    /// size, and an empty point list makes Min throw InvalidOperationException.
    /// </summary>
    public static Point GetCenterPoint(this System.Windows.Shapes.Shape shape)
    {
      switch (shape)
      {
        case System.Windows.Shapes.Ellipse _:
        case Rectangle _:
          Point point1 = new Point(shape.Margin.Left, shape.Margin.Top);
          return new Point(point1.X + shape.Width / 2.0, point1.Y + shape.Height / 2.0);
        case Line line:
          double x = (line.X1 + line.X2) / 2.0;
          double y = (line.Y1 + line.Y2) / 2.0;
          return new Point(x, y);
        default:
          PointCollection points = ShapesHelper.GetPoints(shape);
          double num1 = points.Min<Point>((Func<Point, double>) (pt => pt.X));
          double num2 = points.Min<Point>((Func<Point, double>) (pt => pt.Y));
          ShapesHelper.GetDimensions(shape, out double width, out double height);
          double num3 = width / 2.0;
          double num4 = height / 2.0;
          return new Point(num1 + num3, num2 + num4);
      }
    }

    /// <summary>
    /// Builds a new PointCollection and leaves the input unchanged, since each Point is a struct
    /// copied out of the enumerator.
    /// </summary>
    public static PointCollection OffsetPoints(
      IEnumerable<Point> points,
      double xOffset,
      double yOffset)
    {
      PointCollection pointCollection = new PointCollection();
      foreach (Point point in points)
      {
        point.Offset(xOffset, yOffset);
        pointCollection.Add(point);
      }
      return pointCollection;
    }

    /// <summary>
    /// Reads the points through GetPoints, so they are rounded and empty for unsupported types, and
    /// writes them back through SetPoints, which only Polyline and Polygon honour.
    /// </summary>
    public static void OffsetPoints(this System.Windows.Shapes.Shape shape, double xOffset, double yOffset)
    {
      PointCollection points = ShapesHelper.OffsetPoints((IEnumerable<Point>) ShapesHelper.GetPoints(shape), xOffset, yOffset);
      ShapesHelper.SetPoints(shape, points);
    }
  }
}
