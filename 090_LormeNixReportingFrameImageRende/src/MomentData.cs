/*
 * Holds the geometry of one drawn moment: the two joint ends, the two moment ends, two maximum
 * points and a curve. Moments.DrawMoments draws a line from each joint end to its moment end, then
 * a polyline from MomentStart through the curve points. Transform maps every stored point through
 * one matrix so that the whole moment moves together.
 */
using LormeNix.Reporting.Utilities.MathHelper;
using static LormeNix.Reporting.Utilities.MathHelper.Legacy;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// A simple class for storing the coordinates of the lines
    /// lines that make up the moment.
    /// </summary>
    internal class MomentData
    {
        private Vector2 _jointStart;
        private Vector2 _jointEnd;
        private Vector2 _momentStart;
        private Vector2 _momentEnd;
        /// <summary>
        /// The two maximum points are transformed along with the rest but are not drawn by
        /// Moments.DrawMoments.
        /// </summary>
        private Vector2 _maxPositionPoint;
        private Vector2 _maxMomentPoint;
        private Vector2Collection _curvePoints;

        public Vector2 JointStart
        {
            get { return _jointStart; }
            set { _jointStart = value; }
        }

        public Vector2 JointEnd
        {
            get { return _jointEnd; }
            set { _jointEnd = value; }
        }

        public Vector2 MomentStart
        {
            get { return _momentStart; }
            set { _momentStart = value; }
        }

        public Vector2 MomentEnd
        {
            get { return _momentEnd; }
            set { _momentEnd = value; }
        }

        public Vector2 MaxPositionPoint
        {
            get { return _maxPositionPoint; }
            set { _maxPositionPoint = value; }
        }

        public Vector2 MaxMomentPoint
        {
            get { return _maxMomentPoint; }
            set { _maxMomentPoint = value; }
        }

        public Vector2Collection CurvePoints => _curvePoints;

        public MomentData()
        {
            // The curve starts as an empty collection, so Transform and drawing can run before any
            // curve point is added.
            _curvePoints = new Vector2Collection();
        }

        public void Transform(TransformationMatrix2 transform)
        {
            _jointStart = transform.Transform(_jointStart);
            _jointEnd = transform.Transform(_jointEnd);
            _momentStart = transform.Transform(_momentStart);
            _momentEnd = transform.Transform(_momentEnd);
            _maxPositionPoint = transform.Transform(_maxPositionPoint);
            _maxMomentPoint = transform.Transform(_maxMomentPoint);
            // The curve field is replaced with the collection returned by the transform, not
            // updated point by point.
            _curvePoints = transform.Transform(_curvePoints);
        }
    }
}
