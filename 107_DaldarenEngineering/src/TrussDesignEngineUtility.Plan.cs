namespace Daldaren.Engineering
{
    using System;

    using Daldaren.Geometry;
    using Daldaren.ServiceInterfaces;

    // The truss's place in plan that part 215's plan view truss indicator reads (written from that
    // caller).
    public static partial class TrussDesignEngineUtility
    {
        /// <summary>
        /// Where the truss stands in plan: the start of its reference edge (the origin of its
        /// elevation), the edge's direction as a unit vector (the plan's x axis along the truss) and
        /// that direction's angle from the plan's x axis, in radians. A truss that is no structural,
        /// or whose edge has no length, stands at the origin along the x axis.
        /// </summary>
        public static void GetTrussCoordinates(IExposesMemberProblemTruss truss, out float angle, out Point3D origin, out FPoint direction)
        {
            LineSeg3D edge = (truss as IStructural)?.ReferenceEdge;
            float dx = edge == null ? 0f : edge[1].X - edge[0].X;
            float dy = edge == null ? 0f : edge[1].Y - edge[0].Y;
            float length = (float)Math.Sqrt(dx * dx + dy * dy);
            if (edge == null || length <= 0f)
            {
                angle = 0f;
                origin = edge == null ? new Point3D(0f, 0f, 0f) : new Point3D(edge[0].X, edge[0].Y, edge[0].Z);
                direction = new FPoint(1f, 0f);
                return;
            }
            origin = new Point3D(edge[0].X, edge[0].Y, edge[0].Z);
            direction = new FPoint(dx / length, dy / length);
            angle = (float)Math.Atan2(dy, dx);
        }
    }
}
