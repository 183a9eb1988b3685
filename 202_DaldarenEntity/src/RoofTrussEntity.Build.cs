using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using LormeNix.EntityTypes;

// How a roof truss builds its chords from its planes, which its rebuild calls and no file holds:
// written from the roof truss's rebuild, rafter and hanging beam code (this part), with only the
// members called.
namespace Daldaren.Entity
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here
    using e_edge = Daldaren.Shared.DisplayProperties.TrussEdgeDefinition; // the truss properties' old edge enum, folded into it

    /// <summary>
    /// The bevels cut into a truss's bottom chord at its left and right (in plan); they change sides
    /// when the truss's plan lines do.
    /// </summary>
    public class BottomChordBevelHelper
    {
        public List<LineSeg> LeftBevels { get; private set; } = new List<LineSeg>();

        public List<LineSeg> RightBevels { get; private set; } = new List<LineSeg>();

        /// <summary>
        /// Whether the bevels have been worked out (the truss has some).
        /// </summary>
        public bool Initialized
        {
            get { return LeftBevels.Count > 0 || RightBevels.Count > 0; }
        }

        public void FlipBevelCollections()
        {
            List<LineSeg> left = LeftBevels;
            LeftBevels = RightBevels;
            RightBevels = left;
        }
    }

    /// <summary>
    /// The steps of a build that only a rafter takes.
    /// </summary>
    internal static class RafterTrussBuildHelper
    {
        /// <summary>
        /// A rafter's bottom chord runs under its top chord, on its bottom chord plane, over the same run.
        /// </summary>
        internal static void DoRafterSpecificBuildProcess(RoofTrussEntity rafter)
        {
            if (rafter.TCPoints.Count < 2 || rafter.BCPlanes.Count == 0)
            {
                return;
            }
            LineSeg run = new LineSeg(rafter.TCPoints[0].Point2D(), rafter.TCPoints[rafter.TCPoints.Count - 1].Point2D());
            RoofTrussEntity.SetChordPoints(rafter.BCPoints, rafter.BCPlanes, run);
            rafter.SetHeels();
        }
    }

    public partial class RoofTrussEntity
    {
        public BottomChordBevelHelper BCBevelHelper { get; } = new BottomChordBevelHelper();

        /// <summary>
        /// The height the truss's bottom chord sits at by default: the level it was placed on, raised
        /// by its properties' height offset.
        /// </summary>
        public float DefaultBCHeight
        {
            get { return LastLevelBottomHeight + Properties.HeightOffset; }
        }

        /// <summary>
        /// How far the bottom chord is set down.
        /// </summary>
        public float BCDrop
        {
            get { return Properties.SetDown; }
        }

        /// <summary>
        /// How far the whole top is dropped (nothing unless it is).
        /// </summary>
        public float AllTCDrop
        {
            get { return IsAllTopDropped ? Properties.DropTopDistance : 0f; }
        }

        /// <summary>
        /// The truss's reference lines: its two plan lines, and its centre (the reference line itself
        /// where the truss is placed by its centre).
        /// </summary>
        private LineEqArray CalcRefLineList(LineEq refLine)
        {
            LineEqArray lines = new LineEqArray();
            lines.Add(new LineEq(tLineA));
            lines.Add(new LineEq(tLineB));
            lines.Add(Edge == e_edge.Center ? new LineEq(refLine) : new LineEq(tLineC));
            return lines;
        }

        /// <summary>
        /// The chords' runs in plan along the centre line, from where their left end lines cross it to
        /// where their right end lines do (the centre line's own ends where an end has no line); the end
        /// lines of each chord; and the truss's outer ends across its two plan lines. False when a chord
        /// has no run.
        /// </summary>
        protected bool GetTCandBCSegs(LineEqArray refLines, out LineSeg tcBuildSeg, out LineSeg bcBuildSeg, out LineSeg tLeftSeg,
            out LineSeg tRightSeg, out LineSeg bLeftSeg, out LineSeg bRightSeg, out LineSeg leftEndSeg, out LineSeg rightEndSeg)
        {
            LineEq centre = refLines.Count > 2 ? refLines[2] : new LineEq(tLineC);
            tcBuildSeg = new LineSeg(EndOnCentre(centre, Ends.TCLeft, tLineC.StartPoint), EndOnCentre(centre, Ends.TCRight, tLineC.EndPoint));
            bcBuildSeg = new LineSeg(EndOnCentre(centre, Ends.BCLeft, tLineC.StartPoint), EndOnCentre(centre, Ends.BCRight, tLineC.EndPoint));
            tLeftSeg = Ends.TCLeft.GetLineSeg();
            tRightSeg = Ends.TCRight.GetLineSeg();
            bLeftSeg = Ends.BCLeft.GetLineSeg();
            bRightSeg = Ends.BCRight.GetLineSeg();
            leftEndSeg = new LineSeg(tLineA.StartPoint, tLineB.StartPoint);
            rightEndSeg = new LineSeg(tLineA.EndPoint, tLineB.EndPoint);
            return tcBuildSeg.Length() > Units.ToleranceDistance && bcBuildSeg.Length() > Units.ToleranceDistance;
        }

        private static FPoint EndOnCentre(LineEq centre, TrussEnd end, FPoint centreEnd)
        {
            FPoint point;
            if (end != null && end.IsValidEquation && end.GetLineEq().Intersect(centre, out point))
            {
                return point;
            }
            return centre.Project(centreEnd);
        }

        /// <summary>
        /// Builds the chords from the planes over their runs and sets the heels at their ends; false
        /// when the top chord has no run or no plane.
        /// </summary>
        private bool build_truss(LineEq refLine)
        {
            LineEqArray refLines = CalcRefLineList(refLine);
            LineSeg tcBuildSeg;
            LineSeg bcBuildSeg;
            if (!GetTCandBCSegs(refLines, out tcBuildSeg, out bcBuildSeg) || TCPlanes.Count == 0)
            {
                MostRecentTrussBuildInformation.AddBuildFailureFlag(TrussBuildFailure.NoTopChord);
                return false;
            }
            SetChordPoints(TCPoints, TCPlanes, tcBuildSeg);
            if (BCPlanes.Count > 0)
            {
                SetChordPoints(BCPoints, BCPlanes, bcBuildSeg);
            }
            if (IsCeilingJoist())
            {
                BuildTopChordPointsListForCeilingJoist();
            }
            SetHeels();
            Profile = TrussProfile;
            return true;
        }

        /// <summary>
        /// The top chord's points over its run on the top chord planes (lowered by the decking where the
        /// chord is cut to it), with the heels set at their ends when asked.
        /// </summary>
        private void CalculateTopChordPointList(ref LineSeg tcBuildSeg, ref LineEqArray refLines, bool adjustToDecking, bool setHeels)
        {
            if (tcBuildSeg == null || TCPlanes.Count == 0)
            {
                return;
            }
            SetChordPoints(TCPoints, TCPlanes, tcBuildSeg);
            if (adjustToDecking && Properties.DeckingThickness > 0f)
            {
                for (int i = 0; i < TCPoints.Count; i++)
                {
                    TCPoints[i] = new Point3D(TCPoints[i].X, TCPoints[i].Y, TCPoints[i].Z - Properties.DeckingThickness);
                }
            }
            if (setHeels)
            {
                SetHeels();
            }
        }

        /// <summary>
        /// The chord's points over the run: its start on the first plane, where each plane meets the
        /// next over the run, and its end on the last plane; each plane's chord segment between them.
        /// A set-down plane's points sit its vertical set-down lower.
        /// </summary>
        internal static void SetChordPoints(Point3DArray points, TrussPlaneCollection planes, LineSeg run)
        {
            points.Clear();
            if (planes.Count == 0)
            {
                return;
            }
            Plane3D vertical = run.VerticalPlane();
            List<Point3D> chord = new List<Point3D> { PointOnPlane(planes[0], run.StartPoint) };
            for (int i = 0; i < planes.Count - 1; i++)
            {
                Point3D meet;
                if (new Plane3D(ChordPlane(planes[i])).Intersect(new Plane3D(ChordPlane(planes[i + 1])), new Plane3D(vertical), out meet)
                    && run.PointOn(meet.Point2D(), Units.ToleranceDistance))
                {
                    chord.Add(meet);
                }
            }
            chord.Add(PointOnPlane(planes[planes.Count - 1], run.EndPoint));
            for (int i = 0; i < chord.Count; i++)
            {
                points.Add(chord[i]);
                if (i > 0 && i - 1 < planes.Count)
                {
                    planes[i - 1].ChordSegment = new LineSeg3D(chord[i - 1], chord[i]);
                }
            }
        }

        private static Plane3D ChordPlane(TrussPlane plane)
        {
            Plane3D equation = plane.Plane();
            if (!plane.SetDownInfo.IsSetDown())
            {
                return equation;
            }
            float drop = (float)plane.SetDownInfo.GetVDistance;
            return new Plane3D(equation.A, equation.B, equation.C, equation.D + drop * equation.C);
        }

        private static Point3D PointOnPlane(TrussPlane plane, FPoint point)
        {
            return new Point3D(point, ChordPlane(plane).ZatXYonPlane(point.X, point.Y));
        }

        /// <summary>
        /// The heels at the chords' ends (a truss without a bottom chord has its heels on its top chord).
        /// </summary>
        internal void SetHeels()
        {
            if (TCPoints.Count == 0)
            {
                return;
            }
            Point3DArray bottom = BCPoints.Count > 0 ? BCPoints : TCPoints;
            TopLeftHeel = new Point3D(TCPoints[0]);
            TopRightHeel = new Point3D(TCPoints[TCPoints.Count - 1]);
            BottomLeftHeel = new Point3D(bottom[0]);
            BottomRightHeel = new Point3D(bottom[bottom.Count - 1]);
        }

        /// <summary>
        /// Carries the chords' points onto the line in plan, their heights kept.
        /// </summary>
        private void ProjectPoints(LineEq line)
        {
            ProjectPoints(TCPoints, line);
            ProjectPoints(BCPoints, line);
            SetHeels();
        }

        private static void ProjectPoints(Point3DArray points, LineEq line)
        {
            for (int i = 0; i < points.Count; i++)
            {
                points[i] = new Point3D(line.Project(points[i].Point2D()), points[i].Z);
            }
        }

        /// <summary>
        /// Classifies the truss's model: a single member when its two chords run parallel no farther
        /// apart than their two depths (a rafter or beam); a detail truss as its shape says.
        /// </summary>
        private void SetModelClass(ITrussTypeClassData modelClass)
        {
            bool singleMember = false;
            if (TCPoints.Count == 2 && BCPoints.Count == 2)
            {
                float startGap = TCPoints[0].Z - BCPoints[0].Z;
                float endGap = TCPoints[1].Z - BCPoints[1].Z;
                singleMember = Math.Abs(startGap - endGap) <= Units.ToleranceDistance
                    && Math.Abs(startGap) <= Properties.TopChordDepth + Properties.BottomChordDepth + Units.ToleranceDistance;
            }
            modelClass.IsSingleMember = singleMember;
            modelClass.IsTruss = !singleMember;
            modelClass.IsDetailTruss = IsDetailRoof;
        }
    }
}
