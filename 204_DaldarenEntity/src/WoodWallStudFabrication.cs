using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Settings;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.ServiceManager.PanelLifting;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;
using Daldaren.Woodwall.Utilities;

using System.Runtime.CompilerServices;

namespace Daldaren.Entity
{
    partial class WoodWall : CommonWall, ISelectableWithOthers, ISelectable, IWoodWall, IWall, IEntity, ICloneable, ISupportedModes, IEntityID, ILinearEntityLabel, IEntityLabel, IEntityParent, ISharedWall, IEntityContainer, IMemberReportable, IMemberReportableBase, IExposesMemberProblem, IDesignTag, IDesignStatus, IEngErrorsAndWarnings, IParticipateInEngineering, IOptionsEntity, ISelectableEx, IDraw, ILinearStructural, IStructural, ICommonWall, IDimensionContainer, ICheck3DInterior, IElevationViewOffset, ILinearQuickLevelInput, IModify, IGeometricModifyBase, IElevationViewCommonWall, IComparisonDataProvider, IWallEntityLabel, IExposesMemberProblemDesignSettable, ISimpleWall, IContainCreationTagData, IExportTBK, IMergeableWall, IStackableWallPanel, IStackable, IDragDropMove, IAutoDimensionable, IOptionableEntityHighlight, IWallGlobalStudReference, IProvideProductionNote, IWallPlanCheckerEntity, IPlanCheckerEntity, ILinkToEntity, ICanProvideCuttingList, IPanelMaterialEntity, IRebuildWall, IAttachToLayer, IToolWindowDisplay, IComplexStructuralMaterial, IAutomationTraceOutputEntity, IReviewable, IModelDataProvider, IValidBOMLicensing, IBeamPocketLocation, IElevationViewDisplayer, IModelDataComplexProvider, IModelDataSelectionProvider, IWoodWallShared, ICommonWallShared, IProvideAdditionalBuildingEnvelopeSurfaces, IExposesWeight, IPanelLifting, IExposesEngineeredConstruct, IProvideNailingRegionComponents, IInteractiveWoodWall, IAutomationXmlWallOutput, IDrawOrthogonalConnections {
        /// <summary>
        /// Identifies if the shared region in the collection is contiguous with the other regions.
        /// </summary>
        /// <param name="fabRegions">All the Regions that are modified by the various studs.</param>
        /// <param name="currentRegion">The shared region to check if contiguous with the others.</param>
        /// <returns>True if the shared region is contiguous with either of the other regions, otherwise false.</returns>
        public bool IsCurrentRegionContiguousWithSubsequentRegion(Region2DCollection fabRegions, Region2D currentRegion) {
            // IndexOf gives -1 when the region is absent, so the scan then starts at index 0 and
            // covers the whole collection.
            int sharedRegionIndex = fabRegions.IndexOf(currentRegion);
            // The last region has nothing after it to be contiguous with.
            if ((sharedRegionIndex + 1) >= fabRegions.Count) {
                // We're finished we've looked at the subsequent regions.
                return false;
            }

            // The search runs over a list copy so indexing by position does not depend on the
            // collection's own enumerator.
            List<Region2D> listOfRegions = new List<Region2D>(fabRegions.ToList<Region2D>());

            // Only regions after the current one are checked, so each pair is tested once when
            // callers walk the collection in order.
            for (int subsequentRegionIndex = (sharedRegionIndex + 1); subsequentRegionIndex < listOfRegions.Count; subsequentRegionIndex++) {
                // Regions must overlap or touch as polygons before their shared edge is compared.
                if (currentRegion.RegionPolygon.PolygonsIntersect(listOfRegions[subsequentRegionIndex].RegionPolygon)) {
                    // Check regions are good for shared stud.
                    if (this.StartsAtRightEnd) {
                        // For walls built from the right end, the next region lies to the left, so
                        // the current start must meet its end.
                        if (currentRegion.XStart.IsEqual(listOfRegions[subsequentRegionIndex].XEnd, Units.ToleranceDistance)) {
                            // They are contiguous.
                            return true;
                        }
                    }
                    else {
                        // For walls built from the left end, the current end must meet the next
                        // region's start within the distance tolerance.
                        if (currentRegion.XEnd.IsEqual(listOfRegions[subsequentRegionIndex].XStart, Units.ToleranceDistance)) {
                            return true;
                        }
                    }
                }
            }

            // No later region both intersected and shared the facing edge.
            return false;
        }
        /// <summary>
        /// Interference is allowed only when the overlap option is on, the header belongs to an
        /// IHeader parent, and the other member is a common or common shared stud; a null argument
        /// gives false.
        /// </summary>
        internal bool IsHeaderInterferenceAllowed(WoodWallMember header, WoodWallMember mbr) {
            bool result = false;
            if (header != null && mbr != null && Properties.WoodWallOpeningProperties.AllowHeaderTopPlateOverlap) {
                if (header.Parent is IHeader) {
                    if (mbr.Type == MemberType.CommonStud || mbr.Type == MemberType.CommonSharedStud) {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Adjust the material regions based on the created openings and fabricated pitchbreaks.
        /// </summary>
        /// <param name="openingComponents">All the opening components that make up the whole opening.</param>
        /// <param name="availableRegionsForPitchBreaks">The collection of regions that we will remove the pitchbreak regions from.</param>
        /// <param name="needPitchBreakRegionsCalcd">Need the regions for the pitchbreaks.</param>
        private void OnLastOpeningFabricated(EntityCollection openingComponents, Region2DCollection availableRegionsForCommonStuds, Region2DCollection availableRegionsForPitchBreaks, bool needPitchBreakRegionsCalcd) {
            // Header supports are built once per header: openings that share a header only build
            // them on the one that holds it.
            foreach (OpeningAssembly open in Daldaren.ServiceInterfaces.EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(OpeningAssembly), false)) {
                if (open.ContainSharedHeader || !open.ShareHeader) {
                    bool leftExtendedToStud, rightExtendedToStud;
                    open.IsHeaderExtendedToNearestStud(out leftExtendedToStud, out rightExtendedToStud);
                    bool leftExtendedToEnd, rightExtendedToEnd;
                    open.IsHeaderExtendedToEndOfPanel(out leftExtendedToEnd, out rightExtendedToEnd);
                    // A side counts as extended by the option only when it was not already
                    // extended to the nearest stud or to the panel end.
                    bool leftExtendedByExtOption = !(leftExtendedToStud || leftExtendedToEnd);
                    bool rightExtendedByExtOption = !(rightExtendedToStud || rightExtendedToEnd);

                    // The custom method also needs a nonzero extension; a custom method with zero
                    // extension adds no support on that side.
                    leftExtendedByExtOption &= (open.Properties.ExtendHeaderLeftEndMethod == ExtendHeaderEnum.ExactLength && open.Properties.HeaderStartExtension != 0.0f);
                    rightExtendedByExtOption &= (open.Properties.ExtendHeaderRightEndMethod == ExtendHeaderEnum.ExactLength && open.Properties.HeaderEndExtension != 0.0f);

                    // create header supports
                    open.FabricateHeaderSupports(leftExtendedByExtOption, rightExtendedByExtOption);
                }
            }

            // Several opening components are combined first so regions they share are removed in
            // one pass rather than per opening.
            if (openingComponents.Count > 1) {
                // need to get all regions possibly affected by these openings.
                Region2DCollection tmpReg2DColl = new Region2DCollection();
                foreach (OpeningAssembly comp in openingComponents) {
                    // Under this configuration a component with a header gives up the whole region
                    // up to its header, since it has no plates, jacks or sill cripples.
                    if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.ComprehendTrussBeta) && comp.Header != null) {
                        // If Gable Truss header use the entire opening region, since no plates, jacks, or sills cripples(Studs).
                        availableRegionsForCommonStuds.__RemoveFast(OpeningRegionsWithHeader(comp));
                    }
                    else {
                        // Create a collection of "Entity" regions for each common member.
                        Region2DCollection memberRegions = comp.Regions;
                        // Without an extended header the header material stays out, so header
                        // material can still return to common studs.
                        if (comp.Header == null || !comp.IsHeaderExtended()) {
                            // Material regions are taken out of the member regions here and added
                            // back below, leaving what the members occupy beyond their material.
                            memberRegions.__RemoveFast(comp.MaterialRegionsWithoutHeaderMaterial);
                        }
                        else {
                            memberRegions.__RemoveFast(comp.MaterialRegions);
                        }
                        // A truss header has its own regions that common studs must not fill.
                        if (comp.Header is WoodWallTrussHeader) {
                            memberRegions.__AddFast(comp.HeaderRegions);
                        }
                        tmpReg2DColl.__AddFast(memberRegions);
                    }
                }

                // Stacked openings are cleaned between the two passes, after member regions are
                // gathered and before material is added back.
                CleanUpStackOpenings();

                foreach (OpeningAssembly assembly in openingComponents) {
                    if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.ComprehendTrussBeta) && assembly.Header != null) {
                        // Do nothing always get the full region above for a Gable Truss header.
                    }
                    else {
                        // Same choice as above: the material added back matches what was taken out
                        // of the member regions.
                        if (!assembly.IsHeaderExtended()) {
                            tmpReg2DColl.__AddFast(assembly.MaterialRegionsWithoutHeaderMaterial);
                        }
                        else {
                            tmpReg2DColl.__AddFast(assembly.MaterialRegions);
                        }
                        // Pitch break regions are only recomputed when the caller asks, and only
                        // for components outside the configuration branch.
                        if (needPitchBreakRegionsCalcd) {
                            // update the pitchbreak material regions form the header.
                            UpdateAvailablePitchBreakFabricationRegions(availableRegionsForPitchBreaks, assembly);
                        }
                    }
                }

                // remove all areas in our opening region list from the available regions.
                availableRegionsForCommonStuds.__RemoveFast(tmpReg2DColl);
            }
            // Opening components is either 0 or 1.
            else if (openingComponents.Count > 0) {
                // A single component needs no merging and its regions are removed directly.
                OpeningAssembly assembly = openingComponents[0] as OpeningAssembly;
                if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.ComprehendTrussBeta) && (assembly).Header != null) {
                    // If Gable Truss header always use the regions above the shared area or the full opening for an extended header(Like a shared)
                    availableRegionsForCommonStuds.__RemoveFast(OpeningRegionsWithHeader(assembly));
                }
                else {
                    availableRegionsForCommonStuds.__RemoveFast(assembly.Regions);
                    if (assembly.Header is WoodWallTrussHeader) {
                        availableRegionsForCommonStuds.__RemoveFast(assembly.HeaderRegions);
                    }
                }
                // Sorting and cleaning is done only on this single-component path.
                availableRegionsForCommonStuds.SortAndClean();
                if (needPitchBreakRegionsCalcd) {
                    // update the pitchbreak material regions form the header.
                    UpdateAvailablePitchBreakFabricationRegions(availableRegionsForPitchBreaks, assembly);
                }
            }
        }

        /// <summary>
        /// Adjust the material regions based on the created StartEndComponents and fabricated headers.
        /// </summary>
        /// <param name="startEndComponents">All the startend components that make up the whole opening.</param>
        /// <param name="availableRegionsForCommonStuds">The available material regions after StartStuds and EndStuds.</param>
        private void OnLastStartEndComponentFabricated(EntityCollection startEndComponents, Region2DCollection availableRegionsForCommonStuds) {
            // get all the opening components and portal components.
            TopPlates tp = GetPlateComponent(true) as TopPlates;
            // Header supports along the top plate are only made when the top plate itself creates
            // the header.
            if (tp != null && tp.CreateHeader) {
                // These two queries are not read later in this method.
                IEnumerable<OpeningAssembly> extendedHeaders = startEndComponents.OfType<OpeningAssembly>().Where(opening => {
                    bool left;
                    bool right;
                    return opening.IsHeaderExtendedToEndOfPanel(out left, out right);
                });

                IEnumerable<PortalWoodComponent> portalHeaders = startEndComponents.OfType<PortalWoodComponent>().Where(portal => {
                    return portal.Properties.ExtendHeader == PortalExtendHeader.UntilFramingOrWall;
                });

                List<IStartEndComponent> IsStartEndComponentList = new List<IStartEndComponent>();
                List<IStartEndComponent> IsEndEndComponentList = new List<IStartEndComponent>();

                // A component can land in both lists: it is tested once for the start side and
                // once for the end side.
                foreach (IStartEndComponent comp in startEndComponents) {
                    if (!IsStartEndComponentList.Contains(comp)) {
                        // A component that is not itself a start component still counts when its
                        // header is extended to the left end of the panel.
                        if (comp.StartComponent) {
                            IsStartEndComponentList.Add(comp);
                        }
                        else {
                            if (comp is OpeningAssembly opening) {
                                if (opening.Properties.ExtendHeaderLeftEndMethod == ExtendHeaderEnum.ExtendToWallOuter) {
                                    IsStartEndComponentList.Add(comp);
                                }
                            }
                            else if (comp is PortalWoodComponent portal) {
                                if (portal.Properties.ExtendHeader == PortalExtendHeader.UntilFramingOrWall) {
                                    if (portal.Properties.ExtendHeaderSide == PortalExtendHeaderSide.Left || portal.Properties.ExtendHeaderSide == PortalExtendHeaderSide.BothSides) {
                                        IsStartEndComponentList.Add(comp);
                                    }
                                }
                            }
                        }
                    }

                    // End side mirrors the start side, using the right-end extension and Right or
                    // Both portal sides.
                    if (!IsEndEndComponentList.Contains(comp)) {
                        if (comp.EndComponent) {
                            IsEndEndComponentList.Add(comp);
                        }
                        else {
                            if (comp is OpeningAssembly opening) {
                                if (opening.Properties.ExtendHeaderRightEndMethod == ExtendHeaderEnum.ExtendToWallOuter) {
                                    IsEndEndComponentList.Add(comp);
                                }
                            }
                            else if (comp is PortalWoodComponent portal) {
                                if (portal.Properties.ExtendHeader == PortalExtendHeader.UntilFramingOrWall) {
                                    if (portal.Properties.ExtendHeaderSide == PortalExtendHeaderSide.Right || portal.Properties.ExtendHeaderSide == PortalExtendHeaderSide.BothSides) {
                                        IsEndEndComponentList.Add(comp);
                                    }
                                }
                            }
                        }
                    }

                }

                IStartEndComponent startStudOrOpenEndStud = null;
                IStartEndComponent endStudOrOpenBeginStud = null;

                // The null check never holds, since both lists are created above; only emptiness
                // matters.
                if (IsStartEndComponentList == null || EntityEnumerableUtilities.IsEmpty(IsStartEndComponentList)) {
                    // If there are no opens with extended header return the full wall region.
                    startStudOrOpenEndStud = (this as IEntityParent).Entities.OfType<StartStuds>().FirstOrDefault() as IStartEndComponent;
                }
                else {
                    // Else return the most inward open.
                    startStudOrOpenEndStud = IsStartEndComponentList.Last();
                }

                if (IsEndEndComponentList == null || EntityEnumerableUtilities.IsEmpty(IsEndEndComponentList)) {
                    // If there are no opens with extended header return the full wall region.
                    endStudOrOpenBeginStud = (this as IEntityParent).Entities.OfType<EndStuds>().FirstOrDefault() as IStartEndComponent;
                }
                else {
                    // Else return the most inward open.
                    endStudOrOpenBeginStud = IsEndEndComponentList.First();
                }

                // Set up the min and max for the macro headers.
                float extendedHeaderMinX = (startStudOrOpenEndStud != null) ? startStudOrOpenEndStud.Regions.EndMostX : StartMostX;
                // With no start or end stud found, the wall's own extents bound the header range.
                float extendedHeaderMaxX = (endStudOrOpenBeginStud != null) ? endStudOrOpenBeginStud.Regions.StartMostX : EndMostX;

                // Get the regions that the header begins to taper over.
                Region2DCollection headerRegions = (extendedHeaderMinX >= extendedHeaderMaxX) ?
                    new Region2DCollection() : availableRegionsForCommonStuds.GetEverythingBetween(extendedHeaderMinX, extendedHeaderMaxX);

                // Fabricate the new Header Supports.
                Region2DCollection headerSupRegions = new Region2DCollection();
                if (headerRegions != null && !headerRegions.IsEmpty()) {
                    // The returned regions are what the new supports occupy.
                    headerSupRegions = tp.FabricateHeaderSupports(headerRegions, startStudOrOpenEndStud, endStudOrOpenBeginStud);
                }

                // All the header supports regions we found need to be removed from the available common studs.
                if (headerSupRegions != null && !headerSupRegions.IsEmpty()) {
                    // Supports take space that common studs can no longer use.
                    availableRegionsForCommonStuds.Remove(headerSupRegions);
                }
            }
        }

        /// <summary>
        /// Helper Method that takes an opening and extends the region up to the top of the header canidate, then return those regions that are fully inside.
        /// </summary>
        /// <param name="opening"></param>
        /// <returns></returns>
        private Region2DCollection OpeningRegionsWithHeader(OpeningAssembly opening) {
            // A copy is edited so the opening's own collection is left as it was.
            Region2DCollection newRegionCollection = new Region2DCollection(opening.Regions);

            FPoint[] upperEnvelope = opening.Header.HeaderPoly;
            // At least three header points are needed: points 0 and 1 give the X ends and bottom Y
            // values, point 2 gives the lower Y used for the region.
            if (upperEnvelope != null && upperEnvelope.Count() > 2) {
                Region2D headerEnvelopeMinusHeight = new Region2D(
                   upperEnvelope[0].X, upperEnvelope[2].Y, upperEnvelope[0].Y, // SW
                   upperEnvelope[1].X, upperEnvelope[2].Y, upperEnvelope[1].Y); // SE

                FRect headerRect = new FRect(headerEnvelopeMinusHeight.TopStartPt, headerEnvelopeMinusHeight.BtmEndPt);
                // Walking backwards keeps indices valid while items are removed and added.
                for (int i = newRegionCollection.Count - 1; i >= 0; --i) {
                    Region2D region = newRegionCollection.GetItem(i);
                    Polygon4 poly = new Polygon4(region.BtmStartPt, region.BtmEndPt, region.TopStartPt, region.TopEndPt);
                    // Only regions fully inside the header rectangle are replaced.
                    if (poly.IsInsideRect(headerRect)) {
                        newRegionCollection.RemoveAt(i);
                        // Add the header back in if there is a material associated to it.
                        if (!opening.Properties.ExtendHeaderCripple) {
                            if (opening.IsHeaderExtended()) {
                                // An extended header gives back a region over the header's full X
                                // span at the removed region's height.
                                newRegionCollection.Add(new Region2D(opening.HeaderRegions.StartMostX, region.YBtm, region.YTop,
                                    opening.HeaderRegions.EndMostX, region.YBtm, region.YTop));
                            }
                            else {
                                float regStart, regEnd;
                                opening.GetTopCrippleRegionExtents(out regStart, out regEnd);
                                // The overlap with the top cripple extents is kept; for example a
                                // region from 10 to 40 and extents from 20 to 60 give back 20 to
                                // 40.
                                if (region.XStart.IsLessThan(regEnd, Units.ToleranceDistance) && region.XEnd.IsGreaterThan(regStart, Units.ToleranceDistance)) {
                                    float minX = Math.Max(region.XStart, regStart);
                                    float maxX = Math.Min(region.XEnd, regEnd);
                                    newRegionCollection.Add(new Region2D(minX, region.YBtm, region.YTop, maxX, region.YBtm, region.YTop));
                                }
                            }
                        }
                    }
                }
            }
            return newRegionCollection;
        }
        private void TrimBottomPlatesForOpenings(EntityCollection openings) {
            foreach (object obj in openings) {
                if (obj is OpeningAssembly opening) {
                    TrimBottomPlatesForOpening(opening);
                }
            }
        }

        private void TrimBottomPlatesForOpening(OpeningAssembly opening) {
            // get the bottom plate
            IEditablePlates plates = GetPlateComponent(false);
            // A wall without a bottom plate component has nothing to trim.
            if (plates == null) {
                return;
            }

            // Find all the plate rows
            foreach (IEntity e in (plates as IEntityContainer).Entities) {
                // If we have a plate row, get the start and end "cut" coordinates and make the cut.
                if (e is PlateRow plateRow) {
                    float cutStart;
                    if (opening.TrimBottomPlateStartEnd(out cutStart)) {
                        // A zero second value is passed for both cuts; each cut happens only when
                        // the opening reports one.
                        plateRow.Cut(true, cutStart, 0.0f);
                    }

                    float cutEnd;
                    if (opening.TrimBottomPlateEndEnd(out cutEnd)) {
                        plateRow.Cut(false, cutEnd, 0.0f);
                    }
                }
            }
        }

        private void TrimTopPlatesForHeader(OpeningAssembly open) {
            PolygonN headerAssemblyPolygon = open.GetHeaderAssemblyPolygon();

            if (headerAssemblyPolygon != null) {
                // Set the left and right offset depending on the user settings for extending.
                float moveLeft = 0.0f;
                float moveRight = 0.0f;
                // The extension options shift the header polygon sideways so the plate split
                // matches the extended header.
                open.ExtendHeaderByExtensionOptions(ref moveLeft, ref moveRight, false);
                // Points 0 and 3 are moved as the left edge and points 1 and 2 as the right edge.
                headerAssemblyPolygon[0] = new FPoint(headerAssemblyPolygon[0].X + moveLeft, headerAssemblyPolygon[0].Y);
                headerAssemblyPolygon[3] = new FPoint(headerAssemblyPolygon[3].X + moveLeft, headerAssemblyPolygon[3].Y);
                headerAssemblyPolygon[1] = new FPoint(headerAssemblyPolygon[1].X + moveRight, headerAssemblyPolygon[1].Y);
                headerAssemblyPolygon[2] = new FPoint(headerAssemblyPolygon[2].X + moveRight, headerAssemblyPolygon[2].Y);

                // Do our final split of the topplates
                SplitPlates(headerAssemblyPolygon, false);
            }
        }

        /// <summary>
        /// Using the supplied component, it looks out the TopPlate and BottomPlate of the WoodWall, then it looks at the comp's vert members to determine
        /// if it lays on the edge of the top plate and bottom plate (side by side).  If it does on either side, it adds it to the collections (one or both).
        /// </summary>
        /// <param name="comp">The Component that is to be checked for a plate split.</param>
        /// <param name="topSplitArray">The list of splits is we stumbled across any members that lay near or on the top plate.</param>
        /// <param name="btmSplitArray">The list of splits is we stumbled across any members that lay near or on the bottom plate.</param>
        private void CalculatePlateSplitsForVerticalMembers(IWoodWallComponent comp, LineSegArray topSplitArray, LineSegArray btmSplitArray) {
            // These casts assume the wall has bottom and top plate components; a missing one ends
            // in a null reference.
            Region2DCollection bottomPlateRegions = (GetPlateComponent(false) as BottomPlates).Regions;
            Region2DCollection topPlateRegions = (GetPlateComponent(true) as TopPlates).Regions;

            foreach (WoodWallMember mem in Daldaren.ServiceInterfaces.EntityEnumerableUtilities.Filter((comp as IEntityParent).Entities, false, typeof(WoodWallMember))) {
                if (mem.IsVertical) {
                    LineSeg left = null;
                    LineSeg right = null;
                    // Segments are put in left-to-right order by X so the plate points match each
                    // side.
                    if (mem.LeftSegment[0].X < mem.RightSegment[0].X) {
                        left = mem.LeftSegment;
                        right = mem.RightSegment;
                    }
                    else {
                        left = mem.RightSegment;
                        right = mem.LeftSegment;
                    }
                    // Find the top most and most most of the top plates, use the X coord as the bases to find the rest.
                    FPoint topPlateLeftTMPt = topPlateRegions.GetTopMostPointExtended(left[0].X);
                    FPoint topPlateRightTMPt = topPlateRegions.GetTopMostPointExtended(right[0].X);
                    FPoint bottomPlateLeftBBPt = bottomPlateRegions.GetBtmMostPointExtended(left[0].X);
                    FPoint bottomPlateRightBBPt = bottomPlateRegions.GetBtmMostPointExtended(right[0].X);
                    // See which one is on which edge.
                    int sideIndex = (left[0].Y > left[1].Y) ? 0 : 1;

                    // The lower ends must reach the bottom plate's lowest point within tolerance
                    // on both sides before the bottom split is added.
                    bool btmPltDetectedLeft = left[1 - sideIndex].Y < (bottomPlateLeftBBPt.Y + Units.ToleranceDistance);
                    bool btmPltDetectedRight = right[1 - sideIndex].Y < (bottomPlateRightBBPt.Y + Units.ToleranceDistance);

                    // The upper ends must reach the top plate's highest point within tolerance on
                    // both sides.
                    bool topPlateDetectedLeft = left[sideIndex].Y > (topPlateLeftTMPt.Y - Units.ToleranceDistance);
                    bool topPlateDetectedRight = right[sideIndex].Y > (topPlateRightTMPt.Y - Units.ToleranceDistance);

                    // if we found a common stud to the left and right that either sit on the top or bottom plate, and that they are then lined up then add the plate split.
                    if (btmPltDetectedLeft && btmPltDetectedRight) {
                        // Splits store only the X span, with Y fixed at zero.
                        btmSplitArray.Add(new LineSeg(bottomPlateLeftBBPt.X, 0.0f, bottomPlateRightBBPt.X, 0.0f, Units.ToleranceDistance));
                    }
                    if (topPlateDetectedLeft && topPlateDetectedRight) {
                        topSplitArray.Add(new LineSeg(topPlateLeftTMPt.X, 0.0f, topPlateRightTMPt.X, 0.0f, Units.ToleranceDistance));
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the trimming information from a supported item.
        /// </summary>
        /// <param name="sideLines">The supported item.</param>
        /// <param name="left">Out parameter that has the left X point of the plate.</param>
        /// <param name="leftAngle">Out parameter that has the left angle of the plate.</param>
        /// <param name="right">Out parameter that has the right X point of the plate</param>
        /// <param name="rightAngle">Out parameter that has the right angle of the plate.</param>
        /// <returns>True if the trimmin information was retrieved, false if not.</returns>
        private bool GetPlateTrimmingInfoFromSupportedEntity(LineSegArray sideLines, out float left, out float leftAngle, out float right, out float rightAngle) {
            //Had no trimming information so we need to set all to 0.
            left = right = leftAngle = rightAngle = 0.0f;

            //Make sure we construct valid line equations.
            if (sideLines != null && sideLines.Count >= 2) {
                // Fewer than two side lines cannot give two edges.
                LineEq line0 = new LineEq(sideLines[0]);
                LineEq line1 = new LineEq(sideLines[1]);

                // Figure out if we have the line segment equations mixed up.
                float angle = Shared.UnitsFactory.DefaultInstance.AngleToInternal(5, Shared.Units.AngleUnits.Degrees);
                // A side line running along the right line cannot cross it, so the edges are
                // rebuilt from matching endpoints of the two segments.
                if (RightLine.IsParallel(line0, angle) || RightLine.IsParallel(line1, angle)) {
                    sideLines[0].SetDirection(LineSeg.Direction.RightToLeft);
                    sideLines[1].SetDirection(LineSeg.Direction.RightToLeft);

                    line0 = new LineEq(sideLines[0][0], sideLines[1][0]);
                    line1 = new LineEq(sideLines[0][1], sideLines[1][1]);
                }

                //Find where they intersect and transform.

                FPoint intersection0;
                FPoint intersection1;

                LineEq rightLine = RightLine;
                // Both edges must cross the right line; otherwise nothing is filled in.
                if (rightLine.Intersect(line0, out intersection0) && rightLine.Intersect(line1, out intersection1)) {
                    //Transform the points.
                    PlanViewTransformer transformer = PlanViewTransformer;
                    FPoint transInt0 = (FPoint)transformer.Reverse(intersection0);
                    FPoint transInt1 = (FPoint)transformer.Reverse(intersection1);

                    //Get the left and right sides
                    left = Math.Min(transInt0.X, transInt1.X);
                    right = Math.Max(transInt0.X, transInt1.X);

                    //Get the correct angles.
                    if (transInt0.X < transInt1.X) {
                        line0 = transformer.Reverse(line0);
                        // A B value near zero gives an angle of zero, not an Atan2 result.
                        leftAngle = (Math.Abs(line0.B) > float.Epsilon) ? (float)Math.Atan2(line0.B, line0.A) : 0.0f;
                        line1 = transformer.Reverse(line1);
                        rightAngle = (Math.Abs(line1.B) > float.Epsilon) ? (float)Math.Atan2(line1.B, line1.A) : 0.0f;
                    }
                    else {
                        // The lines are swapped so each angle goes with the side its intersection
                        // ended on.
                        LineEq tmpEq = new LineEq(line0);
                        line0 = transformer.Reverse(line1);
                        leftAngle = (Math.Abs(line0.B) > float.Epsilon) ? (float)Math.Atan2(line0.B, line0.A) : 0.0f;
                        line1 = transformer.Reverse(tmpEq);
                        rightAngle = (Math.Abs(line1.B) > float.Epsilon) ? (float)Math.Atan2(line1.B, line1.A) : 0.0f;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Retrieves the trimming information from a collection of supported items.
        /// </summary>
        /// <param name="supported">The items are supported on by the plate.</param>
        /// <param name="leftT">Out parameter that has the left X point of the plate.</param>
        /// <param name="leftAngleT">Out parameter that has the left angle of the plate.</param>
        /// <param name="rightT">Out parameter that has the right X point of the plate</param>
        /// <param name="rightAngleT">Out parameter that has the right angle of the plate.</param>
        /// <returns>True if the trimmin information was retrieved, false if not.</returns>
        public bool GetPlateTrimmingInfoFromSupportedEntities(IEnumerable<IStructural> supported, out float leftT, out float leftAngleT, out float rightT, out float rightAngleT) {
            // Starting at the extreme float values means the first item always sets both sides.
            leftT = float.MaxValue;
            rightT = float.MinValue;
            leftAngleT = rightAngleT = 0.0f;

            //Get all the top structural items.
            if (supported == null || supported.Count() == 0) {
                // An empty or null input gives false with leftT at float.MaxValue and rightT at
                // float.MinValue, not zero.
                return false;
            }

            foreach (IStructural obj in supported) {
                // One item that is not supported makes the whole result fail, with every output
                // reset to zero.
                if (!(obj is ISupported supportedItem)) {
                    leftT = rightT = leftAngleT = rightAngleT = 0.0f;
                    return false;
                }

                float left = 0.0f;
                float right = 0.0f;
                float leftAngle = 0.0f;
                float rightAngle = 0.0f;
                if (GetPlateTrimmingInfoFromSupportedEntity(supportedItem.SideLines(), out left, out leftAngle, out right, out rightAngle)) {
                    // The widest span wins: the smallest left and largest right, each with its own
                    // angle.
                    if (left < leftT) {
                        leftT = left;
                        leftAngleT = leftAngle;
                    }

                    if (right > rightT) {
                        rightT = right;
                        rightAngleT = rightAngle;
                    }
                }
                else {
                    // One failing item voids the result even when earlier items succeeded.
                    leftT = rightT = leftAngleT = rightAngleT = 0.0f;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// For each component, go through the regions and subtract them from the common collection.
        /// This will find any regions that are left for us to create common studs and hangers.
        /// </summary>
        /// <param name="component">Component Checking.</param>
        /// <param name="availableRegions">The "Scratch" RegionGroupingCollection that contains all the regions that don't fit with top/bottom plates.</param>
        /// <param name="availableRegionsForCommonStuds">The common, available regions we're going to track to find common studs.</param>
        private void UpdateAvailableFabricationRegions(
                IWoodWallComponent component, Region2DCollection availableRegions, Region2DCollection availableRegionsForCommonStuds,
                ref Region2DCollection availableRegionsForJunctionNailing, ref Region2DCollection criticalStudRegionsForAutoJunctions,
                ref Region2DCollection availableRegionsForAutoJunction, ref Region2DCollection availableRegionsForPlates) {
            // Junction regions are updated for every component type before the type-specific
            // removals.
            UpdateAvailableJunctionFabricationRegions(component, ref availableRegionsForJunctionNailing, ref criticalStudRegionsForAutoJunctions, ref availableRegionsForAutoJunction);

            switch (component.ComponentTypeName) {
                case WoodWallComponent.TopPlate:
                case WoodWallComponent.BottomPlate: {
                        // Plates only reduce the scratch regions, leaving common stud space as it
                        // is.
                        availableRegions.Remove(component.Regions);
                        break;
                    }
                case WoodWallComponent.ShearPanel:
                case WoodWallComponent.Portal: {
                        availableRegions.Remove(component.Regions);
                        // Shear panels and portals remove space from all three collections,
                        // including plates.
                        availableRegionsForPlates.Remove(component.Regions);
                        availableRegionsForCommonStuds.Remove(component.Regions);
                        break;
                    }
                case WoodWallComponent.ExternalComponent: {
                        // External and gang box components give up their user-modified regions to
                        // common studs.
                        availableRegionsForCommonStuds.Remove(component.UserModifiedRegions);
                        availableRegions.Remove(component.Regions);
                        break;
                    }
                case WoodWallComponent.GangBoxComponent: {
                        availableRegionsForCommonStuds.Remove(component.UserModifiedRegions);
                        availableRegions.Remove(component.UserModifiedRegions);
                        break;
                    }
                case WoodWallComponent.BeamPocket: {
                        // The beam's vertical studs cut the header, so the space between them forms a common stud.
                        availableRegionsForCommonStuds.Remove((component as BeamPocket).BeamRegion);
                        break;
                    }
                default: break;
            }

            // manually added members
            if (component.ComponentTypeName == WoodWallComponent.ManuallyAddedPieces) {
                float xstart, xend, openStart, openEnd;
                bool add = true;
                // A manually added piece that overlaps any opening in X beyond tolerance leaves
                // its region free for common studs.
                foreach (Region2D comReg in component.Regions) {
                    xstart = comReg.XStart;
                    xend = comReg.XEnd;

                    add = true;
                    // check if this common stud intersects any openings
                    foreach (IEntity openA in EntityEnumerableUtilities.Filter(Components, false, typeof(OpeningAssembly))) {
                        (openA as OpeningAssembly).Extents(out openStart, out openEnd);
                        // Touching an opening edge within tolerance does not count as overlap.
                        if (!(xend <= openStart + Units.ToleranceDistance || xstart >= openEnd - Units.ToleranceDistance)) {
                            add = false;
                            break;
                        }
                    }
                    if (add) {
                        availableRegionsForCommonStuds.__RemoveFast(comReg);
                    }
                }
            }
            else if (component.ComponentTypeName == WoodWallComponent.CommonStuds) {
                // common studs are not removed here because they can provide material back to common studs...
            }
            else if (component is CustomComponent) {
                // Custom assemblies will handle the material regions itself.
                Region2DCollection totalRegions = new Region2DCollection(component.Regions.BoundingRegion);
                // Cripple regions are cut out of the bounding region so custom assemblies keep
                // those spaces for stud fabrication.
                foreach (Region2D studRegion in ((CustomComponent)component).GetAllCrippleRegionsForStudFabrication()) {
                    totalRegions.Remove(studRegion);
                }
                availableRegionsForCommonStuds.__RemoveFast(totalRegions);
            }
            else if (component.ComponentTypeName == WoodWallComponent.Opening) {
                // Opening regions are not removed here.
            }
            else {
                // everything else, remove the regions
                availableRegionsForCommonStuds.__RemoveFast(component.Regions);
            }
        }

        /// <summary>
        /// Updates the available pitchbreak region.
        /// </summary>
        /// <param name="availableRegions">AvailableRegions to update.</param>
        /// <param name="component">The component to get the region info from.</param>
        private static void UpdateAvailablePitchBreakFabricationRegions(Region2DCollection availableRegions, IWoodWallComponent component) {
            // only use certain types for updating the pitchbreak regions.
            if (component.SortValue <= 675) {
                // We need to exclude these regions because pitchblocking falls above.
                if (component is Plates) {
                    availableRegions.__RemoveFast(component.Regions);
                }
                else {
                    // Combine these into one operation.
                    Region2DCollection removableRegions = component.MaterialRegions;
                    if (component is BeamPocket) {
                        // A beam pocket removes its full regions and also its beam region.
                        availableRegions.__RemoveFast(component.Regions); // The beampocket doesnt return material the the available studs.
                        removableRegions.__AddFast((component as BeamPocket).BeamRegion);
                    }
                    else if (component is CommonStuds) {
                        // Common studs also give up their cripple material.
                        removableRegions.__AddFast((component as CommonStuds).CrippleMaterialRegions);
                    }

                    availableRegions.__RemoveFast(removableRegions);
                }
            }
        }

        internal Region2DCollection GetAutoJunctionBuildableRegion(IJunction junctionToIgnore) {
            // The fabrication regions are passed where the junction nailing regions go, and they
            // are what this returns.
            Region2DCollection fabRegions = new Region2DCollection(WallRegions);
            Region2DCollection availableRegionsForCommonStuds = new Region2DCollection(WallRegions);
            Region2DCollection availableRegionsForAutoJunction = new Region2DCollection(WallRegions);


            foreach (IWoodWallComponent comp in Components) {
                // The ignored junction's own regions stay out of the result, so its space stays
                // buildable.
                if (junctionToIgnore != comp) {
                    UpdateAvailableJunctionFabricationRegions(comp, ref fabRegions, ref availableRegionsForCommonStuds, ref availableRegionsForAutoJunction);
                }
            }

            return fabRegions;
        }
    }
}
