// Where a bearing carries the floor truss in its elevation, as the bearing report (part 186) reads
// it through the floor truss contract: written from its caller.
using System;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    internal partial class FloorTruss
    {
        /// <summary>
        /// The bearing's contact in plan laid on the truss's reference segment: basePointX and
        /// ceilingPointX take the distances from the truss's start to its near and far edge (held
        /// to the truss's length), elevation the truss's bottom, where it bears. False, with the
        /// values untouched, when the bearing has no contact or it lies beyond the truss's ends.
        /// </summary>
        public bool CalculateBearingInfo(IBearing bearing, ref float basePointX, ref float ceilingPointX, ref float elevation)
        {
            PolygonN contact = bearing?.ContactPlanPolygon;
            if (contact == null || contact.NumPoints == 0)
                return false;

            LineSeg refSegment = RefSegment;
            float length = refSegment.Length();
            if (length <= 0f)
                return false;
            float dirX = (refSegment.EndPoint.X - refSegment.StartPoint.X) / length;
            float dirY = (refSegment.EndPoint.Y - refSegment.StartPoint.Y) / length;

            float min = float.MaxValue;
            float max = float.MinValue;
            foreach (FPoint point in contact.Points)
            {
                float along = (point.X - refSegment.StartPoint.X) * dirX + (point.Y - refSegment.StartPoint.Y) * dirY;
                min = Math.Min(min, along);
                max = Math.Max(max, along);
            }
            min = Math.Max(min, 0f);
            max = Math.Min(max, length);
            if (max < min)
                return false;

            basePointX = min;
            ceilingPointX = max;
            elevation = BottomHeight;
            return true;
        }
    }
}
