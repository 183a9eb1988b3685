/*
 * Sorts floor trusses into a keyed list, built from one truss, from a change set, or from another
 * helper, and tags each entry as new/top or changed/bottom. CreateTrussKeyDetail uses that list
 * and the connection geometry to decide whether two connected trusses get a top or bottom key
 * detail. It reuses a pair that still fits, or builds a new detail and links it both ways to the
 * partner truss's detail. With a partner present, HandleOverlapChangesAtKeyDetail either lengthens
 * a truss and moves the key, or refits the short-end-vertical count and key gap to the overlap.
 * UpdateCompletedKeyDetailProperties then derives the key heights, bearing lengths and chord end
 * details shared by both details. The list must be filled through a constructor before
 * CreateTrussKeyDetail can build a new detail, because an empty list makes it return null.
 */
using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.EntityType.BusinessEntities;

namespace Daldaren.Entity
{
    /// <summary>
    /// Key detail helper class to build out and manage the associated entities which are grouped together in a key detail construction.
    /// </summary>
    internal class KeyDetailHelper : IKeyDetailHelper
    {
        private IRecutHelper recutEndsTo;

        /// <summary>
        /// Starts as an empty collection, so the SetKeyDetailEntityList overloads can Clear and Add
        /// without allocating; the copy constructor replaces it with a collection built from the
        /// other helper.
        /// </summary>
        private KeyedFloorTrussCollection keyDetailEntityList = new KeyedFloorTrussCollection();

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyDetailHelper"/> class.
        /// </summary>
        private KeyDetailHelper()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyDetailHelper"/> class.
        /// </summary>
        /// <param name="changedEntities">
        /// The changed entities.
        /// </param>
        /// <param name="selectedItems">
        /// The selected items.
        /// </param>
        public KeyDetailHelper(IChangedEntitiesArray changedEntities, HitTestDetailCollection selectedItems)
        {
            // If changedEntities is null the list stays empty, and CreateTrussKeyDetail then
            // returns null wherever it would have to build a new detail.
            this.SetKeyDetailEntityList(changedEntities, selectedItems);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyDetailHelper"/> class.
        /// </summary>
        /// <param name="floorTruss">
        /// The floor truss.
        /// </param>
        public KeyDetailHelper(IFloorTruss floorTruss)
        {
            // The lone truss is recorded as Changed with the Bottom key role.
            this.SetKeyDetailEntityList(floorTruss);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyDetailHelper"/> class.
        /// </summary>
        /// <param name="keyDetailHelper">
        /// The key detail helper.
        /// </param>
        public KeyDetailHelper(KeyDetailHelper keyDetailHelper)
        {
            // Only the entity list is taken from the other helper; RecutEndsTo is not set here and
            // stays null.
            this.keyDetailEntityList = new KeyedFloorTrussCollection(keyDetailHelper.KeyDetailEntityList);
        }

        /// <summary>
        /// Gets the Key detail entity list.
        /// </summary>
        private KeyedFloorTrussCollection KeyDetailEntityList
        {
            get
            {
                return this.keyDetailEntityList;
            }

            set
            {
                this.keyDetailEntityList = value;
            }
        }

        /// <summary>
        /// Gets or sets RecutEndsTo.
        /// </summary>
        public IRecutHelper RecutEndsTo
        {
            get
            {
                return this.recutEndsTo;
            }

            set
            {
                this.recutEndsTo = value;
            }
        }

        /// <summary>
        /// This method builds the entity list.
        /// </summary>
        /// <param name="floorTruss">
        /// The floor Truss.
        /// </param>
        private void SetKeyDetailEntityList(IFloorTruss floorTruss)
        {
            // A null truss returns before the Clear, so whatever the list already held stays
            // unchanged.
            if (floorTruss == null)
            {
                return;
            }

            // Clearing first leaves exactly one entry, the given truss.
            this.KeyDetailEntityList.Clear();

            // Add to the key detail helper lists.
            this.KeyDetailEntityList.Add(new KeyedFloorTruss(floorTruss, KeyedFloorTruss.KeyChangeType.Changed, KeyedFloorTruss.KeyDetailType.Bottom));
        }

        /// <summary>
        /// This method builds the entity list.
        /// </summary>
        /// <param name="changedEntities">
        /// The changed entities.
        /// </param>
        /// <param name="selectedItems">
        /// A collection of selected items.
        /// </param>
        private void SetKeyDetailEntityList(IChangedEntitiesArray changedEntities, HitTestDetailCollection selectedItems)
        {
            // A null change set returns before the Clear, so selectedItems is not read and the
            // list keeps its earlier entries.
            if (changedEntities == null)
            {
                return;
            }

            this.KeyDetailEntityList.Clear();

            // New entities take precedence. When there is at least one, every new floor truss
            // becomes New/Top and selectedItems is not read at all; only when there are none do
            // the selected trusses become Changed/Bottom.
            if (changedEntities.NewEntities.Count > 0)
            {
                foreach (IEntity entity in changedEntities.NewEntities)
                {
                    // Non-truss entities in the new set are skipped, so a change set holding only
                    // other entity types leaves the list empty.
                    if (entity is IFloorTruss)
                    {
                        // Add to the key detail helper lists.
                        this.KeyDetailEntityList.Add(new KeyedFloorTruss(entity as IFloorTruss, KeyedFloorTruss.KeyChangeType.New, KeyedFloorTruss.KeyDetailType.Top));
                    }
                }
            }
            else
            {
                // Hits on anything other than a floor truss are ignored, so the list can end up
                // empty even when items are selected.
                foreach (HitTestDetail hitTestDetail in selectedItems)
                {
                    if (hitTestDetail.Entity != null && hitTestDetail.Entity is IFloorTruss)
                    {
                        // Add to the key detail helper lists.
                        this.KeyDetailEntityList.Add(new KeyedFloorTruss(hitTestDetail.Entity as IFloorTruss, KeyedFloorTruss.KeyChangeType.Changed, KeyedFloorTruss.KeyDetailType.Bottom));
                    }
                }
            }
        }

        /// <summary>
        /// This method returns true if the floor truss is the top of key list item.
        /// </summary>
        /// <param name="floorTruss">
        /// The floor truss.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool TopOfKey(IFloorTruss floorTruss)
        {
            // Delegates to the collection lookup. CreateTrussKeyDetail asks this of both trusses
            // to choose the type of a brand-new detail.
            bool result = false;

            if (this.KeyDetailEntityList.TopOfKey(floorTruss))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// This method returns true if the floor truss is the bottom of key list item.
        /// </summary>
        /// <param name="floorTruss">
        /// The floor truss.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool BottomOfKey(IFloorTruss floorTruss)
        {
            // Delegates to the collection lookup. In CreateTrussKeyDetail a Bottom answer for the
            // current truss is tested before any Top answer, so it wins when both could apply.
            bool result = false;

            if (this.KeyDetailEntityList.BottomOfKey(floorTruss))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// This method returns true if the floor truss is the extend this key list item.
        /// </summary>
        /// <param name="floorTruss">
        /// The floor truss.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool ExtendThisTruss(IFloorTruss floorTruss)
        {
            // Delegates to the collection lookup. GetKeyDetailToExtendDueToOverlap uses this flag
            // to pick the detail whose own truss gets lengthened.
            bool result = false;

            if (this.KeyDetailEntityList.ExtendThisTruss(floorTruss))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// This method returns true if the floor truss is the extend other key list item.
        /// </summary>
        /// <param name="floorTruss">
        /// The floor truss.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool ExtendOtherTruss(IFloorTruss floorTruss)
        {
            // Delegates to the collection lookup. GetKeyDetailToExtendDueToOverlap uses this flag
            // to pick the partner's detail when this truss asks for the other one to be
            // lengthened.
            bool result = false;

            if (this.KeyDetailEntityList.ExtendOtherTruss(floorTruss))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// This method create a key detail depending on the floor truss value.
        /// </summary>
        /// <param name="currentTruss">
        /// The current truss.
        /// </param>
        /// <param name="detailCreationProps">
        /// The detail Creation Properties.
        /// </param>
        /// <param name="connObj">
        /// The connect Object.
        /// </param>
        /// <returns>
        /// The <see cref="KeyFloorTrussDetail"/>.
        /// </returns>
        public IKeyDetail CreateTrussKeyDetail(FloorTruss currentTruss, KeyDetailProperties detailCreationProps, IConnectionObject connObj)
        {
            // An incomplete connection never yields a key detail.
            if (connObj.Status == ConnectionStatus.Incomplete)
            {
                return null;
            }

            KeyFloorTrussDetail detail = null;

            // The partner is whichever end of the connection is not currentTruss, so the call
            // works whether the current truss supports or is supported.
            FloorTruss otherTruss = (connObj.Supported == currentTruss ? connObj.Supporter : connObj.Supported) as FloorTruss;
            float location = 0.0f;
            float location2 = 0.0f;
            float point3Availability_mm = 0.0f;
            float overlap = 0.0f;
            // Fills location and location2 as the start and end of the overlap, measured along the
            // current truss. They later serve as the minimum and maximum distance from the start.
            // point3Availability_mm is the height handed to CompleteDetailSetup for details that
            // are not chord-bearing top details.
            currentTruss.GetConnectionObjectInformation(connObj, out location, out location2, out point3Availability_mm, out overlap);
            // Overlap length, for example location 100 and location2 250 give 150.
            float distOfOverlap = Math.Abs(location2 - location);

            // Overlaps longer than the configured maximum, plus tolerance, are rejected.
            if (distOfOverlap > DefaultConstants.FloorTrusses.MaximumKeyDetailOverlap + Units.ToleranceDistance)
            {
                return null;
            }

            // A key needs at least one flush face. If both the top heights and the bottom heights
            // differ by more than tolerance, no detail is made.
            if (Math.Abs(currentTruss.TopHeight - otherTruss.TopHeight) > Units.ToleranceDistance &&
                Math.Abs(currentTruss.BottomHeight - otherTruss.BottomHeight) > Units.ToleranceDistance)
            {
                return null;
            }

            // The signed difference also rejects a reversed or zero-length overlap, which the
            // absolute value above would not catch.
            if (location2 - location < Units.ToleranceDistance)
            {
                return null;
            }

            // Each truss is asked for its detail toward the other. Only when both exist is the
            // pair treated as already built.
            KeyFloorTrussDetail existingCurrentTrussDetail = currentTruss.FindTrussDetail(otherTruss) as KeyFloorTrussDetail;
            KeyFloorTrussDetail existingOtherTrussDetail = otherTruss.FindTrussDetail(currentTruss) as KeyFloorTrussDetail;

            // Confirmed connections never create anything. They return the current truss's
            // existing detail when the pair is complete, otherwise null, and in both cases skip
            // CompleteDetailSetup.
            if (connObj.Status == ConnectionStatus.Confirmed) /// Truss Resizing, Recalculate Key Detail Location.
            {
                if (existingCurrentTrussDetail != null && existingOtherTrussDetail != null)
                {
                    return existingCurrentTrussDetail;
                }

                return null;
            }

            // An existing pair is reused only if the overlap still matches the bottom detail's
            // extension within the key gap. For example, web depth 300 and 2 short end verticals
            // give 600, and an overlap of 610 with gap 20 passes because 10 < 20 + tolerance. On a
            // mismatch detail stays null and the partner branch below builds and relinks a fresh
            // detail.
            if (existingCurrentTrussDetail != null && existingOtherTrussDetail != null)
            {
                KeyFloorTrussDetail bottomKeyDetail = existingOtherTrussDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.BottomKeyDetail ? existingOtherTrussDetail : existingCurrentTrussDetail;
                float bottomExtensionDistance = (bottomKeyDetail.Parent as FloorTruss).Properties.WebDepth * bottomKeyDetail.Properties.BottomChordEndDetailProps.FirstNotchShortEndVerticals;
                if (Math.Abs(distOfOverlap - bottomExtensionDistance) < bottomKeyDetail.Properties.KeyGap + Units.ToleranceDistance)
                {
                    detail = existingCurrentTrussDetail;
                }
            }

            if (detail == null)
            {
                // Building a new detail depends on the top/bottom classification, so with no
                // classified trusses there is nothing to decide from.
                if (this.keyDetailEntityList == null || this.keyDetailEntityList.Count == 0)
                {
                    return null;
                }

                // Neither truss has a detail yet. The current truss becomes the bottom key if it
                // is classed bottom or its partner top, the top key in the reverse case, and gets
                // nothing when neither truss is classified.
                if (existingCurrentTrussDetail == null && existingOtherTrussDetail == null) /// new detail
                {
                    if (this.BottomOfKey(currentTruss) || this.TopOfKey(otherTruss))
                    {
                        detail = new KeyFloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.BottomKeyDetail);
                    }
                    else if (this.TopOfKey(currentTruss) || this.BottomOfKey(otherTruss))
                    {
                        detail = new KeyFloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.TopKeyDetail);
                    }
                    else
                    {
                        return null;
                    }

                    // This detail is not linked to anything here. Linking happens when the partner
                    // truss runs this method and finds this detail as its existing one.
                    detail.Properties = detailCreationProps.CreateCopy();
                }
                else if (existingOtherTrussDetail != null) /// New connection with a higher truss.
                {
                    // The new detail always takes the opposite type of the partner's detail, so
                    // the pair holds one top and one bottom.
                    if (existingOtherTrussDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.TopKeyDetail)
                    {
                        detail = new KeyFloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.BottomKeyDetail);
                    }
                    else
                    {
                        detail = new KeyFloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.TopKeyDetail);
                    }

                    // When the partner already carries properties that differ from the creation
                    // properties, the new detail takes the partner's, so both halves of the key
                    // agree.
                    if (!existingOtherTrussDetail.Properties.Equals(detailCreationProps))
                    {
                        detail.Properties = KeyDetailProperties.New(existingOtherTrussDetail.Properties);
                    }
                    else
                    {
                        detail.Properties = detailCreationProps.CreateCopy();
                    }

                    // The links are set in both directions, so each half can reach the other.
                    existingOtherTrussDetail.CorrespondingKeyDetail = detail;
                    detail.CorrespondingKeyDetail = existingOtherTrussDetail;

                    // Parent must be set before the next two calls, because both read the bottom
                    // detail's Parent as a FloorTruss to get its web depth and heights.
                    detail.Parent = currentTruss as IEntityParent;

                    // May change distOfOverlap, location and location2 through ref. The adjusted
                    // location values are what CompleteDetailSetup receives below.
                    this.HandleOverlapChangesAtKeyDetail(currentTruss, detail, existingOtherTrussDetail, otherTruss, ref distOfOverlap, ref location, ref location2);

                    // The partner's type decides which half is bottom and which is top before the
                    // shared properties are completed on both.
                    KeyFloorTrussDetail bottomKeyDetail = existingOtherTrussDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.BottomKeyDetail ? existingOtherTrussDetail : detail;
                    KeyFloorTrussDetail topKeyDetail = existingOtherTrussDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.TopKeyDetail ? existingOtherTrussDetail : detail;
                    UpdateCompletedKeyDetailProperties(bottomKeyDetail, topKeyDetail);
                }
            }

            if (detail != null)
            {
                // A top key that bears on the bottom chord is placed at the underside of the
                // current truss's top chords. That is the height measured up from the truss
                // bottom, plus BottomHeight, which gives an absolute height.
                if (detail.DetailType == FloorTrussDetail.FloorTrussDetailType.TopKeyDetail && detail.Properties.TopKeyBearingCondition != KeyDetailProperties.TopKeyBearing.NotOnBottomChord)
                {
                    float chordLocation = GetBottomLocationOfAllTrussTopChords(currentTruss, detail.Properties, FloorTruss.TrussHeightReference.Bottom) + currentTruss.BottomHeight;
                    // With flush bottoms and a block included, the chord height becomes the bottom
                    // truss's top height; this needs the partner detail to exist.
                    if (detail.Properties.AreBottomHeightsFlush && detail.Properties.TopChordEndDetailProps.IncludeBlock && existingOtherTrussDetail != null)
                    {
                        // Because detail is a top key here, this picks the partner when the
                        // partner is the bottom key, and otherwise detail itself.
                        FloorTruss bottomTruss = (existingOtherTrussDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.BottomKeyDetail ? existingOtherTrussDetail : detail).Parent as FloorTruss;
                        if (bottomTruss != null)
                        {
                            chordLocation = bottomTruss.TopHeight;
                        }
                    }

                    currentTruss.CompleteDetailSetup(detail, otherTruss, location, location2, chordLocation);
                }
                else
                {
                    // Bottom keys, and top keys with NotOnBottomChord bearing, use the height
                    // reported by the connection.
                    currentTruss.CompleteDetailSetup(detail, otherTruss, location, location2, point3Availability_mm);
                }
            }

            return detail;
        }

        /// <summary>
        /// This method will determine if the underside of the floor and bottom key floor trusses should be extended 
        /// and the current extension distance should be extended by the difference of the the two truss widths.
        /// </summary>
        /// <param name="currentTruss">The current truss.</param>
        /// <param name="detail">The detail.</param>
        /// <param name="connectedTrussExistingKeyDetail">The connected truss existing key detail.</param>
        /// <param name="connectedTruss">The connected truss.</param>
        /// <param name="currentExtensionDistance">The current extension distance.</param>
        /// <param name="minDistFromStart">The minimum dist from start.</param>
        /// <param name="maxDistFromStart">The maximum dist from start.</param>
        public void HandleOverlapChangesAtKeyDetail(FloorTruss currentTruss, KeyFloorTrussDetail detail, KeyFloorTrussDetail connectedTrussExistingKeyDetail, 
            FloorTruss connectedTruss, ref float currentExtensionDistance, ref float minDistFromStart, ref float maxDistFromStart)
        {
            // Runs only while the flag is set. Both halves clear it at the end, so a pair is
            // adjusted once until something sets the flag again.
            if (detail.CalculateShortEndVerticalsAndGap)
            {
                var bottomKeyDetail = connectedTrussExistingKeyDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.BottomKeyDetail ? connectedTrussExistingKeyDetail : detail;
                float bottomKeyFloorTrussWebDepth = GetBottomKeyFloorTrussWebDepth(bottomKeyDetail);
                // Prefers the new detail's location and falls back to the partner's. The width is
                // taken from the same detail, so the two values stay paired.
                var location = detail.Location ?? connectedTrussExistingKeyDetail.Location;
                var width = detail.Location != null ? detail.Width : connectedTrussExistingKeyDetail.Width;
                // The span the bottom key needs, for example web depth 300 times 2 verticals minus
                // gap 20 gives 580.
                var overlapDistance = (bottomKeyDetail.Parent as FloorTruss).Properties.WebDepth * bottomKeyDetail.Properties.BottomChordEndDetailProps.FirstNotchShortEndVerticals - bottomKeyDetail.Properties.KeyGap;

                // Check Whether the Key has moved.
                var keyDetailToExtendDueToOverlap = this.GetKeyDetailToExtendDueToOverlap(currentTruss, detail, connectedTrussExistingKeyDetail, connectedTruss, location);
                // A non-null result means one truss must be lengthened and the key moved. Null
                // means the short-end-vertical count and gap are refitted to the current overlap
                // instead.
                if (keyDetailToExtendDueToOverlap != null)
                {
                    var trussToExtend = ((FloorTrussDetail)(keyDetailToExtendDueToOverlap)).Parent as FloorTruss;
                    bool isCurrentTruss = currentTruss == trussToExtend;
                    // For example width 600 and current extension 550 give 50. If this is zero
                    // within tolerance, the extension falls back to overlapDistance minus the
                    // current extension and is always applied.
                    float extensionLength = width - currentExtensionDistance;
                    if (Math.Abs(extensionLength) <= Units.ToleranceDistance)
                    {
                        extensionLength = overlapDistance - currentExtensionDistance;
                        isCurrentTruss = true;
                    }

                    // The truss's end nearer the key location is lengthened, and a MoveResize
                    // change is raised so dependants update.
                    if (isCurrentTruss)
                    {
                        int extensionEnd = (trussToExtend.RefSegment[0].DistanceSq(location) < trussToExtend.RefSegment[1].DistanceSq(location)) ? 0 : 1;
                        trussToExtend.ExtendByLength(extensionEnd, extensionLength);
                        trussToExtend.EntityChanged(trussToExtend, EntityChangeType.MoveResize);
                    }

                    // The nearer end of the current truss decides which end the new overlap window
                    // is measured from. The partner's window is measured from its own nearest end
                    // and sets the partner detail's location.
                    if (currentTruss.RefSegment[0].DistanceSq(location) < currentTruss.RefSegment[1].DistanceSq(location))
                    {
                        GetMinMaxDistFromStartForEnd(currentTruss, ref minDistFromStart, ref maxDistFromStart, 0, overlapDistance);

                        float minDistFromStart2 = 0.0f;
                        float maxDistFromStart2 = 0.0f;
                        GetMinMaxDistFromStartForEnd(connectedTruss, ref minDistFromStart2, ref maxDistFromStart2, connectedTruss.GetClosestEndToDetail(location), overlapDistance);

                        connectedTrussExistingKeyDetail.Location = connectedTruss.GetDetailLocation(minDistFromStart2, maxDistFromStart2);
                    }
                    else
                    {
                        GetMinMaxDistFromStartForEnd(currentTruss, ref minDistFromStart, ref maxDistFromStart, 1, overlapDistance);

                        float minDistFromStart2 = 0.0f;
                        float maxDistFromStart2 = 0.0f;
                        GetMinMaxDistFromStartForEnd(connectedTruss, ref minDistFromStart2, ref maxDistFromStart2, connectedTruss.GetClosestEndToDetail(location), overlapDistance);

                        connectedTrussExistingKeyDetail.Location = connectedTruss.GetDetailLocation(minDistFromStart2, maxDistFromStart2);
                    }

                    // The partner's width comes from the current truss's new window, and the
                    // caller's extension distance grows by the length just added.
                    connectedTrussExistingKeyDetail.Width = maxDistFromStart - minDistFromStart;
                    currentExtensionDistance = currentExtensionDistance + extensionLength;
                }
                else
                {
                    // The properties are replaced through ref and then written back, so each
                    // detail ends up holding a new properties instance.
                    KeyDetailProperties currentDetailProperties = detail.Properties;
                    KeyDetailProperties otherDetailProperties = connectedTrussExistingKeyDetail.Properties;
                    CalculateKeyDetailPropertiesBasedOnExtensionDistance(ref currentDetailProperties, ref otherDetailProperties, bottomKeyFloorTrussWebDepth, currentExtensionDistance);
                    detail.Properties = currentDetailProperties;
                    connectedTrussExistingKeyDetail.Properties = otherDetailProperties;
                }

                // Clearing both flags keeps a later call on either half from adjusting the same
                // pair again.
                detail.CalculateShortEndVerticalsAndGap = false;
                connectedTrussExistingKeyDetail.CalculateShortEndVerticalsAndGap = false;
            }
        }

        /// <summary>
        /// The incoming minDistFromStart and maxDistFromStart values are never read, only
        /// overwritten.
        /// </summary>
        private static void GetMinMaxDistFromStartForEnd(FloorTruss floorTruss, ref float minDistFromStart, ref float maxDistFromStart, int end, float width)
        {
            // At end 0 the window runs from RefSegment[0] forward by width, and at end 1 it runs
            // from RefSegment[1] back by width. If the axis runs from RefSegment[0] toward
            // RefSegment[1], a 5000-long truss with width 580 gives 0–580 at end 0 and 4420–5000
            // at end 1.
            var startDirection = floorTruss.TrussAxis;
            FPoint trussAssemblyPoint;
            FPoint trussAssemblyPoint2;

            if (end == 0)
            {
                trussAssemblyPoint = floorTruss.RefSegment[0] + (startDirection * width);
                trussAssemblyPoint2 = floorTruss.RefSegment[0] + (startDirection * 0f);
            }
            else
            {
                trussAssemblyPoint = floorTruss.RefSegment[1] + (startDirection * 0f);
                trussAssemblyPoint2 = floorTruss.RefSegment[1] + (startDirection * -width);
            }

            // Both points are projected onto the member's reference line before measuring, so both
            // distances are taken along that line from RefSegment[0].
            trussAssemblyPoint = ((MemberInfo)floorTruss.MemberInfo).RefLine.Project(trussAssemblyPoint);
            trussAssemblyPoint2 = ((MemberInfo)floorTruss.MemberInfo).RefLine.Project(trussAssemblyPoint2);
            maxDistFromStart = floorTruss.RefSegment[0].Distance(trussAssemblyPoint);
            minDistFromStart = floorTruss.RefSegment[0].Distance(trussAssemblyPoint2);
        }

        private KeyFloorTrussDetail GetKeyDetailToExtendDueToOverlap(FloorTruss currentTruss, KeyFloorTrussDetail detail, KeyFloorTrussDetail connectedTrussExistingKeyDetail, FloorTruss connectedTruss, FPoint detailLoc)
        {
            KeyFloorTrussDetail result = null;
            // Without a key location nothing is extended.
            if (detailLoc != null)
            {
                // If both trusses ask for the other to be extended, or both ask for themselves,
                // the requests conflict and the result stays null.
                if (!this.ExtendOtherTruss(currentTruss) || !this.ExtendOtherTruss(connectedTruss))
                {
                    if (!this.ExtendThisTruss(currentTruss) || !this.ExtendThisTruss(connectedTruss))
                    {
                        // Precedence runs current ExtendOther, connected ExtendOther, current
                        // ExtendThis, then connected ExtendThis. An ExtendOther flag picks the
                        // detail on the opposite truss, and an ExtendThis flag picks the detail on
                        // that same truss.
                        if (this.ExtendOtherTruss(currentTruss))
                        {
                            result = connectedTrussExistingKeyDetail;
                        }
                        else if (this.ExtendOtherTruss(connectedTruss))
                        {
                            result = detail;
                        }
                        else if (this.ExtendThisTruss(currentTruss))
                        {
                            result = detail;
                        }
                        else if (this.ExtendThisTruss(connectedTruss))
                        {
                            result = connectedTrussExistingKeyDetail;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// This method returns the part to be used to determining the web depth.
        /// </summary>
        /// <param name="bottomKeyDetail">The bottom key detail.</param>
        /// <returns>
        /// The floor truss web depth as a float.
        /// </returns>
        private static float GetBottomKeyFloorTrussWebDepth(FloorTrussDetail bottomKeyDetail)
        {
            // Web depth of the truss that owns the bottom key detail.
            return (bottomKeyDetail.Parent as FloorTruss).Properties.WebDepth;
        }

        /// <summary>
        /// This method will calculate the new KeyDetailProperties for each Extended KeyDetail.
        /// </summary>
        /// <param name="currentDetailProperties">The current detail properties.</param>
        /// <param name="otherDetailProperties">The other detail properties.</param>
        /// <param name="bottomKeyFloorTrussWebDepth">The bottom key floor truss web depth.</param>
        /// <param name="totalShortVerticalDistance">The total short vertical distance.</param>
        private static void CalculateKeyDetailPropertiesBasedOnExtensionDistance(ref KeyDetailProperties currentDetailProperties, ref KeyDetailProperties otherDetailProperties, float bottomKeyFloorTrussWebDepth, 
            float totalShortVerticalDistance)
        {
            // Counts how many web depths fit the span. For example 550 over 300 gives about 1.83.
            // Anything that is not a whole number, within tolerance, is rounded up to whole web
            // depths.
            float shouldBeExactly = totalShortVerticalDistance / bottomKeyFloorTrussWebDepth;

            float difference = (float)Math.Abs(shouldBeExactly - Math.Round(shouldBeExactly));
            float angled = totalShortVerticalDistance;
            if (difference > Units.ToleranceDistance)
            {
                angled = bottomKeyFloorTrussWebDepth * (float)Math.Ceiling(shouldBeExactly);
            }

            // With the example, the span rounds to 600, which gives 2 short end verticals and a
            // key gap of 600 − 550 = 50.
            int firstShortVerticalCount = (int)Math.Floor(angled / bottomKeyFloorTrussWebDepth);

            EndDetailProperties endProps = EndDetailProperties.New_ShortEndVerticalCounts(
                currentDetailProperties.BottomChordEndDetailProps,
                new List<int> { firstShortVerticalCount });

            currentDetailProperties = KeyDetailProperties.New_KeyGap(
                currentDetailProperties,
                angled - totalShortVerticalDistance);
            
            DisplayKeyDetailProperties display = new DisplayKeyDetailProperties(currentDetailProperties);
            // Caps the key gap at TolInchToInternal plus seven times TolSixteenthInchToInternal.
            if (currentDetailProperties.KeyGap > Units.TolInchToInternal + Units.TolSixteenthInchToInternal * 7)
            {
                currentDetailProperties = KeyDetailProperties.New_KeyGap(
                    currentDetailProperties,
                    Units.TolInchToInternal + (Units.TolSixteenthInchToInternal * 7));
            }

            // Caps the vertical count at MaximumShortEndVerticals. The capped count and gap are
            // not recomputed against each other.
            if (endProps.FirstNotchShortEndVerticals > DisplayKeyDetailProperties.MaximumShortEndVerticals)
            {
                endProps = EndDetailProperties.New_ShortEndVerticalCounts(
                    currentDetailProperties.BottomChordEndDetailProps,
                    new List<int> { DisplayKeyDetailProperties.MaximumShortEndVerticals });
            }

            currentDetailProperties = KeyDetailProperties.New_BottomChordEndDetailProps(
                currentDetailProperties,
                endProps);

            // The other detail copies the final vertical count and key gap, so both halves of the
            // key match.
            otherDetailProperties = KeyDetailProperties.New_BottomChordEndDetailProps(
                otherDetailProperties,
                EndDetailProperties.New_ShortEndVerticalCounts(
                    otherDetailProperties.BottomChordEndDetailProps,
                    new List<int> { currentDetailProperties.BottomChordEndDetailProps.FirstNotchShortEndVerticals }));

            otherDetailProperties = KeyDetailProperties.New_KeyGap(otherDetailProperties, currentDetailProperties.KeyGap);
        }

        /// <summary>
        /// This method will complete the key detail properties for the new or updated detail.
        /// </summary>
        /// <param name="bottomKeyDetail">The bottom key detail.</param>
        /// <param name="topKeyDetail">The top key detail.</param>
        public static void UpdateCompletedKeyDetailProperties(KeyFloorTrussDetail bottomKeyDetail, KeyFloorTrussDetail topKeyDetail)
        {
            // Completed values start from the bottom detail's properties. The top chord bearing
            // gap and the bottom chord hold-back both take its key gap.
            KeyDetailProperties properties = bottomKeyDetail.Properties;
            KeyDetailProperties otherProperties = topKeyDetail.Properties;

            TopChordEndDetailProperties topChordEndDetailProps = TopChordEndDetailProperties.New_BearingGap(
                properties.TopChordEndDetailProps,
                properties.KeyGap);

            topChordEndDetailProps = TopChordEndDetailProperties.New_BottomChordHoldBack(
                topChordEndDetailProps,
                properties.KeyGap);

            FloorTruss bottomTruss = bottomKeyDetail.Parent as FloorTruss;
            // If either parent is not a FloorTruss, both details get their original properties
            // back, and the top chord changes above are dropped.
            if (bottomTruss != null)
            {
                FloorTruss topTruss = topKeyDetail.Parent as FloorTruss;
                if (topTruss != null)
                {
                    // The key height is 0 when the top key does not bear on the bottom chord.
                    // Otherwise it is the top truss's depth up to the underside of its top chords.
                    float keyHeight = properties.TopKeyBearingCondition == KeyDetailProperties.TopKeyBearing.NotOnBottomChord ? 0 : 
                        GetBottomLocationOfAllTrussTopChords(topTruss, otherProperties, FloorTruss.TrussHeightReference.Bottom);

                    /// Key Height Key Height = bottom chord through top chord(s)
                    float heightOffset = Math.Abs(topTruss.BottomHeight - bottomTruss.BottomHeight);
                    // The bottom key also spans the difference in bottom heights. For example 360
                    // plus an offset of 50 gives 410.
                    float bottomKeyHeight = keyHeight + heightOffset;

                    properties = KeyDetailProperties.New_KeyHeight(
                       properties,
                       bottomKeyHeight);

                    otherProperties = KeyDetailProperties.New_KeyHeight(
                       otherProperties,
                       keyHeight);

                    // Both bearing lengths come from the bottom truss: verticals times web depth
                    // minus the key gap, for example 2 × 300 − 20 = 580.
                    float bottomKeyFloorTrussWebDepth = properties.BottomChordEndDetailProps.FirstNotchShortEndVerticals * ((bottomTruss).Properties.WebDepth);

                    /// Key Bearing Length
                    properties = KeyDetailProperties.New_KeyBearingLength(
                        properties,
                        bottomKeyFloorTrussWebDepth - properties.KeyGap);

                    otherProperties = KeyDetailProperties.New_KeyBearingLength(
                        otherProperties,
                        bottomKeyFloorTrussWebDepth - properties.KeyGap);

                    EndDetailProperties bottomEndProps = EndDetailProperties.New(properties.BottomChordEndDetailProps);

                    float topLocationOfTopChord = GetBottomLocationOfAllTrussTopChords(topTruss, otherProperties, FloorTruss.TrussHeightReference.Top);
                    // The end becomes a cantilever when the top key does not bear on the bottom
                    // chord. It also becomes one when bottoms are flush and the top truss is
                    // deeper than the bottom truss by at least its top chord stack plus tolerance.
                    // Otherwise the end is a normal end.
                    if (properties.TopKeyBearingCondition == KeyDetailProperties.TopKeyBearing.NotOnBottomChord || (properties.AreBottomHeightsFlush && topTruss.DepthOfTruss - bottomTruss.DepthOfTruss - 
                        topLocationOfTopChord >= Units.ToleranceDistance))
                    {
                        bottomEndProps = EndDetailProperties.New_EndDetail(bottomEndProps, EndDetailProperties.EndDetailType.Cantilever);
                        // The block is added only when bottoms are flush and the bottom truss is
                        // the shallower one.
                        if (properties.AreBottomHeightsFlush && bottomTruss.DepthOfTruss < topTruss.DepthOfTruss)
                        {
                            topChordEndDetailProps = TopChordEndDetailProperties.New_IncludeBlock(
                            topChordEndDetailProps,
                            true);
                        }
                    }
                    else
                    {
                        bottomEndProps = EndDetailProperties.New_EndDetail(bottomEndProps, EndDetailProperties.EndDetailType.Normal);
                    }

                    float keyRibbonThickness = properties.CreateKeyRibbon ? properties.KeyRibbonThickness : 0;

                    // The ribbon sits below the bottom truss's top by its depth minus the bottom
                    // key height, plus the ribbon thickness when a ribbon is created. For example
                    // 450 − 410 + 0 = 40.
                    float topRibbonDepth = bottomTruss.DepthOfTruss - bottomKeyHeight + keyRibbonThickness;
                    bottomEndProps = EndDetailProperties.New_TopRibbonDepths(
                        bottomEndProps,
                        new List<float> { topRibbonDepth });

                    /// Bottom Chord End Detail Properties
                    properties = KeyDetailProperties.New_BottomChordEndDetailProps(
                       properties,
                       bottomEndProps);

                    // Both details share the same bottom chord and top chord end properties, so
                    // the two halves stay in step.
                    otherProperties = KeyDetailProperties.New_BottomChordEndDetailProps(
                       otherProperties,
                       bottomEndProps);

                    /// Top Chord End Detail Properties
                    properties = KeyDetailProperties.New_TopChordEndDetailProps(
                        properties,
                        topChordEndDetailProps);

                    otherProperties = KeyDetailProperties.New_TopChordEndDetailProps(
                        otherProperties,
                        topChordEndDetailProps);
                }
            }

            bottomKeyDetail.Properties = properties;
            topKeyDetail.Properties = otherProperties;
        }

        /// <summary>
        /// This method returns the floor locations of all the top chords minus one that is either the top chord or bottom location.
        /// </summary>
        /// <param name="floorTruss">The floor truss.</param>
        /// <param name="keyDetailProps">The key detail props.</param>
        /// <param name="heightReference">The height reference.</param>
        /// <returns>
        /// A float of the measurement of all the top chords.
        /// </returns>
        public static float GetBottomLocationOfAllTrussTopChords(FloorTruss floorTruss, KeyDetailProperties keyDetailProps, FloorTruss.TrussHeightReference heightReference)
        {
            // Extra plies count only when an additional top chord is enabled.
            int extraChords = keyDetailProps.TopChordEndDetailProps.AddAdditionalTopChord ? keyDetailProps.TopChordEndDetailProps.AdditionalTopChordPly : 0;

            // Depth of the whole top chord stack, for example 40 plus one extra ply of 40 gives
            // 80.
            float location = floorTruss.Properties.TotalTopChordDepth + (floorTruss.Properties.TopChordDepth * extraChords);

            // Top reference returns the stack depth measured down from the top. Bottom reference
            // returns the height of its underside above the truss bottom, for example depth 400
            // gives 320.
            if (heightReference == FloorTruss.TrussHeightReference.Bottom)
            {
                location = floorTruss.Properties.TrussDepth - location;
            }

            return location;
        }
    }
}
