using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Truss;
using Daldaren.Interfaces;
using Daldaren.Engineering;
using Daldaren.Utilities;
using LormeNix.ModeledTruss;
using LormeNix.Settings;
using Math = System.Math;
using IPropertiesContainer = Daldaren.Shared.IPropertiesContainer<LormeNix.Settings.ICommonJobSettings>;
using Daldaren.EntityManager.Assistant.InteractiveSelection;

namespace Daldaren.EntityManager
{
    using Configuration = LormeNix.Settings.Configuration; // namespace Daldaren.Configuration would hide the enum here
    using ChordEnd = Daldaren.Entity.ChordEnd; // a truss plane's chord end (LormeNix.ModeledTruss has one too)
    using Units = Daldaren.Shared.Units; // part 318\'s namespace Daldaren.Units would hide the class here
    /// <summary>
    /// Stateless apart from one static field, so every method works only on the job, properties and
    /// caches passed in and on the entities reachable from them.
    /// </summary>
    public class AutoFrameHelper
    {
        /// <summary>
        /// Roof truss whose profile CreateGapTrusses reversed so that both supports of the gap
        /// point the same way. CleanUpAfterSkipGap reverses it back and clears it. Being static it
        /// is shared by every caller, and only the most recent reversal is remembered, so a second
        /// gap processed before clean-up replaces the reference.
        /// </summary>
        public static RoofTrussEntity trussReversedForCurrentGap;
        /// <summary>
        /// Clears all interactive auto-frame state on the current level: selection and line
        /// highlights go first, then every interactive auto-frame, fill-gap and outlooker entity is
        /// detached from its parent. The job is flagged as changed only if at least one entity was
        /// detached.
        /// </summary>
        public static void CleanUpInteractive(IInteractiveSelectionManager interactiveSelectionManager,
            IInteractiveHighlightManager interactiveHighlightManager,
            IJobPortalEx jobPortal, out IInteractiveAutoFrame currentInteractiveEntity)
        {
            // The out reference is cleared before anything is removed, so the caller never keeps a
            // handle to an entity that this method detaches.
            currentInteractiveEntity = null;
            // Highlights are cleared first because they may refer to the entities that the loops
            // below detach.
            interactiveSelectionManager.RemoveAllHighlights();
            interactiveHighlightManager.EndAutoLineHighlights();

            // Tracks whether any of the three loops detached something, so that a call on a level
            // with no interactive entities leaves the job unchanged.
            bool removed = false;
            // Remove interactive entities
            foreach (IInteractiveAutoFrame interactiveEntity in EntityEnumerableUtilities.GetAllEntitiesOfType(jobPortal.Job.CurrentLevel, typeof(IInteractiveAutoFrame), false))
            {
                interactiveEntity.RemoveFromParentContainer();
                removed = true;
            }
            // Remove fill gap entities
            foreach (IInteractiveFillGapEntity fillGapEntity in EntityEnumerableUtilities.GetAllEntitiesOfType(jobPortal.Job.CurrentLevel, typeof(IInteractiveFillGapEntity), false))
            {
                fillGapEntity.RemoveFromParentContainer();
                removed = true;
            }
            // Remove outlooker entities
            foreach (IInteractiveOutlookerEntity outlooker in EntityEnumerableUtilities.GetAllEntitiesOfType(jobPortal.Job.CurrentLevel, typeof(IInteractiveOutlookerEntity), false))
            {
                outlooker.RemoveFromParentContainer();
                removed = true;
            }

            // SetJobChanged is skipped when nothing was removed, so repeated clean-up calls do not
            // mark the job dirty.
            if (removed)
            {
                jobPortal.Job.SetJobChanged();
            }
        }
        /// <summary>
        /// This method is to put back all things to what they were prior to starting to
        /// add trusses to a gap.  We have to monkey around with start and end location
        /// to be able to add a truss in auto mode, etc.
        /// </summary>
        public static void CleanUpAfterSkipGap(IJobPortalEx JobPortal)
        {
            // Does nothing unless CreateGapTrusses recorded a reversal for the gap that was just
            // skipped.
            if (trussReversedForCurrentGap != null)
            {
                // A second reversal returns the truss and its children to their orientation before
                // the gap was processed.
                trussReversedForCurrentGap.ReverseEntityAndChildrenProfiles();

                var gapTruss = trussReversedForCurrentGap as IModifyProfileAndEntities;

                // This follows the same design-update steps as CreateGapTrusses. The modeled
                // design is told about the reversal only when the truss exposes a member problem
                // with a truss design and a rebuild command is registered; otherwise only the
                // geometry is reversed.
                if (gapTruss is IExposesMemberProblemTruss mpTruss)
                {
                    var modTruss = mpTruss.MemberProblem as IModeledTrussFrame;

                    if (modTruss?.TrussDesign != null && TrussDesignEngineUtility.Commands.RebuildTrussCommand != null)
                    {
                        var profilableTruss = gapTruss as ITrussProfile;
                        if (profilableTruss != null)
                        {
                            TrussDesignManager.UpdateDesignTrusses(new List<ITrussProfile> { profilableTruss }, JobPortal, ModeledTrussChangeType.Reversed);
                        }
                    }
                }

                // Cleared so that a second call, or the next gap, does not reverse the same truss
                // again.
                trussReversedForCurrentGap = null;
            }
        }

        /// <summary>
        /// Convenience overload with an empty exclusion list, so the created truss is never deleted
        /// for overlapping another truss.
        /// </summary>
        public static ITruss CreateTruss(TrussCreationDataContainer container, bool reversePlanes, EntityCollection allPlanesInJob, TrussManager trussManager)
        {
            List<ITruss> entitiesNotToBuildOver = new List<ITruss>();
            return CreateTruss(container, entitiesNotToBuildOver, reversePlanes, allPlanesInJob, trussManager);
        }
        /// <summary>
        /// Builds one truss from a prepared container. The steps are: attach the job's planes,
        /// optionally flip the top-chord plane order and the ends, ask the truss manager to build,
        /// then delete the result if it overlaps a listed truss in parallel. An
        /// InvalidTrussBuildException is absorbed, so callers see a failed build only as a null
        /// return.
        /// </summary>
        public static ITruss CreateTruss(TrussCreationDataContainer container, List<ITruss> entitiesNotToBuildOver, bool reversePlanes, EntityCollection allPlanesInJob, TrussManager trussManager)
        {
            ITruss truss = null;
            try
            {
                // The container gets every plane in the job before building, so AutoCreateTruss
                // can profile against planes beyond the ones listed as top-chord planes.
                container.AllPlanes = allPlanesInJob;
                // Reversal needs both the caller's flag and the geometric test, so a single-plane
                // profile or a profile with vertical end planes is never flipped.
                if (reversePlanes && CheckConditionForReverseTCPlanes(container.TopChordsPlanes, container.ReferenceSegment, container.BottomHeight))
                {
                    // Ends and plane order are flipped together so that the first plane stays
                    // paired with the left end after the swap.
                    container.TrussEnds.SwapEnds();
                    // Enumerable.Reverse yields a new reversed sequence, which is materialised
                    // before the collection is rebuilt from it.
                    var reversedPlanes = Enumerable.Reverse(container.TopChordsPlanes).ToList();
                    container.TopChordsPlanes = new TrussPlaneCollection();
                    foreach (var plane in reversedPlanes)
                    {
                        container.TopChordsPlanes.Add(plane);
                    }
                }
                // Returns null when the manager cannot build; the overlap loop below is then
                // skipped.
                truss = trussManager.AutoCreateTruss(container);
                if (truss != null)
                {
                    // There are no longer discarded truss that is built on another truss, so we need to manually remove if it intersects
                    foreach (ITruss trussNotToBuildOver in entitiesNotToBuildOver)
                    {
                        // AutoCreateTruss no longer rejects a truss built over another, so any
                        // parallel overlap with the listed trusses deletes the result here.
                        if (DoParallelTrussesOverlap(trussNotToBuildOver, truss))
                        {
                            // The overlapping truss is deleted, not just dropped, since
                            // AutoCreateTruss has already created it. One overlap is enough, so
                            // the loop stops.
                            truss.Delete();
                            truss = null;
                            break;
                        }
                    }
                }
            }
            catch (InvalidTrussBuildException)
            {
            }
            // Null here means the build failed, threw InvalidTrussBuildException, or was deleted
            // for overlap.
            return truss;
        }
        /// <summary>
        /// Gathers the IComplexPlane entities of the job's current level; LevelLines uses it as the
        /// plane source for roof geometric lines.
        /// </summary>
        public static EntityCollection AllPlanesInLevel(IJobPortalEx jobPortal)
        {
            return EntityEnumerableUtilities.GetAllEntitiesOfType(jobPortal.Job.CurrentLevel, typeof(IComplexPlane), true);
        }

