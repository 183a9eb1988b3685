/*
 * Manages the detail objects a roof truss holds as child entities (key, heel and bottom chord
 * bearing support details) and implements several interfaces that expose truss data to other
 * tools. Detail creation is handed to a RoofTrussDetailDetectionHandler, which first decides
 * whether this truss may have details at all, then gathers and applies them or removes every one.
 * The key-detail helpers read heights from the bottom chord profile through
 * GetHeightForKeyedTruss, then combine the readings of the top and bottom trusses into a key
 * height offset or a reshaped truss end. The rest covers leg-down linking heights, drop beam tool
 * surfaces, raking top chord outrigger data, TMOD command strings and parapet attachment data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.MaterialManagement;
using Daldaren.Entity.Extensions;
using Daldaren.Engineering;
using Daldaren.Entity.Colors;
using TrussEndCut = Daldaren.Shared.DisplayProperties.TrussProperties.TrussEndCut;
using Daldaren.Engineering.TrussProfiles;
using Daldaren.Engineering.RoofBracing;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.ServiceInterfaces.Values;
using Daldaren.Entity.VerticalBlocking;
using Daldaren.ServiceInterfaces.DWG;
using LormeNix.ModeledTruss;
using Daldaren.Entity.TrussDetails.AutoAnnotations;
using LormeNix.EntityTypes;
using Daldaren.ServiceInterfaces.Options;
using LormeNix.Geometry.Utilities;
using LormeNix.ModeledTruss.RakingTopChordData;

namespace Daldaren.Entity
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here
    /// <summary>
    /// RoofTrussEntity [Class] 
    /// </summary>
    public partial class RoofTrussEntity : TrussEntity,
            ITruss,
            IRoofTrussBase,
            IGroupedTruss,
            IAllowLegDownLinking,
            IExposesRakingTopChordData,
            IExposesParapetAttachmentData,
            IExposesHoistZoneTrussData
    {
        #region Helper Methods
        #region Truss Detail Helper Methods
        /// <summary>
        /// Reshapes one end of this truss so it bears correctly on the truss that defines a
        /// non-bottom key detail. The interference needed is Blocks_BottomKey times the Sider
        /// material depth minus KeyGap; for example, 2 blocks × 1.5 − 0.25 = 2.75. If that already
        /// equals the detail's VerticalInterferenceWidth within tolerance, nothing changes.
        /// Otherwise the keying truss's bottom chord end is offset by that amount and becomes the
        /// new end of this truss.
        /// </summary>
        private void UpdateTrussForProperKeyBearing(RoofTrussDetail keyDetail, RoofKeyDetailProperties keyProps)
        {
            KeyDetailType detailType = (KeyDetailType)keyDetail.TrussDetailType;
            // Bottom key details return here, so only the other key kinds are reshaped.
            if (detailType.BottomKeyDetail) return;
            float membDepth = Properties.GetMaterialDepth(EntityTypeMember.Sider);
            float howMuchNeeded = keyProps.Blocks_BottomKey * membDepth - keyProps.KeyGap;
            // Returns when the needed amount equals the current width within tolerance; only a
            // real change reaches the reshaping below.
            if (!howMuchNeeded.IsNotEqual(keyDetail.VerticalInterferenceWidth, Units.ToleranceDistance)) return;
            //OK, keyed truss depth has changed, so we need to fix it's vertical profile.
            RoofTrussEntity ourTruss = this;
            RoofTrussEntity keyTruss = (RoofTrussEntity)keyDetail.TypeDefiningEntity;
            // The bottom chord end of the keying truss whose start or end point is nearer this
            // truss's midpoint is the one used as the guide: BCLeft for the start, BCRight for the
            // end.
            float startDis = keyTruss.tLineA.StartPoint.Distance(ourTruss.tLineA.MidPoint);
            float endDis = keyTruss.tLineA.EndPoint.Distance(ourTruss.tLineA.MidPoint);
            LineSeg lsGuide = startDis < endDis ?
                keyTruss.Ends.BCLeft.GetLineSeg() : keyTruss.Ends.BCRight.GetLineSeg();
            LineEq leGuide = new LineEq(lsGuide);
            // Fsign gives the side of the guide line on which the keying truss's midpoint lies, so
            // the parallel offset direction depends on that side rather than on how the segment
            // happens to be oriented.
            float flipSign = leGuide.Fsign(keyTruss.tLineA.MidPoint);
            lsGuide = lsGuide.ParallelDis(howMuchNeeded * flipSign);
            // Only the end named by the detail is adjusted; the other end is left as it is.
            e_End whichEnd = keyDetail.IsLeftEndDetail ? e_End.left : e_End.right;
            TrussEnd newEnd = new TrussEnd();
            newEnd.definingEntity = EntitySegment.CreateAbsoluteEntitySegment(lsGuide.Get3DLineSeg(0));
            // The same TrussEnd, defined by the offset guide segment, fills all four end slots,
            // and both end cuts are left at their defaults.
            ourTruss.EndsAdjust(newEnd,
                                newEnd,
                                newEnd,
                                newEnd,
                                default(TrussEndCut),
                                default(TrussEndCut),
                                whichEnd);
            // Raises a change notification on this truss after its end has been replaced.
            ourTruss.EntityChanged(ourTruss, EntityChangeType.AddItem);
        }

        /// <summary>
        /// Gets max or min height of a keyed truss along a location
        /// </summary>
        public float GetHeightForKeyedTruss(bool getMax, float positionOfDetail, bool checkRight)
        {
            // Returns the highest or lowest bottom chord Z found about one chord depth in from the
            // detail position. checkRight adds BCDepth and otherwise subtracts it; for example,
            // position 100 with BCDepth 3.5 and checkRight gives curX 103.5. Segment endpoints
            // within BCDepth plus tolerance of curX count directly. A segment that runs across
            // curX contributes an interpolated Z. If nothing matches, float.MinValue (max) or
            // float.MaxValue (min) is returned unchanged.
            float curX = positionOfDetail + (checkRight ? 1f : -1f) * BCDepth;
            float closestZ = getMax ? float.MinValue : float.MaxValue;
            float toler = BCDepth + Tolerance.Distance;
            foreach (LineSeg lsC in BottomChordProfileSegments)
            {
                // Vertical segments are skipped; they have no single Z at an X, and the
                // interpolation below would divide by a near-zero X span.
                if (lsC.IsVertical(Tolerance.Distance)) continue;
                if (Tolerance.IsNearEqual(lsC.StartPoint.X, curX, toler))
                {
                    // Z is read from BCPoints at the index of the nearest BottomProfilePoints
                    // entry, which relies on the two lists being index-aligned.
                    Point3D p3 = BCPoints[BottomProfilePoints.IndexOfClosestPoint(lsC.StartPoint)];
                    if (getMax && p3.Z > closestZ || !getMax && p3.Z < closestZ) closestZ = p3.Z;
                }
                else if (Tolerance.IsNearEqual(lsC.EndPoint.X, curX, toler))
                {
                    Point3D p3 = BCPoints[BottomProfilePoints.IndexOfClosestPoint(lsC.EndPoint)];
                    if (getMax && p3.Z > closestZ || !getMax && p3.Z < closestZ) closestZ = p3.Z;
                }
                else if (Tolerance.IsLessThan(lsC.StartPoint.X, curX) && Tolerance.IsGreaterThan(lsC.EndPoint.X, curX))
                {
                    // Linear interpolation: for a start at X 0, Z 10 and an end at X 10, Z 20,
                    // curX 4 gives 0.4, so newZ is 10 + 0.4 × 10 = 14.
                    float placeOnLine = (curX - lsC.StartPoint.X) / (lsC.EndPoint.X - lsC.StartPoint.X);
                    float startZ = BCPoints[BottomProfilePoints.IndexOfClosestPoint(lsC.StartPoint)].Z;
                    float endZ = BCPoints[BottomProfilePoints.IndexOfClosestPoint(lsC.EndPoint)].Z;
                    float newZ = startZ + placeOnLine * (endZ - startZ);
                    if (getMax && newZ > closestZ || !getMax && newZ < closestZ) closestZ = newZ;
                }
            }
            return closestZ;
        }

        /// <summary>
        /// Works out which truss of the key pair is on top and which on the bottom, takes each
        /// one's bottom chord heights near its key end, and returns the vertical offset between
        /// them. If the bottom truss's lowest height is at or above the top truss's highest, the
        /// result is lowestTop − highestBottom, which is zero or negative. Otherwise it is
        /// highestTop − lowestBottom; for example, a top truss spanning 10..12 and a bottom truss
        /// spanning 4..6 give 12 − 4 = 8.
        /// </summary>
        private float GetKeyHeightOffsetFromDetail(RoofTrussDetail keyDetail)
        {
            bool isTopKeyDetail = ((KeyDetailType)keyDetail.TrussDetailType).TopKeyDetail;
            RoofTrussEntity topRT = isTopKeyDetail ? this : (RoofTrussEntity)keyDetail.TypeDefiningEntity;
            RoofTrussEntity bottomRT = isTopKeyDetail ? (RoofTrussEntity)keyDetail.TypeDefiningEntity : this;
            // For a top key detail the side comes straight from the detail, and the bottom truss's
            // side is found by matching against its left detail; the reverse applies for bottom
            // key details.
            bool topKeyDetSameSide = isTopKeyDetail ? keyDetail.IsLeftEndDetail : this.IsSiblingKeyDetail(topRT.LeftRoofTrussDetail);
            bool btmKeyDetSameSide = isTopKeyDetail ? this.IsSiblingKeyDetail(bottomRT.LeftRoofTrussDetail) : keyDetail.IsLeftEndDetail;
            // On the key side the extreme X is taken: the minimum when the key is at the left, the
            // maximum otherwise. The same flag passed as checkRight moves the sample point inward
            // by one chord depth from that edge.
            float topKeySideX = topKeyDetSameSide ? topRT.BottomProfilePoints.Select(point => point.X).Min() : topRT.BottomProfilePoints.Select(point => point.X).Max();
            float bottomKeySideX = btmKeyDetSameSide ? bottomRT.BottomProfilePoints.Select(point => point.X).Min() : bottomRT.BottomProfilePoints.Select(point => point.X).Max();
            float highestHeightForTopTruss = topRT.GetHeightForKeyedTruss(true, topKeySideX, topKeyDetSameSide);
            float highestHeightForBottomTruss = bottomRT.GetHeightForKeyedTruss(true, bottomKeySideX, btmKeyDetSameSide);
            float lowestHeightForTopTruss = topRT.GetHeightForKeyedTruss(false, topKeySideX, topKeyDetSameSide);
            float lowestHeightForBottomTruss = bottomRT.GetHeightForKeyedTruss(false, bottomKeySideX, btmKeyDetSameSide);
            if (Tolerance.IsGreaterThanOrEqual(lowestHeightForBottomTruss, highestHeightForTopTruss))
                return lowestHeightForTopTruss - highestHeightForBottomTruss;
            else
                return highestHeightForTopTruss - lowestHeightForBottomTruss;
        }

        /// <summary>
        /// Replaces keyProps through the ref parameter with a copy carrying the computed height
        /// offset; properties that are not RoofKeyDetailProperties are left unchanged.
        /// </summary>
        private void SetKeyDetailOffsetHeight(RoofTrussDetail keyDetail, ref IRoofTrussDetailProperty keyProps)
        {
            RoofKeyDetailProperties keyDetailProps = keyProps as RoofKeyDetailProperties;
            if (keyDetailProps != null)
                keyProps = RoofKeyDetailProperties.New_KeyHeightOffset(keyDetailProps, GetKeyHeightOffsetFromDetail(keyDetail));
        }

        /// <summary>
        /// Copies key details from one truss to another
        /// Used when tail truss is set to a separate truss type that needs new entity
        /// </summary>
        /// <param name="truss">Source truss</param>
        /// <param name="leftDetails">Which end to copy</param>
        public void CopyEndKeyDetailsFromTruss(RoofTrussEntity truss, bool leftDetails)
        {
            // Only key details on the requested end are copied, each as a placeholder. The
            // placeholder keeps the source's defining truss, top/bottom flag, properties and
            // orientation; all other detail types are ignored.
            foreach (RoofTrussDetail keyDetail in truss.GetTrussDetails())
            {
                KeyDetailType keyDetailType = keyDetail.TrussDetailType as KeyDetailType;
                if (keyDetailType != null && (leftDetails ? keyDetail.IsLeftEndDetail : keyDetail.IsRightEndDetail))
                {
                    IRoofTrussDetail key = RoofTrussDetailFactory.NewKeyDetailPlaceHolder((IRoofTruss)keyDetail.TypeDefiningEntity,
                        keyDetailType.TopKeyDetail, (RoofKeyDetailProperties)keyDetail.Properties, keyDetail.TrussDetailOrientation);                    
                    AddEntity(key);
                }
            }
        }

        /// <summary>
        /// Tells whether or not this truss, or the other truss, has a key detail that corresponds to this relationship
        /// </summary>
        public bool IsTrussTopOrBottomKeyWithTruss(RoofTrussEntity otherTruss, bool topKeyExpected)
        {
            // True when this truss's start point is nearer the other truss's midpoint than its end
            // point is; that near end is matched against left end details below.
            bool curTrussTopEndCloser = tLineA.StartPoint.Distance(otherTruss.tLineA.MidPoint)
                                      < tLineA.EndPoint.Distance(otherTruss.tLineA.MidPoint);
            // The first key detail found on the near end decides the answer, so later key details
            // on that end are not consulted.
            foreach (RoofTrussDetail tr in EntityEnumerableUtilities.Filter<RoofTrussDetail>(Entities, false))
            {
                KeyDetailType detailType = tr.TrussDetailType as KeyDetailType;
                if (detailType != null && curTrussTopEndCloser == tr.IsLeftEndDetail)
                    return topKeyExpected ? detailType.TopKeyDetail : detailType.BottomKeyDetail;
            }
            // False when this truss has no key detail on the end facing the other truss.
            return false;
        }

        /// <summary>
        /// Update Heel Node Details from a plane.
        /// </summary>
        public void UpdateHeelDetailPropertiesFromPlane(PolygonN planePolygon, HeelDetailProperties updatedProp)
        {
            // Heel details whose location falls inside the plane polygon receive
            // updatedProp.Copy() and notify their parent; details of other types, or outside the
            // polygon, are left alone.
            foreach (RoofTrussDetail detail in EntityEnumerableUtilities.Filter<RoofTrussDetail>(InternalEntities, false))
            {
                if (planePolygon.IsPointInside(detail.RoofTrussDetailLocation) && (detail.TrussDetailType as HeelDetailType) != null)
                {
                    detail.Properties = ((CustomizableDetailProperties)updatedProp).Copy();
                    detail.Parent.EntityChanged(detail, EntityChangeType.AddItem);
                }
            }
        }

        /// <summary>
        /// Updates included details based on connections
        /// </summary>
        /// <param name="connections">The connections that were affected</param>
        /// <param name="changedEntities">The changed entities</param>
        public void UpdateTrussDetails(IConnectionList connections, IChangedEntitiesArray changedEntities, IJobPortalEx jobPortal, bool forceUpdate)
        {
            // The handler first decides whether this truss may carry details at all; if not, every
            // existing roof truss detail is removed.
            RoofTrussDetailDetectionHandler roofTrussDetailHelper = GetRoofTrussDetailDetectionHandler();
            bool allowDetails = roofTrussDetailHelper.ShouldAllowRoofTrussDetailCreation(this);

            if (!allowDetails)
            {
                roofTrussDetailHelper.RemoveAllRoofTrussDetails(this);
                return;
            }

            // GatherDetailData fills three lists: new automatic details, automatic key/heel
            // details and existing details found again. When it returns true they are applied, and
            // forceUpdate is passed on. When it returns false all details are removed.
            if (roofTrussDetailHelper.GatherDetailData(this,connections, out List<RoofTrussDetail> lrtd_newAuto, out List<RoofTrussDetail> lrtd_KeyHeelAuto, out List<RoofTrussDetail> lrtd_FoundExisting))
            {
                roofTrussDetailHelper.MakeUpdatesForNewDetails(this, lrtd_newAuto, lrtd_KeyHeelAuto, lrtd_FoundExisting, jobPortal, forceUpdate);
            }
            else
            {
                roofTrussDetailHelper.RemoveAllRoofTrussDetails(this);
            }
        }

        /// <summary>
        /// For purposes of creating truss details based on the connections intersected
        /// </summary>
        public void UpdateTrussDetails(IConnectionList connections, IChangedEntitiesArray changedEntities, IJobPortalEx jobPortal)
        {
            // Convenience overload that never forces the update.
            UpdateTrussDetails(connections, changedEntities, jobPortal, forceUpdate: false);
        }

        /// <summary>
        /// For a bearing with status Added, details are gathered for that bearing's connection
        /// alone and the new ones are added. For any other status, bottom chord bearing support
        /// details tied to that bearing's connection are removed.
        /// </summary>
        public void UpdateTrussDetailsFromBearingChange(IBearing changedBearing)
        {
            if (((IParentBearing)changedBearing).Status == BearingStatus.Added)
            {
                RoofTrussDetailDetectionHandler roofTrussDetailHelper = GetRoofTrussDetailDetectionHandler();
                IConnectionList bearingConnections = ConnectionListFactory.CreateList();
                bearingConnections.Add(changedBearing.Connection);
                // Only the third output list is used here; the first two are discarded.
                roofTrussDetailHelper.GatherDetailData(this, bearingConnections, out List<RoofTrussDetail> ignore, out List<RoofTrussDetail> ignore2, out List<RoofTrussDetail> newDetails);

                if (newDetails.Count > 0)
                {
                    List<RoofTrussDetail> trimmedDetails = new List<RoofTrussDetail>();

                    foreach (RoofTrussDetail detail in newDetails)
                    {
                        // Detected entries of type DetailTypeNone are dropped, and each remaining
                        // one is added as a new RoofTrussDetail built from it.
                        if (!(detail.TrussDetailType is DetailTypeNone))
                        {
                            trimmedDetails.Add(new RoofTrussDetail(detail));
                        }
                    }

                    // Properties are created for the trimmed details before they are added as
                    // entities.
                    roofTrussDetailHelper.CreateRoofTrussDetailProperties(this, trimmedDetails, false);

                    foreach (RoofTrussDetail detail in trimmedDetails)
                    {
                        AddEntity(detail);
                    }
                }
            }
            else
            {
                var bottomChordSupportDetails = InternalEntities.GetAllEntitiesOfType(typeof(RoofTrussDetail), false).OfType<RoofTrussDetail>();

                foreach (var detail in bottomChordSupportDetails)
                {
                    // Matching is by reference equality of the bearing's connection with the
                    // support detail's connection.
                    if (detail.TrussDetailType is BottomChordBearingSupportDetailType supportDetailType && changedBearing.Connection == supportDetailType.Connection)
                    {
                        RemoveEntity(detail);
                    }
                }
            }
        }
        #endregion

        #region IAllowLegDownLinking
        /// <summary>
        /// Returns the Z of the bottom chord segment under the plan point, or 0 when no segment is
        /// found there.
        /// </summary>
        float IAllowLegDownLinking.LegDownBottom(Point3D intersectionPoint)
        {
            LineSeg3D topChordLine = FindBCChordAtPoint(intersectionPoint.Point2D());
            return topChordLine?.GetZfromXY(intersectionPoint.Point2D()) ?? 0f;
        }

        /// <summary>
        /// Flush means the segment lies on an edge of this truss's plan polygon while the two
        /// polygons do not overlap.
        /// </summary>
        bool IAllowLegDownLinking.IsFlush(LineSeg seg, PolygonN otherPoly)
        {
            var _this = new PolygonN(PlanPolygon);
            return _this.IsLineSegmentContainedOnPolygonEdge(seg) && !_this.Overlaps(otherPoly);
        }

        bool IAllowLegDownLinking.AllowFlushLink { get => true; }

        bool IAllowLegDownLinking.LegDownIntersects(PolygonN poly)
        {
            // Blocking trusses never report a leg-down intersection.
            if (IsBlockingTruss) return false;
            return poly.Intersect(PlanPolygon);
        }
        /// <summary>
        /// Returns the Z of the top chord segment under the plan point, or 0 when none is found.
        /// </summary>
        float IAllowLegDownLinking.LegDownTop(Point3D intersectionPoint)
        {
            LineSeg3D topChordLine = FindTCChordAtPoint(intersectionPoint.Point2D());
            return topChordLine?.GetZfromXY(intersectionPoint.Point2D()) ?? 0f;
        }

        /// <summary>
        /// Walks consecutive top chord points and projects the point onto each segment's infinite
        /// line in plan. The first segment whose extent contains the projection is returned. For
        /// example, with points at X 0, 10 and 20 and a point at (12, 5), the projection (12, 0)
        /// lands on the second segment. With fewer than two points, or no hit, the result is null.
        /// </summary>
        private LineSeg3D FindTCChordAtPoint(FPoint pt)
        {
            int count = TCPoints.Count;
            for (int index = 0; index < count - 1; index++)
            {
                Point3D p3IntersectHardPoint = TCPoints[index];
                Point3D p3IntersectStopPoint = TCPoints[index + 1];
                LineSeg seg = new LineSeg(p3IntersectHardPoint.Point2D(), p3IntersectStopPoint.Point2D());
                LineEq line = new LineEq(seg);
                if (seg.PointOn(line.Project(pt)))
                    return new LineSeg3D(p3IntersectHardPoint, p3IntersectStopPoint);
            }
            return null;
        }
        #endregion

        #region IAllowSelectionInDropBeamTool
        bool IAllowSelectionInDropBeamTool.IsAppropriateForSelectionInDropBeamTool
        {
            get
            {
                // Only PosiStrut roofs can be selected in the drop beam tool.
                if (IsPosiStrutRoof) return true;
                else return false;
            }
        }

        /// <summary>
        /// The bottom surface point is simply the first bottom chord point.
        /// </summary>
        Point3D IAllowSelectionInDropBeamTool.GetBottomSurfacePoint =>  BCPoints[0];

        Plane3D IAllowSelectionInDropBeamTool.GetBottomSurfacePlane
        {
            get
            {
                // The first bottom chord plane is turned to face positive Z and normalised before
                // it is returned; the top surface below does the same with the first top chord
                // plane.
                Plane3D p3 =  BCPlanes[0].Plane().PositiveZPlane();
                p3.Normalise();
                return p3;
            }
        }

        Plane3D IAllowSelectionInDropBeamTool.GetTopSurfacePlane
        {
            get
            {
                Plane3D p3 = TCPlanes[0].Plane().PositiveZPlane();
                p3.Normalise();
                return p3;
            }
        }

        #endregion

        #region IExposesRakingTopChordData

        /// <summary>
        /// Raking top chord data object to be used in pitching diagram
        /// </summary>
        IRakingTopChordData IExposesRakingTopChordData.RakingTopChordData
        {
            // Builds the pitching diagram data from this truss's properties and the left and right
            // outrigger locations. A side with no outriggers, whether null or empty, is passed as
            // null rather than an empty list.
            get
            {
                List<IOutriggerLocation> rightOutriggers = new List<IOutriggerLocation>();
                List<IOutriggerLocation> leftOutriggers = new List<IOutriggerLocation>();

                if (LeftRakingTopChordOutriggersLocations != null && LeftRakingTopChordOutriggersLocations.Count > 0)
                {
                    foreach (IOutriggerLocation outrigger in LeftRakingTopChordOutriggersLocations)
                    {
                        leftOutriggers.Add(outrigger);
                    }
                }
                else
                    leftOutriggers = null;

                if (RightRakingTopChordOutriggersLocations != null && RightRakingTopChordOutriggersLocations.Count > 0)
                {
                    foreach (IOutriggerLocation outrigger in RightRakingTopChordOutriggersLocations)
                    {
                        rightOutriggers.Add(outrigger);
                    }
                }
                else
                    rightOutriggers = null;

                var displayProperties = this.Properties.GetDisplayProperties(leftOutriggers, rightOutriggers);
                // The facility accessor is applied to the result recursively only when display
                // properties were returned.
                displayProperties?.RecursivelySetFacilityAccessor(this.FacilityAccessor);

                return displayProperties;
            }
        }

        /// <summary>
        /// List of raking top chord data objects to be used in pitching diagram
        /// </summary>
        List<IRakingTopChordSegmentData> IExposesRakingTopChordData.RakingTopChordSegments
        {
            get
            {
                // Returns null, not an empty list, when there are no stacked chord segments.
                List<IRakingTopChordSegmentData> listSegments = null;

                if (Properties.StackedChordSegments != null && Properties.StackedChordSegments.Count() > 0)
                {
                    listSegments = new List<IRakingTopChordSegmentData>();

                    foreach (var segment in Properties.StackedChordSegments)
                    {
                        IRakingTopChordSegmentData s = segment as IRakingTopChordSegmentData;
                        // Each read of this property replaces the segment's outrigger list with a
                        // fresh one, so outriggers do not pile up across repeated calls.
                        s.RakingTopChordSegmentOutriggersLocations = new List<IOutriggerLocation>();
                        if (RakingTopChordOutriggersLocations != null)
                        {
                            foreach (ChordSegmentOutriggerLocations segmentOutrigger in RakingTopChordOutriggersLocations)
                            {
                                // Outriggers are taken from every outrigger group that refers to
                                // the same segment and has a non-null location list.
                                if(segmentOutrigger.SameSegment(segment) && segmentOutrigger.OutriggersLocations != null)
                                {
                                    foreach (IOutriggerLocation outrigger in segmentOutrigger.OutriggersLocations)
                                    {
                                        s.RakingTopChordSegmentOutriggersLocations.Add(outrigger);
                                    }
                                }
                            }
                        }
                        listSegments.Add(s);
                    }
                }

                return listSegments;
            }
        }
        #endregion

        #region IExposesTMODs

        /// <summary>
        /// Gets the left truss modifier command line reference for the truss
        /// </summary>
        public string TModLeft
        {
            get
            {
                // Null when the truss cannot have TMODs, or when TModString has nothing to build.
                if (TrussUtilities.TrussCanHaveTMODs(this))
                {
                    string leftTMOD = TModString(Properties.TModLeftEndFilePath, "L", Properties.ModVariablesLeft);
                    return leftTMOD;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the right truss modifier command line reference for the truss
        /// </summary>
        public string TModRight
        {
            get
            {
                if (TrussUtilities.TrussCanHaveTMODs(this))
                {
                    string rightTMOD = TModString(Properties.TModRightEndFilePath, "R", Properties.ModVariablesRight);
                    return rightTMOD;
                }
                return null;
            }
        }

        private static string TModString(string filePath, string leftOrRight, List<ModVariable> modVariables)
        {
            if (filePath != string.Empty && modVariables != null)
            {
                string[] fileSplit = filePath.Split('\\');
                StringBuilder newModFile = new StringBuilder();
                newModFile.Append($"MOD {leftOrRight},");
                newModFile.Append(fileSplit[fileSplit.Length - 1]);
                for (int i = 0; i < modVariables.Count; i++)
                {
                    string value = modVariables[i].Value;
                    // Values of type "A" or "S" without a decimal point get ".0" appended; values
                    // of other types are written as they are.
                    if (modVariables[i].ValueType == "A" || modVariables[i].ValueType == "S")
                    {
                        if (!value.Contains("."))
                            value += ".0";
                    }
                    newModFile.Append($",{modVariables[i].Name}={value}");
                }

                return newModFile.ToString();
            }
            else
                return null;
        }

        #endregion

        #region IExposesParapetAttachmentData
        IParapetAttachmentInfo IExposesParapetAttachmentData.ParapetAttachmentInfo
        {
            get
            {
                // Only a parapet attachment truss returns attachment info, built from its parapet
                // properties; all others return null.
                if (IsParapetAttachment)
                {
                    return new ParapetAttachmentInfo(Properties.ParapetInfo);
                }
                return null;
            }
        }

        IEnumerable<IParapetAttachmentConnectionData> IExposesParapetAttachmentData.ParapetAttachmentConnectionData
        {
            get
            {
                return _parapetConnectionData;
            }
        }

        bool IExposesParapetAttachmentData.CanHaveParapetAttachmentConnectionData
        {
            get
            {
                // Valleys, ceiling joists, roof rafters, ceiling rafters, floor trusses and
                // hanging beams cannot hold parapet attachment connection data.
                return !IsValley() && !IsCeilingJoist() && !IsRoofRafter() && !IsCeilRafter() && !IsFloorTruss() && !IsHangingBeam();
            }
        }

        void IExposesParapetAttachmentData.UpdateParapetAttachmentConnectionData()
        {
            // Obsolete data is removed first, then rebuilt from the bearing connections. The
            // attachment-truss update runs when this truss is a parapet attachment, and the
            // parent-truss update runs otherwise.
            RemoveObsoleteParapetAttachmentConnectionData();
            if (IsParapetAttachment)
            {
                UpdateAttachmentConnectionDataForAttachmentTruss(BearingConnectionObjects);
            }
            else
            {
                UpdateAttachmentConnectionDataForParentTruss(BearingConnectionObjects);
            }
        }
        #endregion IExposesParapetAttachmentData
        #endregion
    }
}
