/*
 * Describes one straight chord segment between two 2D points and caches its pitch in degrees. Each
 * assignment to StartPoint or EndPoint recomputes the pitch, as does the two-point constructor, so
 * Pitch is read-only and always matches the last pair of points set. The bool constructor leaves
 * the points at their defaults and the pitch at zero until a point is assigned.
 */
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;

namespace LormeNix.EntityTypes
{
    internal class TrussChordData : ITrussChordData
    {
        private Point2D _startPoint;
        private Point2D _endPoint;
        private float _pitch;

        public Point2D StartPoint
        {
            get => this._startPoint;
            set
            {
                this._startPoint = value;
                // When both points change one after the other, the first recompute still uses the
                // old other point; only the result after the second assignment is final.
                this._pitch = this.CalculatePitch();
            }
        }

        public Point2D EndPoint
        {
            get => this._endPoint;
            set
            {
                this._endPoint = value;
                this._pitch = this.CalculatePitch();
            }
        }

        public float Pitch => this._pitch;

        public TrussChordData(bool initializeNullableFields)
        {
        }

        public TrussChordData(Point2D start, Point2D end)
        {
            this._startPoint = start;
            this._endPoint = end;
            this._pitch = this.CalculatePitch();
        }

        private float CalculatePitch()
        {
            float angle = Point2DUtils.GetAngle(this._startPoint, this._endPoint, AngleUnit.Degrees);
            // Angles above 180 degrees are made negative by subtracting 360, e.g. 315 becomes -45.
            // Exactly 180 is kept as it is.
            if ((double)angle > 180.0)
                angle = -(360f - angle);
            return angle;
        }
    }
}
