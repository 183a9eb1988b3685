using System;
using System.Collections.Generic;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

// The truss manager's set-downs that part 088's auto-frame asks for (under a hip infill, and a
// stepped set-down copied from its master truss): written from those callers.
namespace Daldaren.EntityManager
{
    public partial class TrussManager
    {
        /// <summary>
        /// Sets down the job's trusses that run under the hip infill: each truss whose plan line's
        /// middle lies inside the infill's outline in plan has the top chord planes that lie in the
        /// infill's plane set down as the properties say (distance, method, chord, extension,
        /// overframe), and is rebuilt.
        /// </summary>
        public void PerformSetdownOnTrussesUnderHipInfill(HipInfill hipInfill, TrussSetdownProperties setdownProps)
        {
            if (hipInfill == null || setdownProps == null || hipInfill.InfillPlane == null)
            {
                return;
            }
            PolygonN outline = HipInfillOutline(hipInfill);
            if (outline == null)
            {
                return;
            }
            Plane3D infillPlane = hipInfill.InfillPlane.Plane();
            bool changed = false;
            foreach (IEntity entity in EntityEnumerableUtilities.GetAllEntitiesOfType(JobPortal.Job, typeof(ITruss), true))
            {
                ITruss truss = (ITruss)entity;
                LineSeg line = truss.tLineA;
                if (line == null || !outline.IsPointInside(line.MidPoint, true))
                {
                    continue;
                }
                bool setDown = false;
                foreach (TrussPlane plane in truss.TCPlanes)
                {
                    if (!plane.Plane(false).IsCoincident(infillPlane))
                    {
                        continue;
                    }
                    plane.SetDownInfo.SetValues(setdownProps.Setdown, setdownProps.Method, setdownProps.Chord,
                        setdownProps.SlopeSetdown, setdownProps.OverFrame);
                    plane.SetDownInfo.ExtensionType = setdownProps.ChordEndType;
                    setDown = true;
                }
                if (setDown)
                {
                    truss.ReBuildTruss();
                    changed = true;
                }
            }
            if (changed)
            {
                JobPortal.Job.SetJobChanged();
            }
        }

        /// <summary>
        /// Sets the truss down as its step's master truss is: the truss's top chord plane that lies in
        /// the set-down plane takes the set-down of the master's flat in that plane, and is lowered
        /// further by the height of the set-down plane at the point above the master's flat, so its
        /// flat comes to the master's height. False when either truss has no such plane.
        /// </summary>
        public bool SetdownFromMasterTruss(ITruss masterTruss, ITruss truss, Plane3D setdownPlane, FPoint point)
        {
            if (masterTruss == null || truss == null || setdownPlane == null)
            {
                return false;
            }
            TrussPlane masterPlane = null;
            foreach (TrussPlane plane in masterTruss.TCPlanes)
            {
                if (plane.CreatesFlat && plane.Plane(false).IsCoincident(setdownPlane))
                {
                    masterPlane = plane;
                    break;
                }
            }
            if (masterPlane == null)
            {
                return false;
            }
            TrussPlane target = null;
            foreach (TrussPlane plane in truss.TCPlanes)
            {
                if (plane.Plane(false).IsCoincident(setdownPlane))
                {
                    target = plane;
                    break;
                }
            }
            if (target == null)
            {
                return false;
            }
            SetdownInfo info = new SetdownInfo(masterPlane.SetDownInfo);
            float planeHeight = setdownPlane.ZatXYonPlane(point.X, point.Y);
            float masterHeight = masterPlane.ChordSegment != null ? masterPlane.ChordSegment[0].Z : planeHeight;
            info.SetValues(info.GetDistance, info.GetMethod, info.GetChord, Math.Max(0f, planeHeight - masterHeight), info.HipInfillOverframeType);
            target.SetDownInfo = info;
            return true;
        }

        /// <summary>
        /// The infill's outline in plan: the convex hull of its top chords' and bottom chord's ends.
        /// </summary>
        private static PolygonN HipInfillOutline(HipInfill hipInfill)
        {
            FPointArray points = new FPointArray();
            if (hipInfill.Chords != null)
            {
                foreach (EntitySegment chord in hipInfill.Chords)
                {
                    LineSeg seg = chord.Seg2D;
                    if (seg != null)
                    {
                        points.Add(seg.StartPoint);
                        points.Add(seg.EndPoint);
                    }
                }
            }
            LineSeg bottom = hipInfill.BottomChord == null ? null : hipInfill.BottomChord.Seg2D;
            if (bottom != null)
            {
                points.Add(bottom.StartPoint);
                points.Add(bottom.EndPoint);
            }
            if (points.Count < 3)
            {
                return null;
            }
            FPointArray hull = points.ConvexHull(Daldaren.Shared.Units.ToleranceDistance);
            return hull == null || hull.Count < 3 ? null : new PolygonN(hull);
        }
    }
}
