/*
 * Expresses 3D points relative to a defining segment: TransformPoint subtracts the segment's start
 * point, then applies a yaw rotation about Z followed by a pitch rotation about Y. Both angles are
 * computed once, in the constructor, from the segment's direction vector.
 */
using System;

namespace Daldaren.Geometry
{
    public class AxisCoordinateFrameTransformer
    {
        private readonly LineSeg3D _definingSegment;
        private Point3D _segmentVector;
        private float _yawAngle;
        private float _pitchAngle;

        public AxisCoordinateFrameTransformer(LineSeg3D definingSegment)
        {
            _definingSegment = definingSegment;
            // The angles must be set here, because RotatePoint and TransformPoint read them.
            CalculateTransformation();
        }

        public Point3D TransformPoint(Point3D testPoint)
        {
            var translatedTestPoint = TranslatePoint(testPoint);
            Point3D transformedPoint = RotatePoint(translatedTestPoint);
            return transformedPoint;
        }

        public Point3D RotatePoint(Point3D testPoint)
        {
            var rotatedPoint = testPoint;
            // Rotations with an angle within the angular tolerance are skipped, so a segment
            // already lying along that axis returns the translated point unchanged.
            if (Math.Abs(_yawAngle) > Daldaren.Shared.Units.ToleranceAngleInRadians)
                rotatedPoint = testPoint.RotationZ((float)Math.Cos(_yawAngle), (float)Math.Sin(_yawAngle));

            if (Math.Abs(_pitchAngle) > Daldaren.Shared.Units.ToleranceAngleInRadians)
                rotatedPoint = rotatedPoint.RotationY((float)Math.Cos(_pitchAngle), (float)Math.Sin(_pitchAngle));

            return rotatedPoint;
        }

        public Point3D TranslatePoint(Point3D testPoint)
        {
            return testPoint - _definingSegment.StartPoint;
        }

        private void CalculateTransformation()
        {
            _segmentVector = _definingSegment.EndPoint - _definingSegment.StartPoint;
            // Yaw is the negated heading of the segment in the XY plane. For a segment from
            // (0,0,0) to (1,1,0) it is -π/4.
            _yawAngle = -(float)Math.Atan2(_segmentVector.Y, _segmentVector.X);
            Point3D segmentVectorAfterYawRotation = _segmentVector.RotationZ((float)Math.Cos(_yawAngle), (float)Math.Sin(_yawAngle));
            // Pitch is measured on the vector after the yaw rotation, so it depends on the yaw
            // being applied first, as RotatePoint also does.
            _pitchAngle = (float)Math.Atan2(segmentVectorAfterYawRotation.Z, segmentVectorAfterYawRotation.X);
        }
    }
}
