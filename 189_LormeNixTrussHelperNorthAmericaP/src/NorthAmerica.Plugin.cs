/*
 * Static and instance helpers on the truss helper class turn a truss's entity-type results into
 * class flags and supporting-entity connections, chain loose line segments into one left-to-right
 * path, and reshape top chord polygons so their outer ends sit at x = 0 and x = span.
 * Supporting-entity setup reads the TrussClass that the class-flag builder writes, so the flags
 * must be assigned first for the jack branch to fire. Segment chaining consumes the list it is
 * given, and it can fold overlapping parallel raking segments back into one. The overhang trimming
 * works on cloned members, routing each clone through a side selector to the left or right polygon
 * edits, which locate the right end points by index. A separate routine walks load cases and ply
 * count to pick a side-load transfer factor for multi-ply Eurocode girders.
 */
using LormeNix.BuildingCode.SCA;
using LormeNix.Geometry;
using LormeNix.Loading;
using LormeNix.Objects.Defaults;
using LormeNix.Parts;
using LormeNix.Pieces;
using LormeNix.Pieces.Objects;
using LormeNix.Truss;
using LormeNix.TrussHelper.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using UnitClass;
using ITruss = LormeNix.TrussBase.ITruss;
using InputMethod = LormeNix.Defaults.InputMethod;
using DesignCode = LormeNix.Defaults.DesignCode;
using LormeNix.Analog;
using LormeNix.BuildingCode;
using LormeNix.Objects.Parts;
using LormeNix.Objects.EntityType;
using LormeNix.Objects;
using LormeNix.DisplayProperties;
using LormeNix.EntityTypes;
using LormeNix.EntityTypes.Managers;
using LormeNix.BuildingCode.EntityType;
using LormeNix.Geometry.Utilities;
using LormeNix.FabOpti;
using LormeNix.Bearings;
using LormeNix.Objects.Bearings;
using System.Windows.Forms;
using LormeNix.Truss.Annotations;
using LormeNix.TrussHelpers.Logging;
using LormeNix.Exceptions;
using LormeNix.Analogs.Analysis.Objects;
using System.Runtime.Remoting.Messaging;
using LormeNix.EntityTypes.Data;
using LormeNix.Analogs;
using LormeNix.Defaults.Objects;
using LormeNix.TrussBase.Helpers;
using LormeNix.Foundation.Units;
using LormeNix.Analogs.Analog;
using LormeNix.Analogs.Model;
using LormeNix.OptimalConversion;
using LormeNix.Reinforcements;
using LormeNix.DragDrop.Interfaces;
using LormeNix.Loading.Basis;
using LormeNix.Geometry.Utilities.ExtensionMethods;
using LormeNix.TrussBase.Helpers.DeflectionResults;
using LormeNix.Loading.ExtensionMethods;
using LormeNix.Bearings.Interfaces;
using LormeNix.TrussHelper.ExtensionMethods;
using LormeNix.Truss.Helpers.Libraries;
using LormeNix.Loading.Objects;
using LormeNix.Geometry.Testing;
using LormeNix.Loading.Interfaces;
using LormeNix.Loading.UniformDistributedLoad;
using System.Security.Cryptography;
using LormeNix.Truss.Helpers.BirdsMouthServices;
using LormeNix.Truss.Helpers.Wizards.Managers;
using System.Windows.Interop;
using LormeNix.EngineeringApplication;
using LormeNix.DeserializeMaterials.Objects;
using LormeNix.Material;
using LormeNix.Material.MaterialsAPI.Entity;
using LormeNix.Material.MaterialsAPI.Services;
using LormeNix.Overrides.OverrideTypeUtility;
using LormeNix.Helpers;
using LormeNix.Overrides;
using LormeNix.Bearings.Objects;

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
    using TrussParts = LormeNix.Truss.TrussParts;
    /// <summary>
    /// This class implementes the Truss Helper External API 
    /// </summary>
    public partial class TrussHelper : AlmedexTrussHelpers
    {
        /// <summary>
        /// This method sets supporting entities data for the input truss by copying ones from an input trussTypeData object.
        /// If truss is not set, then do nothing.
        /// </summary>
        /// <param name="truss"></param>
        /// <param name="trussTypeData"></param>
        /// <param name="addGableSupport"></param>
        private static void SetSupportingEntityData(LormeNix.Truss.Truss truss, ITrussTypeData trussTypeData, bool addGableSupport = false)
        {
            // A null truss or null type data leaves everything untouched.
            if (truss != null && trussTypeData != null)
            {
                // Existing supporting entities are kept as they are unless the list is null or
                // empty; asking for gable support always rebuilds the list.
                if (trussTypeData.SupportingEntityData == null || trussTypeData.SupportingEntityData.Count < 1 || addGableSupport)
                {
                    // Any previous connections are dropped here. If TrussClass is null and no
                    // gable support was asked for, the list is left empty but not null.
                    trussTypeData.SupportingEntityData = new List<IEntityConnection>();

                    //Always recreate gable support for the transfer job, as this information is going to be completely different between jobs
                    if (addGableSupport)
                    {
                        // The gable connection spans the full truss width and points at a blank
                        // truss-type object that sits below, not on top. Returning right away
                        // skips the jack handling, so a gable rebuild yields exactly one
                        // connection.
                        IEntityConnection gableEntityConnection = (IEntityConnection)EntityTypeManager.CreateDataObjectFromInterfaceName("IEntityConnection");
                        gableEntityConnection.Width = truss.Span;
                        gableEntityConnection.ConnectedEntity = (IEntityTypeBasicData)(ITrussTypeBasicData)EntityTypeManager.CreateDataObjectFromInterfaceName("ITrussTypeBasicData");
                        gableEntityConnection.OnTop = false;
                        trussTypeData.SupportingEntityData.Add(gableEntityConnection);
                        return;
                    }
                    // A null IsJackTruss counts as false through GetValueOrDefault, so only an
                    // explicit true adds the jack support.
                    if (trussTypeData.BasicTrussTypeData.TrussClass != null)
                    {
                        if (trussTypeData.BasicTrussTypeData.TrussClass.IsJackTruss.GetValueOrDefault())
                        {
                            // Adds one connection whose connected entity is a fresh truss type
                            // with a new, empty class object, flagged as part of the roof.
                            IEntityConnection school = (IEntityConnection)EntityTypeManager.CreateDataObjectFromInterfaceName("IEntityConnection");
                            ITrussTypeBasicData trussType = (ITrussTypeBasicData)EntityTypeManager.CreateDataObjectFromInterfaceName("ITrussTypeBasicData");
                            trussType.TrussClass = (EntityTypeManager.CreateDataObjectFromInterfaceName("ITrussTypeClassData") as ITrussTypeClassData);
                            school.ConnectedEntity = trussType;
                            school.ConnectedEntity.IsPartOfRoof = new bool?(true);
                            trussTypeData.SupportingEntityData.Add(school);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get Entity usage based on the EntityTypeProperty
        /// </summary>
        /// <param name="usage"></param>
        /// <returns></returns>
        private static EntityLocationRegion GetEntityLocationRegion(EntityTypeUsageCategory usage)
        {
            // Roof is the starting value, so Truss, Roof and any usage without its own case
            // (anything other than Floor or Attic) all map to Roof.
            EntityLocationRegion result = EntityLocationRegion.Roof;
            switch (usage)
            {
                case EntityTypeUsageCategory.Roof:
                case EntityTypeUsageCategory.Truss:
                    result = EntityLocationRegion.Roof;
                    break;
                case EntityTypeUsageCategory.Floor:
                    result = EntityLocationRegion.Floor;
                    break;
                case EntityTypeUsageCategory.Attic:
                    result = EntityLocationRegion.Attic;
                    break;
            }
            return result;
        }

        /// <summary>
        /// This method sets the truss class data for the input truss.
        /// If truss is not set, then do nothing.
        /// </summary>
        /// <param name="truss"></param>
        /// <param name="trussTypeBasicData"></param>
        private static void SetTrussTypeClassData(LormeNix.Truss.Truss truss, ITrussTypeBasicData trussTypeBasicData)
        {
            // Nothing is written unless both the truss and the target data exist.
            if (truss != null && trussTypeBasicData != null)
            {               
                // Without entity-type results the existing TrussClass is left as it was.
                EntityTypeResults entityTypeResults = truss.EntityTypeResults;
                if (entityTypeResults != null)
                {
                    // The 'as' cast yields null if the factory returns some other type, and then
                    // nothing is assigned.
                    ITrussTypeClassData classData = EntityTypeManager.CreateDataObjectFromInterfaceName("ITrussTypeClassData") as ITrussTypeClassData;
                    if (classData != null)
                    {
                        // First pass: each flag mirrors whether the matching entity-type property
                        // is set on the truss.
                        classData.IsBlocking = new bool?(entityTypeResults.IsPropertySet(EntityTypeProperty.IsBlocking));
                        classData.IsClosure = new bool?(entityTypeResults.IsPropertySet(EntityTypeProperty.IsClosure));
                        classData.IsFascia = new bool?(entityTypeResults.IsPropertySet(EntityTypeProperty.IsFascia));
                        classData.IsLayinGable = new bool?(entityTypeResults.IsPropertySet(EntityTypeProperty.IsLayInGable));
                        classData.IsHangingBeam = new bool?(entityTypeResults.IsPropertySet(EntityTypeProperty.IsHangingBeam));
                        classData.IsJackTruss = new bool?(entityTypeResults.IsPropertySet(EntityTypeProperty.IsJack));
                        classData.IsSingleMember = new bool?(entityTypeResults.IsPropertySet(EntityTypeProperty.IsSingleMember));
                        classData.IsLedger = new bool?(entityTypeResults.IsPropertySet(EntityTypeProperty.IsLedger));
                        classData.IsUnderpurlin = new bool?(entityTypeResults.IsPropertySet(EntityTypeProperty.IsUnderpurlin));
                        classData.IsPost = new bool?(entityTypeResults.IsPropertySet(EntityTypeProperty.IsPost));
                        classData.IsRibbon = new bool?(entityTypeResults.IsPropertySet(EntityTypeProperty.IsRibbon));
                        // This starting value does not last, because every branch of the if/else
                        // chain below ends by setting IsTruss to true.
                        classData.IsTruss = new bool?(!entityTypeResults.IsPropertySet(EntityTypeProperty.IsSingleMember));
                        classData.IsValley = new bool?(entityTypeResults.IsPropertySet(EntityTypeProperty.IsValley));
                        classData.IsVergeSprocket = new bool?(entityTypeResults.IsPropertySet(EntityTypeProperty.IsVargeSprocket));
                        // Gable counts as set when any of gable end, semi-hipped or spliced is
                        // present. For example, a spliced truss with no gable-end property is
                        // still flagged as gable.
                        classData.IsGable = new bool?(entityTypeResults.IsPropertySet(EntityTypeProperty.IsGableEnd)
                            || entityTypeResults.IsPropertySet(EntityTypeProperty.IsSemiHipped)
                            || entityTypeResults.IsPropertySet(EntityTypeProperty.IsSpliced));
                        // Header status comes from the truss information rather than from the
                        // entity-type results.
                        classData.IsHeader = new bool?(truss.Information.IsHeaderTruss);
                        // Lay-in gable forces both the lay-in flag and IsTruss to true.
                        if (entityTypeResults.IsPropertySet(EntityTypeProperty.IsLayInGable))
                        {
                            classData.IsLayinGable = new bool?(true);
                            classData.IsTruss = new bool?(true);
                        }
                        // Verge sprocket comes first, then manual linear input; every other truss
                        // falls to the last branch.
                        if (entityTypeResults.IsPropertySet(EntityTypeProperty.IsVargeSprocket))
                        {
                            classData.IsVergeSprocket = new bool?(true);
                            classData.IsTruss = new bool?(true);
                        }
                        else if (truss.Defaults.GeneralSettings.InputMethod == InputMethod.ManualLinear)
                        {
                            classData.IsTruss = new bool?(true);
                        }
                        else
                        {
                            classData.IsTruss = new bool?(true);
                            // Only the first matching one of single member, hanging beam and
                            // blocking is re-asserted, in that priority order.
                            if (entityTypeResults.IsPropertySet(EntityTypeProperty.IsSingleMember))
                            {
                                classData.IsSingleMember = new bool?(true);
                            }
                            else if (entityTypeResults.IsPropertySet(EntityTypeProperty.IsHangingBeam))
                            {
                                classData.IsHangingBeam = new bool?(true);
                            }
                            else if (entityTypeResults.IsPropertySet(EntityTypeProperty.IsBlocking))
                            {
                                classData.IsBlocking = new bool?(true);
                            }
                            else
                            {
                                // When none of those three is set, valley, jack and gable are
                                // recomputed from the same properties as in the first pass.
                                classData.IsValley = new bool?(entityTypeResults.IsPropertySet(EntityTypeProperty.IsValley));
                                classData.IsJackTruss = new bool?(entityTypeResults.IsPropertySet(EntityTypeProperty.IsJack));
                                classData.IsGable = new bool?(entityTypeResults.IsPropertySet(EntityTypeProperty.IsGableEnd)
                                || entityTypeResults.IsPropertySet(EntityTypeProperty.IsSemiHipped)
                                || entityTypeResults.IsPropertySet(EntityTypeProperty.IsSpliced));
                            }
                        }
                        // The finished class object replaces any TrussClass already on the basic
                        // data.
                        trussTypeBasicData.TrussClass = classData;
                    }
                }
            }
        }

        /// <summary>
        /// Collects, recursively, every member joined to the given member through a chain of
        /// splices, appending them to relatedMembers. The starting member is added too when it
        /// appears in a splice and is not already in the list. Example: with splices A–B and B–C,
        /// starting from A with an empty list gives [A, B] and then [A, B, C].
        /// </summary>
        private static void GetRelatedSpliceMembers(Member member, TrussParts pieces, List<Member> relatedMembers)
        {
            // A splice matches when the member is either of its two ends.
            IEnumerable<SpliceInfo> spliceInfos = from s in pieces.Splices where s.Mp1 == member || s.Mp2 == member select s;
            IEnumerable<Member> touchingMember1 = from r in spliceInfos select r.Mp1;
            IEnumerable<Member> touchingMember2 = from r in spliceInfos select r.Mp2;
            // ToArray fixes the new members before AddRange changes relatedMembers. Left lazy,
            // Except would be re-evaluated against the grown list, come out empty, and stop the
            // recursion. Excluding members already collected is also what makes the recursion end.
            IEnumerable<Member> newTouchingMembers = touchingMember1.Union(touchingMember2).Except(relatedMembers).ToArray();

            relatedMembers.AddRange(newTouchingMembers);
            foreach (Member mp in newTouchingMembers)
            {
                GetRelatedSpliceMembers(mp, pieces, relatedMembers);
            }
        }

        /// <summary>
        /// This gets the list of line members combined together to form the top chord polygon
        /// </summary>
        /// <param name="segmentList"></param>
        /// <returns></returns>
        private static List<LineSeg2D> GetSegmentChainFromLeftToRight(List<LineSeg2D> segmentList)
        {
            // Plain chaining, with no merging of raking segments.
            return GetSegmentChainFromLeftToRight(segmentList, false, 0.0f);
        }

        /// <summary>
        /// Builds a connected chain from the segments, each returned segment turned so its Start is
        /// the previous one's End. Matched segments are removed from segmentList, so the caller's
        /// list is consumed. A null or empty input returns an empty list.
        /// </summary>
        private static List<LineSeg2D> GetSegmentChainFromLeftToRight(List<LineSeg2D> segmentList, bool hasRakingTopChord, float rakingDepth)
        {
            List<LineSeg2D> sortedSegmentChainList = new List<LineSeg2D>();

            if (segmentList != null && segmentList.Count > 0)
            {
                List<Point2D> allPointList = new List<Point2D>();
                // The leftmost point starts as a default-constructed point and is replaced only by
                // an endpoint with a strictly smaller X.
                Point2D leftMostPoint = new Point2D();
                foreach (LineSeg2D lSeg in segmentList)
                {
                    allPointList.Add(lSeg.Start);
                    allPointList.Add(lSeg.End);

                    if (lSeg.Start.X < leftMostPoint.X)
                    {
                        leftMostPoint = lSeg.Start;
                    }

                    if (lSeg.End.X < leftMostPoint.X)
                    {
                        leftMostPoint = lSeg.End;
                    }
                }

                // Pairwise check within 0.5 mm: any endpoint shared with another endpoint is
                // marked. Removing the marked points leaves only the free ends. Example:
                // (0,0)-(1,1) and (1,1)-(2,0) leave just (0,0) and (2,0).
                List<int> overlappingPointIndexList = new List<int>();
                for (int i = 0; i < allPointList.Count; i++)
                {
                    for (int j = 0; j < allPointList.Count; j++)
                    {
                        if (i != j && Point2DUtils.AreSamePoint(allPointList[i], allPointList[j], Tolerance.Point5mm))
                        {
                            if (!overlappingPointIndexList.Contains(i))
                            {
                                overlappingPointIndexList.Add(i);
                            }

                            if (!overlappingPointIndexList.Contains(j))
                            {
                                overlappingPointIndexList.Add(j);
                            }
                        }
                    }
                }

                // Indices are removed from the highest down, so each removal does not shift the
                // indices still waiting.
                overlappingPointIndexList.Sort();
                for (int i = overlappingPointIndexList.Count - 1; i >= 0; i--)
                {
                    allPointList.RemoveAt(overlappingPointIndexList[i]);
                }

                // With fewer than two free ends, for example a closed loop, no chain is built and
                // the result stays empty.
                if (allPointList.Count >= 2)
                {
                    // Free ends are ordered by a comparer built from the leftmost point, and the
                    // first one becomes the chain's start.
                    allPointList.Sort(new PointPredicate(leftMostPoint));

                    Point2D startPoint = allPointList[0];
                    // Each outer pass follows connected segments from the current start. When no
                    // further segment is found, that start and the end the chain reached are
                    // dropped, and the next free end starts a new run appended after the first.
                    while (allPointList.Count > 0 && segmentList.Count > 0)
                    {
                        bool startPointFixed = false;
                        while (!startPointFixed)
                        {
                            LineSeg2D lSeg = GetSegment(segmentList, startPoint);
                            if (lSeg != null && !sortedSegmentChainList.Contains(lSeg))
                            {
                                sortedSegmentChainList.Add(lSeg);
                                // The next search begins at the far end of the segment just added,
                                // which keeps the chain continuous.
                                startPoint = lSeg.End;
                            }
                            else
                            {
                                allPointList.RemoveAt(0);
                                if (sortedSegmentChainList.Count > 0)
                                {
                                    // Removing the end the chain reached stops that free end from
                                    // being used later as a new start.
                                    allPointList.Remove(sortedSegmentChainList[sortedSegmentChainList.Count - 1].End);
                                }

                                if (allPointList.Count > 0)
                                {
                                    startPoint = allPointList[0];
                                }
                                startPointFixed = true;
                            }
                        }
                    }
                }

                // Merging is only tried when asked for and when the chain has at least two
                // segments.
                if (hasRakingTopChord && sortedSegmentChainList != null && sortedSegmentChainList.Count > 1)
                {
                    MergeOverlapingParallelRakingSegments(sortedSegmentChainList, rakingDepth);
                }
            }

            return sortedSegmentChainList;

        }

        /// <summary>
        /// Orders the end points so point1 is left of point2. When the X values are equal within
        /// Tolerance.Distance, the lower Y comes first. The segment is changed in place and the
        /// same instance is returned. Example: (5,2)-(1,3) becomes (1,3)-(5,2).
        /// </summary>
        private static LineSeg2D NormalizedSegment(LineSeg2D seg)
        {
            if (seg != null)
            {
                if (seg.point1.X > seg.point2.X || (System.Math.Abs(seg.point1.X - seg.point2.X) < Tolerance.Distance && seg.point1.Y > seg.point2.Y))
                {
                    Point2D temp = seg.point1;
                    seg.point1 = seg.point2;
                    seg.point2 = temp;
                }
            }

            return seg;
        }

        /// <summary>
        /// Finds the first segment, in list order, with either end within 0.5 mm of startPoint. It
        /// returns a new segment turned so it starts there and removes the original from the list.
        /// Returns null when nothing matches.
        /// </summary>
        private static LineSeg2D GetSegment(List<LineSeg2D> segmentList, Point2D startPoint)
        {
            LineSeg2D lSeg = null;
            foreach (LineSeg2D item in segmentList)
            {
                if (LormeNix.Geometry.Utilities.Point2DUtils.AreSamePoint(startPoint, item.Start, Tolerance.Point5mm))
                {
                    lSeg = new LineSeg2D(item.Start, item.End);
                    // Breaking right after Remove matters, because continuing a foreach over a
                    // changed List would throw.
                    segmentList.Remove(item);
                    break;
                }
                else if (LormeNix.Geometry.Utilities.Point2DUtils.AreSamePoint(startPoint, item.End, Tolerance.Point5mm))
                {
                    lSeg = new LineSeg2D(item.End, item.Start);
                    segmentList.Remove(item);
                    break;
                }
            }

            return lSeg;
        }

        /// <summary>
        /// Folds neighbouring raking segments into one when they are parallel and overlapping but
        /// not joined end to start, and lie within rakingDepth plus 0.5 mm of each other. The
        /// caller's list is rewritten only if at least one merge happened.
        /// </summary>
        private static void MergeOverlapingParallelRakingSegments(List<LineSeg2D> sortedSegmentChainList, float rakingDepth)
        {
            if (sortedSegmentChainList != null && sortedSegmentChainList.Count > 1)
            {
                bool mergerDone = false;
                List<int> mergeIndexList = new List<int>();

                // Work is done on a copy, so the caller's list stays intact until the final
                // replace.
                List<LineSeg2D> processList = new List<LineSeg2D>(sortedSegmentChainList);

                // previousLineSeg always takes the original current segment, not the merged one,
                // so each test compares two original neighbours.
                LineSeg2D previousLineSeg = sortedSegmentChainList[0];
                for (int i = 1; i < processList.Count; i++)
                {
                    var currentLineSeg = processList[i];
                    if (!Point2DUtils.AreSamePoint(previousLineSeg.End, currentLineSeg.Start, Tolerance.Point5mm)
                        && LineSeg2DUtils.AreLsegsParallel(previousLineSeg, currentLineSeg, Tolerance.Angle)
                        && LineSeg2DUtils.Overlap(previousLineSeg, currentLineSeg)
                        && System.Math.Abs(LineSeg2DUtils.fGetLsegDistAbovePoint(previousLineSeg.Start, previousLineSeg.End, currentLineSeg.Start)) <= rakingDepth + Tolerance.Point5mm)
                    {
                        LineSeg2D mergedLineSeg = null;
                        // Both lines are cut by a vertical line at the previous segment's start X.
                        // A merge needs the previous line to be at or above the current one there,
                        // within Tolerance.Distance.
                        Line verticalLine = Lines.CalcLineVert(previousLineSeg.Start.X);
                        Line lineA = Lines.CalcLinePointPoint(previousLineSeg.Start, previousLineSeg.End, 0.0f);
                        Line lineB = Lines.CalcLinePointPoint(currentLineSeg.Start, currentLineSeg.End, 0.0f);
                        Point2D? intersectPointA = Point2DUtils.IntersectLines(verticalLine, lineA);
                        Point2D? intersectPointB = Point2DUtils.IntersectLines(verticalLine, lineB);

                        if (intersectPointA.HasValue && intersectPointB.HasValue)
                        {
                            if (intersectPointA.Value.Y >= intersectPointB.Value.Y - Tolerance.Distance)
                            {
                                mergedLineSeg = LineSeg2DUtils.Merge(previousLineSeg, currentLineSeg);
                                if (mergedLineSeg != null)
                                {
                                    // The merged segment takes the earlier slot, and the later
                                    // index is queued for removal.
                                    processList[i - 1] = mergedLineSeg;
                                    mergeIndexList.Add(i);
                                    mergerDone = true;
                                }
                            }
                        }
                    }

                    previousLineSeg = currentLineSeg;
                }

                if (mergerDone)
                {
                    if (mergeIndexList != null)
                    {
                        if (mergeIndexList.Count > 0)
                        {
                            // Removal runs from the highest queued index down, so the earlier
                            // indices stay valid.
                            for (int i = mergeIndexList.Count - 1; i >= 0; i--)
                            {
                                processList.RemoveAt(mergeIndexList[i]);
                            }
                        }
                    }
                    if (processList != null && processList.Count > 0)
                    {
                        sortedSegmentChainList.Clear();
                        sortedSegmentChainList.AddRange(processList);
                    }
                }
            }
        }

        /// <summary>
        /// Slides the left end of a member polygon along the line through its first and last points
        /// until it reaches x = leftOrigin. End 0 is left with two points. Polygons with three or
        /// fewer points, or whose first and last X are exactly equal, are not touched.
        /// </summary>
        private void AdjustMemberPolygonLeftSide(Member member, float leftOrigin)
        {
            int end = member.Polygon.Count;

            if (end > 3)
            {
                if (member.Polygon[end - 1].X != member.Polygon[0].X)//The line is not vertical.
                {
                    // Example: first point (-12, 2) and last point (48, 32) give slope 0.5. With
                    // leftOrigin 0 the first point becomes (0, 2 + 12 × 0.5) = (0, 8).
                    float slope = (member.Polygon[end - 1].Y - member.Polygon[0].Y) / (member.Polygon[end - 1].X - member.Polygon[0].X);
                    float x1 = leftOrigin;
                    float y1 = member.Polygon[0].Y + (x1 - member.Polygon[0].X) * slope;
                    member.Polygon[0] = new Point2D(x1, y1);
                    // The last point on end 0 (index PointsOnEnd0 − 1) is moved the same way. With
                    // one point, or more than four, on end 0, only the first point moves.
                    if (member.PointsOnEnd0 == 2)
                    {
                        y1 = member.Polygon[1].Y + (x1 - member.Polygon[1].X) * slope;
                        member.Polygon[1] = new Point2D(x1, y1);
                    }
                    else if (member.PointsOnEnd0 == 3)
                    {
                        y1 = member.Polygon[2].Y + (x1 - member.Polygon[2].X) * slope;
                        member.Polygon[2] = new Point2D(x1, y1);
                        // After the far end-0 point is updated, removing index 1 shifts it down to
                        // index 1, so end 0 keeps exactly two points.
                        member.Polygon.RemoveAt(1);
                        member.PointsOnEnd0 = 2;
                    }
                    else if (member.PointsOnEnd0 == 4)
                    {
                        y1 = member.Polygon[3].Y + (x1 - member.Polygon[3].X) * slope;
                        member.Polygon[3] = new Point2D(x1, y1);
                        // Two removals at index 1 drop both middle end-0 points, and the updated
                        // point ends up at index 1.
                        member.Polygon.RemoveAt(1);
                        member.Polygon.RemoveAt(1);
                        member.PointsOnEnd0 = 2;
                    }
                }
            }
        }

       /// <summary>
       /// This method returns the index of the bot right most point.
       /// </summary>
       /// <param name="member"></param>
       /// <returns></returns>
        private int GetTopChordBotRightMostPointIndex(Member member)
        {
            // member.Points, not Polygon.Count, sets the index range, so the two must agree. Ties
            // keep the earlier pick because the test is strict.
            int polygonCount = member.Points;
            int end = member.PointsOnEnd0;
            int remain = polygonCount - end; // The number of points excluding points on end 0.
            int rightMostPointIndex = 0;

            //Check two directions of the polygon.
            if (member.Polygon[0].X < member.Polygon[polygonCount - 1].X)
            {
                //Clockwise.
                //Go through the points excluding points on end 0 Backward.
                rightMostPointIndex = polygonCount - 1;
                // Starts from the last index and scans indices PointsOnEnd0 to Points − 2.
                // Example: Points 6 and PointsOnEnd0 2 check indices 2, 3, 4 against 5.
                for (int i = remain; i > 1; i--)  
                {
                    if (member.Polygon[polygonCount - i].Y < member.Polygon[rightMostPointIndex].Y)
                    {
                        rightMostPointIndex = polygonCount - i;
                    }
                }
            }
            else
            {
                //Go through the points excluding points on end 0.
                for (int i = 1; i < end; ++i) //Go through the points from 1 to end.//Counterclockwise.
                {
                    // In this branch the scan covers indices 0 to PointsOnEnd0 − 1 and keeps the
                    // lowest Y.
                    if (member.Polygon[i].Y < member.Polygon[rightMostPointIndex].Y)
                    {
                        rightMostPointIndex = i;
                    }
                }
            }

            return rightMostPointIndex;
        }

        /// <summary>
        /// This method returns the index of the top right most point.
        /// </summary>
        /// <param name="member"></param>
        /// <returns></returns>
        private int GetTopChordTopRightMostPointIndex(Member member)
        {
            // Mirrors the bottom search but keeps the highest Y, with the same index ranges and
            // the same strict tie rule.
            int polygonCount = member.Points;
            int end = member.PointsOnEnd0;
            int remain = polygonCount - end; // The number of points excluding points on end 0.
            int rightMostPointIndex = 0;

            //Check two directions of the polygon.
            if (member.Polygon[0].X < member.Polygon[polygonCount - 1].X)
            {
                //Clockwise.
                //Go through the points excluding points on end 0 Backward.
                rightMostPointIndex = polygonCount - 1;
                // Example: Points 6 and PointsOnEnd0 2 compare indices 2, 3 and 4 against index 5,
                // keeping the largest Y.
                for (int i = remain; i > 1; i--)
                {
                    if (member.Polygon[polygonCount - i].Y > member.Polygon[rightMostPointIndex].Y)
                    {
                        rightMostPointIndex = polygonCount - i;
                    }
                }
            }
            else
            {
                //Go through the points excluding points on end 0.
                for (int i = 1; i < end; ++i) //Go through the points from 1 to end.//Counterclockwise.
                {
                    // In this branch the candidates are indices 0 to PointsOnEnd0 − 1.
                    if (member.Polygon[i].Y > member.Polygon[rightMostPointIndex].Y)
                    {
                        rightMostPointIndex = i;
                    }
                }
            }

            return rightMostPointIndex;
        }

        /// <summary>
        /// This method changes the polygon of the top chord polygon so the member can have an overhang.
        /// </summary>
        /// <param name="member"></param>
        /// <param name="span"></param>
        private void AdjustMemberPolygonRightSide(LineMember member, float span)
        {
            // Moves the top-right and bottom-right polygon points to x = span along the
            // centre-line slope, and then thins out the points between them. A vertical centre
            // line (B = 0) leaves the polygon unchanged.
            int topRight = GetTopChordTopRightMostPointIndex(member);

            if (member.CenterLine.B != 0)
            {
                // For a line A·x + B·y + C = 0 the slope is −A/B.
                float slope = -member.CenterLine.A / member.CenterLine.B;
                float extendedLength = span;
                float new_Y = member.Polygon[topRight].Y + (extendedLength - member.Polygon[topRight].X) * slope;
                member.Polygon[topRight] = new Point2D(extendedLength, new_Y);

                // The bottom index is looked up after the top point has moved, so the search sees
                // the updated Y.
                int bot_Right = GetTopChordBotRightMostPointIndex(member);
                new_Y = member.Polygon[bot_Right].Y + (extendedLength - member.Polygon[bot_Right].X) * slope;
                member.Polygon[bot_Right] = new Point2D(extendedLength, new_Y);

                //Remove the points on the end.
                if (System.Math.Abs(topRight - bot_Right) > 1)
                {
                    int smallIndex = topRight > bot_Right ? bot_Right : topRight;
                    member.Polygon.RemoveAt(smallIndex + 1);
                   
                    if (System.Math.Abs(topRight - bot_Right) == 3)
                    {
                        member.Polygon.RemoveAt(smallIndex + 1);
                    }

                }
            }
        }

        /// <summary>
        /// The member's labels get an "A" appended, so callers pass clones to keep the originals
        /// unchanged. Side 0 adjusts only the left end, side 1 only the right end, and any other
        /// value adjusts both.
        /// </summary>
        private void AdjustMemberWithOverhang(LineMember member, float leftOrigin, float span, int side)
        {
            member.InternalLabel = member.InternalLabel + "A";
            member.ExternalLabel = member.ExternalLabel + "A";		

            if (side == 0)
            {
                AdjustMemberPolygonLeftSide(member, leftOrigin);
            }
            else if(side == 1)
            {
                AdjustMemberPolygonRightSide(member, span);
            }
            else
            {
                AdjustMemberPolygonLeftSide(member, leftOrigin);
                AdjustMemberPolygonRightSide(member, span);
            }
        }

        /// <summary>
        /// This method cuts the overhang of the top chord polygon.
        /// It only adjusts the polygon shape of the outer most points in order to return the two outermost points.
        /// The adjustment is made on clones of the top chord members.
        /// </summary>
        /// <param name="iTruss"></param>
        /// <returns></returns>
        public List<TrussMember> GetTopChordsWithoutOverhang(ITruss iTruss)
        {
            // Only a concrete Truss is handled; anything else yields an empty list.
            List<TrussMember> topChordList = new List<TrussMember>();

            Truss.Truss truss = iTruss as Truss.Truss;
            if (truss != null)
            {
                TrussMember top = (TrussMember)GetLeftMostTopChordMember(truss);
                TrussMember top2 = (TrussMember)GetRightMostTopChordMember(truss);
                TrussMember clone = (TrussMember)top.Clone();
                TrussMember clone2 = (TrussMember)top2.Clone();

                // Separate outer chords get their left and right ends trimmed on their own clones.
                // A single chord has both ends trimmed on one clone, so the list holds one or two
                // members.
                if (top != top2)
                {
                    AdjustMemberWithOverhang(clone, 0f, truss.Span, 0);
                    topChordList.Add(clone);

                    AdjustMemberWithOverhang(clone2, 0f, truss.Span, 1);
                    topChordList.Add(clone2);
                }
                else
                {
                    AdjustMemberWithOverhang(clone, 0f, truss.Span, 2);
                    topChordList.Add(clone);
                }                
            }

            return topChordList;
        }

        /// <summary>
        /// This method looks into the number of plies of the truss and determines the truss
        /// side load transfer factor among them.
        /// This is only used on Europe(EOTA) buildingCodes.
        /// </summary>
        /// <param name="truss"></param>
        /// <returns></returns>
        public float GetGirderSideLoadTransferFactorAmongPlies(LormeNix.Truss.Truss truss)
        {          
            // Returns 1 unless the code is Eurocode, there is more than one ply, and a load
            // somewhere is applied as Side, HorizontalProjection or Vertical.
            float sideTransferLoadFactor = 1f;
            bool isSideLoadOrHasSideLoadCaseCombo = false;   
            int plies = truss.Defaults.Basics.Plies;
            if (truss.Defaults.BuildingCodeSettings.DesignCode == DesignCode.Eurocode && plies > 1)
            {
                for (int i = 0; i < truss.LoadCases.Count; i++)
                {
                    LoadCase loadCase = truss.LoadCases[i];
                    for (int j = 0; j < loadCase.LoadList.Count; j++)
                    {
                        LoadAttrib loadAttrib = loadCase.LoadList[j];
                        if (loadAttrib.Apply == LoadAttribApplyEnum.Side || loadAttrib.Apply == LoadAttribApplyEnum.HorizontalProjection || loadAttrib.Apply == LoadAttribApplyEnum.Vertical)
                        {
                            isSideLoadOrHasSideLoadCaseCombo = true;
                            // Break only ends the scan of the current load case. The flag stays
                            // true while the remaining load cases are still visited.
                            break;
                        }
                    }
                }

                if (isSideLoadOrHasSideLoadCaseCombo)
                {
                    // Thickness is read from the first truss member alone and stands in for every
                    // ply.
                    Member sameMember = (Member)truss.Pieces.FirstTrussMember;
                    float memberThickness = GetMemberThickness(sameMember);
                    // Thickness from 1.5 to 2 inclusive maps 2, 3, 4, 5 and 6 plies to 1.0, 1.11,
                    // 1.16, 1.4 and 1.5, with any other ply count giving 1.0. Example: Eurocode, 3
                    // plies, thickness 1.75 and one side load give 1.11.
                    if (memberThickness >= 1.5 && memberThickness <= 2)
                    {
                        if (plies == 2)
                        {
                            sideTransferLoadFactor = 1.0f;
                        }
                        else if (plies == 3)
                        {
                            sideTransferLoadFactor = 1.11f;
                        }
                        else if (plies == 4)
                        {
                            sideTransferLoadFactor = 1.16f; 
                        }
                        else if (plies == 5)
                        {
                            sideTransferLoadFactor = 1.4f;
                        }
                        else if (plies == 6)
                        {
                            sideTransferLoadFactor = 1.5f;
                        }
                        else
                        {
                            sideTransferLoadFactor = 1.0f;
                        }
                    }
                    else if (memberThickness > 2 && memberThickness <= 4)
                    {
                        if (plies == 2)
                        {
                            sideTransferLoadFactor = 1.1f;
                        }
                        else if (plies == 3)
                        {
                            sideTransferLoadFactor = 1.23f;
                        }
                        else
                        {
                            sideTransferLoadFactor = 1.0f;
                        }
                    }
                }
            }
            return sideTransferLoadFactor;
        }       
    }
}