        /// <summary>
        /// Works out the two plan edges of a truss of the given width from its reference line and
        /// justification. Right puts side1 at ParallelDis(-width) and keeps side2 on the reference;
        /// Left puts side1 at +width; middle and any other value split it, +width/2 and -width/2.
        /// For example, width 45 and middle justification give edges at +22.5 and -22.5; Right
        /// gives -45 and 0.
        /// </summary>
        public static void GetTrussSides(LineSeg referenceSegment, Shared.DisplayProperties.TrussEdge justification, float width, out LineSeg side1, out LineSeg side2)
        {
            side1 = referenceSegment;
            side2 = referenceSegment;
            switch (justification)
            {
                case Shared.DisplayProperties.TrussEdge.Right:
                    side1 = referenceSegment.ParallelDis(-width);
                    break;
                case Shared.DisplayProperties.TrussEdge.Left:
                    side1 = referenceSegment.ParallelDis(width);
                    break;
                case Shared.DisplayProperties.TrussEdge.MiddleOfLine:
                default:
                    float halfWidth = width / 2;
                    side1 = referenceSegment.ParallelDis(halfWidth);
                    side2 = referenceSegment.ParallelDis(-halfWidth);
                    break;
            }
        }
        /// <summary>
        /// Tests whether a truss placed on trussSeg would overlap a truss already queued in
        /// trussData. A segment is laid across the candidate's width at its first edge's start
        /// point, and for each parallel cached truss a matching cross-width segment is built
        /// through the same point. Overlap of the two cross segments means the plan bands overlap.
        /// Cached trusses are measured with the candidate's width, and non-parallel entries are
        /// ignored.
        /// </summary>
        public static bool DoesSegmentResultInOverlapOfExistingTruss(LineSeg trussSeg, Shared.DisplayProperties.TrussEdge just, float width, float overlapTolerance, List<TrussDataCache> trussData)
        {
            LineSeg seg1, seg2;
            GetTrussSides(trussSeg, just, width, out seg1, out seg2);
            bool overlap = false;
            // Runs from seg1's start to its perpendicular foot on seg2, so its length equals the
            // truss width along the spacing direction.
            LineSeg seg1Opposite = new LineSeg(seg1.StartPoint, new LineEq(seg2).Project(seg1.StartPoint));
            foreach (TrussDataCache data in trussData)
            {
                LineSeg dataSeg1, dataSeg2;
                GetTrussSides(data.TrussSegment, data.TrussJustification, width, out dataSeg1, out dataSeg2);
                if (seg1.IsParallel(dataSeg1))
                {
                    // Both ends are projections of the same point, so this segment lies on the
                    // same perpendicular as seg1Opposite and the two can be compared
                    // one-dimensionally.
                    LineSeg dataSeg1Opposite = new LineSeg(new LineEq(dataSeg1).Project(seg1.StartPoint), new LineEq(dataSeg2).Project(seg1.StartPoint));
                    overlap = seg1Opposite.Overlap(dataSeg1Opposite, overlapTolerance, out LineSeg overlapSeg);
                    if (overlap)
                    {
                        // Touching bands return a zero-length overlap; requiring more than
                        // ToleranceDistance lets trusses sit edge to edge. For example,
                        // middle-justified width 45 at offsets 0 and 30 overlap by 15 and are
                        // rejected, while offsets 0 and 45 only touch and are accepted.
                        overlap = overlapSeg.Length() > Units.ToleranceDistance;
                    }
                    if (overlap)
                    {
                        break;
                    }
                }

            }
            return overlap;
        }
        /// <summary>
        /// Decides whether the top-chord planes should be flipped before building. Fewer than two
        /// planes, or a null or vertical first or last plane, returns false. Otherwise it is true
        /// only when both end planes stand higher above the segment midpoint than at the point
        /// where they cross the line along the segment at the given height.
        /// </summary>
        public static bool CheckConditionForReverseTCPlanes(ITrussPlaneCollection tcPlanes, LineSeg trussSeg, float height)
        {
            // Index of the last plane, so a single plane gives 0 and is rejected.
            int count = tcPlanes.Count - 1;
            if (count <= 0) // We don't want to reverse planes if there's just one
            {
                return false;
            }
            Plane3D leftDefinedPlane = tcPlanes[0].PlaneEqn;
            Plane3D rightMostPlane = tcPlanes[count].PlaneEqn;

            if (leftDefinedPlane == null || rightMostPlane == null || leftDefinedPlane.IsVertical() || rightMostPlane.IsVertical())
            {
                return false;
            }

            // Line along the reference segment lifted to the given height; its crossings with the
            // end planes give the first pair of heights.
            LineEq3D trussLeftLineFromRidgeLine = trussSeg.Get3DLineSeg(height).ToLineEq3D();
            // Vertical line through the segment midpoint. The points at height ±1 only fix its
            // direction, so its crossing with each plane gives that plane's height above the
            // midpoint.
            LineEq3D trussBaseLineUp = new LineEq3D(new Point3D(trussSeg.MidPoint, height + 1), new Point3D(trussSeg.MidPoint, height - 1));

            Point3D leftHeight, leftGapHeight, rightwardHeight, rightwardGapHeight;
            // Any failed intersection, such as a plane parallel to one of the lines,
            // short-circuits to false.
            if (leftDefinedPlane.Intersect(trussLeftLineFromRidgeLine, out leftHeight)
            && leftDefinedPlane.Intersect(trussBaseLineUp, out leftGapHeight)
            && rightMostPlane.Intersect(trussLeftLineFromRidgeLine, out rightwardHeight)
            && rightMostPlane.Intersect(trussBaseLineUp, out rightwardGapHeight)
            && leftHeight.Z < leftGapHeight.Z
            && rightwardGapHeight.Z > rightwardHeight.Z)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// True only for trusses whose reference edges are parallel and whose plan polygons
        /// overlap; crossing trusses never count.
        /// </summary>
        public static bool DoParallelTrussesOverlap(ITruss a, ITruss b)
        {
            if (a.ReferenceEdge.IsParallelTo(b.ReferenceEdge) && a.PlanPolygon.Overlaps(b.PlanPolygon))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Geometric lines of all roof planes on the current level; DetectFillGapGableTrusses reads
        /// overhang lines from it.
        /// </summary>
        public static TrussSetGeometricLineCollection LevelLines(IJobPortalEx jobPortal)
        {
            return GetLevelLines(AllPlanesInLevel(jobPortal));
        }
        /// <summary>
        /// Merges the geometric lines of the given roof planes into one collection. A plane is used
        /// only when it is a roof plane with a cut polygon of at least two points, and only once
        /// per distinct polygon. Lines are added only when not already covered; a rejected line can
        /// still be added on its own as a northlight vertical overhang line.
        /// </summary>
        public static TrussSetGeometricLineCollection GetLevelLines(EntityCollection planeEntities)
        {

            TrussSetGeometricLineCollection levelLines = new TrussSetGeometricLineCollection();
            // Cut polygons already used; a plane whose polygon is equivalent to one here
            // contributes no lines, so duplicated planes cannot add a second set.
            ArrayList planePolys = new ArrayList();
            foreach (IComplexPlane plane in planeEntities)
            {
                // GetUpperBound(0) > 0 requires at least two points in the cut polygon.
                if (plane.Properties.Type == PlaneType.Roof &&
                    plane.CutPlanePoly != null && plane.CutPlanePoly.GetUpperBound(0) > 0)
                {
                    Point3DArray planePoly = new Point3DArray(plane.CutPlanePoly);
                    bool polyUnique = true;
                    foreach (Point3DArray poly in planePolys)
                    {
                        if (poly.Equivalent(planePoly))
                        {
                            polyUnique = false;
                            break;
                        }
                    }
                    if (polyUnique)
                    {
                        planePolys.Add(planePoly);
                        if (plane.GeometricLines.Count > 0)
                        {
                            // add these lines to the level property
                            foreach (TrussSetGeometricLine line in plane.GeometricLines)
                            {
                                // AddSubsetUnique returning false means the line was not added;
                                // AddNorthlightLine then adds it only if it is a single-plane
                                // vertical overhang of a northlight plane.
                                if (!levelLines.AddSubsetUnique(new TrussSetGeometricLine(line)))
                                {
                                    AddNorthlightLine(levelLines, line);
                                }
                            }
                        }
                    }
                }
            }
            return levelLines;

        }
        /// <summary>
        /// Rebuilds a fill-gap entity after its surroundings changed. The gap is emptied first. A
        /// manual gap is re-initialised from its own cache and rebuilt; an empty result deletes the
        /// gap entity. A detected gap runs level-wide detection again and adopts the best
        /// overlapping detected gap. If no detected gap overlaps, the gap stays empty but is not
        /// deleted.
        /// </summary>
        public static void RecalculateGap(IFillGaps gap, TrussProperties trussProperties, IJobPortalEx jobPortal, EntityCollection allPlanesInJob, TrussManager trussManager)
        {
            gap.Clear();
            EntityCollection gapEnts;

            // Manual gaps have no detection result to match against, so their stored supports and
            // segments are reused as they are.
            if (gap.GapDataCache.GapOriginType == GapDataCache.GapType.Manual)
            {
                InitializeGap(gap.GapDataCache);
                gapEnts = CreateGapTrusses(gap.GapDataCache, trussProperties, jobPortal, allPlanesInJob, trussManager);
                if (gapEnts.Count == 0)
                {
                    gap.Delete();
                }
                else
                {
                    PopulateFillGap(gap, gapEnts);
                }
            }
            else
            {
                // The end segment is copied and turned to run the same way as the start segment,
                // so the four corners below form a simple quadrilateral, not a crossed one.
                LineSeg referenceLineSeg = new LineSeg(gap.GapDataCache.EndSegment);
                gap.GapDataCache.StartSegment.MakeSegmentsTheSameDir(ref referenceLineSeg);

                // Area between the old gap's start and end segments; used to judge whether a
                // detected gap lies mostly inside it.
                PolygonN areaPolygon = new PolygonN(gap.GapDataCache.StartSegment.StartPoint, gap.GapDataCache.StartSegment.EndPoint, referenceLineSeg.EndPoint, referenceLineSeg.StartPoint);

                GapDataCache gapDataCache = null;
                bool sliceGap = false;
                // Detection uses this gap's own fill properties, so its settings decide how the
                // new gaps are formed.
                foreach (GapDataCache gd in DetectFramingGaps(gap.Properties, trussProperties, jobPortal, allPlanesInJob, trussManager))
                {
                    if (gap.GapDataCache.GapOverlaps(gd))
                    {
                        // The first overlapping detected gap is kept as a fallback in case neither
                        // the exact test nor the midpoint test succeeds.
                        if (gapDataCache == null)
                        {
                            gapDataCache = gd;
                        }
                        LineSeg gapStartSeg = gap.GapDataCache.StartSegment;
                        LineSeg gapEndSeg = gap.GapDataCache.EndSegment;
                        LineSeg detected_gapStartSeg = gd.StartSegment;
                        LineSeg detected_gapEndSeg = gd.EndSegment;
                        // A detected gap with equivalent start and end segments is the same gap
                        // and wins outright, even over an earlier midpoint match.
                        if (gapStartSeg.EquivalentSegment(detected_gapStartSeg) && gapEndSeg.EquivalentSegment(detected_gapEndSeg))
                        {
                            gapDataCache = gd;
                            break;
                        }
                        // After a midpoint match, later overlaps can replace it only through the
                        // exact-segment test above.
                        if (!sliceGap)
                        {
                            // Midpoint between the midpoints of the detected gap's two segments.
                            // If it falls inside the old area, the detected gap is taken as a
                            // slice of the old one.
                            FPoint midpoint = GlobalGeometry.FindMidPoint(detected_gapStartSeg.MidPoint, detected_gapEndSeg.MidPoint);
                            sliceGap = areaPolygon.IsPointInside(midpoint);
                            if (sliceGap)
                            {
                                gapDataCache = gd;
                            }
                        }
                    }
                }

                // Stays null when no detected gap overlaps; the gap is then left cleared.
                if (gapDataCache != null)
                {
                    gap.GapDataCache = gapDataCache;
                    gapEnts = CreateGapTrusses(gap.GapDataCache, trussProperties, jobPortal, allPlanesInJob, trussManager);
                    if (gapEnts.Count == 0)
                    {
                        gap.Delete();
                    }
                    else
                    {
                        PopulateFillGap(gap, gapEnts);
                    }
                }
            }
        }
        /// <summary>
        /// Builds gable trusses at northlight planes. For each northlight plane on the level, its
        /// two overhang planes and its upper and lower planes are resolved. A gable line is then
        /// built for the upper plane, and for the lower plane when one exists. Each successful
        /// truss is appended to gapGableData.
        /// </summary>
        private static void DetectFillGapNorthlightGableTrusses(
            List<GapGableDataCache> gapGableData,
            FillGapsProperties fillGapsProps,
            TrussProperties trussProperties,
            IJobPortalEx jobPortal,
            EntityCollection allPlanesInJob,
            EntityCollection allLevelWalls,
            EntityCollection allLevelBeams,
            TrussManager trussManager)
        {
            foreach (IPlane northlightPlane in (from plane in EntityEnumerableUtilities.GetAllEntitiesOfType(jobPortal.Job.CurrentLevel, typeof(IPlane), true).Where(plane => ((IPlane)plane).IsNorthlightPlane).Cast<IPlane>() select plane).ToList())
            {
                IPlane overhangPlane1 = null;
                IPlane overhangPlane2 = null;
                IPlane upperPlane = null;
                IPlane lowerPlane = null;

                // Planes whose associated planes cannot be resolved, or that have no upper plane,
                // get no gable truss.
                if (!northlightPlane.DetermineNorthlightAssociatePlanes(
                    out overhangPlane1,
                    out overhangPlane2,
                    out upperPlane,
                    out lowerPlane) || upperPlane == null)
                {
                    continue;
                }

                // The order matters: BuildFillGapGableTruss reads entries 0 and 2 as the outer
                // planes when it builds for a northlight.
                List<IPlane> profilePlanes = new List<IPlane> {
                    overhangPlane1,
                    northlightPlane,
                    overhangPlane2
                };

                // Where the upper plane meets the first overhang plane, taken to plan and cut with
                // that overhang plane's overhang line, gives the start of the orientation segment.
                upperPlane.PlaneEqn.Intersect(overhangPlane1.PlaneEqn, out LineEq3D planeIntersectionHorizontalBorder);
                FPoint gableSegStart = planeIntersectionHorizontalBorder.Line2D().Intersect(new LineEq(overhangPlane1.OverhangSeg));

                upperPlane.PlaneEqn.Intersect(overhangPlane2.PlaneEqn, out planeIntersectionHorizontalBorder);
                FPoint gableSegEnd = planeIntersectionHorizontalBorder.Line2D().Intersect(new LineEq(overhangPlane2.OverhangSeg));

                // Orientation for both gables of this northlight, so the upper and lower gable
                // segments run the same way.
                LineSeg orientationSegment = new LineSeg(gableSegStart, gableSegEnd);
                // The two overhang planes arrive in BuildNorthlightGableTruss as its upperPlane
                // and lowerPlane parameters, which there name the planes the end plane is cut
                // against.
                BuildNorthlightGableTruss(
                    orientationSegment,
                    fillGapsProps,
                    trussProperties,
                    jobPortal,
                    allPlanesInJob,
                    allLevelWalls,
                    allLevelBeams,
                    trussManager,
                    gapGableData,
                    upperPlane,
                    northlightPlane,
                    profilePlanes,
                    overhangPlane1,
                    overhangPlane2);

                // A northlight without a lower plane gets only the upper gable.
                if (lowerPlane != null)
                {
                    BuildNorthlightGableTruss(
                        orientationSegment,
                        fillGapsProps,
                        trussProperties,
                        jobPortal,
                        allPlanesInJob,
                        allLevelWalls,
                        allLevelBeams,
                        trussManager,
                        gapGableData,
                        lowerPlane,
                        northlightPlane,
                        profilePlanes,
                        overhangPlane1,
                        overhangPlane2);
                }
            }
        }

        /// <summary>
        /// Builds one northlight gable truss for endPlane. Its plan segment runs between the points
        /// where endPlane meets the two planes passed as upperPlane and lowerPlane, taken on their
        /// overhang lines. The build direction points from the segment toward the northlight
        /// plane's vertical cut. The result is added to gapGableData only if a truss was created.
        /// </summary>
        private static void BuildNorthlightGableTruss(
            LineSeg orientationSegment,
            FillGapsProperties fillGapsProps,
            TrussProperties trussProperties,
            IJobPortalEx jobPortal,
            EntityCollection allPlanesInJob,
            EntityCollection allLevelWalls,
            EntityCollection allLevelBeams,
            TrussManager trussManager,
            List<GapGableDataCache> gapGableData,
            IPlane endPlane,
            IPlane northlightPlane,
            List<IPlane> profilePlanes,
            IPlane upperPlane,
            IPlane lowerPlane)
        {
            endPlane.PlaneEqn.Intersect(upperPlane.PlaneEqn, out LineEq3D planeIntersectionHorizontalBorder);
            FPoint gableSegUpperStart = planeIntersectionHorizontalBorder.Line2D().Intersect(new LineEq(upperPlane.OverhangSeg));

            endPlane.PlaneEqn.Intersect(lowerPlane.PlaneEqn, out planeIntersectionHorizontalBorder);
            FPoint gableSegUpperEnd = planeIntersectionHorizontalBorder.Line2D().Intersect(new LineEq(lowerPlane.OverhangSeg));
            LineSeg gableSeg = new LineSeg(gableSegUpperStart, gableSegUpperEnd);
            // Aligns gableSeg with the shared orientation so the upper and lower gables of one
            // northlight are built the same way round.
            orientationSegment.MakeSegmentsTheSameDir(ref gableSeg);
            FPoint orientationCenterPoint = northlightPlane.PlanVerticalCutSeg.MidPoint;
            // Vector from the foot of the perpendicular on the gable segment to the cut midpoint,
            // so the gable is built toward the inside of the northlight.
            FPoint gableBuildDirection = new LineSeg(gableSeg.PerpPoint(orientationCenterPoint), orientationCenterPoint).LineDirection;
            // Forced segment and the northlight flag are set, and no vertical plane is supplied,
            // so the segment is never replaced by a plane's defining line.
            if (BuildFillGapGableTruss(
                gableSeg,
                true,
                endPlane.Properties.Overhang,
                gableBuildDirection,
                profilePlanes.ToArray(),
                allLevelWalls,
                allLevelBeams,
                fillGapsProps,
                null,
                trussProperties,
                jobPortal,
                allPlanesInJob,
                trussManager,
                true,
                out GapGableDataCache northlightGableInfo))
            {
                gapGableData.Add(northlightGableInfo);
            }
        }
        /// <summary>
        /// Detects gable trusses along roof overhang lines on the current level and builds them,
        /// returning one cache entry for each truss built. Northlight gables come first. Overhang
        /// lines are sorted by priority and each valid one is merged with collinear or point-like
        /// later lines into one gable segment. That segment gets its profile planes and is handed
        /// to BuildFillGapGableTruss. A null job portal gives an empty list.
        /// </summary>
        public static List<GapGableDataCache> DetectFillGapGableTrusses(FillGapsProperties fillGapsProps, TrussProperties trussProperties, IJobPortalEx jobPortal, EntityCollection allPlanesInJob, TrussManager trussManager)
        {
            List<GapGableDataCache> gapGableData = new List<GapGableDataCache>();
            if (jobPortal == null)
            {
                return gapGableData;
            }
            // Walls and beams are fetched once and shared by every gable built below, since each
            // gable searches them for a supporting entity.
            EntityCollection allLevelWalls = EntityEnumerableUtilities.GetAllEntitiesOfType(jobPortal.Job.CurrentLevel, typeof(ISharedWall), true);
            EntityCollection allLevelBeams = EntityEnumerableUtilities.GetAllEntitiesOfType(jobPortal.Job.CurrentLevel, typeof(IBeam), true);
            DetectFillGapNorthlightGableTrusses(gapGableData, fillGapsProps, trussProperties, jobPortal, allPlanesInJob, allLevelWalls, allLevelBeams, trussManager);

            // Overhang lines from non-vertical planes, or from northlight planes, that may start
            // or extend a gable.
            List<TrussSetGeometricLine> cantileveredPlaneIntersectionLines = new List<TrussSetGeometricLine>();
            // Lines of the SrfsNonVerticalPlane type, kept apart so that a gable under a raked
            // overhang can add the plane that adjoins it.
            List<TrussSetGeometricLine> srfsNonVertialPlaneIntersectionLinesVertical = new List<TrussSetGeometricLine>();
            foreach (TrussSetGeometricLine line in LevelLines(jobPortal))
            {
                if (line.PlaneRef1 != null)
                {
                    if (line.LineType == RoofLineType.SrfsNonVerticalPlane)
                    {
                        srfsNonVertialPlaneIntersectionLinesVertical.Add(line);
                    }
                    else if (!line.PlaneRef1.IsVertical || line.PlaneRef1.IsNorthlightPlane)
                    {
                        if (line.LineType == RoofLineType.OverhangHorizontal || line.LineType == RoofLineType.OverhangRaked || line.LineType == RoofLineType.OverhangVertical)
                        {
                            cantileveredPlaneIntersectionLines.Add(line);
                        }
                    }
                }
            }

            // Sort the cantilevered plane intersection lines so that they get priority in detecting a gable truss.
            cantileveredPlaneIntersectionLines.Sort(CompareLines);
            // A copy taken before the loop removes merged lines, so IsUnderGableRakedOverhangLine
            // still sees every overhang line.
            List<TrussSetGeometricLine> initialOverhangLines = new List<TrussSetGeometricLine>(cantileveredPlaneIntersectionLines);
            if (cantileveredPlaneIntersectionLines.Count > 0)
            {
                // The list shrinks while this loop runs, but only entries after index i are
                // removed, so i never skips a line.
                for (int i = 0; i < cantileveredPlaneIntersectionLines.Count; i++)
                {
                    TrussSetGeometricLine line = cantileveredPlaneIntersectionLines[i];
                    // The sort puts horizontal overhang lines and valid raked lines first. The
                    // first line that is neither ends the loop, so vertical overhang lines never
                    // start a gable and are only merged into one.
                    if (!isValidHorizontalOverhangLine(line) && line.LineType != RoofLineType.OverhangHorizontal)
                    {
                        // No more valid overhang lines to process.  Either all processed or all the rest aren't valid
                        break;
                    }

                    // The plane polygon sets which way round the line is made counter-clockwise; a
                    // vertical first plane defers to its partner's polygon when that has one.
                    Point3D[] plansAGableWouldMatchUpWith = line.PlaneRef1.CutPlanePoly;
                    if (line.PlaneRef1.IsVertical)
                    {
                        if (line.PlaneRef2 != null && line.PlaneRef2.CutPlanePoly != null)
                        {
                            plansAGableWouldMatchUpWith = line.PlaneRef2.CutPlanePoly;
                        }
                    }
                    // A line that cannot be oriented against the plane polygon gets no gable.
                    if (TrussSetGeometricLine.MakePlaneLineCCW(line.Segment, plansAGableWouldMatchUpWith, out LineSeg3D planeLine3D))
                    {
                        LineSeg gableSegment = planeLine3D.GetProjectedTo2DLnSeg();
                        FPoint gableSegmentDirection = gableSegment.LineDirection;
                        LineEq testGableTopChordLineEq = new LineEq(gableSegment);
                        // Left-hand perpendicular of the gable direction: (1,0) gives (0,1). It is
                        // taken before the segment's direction is reset below and becomes the
                        // gable's build direction.
                        FPoint refVector1 = new FPoint(-gableSegmentDirection.Y, gableSegmentDirection.X);
                        gableSegment.SetDirection(LineSeg.Direction.CounterClockwise);

                        // Later lines that project to a single point in plan, or that are parallel
                        // to and on the gable line, are the candidates to extend this gable.
                        List<TrussSetGeometricLine> overlappingCantileverLines = new List<TrussSetGeometricLine>();
                        for (int j = i + 1; j < cantileveredPlaneIntersectionLines.Count; j++)
                        {
                            LineSeg overlappingCandidateLine = cantileveredPlaneIntersectionLines[j].Segment.GetProjectedTo2DLnSeg();
                            if (overlappingCandidateLine.StartPoint.Equal(overlappingCandidateLine.EndPoint, Units.ToleranceDistance) ||
                                (overlappingCandidateLine.IsParallel(gableSegment) &&
                                    testGableTopChordLineEq.IsPointOn(overlappingCandidateLine.StartPoint)))
                            {
                                overlappingCantileverLines.Add(cantileveredPlaneIntersectionLines[j]);
                            }
                        }

                        // Setup the build line
                        List<TrussSetGeometricLine> lines = new List<TrussSetGeometricLine>();
                        lines.Add(line);

                        // 3D segments already merged; a candidate must cross one of them in 3D
                        // before its plan segment can be joined.
                        List<LineSeg3D> lineSegs = new List<LineSeg3D> { line.Segment };
                        LineSeg buildLine = null;
                        bool startTrim = false;
                        // One foot in internal units; the largest plan gap that LineSeg.Union may
                        // bridge when joining segments.
                        float maxHorizontalOverhang = Shared.UnitsFactory.DefaultInstance.DistanceToInternal(1, Shared.Units.LengthUnits.Feet);
                        bool foundAdditionalOverHang = true;
                        // Repeats until a pass merges nothing, because each merge can lengthen the
                        // gable so that a candidate rejected earlier now touches it. The inner
                        // loop runs backwards because merged candidates are removed.
                        while (foundAdditionalOverHang && overlappingCantileverLines.Any())
                        {
                            foundAdditionalOverHang = false;
                            for (int k = overlappingCantileverLines.Count - 1; k >= 0; k--)
                            {
                                TrussSetGeometricLine overlappingCandidate = overlappingCantileverLines[k];
                                LineSeg3D overlappingSeg = overlappingCandidate.Segment;
                                LineSeg overlappingSeg2D = overlappingSeg.GetProjectedTo2DLnSeg();
                                overlappingSeg2D.SetDirection(LineSeg.Direction.CounterClockwise);
                                // A northlight vertical overhang lying on the previous plane's
                                // cantilever line is moved onto the gable line so the union can
                                // join it.
                                overlappingSeg2D = AdjustForNorthlight(gableSegment, overlappingCandidate, overlappingSeg2D, lines);
                                // True when the candidate has collapsed to a point in plan, which
                                // happens for lines that are vertical in 3D.
                                bool startTrimOverlappingCand = overlappingSeg2D.StartPoint.Equal(overlappingSeg2D.EndPoint, Units.ToleranceDistance);

                                // The candidate is skipped unless it touches the gable. That means
                                // an end meets the opposite end, a point-like candidate lies on
                                // the gable, or the last merged line was point-like and the
                                // candidate passes through it.
                                if (!gableSegment.StartPoint.Equal(overlappingSeg2D.EndPoint, Units.ToleranceDistance) &&
                                    !gableSegment.EndPoint.Equal(overlappingSeg2D.StartPoint, Units.ToleranceDistance) &&
                                    !(startTrimOverlappingCand && gableSegment.PointOn(overlappingSeg2D.EndPoint, Units.ToleranceDistance)) &&
                                    !(buildLine != null && startTrim && overlappingSeg2D.PointOn(buildLine.StartPoint, Units.ToleranceDistance)))
                                {
                                    continue;
                                }
                                LineSeg3D currentBuildLineSeg = overlappingSeg;
                                // A point-like candidate gets a 3D segment rebuilt from its
                                // adjusted plan points and original heights, so the 3D
                                // intersection test uses the adjusted position.
                                if (startTrimOverlappingCand)
                                {
                                    currentBuildLineSeg = new LineSeg3D(new Point3D(overlappingSeg2D.StartPoint, overlappingSeg.StartPoint.Z), new Point3D(overlappingSeg2D.EndPoint, overlappingSeg.EndPoint.Z));
                                }

                                LineSeg newBuild = null;
                                bool union = false;
                                foreach (LineSeg3D lineSegment in lineSegs)
                                {
                                    // Requiring a real 3D intersection stops two plan-collinear
                                    // lines at different heights from joining into one gable.
                                    if (currentBuildLineSeg.Intersect(lineSegment, out FPoint intersectionPoint))
                                    {
                                        union = LineSeg.Union(gableSegment, overlappingSeg2D, maxHorizontalOverhang, out newBuild);
                                        if (union)
                                        {
                                            lineSegs.Add(currentBuildLineSeg);
                                            break;
                                        }
                                    }
                                }

                                if (union)
                                {
                                    foundAdditionalOverHang = true;
                                    gableSegment = newBuild;
                                    gableSegment.SetDirection(LineSeg.Direction.CounterClockwise);
                                    lines.Add(overlappingCandidate);

                                    // Removed from both lists, so it is neither tried again here
                                    // nor started as a gable of its own by the outer loop.
                                    overlappingCantileverLines.Remove(overlappingCandidate);
                                    cantileveredPlaneIntersectionLines.Remove(overlappingCandidate);

                                    // Remembered so that the touching test can accept a later
                                    // candidate passing through a point-like build line.
                                    buildLine = overlappingSeg2D;
                                    startTrim = startTrimOverlappingCand;
                                }
                            }
                        }

                        // Sort the lines in the build direction, then continue with detection        
                        lines.Sort(delegate (TrussSetGeometricLine line1, TrussSetGeometricLine line2)
                        {
                            if (line1 == line2)
                                return 0;

                            // Sort has to return the sorted array in a particular order, so keep the build ... fill
                            // direction constant.

                            float firstLinePlanStartBuild = GlobalGeometry.DotProduct(gableSegmentDirection, line1.Segment.StartPoint.Point2D());
                            float firstLinePlanEndBuild = GlobalGeometry.DotProduct(gableSegmentDirection, line1.Segment.EndPoint.Point2D());

                            float secondLinePlanStartBuild = GlobalGeometry.DotProduct(gableSegmentDirection, line2.Segment.StartPoint.Point2D());
                            float secondLinePlanEndBuild = GlobalGeometry.DotProduct(gableSegmentDirection, line2.Segment.EndPoint.Point2D());

                            return (firstLinePlanStartBuild + firstLinePlanEndBuild).CompareTo(secondLinePlanStartBuild + secondLinePlanEndBuild);
                        });

                        // Now create the gable truss
                        List<IPlane> gablePlanes = new List<IPlane>();
                        IPlane vertPlane = null;
                        foreach (TrussSetGeometricLine line2 in lines)
                        {
                            if (!line2.PlaneRef1.PlaneEqn.IsVertical() || line2.PlaneRef1.IsNorthlightPlane)
                                gablePlanes.Add(line2.PlaneRef1);
                            else if (line2.PlaneRef2 != null)
                                gablePlanes.Add(line2.PlaneRef2);

                            if (line2.PlaneRef1 != null && line2.PlaneRef1.IsVertical)
                            {
                                vertPlane = line2.PlaneRef1;
                            }
                            else if (line2.PlaneRef2 != null && line2.PlaneRef2.IsVertical)
                            {
                                vertPlane = line2.PlaneRef2;
                            }
                        }

                        // Under a raked overhang the gable also needs the plane next to the first
                        // line's plane. That plane is found through a SrfsNonVerticalPlane line
                        // sharing an exact endpoint with the line, and only the first match is
                        // added.
                        if (IsUnderGableRakedOverhangLine(line, initialOverhangLines))
                        {
                            LineSeg3D seg = line.Segment;
                            foreach (TrussSetGeometricLine overhangLine in srfsNonVertialPlaneIntersectionLinesVertical)
                            {
                                IPlane checkPlane = null;
                                if (overhangLine.PlaneRef1 == line.PlaneRef1)
                                {
                                    checkPlane = overhangLine.PlaneRef2;
                                }
                                else if (overhangLine.PlaneRef2 == line.PlaneRef1)
                                {
                                    checkPlane = overhangLine.PlaneRef1;
                                }

                                if (checkPlane != null)
                                {
                                    if (overhangLine.Segment.StartPoint.Equals(seg.StartPoint) ||
                                        overhangLine.Segment.StartPoint.Equals(seg.EndPoint) ||
                                        overhangLine.Segment.EndPoint.Equals(seg.StartPoint) ||
                                        overhangLine.Segment.EndPoint.Equals(seg.EndPoint))
                                    {
                                        gablePlanes.Add(checkPlane);
                                        break;
                                    }
                                }
                            }
                        }

                        // Overhang of the vertical plane on the primary line, or 0 when it has
                        // none; used to place the gable plane line and the GablePlane reference
                        // edge.
                        float gablePlaneOverhang = 0;
                        if (line.PlaneRef1 != null && line.PlaneRef1.IsVertical)
                        {
                            gablePlaneOverhang = line.PlaneRef1.Properties.Overhang;
                        }
                        else if (line.PlaneRef2 != null && line.PlaneRef2.IsVertical)
                        {
                            gablePlaneOverhang = line.PlaneRef2.Properties.Overhang;
                        }

                        // Not forced, so when no wall or beam is found the vertical plane's
                        // defining line replaces the gable segment.
                        if (BuildFillGapGableTruss(gableSegment, false, gablePlaneOverhang, refVector1, gablePlanes.ToArray(), allLevelWalls, allLevelBeams, fillGapsProps, vertPlane, trussProperties, jobPortal, allPlanesInJob, trussManager, false, out GapGableDataCache gableInfo))
                        {
                            gapGableData.Add(gableInfo);
                        }
                    }
                }
            }
            return gapGableData;
        }
        /// <summary>
        /// Decides whether a raked overhang line sits below a gable. A vertical plane on either
        /// side of the line must rise above the line's highest point by more than
        /// ToleranceDistance. Without a vertical partner it falls back to the first initial
        /// overhang line whose vertical plane's cantilever line contains both ends of the raked
        /// line, and compares that line's highest point instead.
        /// </summary>
        private static bool IsUnderGableRakedOverhangLine(TrussSetGeometricLine rakedLine, List<TrussSetGeometricLine> initialOverhangLines)
        {
            if (rakedLine == null)
            {
                return false;
            }

            LineSeg3D rakedSeg = rakedLine.Segment;
            if (rakedLine.PlaneRef1 != null && rakedLine.PlaneRef1.IsVertical && rakedLine.PlaneRef1.CutPlanePoly != null)
            {
                return rakedLine.PlaneRef1.CutPlanePoly.MaxZ().IsGreaterThan(rakedSeg.MaxZ(), Units.ToleranceDistance);
            }
            else if (rakedLine.PlaneRef2 != null && rakedLine.PlaneRef2.IsVertical && rakedLine.PlaneRef2.CutPlanePoly != null)
            {
                // Written as "not less or equal" for the second plane; with the same tolerance
                // this decides like the strict greater-than test above.
                return !rakedLine.PlaneRef2.CutPlanePoly.MaxZ().IsLessThanOrEqual(rakedSeg.MaxZ(), Units.ToleranceDistance);  // Projected can overlap slightly                
            }

            foreach (TrussSetGeometricLine initialOverhang in initialOverhangLines)
            {
                if (initialOverhang.PlaneRef2 != null && initialOverhang.PlaneRef2.IsVertical)
                {
                    LineEq cantileverLine = new LineEq(initialOverhang.PlaneRef2.CantileverSeg);
                    if (cantileverLine.IsPointOn(rakedLine.Segment.StartPoint.Point2D()) &&
                        cantileverLine.IsPointOn(rakedLine.Segment.EndPoint.Point2D()))
                    {
                        return initialOverhang.Segment.MaxZ().IsGreaterThan(rakedSeg.MaxZ(), Units.ToleranceDistance);
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Works out which side of the truss line the ridge direction points and passes that on as
        /// 1 or 0. The origin is projected onto the line and the ridge vector added, so the test
        /// point is offset from the line by the ridge vector alone. The result therefore does not
        /// depend on where along the line the segment sits.
        /// </summary>
        public static Shared.DisplayProperties.TrussEdge CalculateGableTrussJustification(LineSeg trussSeg,
            FPoint ridgeDirection,
            FillGapsProperties fillGapProps,
            bool isGable)
        {
            int fillGapDirection = 0;
            LineEq trussLine = new LineEq(trussSeg);
            if (trussLine.Fsign(trussLine.Project((new FPoint(0f, 0f))) + ridgeDirection) > 0f)
                fillGapDirection = 1;
            else
                fillGapDirection = 0;

            return CalculateGableTrussJustification(fillGapDirection, fillGapProps, isGable);
        }
        /// <summary>
        /// Chooses the truss edge used as reference. A positive gap direction makes the right edge
        /// the build edge and the left the fill edge; 0 or negative is the other way round. Gables
        /// follow GableOffsetLine and other trusses FirstTrussOffsetLine. Any setting other than
        /// build or fill line gives the middle.
        /// </summary>
        public static Shared.DisplayProperties.TrussEdge CalculateGableTrussJustification(int gapDirection, FillGapsProperties fillGapProps, bool isGable)
        {
            Shared.DisplayProperties.TrussEdge just = Shared.DisplayProperties.TrussEdge.MiddleOfLine;
            Shared.DisplayProperties.TrussEdge build = Shared.DisplayProperties.TrussEdge.Left;
            Shared.DisplayProperties.TrussEdge fill = Shared.DisplayProperties.TrussEdge.Right;

            if (gapDirection > 0)
            {
                build = Shared.DisplayProperties.TrussEdge.Right;
                fill = Shared.DisplayProperties.TrussEdge.Left;
            }
            if (isGable)
            {
                if (fillGapProps.GableOffsetLine == FillGapsProperties.OffsetLine.TrussBuildLine)
                {
                    just = build;
                }
                else if (fillGapProps.GableOffsetLine == FillGapsProperties.OffsetLine.TrussFillLine)
                {
                    just = fill;
                }
            }
            else
            {
                if (fillGapProps.FirstTrussOffsetLine == FillGapsProperties.OffsetLine.TrussBuildLine)
                {
                    just = build;
                }
                else if (fillGapProps.FirstTrussOffsetLine == FillGapsProperties.OffsetLine.TrussFillLine)
                {
                    just = fill;
                }
            }
            return just;
        }
        /// <summary>
        /// Finds every fill gap on the current level. Rafters, non-fascia trusses and roof trusses
        /// allowed for detection become supports, together with any gable trusses detection builds.
        /// For each non-vertical decking, supports running along the decking's slope and validly
        /// connected to it become connections. Connections are sorted across the slope, and
        /// consecutive pairs spaced wider than the truss spacing become gaps. Gaps found from
        /// several deckings between the same pair of supports are merged.
        /// </summary>
        public static List<GapDataCache> DetectFramingGaps(FillGapsProperties fillGapsProps,
            TrussProperties trussProperties,
            IJobPortalEx jobPortal,
            EntityCollection allPlanesInJob,
            TrussManager trussManager)
        {

            List<GapDataCache> gapData = new List<GapDataCache>();
            List<ILinearStructural> detectableSupports = new List<ILinearStructural>();

            foreach (ILinearStructural structural in EntityEnumerableUtilities.Filter<ILinearStructural>(jobPortal.Job.CurrentLevel.Entities, true))
            {
                switch (structural.StructureType)
                {
                    case StructuralType.Rafter:
                        detectableSupports.Add(structural);
                        break;
                    case StructuralType.Truss:
                        // Fascia trusses are left out, since they do not bound a gap.
                        if (!StructuralUtilities.IsFascia(structural))
                        {
                            detectableSupports.Add(structural);
                        }
                        break;
                    case StructuralType.RoofTruss:
                        // Piggyback cap trusses and valley trusses are excluded through
                        // AllowTrussForFillGapsDetection.
                        if (AllowTrussForFillGapsDetection((ITruss)structural))
                        {
                            detectableSupports.Add(structural);
                        }
                        break;
                }
            }

            List<IAddinRoofDecking> roofDeckings = new List<IAddinRoofDecking>();
            foreach (IAddinRoofDecking decking in EntityEnumerableUtilities.Filter<IAddinRoofDecking>(jobPortal.Job.CurrentLevel.Entities, true))
            {
                if (!decking.PlaneEqn.IsVertical())
                {
                    roofDeckings.Add(decking);
                }
            }

            // Gable detection creates the gable trusses; they then take part as supports like any
            // existing framing.
            List<GapGableDataCache> gableTruss = DetectFillGapGableTrusses(fillGapsProps, trussProperties, jobPortal, allPlanesInJob, trussManager);
            List<ILinearStructural> gableSupports = new List<ILinearStructural>();
            foreach (GapGableDataCache gable in gableTruss)
            {
                gableSupports.Add((ILinearStructural)gable.GableTruss);
            }
            detectableSupports.AddRange(gableSupports);

            foreach (IAddinRoofDecking decking in roofDeckings)
            {
                FPoint buildDirection;
                // A flat decking has no slope, so the direction comes from the perpendicular
                // bisector of its plane's tag baseline.
                if (decking.PlaneEqn.IsHorizontal())
                {
                    buildDirection = decking.ParentPlane.TagBaseLineSeg.PerpendicularBisector().LineDirection;
                }
                else
                {
                    // A sloped plane's normal (A,B) is its horizontal slope direction; normalised,
                    // it is the direction trusses span along.
                    buildDirection = new FPoint(decking.PlaneEqn.A, decking.PlaneEqn.B);
                    buildDirection = buildDirection.NormalizedVector();
                }

                List<ConnectionDataCache> deckingConnections = new List<ConnectionDataCache>();
                foreach (ILinearStructural rafter in detectableSupports)
                {
                    LineSeg rafterLine = rafter.LeftSide;
                    FPoint rafterDirection = rafterLine.LineDirection;
                    // A support counts only when it runs along the build direction; the near-zero
                    // cross product of the two directions tests for parallel lines.
                    if (Math.Abs(GlobalGeometry.CrossProduct(buildDirection, rafterDirection)) < Units.ToleranceDistance)
                    {
                        if (!HasValidFillGapsConnection(jobPortal.Job.ConnectionManager, decking, rafter))
                        {
                            continue;
                        }
                        // Decides which of the support's two side lines faces below-left and which
                        // above-right, so that gaps are measured between facing sides.
                        SetAboveLeftBelowRight(new LineEq(rafterLine), new LineEq(rafter.RightSide), out LineEq belowLeft, out LineEq aboveRight);
                        ConnectionDataCache connectionData = new ConnectionDataCache();
                        connectionData.RoofSupport = rafter;
                        connectionData.BelowLeftLine = belowLeft;
                        connectionData.AboveRightLine = aboveRight;
                        // Gable trusses are marked so later steps can place or drop them according
                        // to the fill-gap settings.
                        connectionData.IsFillGapGable = gableSupports.Contains(rafter);
                        if (connectionData.IsFillGapGable)
                        {
                            foreach (GapGableDataCache gc in gableTruss)
                            {
                                if (rafter == gc.GableTruss)
                                {
                                    connectionData.GapGableData = gc;
                                    break;
                                }
                            }
                        }
                        deckingConnections.Add(connectionData);
                    }
                }

                if (deckingConnections.Count > 0)
                {
                    // The sort puts connections across the slope in order, so neighbours in the
                    // list are neighbouring supports; RemoveFillGapDuplicateGables then drops
                    // gables that overlap existing framing.
                    deckingConnections.Sort(DeckingConnectionDataSorter);
                    RemoveFillGapDuplicateGables(deckingConnections);

                    float maxSpacing = trussProperties.Spacing;
                    // Roof-truss rafters are filtered out after sorting and duplicate removal, so
                    // they never bound a gap.
                    var nonRoofTrussRafter = deckingConnections.Where(conn => !IsRoofTrussRafter(conn.RoofSupport));
                    // The truss spacing is the largest clear span accepted without a gap.
                    var detectedFramingGaps = DetectFramingGaps(decking, nonRoofTrussRafter, fillGapsProps, maxSpacing, jobPortal);
                    gapData.AddRange(detectedFramingGaps);

                }
            }

            // The autoframe command can detect many of the same gap rafters if the roof decking plane spans
            // multiple framing planes.  Since we don't want that nuisance, we should remove the extraneous
            if (gapData.Count > 0)
            {
                for (int gapIndex = 0; gapIndex < gapData.Count; gapIndex++)
                {
                    GapDataCache gap = gapData[gapIndex];
                    ConnectionDataCache gapBL = gap.BelowLeftConnection;
                    ConnectionDataCache gapAR = gap.AboveRightConnection;
                    ILinearStructural strBL = gapBL.RoofSupport as ILinearStructural;
                    ILinearStructural strAR = gapAR.RoofSupport as ILinearStructural;

                    // Runs backwards from the end so RemoveAt does not shift the entries still to
                    // be compared. A later gap with the same two supports gives its top-chord
                    // planes to this one and is dropped.
                    for (int i = gapData.Count - 1; i > gapIndex; --i)
                    {
                        GapDataCache compare = gapData[i];
                        ConnectionDataCache gapCompareBL = compare.BelowLeftConnection;
                        ConnectionDataCache gapCompareAR = compare.AboveRightConnection;
                        ILinearStructural strCompareBL = gapCompareBL.RoofSupport as ILinearStructural;
                        ILinearStructural strCompareAR = gapCompareAR.RoofSupport as ILinearStructural;

                        if (strBL == strCompareBL && strAR == strCompareAR)
                        {
                            gap.TopChordPlanes.AddRange(compare.TopChordPlanes);
                            gapData.RemoveAt(i);
                        }
                    }
                }
                foreach (GapDataCache gap in gapData)
                {
                    // Every gap is initialised again after merging, so segments and distances
                    // match the final set of supports.
                    InitializeGap(gap);
                }

                // Ordered top to bottom, then left to right, by gap start point.
                gapData.Sort(GapDataSorter);
            }
            return gapData;
        }
        /// <summary>
        /// Re-detects gables and attaches the first one matching either end of the gap, by its
        /// gable truss or its supporting entity. The loop stops at the first match, so one call
        /// marks at most one end.
        /// </summary>
        public static void RefreshGapGables(GapDataCache gapData,
            FillGapsProperties fillGapsProps,
            TrussProperties trussProperties,
            IJobPortalEx jobPortal,
            EntityCollection allPlanesInJob,
            TrussManager trussManager)
        {
            foreach (GapGableDataCache gable in
                    DetectFillGapGableTrusses(fillGapsProps, trussProperties, jobPortal, allPlanesInJob, trussManager))
            {
                if (gapData.BelowLeftConnection.RoofSupport == gable.GableTruss ||
                    gapData.BelowLeftConnection.RoofSupport == gable.AssociatedEntity)
                {
                    gapData.BelowLeftConnection.IsFillGapGable = true;
                    gapData.BelowLeftConnection.GapGableData = gable;
                    break;
                }
                if (gapData.AboveRightConnection.RoofSupport == gable.GableTruss ||
                    gapData.AboveRightConnection.RoofSupport == gable.AssociatedEntity)
                {
                    gapData.AboveRightConnection.IsFillGapGable = true;
                    gapData.AboveRightConnection.GapGableData = gable;
                    break;
                }
            }
        }
        /// <summary>
        /// Builds a single manual gap from two picked reference segments. Each end's connection
        /// uses the segment's line as both side lines, so the gap is measured from the picked lines
        /// themselves. A gable is attached to an end only when its picked segment overlaps a side
        /// of that support. Top-chord planes come from the template truss, and the gap is created
        /// only when there are such planes and the two segments are parallel; otherwise the list is
        /// empty.
        /// </summary>
        public static List<GapDataCache> GenerateSingleFramingGap(FillGapsProperties fillGapsProps,
            TrussProperties trussProperties,
            IJobPortalEx jobPortal,
            EntityCollection allPlanesInJob,
            TrussManager trussManager,
            PolygonN areaPoly,
            LineSeg startReferenceLineSeg,
            LineSeg endReferenceLineSeg,
            ILinearStructural startRoofSupport,
            ILinearStructural endRoofSupport,
            IRoofTruss templateTruss)
        {
            // Gable detection may build trusses; it runs first so that a picked support can be
            // matched to a gable.
            List<GapGableDataCache> gableData = DetectFillGapGableTrusses(fillGapsProps, trussProperties, jobPortal, allPlanesInJob, trussManager);
            List<GapDataCache> gapData = new List<GapDataCache>();
            ConnectionDataCache startConnection = new ConnectionDataCache
            {
                RoofSupport = startRoofSupport,
                BelowLeftLine = new LineEq(startReferenceLineSeg),
                AboveRightLine = new LineEq(startReferenceLineSeg)
            };
            ConnectionDataCache endConnection = new ConnectionDataCache
            {
                RoofSupport = endRoofSupport,
                BelowLeftLine = new LineEq(endReferenceLineSeg),
                AboveRightLine = new LineEq(endReferenceLineSeg)
            };
            // An end counts as on its support only when the picked segment overlaps the support's
            // left or right side within tolerance.
            bool startOnSupport = startRoofSupport != null &&
                (startRoofSupport.LeftSide.Overlap(startReferenceLineSeg, Units.ToleranceDistance) ||
                 startRoofSupport.RightSide.Overlap(startReferenceLineSeg, Units.ToleranceDistance));
            bool endOnSupport = endRoofSupport != null &&
                (endRoofSupport.LeftSide.Overlap(endReferenceLineSeg, Units.ToleranceDistance) ||
                 endRoofSupport.RightSide.Overlap(endReferenceLineSeg, Units.ToleranceDistance));

            foreach (GapGableDataCache gable in gableData)
            {
                if (startOnSupport)
                {
                    if (startRoofSupport == gable.GableTruss || startRoofSupport == gable.AssociatedEntity)
                    {
                        startConnection.IsFillGapGable = true;
                        startConnection.GapGableData = gable;
                    }
                }
                if (endOnSupport)
                {
                    if (endRoofSupport == gable.GableTruss || endRoofSupport == gable.AssociatedEntity)
                    {
                        endConnection.IsFillGapGable = true;
                        endConnection.GapGableData = gable;
                    }
                }
            }

            List<IComplexPlane> topChordPlanes = new List<IComplexPlane>();
            if (templateTruss != null)
            {
                foreach (ITrussPlane trussPlane in templateTruss.TopChordPlanes)
                {
                    IComplexPlane plane = trussPlane.ContainedIPlane as IComplexPlane;
                    if (plane != null)
                    {
                        topChordPlanes.Add(plane);
                    }
                }
            }

            // Without template planes or with non-parallel segments the gap has no usable profile
            // or span, so nothing is returned.
            if (topChordPlanes.Count > 0 && startReferenceLineSeg.IsParallel(endReferenceLineSeg, Units.ToleranceDistance))
            {
                GapDataCache gap = new GapDataCache(fillGapsProps)
                {
                    BelowLeftConnection = startConnection,
                    AboveRightConnection = endConnection,
                    StartStructural = startConnection.RoofSupport as ILinearStructural,
                    EndStructural = endConnection.RoofSupport as ILinearStructural,
                    TopChordPlanes = topChordPlanes,
                    GapOriginType = GapDataCache.GapType.Manual,
                    StartSegment = startReferenceLineSeg,
                    EndSegment = endReferenceLineSeg,
                    GapSegment = new LineSeg(startReferenceLineSeg.MidPoint, new LineEq(endReferenceLineSeg).Project(startReferenceLineSeg.MidPoint)),
                    FillGapDirection = (int)startConnection.BelowLeftLine.Fsign(endReferenceLineSeg.MidPoint)
                };
                // For a manual gap InitializeGap reverses only on the user's flag and keeps the
                // picked segments when a support is null.
                InitializeGap(gap);
                gapData.Add(gap);
            }
            return gapData;
        }
        /// <summary>
        /// Rejects piggyback cap trusses and valley trusses as fill-gap supports; every other truss
        /// is accepted.
        /// </summary>
        public static bool AllowTrussForFillGapsDetection(ITruss truss)
        {
            if (truss.IsPiggybackCapTruss)
            {
                return false;
            }
            if (truss.IsValley())
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Counts trusses that match the gap's actual spacing and those that do not. Each truss is
        /// reduced to its centre line, and the lines are sorted by distance from the gap start.
        /// Each neighbouring pair is then checked: the first truss counts as regular, and each
        /// later truss is regular when its spacing equals ActualTrussSpacing within tolerance. For
        /// example, spacings 600, 600 and 450 with 600 actual give three regular and one odd. A
        /// single truss gives zero of both.
        /// </summary>
        private static void TrussCount(GapDataCache gapData, EntityCollection trusses, out int regularSpacedTrusses, out int oddspacedTrusses)
        {
            regularSpacedTrusses = oddspacedTrusses = 0;
            List<LineEq> trussCenterLines = new List<LineEq>();
            foreach (ITruss truss in trusses)
            {
                LineEq lineA = new LineEq(truss.tLineA);
                LineEq lineB = new LineEq(truss.tLineB);
                float trussWidth = lineA.ParallelDist(lineB);
                // Sign of lineB relative to lineA, so the half-width offset below moves toward
                // lineB whichever side it lies on.
                float side = lineA.Fsign(truss.tLineB.StartPoint);
                trussCenterLines.Add(lineA.ParallelDis(side * (trussWidth * 0.5f)));
            }

            FPoint sortPoint = gapData.StartSegment.MidPoint;
            // Squared distance from the start segment's midpoint gives the order in which trusses
            // sit across the gap.
            trussCenterLines.Sort((line1, line2) => line1.DistanceSq(sortPoint).CompareTo(line2.DistanceSq(sortPoint)));

            for (int i = 0; i < trussCenterLines.Count - 1; i++)
            {
                LineEq currentLine = trussCenterLines[i];
                LineEq nextLine = trussCenterLines[i + 1];
                if (i == 0)
                {
                    regularSpacedTrusses++;
                }
                if (Math.Abs(currentLine.ParallelDist(nextLine) - gapData.Properties.ActualTrussSpacing) < Units.ToleranceDistance)
                {
                    regularSpacedTrusses++;
                }
                else
                {
                    oddspacedTrusses++;
                }
            }
        }
        /// <summary>
        /// Auto-frame entities get auto-frame label settings and fill-gap entities fill-gap label
        /// settings; any other entity gets null.
        /// </summary>
        public static ILabelSettings GetLabelSettings(IEntityLabel entity, IJobPortalEx jobPortal)
        {
            ILabelSettings labelSettings = null;
            if (entity is IAutoFrame)
            {
                labelSettings = ((IPropertiesContainer)jobPortal.Job).CreatePropertiesFromType(typeof(DisplayAutoframeLabelSettings)) as ILabelSettings;
            }
            else if (entity is IFillGaps)
            {
                labelSettings = ((IPropertiesContainer)jobPortal.Job).CreatePropertiesFromType(typeof(DisplayFillGapsLabelSettings)) as ILabelSettings;
            }
            return labelSettings;
        }
        /// <summary>
        /// Creates and attaches a label for an auto-frame or fill-gap entity. It builds the label
        /// from type-specific settings, copies the entity's mask, and attaches the label before
        /// creating its location. It then parses the settings' template against the entity and
        /// writes the text back at the returned index.
        /// </summary>
        public static void CreateLabel(IAutoFrameEntityBase autoFrameEntityBase, IJobPortalEx jobPortal)
        {
            ILabelSettings labelSettings = GetLabelSettings(autoFrameEntityBase, jobPortal);
            ILabel label = jobPortal.Managers.LabelManager.NewInstance(labelSettings, autoFrameEntityBase);
            label.Mask = autoFrameEntityBase.LabelMask;
            autoFrameEntityBase.Label = label;
            label.CreateLocation();
            int textIndex = -1;
            string labelText = jobPortal.Managers.LabelManager.ParseLabel(autoFrameEntityBase, labelSettings.InternalTemplate, out textIndex);
            jobPortal.Managers.LabelManager.SetLabelText(autoFrameEntityBase, labelText, textIndex);
        }
        /// <summary>
        /// Counts the gap's direct truss children by spacing and writes both counts into the
        /// display properties.
        /// </summary>
        public static void PopulateTrussSpacingCounts(IFillGaps gap, DisplayFillGapsProperties properties)
        {
            EntityCollection trusses = EntityEnumerableUtilities.GetAllEntitiesOfType(gap.Entities, typeof(ITruss), false);
            TrussCount(gap.GapDataCache, trusses, out int regularSpacedTrusses, out int oddSpacedTrusses);
            properties.RegularlySpacedTrussCount = regularSpacedTrusses;
            properties.OddSpacedTrussCount = oddSpacedTrusses;
        }
        /// <summary>
        /// Looks up the backspan support again; when none is found the previous support is kept.
        /// </summary>
        public static void ReCalcBackspan(OutlookerFraming outlookerFraming, IJobPortalEx jobPortal)
        {
            IBackspanSupport backspanSupport = FindBackSpanSupport(outlookerFraming.PlaneReference, outlookerFraming.Properties, jobPortal);
            if (backspanSupport != null)
            {
                outlookerFraming.BackspanSupport = backspanSupport;
            }
        }
        /// <summary>
        /// Finds the support that outlookers on a raked overhang run back to. The segment must
        /// select a plane. Standard outlooker sets take the nearest support that fully covers the
        /// overhang. Other types choose by distance from the sorted candidates. Null means no
        /// plane, no covering support, or a zero overhang.
        /// </summary>
        public static IBackspanSupport FindBackSpanSupport(EntitySegment rakedOverhangSeg, OutlookerFramingProperties outlookerFramingProps, IJobPortalEx jobPortal)
        {
            if (rakedOverhangSeg == null)
            {
                return null;
            }
            IPlane plane = rakedOverhangSeg.SelectedEntity as IPlane;
            if (plane == null)
            {
                return null;
            }
            // Also outputs the nearest covering support and its distance, which becomes the
            // overhang value.
            List<Tuple<IBackspanSupport, float>> potentialBackSupports = GetPotentialBackSupports(rakedOverhangSeg.Seg2D, jobPortal, plane, out IBackspanSupport firstSupport, out float overhangValue, outlookerFramingProps);
            if (firstSupport == null || overhangValue.IsEqual(0f, Units.ToleranceDistance))
            {
                return null;
            }
            if (outlookerFramingProps.Type == OutlookerSetType.Standard)
            {
                return firstSupport;
            }
            return GetBackspanSupportByLocation(outlookerFramingProps, jobPortal, overhangValue, potentialBackSupports);
        }
        /// <summary>
        /// Lists the supports an outlooker set could run back to, with their distance from the
        /// overhang line. A candidate must have its top defined by the overhang's plane, be
        /// parallel to the overhang, and lie on the plane's side of it. Its distance is measured
        /// from its edge nearer the overhang. The nearest candidate whose top segments fully cover
        /// the search band becomes firstSupport, and its distance becomes overhangValue. When one
        /// is found, the list is narrowed to the outlooker set area.
        /// </summary>
        private static List<Tuple<IBackspanSupport, float>> GetPotentialBackSupports(LineSeg rakedOverhangSeg2D, IJobPortalEx jobPortal, IPlane plane, out IBackspanSupport firstSupport, out float overhangValue, OutlookerFramingProperties outlookerFramingProps)
        {
            firstSupport = null;
            // Starts at float.MaxValue so the first qualifying support always becomes the nearest.
            overhangValue = float.MaxValue;
            LineEq supportEdge;
            LineEq overhangLine = new LineEq(rakedOverhangSeg2D);
            PolygonN planePolygon = ClockwisePlanePolygon(plane);
            // Search band reaching TolSixtyInchToInternal times two on each side of the overhang
            // line, used for the full-coverage test.
            LineSeg outerSeg = rakedOverhangSeg2D.ParallelVectorDis(Units.TolSixtyInchToInternal * -2f);
            LineSeg innerSeg = rakedOverhangSeg2D.ParallelVectorDis(Units.TolSixtyInchToInternal * 2f);
            PolygonN searchArea = new PolygonN(outerSeg.StartPoint, outerSeg.EndPoint, innerSeg.EndPoint, innerSeg.StartPoint);
            List<Tuple<IBackspanSupport, float>> potentialBackSupports = new List<Tuple<IBackspanSupport, float>>();
            foreach (IBackspanSupport support in AllBackspanSupports(jobPortal))
            {
                List<LineSeg> topSegments = null;
                if (support.IsTopDefinedByPlane(plane.PlaneEqn, out topSegments) && support.ReferenceEdge.GetProjectedTo2DLnSeg().IsParallel(rakedOverhangSeg2D))
                {
                    // Uses whichever of the support's two edge lines is closer to the overhang
                    // line.
                    if (support.Edges[0].ParallelDist(overhangLine) < support.Edges[1].ParallelDist(overhangLine))
                    {
                        supportEdge = support.Edges[0];
                    }
                    else
                    {
                        supportEdge = support.Edges[1];
                    }
                    if (supportEdge.IsParallel(overhangLine, Units.ToleranceAngle) && IsSupportInValidSide(planePolygon, rakedOverhangSeg2D, support))
                    {
                        float distance = supportEdge.ParallelDist(overhangLine);
                        potentialBackSupports.Add(new Tuple<IBackspanSupport, float>(support, distance));
                        // Every parallel support on the valid side is listed, but only a nearer
                        // one that fully covers the band can replace firstSupport.
                        if (distance < overhangValue && OutlookerUtil.IsFullyOverlapped(topSegments, searchArea, rakedOverhangSeg2D, outlookerFramingProps.InfillSpacing))
                        {
                            overhangValue = distance;
                            firstSupport = support;
                        }
                    }
                }
            }
            // Without a covering support or with zero overhang the full list is returned
            // unfiltered, and FindBackSpanSupport then returns null.
            if (firstSupport == null || overhangValue.IsEqual(0f, Units.ToleranceDistance))
            {
                return potentialBackSupports;
            }
            // The nearest support is treated as a truss for its spacing, which sizes the outlooker
            // set area.
            potentialBackSupports = GetBackspanSupportWithinOutlookerSetArea(rakedOverhangSeg2D, potentialBackSupports, overhangValue, jobPortal, outlookerFramingProps, ((ITruss)firstSupport).Properties.Spacing);
            return potentialBackSupports;
        }
        /// <summary>
        /// Keeps only candidates whose plan overlaps a band on both sides of the overhang line. Its
        /// half-width is overhang + infill spacing + the minimum backspan distance, or + spacing ×
        /// backspan truss count when that minimum is 0. For example, overhang 600, infill 400,
        /// spacing 900, two trusses and a 0 minimum give 2800. The non-Australia minimum of 1.5 ×
        /// 600 = 900 gives 1900 instead.
        /// </summary>
        private static List<Tuple<IBackspanSupport, float>> GetBackspanSupportWithinOutlookerSetArea(LineSeg rakedOverhangSeg2D, List<Tuple<IBackspanSupport, float>> potentialBackSupports, float overhangValue, IJobPortalEx jobPortal, OutlookerFramingProperties outlookerFramingProps, float trussSpacing)
        {
            float searchDistance;
            List<Tuple<IBackspanSupport, float>> supportsInArea = new List<Tuple<IBackspanSupport, float>>();
            GetMinimumBackspanSupportDistance(outlookerFramingProps, jobPortal, overhangValue, out float minBackspanSupportDistance, out int startIndex);
            if (minBackspanSupportDistance.IsEqual(0f, Units.ToleranceDistance))
            {
                searchDistance = overhangValue + outlookerFramingProps.InfillSpacing + trussSpacing * outlookerFramingProps.NumberOfBackspanTrusses;
            }
            else
            {
                searchDistance = overhangValue + outlookerFramingProps.InfillSpacing + minBackspanSupportDistance;
            }
            LineSeg outerSeg = rakedOverhangSeg2D.ParallelVectorDis(searchDistance * -1f);
            LineSeg innerSeg = rakedOverhangSeg2D.ParallelVectorDis(searchDistance);
            PolygonN outlookerSetArea = new PolygonN(outerSeg.StartPoint, outerSeg.EndPoint, innerSeg.EndPoint, innerSeg.StartPoint);
            foreach (Tuple<IBackspanSupport, float> potentialSupport in potentialBackSupports)
            {
                if (potentialSupport.Item1.PlanPolygon.Overlaps(outlookerSetArea))
                {
                    supportsInArea.Add(potentialSupport);
                }
            }
            return supportsInArea;
        }
        /// <summary>
        /// Picks the support at or beyond the minimum backspan distance. Candidates are sorted by
        /// distance; from startIndex the first whose distance minus the overhang reaches the
        /// minimum is taken, or the last one if none does. For example, overhang 600 and minimum
        /// 900 with supports at 600, 1200, 1600 and 2400 give margins 0, 600, 1000 and 1800, so
        /// 1600 is chosen. A startIndex at or past the end returns null.
        /// </summary>
        private static IBackspanSupport GetBackspanSupportByLocation(OutlookerFramingProperties outlookerFramingProps, IJobPortalEx jobPortal, float overhangValue, List<Tuple<IBackspanSupport, float>> potentialBackSupports)
        {
            GetMinimumBackspanSupportDistance(outlookerFramingProps, jobPortal, overhangValue, out float minBackspanSupportDistance, out int startIndex);
            IBackspanSupport backspanSupport = null;
            List<Tuple<IBackspanSupport, float>> sortedSupports = potentialBackSupports.OrderBy(entry => entry.Item2).ToList();
            int supportCount = sortedSupports.Count;
            int lastIndex = supportCount - 1;
            for (int i = startIndex; i < supportCount; i++)
            {
                Tuple<IBackspanSupport, float> entry = sortedSupports[i];
                if ((entry.Item2 - overhangValue).IsGreaterThanOrEqual(minBackspanSupportDistance, Units.ToleranceDistance) || lastIndex == i)
                {
                    backspanSupport = entry.Item1;
                    // In the Australia configuration with automatic backspan, the chosen index is
                    // written back as the backspan truss count, which changes the caller's
                    // properties.
                    if (ProgramConfiguration.IsCurrentConfiguration(Configuration.Australia) && outlookerFramingProps.AutoCalculateBackSpan)
                    {
                        outlookerFramingProps.NumberOfBackspanTrusses = i;
                    }
                    break;
                }
            }
            return backspanSupport;
        }
        /// <summary>
        /// Sets the backspan rule for the configuration. In Australia, startIndex defaults to the
        /// configured backspan truss count; with automatic calculation the minimum comes from the
        /// cantilever ratio and the search starts at 0. Without it the minimum is 0, so the support
        /// at the configured index is taken. Elsewhere the minimum is 1.5 times the overhang from
        /// the first support; overhang 600 gives 900.
        /// </summary>
        private static void GetMinimumBackspanSupportDistance(OutlookerFramingProperties outlookerFramingProps, IJobPortalEx jobPortal, float overhangValue, out float minBackspanSupportDistance, out int startIndex)
        {
            if (ProgramConfiguration.IsCurrentConfiguration(Configuration.Australia))
            {
                startIndex = outlookerFramingProps.NumberOfBackspanTrusses;
                if (outlookerFramingProps.AutoCalculateBackSpan)
                {
                    float outlookersCantilever = jobPortal.Job.EngineeringSetup.StructureCheckSettings.OutlookersCantilever;
                    minBackspanSupportDistance = overhangValue / outlookersCantilever;
                    // The minimum backspan is the overhang divided by the allowed outlooker
                    // cantilever ratio. For example, 600 / 0.5 gives 1200. The search then
                    // starts from the first support in the sorted list.
                    startIndex = 0;
                    return;
                }
                // A zero minimum makes the first support from startIndex onward acceptable.
                minBackspanSupportDistance = 0f;
                return;
            }
            startIndex = 0;
            minBackspanSupportDistance = overhangValue * 1.5f;
        }
        /// <summary>
        /// Checks whether trusses from existing auto-frame or fill-gap sets already fill this gap.
        /// Two regions are built: one over the start segment's extent and one over the end
        /// segment's extent, each spanning to the opposite line. A parallel non-valley truss inside
        /// the gap that lies mostly in the start region returns true when it also lies mostly in
        /// the end region. Otherwise it switches the gap to its alternate profile and the search
        /// goes on.
        /// </summary>
        public static bool GapContainsExistingFramingSetTrusses(GapDataCache gapData, IJobPortalEx jobPortal)
        {
            if (gapData.StartSegment == null || gapData.EndSegment == null)
            {
                // Detected gaps arrive without segments, so they are initialised here; the
                // segments must exist before the regions can be built.
                InitializeGap(gapData);
            }
            if (gapData.StartSegment != null && gapData.EndSegment != null)
            {
                LineSeg startSeg = gapData.StartSegment;
                LineSeg endSeg = gapData.EndSegment;
                // The end segment is turned to the start segment's sign so the region corners
                // below follow a consistent order.
                endSeg.SetToBeSameSign(startSeg);
                LineEq startLine = new LineEq(gapData.StartSegment);
                LineEq endLine = new LineEq(gapData.EndSegment);
                PolygonN startGapPolygon = new PolygonN(endLine.Project(startSeg.StartPoint), endLine.Project(startSeg.EndPoint), startSeg.StartPoint, startSeg.EndPoint);
                // Winding is normalised because the corner order depends on how the segments were
                // oriented.
                startGapPolygon.MakeClockwiseOrAntiClockwise(true);
                PolygonN endGapPolygon = new PolygonN(startLine.Project(endSeg.StartPoint), startLine.Project(endSeg.EndPoint), endSeg.EndPoint, endSeg.StartPoint);
                endGapPolygon.MakeClockwiseOrAntiClockwise(true);
                float gapDistance = gapData.GapDistance;
                // The parallel test uses the above-right support when it is a truss, otherwise the
                // below-left one; if neither is a truss nothing is checked.
                ITruss gapTruss = gapData.AboveRightConnection.RoofSupport is ITruss
                    ? gapData.AboveRightConnection.RoofSupport as ITruss
                    : gapData.BelowLeftConnection.RoofSupport as ITruss;
                if (gapTruss != null)
                {
                    foreach (IEntityContainer container in EntityEnumerableUtilities.GetAllEntitiesOfType(jobPortal.Job, typeof(IAutoFrameEntityBase), true))
                    {
                        EntityCollection containerEntities = new EntityCollection(((IEntityParent)container).Entities);
                        // Auto-frame containers are checked when they hold the above-right
                        // support, any container when it holds the below-left support, and every
                        // fill-gap container regardless.
                        bool checkContainer = (container is IAutoFrame && EntityEnumerableUtilities.Contains(containerEntities, (IEntity)gapData.AboveRightConnection.RoofSupport))
                            || EntityEnumerableUtilities.Contains(containerEntities, (IEntity)gapData.BelowLeftConnection.RoofSupport);
                        if (container is IFillGaps)
                        {
                            checkContainer = true;
                        }
                        if (checkContainer)
                        {
                            foreach (IEntity entity in containerEntities)
                            {
                                ITruss existingTruss = entity as ITruss;
                                if (existingTruss != null &&
                                    !existingTruss.IsValley() &&
                                    existingTruss != gapData.AboveRightConnection.RoofSupport &&
                                    existingTruss != gapData.BelowLeftConnection.RoofSupport &&
                                    existingTruss.IsParallel(gapTruss) &&
                                    gapDistance.IsGreaterThan(startLine.ParallelDist(new LineEq(existingTruss.tLineA)), Units.ToleranceDistance) &&
                                    gapDistance.IsGreaterThan(endLine.ParallelDist(new LineEq(existingTruss.tLineA)), Units.ToleranceDistance) &&
                                    IsTrussWithinGapPolygon(startGapPolygon, existingTruss))
                                {
                                    // Mostly inside both regions means the gap is already filled.
                                    // Mostly inside only the start region leaves it open, but the
                                    // gap then profiles from its alternate end.
                                    if (IsTrussWithinGapPolygon(endGapPolygon, existingTruss))
                                    {
                                        return true;
                                    }
                                    gapData.Properties.UseAlternateProfile = true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// True when the polygon holds the whole truss, or when clipping the truss to it keeps more
        /// than half of the truss's plan area. For example, 6000 of 10000 kept gives 0.6 and
        /// passes. A truss of near-zero area fails the ratio test.
        /// </summary>
        private static bool IsTrussWithinGapPolygon(PolygonN gapPolygon, ITruss truss)
        {
            if (gapPolygon.CompletelyContains(truss.PlanPolygon))
            {
                return true;
            }
            PolygonN clippedPolygon = truss.PlanPolygon.ClipConvexToConvex(gapPolygon);
            if (clippedPolygon != null)
            {
                float clippedArea = clippedPolygon.Area();
                float trussArea = truss.PlanPolygon.Area();
                if (trussArea.IsNotZero(Units.ToleranceDistance * Units.ToleranceDistance) && clippedArea / trussArea > 0.5f)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Completes a gap from its two connections: its start and end segments and supports, its
        /// distance, the gap segment and the fill direction. Detected gaps choose their start from
        /// the end priorities; manual gaps use only the user's reverse flag. The odd-spacing
        /// setting chooses which face of each support the gap is measured from.
        /// </summary>
        public static void InitializeGap(GapDataCache gapData)
        {
            ConnectionDataCache belowLeftConnection = gapData.BelowLeftConnection;
            ConnectionDataCache aboveRightConnection = gapData.AboveRightConnection;
            ILinearStructural belowLeftSupport = belowLeftConnection.RoofSupport as ILinearStructural;
            ILinearStructural aboveRightSupport = aboveRightConnection.RoofSupport as ILinearStructural;
            bool reverseDirection = gapData.UserReversedGapDirection;

            // Each end is ranked: non-truss, common truss, gable (detected gable or any gable
            // status), girder, or a truss with a northlight top-chord plane. Gable is tested
            // before girder and girder before northlight.
            if (gapData.GapOriginType != GapDataCache.GapType.Manual)
            {
                FillGapsProperties.PriorityItem belowLeftPriority = FillGapsProperties.PriorityItem.NonTruss;
                ITruss belowLeftTruss = belowLeftSupport as ITruss;
                if (belowLeftTruss != null)
                {
                    belowLeftPriority = FillGapsProperties.PriorityItem.CommonTruss;
                    if (belowLeftConnection.IsFillGapGable || belowLeftTruss.GableStatus != GableType.None)
                    {
                        belowLeftPriority = FillGapsProperties.PriorityItem.Gable;
                    }
                    else if (belowLeftTruss.IsGirder)
                    {
                        belowLeftPriority = FillGapsProperties.PriorityItem.Girder;
                    }
                    else if (belowLeftTruss.TCPlanes.Any(plane => plane.DefinedFromPlane && plane.ContainedIPlane.IsNorthlightPlane))
                    {
                        belowLeftPriority = FillGapsProperties.PriorityItem.Northlight;
                    }
                }

                FillGapsProperties.PriorityItem aboveRightPriority = FillGapsProperties.PriorityItem.NonTruss;
                ITruss aboveRightTruss = aboveRightSupport as ITruss;
                if (aboveRightTruss != null)
                {
                    aboveRightPriority = FillGapsProperties.PriorityItem.CommonTruss;
                    if (aboveRightConnection.IsFillGapGable || aboveRightTruss.GableStatus != GableType.None)
                    {
                        aboveRightPriority = FillGapsProperties.PriorityItem.Gable;
                    }
                    else if (aboveRightTruss.IsGirder)
                    {
                        aboveRightPriority = FillGapsProperties.PriorityItem.Girder;
                    }
                    else if (aboveRightTruss.TCPlanes.Any(plane => plane.DefinedFromPlane && plane.ContainedIPlane.IsNorthlightPlane))
                    {
                        aboveRightPriority = FillGapsProperties.PriorityItem.Northlight;
                    }
                }

                // Reverses when the above-right rank comes earlier in PriorityList. For example,
                // with Gable listed before CommonTruss, a common truss below-left and a gable
                // above-right reverse the gap. A rank missing from the list has index -1 and so
                // counts as earliest.
                reverseDirection = Array.IndexOf(gapData.Properties.PriorityList, (short)aboveRightPriority) < Array.IndexOf(gapData.Properties.PriorityList, (short)belowLeftPriority);
                // The user's reverse flips whatever the priorities chose, so it always means the
                // opposite of the automatic choice.
                if (gapData.UserReversedGapDirection)
                {
                    reverseDirection = !reverseDirection;
                }
            }

            LineEq startLine, endLine;
            // Center and StartAndEnd spacing measure between the outer faces of both supports.
            // Reversed gaps measure between their above-right faces, and others between their
            // below-left faces, so the distance runs face to matching face.
            if (gapData.Properties.OddSpacingLocationType == FillGapsProperties.OddSpacingLocation.Center ||
                gapData.Properties.OddSpacingLocationType == FillGapsProperties.OddSpacingLocation.StartAndEnd)
            {
                startLine = belowLeftConnection.BelowLeftLine;
                endLine = aboveRightConnection.AboveRightLine;
            }
            else if (reverseDirection)
            {
                endLine = aboveRightConnection.AboveRightLine;
                startLine = belowLeftConnection.AboveRightLine;
            }
            else
            {
                startLine = belowLeftConnection.BelowLeftLine;
                endLine = aboveRightConnection.BelowLeftLine;
            }

            // A missing support falls back to the existing segment, which manual gaps already
            // have; the segment is then projected onto the chosen line.
            LineSeg aboveRightSeg = aboveRightSupport == null ? gapData.EndSegment : aboveRightSupport.LeftSide;
            aboveRightSeg = new LineSeg(endLine.Project(aboveRightSeg[0]), endLine.Project(aboveRightSeg[1]));
            LineSeg belowLeftSeg = belowLeftSupport == null ? gapData.StartSegment : belowLeftSupport.LeftSide;
            belowLeftSeg = new LineSeg(startLine.Project(belowLeftSeg[0]), startLine.Project(belowLeftSeg[1]));
            gapData.GapDistance = endLine.ParallelDist(startLine);

            // Only odd spacing at the end swaps start and end when reversed, so filling starts
            // from the above-right support and the odd space ends up at the below-left one.
            if (gapData.Properties.OddSpacingLocationType == FillGapsProperties.OddSpacingLocation.End && reverseDirection)
            {
                gapData.StartStructural = aboveRightSupport;
                gapData.EndStructural = belowLeftSupport;
                gapData.StartSegment = aboveRightSeg;
                gapData.EndSegment = belowLeftSeg;
            }
            else
            {
                gapData.StartStructural = belowLeftSupport;
                gapData.EndStructural = aboveRightSupport;
                gapData.StartSegment = belowLeftSeg;
                gapData.EndSegment = aboveRightSeg;
            }

            FPoint gapStart = gapData.StartSegment.MidPoint;
            // Perpendicular foot of the start midpoint on the end segment's line, so the gap
            // segment crosses the gap square to both ends.
            FPoint gapEnd = new LineEq(gapData.EndSegment).Project(gapStart);
            gapData.GapSegment = new LineSeg(gapStart, gapEnd);
            // Sign of the gap end relative to the start line: the side on which trusses are laid
            // out from the start segment.
            gapData.FillGapDirection = (int)new LineEq(gapData.StartSegment).Fsign(gapEnd);
        }
        /// <summary>
        /// Convenience overload that discards the two gable supports.
        /// </summary>
        public static EntityCollection CreateGapTrusses(GapDataCache gapData, TrussProperties trussProperties, IJobPortalEx jobPortal, EntityCollection allPlanesInJob, TrussManager trussManager)
        {
            return CreateGapTrusses(gapData, trussProperties, jobPortal, allPlanesInJob, trussManager, out ITruss gapSupportBL, out ITruss gapSupportAR);
        }
        /// <summary>
        /// Builds the trusses for one gap and returns them together with any gable trusses that are
        /// kept. It first reverses one support when the two point opposite ways and points the
        /// gable ridges into the gap. FillGap then gives the truss positions. Each position is
        /// built from the current profiling truss, trimmed against neighbours and walls, and may
        /// become the next profiling truss. The result is sorted along the gap unless fixed spacing
        /// puts the odd space elsewhere than the end.
        /// </summary>
        public static EntityCollection CreateGapTrusses(GapDataCache gapData, TrussProperties trussProperties, IJobPortalEx jobPortal, EntityCollection allPlanesInJob, TrussManager trussManager, out ITruss gapSupportBL, out ITruss gapSupportAR)
        {
            IEnumerable<ICommonWall> walls = EntityEnumerableUtilities.Filter<ICommonWall>(jobPortal.Job.CurrentLevel.Entities, false);

            // Supports whose reference edges point opposite ways would give mismatched profiles,
            // so one of them is reversed; this is done only when the below-left support can modify
            // its profile.
            if (gapData.AboveRightConnection.RoofSupport != null &&
                gapData.BelowLeftConnection.RoofSupport != null &&
                gapData.BelowLeftConnection.RoofSupport is IModifyProfileAndEntities &&
                !gapData.AboveRightConnection.RoofSupport.ReferenceEdge.ToVector3D().IsSameDirectionAs(gapData.BelowLeftConnection.RoofSupport.ReferenceEdge.ToVector3D()))
            {
                bool belowLeftIsNorthlight = ((ITruss)gapData.BelowLeftConnection.RoofSupport).TCPlanes.Any(plane => plane.DefinedFromPlane && plane.ContainedIPlane.IsNorthlightPlane);
                // A northlight below-left support keeps its direction and the above-right one is
                // reversed; otherwise the below-left one is.
                IModifyProfileAndEntities trussToReverse = (IModifyProfileAndEntities)(belowLeftIsNorthlight
                    ? gapData.AboveRightConnection.RoofSupport
                    : gapData.BelowLeftConnection.RoofSupport);
                trussToReverse.ReverseEntityAndChildrenProfiles();
                // Recorded so that CleanUpAfterSkipGap can undo the reversal if the user skips
                // this gap.
                trussReversedForCurrentGap = trussToReverse as RoofTrussEntity;

                if (trussToReverse is IExposesMemberProblemTruss mpTruss)
                {
                    var modTruss = mpTruss.MemberProblem as IModeledTrussFrame;
                    if (modTruss?.TrussDesign != null && TrussDesignEngineUtility.Commands.RebuildTrussCommand != null)
                    {
                        var profilableTruss = trussToReverse as ITrussProfile;
                        if (profilableTruss != null)
                        {
                            TrussDesignManager.UpdateDesignTrusses(new List<ITrussProfile> { profilableTruss }, trussManager.JobPortal, ModeledTrussChangeType.Reversed);
                        }
                    }
                }
            }

            // Each connection's support is matched to the start or end segment, since
            // InitializeGap may have swapped them.
            LineSeg aboveRightSegment = gapData.AboveRightConnection.RoofSupport == gapData.StartStructural ? gapData.StartSegment : gapData.EndSegment;
            LineSeg belowLeftSegment = gapData.BelowLeftConnection.RoofSupport == gapData.StartStructural ? gapData.StartSegment : gapData.EndSegment;
            if (gapData.AboveRightConnection.GapGableData != null)
            {
                // Perpendicular from this gable's segment toward the opposite side, so
                // AddFirstStartTrussInfo offsets the first truss into the gap.
                FPoint ridgeDirection = new LineSeg(aboveRightSegment.MidPoint, belowLeftSegment.PerpPoint(aboveRightSegment.MidPoint)).LineDirection;
                if (!ridgeDirection.Equal(gapData.AboveRightConnection.GapGableData.RidgeLineDirection, Units.ToleranceDistance))
                {
                    gapData.AboveRightConnection.GapGableData.RidgeLineDirection = ridgeDirection;
                }
            }
            if (gapData.BelowLeftConnection.GapGableData != null)
            {
                FPoint ridgeDirection = new LineSeg(belowLeftSegment.MidPoint, aboveRightSegment.PerpPoint(belowLeftSegment.MidPoint)).LineDirection;
                if (!ridgeDirection.Equal(gapData.BelowLeftConnection.GapGableData.RidgeLineDirection, Units.ToleranceDistance))
                {
                    gapData.BelowLeftConnection.GapGableData.RidgeLineDirection = ridgeDirection;
                }
            }

            gapSupportBL = null;
            gapSupportAR = null;
            List<ITruss> gapTrusses = new List<ITruss>();
            // Positions for every fill truss, including end trusses placed off gables or manual
            // lines, all before any truss exists.
            List<TrussDataCache> trussData = FillGap(gapData, trussProperties);
            // With fixed spacing and the odd space at the end, a gable at the far end of the run
            // follows IncludeEndOfRunGableTruss instead of PlaceGableTruss.
            bool oddSpacingAtEnd = gapData.Properties.SpacingMethodType == FillGapsProperties.SpacingMethod.FixedSpacing &&
                gapData.Properties.OddSpacingLocationType == FillGapsProperties.OddSpacingLocation.End;

            if (gapData.BelowLeftConnection.IsFillGapGable)
            {
                gapSupportBL = GetGableTruss(gapData.BelowLeftConnection, gapData.Properties, gapData.Properties.UseReversedPlanes);
                if (gapSupportBL != null)
                {
                    // The gable's side line being closer to the gap end than to its start means
                    // this gable sits at the far end of the run.
                    if (oddSpacingAtEnd &&
                        gapData.BelowLeftConnection.BelowLeftLine.Distance(gapData.GapSegment.EndPoint) < gapData.BelowLeftConnection.BelowLeftLine.Distance(gapData.GapSegment.StartPoint))
                    {
                        if (gapData.Properties.IncludeEndOfRunGableTruss)
                        {
                            gapTrusses.Add(gapSupportBL);
                        }
                        else
                        {
                            // Clearing the cached gable truss makes PopulateFillGap delete it from
                            // the fill gap instead of keeping it.
                            gapData.BelowLeftConnection.GapGableData.GableTruss = null;
                        }
                    }
                    else if (gapData.Properties.PlaceGableTruss)
                    {
                        gapTrusses.Add(gapSupportBL);
                    }
                    else
                    {
                        gapData.BelowLeftConnection.GapGableData.GableTruss = null;
                    }
                }
                else
                {
                    gapData.BelowLeftConnection.GapGableData.GableTruss = null;
                }
            }
            if (gapData.AboveRightConnection.IsFillGapGable)
            {
                gapSupportAR = GetGableTruss(gapData.AboveRightConnection, gapData.Properties, gapData.Properties.UseReversedPlanes);
                if (gapSupportAR != null)
                {
                    if (oddSpacingAtEnd &&
                        gapData.AboveRightConnection.AboveRightLine.Distance(gapData.GapSegment.EndPoint) < gapData.AboveRightConnection.AboveRightLine.Distance(gapData.GapSegment.StartPoint))
                    {
                        if (gapData.Properties.IncludeEndOfRunGableTruss)
                        {
                            gapTrusses.Add(gapSupportAR);
                        }
                        else
                        {
                            gapData.AboveRightConnection.GapGableData.GableTruss = null;
                        }
                    }
                    else if (gapData.Properties.PlaceGableTruss)
                    {
                        gapTrusses.Add(gapSupportAR);
                    }
                    else
                    {
                        gapData.AboveRightConnection.GapGableData.GableTruss = null;
                    }
                }
                else
                {
                    gapData.AboveRightConnection.GapGableData.GableTruss = null;
                }
            }

            // Gables kept so far, held apart for the wall trimming after the main loop.
            List<ITruss> gableTrusses = new List<ITruss>();
            gableTrusses.AddRange(gapTrusses);
            TopChordAutoProfile topProfile = gapData.Properties.TopProfileMethod;
            BottomChordAutoProfile bottomProfile = gapData.Properties.BottomProfileMethod;
            bool maintainConsistentProfile = false;
            // Also outputs the primary profiling truss, which comes from GetBestGapTrussProfile
            // whether or not dual profiling applies.
            bool useDualProfiling = CanUseDualProfilingTruss(gapData, out ITruss primaryProfilingTruss, out ITruss secondaryProfilingTruss, out LineSeg secondarySegment);
            ITruss profilingTruss = primaryProfilingTruss;
            ITruss currentProfilingTruss = profilingTruss;
            bool profilingTrussReplaced = false;

            // With no truss to copy from, every truss uses the gap's planes as given and a bottom
            // chord following ceiling planes.
            if (profilingTruss == null)
            {
                topProfile = TopChordAutoProfile.UsePlanesAsGiven;
                bottomProfile = BottomChordAutoProfile.FollowCeilingPlanes;
            }
            else
            {
                // A consistent profile needs FillRoofSpace, the setting switched on, and at most
                // two sloped planes on the profiling truss.
                maintainConsistentProfile = MaintainConsistentGapProfile(gapData.Properties, profilingTruss.TCPlanes);
            }

            for (int index = 0; index < trussData.Count; index++)
            {
                TrussDataCache trussInfo = trussData[index];
                TrussEndGroup trussEnds;
                TrussPlaneCollection topChordPlanes;
                bool profiledFromPrimary = false;
                if (profilingTruss == null)
                {
                    trussEnds = new TrussEndGroup();
                    topChordPlanes = new TrussPlaneCollection();
                    foreach (IComplexPlane plane in gapData.TopChordPlanes)
                    {
                        topChordPlanes.Add(new TrussPlane(plane));
                    }
                }
                else
                {
                    profiledFromPrimary = profilingTruss == primaryProfilingTruss;
                    SetupGapTrussPlanesAndEnds(profilingTruss, out topChordPlanes, out trussEnds);
                    // Without a consistent profile, ends not defined by a plane are emptied, top
                    // and bottom together, so the manager can find its own ends at this position.
                    if (!maintainConsistentProfile)
                    {
                        if (!HasPlaneEnd(trussEnds.TCLeft))
                        {
                            trussEnds.TCLeft = new TrussEnd();
                            trussEnds.BCLeft = new TrussEnd();
                        }
                        if (!HasPlaneEnd(trussEnds.TCRight))
                        {
                            trussEnds.TCRight = new TrussEnd();
                            trussEnds.BCRight = new TrussEnd();
                        }
                    }
                }

                // Only the first truss of the gap may have its planes flipped.
                bool reversePlanes = index == 0 && gapData.Properties.UseReversedPlanes;
                ITruss gapTruss = CreateGapTruss(trussInfo, gapData.Properties, topProfile, bottomProfile, topChordPlanes, trussEnds, reversePlanes, trussProperties, allPlanesInJob, trussManager, true, true, true);
                if (gapTruss == null)
                {
                    continue;
                }

                if (profilingTruss != null)
                {
                    currentProfilingTruss = profilingTruss;
                    // Trimming is needed when the new truss ends on a non-girder truss that does
                    // not also bound the profiling truss.
                    if (RequireEndTrim(gapTruss, currentProfilingTruss, out bool matchEnds, out bool trimLeft, out bool trimRight))
                    {
                        LineSeg referenceSeg = gapTruss.ReferenceEdge.GetProjectedTo2DLnSeg();
                        FPoint intersection;
                        // When dual profiling applies and this truss crosses the secondary
                        // segment, it is rebuilt from the secondary truss without trimming to
                        // non-girders. If that fails, the first build and the primary profile
                        // stay.
                        if (useDualProfiling && referenceSeg.Intersect(secondarySegment, out intersection))
                        {
                            currentProfilingTruss = secondaryProfilingTruss;
                            SetupGapTrussPlanesAndEnds(currentProfilingTruss, out topChordPlanes, out trussEnds);
                            ITruss secondaryGapTruss = CreateGapTruss(trussInfo, gapData.Properties, topProfile, bottomProfile, topChordPlanes, trussEnds, reversePlanes, trussProperties, allPlanesInJob, trussManager, true, true, false);
                            if (secondaryGapTruss != null)
                            {
                                gapTruss.Delete();
                                gapTruss = secondaryGapTruss;
                                profiledFromPrimary = false;
                            }
                            else
                            {
                                currentProfilingTruss = profilingTruss;
                            }
                        }
                        else if (walls.Any())
                        {
                            LineEq referenceLine = new LineEq(referenceSeg);
                            Dictionary<ICommonWall, float> intersectedWalls = new Dictionary<ICommonWall, float>();
                            // Walls are kept when they overlap the truss in plan and their left
                            // side crosses the reference line, keyed by squared distance from the
                            // reference start.
                            foreach (ILinearStructural wall in walls.Cast<ILinearStructural>())
                            {
                                if (gapTruss.PlanPolygon.Intersect(wall.PlanPolygon) && referenceLine.Intersect(wall.LeftSide, out intersection))
                                {
                                    intersectedWalls.Add((ICommonWall)wall, referenceSeg.StartPoint.DistanceSq(intersection));
                                }
                            }
                            if (intersectedWalls.Any())
                            {
                                IOrderedEnumerable<KeyValuePair<ICommonWall, float>> sortedWalls = intersectedWalls.OrderBy(e => e.Value);
                                ICommonWall farWall = sortedWalls.Last().Key;
                                Mask trussLineMask = ((IAllowTrussInput)farWall).GetSelectableTrussLines();
                                TrussProperties.TrussEndCut endCut = TrussProperties.TrussEndCut.Undefined;
                                // The farthest wall trims the right end; its hit test at the
                                // reference end point picks the wall line the end attaches to.
                                if (trimRight)
                                {
                                    HitTestDetail hitTest = new HitTestDetail(ViewType.Plan, referenceSeg.EndPoint, new Mask[] { trussLineMask });
                                    ((ISelectable)farWall).HitTest(ref hitTest);
                                    TrussEnd rightEnd = new TrussEnd(new EntitySegment((ISelectable)farWall, Types.LocalMask(hitTest.ClosestTypeMask)));
                                    gapTruss.EndsAdjust(rightEnd, null, rightEnd, null, endCut, endCut, e_End.right);
                                }
                                // The nearest wall trims the left end. When both ends need
                                // trimming and only one wall was found, that wall trims just the
                                // right end.
                                if (trimLeft && (!trimRight || sortedWalls.Count() > 1))
                                {
                                    ICommonWall nearWall = sortedWalls.First().Key;
                                    HitTestDetail hitTest = new HitTestDetail(ViewType.Plan, referenceSeg.StartPoint, new Mask[] { trussLineMask });
                                    ((ISelectable)nearWall).HitTest(ref hitTest);
                                    TrussEnd leftEnd = new TrussEnd(new EntitySegment((ISelectable)nearWall, Types.LocalMask(hitTest.ClosestTypeMask)));
                                    gapTruss.EndsAdjust(leftEnd, null, leftEnd, null, endCut, endCut, e_End.left);
                                }
                                // An undersized truss, or one that lost a bottom chord the profile
                                // has, is rebuilt with the untrimmed ends.
                                if (trussManager.CheckUnderSize(gapTruss) || (currentProfilingTruss.HasBC() && !gapTruss.HasBC()))
                                {
                                    gapTruss.Delete();
                                    gapTruss = CreateGapTruss(trussInfo, gapData.Properties, topProfile, bottomProfile, topChordPlanes, trussEnds, reversePlanes, trussProperties, allPlanesInJob, trussManager, true, true, true);
                                }
                            }
                        }
                        // A trimmed truss no longer matches the primary profile, so it cannot
                        // become the consistent-profile template.
                        profiledFromPrimary = false;
                    }
                    else if (!matchEnds)
                    {
                        profiledFromPrimary = false;
                    }
                    // Applied to both ends so a truss ending on the same fascia as the profiling
                    // truss takes that truss's original top chord.
                    UpdateTrussTopChordForFasciaCondition(gapTruss, currentProfilingTruss, true);
                    UpdateTrussTopChordForFasciaCondition(gapTruss, currentProfilingTruss, false);
                }

                gapTrusses.Add(gapTruss);
                // The first truss built from the primary profile that qualifies for a consistent
                // profile becomes the template once, and then every later truss uses its planes as
                // given.
                if (!profilingTrussReplaced && profiledFromPrimary && MaintainConsistentGapProfile(gapData.Properties, gapTruss.TCPlanes))
                {
                    profilingTruss = gapTruss;
                    maintainConsistentProfile = true;
                    profilingTrussReplaced = true;
                }
                // When no profiling truss existed, the first built truss becomes one for the
                // remaining positions.
                if (profilingTruss == null)
                {
                    profilingTruss = gapTruss;
                    profilingTrussReplaced = true;
                }
                else if (!maintainConsistentProfile)
                {
                    // A standard-shaped truss whose top and bottom chords end on different
                    // entities at either end is trimmed to load-bearing exterior walls.
                    if (walls.Any() && gapTruss.Properties.ShapeStatus == ShapeClass.Standard)
                    {
                        if (!gapTruss.Ends.TCLeft.definingEntity.Equals(gapTruss.Ends.BCLeft.definingEntity) ||
                            !gapTruss.Ends.TCRight.definingEntity.Equals(gapTruss.Ends.BCRight.definingEntity))
                        {
                            TrimTrussToWalls(gapTruss, walls, trussManager);
                        }
                    }
                    // The new truss competes with the current profile as the start candidate, so a
                    // longer or plane-ended truss can take over for the next position.
                    profilingTruss = GetBestGapTrussProfile(gapTruss, profilingTruss, false);
                }
                // Once the profile is consistent the planes are used as given; otherwise the
                // configured profile method returns for the next truss.
                topProfile = maintainConsistentProfile ? TopChordAutoProfile.UsePlanesAsGiven : gapData.Properties.TopProfileMethod;
                bottomProfile = gapData.Properties.BottomProfileMethod;
            }

            // Gables are trimmed to walls only when the consistent-profile setting is off, using
            // the same test as fill trusses.
            if (!gapData.Properties.MaintainConsistentGapProfile && gableTrusses.Any() && walls.Any())
            {
                foreach (ITruss gableTruss in gableTrusses)
                {
                    if (gableTruss.Properties.ShapeStatus == ShapeClass.Standard)
                    {
                        if (!gableTruss.Ends.TCLeft.definingEntity.Equals(gableTruss.Ends.BCLeft.definingEntity) ||
                            !gableTruss.Ends.TCRight.definingEntity.Equals(gableTruss.Ends.BCRight.definingEntity))
                        {
                            TrimTrussToWalls(gableTruss, walls, trussManager);
                        }
                    }
                }
            }

            // Fixed spacing with the odd space at the center or at start and end places trusses in
            // pairs and is left unsorted. Other cases are sorted by the projection of each truss's
            // first line onto the gap direction.
            if (gapData.Properties.SpacingMethodType != FillGapsProperties.SpacingMethod.FixedSpacing ||
                gapData.Properties.OddSpacingLocationType == FillGapsProperties.OddSpacingLocation.End)
            {
                FPoint gapDirection = gapData.GapSegment.LineDirection;
                gapTrusses.Sort((truss1, truss2) =>
                    GlobalGeometry.DotProduct(gapDirection, truss1.tLineA.StartPoint).CompareTo(GlobalGeometry.DotProduct(gapDirection, truss2.tLineA.StartPoint)));
            }
            return new EntityCollection(gapTrusses);
        }
        /// <summary>
        /// Trims a truss to the load-bearing exterior walls whose left side line crosses its
        /// reference line; intersections are measured on infinite lines, not within the segments.
        /// Nothing happens for a null truss or an empty wall set.
        /// </summary>
        public static void TrimTrussToWalls(ITruss gapTruss, IEnumerable<ICommonWall> walls, TrussManager trussManager)
        {
            if (walls.Any() && gapTruss != null)
            {
                LineSeg referenceSeg = gapTruss.ReferenceEdge.GetProjectedTo2DLnSeg();
                LineEq referenceLine = new LineEq(referenceSeg);
                Dictionary<ICommonWall, float> intersectedWalls = new Dictionary<ICommonWall, float>();
                foreach (ILinearStructural wall in walls.Cast<ILinearStructural>())
                {
                    ICommonWallStructural structuralWall = wall as ICommonWallStructural;
                    if (structuralWall != null && structuralWall.IsLoadBearing && structuralWall.IsExterior &&
                        referenceLine.Intersect(wall.LeftSide, out FPoint intersection))
                    {
                        intersectedWalls.Add((ICommonWall)wall, referenceSeg.StartPoint.DistanceSq(intersection));
                    }
                }
                if (intersectedWalls.Any())
                {
                    TrimTrussToWall(gapTruss, intersectedWalls, trussManager);
                }
            }
        }
        /// <summary>
        /// Decides whether a wall trim line may replace an end defined by a plane. A cut plane
        /// accepts it when the line crosses or lies inside the plane's polygon. A vertical plane
        /// accepts it when the truss reference crosses the line. Any other entity, or a null line,
        /// is accepted.
        /// </summary>
        public static bool IsTrimLineInPlaneBoundary(ISelectable selectedEntity, LineSeg seg, ITruss trussToTrim)
        {
            if (seg != null && selectedEntity is IPlane plane)
            {
                if (plane.IsCut)
                {
                    PolygonN planePolygon = ClockwisePlanePolygon(plane);
                    if (planePolygon == null)
                    {
                        return false;
                    }
                    return planePolygon.IsLineIntersectingOrInside(seg);
                }
                if (plane.IsVertical)
                {
                    return trussToTrim.ReferenceEdge.GetProjectedTo2DLnSeg().Intersect(seg, out FPoint intersection);
                }
            }
            return true;
        }
        /// <summary>
        /// Trims each end of a truss to the farthest or nearest listed wall. The far wall is the
        /// end wall and the near wall is the start wall. An end is considered only when its top-
        /// and bottom-chord defining planes are equal. A bottom end on a plane is trimmed when the
        /// plane's line stands off the wall, the truss crosses it in plan, and the wall is taller.
        /// A bottom end on another wall needs only the wall to be taller. An undersized result is
        /// deleted.
        /// </summary>
        public static void TrimTrussToWall(ITruss gapTruss, Dictionary<ICommonWall, float> intersectedWall, TrussManager trussManager)
        {
            LineSeg referenceSeg = gapTruss.ReferenceEdge.GetProjectedTo2DLnSeg();
            if (intersectedWall.Any())
            {
                IOrderedEnumerable<KeyValuePair<ICommonWall, float>> sortedWalls = intersectedWall.OrderBy(e => e.Value);
                ICommonWall endWall = sortedWalls.Last().Key;
                Mask trussLineMask = ((IAllowTrussInput)endWall).GetSelectableTrussLines();
                TrussProperties.TrussEndCut endCut = TrussProperties.TrussEndCut.Undefined;

                bool trimEnd = false;
                // Plane equations are compared as vectors, so an end whose top and bottom chords
                // rest on different planes is left alone.
                if (((Vector3D)gapTruss.Ends.TCRight.definingEntity.PlaneEquation).Equal((Vector3D)gapTruss.Ends.BCRight.definingEntity.PlaneEquation))
                {
                    TrussEnd bottomRightEnd = gapTruss.Ends.BCRight;
                    if (bottomRightEnd.definingEntity.SelectedEntity is IPlane)
                    {
                        LineSeg definingSeg = bottomRightEnd.DefiningLineSeg();
                        if (EndDefiningSegmentNotIsInLineWithWall(endWall, definingSeg) &&
                            PlanViewIntersectionExists(gapTruss, definingSeg, true, endWall) &&
                            WallHeightIsGreater(endWall, bottomRightEnd.definingEntity))
                        {
                            trimEnd = true;
                        }
                    }
                    else
                    {
                        ICommonWall definingWall = bottomRightEnd.definingEntity.SelectedEntity as ICommonWall;
                        if (definingWall != null && endWall != definingWall && WallHeightIsGreater(endWall, bottomRightEnd.definingEntity))
                        {
                            trimEnd = true;
                        }
                    }
                    if (trimEnd)
                    {
                        // The mask from the end wall is also used for the start wall below.
                        TrimTrussToWall(endWall, e_End.right, referenceSeg.EndPoint, gapTruss, trussLineMask, endCut);
                    }
                }

                ICommonWall startWall = sortedWalls.First().Key;
                bool trimStart = false;
                if (((Vector3D)gapTruss.Ends.TCLeft.definingEntity.PlaneEquation).Equal((Vector3D)gapTruss.Ends.BCLeft.definingEntity.PlaneEquation))
                {
                    TrussEnd bottomLeftEnd = gapTruss.Ends.BCLeft;
                    if (bottomLeftEnd.definingEntity.SelectedEntity is IPlane)
                    {
                        LineSeg definingSeg = bottomLeftEnd.DefiningLineSeg();
                        if (EndDefiningSegmentNotIsInLineWithWall(startWall, definingSeg) &&
                            PlanViewIntersectionExists(gapTruss, definingSeg, false, startWall) &&
                            WallHeightIsGreater(startWall, bottomLeftEnd.definingEntity))
                        {
                            trimStart = true;
                        }
                    }
                    else
                    {
                        ICommonWall definingWall = bottomLeftEnd.definingEntity.SelectedEntity as ICommonWall;
                        if (definingWall != null && startWall != definingWall && WallHeightIsGreater(startWall, bottomLeftEnd.definingEntity))
                        {
                            trimStart = true;
                        }
                    }
                    if (trimStart)
                    {
                        TrimTrussToWall(startWall, e_End.left, referenceSeg.StartPoint, gapTruss, trussLineMask, endCut);
                    }
                }

                if (trussManager.CheckUnderSize(gapTruss))
                {
                    gapTruss.Delete();
                }
            }
        }
        /// <summary>
        /// Strict comparison with zero tolerance: equal heights do not count as greater.
        /// </summary>
        public static bool WallHeightIsGreater(ICommonWall wall, EntitySegment currentEntitySegment)
        {
            return wall.TopHeight.IsGreaterThan(currentEntitySegment.GetAbsoluteHeight(), 0f);
        }
        /// <summary>
        /// True when the line does not cross the wall's plan polygon and some side of the polygon
        /// is parallel to it and more than half an inch away. For example, a parallel side three
        /// inches off passes; a line crossing the polygon always fails.
        /// </summary>
        public static bool EndDefiningSegmentNotIsInLineWithWall(IStructural wall, LineSeg defininglineSeg)
        {
            float minimumOffset = Shared.UnitsFactory.DefaultInstance.DistanceToInternal(0.5f, Shared.Units.LengthUnits.Inches);
            float tolerance = Units.ToleranceDistance;
            if (!wall.PlanPolygon.IsLineIntersecting(defininglineSeg))
            {
                foreach (LineSeg side in wall.PlanPolygon.Sides)
                {
                    if (side.IsParallel(defininglineSeg) && side.Distance(defininglineSeg).IsGreaterThan(minimumOffset, tolerance))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Checks whether an end's defining line stands clear of the truss in plan. The top chord
        /// is taken from its first to its last point. When it crosses the chosen end's defining
        /// line, the chord is projected onto the given line and the heel is compared with the
        /// nearer projected end; more than half an inch returns true. When it does not cross and a
        /// wall is given, any crossing of the wall's sides or reference line returns true.
        /// </summary>
        public static bool PlanViewIntersectionExists(ITruss gaptruss, LineSeg defininglineSeg, bool end, ICommonWall wall)
        {
            if (gaptruss.TCPoints == null || gaptruss.TCPoints.Count < 2)
            {
                return false;
            }
            FPoint heelPoint = null;
            FPoint nearestPoint = null;
            LineSeg projectedSeg = null;
            Point3D firstPoint = gaptruss.TCPoints.First();
            Point3D lastPoint = gaptruss.TCPoints.Last();
            LineSeg topChordSeg = new LineSeg(firstPoint.Point2D(), lastPoint.Point2D());
            if (end)
            {
                if (topChordSeg.Intersect(gaptruss.Ends.TopChordRight.End.DefiningLineSeg(), out FPoint intersection))
                {
                    projectedSeg = new LineSeg(defininglineSeg.PerpPoint(topChordSeg.StartPoint), defininglineSeg.PerpPoint(topChordSeg.EndPoint));
                    heelPoint = defininglineSeg.PerpPoint(gaptruss.BottomRightHeel.Point2D());
                    nearestPoint = heelPoint.DistanceSq(projectedSeg.EndPoint).IsLessThan(heelPoint.DistanceSq(projectedSeg.StartPoint), Units.ToleranceDistance) ? projectedSeg.EndPoint : projectedSeg.StartPoint;
                }
            }
            else
            {
                if (topChordSeg.Intersect(gaptruss.Ends.TopChordLeft.End.DefiningLineSeg(), out FPoint intersection))
                {
                    projectedSeg = new LineSeg(defininglineSeg.PerpPoint(topChordSeg.StartPoint), defininglineSeg.PerpPoint(topChordSeg.EndPoint));
                    heelPoint = defininglineSeg.PerpPoint(gaptruss.BottomLeftHeel.Point2D());
                    nearestPoint = heelPoint.DistanceSq(projectedSeg.EndPoint).IsLessThan(heelPoint.DistanceSq(projectedSeg.StartPoint), Units.ToleranceDistance) ? projectedSeg.EndPoint : projectedSeg.StartPoint;
                }
            }
            float minimumOffset = Shared.UnitsFactory.DefaultInstance.DistanceToInternal(0.5f, Shared.Units.LengthUnits.Inches);
            // A crossing with a heel within half an inch returns false here without the wall test,
            // because nearestPoint is then set.
            if ((nearestPoint == null ? 0f : heelPoint.Distance(nearestPoint)).IsGreaterThan(minimumOffset, 0f))
            {
                return true;
            }
            if (nearestPoint == null && wall != null)
            {
                ILinearStructural linearWall = (ILinearStructural)wall;
                if (topChordSeg.Intersect(linearWall.LeftSide, out FPoint wallIntersection) ||
                    topChordSeg.Intersect(linearWall.RightSide, out wallIntersection) ||
                    topChordSeg.Intersect(wall.ReferenceEdge.LineSeg2D(), out wallIntersection))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Trims one end of a truss to the wall face farther from its opposite end. The reference
        /// line must cross both side lines. The right end measures from the reference start and the
        /// left end from the reference end, and the crossing farther from that point is hit-tested
        /// for the wall line. The passed pointToLocate is replaced by that crossing. The end is
        /// adjusted only if it is not on a truss and the line passes IsTrimLineInPlaneBoundary.
        /// </summary>
        public static void TrimTrussToWall(ICommonWall wall, e_End endToTrim, FPoint pointToLocate, ITruss trussToTrim, Mask mask, TrussProperties.TrussEndCut endCutType)
        {
            LineSeg referenceSeg = trussToTrim.ReferenceEdge.GetProjectedTo2DLnSeg();
            LineEq referenceLine = new LineEq(referenceSeg);
            LineEq wallLeftLine = new LineEq(((ILinearStructural)wall).LeftSide);
            LineEq wallRightLine = new LineEq(((ILinearStructural)wall).RightSide);
            if (referenceLine.Intersect(wallLeftLine, out FPoint leftIntersection) && referenceLine.Intersect(wallRightLine, out FPoint rightIntersection))
            {
                FPoint trussEndPoint = endToTrim == e_End.right ? referenceSeg.StartPoint : referenceSeg.EndPoint;
                pointToLocate = trussEndPoint.DistanceSq(leftIntersection) > trussEndPoint.DistanceSq(rightIntersection) ? leftIntersection : rightIntersection;
                HitTestDetail hitTest = new HitTestDetail(ViewType.Plan, pointToLocate, new Mask[] { mask });
                ((ISelectable)wall).HitTest(ref hitTest);
                EntitySegment wallSegment = new EntitySegment((ISelectable)wall, Types.LocalMask(hitTest.ClosestTypeMask));
                ISelectable currentEndEntity = endToTrim == e_End.right
                    ? trussToTrim.Ends.BCRight.definingEntity.SelectedEntity
                    : trussToTrim.Ends.BCLeft.definingEntity.SelectedEntity;
                if (!(currentEndEntity is ITruss) && IsTrimLineInPlaneBoundary(currentEndEntity, wallSegment.Seg2D, trussToTrim))
                {
                    TrussEnd trussEnd = new TrussEnd(wallSegment);
                    // The same wall end is passed for both chords.
                    trussToTrim.EndsAdjust(trussEnd, null, trussEnd, null, endCutType, endCutType, endToTrim);
                }
            }
        }
        /// <summary>
        /// Moves a gap's new trusses into the fill-gap entity. Current children are deleted back to
        /// front, except gable trusses still recorded on either connection. Only new entities that
        /// still sit under a scratch pad are added. The handle and label are then recomputed and
        /// the label's parent notified.
        /// </summary>
        public static void PopulateFillGap(IFillGaps fillGap, EntityCollection gapEntities)
        {
            for (int index = fillGap.InternalEntities.Count - 1; index >= 0; index--)
            {
                IEntity entity = fillGap.InternalEntities[index];
                if (!IsFillGapGable(fillGap, entity))
                {
                    fillGap.InitiateEntityDelete(entity);
                }
            }
            foreach (IEntity gapEntity in gapEntities)
            {
                if (gapEntity.FindParent<IScratchPad>() != null)
                {
                    fillGap.AddGapEntity(gapEntity);
                }
            }
            fillGap.CalculateHandlePoint();
            fillGap.Label.CreateLocation();
            fillGap.Label.Parent.EntityChanged(fillGap.Label, EntityChangeType.UPDATE);
        }
        /// <summary>
        /// A raked overhang line counts as a valid horizontal overhang when its plane has a
        /// defining item and the line is not parallel to that item's 3D segment.
        /// </summary>
        private static bool isValidHorizontalOverhangLine(TrussSetGeometricLine line)
        {
            return line.LineType == RoofLineType.OverhangRaked &&
                line.PlaneRef1 != null &&
                line.PlaneRef1.DefiningItem != null &&
                !line.Segment.IsParallelTo(line.PlaneRef1.DefiningItem.Seg3D);
        }
        /// <summary>
        /// Orders lines by raked validity: valid before invalid, and two valid lines equal. Two
        /// invalid lines leave the int.MinValue sentinel, and false tells the caller to go on to
        /// the next rule.
        /// </summary>
        private static bool CompareHorizontalOverhangLines(TrussSetGeometricLine a, TrussSetGeometricLine b, out int order)
        {
            order = int.MinValue;
            bool firstValid = isValidHorizontalOverhangLine(a);
            bool secondValid = isValidHorizontalOverhangLine(b);
            if (firstValid && !secondValid)
            {
                order = -1;
            }
            else if (!firstValid && secondValid)
            {
                order = 1;
            }
            else if (firstValid && secondValid)
            {
                order = 0;
            }
            return order != int.MinValue;
        }
        /// <summary>
        /// Sort priority for overhang lines: horizontal first, then valid raked lines, then
        /// vertical, with everything else equal. This is the order DetectFillGapGableTrusses relies
        /// on when it stops at the first unusable line.
        /// </summary>
        private static int CompareLines(TrussSetGeometricLine a, TrussSetGeometricLine b)
        {
            if (a.LineType == RoofLineType.OverhangHorizontal && b.LineType != RoofLineType.OverhangHorizontal)
            {
                return -1;
            }
            if (a.LineType != RoofLineType.OverhangHorizontal && b.LineType == RoofLineType.OverhangHorizontal)
            {
                return 1;
            }
            if (CompareHorizontalOverhangLines(a, b, out int order))
            {
                return order;
            }
            if (a.LineType == RoofLineType.OverhangVertical && b.LineType != RoofLineType.OverhangVertical)
            {
                return -1;
            }
            if (a.LineType != RoofLineType.OverhangVertical && b.LineType == RoofLineType.OverhangVertical)
            {
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// Adds a vertical overhang line of a northlight plane with no second plane, even though
        /// the unique add rejected it.
        /// </summary>
        private static void AddNorthlightLine(TrussSetGeometricLineCollection lines, TrussSetGeometricLine line)
        {
            if (line.LineType == RoofLineType.OverhangVertical && line.PlaneRef1 != null && line.PlaneRef1.IsNorthlightPlane && line.PlaneRef2 == null)
            {
                lines.Add(new TrussSetGeometricLine(line));
            }
        }
        /// <summary>
        /// Moves a northlight vertical overhang segment onto the gable line. This applies when the
        /// last merged gable line has a second plane whose cantilever line contains both of the
        /// segment's ends; the segment can then join the gable in the union. Other segments are
        /// returned unchanged.
        /// </summary>
        private static LineSeg AdjustForNorthlight(LineSeg gableSegment, TrussSetGeometricLine overhangLine, LineSeg segment, List<TrussSetGeometricLine> gableLines)
        {
            LineSeg adjustedSegment = segment;
            if (overhangLine.LineType == RoofLineType.OverhangVertical &&
                overhangLine.PlaneRef1 != null &&
                overhangLine.PlaneRef1.IsNorthlightPlane &&
                overhangLine.PlaneRef2 == null &&
                gableLines.Any() &&
                gableLines.Last().PlaneRef2 != null)
            {
                LineEq gableLine = new LineEq(gableSegment);
                LineEq cantileverLine = new LineEq(gableLines.Last().PlaneRef2.CantileverSeg);
                if (cantileverLine.IsPointOn(segment.StartPoint, Units.ToleranceDistance) && cantileverLine.IsPointOn(segment.EndPoint, Units.ToleranceDistance))
                {
                    adjustedSegment = new LineSeg(gableLine.Project(segment.StartPoint), gableLine.Project(segment.EndPoint));
                }
            }
            return adjustedSegment;
        }
        /// <summary>
        /// Builds one gable truss and its cache entry. A northlight gable that crosses both outer
        /// planes' defining lines within their extents skips support detection. Otherwise a
        /// supporting wall is searched first, then a beam. Either one moves the truss line to the
        /// chosen edge. Without a support and unless forced, the line runs to the vertical plane's
        /// defining line or cantilever line. False means no planes or no truss built.
        /// </summary>
        private static bool BuildFillGapGableTruss(LineSeg gableSegment,
            bool forceSgement,
            float gablePlaneOverhang,
            FPoint buildDirection,
            IPlane[] gablePlanes,
            EntityCollection allLevelWalls,
            EntityCollection allLevelBeams,
            FillGapsProperties fillGapsProps,
            IPlane verticalPlaneToRunTo,
            TrussProperties trussProperties,
            IJobPortalEx jobPortal,
            EntityCollection allPlanesInJob,
            TrussManager trussManager,
            bool buildingNorthlight,
            out GapGableDataCache gableInfo)
        {
            gableInfo = null;
            if (gablePlanes.Length == 0)
            {
                return false;
            }
            LineEq outsideEdgeLine = null;
            LineEq insideEdgeLine = null;
            LineEq brickEdgeLine = null;
            LineEq gablePlaneLine = null;
            LineSeg trussSegment = gableSegment;
            float brickTrussBCHeight = 0f;
            IEntity gableEntity = null;
            bool detectGableSupport = true;

            if (buildingNorthlight)
            {
                IPlane firstPlane = gablePlanes[0];
                // Entries 0 and 2 are the overhang planes in the order
                // DetectFillGapNorthlightGableTrusses builds them.
                IPlane lastPlane = gablePlanes[2];
                LineSeg firstDefiningSeg = firstPlane.DefiningItem.Segment2D();
                LineSeg lastDefiningSeg = lastPlane.DefiningItem.Segment2D();
                if (gableSegment.Intersect(firstDefiningSeg, out FPoint intersection) &&
                    firstDefiningSeg.PointOn(intersection, Units.ToleranceDistance) &&
                    gableSegment.Intersect(lastDefiningSeg, out intersection) &&
                    lastDefiningSeg.PointOn(intersection, Units.ToleranceDistance))
                {
                    detectGableSupport = false;
                }
            }

            if (detectGableSupport)
            {
                gableEntity = DetectGableWall(gableSegment, gablePlaneOverhang, buildDirection, allLevelWalls, fillGapsProps, ref trussSegment, ref brickTrussBCHeight, ref outsideEdgeLine, ref insideEdgeLine, ref brickEdgeLine, ref gablePlaneLine, trussProperties, jobPortal);
                if (gableEntity == null)
                {
                    gableEntity = DetectGableBeam(gableSegment, gablePlaneOverhang, buildDirection, allLevelBeams, fillGapsProps, ref trussSegment, ref brickTrussBCHeight, ref outsideEdgeLine, ref insideEdgeLine, ref brickEdgeLine, ref gablePlaneLine, trussProperties);
                }
            }

            if (!forceSgement && gableEntity == null && verticalPlaneToRunTo != null)
            {
                if (verticalPlaneToRunTo.DefiningItem != null)
                {
                    trussSegment = verticalPlaneToRunTo.DefiningItem.Seg2D;
                }
                else
                {
                    trussSegment = verticalPlaneToRunTo.CantileverSeg;
                }
            }

            TrussCreationDataContainer container = new TrussCreationDataContainer();
            // A brick-edge reference lifts the bottom chord by the wall's brickwork offset plus
            // the configured offset; with no wall found the offset is 0.
            if (fillGapsProps.GableTrussReferenceEdge == FillGapsProperties.ReferenceEdge.BrickEdge)
            {
                container.BottomHeight = brickTrussBCHeight + fillGapsProps.GableTrussBottomChordOffset;
            }
            container.RespectPiggyBackPlane = trussProperties.RespectPiggyBackPlane;
            container.BottomChordTributaryWidth = fillGapsProps.DesiredTrussSpacing;
            container.Type = UserInputTrussType.AutoFrame;
            container.ReferenceSegment = trussSegment;
            // Gable justification comes from which side of the truss line the build direction
            // points.
            container.Justification = CalculateGableTrussJustification(trussSegment, buildDirection, fillGapsProps, true);
            container.IsTrimmed = true;
            container.TopAutoProfile = fillGapsProps.TopProfileMethod;
            container.DetailTrussGapData = new DetailTrussGapData(fillGapsProps.DetailTrussGapData);
            foreach (IPlane plane in gablePlanes)
            {
                container.TopChordsPlanes.Add(new TrussPlane(plane as IComplexPlane));
            }

            // Built without plane reversal and without an exclusion list.
            ITruss gableTruss = CreateTruss(container, false, allPlanesInJob, trussManager);
            if (gableTruss != null)
            {
                gableInfo = new GapGableDataCache();
                gableInfo.GableTruss = gableTruss;
                gableInfo.RidgeLineDirection = buildDirection;
                // Support edge lines are stored only when a wall or beam was found;
                // AddFirstStartTrussInfo needs them to place the first truss.
                if (gableEntity != null)
                {
                    gableInfo.AssociatedEntity = gableEntity;
                    gableInfo.EntityOutsideEdgeLine = outsideEdgeLine;
                    gableInfo.EntityInsideEdgeLine = insideEdgeLine;
                    gableInfo.EntityBrickEdgeLine = brickEdgeLine;
                    gableInfo.GablePlaneLine = gablePlaneLine;
                }
            }
            return gableInfo != null;
        }
        /// <summary>
        /// Searches load-bearing exterior walls for the one carrying the gable. Three lines are
        /// drawn perpendicular to the gable, at its midpoint and at its quarter points, and for
        /// each wall the first that meets its polygon at exactly two points is used. Both points
        /// must lie from the midpoint up to two truss spacings along the build direction. The
        /// nearer becomes the outside edge and the farther the inside edge. On a match the truss
        /// segment moves to the chosen reference edge and is then offset.
        /// </summary>
        private static IEntity DetectGableWall(LineSeg gableSegment,
            float gablePlaneOverhang,
            FPoint buildDirection,
            EntityCollection allLevelWalls,
            FillGapsProperties fillGapsProps,
            ref LineSeg trussSeg,
            ref float brickTrussBCHeight,
            ref LineEq gableEntityLineOutside,
            ref LineEq gableEntityLineInside,
            ref LineEq gableEntityBrickEdgeLine,
            ref LineEq gablePlaneLine,
            TrussProperties trussProperties,
            IJobPortalEx jobPortal)
        {
            ISharedWall gableWall = null;
            FPoint midPoint = gableSegment.MidPoint;
            LineEq gableLine = new LineEq(gableSegment);
            LineEq midPerpendicular = gableLine.Perpendicular(midPoint);
            LineEq startPerpendicular = gableLine.Perpendicular(new LineSeg(midPoint, gableSegment.StartPoint).MidPoint);
            LineEq endPerpendicular = gableLine.Perpendicular(new LineSeg(midPoint, gableSegment.EndPoint).MidPoint);
            // Search window along the build direction. For example, a midpoint at 1000 along it
            // with spacing 600 gives a window from 1000 to 2200, widened by ToleranceDistance.
            FPoint searchLimitPoint = midPoint + buildDirection * trussProperties.Spacing * 2f;
            float minBuildDistance = GlobalGeometry.DotProduct(buildDirection, midPoint) - Units.ToleranceDistance;
            float maxBuildDistance = GlobalGeometry.DotProduct(buildDirection, searchLimitPoint) + Units.ToleranceDistance;

            foreach (ISharedWall wall in allLevelWalls)
            {
                ICommonWallStructural structuralWall = wall as ICommonWallStructural;
                if (structuralWall.IsExterior && structuralWall.IsLoadBearing)
                {
                    FPoint[] intersectPoints = wall.PlanPolygon.GetIntersectPoints(midPerpendicular);
                    // Brick line crossing on the same perpendicular as the polygon points, or null
                    // when the wall has no brickwork line.
                    FPoint brickIntersect = null;
                    if (wall.BrickworkOuterLine != null)
                    {
                        brickIntersect = wall.BrickworkOuterLine.Intersect(midPerpendicular);
                    }
                    if (intersectPoints.Length != 2)
                    {
                        intersectPoints = wall.PlanPolygon.GetIntersectPoints(startPerpendicular);
                        if (wall.BrickworkOuterLine != null)
                        {
                            brickIntersect = wall.BrickworkOuterLine.Intersect(startPerpendicular);
                        }
                        if (intersectPoints.Length != 2)
                        {
                            intersectPoints = wall.PlanPolygon.GetIntersectPoints(endPerpendicular);
                            if (wall.BrickworkOuterLine != null)
                            {
                                brickIntersect = wall.BrickworkOuterLine.Intersect(endPerpendicular);
                            }
                        }
                    }
                    if (intersectPoints.Length == 2)
                    {
                        float firstDistance = GlobalGeometry.DotProduct(buildDirection, intersectPoints[0]);
                        float secondDistance = GlobalGeometry.DotProduct(buildDirection, intersectPoints[1]);
                        if (firstDistance >= minBuildDistance && firstDistance <= maxBuildDistance &&
                            secondDistance >= minBuildDistance && secondDistance <= maxBuildDistance)
                        {
                            FPoint outsidePoint, insidePoint;
                            if (firstDistance < secondDistance)
                            {
                                outsidePoint = intersectPoints[0];
                                insidePoint = intersectPoints[1];
                                // The window shrinks to this wall's inside face, so a later wall
                                // is accepted only if it lies no farther out.
                                maxBuildDistance = secondDistance;
                            }
                            else
                            {
                                outsidePoint = intersectPoints[1];
                                insidePoint = intersectPoints[0];
                                maxBuildDistance = firstDistance;
                            }
                            gableWall = wall;
                            gableEntityLineOutside = gableLine.ParallelPoint(outsidePoint);
                            gableEntityLineInside = gableLine.ParallelPoint(insidePoint);
                            if (brickIntersect != null)
                            {
                                gableEntityBrickEdgeLine = gableLine.ParallelPoint(brickIntersect);
                            }
                        }
                    }
                }
            }

            if (gableWall != null)
            {
                // Brickwork offset of the chosen wall, used for the bottom height when the
                // reference is the brick edge.
                brickTrussBCHeight = gableWall.BrickworkHeightOffsetFromWallTop;
                LineEq referenceLine;
                switch (fillGapsProps.GableTrussReferenceEdge)
                {
                    case FillGapsProperties.ReferenceEdge.OutsideEdge:
                        referenceLine = gableEntityLineOutside;
                        break;
                    case FillGapsProperties.ReferenceEdge.InsideEdge:
                        referenceLine = gableEntityLineInside;
                        break;
                    case FillGapsProperties.ReferenceEdge.BrickEdge:
                        if (gableEntityBrickEdgeLine != null)
                        {
                            referenceLine = gableEntityBrickEdgeLine;
                        }
                        else
                        {
                            referenceLine = gableEntityLineOutside;
                        }
                        break;
                    // A vertical plane defined by the gable wall supplies its cantilever line;
                    // otherwise the line is offset from the gable midpoint by the plane overhang
                    // along the build direction.
                    case FillGapsProperties.ReferenceEdge.GablePlane:
                        // Vertical planes without a defining item are skipped.
                        IPlane gablePlane = EntityEnumerableUtilities.GetAllEntitiesOfType(jobPortal.Job.CurrentLevel, typeof(IPlane), true)
                            .Cast<IPlane>()
                            .ToList()
                            .Where(p => p.IsVertical && p.DefiningItem != null && p.DefiningItem.SelectedEntity == gableWall)
                            .FirstOrDefault();
                        if (gablePlane != null)
                        {
                            referenceLine = new LineEq(gablePlane.CantileverSeg);
                        }
                        else
                        {
                            referenceLine = gableLine.ParallelPoint(midPoint + buildDirection * gablePlaneOverhang);
                        }
                        break;
                    default:
                        referenceLine = gableEntityLineOutside;
                        break;
                }
                // The segment's endpoints are moved onto the reference line, keeping its extent
                // along the gable.
                trussSeg = referenceLine.Project(trussSeg);
                // An offset no larger than ToleranceDistance is ignored.
                if (fillGapsProps.GableTrussOffset > Units.ToleranceDistance)
                {
                    trussSeg = new LineSeg(trussSeg[0] + buildDirection * fillGapsProps.GableTrussOffset, trussSeg[1] + buildDirection * fillGapsProps.GableTrussOffset);
                }
            }
            return gableWall as IEntity;
        }
        /// <summary>
        /// Same search as DetectGableWall for beams, without the load-bearing or exterior filter
        /// and without brick lines. The gable plane line is always set from the overhang, even when
        /// no beam is found. A brick-edge setting here falls back to the outside edge, since wall
        /// detection set no brick line.
        /// </summary>
        private static IEntity DetectGableBeam(LineSeg gableSegment,
            float gablePlaneOverhang,
            FPoint buildDirection,
            EntityCollection allLevelBeams,
            FillGapsProperties fillGapsProps,
            ref LineSeg trussSeg,
            ref float brickTrussBCHeight,
            ref LineEq gableEntityLineOutside,
            ref LineEq gableEntityLineInside,
            ref LineEq gableEntityBrickEdgeLine,
            ref LineEq gablePlaneLine,
            TrussProperties trussProperties)
        {
            IBeam gableBeam = null;
            FPoint midPoint = gableSegment.MidPoint;
            LineEq gableLine = new LineEq(gableSegment);
            LineEq midPerpendicular = gableLine.Perpendicular(midPoint);
            LineEq startPerpendicular = gableLine.Perpendicular(new LineSeg(midPoint, gableSegment.StartPoint).MidPoint);
            LineEq endPerpendicular = gableLine.Perpendicular(new LineSeg(midPoint, gableSegment.EndPoint).MidPoint);
            gablePlaneLine = gableLine.ParallelPoint(midPoint + buildDirection * gablePlaneOverhang);
            FPoint searchLimitPoint = midPoint + buildDirection * trussProperties.Spacing * 2f;
            float minBuildDistance = GlobalGeometry.DotProduct(buildDirection, midPoint) - Units.ToleranceDistance;
            float maxBuildDistance = GlobalGeometry.DotProduct(buildDirection, searchLimitPoint) + Units.ToleranceDistance;

            foreach (IBeam beam in allLevelBeams)
            {
                FPoint[] intersectPoints = beam.PlanPolygon.GetIntersectPoints(midPerpendicular);
                if (intersectPoints.Length != 2)
                {
                    intersectPoints = beam.PlanPolygon.GetIntersectPoints(startPerpendicular);
                    if (intersectPoints.Length != 2)
                    {
                        intersectPoints = beam.PlanPolygon.GetIntersectPoints(endPerpendicular);
                    }
                }
                if (intersectPoints.Length == 2)
                {
                    float firstDistance = GlobalGeometry.DotProduct(buildDirection, intersectPoints[0]);
                    float secondDistance = GlobalGeometry.DotProduct(buildDirection, intersectPoints[1]);
                    if (firstDistance >= minBuildDistance && firstDistance <= maxBuildDistance &&
                        secondDistance >= minBuildDistance && secondDistance <= maxBuildDistance)
                    {
                        FPoint outsidePoint, insidePoint;
                        if (firstDistance < secondDistance)
                        {
                            outsidePoint = intersectPoints[0];
                            insidePoint = intersectPoints[1];
                            maxBuildDistance = secondDistance;
                        }
                        else
                        {
                            outsidePoint = intersectPoints[1];
                            insidePoint = intersectPoints[0];
                            maxBuildDistance = firstDistance;
                        }
                        gableBeam = beam;
                        gableEntityLineOutside = gableLine.ParallelPoint(outsidePoint);
                        gableEntityLineInside = gableLine.ParallelPoint(insidePoint);
                    }
                }
            }

            if (gableBeam != null)
            {
                LineEq referenceLine;
                switch (fillGapsProps.GableTrussReferenceEdge)
                {
                    case FillGapsProperties.ReferenceEdge.OutsideEdge:
                        referenceLine = gableEntityLineOutside;
                        break;
                    case FillGapsProperties.ReferenceEdge.InsideEdge:
                        referenceLine = gableEntityLineInside;
                        break;
                    case FillGapsProperties.ReferenceEdge.BrickEdge:
                        if (gableEntityBrickEdgeLine != null)
                        {
                            referenceLine = gableEntityBrickEdgeLine;
                        }
                        else
                        {
                            referenceLine = gableEntityLineOutside;
                        }
                        break;
                    case FillGapsProperties.ReferenceEdge.GablePlane:
                        referenceLine = gablePlaneLine;
                        break;
                    default:
                        referenceLine = gableEntityLineOutside;
                        break;
                }
                trussSeg = referenceLine.Project(trussSeg);
                if (fillGapsProps.GableTrussOffset > Units.ToleranceDistance)
                {
                    trussSeg = new LineSeg(trussSeg[0] + buildDirection * fillGapsProps.GableTrussOffset, trussSeg[1] + buildDirection * fillGapsProps.GableTrussOffset);
                }
            }
            return gableBeam;
        }
        /// <summary>
        /// True when the structural's subtype flags include RoofTrussRafter; such connections are
        /// left out of gap pairing.
        /// </summary>
        private static bool IsRoofTrussRafter(IStructural structural)
        {
            return structural.StructureSubTypeFlags.HasFlag(StructuralSubTypeFlag.RoofTrussRafter);
        }
        /// <summary>
        /// Drops detected gable connections whose plan overlaps any non-gable support, so existing
        /// framing takes precedence over a new gable. Duplicates are gathered first and removed
        /// afterwards, since the list cannot change while it is enumerated.
        /// </summary>
        private static void RemoveFillGapDuplicateGables(List<ConnectionDataCache> deckingConnections)
        {
            ArrayList duplicateGables = new ArrayList();
            foreach (ConnectionDataCache gableConnection in deckingConnections)
            {
                if (gableConnection.IsFillGapGable && !duplicateGables.Contains(gableConnection))
                {
                    IStructural gableSupport = gableConnection.RoofSupport;
                    foreach (ConnectionDataCache connection in deckingConnections)
                    {
                        if (!connection.IsFillGapGable)
                        {
                            IStructural support = connection.RoofSupport;
                            if (gableSupport.PlanPolygon.Overlaps(support.PlanPolygon))
                            {
                                duplicateGables.Add(gableConnection);
                                break;
                            }
                        }
                    }
                }
            }
            foreach (ConnectionDataCache duplicate in duplicateGables)
            {
                deckingConnections.Remove(duplicate);
            }
        }
        /// <summary>
        /// Orders a support's two parallel side lines. The origin is projected onto line2 to give a
        /// point on it, and a positive sign of that point relative to line1 makes line1 the
        /// below-left line.
        /// </summary>
        private static void SetAboveLeftBelowRight(LineEq line1, LineEq line2, out LineEq belowLeft, out LineEq aboveRight)
        {
            if (line1.Fsign(line2.Project(new FPoint(0f, 0f))) > 0f)
            {
                belowLeft = line1;
                aboveRight = line2;
                return;
            }
            belowLeft = line2;
            aboveRight = line1;
        }
        /// <summary>
        /// Accepts a decking-to-support connection with line, point or surface contact. A surface
        /// contact counts only on a top or top-sloped supporter face, or when no supporter surface
        /// is reported. No connection, or any other contact, is rejected.
        /// </summary>
        private static bool HasValidFillGapsConnection(IConnMngrEntity connectionManager, IAddinRoofDecking roofDecking, ILinearStructural roofSupport)
        {
            IConnectionObject connection = connectionManager.LocallyUpdateConnectionObject((IStructural)roofDecking, roofSupport);
            if (connection == null)
            {
                return false;
            }
            bool isValid = false;
            if (connection.Geometry == ContactGeometry.Line ||
                connection.Geometry == ContactGeometry.Point ||
                connection.Geometry == ContactGeometry.Surface)
            {
                isValid = true;
                if (connection.Geometry == ContactGeometry.Surface &&
                    connection.SupporterSurface != null &&
                    connection.SupporterSurface.Face != ContactFaceType.Top &&
                    connection.SupporterSurface.Face != ContactFaceType.TopSloped)
                {
                    isValid = false;
                }
            }
            return isValid;
        }
        /// <summary>
        /// Pairs sorted neighbouring connections into gaps. The clear span is measured from the
        /// below-left support's above-right face to the next support's below-left face. For
        /// example, with spacing 600 a 650 span is a gap and a 600 span is not. A gap is kept only
        /// when no existing framing set fills it and its projected segments overlap.
        /// </summary>
        private static IEnumerable<GapDataCache> DetectFramingGaps(IAddinRoofDecking roofDecking, IEnumerable<ConnectionDataCache> deckingConnections, FillGapsProperties fillGapsProps, float maxSpacing, IJobPortalEx jobPortal)
        {
            ConnectionDataCache[] connections = deckingConnections.ToArray();
            List<GapDataCache> gapData = new List<GapDataCache>();
            for (int i = 1; i < connections.Length; i++)
            {
                ConnectionDataCache belowLeftConnection = connections[i - 1];
                ConnectionDataCache aboveRightConnection = connections[i];
                LineEq gapStartLine = belowLeftConnection.AboveRightLine;
                LineEq gapEndLine = aboveRightConnection.BelowLeftLine;
                if (gapStartLine.ParallelDist(gapEndLine) - maxSpacing > Units.ToleranceDistance)
                {
                    List<IComplexPlane> topChordPlanes = new List<IComplexPlane>();
                    // The decking's plane becomes the gap's top-chord plane only when it is a
                    // roof.
                    if (roofDecking.ParentPlane.Properties.IsRoof)
                    {
                        topChordPlanes.Add((IComplexPlane)roofDecking.ParentPlane);
                    }
                    GapDataCache gap = new GapDataCache(fillGapsProps);
                    gap.BelowLeftConnection = belowLeftConnection;
                    gap.AboveRightConnection = aboveRightConnection;
                    gap.TopChordPlanes = topChordPlanes;
                    // GapContainsExistingFramingSetTrusses runs first because it initialises the
                    // segments that the overlap test reads.
                    if (!GapContainsExistingFramingSetTrusses(gap, jobPortal) && AreProjectedGapSegmentsOverlap(gap))
                    {
                        gapData.Add(gap);
                    }
                }
            }
            return gapData;
        }
        /// <summary>
        /// True when the start segment, projected onto the end line, overlaps the end segment,
        /// meaning the two supports face each other across the gap.
        /// </summary>
        private static bool AreProjectedGapSegmentsOverlap(GapDataCache gapData)
        {
            FPoint startPoint = gapData.StartSegment.StartPoint;
            FPoint endPoint = gapData.StartSegment.EndPoint;
            LineEq endLine = new LineEq(gapData.EndSegment);
            LineSeg endSegment = gapData.EndSegment;
            LineSeg projectedStartSegment = new LineSeg(endLine.Project(startPoint), endLine.Project(endPoint));
            if (endSegment.Overlap(projectedStartSegment, Units.ToleranceDistance))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// With a first-truss location specified, puts a truss next to each gable end that has a
        /// supporting entity and moves the fill boundary to it. A gable on the start support moves
        /// the beginning segment to the truss. On the other side, the ending segment becomes the
        /// truss itself when the odd space is away from the end, otherwise the truss's opposite
        /// face. The gap distance is recomputed only when a truss was added.
        /// </summary>
        private static void PlaceFirstLastTrussesOffGables(GapDataCache gapData, TrussProperties trussProperties, List<TrussDataCache> trussData, ref LineSeg beginningSeg, ref LineSeg endingSeg, ref float gapDistance)
        {
            ILinearStructural startSupport = gapData.StartStructural as ILinearStructural;
            ILinearStructural endSupport = gapData.EndStructural as ILinearStructural;
            FillGapsProperties fillGapsProps = gapData.Properties;
            if (fillGapsProps.SpecifyLocationForFirstTruss)
            {
                ConnectionDataCache belowLeftConnection = gapData.BelowLeftConnection;
                ConnectionDataCache aboveRightConnection = gapData.AboveRightConnection;
                bool oddSpacingAwayFromEnd = fillGapsProps.SpacingMethodType == FillGapsProperties.SpacingMethod.FixedSpacing &&
                    (fillGapsProps.OddSpacingLocationType == FillGapsProperties.OddSpacingLocation.Center ||
                     fillGapsProps.OddSpacingLocationType == FillGapsProperties.OddSpacingLocation.StartAndEnd);

                if (belowLeftConnection.IsFillGapGable && AddFirstStartTrussInfo(gapData, belowLeftConnection.GapGableData, beginningSeg, fillGapsProps, startSupport, out TrussDataCache belowLeftTrussInfo))
                {
                    trussData.Add(belowLeftTrussInfo);
                    GetTrussLines(belowLeftTrussInfo, trussProperties, out LineEq belowLeftLine, out LineEq aboveRightLine);
                    if (belowLeftConnection.RoofSupport == startSupport)
                    {
                        beginningSeg = belowLeftTrussInfo.TrussSegment;
                    }
                    else if (oddSpacingAwayFromEnd)
                    {
                        endingSeg = belowLeftTrussInfo.TrussSegment;
                    }
                    else
                    {
                        endingSeg = aboveRightLine.Project(belowLeftTrussInfo.TrussSegment);
                    }
                }

                // The above-right gable starts from the ending segment, which the below-left step
                // may already have moved.
                if (aboveRightConnection.IsFillGapGable && AddFirstStartTrussInfo(gapData, aboveRightConnection.GapGableData, endingSeg, fillGapsProps, endSupport, out TrussDataCache aboveRightTrussInfo))
                {
                    trussData.Add(aboveRightTrussInfo);
                    GetTrussLines(aboveRightTrussInfo, trussProperties, out LineEq belowLeftLine, out LineEq aboveRightLine);
                    if (aboveRightConnection.RoofSupport == startSupport)
                    {
                        beginningSeg = aboveRightTrussInfo.TrussSegment;
                    }
                    else if (oddSpacingAwayFromEnd)
                    {
                        endingSeg = aboveRightTrussInfo.TrussSegment;
                    }
                    else
                    {
                        endingSeg = belowLeftLine.Project(aboveRightTrussInfo.TrussSegment);
                    }
                }

                // trussData is empty on entry from FillGap, so a count above zero means a gable
                // truss was added here.
                if (trussData.Count > 0)
                {
                    gapDistance = new LineEq(beginningSeg).ParallelDist(new LineEq(endingSeg));
                }
            }
        }
        /// <summary>
        /// True when the end has no linear support, or when its connection line passes through
        /// neither side of the support. A manual gap picked away from its support thus gets a truss
        /// on the picked line.
        /// </summary>
        private static bool DoesEndRequireGapTruss(ConnectionDataCache gapConnection)
        {
            if (gapConnection.RoofSupport == null)
            {
                return true;
            }
            ILinearStructural support = gapConnection.RoofSupport as ILinearStructural;
            if (support == null)
            {
                return true;
            }
            if (!gapConnection.BelowLeftLine.IsPointOn(support.LeftSide.StartPoint, Units.ToleranceDistance) &&
                !gapConnection.BelowLeftLine.IsPointOn(support.RightSide.StartPoint, Units.ToleranceDistance))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Places an end truss on a picked line that is not a support face and moves the boundary
        /// to it. The start uses the fill direction and the end the opposite for justification. The
        /// boundary becomes whichever truss face lies farther from the opposite segment: faces at 0
        /// and 45 with the other end at 3000 give the face at 0 and a distance of 3000.
        /// </summary>
        private static void PlaceFillSingleGapTrusses(GapDataCache gapData, TrussProperties trussProperties, List<TrussDataCache> trussData, ref LineSeg beginningSeg, ref LineSeg endingSeg, ref float gapDistance)
        {
            FillGapsProperties fillGapsProps = gapData.Properties;
            int ply = trussProperties.Ply;
            int fillGapDirection = gapData.FillGapDirection;
            if (DoesEndRequireGapTruss(gapData.BelowLeftConnection))
            {
                Shared.DisplayProperties.TrussEdge justification = CalculateGableTrussJustification(fillGapDirection, fillGapsProps, false);
                TrussDataCache startTrussInfo = new TrussDataCache(beginningSeg, justification, ply);
                GetTrussLines(startTrussInfo, trussProperties, out LineEq belowLeftLine, out LineEq aboveRightLine);
                if (belowLeftLine.ParallelDist(new LineEq(endingSeg)).IsGreaterThan(aboveRightLine.ParallelDist(new LineEq(endingSeg)), Units.ToleranceDistance))
                {
                    beginningSeg = belowLeftLine.Project(beginningSeg);
                }
                else
                {
                    beginningSeg = aboveRightLine.Project(beginningSeg);
                }
                trussData.Add(startTrussInfo);
                gapDistance = new LineEq(beginningSeg).ParallelDist(new LineEq(endingSeg));
            }
            if (DoesEndRequireGapTruss(gapData.AboveRightConnection))
            {
                Shared.DisplayProperties.TrussEdge justification = CalculateGableTrussJustification(fillGapDirection * -1, fillGapsProps, false);
                TrussDataCache endTrussInfo = new TrussDataCache(endingSeg, justification, ply);
                GetTrussLines(endTrussInfo, trussProperties, out LineEq belowLeftLine, out LineEq aboveRightLine);
                if (belowLeftLine.ParallelDist(new LineEq(beginningSeg)).IsGreaterThan(aboveRightLine.ParallelDist(new LineEq(beginningSeg)), Units.ToleranceDistance))
                {
                    endingSeg = belowLeftLine.Project(endingSeg);
                }
                else
                {
                    endingSeg = aboveRightLine.Project(endingSeg);
                }
                trussData.Add(endTrussInfo);
                gapDistance = new LineEq(beginningSeg).ParallelDist(new LineEq(endingSeg));
            }
        }
        /// <summary>
        /// Turns a gap into truss positions. End trusses off gables or picked lines come first. The
        /// spacing method then fills between the boundaries: equal spacing rounded up or down, or
        /// fixed spacing with the odd space at the start and end, the center, or the end. Each
        /// position must not overlap one already listed. The actual spacing is stored in the
        /// properties for the truss builds.
        /// </summary>
        private static List<TrussDataCache> FillGap(GapDataCache gapData, TrussProperties trussProperties)
        {
            List<TrussDataCache> trussData = new List<TrussDataCache>();
            float trussSpacing = gapData.Properties.DesiredTrussSpacing;
            FillGapsProperties fillGapsProps = gapData.Properties;
            int ply = trussProperties.Ply;
            LineSeg beginningSeg = gapData.StartSegment;
            LineSeg endingSeg = gapData.EndSegment;
            int fillGapDirection = gapData.FillGapDirection;
            float gapDistance = gapData.GapDistance;
            PlaceFirstLastTrussesOffGables(gapData, trussProperties, trussData, ref beginningSeg, ref endingSeg, ref gapDistance);
            PlaceFillSingleGapTrusses(gapData, trussProperties, trussData, ref beginningSeg, ref endingSeg, ref gapDistance);
            // Subtracting the tolerance stops a truss from landing on the far boundary when the
            // gap is an exact multiple. With fixed spacing, 3000 at 600 gives four trusses, at 600
            // to 2400, not five.
            gapDistance -= Units.ToleranceDistance;
            // Plan width of a truss: top-chord width times ply.
            float trussWidth = trussProperties.TopChordWidth * ply;

            switch (fillGapsProps.SpacingMethodType)
            {
                case FillGapsProperties.SpacingMethod.EqualSpacingRoundUp:
                    {
                        // Gap 3100 at 600 gives six spaces of about 516.7 and five trusses inside;
                        // the loop stops before the last space, which ends at the boundary.
                        int spaceCount = (int)Math.Ceiling(gapDistance / trussSpacing);
                        trussSpacing = gapDistance / spaceCount;
                        gapData.Properties.ActualTrussSpacing = trussSpacing;
                        for (int i = 1; i < spaceCount; i++)
                        {
                            LineSeg trussSeg = beginningSeg.ParallelDis(i * trussSpacing * fillGapDirection);
                            Shared.DisplayProperties.TrussEdge justification = CalculateGableTrussJustification(fillGapDirection, fillGapsProps, false);
                            AddToTrussDataIfValidSegment(trussData, ply, trussWidth, trussSeg, justification);
                        }
                        break;
                    }
                case FillGapsProperties.SpacingMethod.EqualSpacingRoundDown:
                    {
                        // Gap 3100 at 600 gives five spaces of 620 and trusses at 620, 1240, 1860
                        // and 2480.
                        int spaceCount = (int)Math.Floor(gapDistance / trussSpacing);
                        trussSpacing = gapDistance / spaceCount;
                        gapData.Properties.ActualTrussSpacing = trussSpacing;
                        for (int i = 1; i < spaceCount; i++)
                        {
                            Shared.DisplayProperties.TrussEdge justification = CalculateGableTrussJustification(fillGapDirection, fillGapsProps, false);
                            LineSeg trussSeg = beginningSeg.ParallelDis(i * trussSpacing * fillGapDirection);
                            AddToTrussDataIfValidSegment(trussData, ply, trussWidth, trussSeg, justification);
                        }
                        break;
                    }
                default:
                    {
                        gapData.Properties.ActualTrussSpacing = trussSpacing;
                        switch (fillGapsProps.OddSpacingLocationType)
                        {
                            case FillGapsProperties.OddSpacingLocation.StartAndEnd:
                                CreateTrussDataForSplitStartEndSpacing(trussData, trussSpacing, ply, beginningSeg, fillGapDirection, gapDistance, trussWidth);
                                break;
                            case FillGapsProperties.OddSpacingLocation.Center:
                                {
                                    // Pairs of trusses step inward from both boundaries in whole
                                    // spacings, left-justified from the start and right-justified
                                    // from the end, until reaching the middle.
                                    float halfGap = gapDistance * 0.5f;
                                    for (float offset = trussSpacing; offset < halfGap; offset += trussSpacing)
                                    {
                                        LineSeg startSideSeg = beginningSeg.ParallelDis(offset * fillGapDirection);
                                        AddToTrussDataIfValidSegment(trussData, ply, trussWidth, startSideSeg, Shared.DisplayProperties.TrussEdge.Left);
                                        LineSeg endSideSeg = endingSeg.ParallelDis(-offset * fillGapDirection);
                                        AddToTrussDataIfValidSegment(trussData, ply, trussWidth, endSideSeg, Shared.DisplayProperties.TrussEdge.Right);
                                    }
                                    // Odd space left at the middle on each side, less half a truss
                                    // width. For example, gap 3100, spacing 600 and width 45 give
                                    // 1550 % 600 = 350, less 22.5, 327.5; doubled, 655 exceeds
                                    // 600, so a center truss is added at 1550.
                                    float centerSpacing = halfGap % trussSpacing;
                                    centerSpacing -= trussWidth * 0.5f;
                                    if (centerSpacing == 0f || (centerSpacing * 2f).IsGreaterThan(trussSpacing, Units.ToleranceDistance))
                                    {
                                        LineSeg centerSeg = beginningSeg.ParallelDis(halfGap * fillGapDirection);
                                        AddToTrussDataIfValidSegment(trussData, ply, trussWidth, centerSeg, Shared.DisplayProperties.TrussEdge.MiddleOfLine);
                                    }
                                    break;
                                }
                            default:
                                {
                                    // Whole spacings that fit; gap 3100 at 600 gives five trusses
                                    // from the start at 600 to 3000.
                                    int trussCount = (int)(gapDistance / trussSpacing);
                                    for (int i = 1; i <= trussCount; i++)
                                    {
                                        LineSeg trussSeg;
                                        // With setback, the last truss sits one spacing before the
                                        // end boundary: in the 3100 example the fifth goes to
                                        // 2500, not 3000.
                                        if (gapData.SetbackOneFullSpacing && i == trussCount)
                                        {
                                            trussSeg = endingSeg.ParallelDis(trussSpacing * -fillGapDirection);
                                        }
                                        else
                                        {
                                            trussSeg = beginningSeg.ParallelDis(i * trussSpacing * fillGapDirection);
                                        }
                                        Shared.DisplayProperties.TrussEdge justification = CalculateGableTrussJustification(fillGapDirection, fillGapsProps, false);
                                        AddToTrussDataIfValidSegment(trussData, ply, trussWidth, trussSeg, justification);
                                    }
                                    break;
                                }
                        }
                        break;
                    }
            }
            return trussData;
        }
        /// <summary>
        /// Centres the layout and leaves half the odd space at each end. A truss goes at the middle
        /// when the gap is close to a whole number of spacings or holds an odd number of whole
        /// spacings. Otherwise two trusses sit half a spacing either side of the middle. Trusses
        /// then step outward in whole spacings until they reach the ends. All are middle-justified.
        /// </summary>
        public static void CreateTrussDataForSplitStartEndSpacing(List<TrussDataCache> trussData, float trussSpacing, int ply, LineSeg beginningSeg, int gapDirection, float gapDistance, float width)
        {
            float halfGap = gapDistance * 0.5f;
            LineSeg centerSeg = beginningSeg.ParallelDis(halfGap * gapDirection);
            float centerOffset = 0f;
            // IEEERemainder measures from the nearest multiple: 3300 at 600 gives -300, so the
            // absolute value 300 is compared with the tolerance.
            float remainder = Math.Abs((float)Math.IEEERemainder(gapDistance, trussSpacing));
            int spaceCount = (int)Math.Floor(gapDistance / trussSpacing);
            // Gap 3300 at 600 has five whole spacings, an odd number, so trusses go at 1650 and at
            // ±600 and ±1200 from it. Gap 2700 has four, so the pair sits at 1050 and 1650, then
            // 450 and 2250.
            if (remainder < Units.ToleranceDistance || spaceCount % 2 != 0)
            {
                AddToTrussDataIfValidSegment(trussData, ply, width, centerSeg, Shared.DisplayProperties.TrussEdge.MiddleOfLine);
            }
            else
            {
                centerOffset = trussSpacing / 2f;
                LineSeg beforeCenterSeg = centerSeg.ParallelDis(-centerOffset);
                AddToTrussDataIfValidSegment(trussData, ply, width, beforeCenterSeg, Shared.DisplayProperties.TrussEdge.MiddleOfLine);
                LineSeg afterCenterSeg = centerSeg.ParallelDis(centerOffset);
                AddToTrussDataIfValidSegment(trussData, ply, width, afterCenterSeg, Shared.DisplayProperties.TrussEdge.MiddleOfLine);
            }
            // Outward steps stop before reaching the end boundary, so the odd space is split
            // between both ends.
            for (float offset = trussSpacing; offset < halfGap - centerOffset; offset += trussSpacing)
            {
                LineSeg beforeSeg = centerSeg.ParallelDis(-offset - centerOffset);
                AddToTrussDataIfValidSegment(trussData, ply, width, beforeSeg, Shared.DisplayProperties.TrussEdge.MiddleOfLine);
                LineSeg afterSeg = centerSeg.ParallelDis(offset + centerOffset);
                AddToTrussDataIfValidSegment(trussData, ply, width, afterSeg, Shared.DisplayProperties.TrussEdge.MiddleOfLine);
            }
        }
        /// <summary>
        /// A position overlapping any truss already listed, including end and gable trusses placed
        /// first, is dropped.
        /// </summary>
        private static void AddToTrussDataIfValidSegment(List<TrussDataCache> trussData, int ply, float width, LineSeg segOneSide, Shared.DisplayProperties.TrussEdge trussEdge)
        {
            if (!DoesSegmentResultInOverlapOfExistingTruss(segOneSide, trussEdge, width, Units.ToleranceDistance, trussData))
            {
                trussData.Add(new TrussDataCache(segOneSide, trussEdge, ply));
            }
        }
        /// <summary>
        /// Width uses the ply stored with the truss entry, so a first truss with its own ply gets
        /// its own face lines.
        /// </summary>
        private static void GetTrussLines(TrussDataCache trussInfo, TrussProperties trussProperties, out LineEq belowLeft, out LineEq aboveRight)
        {
            TrussUtilities.GetTrussLines(new LineEq(trussInfo.TrussSegment), trussInfo.TrussJustification, trussProperties.TopChordWidth * trussInfo.Ply, out belowLeft, out aboveRight, out LineEq centerLine);
        }
        /// <summary>
        /// A consistent profile needs the FillRoofSpace top profile, the setting switched on, and
        /// planes that pass ValidPlanesForMaintainConsistentGapProfile.
        /// </summary>
        private static bool MaintainConsistentGapProfile(FillGapsProperties props, TrussPlaneCollection planes)
        {
            return props.TopProfileMethod == TopChordAutoProfile.FillRoofSpace &&
                props.MaintainConsistentGapProfile &&
                ValidPlanesForMaintainConsistentGapProfile(planes);
        }
        /// <summary>
        /// Valid means at most two planes and none horizontal or vertical; null fails and an empty
        /// collection passes.
        /// </summary>
        private static bool ValidPlanesForMaintainConsistentGapProfile(TrussPlaneCollection planes)
        {
            bool valid = true;
            if (planes == null)
            {
                valid = false;
            }
            else
            {
                if (planes.Count > 2)
                {
                    valid = false;
                }
                foreach (TrussPlane plane in planes)
                {
                    if (plane.Plane().IsHorizontal() || plane.Plane().IsVertical())
                    {
                        valid = false;
                        break;
                    }
                }
            }
            return valid;
        }
        /// <summary>
        /// Picks the truss that gap trusses copy their profile from. With two trusses that both
        /// have valid ends, the start is the default. If both or neither have plane-defined
        /// top-chord ends, the end wins when its span is longer, provided both share northlight
        /// status or the end is northlight. It also wins when spans are equal and it is northlight.
        /// If only one has plane ends, the end wins when it is that one. The alternate flag then
        /// turns a start choice into the end. A single truss is used if its ends are valid.
        /// </summary>
        private static ITruss GetBestGapTrussProfile(IStructural startSupport, IStructural endSupport, bool useAlternateProfile)
        {
            ITruss bestProfile = null;
            ITruss startTruss = startSupport as ITruss;
            ITruss endTruss = endSupport as ITruss;
            if (startTruss != null && endTruss != null)
            {
                if (HasValidEnds(startTruss) && HasValidEnds(endTruss))
                {
                    bool startIsNorthlight = startTruss.TCPlanes.Any(plane => plane.DefinedFromPlane && plane.ContainedIPlane.IsNorthlightPlane);
                    bool endIsNorthlight = endTruss.TCPlanes.Any(plane => plane.DefinedFromPlane && plane.ContainedIPlane.IsNorthlightPlane);
                    bestProfile = startTruss;
                    bool startHasPlaneEnds = HasTopChordPlaneEnds(startTruss);
                    bool endHasPlaneEnds = HasTopChordPlaneEnds(endTruss);
                    if (startHasPlaneEnds == endHasPlaneEnds)
                    {
                        // For example, spans of 6000 and 7200, neither northlight, pick the end
                        // truss.
                        float spanDifference = endTruss.Span(true) - startTruss.Span(true);
                        if (spanDifference > Units.ToleranceDistance)
                        {
                            if (startIsNorthlight == endIsNorthlight || endIsNorthlight)
                            {
                                bestProfile = endTruss;
                            }
                        }
                        else if (endIsNorthlight && Math.Abs(spanDifference) < Units.ToleranceDistance)
                        {
                            bestProfile = endTruss;
                        }
                    }
                    else if (endHasPlaneEnds)
                    {
                        bestProfile = endTruss;
                    }
                }
                // Swaps only when a best profile was chosen above, which needs both trusses to
                // have valid ends.
                if (bestProfile != null && useAlternateProfile && bestProfile == startTruss)
                {
                    bestProfile = endTruss;
                }
            }
            else if (startTruss != null)
            {
                if (HasValidEnds(startTruss))
                {
                    bestProfile = startTruss;
                }
            }
            else if (endTruss != null && HasValidEnds(endTruss))
            {
                bestProfile = endTruss;
            }
            return bestProfile;
        }
        /// <summary>
        /// Mono-pitched trusses are judged by their left top-chord end only; others need both ends
        /// on planes.
        /// </summary>
        private static bool HasTopChordPlaneEnds(ITruss truss)
        {
            if (truss.IsMonoPitched)
            {
                return HasPlaneEnd(truss.Ends.TCLeft);
            }
            return HasPlaneEnd(truss.Ends.TCLeft) && HasPlaneEnd(truss.Ends.TCRight);
        }
        /// <summary>
        /// All four chord ends must have valid equations.
        /// </summary>
        private static bool HasValidEnds(ITruss truss)
        {
            return truss.Ends.BCLeft.IsValidEquation &&
                truss.Ends.BCRight.IsValidEquation &&
                truss.Ends.TCLeft.IsValidEquation &&
                truss.Ends.TCRight.IsValidEquation;
        }
        /// <summary>
        /// The end must have a valid entity and that entity must be a plane.
        /// </summary>
        private static bool HasPlaneEnd(TrussEnd trussEnd)
        {
            return trussEnd.IsValidEntity && trussEnd.definingEntity.SelectedEntity is IPlane;
        }
        /// <summary>
        /// Returns the gable truss to include for a connection. That is the support itself when it
        /// is a truss, otherwise the cached gable truss, and only while it sits under a scratch
        /// pad. The structural setting and shape come from the properties. A reversal builds a
        /// reversed copy, with a copy of its piggyback, instead of changing the existing truss;
        /// trusses with jack characteristics are not reversed.
        /// </summary>
        private static ITruss GetGableTruss(ConnectionDataCache connectionDataCache, FillGapsProperties fillGapsProps, bool reverseTruss)
        {
            if (connectionDataCache.IsFillGapGable)
            {
                ITruss gableTruss = connectionDataCache.RoofSupport as ITruss;
                if (gableTruss == null)
                {
                    gableTruss = connectionDataCache.GapGableData.GableTruss;
                }
                if (gableTruss != null && gableTruss.FindParent<IScratchPad>() != null)
                {
                    if (fillGapsProps.StructuralGable)
                    {
                        gableTruss.GableStatus = GableType.Structural;
                    }
                    if (reverseTruss && !gableTruss.HasJackCharacteristics())
                    {
                        gableTruss = gableTruss.CreateCopy();
                        ITruss piggyback = gableTruss.AssociatedPiggy;
                        gableTruss.AssociatedPiggy = piggyback == null ? null : piggyback.CreateCopy();
                        ((IModifyProfileAndEntities)gableTruss).ReverseEntityAndChildrenProfiles();
                    }
                    gableTruss.Properties.ShapeStatus = fillGapsProps.DesiredTrussShapeType;
                    return gableTruss;
                }
            }
            return null;
        }
        /// <summary>
        /// Compares the top-chord end entities of a new gap truss with its profiling truss.
        /// matchEnds is true when neither end differs from the profiling truss's entities. A
        /// differing end needs trimming only when it rests on a non-girder truss. When neither
        /// truss has valid ends, ends count as matched. When only one does, the other's entities
        /// are null, so every non-null end of the new truss differs.
        /// </summary>
        private static bool RequireEndTrim(ITruss gapTruss, ITruss profilingTruss, out bool matchEnds, out bool trimLeft, out bool trimRight)
        {
            trimLeft = trimRight = false;
            matchEnds = false;
            if (gapTruss == null || profilingTruss == null)
            {
                return false;
            }
            bool gapTrussHasValidEnds = HasValidEnds(gapTruss);
            bool profilingTrussHasValidEnds = HasValidEnds(profilingTruss);
            if (!gapTrussHasValidEnds && !profilingTrussHasValidEnds)
            {
                matchEnds = true;
                return false;
            }
            EntitySegment gapLeft = gapTrussHasValidEnds ? gapTruss.Ends.TCLeft.definingEntity : null;
            EntitySegment gapRight = gapTrussHasValidEnds ? gapTruss.Ends.TCRight.definingEntity : null;
            EntitySegment profilingLeft = profilingTrussHasValidEnds ? profilingTruss.Ends.TCLeft.definingEntity : null;
            EntitySegment profilingRight = profilingTrussHasValidEnds ? profilingTruss.Ends.TCRight.definingEntity : null;
            ISelectable gapLeftEntity = gapLeft != null ? gapLeft.SelectedEntity : null;
            ISelectable gapRightEntity = gapRight != null ? gapRight.SelectedEntity : null;
            ISelectable profilingLeftEntity = profilingLeft != null ? profilingLeft.SelectedEntity : null;
            ISelectable profilingRightEntity = profilingRight != null ? profilingRight.SelectedEntity : null;
            trimLeft = gapLeftEntity != null && gapLeftEntity != profilingLeftEntity && gapLeftEntity != profilingRightEntity;
            trimRight = gapRightEntity != null && gapRightEntity != profilingLeftEntity && gapRightEntity != profilingRightEntity;
            // Worked out before the girder check, so an end on a girder still counts as not
            // matching.
            matchEnds = !trimLeft && !trimRight;
            if (trimLeft)
            {
                trimLeft = gapLeftEntity is IBasicTruss leftTruss && !leftTruss.IsGirder;
            }
            if (trimRight)
            {
                trimRight = gapRightEntity is IBasicTruss rightTruss && !rightTruss.IsGirder;
            }
            return trimLeft || trimRight;
        }
        /// <summary>
        /// When one end of the modified truss rests on a fascia that also defines an end of the
        /// profiling truss, that end takes the matching original top chord. It copies from the same
        /// side, or from the opposite side when the fascia is the profiling truss's other end. The
        /// profiling truss's fascia on the requested side must exist for either copy.
        /// </summary>
        private static void UpdateTrussTopChordForFasciaCondition(ITruss modifyingTruss, ITruss profilingTruss, bool leftEnd)
        {
            IRoofFascia modifyingFascia = leftEnd
                ? modifyingTruss.Ends.TCLeft.definingEntity.SelectedEntity as IRoofFascia
                : modifyingTruss.Ends.TCRight.definingEntity.SelectedEntity as IRoofFascia;
            if (modifyingFascia != null)
            {
                IRoofFascia profilingLeftFascia = profilingTruss.Ends.TCLeft.definingEntity.SelectedEntity as IRoofFascia;
                IRoofFascia profilingRightFascia = profilingTruss.Ends.TCRight.definingEntity.SelectedEntity as IRoofFascia;
                if (leftEnd && profilingLeftFascia != null)
                {
                    if (modifyingFascia == profilingLeftFascia)
                    {
                        if (profilingTruss.OriginalLeftTopChord != null)
                        {
                            modifyingTruss.OriginalLeftTopChord = profilingTruss.OriginalLeftTopChord;
                        }
                    }
                    else if (modifyingFascia == profilingRightFascia && profilingTruss.OriginalRightTopChord != null)
                    {
                        modifyingTruss.OriginalLeftTopChord = profilingTruss.OriginalRightTopChord;
                    }
                }
                else if (!leftEnd && profilingRightFascia != null)
                {
                    if (modifyingFascia == profilingRightFascia)
                    {
                        if (profilingTruss.OriginalRightTopChord != null)
                        {
                            modifyingTruss.OriginalRightTopChord = profilingTruss.OriginalRightTopChord;
                        }
                    }
                    else if (modifyingFascia == profilingLeftFascia && profilingTruss.OriginalLeftTopChord != null)
                    {
                        modifyingTruss.OriginalRightTopChord = profilingTruss.OriginalLeftTopChord;
                    }
                }
            }
        }
        /// <summary>
        /// Copies the profiling truss's top-chord planes and ends for a new gap truss. The plane
        /// setdown is reset, and secondary ends are dropped when the profiling truss has them.
        /// </summary>
        private static void SetupGapTrussPlanesAndEnds(ITruss profilingTruss, out TrussPlaneCollection topChordTrussPlanes, out TrussEndGroup trussEnds)
        {
            topChordTrussPlanes = new TrussPlaneCollection(profilingTruss.TCPlanes);
            trussEnds = new TrussEndGroup(profilingTruss.Ends);
            foreach (TrussPlane plane in topChordTrussPlanes)
            {
                plane.SetDownInfo = new SetdownInfo();
            }
            if (trussEnds.SecTCLeft.IsValidEquation)
            {
                trussEnds.SecTCLeft = new TrussEnd();
                trussEnds.SecTCRight = new TrussEnd();
                trussEnds.SecBCLeft = new TrussEnd();
                trussEnds.SecBCRight = new TrussEnd();
            }
        }
        /// <summary>
        /// Decides whether gap trusses may switch to the other support's profile partway across.
        /// Both supports must be trusses with valid ends and the alternate profile must be off. If
        /// all four top-chord ends rest on one entity but on different segments of it, the primary
        /// profile is dropped and null is returned. Spans must differ, exactly one end of the other
        /// truss must share an entity with the primary, and the unshared end must be a non-parallel
        /// line on a load-bearing wall.
        /// </summary>
        private static bool CanUseDualProfilingTruss(GapDataCache gapData, out ITruss primaryProfilingTruss, out ITruss secondaryProfilingTruss, out LineSeg secondarySegment)
        {
            primaryProfilingTruss = GetBestGapTrussProfile(gapData.StartStructural, gapData.EndStructural, gapData.Properties.UseAlternateProfile);
            secondaryProfilingTruss = null;
            secondarySegment = new LineSeg();
            if (gapData.Properties.UseAlternateProfile || gapData.StartStructural == null || gapData.EndStructural == null)
            {
                return false;
            }
            ITruss startTruss = gapData.StartStructural as ITruss;
            ITruss endTruss = gapData.EndStructural as ITruss;
            if (startTruss == null || endTruss == null || !HasValidEnds(startTruss) || !HasValidEnds(endTruss))
            {
                return false;
            }
            ITruss otherTruss = primaryProfilingTruss == startTruss ? endTruss : startTruss;
            EntitySegment primaryLeft = primaryProfilingTruss.Ends.TCLeft.definingEntity;
            EntitySegment primaryRight = primaryProfilingTruss.Ends.TCRight.definingEntity;
            EntitySegment otherLeft = otherTruss.Ends.TCLeft.definingEntity;
            EntitySegment otherRight = otherTruss.Ends.TCRight.definingEntity;
            if (primaryLeft.SelectedEntity == primaryRight.SelectedEntity &&
                primaryRight.SelectedEntity == otherLeft.SelectedEntity &&
                otherLeft.SelectedEntity == otherRight.SelectedEntity)
            {
                if ((primaryLeft != otherLeft && primaryLeft != otherRight) || (primaryRight != otherLeft && primaryRight != otherRight))
                {
                    primaryProfilingTruss = null;
                    return false;
                }
            }
            // Reference lengths are compared squared; equal spans give nothing to switch between.
            if (startTruss.ReferenceEdge.GetProjectedTo2DLnSeg().LengthSq().IsEqual(endTruss.ReferenceEdge.GetProjectedTo2DLnSeg().LengthSq(), Units.ToleranceDistance))
            {
                return false;
            }
            bool otherLeftShared = otherLeft.SelectedEntity == primaryLeft.SelectedEntity || otherLeft.SelectedEntity == primaryRight.SelectedEntity;
            bool otherRightShared = otherRight.SelectedEntity == primaryLeft.SelectedEntity || otherRight.SelectedEntity == primaryRight.SelectedEntity;
            if (otherLeftShared == otherRightShared)
            {
                return false;
            }
            LineSeg otherEndSeg = otherLeftShared ? otherRight.Segment2D() : otherLeft.Segment2D();
            if (otherEndSeg.IsParallel(otherTruss.ReferenceEdge.GetProjectedTo2DLnSeg()))
            {
                return false;
            }
            bool isLoadBearing = false;
            ILinearStructural otherEndSupport = otherLeftShared
                ? otherRight.SelectedEntity as ILinearStructural
                : otherLeft.SelectedEntity as ILinearStructural;
            if (otherEndSupport is ICommonWallStructural supportWall)
            {
                isLoadBearing = supportWall.IsLoadBearing;
            }
            if (isLoadBearing)
            {
                secondaryProfilingTruss = otherTruss;
                // The unshared end segment is split where the other truss's centre line crosses
                // it. The part kept is the one beyond that crossing when the segment's start is
                // farther from the primary centre line than both the other truss and its own
                // centre line; otherwise the part before it.
                LineEq primaryCenterLine = new LineEq(primaryProfilingTruss.tLineC);
                LineEq otherCenterLine = new LineEq(otherTruss.tLineC);
                FPoint intersection = otherCenterLine.Intersect(new LineEq(otherEndSeg));
                float otherTrussDistance = primaryCenterLine.Distance(otherTruss.tLineC.StartPoint);
                float endSegDistance = primaryCenterLine.Distance(otherEndSeg.StartPoint);
                if (endSegDistance > otherTrussDistance && endSegDistance > otherCenterLine.Distance(otherEndSeg.StartPoint))
                {
                    secondarySegment = new LineSeg(intersection, otherEndSeg.EndPoint);
                }
                else
                {
                    secondarySegment = new LineSeg(otherEndSeg.StartPoint, intersection);
                }
            }
            return isLoadBearing;
        }
        /// <summary>
        /// True when the entity is the recorded gable truss of either connection marked as a gable.
        /// </summary>
        private static bool IsFillGapGable(IFillGaps fillGap, IEntity possibleGableTruss)
        {
            if (fillGap.GapDataCache.BelowLeftConnection.IsFillGapGable && fillGap.GapDataCache.BelowLeftConnection.GapGableData.GableTruss == possibleGableTruss)
            {
                return true;
            }
            if (fillGap.GapDataCache.AboveRightConnection.IsFillGapGable && fillGap.GapDataCache.AboveRightConnection.GapGableData.GableTruss == possibleGableTruss)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Places the first truss next to a gable that has a supporting entity. The beginning
        /// segment is projected onto the chosen edge line of that entity and moved along the ridge
        /// direction by FirstTrussOffset. It gets the first-truss ply. Any other reference setting
        /// keeps the segment where it is. No entity gives false.
        /// </summary>
        private static bool AddFirstStartTrussInfo(GapDataCache gapData, GapGableDataCache gapGableData, LineSeg beginningSeg, FillGapsProperties fillGapsProps, ILinearStructural startSupport, out TrussDataCache trussData)
        {
            trussData = null;
            if (gapGableData != null && gapGableData.AssociatedEntity != null)
            {
                LineSeg trussSeg = new LineSeg(beginningSeg);
                FPoint ridgeDirection = gapGableData.RidgeLineDirection;
                if (fillGapsProps.FirstTrussReferenceEdge == FillGapsProperties.ReferenceEdge.OutsideEdge)
                {
                    LineEq outsideLine = gapGableData.EntityOutsideEdgeLine;
                    trussSeg = new LineSeg(outsideLine.Project(trussSeg[0]), outsideLine.Project(trussSeg[1]));
                }
                else if (fillGapsProps.FirstTrussReferenceEdge == FillGapsProperties.ReferenceEdge.InsideEdge)
                {
                    LineEq insideLine = gapGableData.EntityInsideEdgeLine;
                    trussSeg = new LineSeg(insideLine.Project(trussSeg[0]), insideLine.Project(trussSeg[1]));
                }
                else if (fillGapsProps.FirstTrussReferenceEdge == FillGapsProperties.ReferenceEdge.BrickEdge)
                {
                    LineEq brickLine = gapGableData.EntityBrickEdgeLine;
                    trussSeg = new LineSeg(brickLine.Project(trussSeg[0]), brickLine.Project(trussSeg[1]));
                }
                else if (fillGapsProps.FirstTrussReferenceEdge == FillGapsProperties.ReferenceEdge.GablePlane)
                {
                    LineEq planeLine = gapGableData.GablePlaneLine;
                    trussSeg = new LineSeg(planeLine.Project(trussSeg[0]), planeLine.Project(trussSeg[1]));
                }
                // Negated comparison: any offset not below ToleranceDistance is applied.
                if (!(fillGapsProps.FirstTrussOffset < Units.ToleranceDistance))
                {
                    trussSeg = new LineSeg(trussSeg[0] + ridgeDirection * fillGapsProps.FirstTrussOffset, trussSeg[1] + ridgeDirection * fillGapsProps.FirstTrussOffset);
                }
                Shared.DisplayProperties.TrussEdge justification = CalculateGableTrussJustification(trussSeg, ridgeDirection, fillGapsProps, false);
                trussData = new TrussDataCache(trussSeg, justification, fillGapsProps.FirstTrussPly);
            }
            return trussData != null;
        }
        /// <summary>
        /// Builds one fill truss from its entry and profile inputs. Tributary width comes from the
        /// actual spacing FillGap stored. Unless planes are used as given with a consistent
        /// profile, only planes whose cut polygon the truss line crosses or lies in are kept, along
        /// with planes with no contained plane. Without a consistent profile their chord ends are
        /// reset. If no plane qualifies, all given planes are used.
        /// </summary>
        private static ITruss CreateGapTruss(TrussDataCache trussDataCache,
            FillGapsProperties fillGapProps,
            TopChordAutoProfile tcAutoProfile,
            BottomChordAutoProfile bcAutoProfile,
            TrussPlaneCollection topChordTrussPlanes,
            TrussEndGroup trussEnds,
            bool reversePlanes,
            TrussProperties trussProperties,
            EntityCollection allPlanesInJob,
            TrussManager trussManager,
            bool trimStart = true,
            bool trimEnd = true,
            bool trimToNonGirder = false)
        {
            TrussCreationDataContainer container = new TrussCreationDataContainer();
            container.RespectPiggyBackPlane = trussProperties.RespectPiggyBackPlane;
            // Set by FillGap before any truss is built, so CreateGapTrusses must run FillGap
            // first.
            container.BottomChordTributaryWidth = fillGapProps.ActualTrussSpacing;
            container.Type = UserInputTrussType.AutoFrame;
            container.ReferenceSegment = trussDataCache.TrussSegment;
            container.Justification = trussDataCache.TrussJustification;
            container.Plies = trussDataCache.Ply;
            container.IsTrimmed = true;
            container.IsTrimmedToNonGirder = trimToNonGirder;
            container.IsStartTrimmed = trimStart;
            container.IsEndTrimmed = trimEnd;
            container.TopProfileIncludeNonIntersectedPlanes = fillGapProps.MaintainConsistentGapProfile;
            container.TrussEnds = trussEnds;
            container.TopAutoProfile = tcAutoProfile;
            container.BottomAutoProfile = bcAutoProfile;
            container.InputDesiredShapeTrussType = fillGapProps.DesiredTrussShapeType;
            container.DetailTrussGapData = new DetailTrussGapData(fillGapProps.DetailTrussGapData);

            bool planesFiltered = false;
            bool maintainConsistentProfile = MaintainConsistentGapProfile(fillGapProps, topChordTrussPlanes);
            if (container.TopAutoProfile != TopChordAutoProfile.UsePlanesAsGiven || !maintainConsistentProfile)
            {
                TrussPlaneCollection intersectedPlanes = new TrussPlaneCollection();
                foreach (ITrussPlane trussPlane in topChordTrussPlanes)
                {
                    bool intersectsPlane;
                    if (trussPlane.ContainedIPlane == null)
                    {
                        intersectsPlane = true;
                    }
                    else
                    {
                        PolygonN planePolygon = trussPlane.ContainedIPlane.Get2DCutPlanePoly();
                        intersectsPlane = planePolygon != null && planePolygon.IsLineIntersectingOrInside(trussDataCache.TrussSegment);
                    }
                    if (intersectsPlane)
                    {
                        if (!maintainConsistentProfile && trussPlane is TrussPlane plane)
                        {
                            plane.LeftChord = new ChordEnd();
                            plane.RightChord = new ChordEnd();
                        }
                        intersectedPlanes.Add(trussPlane);
                        planesFiltered = true;
                    }
                }
                if (planesFiltered)
                {
                    container.TopChordsPlanes = intersectedPlanes;
                }
            }
            if (!planesFiltered)
            {
                container.TopChordsPlanes = topChordTrussPlanes;
            }
            return CreateTruss(container, reversePlanes, allPlanesInJob, trussManager);
        }
        /// <summary>
        /// Orders connections across the slope by the side of Y's below-left line on which X's
        /// below-left line lies. The origin projected onto X's line gives a point on it. Collinear
        /// lines give 0 and fall back to entity IDs, so equal positions still sort the same way
        /// each time.
        /// </summary>
        private static int DeckingConnectionDataSorter(ConnectionDataCache connectionDataX, ConnectionDataCache connectionDataY)
        {
            LineEq belowLeftLineX = connectionDataX.BelowLeftLine;
            int order = (int)connectionDataY.BelowLeftLine.Fsign(belowLeftLineX.Project(new FPoint(0f, 0f)));
            if (order == 0)
            {
                order = ((IEntityID)connectionDataX.RoofSupport).ID.CompareTo(((IEntityID)connectionDataY.RoofSupport).ID);
            }
            return order;
        }
        /// <summary>
        /// Orders gaps with higher start Y first when the Y values differ beyond tolerance,
        /// otherwise by ascending X. For example, (0,500) comes before (0,100), and (100,300)
        /// before (200,300).
        /// </summary>
        private static int GapDataSorter(GapDataCache gapData1, GapDataCache gapData2)
        {
            FPoint start1 = gapData1.GapSegment.StartPoint;
            FPoint start2 = gapData2.GapSegment.StartPoint;
            if (Math.Abs(start1.Y - start2.Y) > Units.ToleranceDistance)
            {
                return start2.Y.CompareTo(start1.Y);
            }
            return start1.X.CompareTo(start2.X);
        }
        /// <summary>
        /// Builds a plan polygon from the plane's cut polygon, keeping its points in their stored
        /// order.
        /// </summary>
        private static PolygonN ClockwisePlanePolygon(IPlane plane)
        {
            FPoint[] points = new FPoint[plane.CutPlanePoly.Length];
            for (int i = 0; i < plane.CutPlanePoly.Length; i++)
            {
                points[i] = plane.CutPlanePoly[i].Point2D();
            }
            return new PolygonN(points.Length, points);
        }
        /// <summary>
        /// Test points one TolInchToInternal to either side of the overhang midpoint. If the
        /// positive-side point is inside the plane, the support's centre must be on that side;
        /// otherwise it must be on the negative side. The support must lie under the plane, not
        /// beyond the overhang.
        /// </summary>
        private static bool IsSupportInValidSide(PolygonN planePolygon, LineSeg rakedOverhangSeg2D, IBackspanSupport support)
        {
            FPoint insidePoint = rakedOverhangSeg2D.ParallelVectorDis(Units.TolInchToInternal).MidPoint;
            FPoint outsidePoint = rakedOverhangSeg2D.ParallelVectorDis(-Units.TolInchToInternal).MidPoint;
            if (planePolygon.IsPointInside(insidePoint, false))
            {
                if (rakedOverhangSeg2D.WhichSide(insidePoint) == rakedOverhangSeg2D.WhichSide(support.PlanPolygon.Centre()))
                {
                    return true;
                }
            }
            else if (rakedOverhangSeg2D.WhichSide(outsidePoint) == rakedOverhangSeg2D.WhichSide(support.PlanPolygon.Centre()))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Every backspan support in the job, gathered into a list the candidate search can walk
        /// through.
        /// </summary>
        private static List<IBackspanSupport> AllBackspanSupports(IJobPortalEx jobPortal)
        {
            List<IBackspanSupport> supports = new List<IBackspanSupport>();
            foreach (IBackspanSupport support in EntityEnumerableUtilities.GetAllEntitiesOfType(jobPortal.Job, typeof(IBackspanSupport), true))
            {
                supports.Add(support);
            }
            return supports;
        }
    }
}
