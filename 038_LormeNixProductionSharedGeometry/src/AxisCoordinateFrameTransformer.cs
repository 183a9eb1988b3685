using System;

namespace LormeNix.ProductionShared.Geometry
{
  /// <summary>
  /// Maps 3D points into a frame whose origin is the segment's start point and whose +X axis runs
  /// along the segment. A yaw about Z is followed by a pitch about Y.
  /// </summary>
  public class AxisCoordinateFrameTransformer
  {
    private readonly LineSeg3D _definingSegment;
    private Point3D _segmentVector;
    private float _yawAngle;
    private float _pitchAngle;

    public AxisCoordinateFrameTransformer(LineSeg3D definingSegment)
    {
      _definingSegment = definingSegment;
      CalculateTransformation();
    }

    public Point3D TransformPoint(Point3D testPoint)
    {
      // Shift new coordinates to the start point of the defining segment
      Point3D tempPoint = TranslatePoint(testPoint);

      // Go through the rotations to align the rotated X-Axis with the defining segment
      tempPoint = RotatePoint(tempPoint);

      return tempPoint;
    }

    public Point3D RotatePoint(Point3D testPoint)
    {
      Point3D tempPoint = testPoint;
      // Rotations below Tolerance.Angle are skipped, so an axis-aligned segment leaves the point
      // untouched.
      if (Math.Abs(_yawAngle) > Tolerance.Angle)
      {
        tempPoint = testPoint.RotationZ((float)Math.Cos(_yawAngle), (float)Math.Sin(_yawAngle));
      }

      if (Math.Abs(_pitchAngle) > Tolerance.Angle)
      {
        tempPoint = tempPoint.RotationY((float)Math.Cos(_pitchAngle), (float)Math.Sin(_pitchAngle));
      }

      return tempPoint;
    }

    public Point3D TranslatePoint(Point3D testPoint)
    {
      return testPoint - _definingSegment.StartPoint;
    }

    private void CalculateTransformation()
    {
      _segmentVector = _definingSegment.EndPoint - _definingSegment.StartPoint;

      // Determine the Z-angle; 
      _yawAngle = -(float)Math.Atan2(_segmentVector.Y, _segmentVector.X);
      // After the yaw the segment lies in the XZ plane with a non-negative X. The pitch then
      // measures its tilt out of the XY plane.
      Point3D tempPoint = _segmentVector.RotationZ((float)Math.Cos(_yawAngle), (float)Math.Sin(_yawAngle));

      // Determine the Y-angle by pitching the angle until it lies in the XZ-plane
      _pitchAngle = (float)Math.Atan2(tempPoint.Z, tempPoint.X);
    }
  }
}
