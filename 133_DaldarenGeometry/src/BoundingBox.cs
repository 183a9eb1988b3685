/*
 * Tests whether a 3D point lies inside a box built along a segment. The point is mapped into the
 * segment's frame, and each rotated coordinate is checked against one extent: X against the
 * segment length, Y against the width and Z against the depth. Each extent is placed by its
 * orientation and widened by the tolerance on every side.
 */
using System;
using System.Linq;

namespace Daldaren.Geometry
{
    public class BoundingBox
    {
        private readonly float _boundingLength;
        private readonly float _boundingWidth;
        private readonly float _boundingDepth;
        private float _tolerance;
        AxisCoordinateFrameTransformer coordinateTransformer;

        /// <summary>
        /// These initializers are the defaults. The constructor replaces width and depth only when
        /// a caller passes something other than Default, and length is always ExtendPositive.
        /// </summary>
        readonly BoundingExtentOrientation _lengthOrientation = BoundingExtentOrientation.ExtendPositive;
        readonly BoundingExtentOrientation _widthOrientation = BoundingExtentOrientation.Centered;
        readonly BoundingExtentOrientation _depthOrientation = BoundingExtentOrientation.ExtendNegative;

        public BoundingBox(LineSeg3D centerSegment, float boundingWidth, float boundingDepth, float tolerance, 
                        BoundingExtentOrientation widthOrientation = BoundingExtentOrientation.Default, 
                        BoundingExtentOrientation depthOrientation = BoundingExtentOrientation.Default)
        {
            _boundingWidth = boundingWidth;
            _boundingDepth = boundingDepth;
            _tolerance = tolerance;
            _boundingLength = centerSegment.Length();

            if (widthOrientation != BoundingExtentOrientation.Default)
                _widthOrientation = widthOrientation;

            if (depthOrientation != BoundingExtentOrientation.Default)
                _depthOrientation = depthOrientation;

            // The transformer is built from the same segment whose length sets the X extent, so X
            // runs from the start point toward the end point.
            coordinateTransformer = new AxisCoordinateFrameTransformer(centerSegment);
        }

        public bool IsPointWithinBox(Point3D testPoint)
        {
            Point3D boxCoordinatePoint = coordinateTransformer.TransformPoint(testPoint);
            bool result = true;
            // Every component is checked and the results are ANDed, so one failing axis rejects
            // the point.
            result &= IsComponentWithinBox(boxCoordinatePoint.X, _boundingLength, _lengthOrientation);
            result &= IsComponentWithinBox(boxCoordinatePoint.Y, _boundingWidth, _widthOrientation);
            result &= IsComponentWithinBox(boxCoordinatePoint.Z, _boundingDepth, _depthOrientation);
            return result;
        }

        private bool IsComponentWithinBox(float componentDistance, float boundingBoxComponentExtent,
            BoundingExtentOrientation boundingExtendOrientation)
        {
            // An orientation that matches no case below, such as Default, leaves this false and
            // rejects the point.
            bool result = false;
            switch (boundingExtendOrientation)
            {
                case BoundingExtentOrientation.Centered:
                    // Centered uses a strict bound. With width 4 and tolerance 0.1, Y = 2.05
                    // passes because 2.05 < 2.1, while Y = 2.1 fails.
                    result = Math.Abs(componentDistance) < boundingBoxComponentExtent / 2.0f + _tolerance;
                    break;
                case BoundingExtentOrientation.ExtendNegative:
                    // With depth 3 and tolerance 0.1, Z values from -3.1 to 0.1 inclusive pass.
                    result = (componentDistance <= 0 + _tolerance) && (componentDistance >= -boundingBoxComponentExtent - _tolerance); // Accounts for running the truss length the oposite way from our axis coordinate
                    break;
                case BoundingExtentOrientation.ExtendPositive:
                    result = (componentDistance >= 0 - _tolerance) && (componentDistance <= boundingBoxComponentExtent + _tolerance);
                    break;
            }
            return result;
        }
    }
}
