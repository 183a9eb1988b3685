/*
 * Tests whether a 3D point falls inside a box built around a segment. The point is shifted to the
 * segment's start and rotated by the transformer made from the same segment. Its X, Y and Z are
 * then checked against the length, width and depth extents. Each orientation decides whether an
 * extent runs from zero up, from zero down, or evenly around zero, and the tolerance widens every
 * bound.
 */
using System;

namespace LormeNix.ProductionShared.Geometry
{
  public class BoundingBox
  {
    private readonly float _boundingLength;
    private readonly float _boundingWidth;
    private readonly float _boundingDepth;
    /// <summary>
    /// Length has no constructor override, so X must lie between 0 and the segment length, give or
    /// take the tolerance.
    /// </summary>
    private readonly BoundingExtentOrientation _lengthOrientation = BoundingExtentOrientation.ExtendPositive;
    private readonly BoundingExtentOrientation _widthOrientation = BoundingExtentOrientation.Centered;
    private readonly BoundingExtentOrientation _depthOrientation = BoundingExtentOrientation.ExtendNegative;
    private float _tolerance;

    private AxisCoordinateFrameTransformer coordinateTransformer;

    public BoundingBox(LineSeg3D centerSegment, float boundingWidth, float boundingDepth, float tolerance, 
      BoundingExtentOrientation widthOrientation = BoundingExtentOrientation.Default, 
      BoundingExtentOrientation depthOrientation = BoundingExtentOrientation.Default)
    {
      _boundingWidth = boundingWidth;
      _boundingDepth = boundingDepth;
      _tolerance = tolerance;
      _boundingLength = centerSegment.Length();

      // Passing Default keeps the field's initial value: Centered for width and ExtendNegative for
      // depth.
      if (widthOrientation != BoundingExtentOrientation.Default)
      {
        _widthOrientation = widthOrientation;
      }

      if (depthOrientation != BoundingExtentOrientation.Default)
      {
        _depthOrientation = depthOrientation;
      }

      coordinateTransformer = new AxisCoordinateFrameTransformer(centerSegment);
    }

    public bool IsPointWithinBox(Point3D testPoint)
    {
      bool withinBox = true;
      Point3D boxTranslatedPoint = coordinateTransformer.TransformPoint(testPoint);
      // The non-short-circuit &= runs all three axis checks even after one fails, and any failure
      // makes the result false.
      withinBox &= IsComponentWithinBox(
        boxTranslatedPoint.X, _boundingLength, _lengthOrientation);
      withinBox &= IsComponentWithinBox(
        boxTranslatedPoint.Y, _boundingWidth, _widthOrientation);
      withinBox &= IsComponentWithinBox(
        boxTranslatedPoint.Z, _boundingDepth, _depthOrientation);

      return withinBox;
    }

    private bool IsComponentWithinBox(
      float componentDistance, float boundingBoxComponentExtent, BoundingExtentOrientation boundingExtendOrientation)
    {
      bool pointIsWithin = false;

      // An orientation with no case here leaves the result false.
      switch (boundingExtendOrientation)
      {
        case BoundingExtentOrientation.Centered:
          // Example: width 4 and tolerance 0.1 accept |Y| < 2.1. This bound is strict, while the
          // other two cases include their ends.
          pointIsWithin = Math.Abs(componentDistance) < (boundingBoxComponentExtent / 2.0f) + _tolerance;
          break;
        case BoundingExtentOrientation.ExtendNegative:
          pointIsWithin = componentDistance <= 0 + _tolerance && componentDistance >= -boundingBoxComponentExtent - _tolerance;
          break;
        case BoundingExtentOrientation.ExtendPositive:
          pointIsWithin = componentDistance >= 0 - _tolerance && componentDistance <= boundingBoxComponentExtent + _tolerance;
          break;
      }

      return pointIsWithin;
    }
  }
}
