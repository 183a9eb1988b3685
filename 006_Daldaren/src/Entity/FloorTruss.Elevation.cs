// The floor truss's elevation as the estimating CAD tools place their entities in it, which no
// file of the part holds: written from its callers (part 193's CAD entities take an elevation
// segment into plan through it, and back through its transform). In the elevation x runs along the
// truss's reference segment from its start and y up from the truss's bottom.
using System;
using Daldaren.Geometry;

namespace Daldaren.Entity
{
    internal partial class FloorTruss
    {
        /// <summary>
        /// Carries an elevation point (x along the truss, y above its bottom) to the model: turned
        /// upright, turned to the truss's direction and moved to its start at its bottom.
        /// </summary>
        public Transform3D Transformer
        {
            get
            {
                LineSeg refSegment = RefSegment;
                var transform = new Transform3D();
                transform.Rotate(1f, 0f, 0f, (float)(Math.PI / 2));
                transform.Rotate(0f, 0f, 1f, refSegment.FindAngleToHorizontal());
                transform.Translate(refSegment.StartPoint.X, refSegment.StartPoint.Y, BottomHeight);
                return transform;
            }
        }

        /// <summary>
        /// The elevation segment's ends along the truss in plan (reversed: a plan segment's ends as
        /// distances along the truss, on the elevation's base line).
        /// </summary>
        public LineSeg TransformToPlanViewLineSeg(LineSeg elevationSegment, bool reverse)
        {
            if (reverse)
            {
                return new LineSeg(new FPoint(DistanceAlong(elevationSegment.StartPoint), 0f), new FPoint(DistanceAlong(elevationSegment.EndPoint), 0f));
            }

            Transform3D transform = Transformer;
            return new LineSeg(transform.Transform(new Point3D(elevationSegment.StartPoint, 0f)).Point2D(),
                transform.Transform(new Point3D(elevationSegment.EndPoint, 0f)).Point2D());
        }
    }
}
