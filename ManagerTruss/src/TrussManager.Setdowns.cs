using System;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.EntityManager
{
    using Units = Daldaren.Shared.Units;

    /// <summary>
    /// The truss manager's set-downs that part 088's auto-frame asks for: the trusses under a hip
    /// infill set down as its set-down settings say, and a truss set down as the master truss of its
    /// step is. Written from those callers.
    /// </summary>
    public partial class TrussManager
    {
        /// <summary>
        /// Sets down, by the settings, the top chord of each truss of the current level that lies
        /// under the infill: a top chord plane of the truss is the infill's plane, and the truss's
        /// centre in plan falls inside the infill's outline (its top chords closed by its bottom
        /// chord). Each truss set down is built again.
        /// </summary>
        public void PerformSetdownOnTrussesUnderHipInfill(HipInfill infill, TrussSetdownProperties setdownProperties)
        {
            if (infill?.InfillPlane == null || setdownProperties == null || JobPortal.Job.CurrentLevel == null)
                return;
            PolygonN outline = InfillOutline(infill);
            if (outline == null)
                return;
            Plane3D infillPlane = infill.InfillPlane.Plane();

            foreach (IRoofTruss truss in ((IEntityParent)JobPortal.Job.CurrentLevel).GetAllEntitiesOfType(typeof(IRoofTruss), true))
            {
                PolygonN plan = truss.PlanPolygon;
                if (plan == null || !outline.IsPointInside(plan.Centre(), true))
                    continue;
                bool setDown = false;
                foreach (TrussPlane plane in truss.TCPlanes)
                {
                    if (!SamePlane(plane.Plane(), infillPlane, plan.Centre()))
                        continue;
                    plane.SetDownInfo.SetValues(setdownProperties.Setdown, setdownProperties.Method, setdownProperties.Chord,
                        setdownProperties.SlopeSetdown, setdownProperties.OverFrame);
                    plane.SetDownInfo.ExtensionType = setdownProperties.ChordEndType;
                    setDown = true;
                }
                if (setDown)
                    truss.ReBuildTruss();
            }
        }

        /// <summary>
        /// Gives the truss's top chord plane that is the given plane (where they meet at the set-down
        /// point) the set-down of the master truss's plane that is it; nothing changes when either
        /// truss has no such plane. The caller builds the truss again.
        /// </summary>
        public void SetdownFromMasterTruss(IRoofTruss masterTruss, IRoofTruss truss, Plane3D plane, FPoint setdownPoint)
        {
            if (masterTruss == null || truss == null || plane == null || setdownPoint == null)
                return;
            TrussPlane masterPlane = FindPlane(masterTruss, plane, setdownPoint);
            TrussPlane trussPlane = FindPlane(truss, plane, setdownPoint);
            if (masterPlane == null || trussPlane == null)
                return;
            trussPlane.SetDownInfo = new SetdownInfo(masterPlane.SetDownInfo);
        }

        private static TrussPlane FindPlane(IRoofTruss truss, Plane3D plane, FPoint point)
        {
            foreach (TrussPlane trussPlane in truss.TCPlanes)
            {
                if (SamePlane(trussPlane.Plane(), plane, point))
                    return trussPlane;
            }
            return null;
        }

        /// <summary>
        /// Whether the two (non-vertical) planes are one: they are at the same height at the point
        /// and a foot away from it along both axes.
        /// </summary>
        private static bool SamePlane(Plane3D first, Plane3D second, FPoint point)
        {
            if (first == null || second == null || Math.Abs(first.C) < Tolerances.Tol3D || Math.Abs(second.C) < Tolerances.Tol3D)
                return false;
            float foot = 12.0f * Units.TolInchToInternal;
            FPoint[] points = { point, new FPoint(point.X + foot, point.Y), new FPoint(point.X, point.Y + foot) };
            foreach (FPoint p in points)
            {
                if (Math.Abs(first.ZatXYonPlane(p.X, p.Y) - second.ZatXYonPlane(p.X, p.Y)) > Units.TolSixteenthInchToInternal)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The infill's outline in plan: its top chords end to end, closed by the bottom chord; null
        /// with fewer than three corners.
        /// </summary>
        private static PolygonN InfillOutline(HipInfill infill)
        {
            var points = new FPointArray();
            if (infill.Chords != null)
            {
                foreach (EntitySegment chord in infill.Chords)
                {
                    LineSeg seg = chord?.Seg2D;
                    if (seg == null)
                        continue;
                    AddCorner(points, seg[0]);
                    AddCorner(points, seg[1]);
                }
            }
            LineSeg bottom = infill.BottomChord?.Seg2D;
            if (bottom != null)
            {
                AddCorner(points, bottom[1]);
                AddCorner(points, bottom[0]);
            }
            if (points.Count > 1 && points[0].Equal(points[points.Count - 1], Units.TolSixteenthInchToInternal))
                points.RemoveAt(points.Count - 1);
            return points.Count < 3 ? null : new PolygonN(points);
        }

        private static void AddCorner(FPointArray points, FPoint point)
        {
            if (points.Count == 0 || !points[points.Count - 1].Equal(point, Units.TolSixteenthInchToInternal))
                points.Add(point);
        }
    }
}
