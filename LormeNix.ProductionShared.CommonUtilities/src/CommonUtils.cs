// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers,
// which no part of the suite holds; written from its callers with only the members they use.
using System;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.ProductionShared.CommonUtilities
{
    /// <summary>Outlines of openings and members.</summary>
    public static partial class CommonUtils
    {
        public static PolygonN GetOpeningHolePolygon(this IOutputOpeningHole openingHole)
        {
            return openingHole.CoordinateList.ToPolygon();
        }

        /// <summary>
        /// The member's reference line: through the centre of its outline, along its direction at
        /// the angle (radians from x), across its full length, from its smaller to its larger x.
        /// </summary>
        public static LineSeg GetRefSegment(this PolygonN memberPolygon, double angle)
        {
            var forward = new Transform();
            forward.Rotate(memberPolygon.Centre(), (float)-angle);
            PolygonN aligned = forward.TransformPolygon(memberPolygon);
            float centreY = aligned.Centre().Y;
            var backward = new Transform();
            backward.Rotate(memberPolygon.Centre(), (float)angle);
            LineSeg refSegment = backward.TransformLineSeg(new LineSeg(new FPoint(aligned.Left(), centreY), new FPoint(aligned.Right(), centreY)));
            refSegment.SetDirection(LineSeg.Direction.RightToLeft);
            return refSegment;
        }

        /// <summary>Whether the outlines touch or overlap: a corner of one on or inside the other, or crossing sides.</summary>
        public static bool CheckPolygonTouch(PolygonN polygon1, PolygonN polygon2)
        {
            return polygon1.IsAnyPointInsideOrTouching(polygon2) || polygon1.Intersect(polygon2);
        }
    }
}
