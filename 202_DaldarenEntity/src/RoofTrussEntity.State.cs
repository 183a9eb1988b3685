using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

// The roof truss's state and tests that its rebuild, strut, relabel and end code reads and no file
// holds: written from the roof truss's files (this part) and part 088's calls, with only the members
// called.
namespace Daldaren.Entity
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here
    using e_edge = Daldaren.Shared.DisplayProperties.TrussEdgeDefinition; // the truss properties' old edge enum, folded into it

    /// <summary>
    /// A truss's chords.
    /// </summary>
    public enum ChordType
    {
        TOP,
        BOTTOM
    }

    /// <summary>
    /// A truss's ends (part 088 names them capitalised).
    /// </summary>
    public enum e_End
    {
        left,
        right,
    }

    /// <summary>
    /// The lines a truss draws in plan that can be picked: its two plan lines and its label.
    /// </summary>
    public enum TrussLineID
    {
        TLineA,
        TLineB,
        Label,
        // The chord lines part 088 picks a truss by: its top and bottom chord lines in plan, a gable
        // truss's two top chords, and the bottom chord's lines a ledger is cut along (the
        // diaphragm blocking line and the joint line).
        TcLine,
        BcLine,
        TopChordLeft,
        TopChordRight,
        BottomLeftChord,
        BottomDiaphragmBlocking,
        BottomJointLine,
    }

    public partial class RoofTrussEntity
    {
        private bool _wasRelabeled;

        /// <summary>
        /// Set when the truss's firewood (its cut-offs) is to be checked again after a rebuild.
        /// </summary>
        private bool firewoodCheckUpdated;

        private ContactSurfaceCollection contactFaces;

        private ContactSurfaceCollection alternativeContactSurfaces;

        /// <summary>
        /// Whether the truss's outline or its members wait for a rebuild.
        /// </summary>
        public bool TrussNeedsRebuild { get; set; }

        public bool MemberNeedsRebuild { get; set; }

        /// <summary>
        /// A passive truss carries no load: the opposite of its properties' structural setting.
        /// </summary>
        public bool Passive { get; set; }

        /// <summary>
        /// The faces where the truss bears on its supports, as its member problem last cut them.
        /// </summary>
        public ContactSurfaceCollection ContactFaces
        {
            get { return contactFaces; }
        }

        /// <summary>
        /// Which line the truss is placed by (its properties' edge).
        /// </summary>
        public e_edge Edge
        {
            get { return Properties.Edge; }
        }

        /// <summary>
        /// The height the truss's elevation is measured from: the bottom of the level it was placed on.
        /// </summary>
        public float ElevationReferenceHeight
        {
            get { return LastLevelBottomHeight; }
        }

        /// <summary>
        /// The kind of cut at the right end of the chord.
        /// </summary>
        public TrussProperties.TrussEndCut GetRightEndCut(ChordType chord)
        {
            return chord == ChordType.TOP ? Properties.TCRightSpanType : Properties.BCRightSpanType;
        }

        public TrussProperties.TrussEndCut GetLeftEndCut(ChordType chord)
        {
            return chord == ChordType.TOP ? Properties.TCLeftSpanType : Properties.BCLeftSpanType;
        }

        /// <summary>
        /// The top chord planes, the truss's own and its alternate chord's.
        /// </summary>
        public TrussPlaneCollection GetAllTopChordPlanes()
        {
            TrussPlaneCollection planes = new TrussPlaneCollection(TCPlanes);
            planes.AddRange(AltTCPlanes);
            return planes;
        }

        /// <summary>
        /// Whether the truss's whole top is dropped (its properties' drop top is on).
        /// </summary>
        public bool IsAllTopDropped
        {
            get { return Properties.DropTopState == LormeNix.ModeledTruss.RakingTopChordData.DropTopOptions.Yes; }
        }

        /// <summary>
        /// Whether one end stands higher than the other: that end is open, or partly open.
        /// </summary>
        public bool IsOpenOrPartialEnd()
        {
            return !LeftHeelHeight().IsEqual(RightHeelHeight(), Units.ToleranceDistance);
        }

        /// <summary>
        /// The bearings of the truss's supports that are active.
        /// </summary>
        public List<IBearing> GetActiveBearings()
        {
            List<IBearing> bearings = new List<IBearing>();
            if (!HasMemberProblem)
            {
                return bearings;
            }
            foreach (IMemberConnectionBase support in MemberProblem.GetSupports())
            {
                if (support.Active && support is IMemberConnection connection && connection.ActualConnection != null)
                {
                    bearings.Add(connection.ActualConnection);
                }
            }
            return bearings;
        }

        /// <summary>
        /// Whether a fascia that acts as a support carries the truss at the end (its start or its end).
        /// </summary>
        private bool IsStructuralFasciaSupportAtEnd(bool atStart, IConnectionList conns)
        {
            FPoint endPoint = atStart ? tlinec.StartPoint : tlinec.EndPoint;
            FPoint otherPoint = atStart ? tlinec.EndPoint : tlinec.StartPoint;
            foreach (IConnection conn in conns)
            {
                if (conn.Status == ConnectionStatus.Deleted || conn.Supported != this || conn.Supporter == null)
                {
                    continue;
                }
                if (!conn.Supporter.IsFascia() || !conn.Supporter.StructureFasciaAsSupporting())
                {
                    continue;
                }
                foreach (Point3D point in conn.PolyThing)
                {
                    if (endPoint.DistanceSq(point.Point2D()) < otherPoint.DistanceSq(point.Point2D()))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A strut stands on a wall or a beam.
        /// </summary>
        private static bool IsSupporterSuitableForStrutCreation(IStructural supporter)
        {
            return supporter != null && (supporter.IsWall() || supporter.IsBeam());
        }

        /// <summary>
        /// Puts the member problem's outline in line with the truss: its bottom chord's ends and its
        /// top chord's ends in the member's local frame, bottom corners first.
        /// </summary>
        private void UpdateMemberProblem2DPoints(IMemberProblemTruss memberProblem)
        {
            if (memberProblem == null || BCPoints.Count < 2 || TCPoints.Count < 2)
            {
                return;
            }
            memberProblem.Center2DPoly = new Polygon4(
                memberProblem.TransformToLocal(BCPoints[0]),
                memberProblem.TransformToLocal(BCPoints[BCPoints.Count - 1]),
                memberProblem.TransformToLocal(TCPoints[TCPoints.Count - 1]),
                memberProblem.TransformToLocal(TCPoints[0]));
        }

        /// <summary>
        /// Cuts the truss's contact faces again from its member problem.
        /// </summary>
        private void RebuildContactSurfaces()
        {
            contactFaces = MemberProblem?.GetCutContactSurfaces();
        }

        /// <summary>
        /// Gives the truss's label the truss label line's masks.
        /// </summary>
        public void SetLabelMasks()
        {
            if (Label != null)
            {
                Label.Mask = Types.MaskDetail(FamilyType.Truss, TrussLineID.Label);
                Label.ColorMask = Types.MaskDetail(FamilyType.Truss, TrussLineID.Label);
            }
        }

        /// <summary>
        /// Whether the point, carried along the polyline's segments in plan, falls on one of them; the
        /// point on that segment (its height taken along it) comes back.
        /// </summary>
        private static bool ProjectPointToPointList(Point3D point, Point3DArray polyline, ref Point3D projected)
        {
            FPoint planPoint = point.Point2D();
            for (int i = 0; i < polyline.Count - 1; i++)
            {
                FPoint start = polyline[i].Point2D();
                FPoint end = polyline[i + 1].Point2D();
                float length = start.Distance(end);
                if (length < Units.ToleranceDistance)
                {
                    continue;
                }
                float along = ((planPoint.X - start.X) * (end.X - start.X) + (planPoint.Y - start.Y) * (end.Y - start.Y)) / length;
                if (along < -Units.ToleranceDistance || along > length + Units.ToleranceDistance)
                {
                    continue;
                }
                float t = Math.Max(0f, Math.Min(1f, along / length));
                projected = new Point3D(
                    polyline[i].X + t * (polyline[i + 1].X - polyline[i].X),
                    polyline[i].Y + t * (polyline[i + 1].Y - polyline[i].Y),
                    polyline[i].Z + t * (polyline[i + 1].Z - polyline[i].Z));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves points between the model and the truss's profile (x along the truss, y up): forward
        /// from the profile (turned back by the angle, then moved to the origin), or in reverse into it
        /// (moved by minus the origin, then turned).
        /// </summary>
        private static void TransformProfilePoints(Point3DArray points, Point3D origin, float angle, bool reverse)
        {
            for (int i = 0; i < points.Count; i++)
            {
                Point3D point = points[i];
                if (reverse)
                {
                    Point3D moved = new Point3D(point.X - origin.X, point.Y - origin.Y, point.Z - origin.Z);
                    Point3D turned = moved.RotationZ((float)Math.Cos(angle), (float)Math.Sin(angle));
                    points[i] = new Point3D(turned.X, turned.Z, turned.Y);
                }
                else
                {
                    Point3D model = new Point3D(point.X, point.Z, point.Y).RotationZ((float)Math.Cos(-angle), (float)Math.Sin(-angle));
                    points[i] = new Point3D(model.X + origin.X, model.Y + origin.Y, model.Z + origin.Z);
                }
            }
        }

        /// <summary>
        /// Sets the truss's chord ends at one side (a null second end leaves that one as it is) and the
        /// kinds of cut there, and builds the truss again.
        /// </summary>
        public void EndsAdjust(TrussEnd topEnd, TrussEnd secondTopEnd, TrussEnd bottomEnd, TrussEnd secondBottomEnd,
            TrussProperties.TrussEndCut topCut, TrussProperties.TrussEndCut bottomCut, e_End whichEnd)
        {
            if (whichEnd == e_End.left)
            {
                Ends.TCLeft = topEnd ?? Ends.TCLeft;
                Ends.SecTCLeft = secondTopEnd ?? Ends.SecTCLeft;
                Ends.BCLeft = bottomEnd ?? Ends.BCLeft;
                Ends.SecBCLeft = secondBottomEnd ?? Ends.SecBCLeft;
                Properties.TCLeftSpanType = topCut;
                Properties.BCLeftSpanType = bottomCut;
            }
            else
            {
                Ends.TCRight = topEnd ?? Ends.TCRight;
                Ends.SecTCRight = secondTopEnd ?? Ends.SecTCRight;
                Ends.BCRight = bottomEnd ?? Ends.BCRight;
                Ends.SecBCRight = secondBottomEnd ?? Ends.SecBCRight;
                Properties.TCRightSpanType = topCut;
                Properties.BCRightSpanType = bottomCut;
            }
            ReBuildTruss();
        }
    }
}
