/*
 * Turns a floor truss's list of end, intermediate, step and strongback details into webbing
 * details, and prunes conflicting details from that list. CreateWebDetails pairs neighbouring
 * details and builds a webbing detail in each gap. Each gap is shortened at both ends by a
 * fraction of the neighbouring detail's width, taken from FactorToExtendWebDetailEnd.
 * ValidateFlushEndDetails, ValidateStrongbackDetails and ValidateEndDetails edit the caller's list
 * in place: they gather losing details in an ArrayList and remove them only after the scan,
 * because changing a List during its foreach would throw. ValidateEndDetails also re-sorts the
 * list by distance from the reference segment's start and returns the end detail kept at each end,
 * with CollectCommonInvalidEndDetails settling the less common type pairings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using LormeNix.Geometry.Utilities;
using LormeNix.Settings;
using Daldaren.Bearings.Interfaces;
using Daldaren.Engineering;
using Daldaren.EntityType.BusinessEntities;
using Daldaren.FabricatedItems.Interfaces;
using Daldaren.Interfaces;
using Daldaren.MaterialManagement.BusinessEntities;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.ServiceInterfaces;
using Daldaren.Geometry;
using Daldaren.Utilities;

namespace Daldaren.Entity
{
    using Configuration = LormeNix.Settings.Configuration;
    // A segment's direction (LineSeg.LineDirection) is a point of the plane.
    using FVector = Daldaren.Geometry.FPoint;

    internal partial class FloorTruss : EntityBase, IFloorTruss
    {
        /// <summary>
        /// Builds webbing details for the gaps between consecutive entries of an expanded copy of
        /// trussDetails, then adds one webbing detail over each wide bearing detail. Pairing is by
        /// list position, so the input is expected in location order; the list is re-sorted only
        /// when deleted wide intermediate details are merged in.
        /// </summary>
        private List<IFloorTrussDetail> CreateWebDetails(List<IFloorTrussDetail> trussDetails, List<IFloorTrussDetail> deletedWideIntermediateDetails, LineSeg refSeg, WebbingDetailProperties props, float height, IEnumerable<IConnection> connections, IEnumerable<IBearing> associatedBearings = null)
        {
            // Working copy: strongback and step details are filtered or split here without
            // touching the caller's list.
            List<IFloorTrussDetail> tempList = new List<IFloorTrussDetail>();
            foreach (FloorTrussDetail trussDetail in trussDetails)
            {
                // Strongback details become web boundaries only when their properties mark a break
                // zone; all other strongbacks are dropped, so the webbing runs straight past them.
                if (trussDetail.IsStrongbackDetail)
                {
                    if (((StrongbackDetailProperties)trussDetail.Properties).BreakZone)
                    {
                        tempList.Add(trussDetail);
                    }

                    continue;
                }

                // Only step details that are not near a truss end get the special handling below;
                // step details near an end fall through and are added unchanged.
                if (trussDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.TopChordStepDetail &&
                    trussDetail.Properties as TopChordStepFloorDetailProperties is TopChordStepFloorDetailProperties topStepProperties &&
                    !topStepProperties.IsNearTrussEnd)
                {
                    // Under the FloorTruss program configuration the step detail stays a single
                    // boundary and is not split into two.
                    if (ProgramConfiguration.IsCurrentConfiguration(Configuration.FloorTruss))
                    {
                        tempList.Add(trussDetail);
                        continue;
                    }

                    // Otherwise the step detail is split into two boundaries: the copy is offset
                    // from the original by StepFloorLength, with the sign negated for a left
                    // detail. The copy is taken before the width change below, so it keeps the
                    // original width.
                    FloorTrussDetail trussDetailCopy = trussDetail.CreateCopy();
                    if (topStepProperties.LeftDetail)
                    {
                        trussDetailCopy.Location = FPoint.VectorExtend(RefSegment.StartPoint, trussDetail.Location, -topStepProperties.StepFloorLength);
                    }
                    else
                    {
                        trussDetailCopy.Location = FPoint.VectorExtend(RefSegment.StartPoint, trussDetail.Location, topStepProperties.StepFloorLength);
                    }

                    // The original's width is reset to the web material depth times the number of
                    // outer plus full-height verticals; with a depth of 3.5 and 2 outer plus 1
                    // full vertical the width becomes 10.5.
                    float webMemberDimensionAlongWebbedDirection = ParentFloor.Properties.TrussFramingProps.FloorTrussProps.WebSelection.SelectedInstanceMaterial.ActualDepth;
                    int outerVerticalsIncludingFullHeightVertical = topStepProperties.OuterVerticals + topStepProperties.FullVerticals;
                    trussDetail.Width = webMemberDimensionAlongWebbedDirection * outerVerticalsIncludingFullHeightVertical;

                    // The pair is added in location order: for a left detail the offset copy comes
                    // first, otherwise it comes second.
                    if (topStepProperties.LeftDetail)
                    {
                        tempList.Add(trussDetailCopy);
                        tempList.Add(trussDetail);
                    }
                    else
                    {
                        tempList.Add(trussDetail);
                        tempList.Add(trussDetailCopy);
                    }

                    continue;
                }

                tempList.Add(trussDetail);
            }

            // Deleted wide intermediate details are merged back in as boundaries, and the list is
            // re-sorted by distance from refSeg's start so the pairing below still sees
            // neighbours.
            if (deletedWideIntermediateDetails.Count > 0)
            {
                tempList.AddRange(deletedWideIntermediateDetails);
                tempList.Sort(new FloorTrussDetail.FloorTrussDetailSorter(FloorTrussDetail.FloorTrussDetailSorter.SortType.ByLocation, refSeg.StartPoint));
            }

            List<IFloorTrussDetail> webbingDetails = new List<IFloorTrussDetail>();
            // Walks adjacent pairs; with fewer than two entries this loop produces no webs.
            for (int i = 0; i < tempList.Count - 1; i++)
            {
                FloorTrussDetail currentDetail = (FloorTrussDetail)tempList[i];
                FloorTrussDetail nextDetail = (FloorTrussDetail)tempList[i + 1];
                // Touching or overlapping neighbours leave no gap to web. The exception is two
                // step details exactly StepFloorLength apart, such as the pair made by the split
                // above: they are still processed even when they touch.
                if (DetailsTouchOrOverlap(currentDetail, nextDetail, refSeg, this, out _, out _) &&
                    !(currentDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.TopChordStepDetail &&
                    nextDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.TopChordStepDetail &&
                    Tolerance.IsNearEqual(currentDetail.Location.Distance(nextDetail.Location), ((TopChordStepFloorDetailProperties)currentDetail.Properties).StepFloorLength)))
                {
                    continue;
                }

                // A top chord end detail on either side contributes its bearing gap; the current
                // detail's gap wins when both sides have one. The gap is used only in the
                // minimum-length test below and does not shorten the web itself.
                float bearingGapOne = 0f;
                if (currentDetail.Properties is TopChordEndDetailProperties topPropsOne)
                {
                    bearingGapOne = topPropsOne.BearingGap;
                }
                else if (nextDetail.Properties is TopChordEndDetailProperties topPropsTwo)
                {
                    bearingGapOne = topPropsTwo.BearingGap;
                }

                // When exactly one side is a step detail that is not near a truss end, the depth
                // of its outer verticals counts against the gap. It is used, like the bearing gap,
                // only in the length test.
                float stepDetailVerticalWebDimension = 0f;
                if (currentDetail.Properties is TopChordStepFloorDetailProperties stepDetailsOne && nextDetail.Properties is not TopChordStepFloorDetailProperties && !stepDetailsOne.IsNearTrussEnd)
                {
                    stepDetailVerticalWebDimension = stepDetailsOne.OuterVerticals * ParentFloor.Properties.TrussFramingProps.FloorTrussProps.WebSelection.SelectedInstanceMaterial.ActualDepth;
                }
                else if (currentDetail.Properties is not TopChordStepFloorDetailProperties && nextDetail.Properties is TopChordStepFloorDetailProperties stepDetailsTwo && !stepDetailsTwo.IsNearTrussEnd)
                {
                    stepDetailVerticalWebDimension = stepDetailsTwo.OuterVerticals * ParentFloor.Properties.TrussFramingProps.FloorTrussProps.WebSelection.SelectedInstanceMaterial.ActualDepth;
                }

                // Each factor scales that neighbour's width: 0.5 stops the web at the detail's
                // near edge, and -0.5 carries it on to the far edge.
                float factorOne = FactorToExtendWebDetailEnd(currentDetail.DetailType, currentDetail.Width);
                float factorTwo = FactorToExtendWebDetailEnd(nextDetail.DetailType, nextDetail.Width);

                // The direction is taken before trimming so that a trim which flips the segment
                // can be detected.
                LineSeg webSeg = new LineSeg(currentDetail.Location, nextDetail.Location);
                FVector initialDirection = webSeg.LineDirection;
                // A negative extension shortens the segment. Example: details at 0 and 100 with
                // widths 10 and 8, both with factor 0.5, leave a web from 5 to 96.
                webSeg = webSeg.ExtendStartByLength(-1 * currentDetail.Width * factorOne);
                webSeg = webSeg.ExtendEndByLength(-1 * nextDetail.Width * factorTwo);
                // The web is kept only if the trimmed length, less any bearing gap and step
                // vertical depth, still exceeds MinWebDetailLength. Its direction must also be
                // unchanged, because trimming past the midpoint would reverse it.
                if (webSeg.Length() - bearingGapOne - stepDetailVerticalWebDimension > MinWebDetailLength &&
                    webSeg.LineDirection.Equal(initialDirection, Units.ToleranceDistance))
                {
                    // The web is centred on the trimmed segment and spans its full trimmed length;
                    // the gaps subtracted in the test above are not removed from its width.
                    FloorTrussDetail webDetail = new FloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.WebbingDetail)
                    {
                        ConnectionObject = null,
                        Location = webSeg.MidPoint,
                        Width = webSeg.Length(),
                        Height = height,
                        IsContinuallySupported = IsWebbingSegmentContinuallySupported(connections, webSeg, associatedBearings)
                    };

                    // Gable verticals are kept only on continuously supported webs, even when the
                    // supplied props ask for them.
                    bool incGableVerts = props.IncludeGableVerticals && webDetail.IsContinuallySupported;
                    webDetail.Properties = WebbingDetailProperties.New_IncludeGableVerticals(props, incGableVerts);

                    //See comments in WebbingDetailProperties.New_WebbingMethod
                    if (this is IFloorTrussBlockingPanel && props.WebbingMethod == WebbingMethodEnum.VerticalOnEdge)
                    {
                        // Blocking panels never keep VerticalOnEdge webbing; it is replaced with
                        // VerticalBottomEdge.
                        webDetail.Properties = WebbingDetailProperties.New_WebbingMethod((WebbingDetailProperties)webDetail.Properties, WebbingMethodEnum.VerticalBottomEdge);
                    }

                    webbingDetails.Add(webDetail);
                }
            }

            //Add the wide bearing 'webbing' after the webs have been created
            foreach (FloorTrussDetail trussDetail in tempList)
            {
                // Every wide bearing detail in the expanded list gets a continuously supported
                // webbing detail of the same location and width. Its props are copied unchanged,
                // so the gable-vertical and blocking-panel adjustments above do not apply to it.
                if (IsWideBearingDetail(trussDetail))
                {
                    FloorTrussDetail webDetail = new FloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.WebbingDetail)
                    {
                        Properties = props.CreateCopy(),
                        IsContinuallySupported = true,
                        ConnectionObject = null,
                        Location = trussDetail.Location,
                        Width = trussDetail.Width,
                        Height = height
                    };

                    webbingDetails.Add(webDetail);
                }
            }

            // Pair webs come first in location order, followed by the wide bearing webs.
            return webbingDetails;
        }

        /// <summary>
        /// determine how much to extend the exisiting webDetail across the detail.
        /// </summary>
        /// <param name="detailType">DetailType for the web end to be extended</param>
        /// <param name="detailWidth">Width of the detail at the end the web is terminating on</param>
        /// <returns>Factor of detail width</returns>
        internal static float FactorToExtendWebDetailEnd(FloorTrussDetail.FloorTrussDetailType detailType, float detailWidth)
        {
            // Any detail type not listed below gets factor 0, so the web runs to that detail's
            // centre.
            float factor = 0;
            // Cantilever ends get factor 1. Those built by CreateCantileverDetail have zero width,
            // so the web still reaches their point.
            if (detailType == FloorTrussDetail.FloorTrussDetailType.CantileverEndDetail)
            {
                factor = 1.0f;
            }
            else if (detailType == FloorTrussDetail.FloorTrussDetailType.BottomChordEndDetail)
            {
                // Bottom chord end details wider than FootAndHalf stop the web at their near edge.
                if (detailWidth.IsGreaterThan(FootAndHalf, Units.ToleranceDistance))
                {
                    factor = 0.5f;
                }
                else
                {
                    // Narrower bottom chord end details give -0.5, which lengthens the web by half
                    // their width so it reaches the detail's far edge.
                    factor = -0.5f;
                }
            }
            else if (detailType == FloorTrussDetail.FloorTrussDetailType.BottomChordIntermediateDetail)
            {
                // A narrow bottom chord intermediate detail leaves the factor at 0, so the web
                // runs to its centre.
                if (detailWidth.IsGreaterThan(FootAndHalf, Units.ToleranceDistance))
                {
                    factor = 0.5f;
                }
            }
            else if (detailType == FloorTrussDetail.FloorTrussDetailType.TopChordEndDetail || detailType == FloorTrussDetail.FloorTrussDetailType.TopChordIntermediateDetail)
            {
                factor = 0.5f;
            }

            return factor;
        }

        /// <summary>
        /// Builds a zero-width, zero-height cantilever end detail at the given point, using a copy
        /// of the floor's cantilever properties so that later edits do not change the shared floor
        /// settings.
        /// </summary>
        private FloorTrussDetail CreateCantileverDetail(FPoint location)
        {
            FloorTrussDetail cantileverEnd = new FloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.CantileverEndDetail)
            {
                Properties = ParentFloor.Properties.TrussFramingProps.CantileverEndDetailProps.CreateCopy(),
                Location = location,
                Height = 0,
                Width = 0
            };

            // Materials are filled in before the detail is returned, so callers receive a complete
            // detail.
            PopulateDetailMaterials(cantileverEnd);

            return cantileverEnd;
        }

        /// <summary>
        /// Removes flush end details, or the end details they conflict with, wherever an end detail
        /// reaches the flush end's point on refSeg.
        /// </summary>
        private void ValidateFlushEndDetails(List<IFloorTrussDetail> trussDetails, LineSeg refSeg)
        {
            ArrayList invalidDetails = new ArrayList();
            foreach (FloorTrussDetail focalFlushEndDetail in trussDetails)
            {
                if (focalFlushEndDetail.DetailType != FloorTrussDetail.FloorTrussDetailType.FlushEndDetail &&
                    focalFlushEndDetail.DetailType != FloorTrussDetail.FloorTrussDetailType.BlockingFlushEndDetail)
                {
                    continue;
                }

                FPoint flushEndLocation;
                // A flush end within tolerance of the start is treated as sitting at refSeg[0];
                // any other flush end is treated as sitting at refSeg[1].
                if (focalFlushEndDetail.Location.DistanceSq(refSeg.StartPoint) < Units.ToleranceDistance * Units.ToleranceDistance)
                {
                    flushEndLocation = refSeg[0];
                }
                else
                {
                    flushEndLocation = refSeg[1];
                }

                // Compares against every other end detail; reference equality skips the flush end
                // itself.
                foreach (FloorTrussDetail otherEndDetails in trussDetails)
                {
                    if ((object)otherEndDetails == (object)focalFlushEndDetail ||
                        !otherEndDetails.IsEndDetail)
                    {
                        continue;
                    }

                    // The other detail reaches the flush point when its half-width covers the
                    // distance to it; e.g. a detail 3 from the point with width 8 gives 3 - 4 <
                    // tolerance.
                    if (flushEndLocation.Distance(otherEndDetails.Location) - otherEndDetails.Width * 0.5f < Units.ToleranceDistance)
                    {
                        // In blocking, the flush end is always dropped on a conflict. The checks
                        // below can still queue the other detail as well.
                        if (StructuralUtilities.IsBlocking(this))
                        {
                            invalidDetails.Add(focalFlushEndDetail);
                        }

                        // A conflicting flush end whose connection is a floor truss stud track is
                        // removed in place of the focal one.
                        if (otherEndDetails.DetailType == FloorTrussDetail.FloorTrussDetailType.FlushEndDetail &&
                            otherEndDetails.ConnectionObject.StructureType == StructuralType.Linear &&
                            (otherEndDetails.ConnectionObject as ILinearStructural) is ILinearStructural otherStructure &&
                            otherStructure.StructureSubTypeFlags == Daldaren.ServiceInterfaces.StructuralSubTypeFlag.FloorTrussStudTrack)
                        {
                            invalidDetails.Add(otherEndDetails);
                            break;
                        }

                        //Don't remove an overlapping EndDetail that is big
                        //This occurs with wide bearings
                        if (otherEndDetails.Width.IsLessThan(refSeg.Length() * 0.25f, Units.ToleranceDistance))
                        {
                            //A small enough bottom chord end detail is removed, otherwise the flush end detail is removed
                            if (otherEndDetails.DetailType == FloorTrussDetail.FloorTrussDetailType.BottomChordEndDetail &&
                                otherEndDetails.Width < DefaultConstants.ConnectionsAndBearings.MinimumBCSupportWidthCloseToVertical)
                            {
                                // The narrow bottom chord end is dropped and the flush end kept;
                                // otherwise the flush end is dropped just below.
                                invalidDetails.Add(otherEndDetails);
                                break;
                            }
                            else
                            {
                                invalidDetails.Add(focalFlushEndDetail);
                                break;
                            }
                        }

                        // Only the first conflicting end detail is considered, whichever branch
                        // ran; end details wider than a quarter of refSeg also stop the search and
                        // survive.
                        break;
                    }
                }
            }

            // Removal is deferred until both loops finish so that the enumeration is not
            // disturbed.
            foreach (FloorTrussDetail trussDetail in invalidDetails)
            {
                trussDetails.Remove(trussDetail);
            }
        }

        /// <summary>
        /// Keeps only the first strongback detail, in list order, for each connection parent; later
        /// strongbacks on the same parent are removed.
        /// </summary>
        private static void ValidateStrongbackDetails(List<IFloorTrussDetail> trussDetails)
        {
            ArrayList invalidDetails = new ArrayList();
            ArrayList truss = new ArrayList();
            foreach (FloorTrussDetail trussDetail in trussDetails)
            {
                if (trussDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.StrongbackDetail)
                {
                    // ArrayList.Contains compares parents with Equals.
                    if (truss.Contains(trussDetail.ConnectionObject.Parent))
                    {
                        invalidDetails.Add(trussDetail);
                    }
                    else
                    {
                        truss.Add(trussDetail.ConnectionObject.Parent);
                    }
                }
            }

            foreach (FloorTrussDetail trussDetail in invalidDetails)
            {
                trussDetails.Remove(trussDetail);
            }
        }

        /// <summary>
        /// True for an end detail whose half-width reaches endPoint, as long as its centre is no
        /// farther away than a quarter of seg's length. Example: on a 20-long segment, a detail
        /// centred 6 from the end with width 14 reaches it (6 - 7 ≤ 0), but 6 &gt; 5, so it is
        /// rejected.
        /// </summary>
        private static bool IsDetailAtEnd(FloorTrussDetail trussDetail, LineSeg seg, FPoint endPoint)
        {
            bool atEnd = false;
            if (trussDetail.IsEndDetail)
            {
                float distance = endPoint.Distance(trussDetail.Location);
                atEnd = (distance - (trussDetail.Width * 0.5f)).IsLessThanOrEqual(0f, Units.ToleranceDistance);
                if (atEnd && distance.IsGreaterThan(seg.Length() * 0.25f, Units.ToleranceDistance))
                {
                    atEnd = false;
                }
            }

            return atEnd;
        }

        /// <summary>
        /// Same reach test as IsDetailAtEnd, with no check on the detail type and no quarter-length
        /// limit.
        /// </summary>
        private static bool DoesDetailTouchEnd(FloorTrussDetail trussDetail, FPoint endPoint)
        {
            float distance = endPoint.Distance(trussDetail.Location);
            return (distance - (trussDetail.Width * 0.5f)).IsLessThanOrEqual(0f, Units.ToleranceDistance);
        }

        /// <summary>
        /// Picks one end detail for each end of refSeg, queues the losers for removal, and may
        /// convert wide bottom chord end details into intermediates. When it does, it adds
        /// zero-width end copies at the ends those details reached. The null outs mean no detail
        /// was kept at that end.
        /// </summary>
        private void ValidateEndDetails(List<IFloorTrussDetail> trussDetails, LineSeg refSeg, out FloorTrussDetail startEndDetail, out FloorTrussDetail endEndDetail)
        {
            startEndDetail = null;
            endEndDetail = null;
            ArrayList invalidDetails = new ArrayList();
            // Sorting by distance from the start fixes the order of the precedence rules below. At
            // the start end a later detail lies farther away; at the far end a later detail lies
            // closer.
            trussDetails.Sort(new FloorTrussDetail.FloorTrussDetailSorter(FloorTrussDetail.FloorTrussDetailSorter.SortType.ByLocation, refSeg.StartPoint));
            foreach (FloorTrussDetail trussDetail in trussDetails)
            {
                // Any end detail reaching the start qualifies; the quarter-length limit inside
                // IsDetailAtEnd does not exclude it, because the second test accepts it anyway.
                if (IsDetailAtEnd(trussDetail, refSeg, refSeg.StartPoint) || (trussDetail.IsEndDetail && DoesDetailTouchEnd(trussDetail, refSeg.StartPoint)))
                {
                    // Precedence: a block bearing end always wins, and a new top chord end
                    // displaces the current choice, merging into it or taking the larger height.
                    if (startEndDetail == null)
                    {
                        startEndDetail = trussDetail;
                    }
                    else if (startEndDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.BlockBearingEndDetail)
                    {
                        invalidDetails.Add(trussDetail);
                    }
                    else if (trussDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.BlockBearingEndDetail)
                    {
                        invalidDetails.Add(startEndDetail);
                        startEndDetail = trussDetail;
                    }
                    else if (trussDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.TopChordEndDetail)
                    {
                        invalidDetails.Add(startEndDetail);
                        if (startEndDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.TopChordEndDetail)
                        {
                            MergeTCBearingEndDetails(trussDetail, startEndDetail);
                        }
                        else
                        {
                            trussDetail.Height = Math.Max(startEndDetail.Height, trussDetail.Height);
                        }

                        startEndDetail = trussDetail;
                    }
                    else if (startEndDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.TopChordEndDetail)
                    {
                        // A non-top-chord detail that is no wider than the kept top chord end is
                        // dropped. A wider one is neither chosen nor removed, so it stays in the
                        // list.
                        if (startEndDetail.Width.IsGreaterThanOrEqual(trussDetail.Width, Units.ToleranceDistance))
                        {
                            invalidDetails.Add(trussDetail);
                        }
                    }
                    else if (trussDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.BottomChordEndDetail &&
                        startEndDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.BottomChordEndDetail)
                    {
                        // Of two bottom chord end details at the start, the one farther from the
                        // start point replaces the earlier one.
                        invalidDetails.Add(startEndDetail);
                        startEndDetail = trussDetail;
                    }
                    else
                    {
                        CollectCommonInvalidEndDetails(ref startEndDetail, trussDetail, invalidDetails);
                    }
                }

                // The same precedence at the far end, with asymmetries: a kept top chord end
                // absorbs any later detail, and a second bottom chord end is dropped.
                if (IsDetailAtEnd(trussDetail, refSeg, refSeg.EndPoint) || (trussDetail.IsEndDetail && DoesDetailTouchEnd(trussDetail, refSeg.EndPoint)))
                {
                    if (endEndDetail == null)
                    {
                        endEndDetail = trussDetail;
                    }
                    else if (endEndDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.BlockBearingEndDetail)
                    {
                        invalidDetails.Add(trussDetail);
                    }
                    else if (trussDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.BlockBearingEndDetail)
                    {
                        invalidDetails.Add(endEndDetail);
                        endEndDetail = trussDetail;
                    }
                    else if (endEndDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.TopChordEndDetail)
                    {
                        // The kept top chord end absorbs any later detail here, merging with a top
                        // chord detail or taking the larger height, and the later detail is always
                        // removed.
                        invalidDetails.Add(trussDetail);
                        if (trussDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.TopChordEndDetail)
                        {
                            MergeTCBearingEndDetails(endEndDetail, trussDetail);
                        }
                        else
                        {
                            endEndDetail.Height = Math.Max(endEndDetail.Height, trussDetail.Height);
                        }
                    }
                    else if (trussDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.TopChordEndDetail)
                    {
                        // A new top chord end always becomes the far-end choice; the old one is
                        // removed only when it is not wider than the new one.
                        if (trussDetail.Width.IsGreaterThanOrEqual(endEndDetail.Width, Units.ToleranceDistance))
                        {
                            invalidDetails.Add(endEndDetail);
                        }

                        endEndDetail = trussDetail;
                    }
                    else if (trussDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.BottomChordEndDetail &&
                        endEndDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.BottomChordEndDetail)
                    {
                        invalidDetails.Add(trussDetail);
                    }
                    else
                    {
                        CollectCommonInvalidEndDetails(ref endEndDetail, trussDetail, invalidDetails);
                    }
                }
            }

            // An end choice that was later queued for removal is cleared so that it is not
            // returned.
            if (startEndDetail != null && invalidDetails.Contains(startEndDetail))
            {
                startEndDetail = null;
            }

            if (endEndDetail != null && invalidDetails.Contains(endEndDetail))
            {
                endEndDetail = null;
            }

            //FirstBCDetail is what's used if the ends don't detect a BottomChordEndDetail
            FloorTrussDetail firstBCDetail = startEndDetail;

            // One detail chosen at both ends spans the whole segment; it is used as the template
            // for fresh zero-width end details.
            bool bcDetailCreated = startEndDetail != null && endEndDetail != null && startEndDetail == endEndDetail;
            bool createdEndDetailAtStart = false;
            bool createdEndDetailAtEnd = false;
            // Those end choices are cleared so that the fresh copies added below take their place.
            if (bcDetailCreated)
            {
                createdEndDetailAtStart = DoesDetailTouchEnd(startEndDetail, refSeg.StartPoint);
                if (createdEndDetailAtStart)
                {
                    startEndDetail = null;
                }

                createdEndDetailAtEnd = DoesDetailTouchEnd(endEndDetail, refSeg.EndPoint);
                if (createdEndDetailAtEnd)
                {
                    endEndDetail = null;
                }
            }
            else
            {
                // Otherwise each remaining bottom chord end detail that was not chosen as an end
                // is turned into an intermediate detail.
                foreach (FloorTrussDetail detail in trussDetails)
                {
                    if (!invalidDetails.Contains(detail) &&
                        detail.DetailType == FloorTrussDetail.FloorTrussDetailType.BottomChordEndDetail &&
                        (object)detail != (object)startEndDetail && (object)detail != (object)endEndDetail)
                    {
                        bool touchesStart = DoesDetailTouchEnd(detail, refSeg.StartPoint);
                        bool touchesEnd = DoesDetailTouchEnd(detail, refSeg.EndPoint);

                        // A detail qualifies as the template when it spans refSeg's full length,
                        // or when it reaches an end and is wider than a quarter of the length. If
                        // several qualify, the last one in sorted order is used.
                        if (detail.Width.IsEqual(refSeg.Length(), Units.ToleranceDistance) || ((touchesStart || touchesEnd) && detail.Width.IsGreaterThan(refSeg.Length() * 0.25f, Units.ToleranceDistance)))
                        {
                            if (touchesStart)
                            {
                                createdEndDetailAtStart = true;
                            }

                            if (touchesEnd)
                            {
                                createdEndDetailAtEnd = true;
                            }

                            // A copy serves as the template because the detail itself is converted
                            // to an intermediate just below.
                            firstBCDetail = detail.CreateCopy();
                            bcDetailCreated = true;
                        }

                        detail.DetailType = FloorTrussDetail.FloorTrussDetailType.BottomChordIntermediateDetail;
                        detail.Properties = BottomChordIntermediateDetailProperties.New();
                    }
                }
            }

            // Each end copy is moved to its end point with zero width. The template is then reset
            // to a bottom chord intermediate; in the spanning-detail case it is the detail still
            // in the list.
            if (bcDetailCreated)
            {
                FloorTrussDetail startEndCopy = firstBCDetail.CreateCopy();
                FloorTrussDetail endEndCopy = firstBCDetail.CreateCopy();
                startEndCopy.Width = 0;
                startEndCopy.Location = refSeg.StartPoint;
                endEndCopy.Width = 0;
                endEndCopy.Location = refSeg.EndPoint;
                firstBCDetail.DetailType = FloorTrussDetail.FloorTrussDetailType.BottomChordIntermediateDetail;
                firstBCDetail.Properties = BottomChordIntermediateDetailProperties.New();
                // A copy is added only at an end left without a detail that the wide detail
                // actually reached. It is appended after the sort, so it sits at the tail of the
                // list.
                if (((object)startEndDetail == null) && createdEndDetailAtStart)
                {
                    // The copy may be swapped for an interior or exterior variant that matches its
                    // new location.
                    startEndCopy = ValidateDetailBasedOnLocation(startEndCopy);
                    startEndDetail = startEndCopy;
                    trussDetails.Add(startEndCopy);
                }

                if (((object)endEndDetail == null) && createdEndDetailAtEnd)
                {
                    endEndCopy = ValidateDetailBasedOnLocation(endEndCopy);
                    endEndDetail = endEndCopy;
                    trussDetails.Add(endEndCopy);
                }
            }

            // Queued details are removed last. The same detail may be queued more than once, and
            // each Remove call takes out one occurrence.
            foreach (FloorTrussDetail trussDetail in invalidDetails)
            {
                trussDetails.Remove(trussDetail);
            }
        }

        /// <summary>
        /// Handles the end-detail pairings not covered in ValidateEndDetails, updating the chosen
        /// detail through ref. Combinations not matched here leave the new detail unchosen but
        /// still in the list.
        /// </summary>
        private void CollectCommonInvalidEndDetails(ref FloorTrussDetail existingEndDetail, FloorTrussDetail trussDetail, ArrayList invalidDetails)
        {
            // A top or bottom key detail always displaces the current choice, which is queued for
            // removal.
            if (trussDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.TopKeyDetail ||
                trussDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.BottomKeyDetail)
            {
                invalidDetails.Add(existingEndDetail);
                existingEndDetail = trussDetail;
                return;
            }

            // A key detail already chosen is kept, and the new detail is removed.
            if ((existingEndDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.TopKeyDetail ||
                existingEndDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.BottomKeyDetail))
            {
                invalidDetails.Add(trussDetail);
                return;
            }

            // A flush end loses to an existing bottom chord end detail.
            if (trussDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.FlushEndDetail &&
                existingEndDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.BottomChordEndDetail)
            {
                invalidDetails.Add(trussDetail);
                return;
            }

            // Otherwise a flush end becomes the choice, but the detail it replaces is not queued
            // for removal.
            if (trussDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.FlushEndDetail &&
                existingEndDetail.DetailType != FloorTrussDetail.FloorTrussDetailType.TopKeyDetail &&
                existingEndDetail.DetailType != FloorTrussDetail.FloorTrussDetailType.BottomKeyDetail)
            {
                existingEndDetail = trussDetail;
                return;
            }

            // Of two bottom chord bearing end details, the later one in sorted order wins.
            if (trussDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.BottomChordBearingEndDetail &&
                existingEndDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.BottomChordBearingEndDetail)
            {
                invalidDetails.Add(existingEndDetail);
                existingEndDetail = trussDetail;
            }
        }

        /// <summary>
        /// Returns a bottom chord end detail whose interior flag matches IsInteriorEnd at its
        /// location. Any other detail, or one that already matches, is returned as the same
        /// instance.
        /// </summary>
        public FloorTrussDetail ValidateDetailBasedOnLocation(FloorTrussDetail floorTrussDetail)
        {
            if (floorTrussDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.BottomChordEndDetail)
            {
                // Only bottom chord end details have interior and exterior variants here.
                bool isInteriorEnd = IsInteriorEnd(floorTrussDetail.Location);
                if (floorTrussDetail.IsInteriorDetail == isInteriorEnd)
                {
                    return floorTrussDetail;
                }

                // A mismatch builds a new detail with copied floor properties for the correct
                // variant. Only location and width are carried over from the old detail, so
                // callers must use the returned instance.
                FPoint location = floorTrussDetail.Location;
                float width = floorTrussDetail.Width;
                IDetailTrussDetailProperty props = isInteriorEnd ? ParentFloor.Properties.TrussFramingProps.InteriorBottomChordEndDetailProps.CreateCopy()
                    : ParentFloor.Properties.TrussFramingProps.BottomChordEndDetailProperties.CreateCopy();
                floorTrussDetail = new FloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.BottomChordEndDetail, isInteriorEnd)
                {
                    Properties = props,
                    Location = location,
                    Width = width,
                };

                return floorTrussDetail;
            }

            // All other detail types pass through unchanged.
            return floorTrussDetail;
        }
    }
}
