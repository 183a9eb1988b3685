/*
 * Gathers a roof truss entity's member-problem data: spans, spacing, ply, chord material sizes,
 * origin offsets, chord bevel angles and a list of mitre lines. Mitre lines are built from the end
 * shapes of each chord end. Each chord segment is moved into the member problem's local frame and
 * converted to suite distance units. Each line is tagged with a key and the chord end it belongs
 * to. Extension bevels on top chord planes are translated by the conversion point and then rotated
 * by the conversion angle; double bevels also get a mirrored line. The file also tests whether a
 * point lies near an open heel and lists lumber sizes for analyzer reports.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Truss;
using Daldaren.Global_Functions;
using Daldaren.Properties;
using Daldaren.Tools.Mitreing;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Truss;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.AutoDimension.CastToInterfaces;
using Daldaren.ServiceInterfaces.OrthogonalSystem;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.RoofCommon.MemberProblems;
using Daldaren.Services;
using Daldaren.ToolWindows.BaseInterfaces;
using Daldaren.ToolWindows.BaseInterfaces.BaseClasses;
using LormeNix.ModeledTruss;
using LormeNix.EntityTypes;
using LormeNix.TrussHelper;

namespace Daldaren.Entity
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here
    using TrussBuildType = Daldaren.Shared.DisplayProperties.Truss.TrussBuildType; // 273 names a truss model's build kind so too
    public partial class RoofTrussEntity : TrussEntity
    {
        #region implemented IExposesMemberProblemTruss

        float IExposesMemberProblemTruss.Span => Span(false);
        /// <summary>
        /// Both the member-problem span and the grouped base span come from the same Span(false)
        /// call, so the two interfaces report the same value.
        /// </summary>
        float IGroupedTruss.BaseSpan => Span(false);
        public float Spacing => Properties.Spacing;
        public int Ply => Properties.Ply;
        public float BottomChordTributaryWidth => Properties.BottomChordTributaryWidth;
        /// <summary>
        /// Builds the mitre list in a fixed order: primary left ends, then primary right ends, then
        /// alternate end shapes, then extension bevels (KJL, KJR) and per-plane chord bevels.
        /// Within each side the top chord line comes before the bottom chord line.
        /// </summary>
        public ArrayList MitreLines
        {
            get
            {
                var mitres = new ArrayList();
                // The bottom chord segments read BCPoints[0], BCPoints[1] and the last two points,
                // so at least two points are needed before any segment can be built.
                if (BCPoints.Count < 2)
                {
                    return mitres;
                }

                // A cut counts as mitred unless it is Square, Vertical or has the raw value -1.
                bool IsMitredCut(TrussProperties.TrussEndCut endCut) =>
                    endCut != TrussProperties.TrussEndCut.Square &&
                    (int)endCut != -1 &&
                    endCut != TrussProperties.TrussEndCut.Vertical;

                // All four end shapes are read up front. Each call also yields an alternate shape,
                // which is used after the primary ones.
                GetLeftTopEndShape(out TrussEnd leftTopEnd, out TrussEnd altLeftTopEnd);
                GetRightTopEndShape(out TrussEnd rightTopEnd, out TrussEnd altRightTopEnd);
                GetLeftBottomEndShape(out TrussEnd leftBottomEnd, out TrussEnd altLeftBottomEnd);
                GetRightBottomEndShape(out TrussEnd rightBottomEnd, out TrussEnd altRightBottomEnd);

                // A side counts as mitred when either its top or its bottom chord cut is mitred.
                // Both chord ends on that side are then passed to TryToAddMitreLine.
                bool leftMitred = IsMitredCut(Properties.TCLeftSpanType) || IsMitredCut(Properties.BCLeftSpanType);
                bool rightMitred = IsMitredCut(Properties.TCRightSpanType) || IsMitredCut(Properties.BCRightSpanType);

                int topPlaneCount = TopChordPlanes.Count;
                TrussPlane firstTopPlane = topPlaneCount > 0 ? (TrussPlane)TopChordPlanes[0] : null;
                TrussPlane lastTopPlane = topPlaneCount > 0 ? (TrussPlane)TopChordPlanes[topPlaneCount - 1] : null;
                // Flat roof trusses and ceiling joists with no top chord planes, but at least two
                // top chord points, get one horizontal plane at the height of the first top chord
                // point. That plane serves as both the first and the last plane.
                if (firstTopPlane == null && TCPoints.Count > 1 && (IsFlatRoofTruss() || IsCeilingJoist()))
                {
                    firstTopPlane = lastTopPlane = new TrussPlane(Plane3D.CreateHorizontal(TCPoints[0].Z));
                }
                // With no real or synthetic top plane, there is no top chord segment to attach
                // mitres to, so an empty list is returned.
                if (firstTopPlane == null)
                {
                    return mitres;
                }

                // The four segments are computed once and shared by the primary and alternate end
                // shapes on the same chord end.
                var leftTopSegment = GetSuiteChordSegmentFromPlane(firstTopPlane);
                var rightTopSegment = GetSuiteChordSegmentFromPlane(lastTopPlane);
                var leftBottomSegment = GetSuiteLeftBottomChordSegment();
                var rightBottomSegment = GetSuiteRightBottomChordSegment();

                if (leftMitred)
                {
                    TryToAddMitreLine(leftTopEnd, "Bevel TCL", mitres, leftTopSegment, LormeNix.ModeledTruss.ChordEnd.Start);
                    TryToAddMitreLine(leftBottomEnd, "Bevel BCL", mitres, leftBottomSegment, LormeNix.ModeledTruss.ChordEnd.Start);
                }
                if (rightMitred)
                {
                    TryToAddMitreLine(rightTopEnd, "Bevel TCR", mitres, rightTopSegment, LormeNix.ModeledTruss.ChordEnd.End);
                    TryToAddMitreLine(rightBottomEnd, "Bevel BCR", mitres, rightBottomSegment, LormeNix.ModeledTruss.ChordEnd.End);
                }
                if (leftMitred)
                {
                    TryToAddMitreLine(altLeftTopEnd, "Bevel ALT_TCL", mitres, leftTopSegment, LormeNix.ModeledTruss.ChordEnd.Start);
                    TryToAddMitreLine(altLeftBottomEnd, "Bevel ALT_BCL", mitres, leftBottomSegment, LormeNix.ModeledTruss.ChordEnd.Start);
                }
                if (rightMitred)
                {
                    TryToAddMitreLine(altRightTopEnd, "Bevel ALT_TCR", mitres, rightTopSegment, LormeNix.ModeledTruss.ChordEnd.End);
                    TryToAddMitreLine(altRightBottomEnd, "Bevel ALT_BCR", mitres, rightBottomSegment, LormeNix.ModeledTruss.ChordEnd.End);
                }

                // topPlaneCount was captured before any synthetic horizontal plane was made. A
                // flat truss that relies on that plane therefore gets no extension or per-plane
                // bevels.
                if (topPlaneCount > 0)
                {
                    // The left extension bevel sits on the inner (right) end of the first top
                    // chord plane, so it is tagged ChordEnd.End. The right extension mirrors
                    // this.
                    if (MemberProblemTruss.LeftExtension > 0f)
                    {
                        TrussEnd leftExtensionEnd = ((TrussPlane)TCPlanes[0]).RightEnd();
                        // The KJL bevel is added only when the end has a valid equation and that
                        // equation is not perpendicular to tLineA.
                        if (leftExtensionEnd.IsValidEquation && !leftExtensionEnd.GetLineEq().IsPerpendicular(new LineEq(tLineA)))
                        {
                            mitres.Add(new MitreLine("Bevel KJL", new LineEq(leftExtensionEnd.MitreEq(this)), leftTopSegment, LormeNix.ModeledTruss.ChordEnd.End));
                        }
                    }
                    if (MemberProblemTruss.RightExtension > 0f)
                    {
                        TrussEnd rightExtensionEnd = ((TrussPlane)TCPlanes[TCPlanes.Count - 1]).LeftEnd();
                        if (rightExtensionEnd.IsValidEquation && !rightExtensionEnd.GetLineEq().IsPerpendicular(new LineEq(tLineA)))
                        {
                            mitres.Add(new MitreLine("Bevel KJR", new LineEq(rightExtensionEnd.MitreEq(this)), rightTopSegment, LormeNix.ModeledTruss.ChordEnd.Start));
                        }
                    }
                    // Every top plane adds its left chord bevel tagged Start and its right chord
                    // bevel tagged End. The keys repeat across planes, so the list can hold
                    // several entries with the same key.
                    foreach (TrussPlane topPlane in TopChordPlanes)
                    {
                        var chordSegment = GetSuiteChordSegmentFromPlane(topPlane);
                        HandleTopChordExtensionBevels(topPlane.LeftChord, mitres, "LeftChord_TOP", chordSegment, LormeNix.ModeledTruss.ChordEnd.Start);
                        HandleTopChordExtensionBevels(topPlane.RightChord, mitres, "RightChord_TOP", chordSegment, LormeNix.ModeledTruss.ChordEnd.End);
                    }
                }
                return mitres;
            }
        }
        public FPoint MessyOffset
        {
            get
            {
                // Fallback order: the offset from the member problem's TDE when present, then the
                // first bottom chord profile point, then the rafter depth offset, and finally the
                // offset from the first top chord point to the bottom-left heel.
                if(MemberProblemTruss is not null)
                {
                    FPoint messyOffsetTDE = MemberProblemTruss.MessyOffsetFromTDE();
                    if (messyOffsetTDE != null)
                    {
                        return messyOffsetTDE;
                    }
                }
                if (HasBC())
                {
                    return TrussProfile.PBC[0];
                }
                if (IsUnstackedRoofRafter)
                {
                    // Spliced rafters measure down by the bottom chord's left vertical depth and
                    // other unstacked rafters by the top chord's. The result is (0, -depth).
                    float ycoordinate = IsSplicedRafter ? BCLeftVerticalDepth : TCLeftVerticalDepth;
                    return new FPoint(0.0f, -ycoordinate);
                }
                // X is the horizontal (XY-plane) distance and Y is the height difference. For
                // example, a difference of (3, 4, -2) gives (5, -2).
                Point3D initialVector = BottomLeftHeel - TCPoints[0];
                return new FPoint((float)System.Math.Sqrt(initialVector.X * initialVector.X + initialVector.Y * initialVector.Y), initialVector.Z);
            }
        }
        public FPoint JiggingOriginPoint
        {
            get
            {
                // Only the X parts of the messy offset and the cap origin offset are kept; Y is
                // forced to 0.
                var messyOffset = new FPoint(MessyOffset.X + CapOriginOffset.X, 0.0f);
                var td = ((IModeledTrussFrame)MemberProblem).TrussDesign;
                var helper = TrussHelperFactory.CreateTrussHelper(true);
                // The result is null when the member problem's truss design is not an ITruss.
                return td is LormeNix.TrussBase.ITruss tdTruss ? helper.GetTrussInformation(tdTruss, 1).JiggingOrigin.ToStructurePoint(FPoint.NewInstance, messyOffset) : null;
            }
        }
        public float TcMaterialsDepth => TCDepth;
        public float TcMaterialsWidth => TCWidth;
        public float BcMaterialsDepth => BCDepth;
        public float BcMaterialsWidth => BCWidth;
        /// <summary>
        /// The integration flag is true only when the entity sits in a job and that job is a truss
        /// integration job.
        /// </summary>
        public IDesignMaterialDefaultsCollection MaterialList => GetMaterialList(Properties.TrussMemberMaterialProperties, ContainedInJob && ContainingJob.IsTrussIntegrationJob);
        public bool TopChordEndBearingActive => true;
        [Obsolete("This now always returns false!")]
        public bool IsParentTrussInSet => false;
        #endregion

        #region implemented Interfaces

        #region IRoofRafter

        public float RollAngle => 0.0f;
        /// <summary>
        /// The angle is nonzero only when bottom chord bevelling is on and there is exactly one
        /// bottom chord plane. For a GB build with a pitch below zero (beyond the angle tolerance),
        /// the sign follows the profile-side test directly; otherwise the sign is reversed. For
        /// example, a pitch of -0.2 on the long side gives -0.2 in GB and 0.2 in other builds.
        /// </summary>
        public float BottomChordBevelAngle
        {
            get
            {
                if (Properties.BevelBC && BCPlanes.Count == 1)
                {
                    if (BuildType == TrussBuildType.GB && BCPlanes[0].Pitch.IsLessThan(0, Units.ToleranceAngleInRadians))
                    {
                        if (ProfileDescribesLongSideOfChordBevel(BCPlanes[0]))
                        {
                            return BCPlanes[0].Pitch;
                        }
                        return -BCPlanes[0].Pitch;
                    }

                    if (ProfileDescribesLongSideOfChordBevel(BCPlanes[0]))
                    {
                        return -BCPlanes[0].Pitch;
                    }
                    return BCPlanes[0].Pitch;
                }
                return 0.0f;
            }
        }
        /// <summary>
        /// Only GT builds with top chord bevelling on and a single top chord plane get an angle.
        /// The angle is the plane pitch when the profile is on the long side, and its negation
        /// otherwise.
        /// </summary>
        public float TopChordBevelAngle
        {
            get
            {
                if (BuildType == TrussBuildType.GT && Properties.BevelTC && TCPlanes.Count == 1)
                {
                    if (ProfileDescribesLongSideOfChordBevel(TCPlanes[0]))
                    {
                        return TCPlanes[0].Pitch;
                    }

                    return -TCPlanes[0].Pitch;
                }
                return 0.0f;
            }
        }

        /// <summary>
        /// Crosses the plane normal (turned to point up) with the chord direction and tests the C
        /// component. For example, a normal of (0, -0.6, 0.8) crossed with direction (1, 0, 0)
        /// gives C = 0.6, so the profile is on the long side.
        /// </summary>
        private static bool ProfileDescribesLongSideOfChordBevel(ITrussPlane plane)
        {
            var positivePlane = plane.Plane().PositiveZPlane();
            var projectedVector = new Vector3D(plane.ChordSegment[1] - plane.ChordSegment[0]);
            return ((Vector3D)positivePlane).CrossProduct(projectedVector).C > 0;
        }

        #endregion

        #region ?

        public void RebuildAfterDesignImport()
        {
            ReBuildTruss();
        }

        #endregion
        #endregion

        #region other functions

        public void PreTrussDesign()
        {
        }

        #region Mitre lines

        /// <summary>
        /// The plane's chord endpoints are moved into the member problem's local frame before
        /// conversion to suite units.
        /// </summary>
        private LormeNix.Geometry.LineSeg2D GetSuiteChordSegmentFromPlane(TrussPlane trussPlane)
        {
            IMemberProblemBase memberProblem = MemberProblemTruss;
            var localSegment = new LineSeg(memberProblem.TransformToLocal(trussPlane.ChordSegment[0]), memberProblem.TransformToLocal(trussPlane.ChordSegment[1]));
            return GetSuiteLineSegment(localSegment);
        }

        /// <summary>
        /// These two bottom chord segment methods index BCPoints directly, so they rely on the
        /// two-point check made in MitreLines.
        /// </summary>
        private LormeNix.Geometry.LineSeg2D GetSuiteLeftBottomChordSegment()
        {
            IMemberProblemBase memberProblem = MemberProblemTruss;
            var localSegment = new LineSeg(memberProblem.TransformToLocal(BCPoints[0]), memberProblem.TransformToLocal(BCPoints[1]));
            return GetSuiteLineSegment(localSegment);
        }

        private LormeNix.Geometry.LineSeg2D GetSuiteRightBottomChordSegment()
        {
            IMemberProblemBase memberProblem = MemberProblemTruss;
            int lastIndex = BCPoints.Count - 1;
            var localSegment = new LineSeg(memberProblem.TransformToLocal(BCPoints[lastIndex - 1]), memberProblem.TransformToLocal(BCPoints[lastIndex]));
            return GetSuiteLineSegment(localSegment);
        }

        /// <summary>
        /// Each coordinate is converted on its own with the default units instance. The resulting
        /// segment keeps the same start and end order.
        /// </summary>
        private LormeNix.Geometry.LineSeg2D GetSuiteLineSegment(LineSeg segment)
        {
            Units units = UnitsFactory.DefaultInstance;
            var start = new LormeNix.Geometry.Point2D(units.DistanceToSuite(segment[0].X), units.DistanceToSuite(segment[0].Y));
            var end = new LormeNix.Geometry.Point2D(units.DistanceToSuite(segment[1].X), units.DistanceToSuite(segment[1].Y));
            return new LormeNix.Geometry.LineSeg2D(start, end);
        }

        /// <summary>
        /// Only Bevel and DoubleBevel ends produce lines. A double bevel adds a second line with
        /// the same key, mirrored across the line through the conversion point at the negated
        /// conversion angle.
        /// </summary>
        private void HandleTopChordExtensionBevels(ChordEnd chordEnd, ArrayList mitres, string key, LormeNix.Geometry.LineSeg2D suiteChordLineSegment, LormeNix.ModeledTruss.ChordEnd chordEndType)
        {
            if (chordEnd.EndType != TrussProperties.TrussEndCut.Bevel && chordEnd.EndType != TrussProperties.TrussEndCut.DoubleBevel)
            {
                return;
            }

            IMemberProblemBase memberProblem = MemberProblem;
            FPoint conversionPoint = memberProblem.ConversionPoint.Point2D();
            LineEq endEquation = chordEnd.End.GetLineEq();

            // The translation moves the conversion point to the origin, and the rotation then
            // applies the conversion angle. TranslateAndRotateLineEquation applies them in that
            // order.
            var translation = new Transform();
            translation.Translate(new FPoint(-conversionPoint.X, -conversionPoint.Y));
            var rotation = new Transform();
            rotation.Rotate(memberProblem.ConversionAngle);

            LineEq localEquation = TranslateAndRotateLineEquation(endEquation, translation, rotation);
            mitres.Add(new MitreLine(key, EnsureLineEquationIsStandard(localEquation), suiteChordLineSegment, chordEndType));

            if (chordEnd.EndType == TrussProperties.TrussEndCut.DoubleBevel)
            {
                var conversionLine = new LineEq(conversionPoint, -memberProblem.ConversionAngle);
                var mirror = new Transform();
                mirror.Mirror(conversionLine);
                // The mirror is applied in world coordinates first. The mirrored line then goes
                // through the same translate-then-rotate step as the primary line.
                LineEq mirroredEquation = TranslateAndRotateLineEquation(mirror.TransformLine(new LineEq(endEquation)), translation, rotation);
                mitres.Add(new MitreLine(key, EnsureLineEquationIsStandard(mirroredEquation), suiteChordLineSegment, chordEndType));
            }
        }

        /// <summary>
        /// A line is kept as is when A is positive and C is at most zero, or when A is negative and
        /// C is positive. Otherwise only C is negated; for example, A=1, B=0, C=5 becomes (1, 0,
        /// -5).
        /// </summary>
        private static LineEq EnsureLineEquationIsStandard(LineEq originalLineEq)
        {
            bool isStandard = (originalLineEq.C <= 0f && originalLineEq.A > 0f) || (originalLineEq.C > 0f && originalLineEq.A < 0f);
            return isStandard
                ? new LineEq(originalLineEq)
                : new LineEq(originalLineEq.A, originalLineEq.B, -originalLineEq.C);
        }

        /// <summary>
        /// Translation is applied before rotation, so the rotation turns the line about the
        /// conversion point, which is now at the origin.
        /// </summary>
        private static LineEq TranslateAndRotateLineEquation(LineEq originalLineEq, Transform translation, Transform rotation)
        {
            return rotation.TransformLine(translation.TransformLine(originalLineEq));
        }

        #endregion

        /// <summary>
        /// For a given point, check to see if that point is near an end of the truss that is considered an Opened Truss End or
        /// a Partial Open Truss End.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool IsPointNearToOpenTrussEnd(Point3D point)
        {
            // Without an open or partial end, no point can be near one.
            if (!IsOpenOrPartialEnd())
            {
                return false;
            }

            var trussEntity = MemberProblem;
            var trussProfilePoint = trussEntity.ConversionPoint;
            var trussAngle = trussEntity.ConversionAngle;

            Point3DArray pointArray = new();
            pointArray.Add(point);

            // The point is copied into an array so TransformProfilePoints can move it into the
            // truss profile frame. It is then compared against the profile heel segments.
            TransformProfilePoints(
                pointArray,             // list of points to move
                trussProfilePoint,      // origin point for movement
                trussAngle,             // angle to rotate the points
                true);                    // reverse move such that it rotates before translating

            var pt = pointArray[0].Point2D();
            LineSeg lsLH = TrussProfile.LeftHeelSeg;
            LineSeg lsRH = TrussProfile.RightHeelSeg;
            double dLH = lsLH.DistanceSq(pt);
            double dRH = lsRH.DistanceSq(pt);

            // The nearer heel is chosen by squared distance, and a tie goes to the right heel. The
            // point counts as near an open end only if that heel is strictly taller than the
            // other; equal heights return false.
            if (dLH < dRH)
            {
                if (LeftHeelHeight() > RightHeelHeight())
                {
                    return true;
                }
            }
            else
            {
                if (RightHeelHeight() > LeftHeelHeight())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only trusses fabricated as structural metal trusses count as manufactured.
        /// </summary>
        public bool IsManufactured => Properties.TrussFabrication == FabricatedType.StructuralMetalTruss;

        #region Analyzer Reporting
        /// <summary>
        /// Each entry has the form "LUMBER &lt;member&gt; &lt;depth&gt; &lt;width&gt;", with both
        /// sizes converted from internal units. Top and bottom chord entries are always present.
        /// </summary>
        public override List<string> GetAnalyzerLumberStrings()
        {
            List<string> values = new List<string>();
            TrussTypeMaterialProperties materials = Properties.TrussMemberMaterialProperties;
            Units information = UnitsFactory.DefaultInstance;

            //Add the LUMBER tc and bc strings even if the member is merged
            values.Add($"LUMBER TC {information.InternalToDistance(Properties.TopChordDepth)} {information.InternalToDistance(Properties.TopChordWidth)}");
            values.Add($"LUMBER BC {information.InternalToDistance(Properties.BottomChordDepth)} {information.InternalToDistance(Properties.BottomChordWidth)}");
            // Roof rafters report only chord lumber. Other trusses add a web entry when a web
            // material is selected, and gables also add a wall member entry.
            if (!IsRoofRafter())
            {
                var webMaterial = materials.GetSelectedMaterialForMemberType(EntityTypeMember.Web);
                if (webMaterial != null)
                {
                    var webMaterialInstance = webMaterial.SelectedInstanceMaterial;
                    values.Add($"LUMBER WEB {information.InternalToDistance(webMaterialInstance.ActualDepth)} {information.InternalToDistance(webMaterialInstance.ActualWidth)}");
                }

                if (IsGable())
                {
                    var wallMaterial = materials.GetSelectedMaterialForMemberType(EntityTypeMember.WallMember);
                    if (wallMaterial != null)
                    {
                        var wallMaterialInstance = wallMaterial.SelectedInstanceMaterial;
                        values.Add($"LUMBER WALL {information.InternalToDistance(wallMaterialInstance.ActualDepth)} {information.InternalToDistance(wallMaterialInstance.ActualWidth)}");
                    }
                }
            }
            return values;
        }
        #endregion

        #endregion
    }
}
