/*
 * Describes one straight wall plate segment between two 2D points and caches its pitch in degrees.
 * Setting either point, or using the two-point constructor, recalculates the pitch, so the
 * read-only Pitch follows the latest points. The bool constructor leaves the points at their
 * defaults and the pitch at zero.
 */
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;

namespace LormeNix.EntityTypes
{
    internal class WallPlateData : IWallPlateData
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
                // Assigning both points in turn recalculates twice, and the first result still
                // uses the old end point.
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

        public WallPlateData(bool initializeNullableFields)
        {
        }

        public WallPlateData(Point2D start, Point2D end)
        {
            this._startPoint = start;
            this._endPoint = end;
            this._pitch = this.CalculatePitch();
        }

        private float CalculatePitch()
        {
            float angle = Point2DUtils.GetAngle(this._startPoint, this._endPoint, AngleUnit.Degrees);
            // An angle over 180 degrees is shifted down by 360, e.g. 200 becomes -160. An angle of
            // 180 or less is returned unchanged.
            if ((double)angle > 180.0)
                angle = -(360f - angle);
            return angle;
        }
    }
}
