/*
 * Turns the opening assembly's properties and the wall's free 2D regions into framing members:
 * headers, filler and cripple assemblies, king and jack studs, sill cripples, packing studs, arch
 * pads, safety rails and filler studs. Fabricate first calls UpdateFabricationDetails, which
 * slices the available regions around the rough opening and packs the results into per-assembly
 * info structs. It then hands each struct to its own fabricate routine in a fixed order.
 * UpdateFabricationDetails also fills the shared _regions collection and sets the
 * topCrippleRegions field, which other members of the class read. FabricateHeaderSupports is a
 * public entry that adds packing under an extended header's ends.
 */
using Daldaren.Entity.OpeningFabrication;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using static Daldaren.Shared.Units;
using Daldaren.Utilities;
using Daldaren.Woodwall.Utilities;
using System;
using System.Linq;

namespace Daldaren.Entity
{
    public partial class OpeningAssembly : WoodWallComponentEntity, IOpeningAssembly
    {
        #region Public Methods

        /// <summary>
        /// A method to fabricate header supports.
        /// </summary>
        public void FabricateHeaderSupports(bool fabricateLeft, bool fabricateRight)
        {
            // The method does nothing when there is no header, or when this opening shares a
            // header but does not hold it, because the holding opening owns the header's
            // fabrication details.
            if (Header == null || (ShareHeader && !ContainSharedHeader)) //fab info is not provided
            {
                return;
            }

            // Supports are only generated automatically. User-edited assemblies and headers that
            // do not extend past the opening are left as they are.
            if (UserModified || !IsHeaderExtended())
            {
                return;
            }

            // A direct cast is not used here; headerBase is null if Header is not a HeaderBase,
            // and the support-material reads below depend on it.
            HeaderBase headerBase = Header as HeaderBase;

            // Under the OptiHip configuration with header-cripple extension, supports run up to
            // the top of the available regions. Otherwise they stop at the bottom of the header
            // regions.
            float topMost = (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.OptiHip)) && Properties.ExtendHeaderCripple ?
                     AvailableRegions.TopMostY : HeaderRegions.BottomMostY;

            //Create members and materials
            if (Properties.ExtendHeaderLeftEndMethod != ExtendHeaderEnum.DoNotExtend && Properties.ExtendHeaderLeftEndMethod != ExtendHeaderEnum.KingStud)
            {
                // Each side is generated only when its extend method calls for packing (neither
                // DoNotExtend nor KingStud) and the caller asked for that side.
                if (fabricateLeft)
                {
                    // When the wall starts at its right end, the header's left and right support
                    // materials are swapped, so each material follows the side the header's start
                    // and end map to.
                    NonDesignMaterialSelection ndms = ((IElevationViewCommonWall)parentWall).StartsAtRightEnd ? headerBase.RightSupportMaterial : headerBase.LeftSupportMaterial;
                    // The left packing starts flush with the header's start-most X and grows
                    // toward the end by its ply count.
                    float start = HeaderRegions.StartMostX;
                    CreateMembersToTopHeight(ndms, MemberType.ExtendedHeaderLeftPacking, start, ndms.SelectedMaterialPly, topMost, false, 0.0f, out float left);
                }
            }
            if (Properties.ExtendHeaderRightEndMethod != ExtendHeaderEnum.DoNotExtend && Properties.ExtendHeaderRightEndMethod != ExtendHeaderEnum.KingStud)
            {
                if (fabricateRight)
                {
                    // This is the same swap as for the left side, mirrored.
                    NonDesignMaterialSelection ndms = ((IElevationViewCommonWall)parentWall).StartsAtRightEnd ? headerBase.LeftSupportMaterial : headerBase.RightSupportMaterial;
                    // The right packing is placed so that its full ply stack ends at the header's
                    // end-most X. For example, with EndMostX = 200, 2 ply and width 1.5, it starts
                    // at 200 - 3 = 197.
                    float start = HeaderRegions.EndMostX - (ndms.SelectedMaterialPly * ndms.SelectedInstanceMaterial.ActualWidth);
                    CreateMembersToTopHeight(ndms, MemberType.ExtendedHeaderRightPacking, start, ndms.SelectedMaterialPly, topMost, false, 0.0f, out float left);
                }
            }
        }

        #endregion

        #region Non-public Methods

        /// <summary>
        /// A method to fabricate all the members of the opening assembly.
        /// </summary>
        private void Fabricate(bool fabricateHeader, float headerStart, float headerEnd, float openingStart, float openingEnd)
        {
            // All geometry is worked out before any member is created. The out structs carry every
            // later call's inputs, so this call must come first.
            UpdateFabricationDetails(fabricateHeader, headerStart, headerEnd,
                                     out bool providedFor,
                                     out HeaderAssemblyFabricationInfo headerAssemblyFabricationInfo,
                                     out HeaderCrippleAssemblyFabricationInfo headerCrippleAssemblyFabricationInfo,
                                     out FillerAssemblyFabricationInfo fillerAssemblyFabricationInfo,
                                     out SillCrippleAssemblyFabricationInfo sillCrippleAssemblyFabricationInfo,
                                     out JackStudAssemblyFabricationInfo jackStudAssemblyFabricationInfo,
                                     out KingStudAssemblyFabricationInfo kingStudAssemblyFabricationInfo,
                                     out ArchedOpeningPadFabricationInfo archedOpeningPacker);

            // providedFor is true only when this opening uses a header held by another opening.
            // Every other opening clears its members here before rebuilding them.
            if (!providedFor)
            {
                ClearMembers(false);
            }

            // Truss headers skip the solid-header, filler and header-cripple assemblies and only
            // get a header sill if enabled.
            if (Header is WoodWallTrussHeader)
            {
                if (properties.IncludeHeaderSill)
                {
                    FabricateHeaderSill();
                }
            }
            else
            {
                FabricateSolidHeaderWallAssemblies(headerAssemblyFabricationInfo, fillerAssemblyFabricationInfo, headerCrippleAssemblyFabricationInfo);
            }

            // King studs are built before jack studs because the jack-stud call needs the
            // startKingStuds and endKingStuds results from this call.
            FabricateKingStudAssembly(kingStudAssemblyFabricationInfo.mainHdrProps,
                                      kingStudAssemblyFabricationInfo.hasHdrTopNailer,
                                      kingStudAssemblyFabricationInfo.topKing,
                                      headerCrippleAssemblyFabricationInfo.regionsToFabricateHdrCrippleAssemblyExtra,
                                      out bool startKingStuds,
                                      out bool endKingStuds);

            FabricateSillCrippleAssembly(sillCrippleAssemblyFabricationInfo);

            // Only the opening's top is needed here. For a truss header, jacks run to the opening
            // top instead of the computed nailer height.
            GetOpeningExtents(out _, out _, out float openingTop, out _);
            float topJack = Header is WoodWallTrussHeader ? openingTop : jackStudAssemblyFabricationInfo.topJack;

            FabricateJackStudAssembly(jackStudAssemblyFabricationInfo.mainHdrProps,
                                      jackStudAssemblyFabricationInfo.dependentOpenings,
                                      topJack,
                                      headerCrippleAssemblyFabricationInfo.hasHdrTopNailer,
                                      headerCrippleAssemblyFabricationInfo.hasHdrBtmNailer,
                                      jackStudAssemblyFabricationInfo.hasFillerCrippleAssembly,
                                      sillCrippleAssemblyFabricationInfo.sillFabricationInfo.hasWindowSill,
                                      sillCrippleAssemblyFabricationInfo.nailerFabricationInfo.hasNailer,
                                      startKingStuds,
                                      endKingStuds);

            // Packing studs, arch pads, safety rails and filler studs come last, after the main
            // assemblies are in place.
            FabricatePackingStuds();
            FabricateArchedOpeningPads(archedOpeningPacker);
            FabricateSafetyRails();
            FabricateFillerStuds(fillerAssemblyFabricationInfo);
        }

        /// <summary>
        /// Builds up to four filler studs: a top-left and top-right pair of type
        /// UpperFillerStudTop, and a bottom-left and bottom-right pair of type
        /// UpperFillerStudBottom. Each is made only if its info has createFillerStud set. Each
        /// spans its info's bottom to top at its start X and ply.
        /// </summary>
        private void FabricateFillerStuds(FillerAssemblyFabricationInfo info)
        {
            // Existing filler studs are removed first, so calling this again replaces them rather
            // than adding duplicates.
            ClearFillerMembers();

            if (info.fillerStudTopLeftFabricationInfo.createFillerStud)
            {
                CreateMembersBtmToTop(info.fillerStudTopLeftFabricationInfo.mat,
                                        MemberType.UpperFillerStudTop,
                                        info.fillerStudTopLeftFabricationInfo.start,
                                        info.fillerStudTopLeftFabricationInfo.ply,
                                        info.fillerStudTopLeftFabricationInfo.bottom,
                                        info.fillerStudTopLeftFabricationInfo.top,
                                        0, 0, out _);
            }

            if (info.fillerStudTopRightFabricationInfo.createFillerStud)
            {
                CreateMembersBtmToTop(info.fillerStudTopRightFabricationInfo.mat,
                                        MemberType.UpperFillerStudTop,
                                        info.fillerStudTopRightFabricationInfo.start,
                                        info.fillerStudTopRightFabricationInfo.ply,
                                        info.fillerStudTopRightFabricationInfo.bottom,
                                        info.fillerStudTopRightFabricationInfo.top,
                                        0, 0, out _);
            }

            if (info.fillerStudBtmLeftFabricationInfo.createFillerStud)
            {
                // The bottom pair uses the same builder with the lower filler stud info filled in
                // by UpdateFabricationDetailsForLowerFillStuds.
                CreateMembersBtmToTop(info.fillerStudBtmLeftFabricationInfo.mat,
                                        MemberType.UpperFillerStudBottom,
                                        info.fillerStudBtmLeftFabricationInfo.start,
                                        info.fillerStudBtmLeftFabricationInfo.ply,
                                        info.fillerStudBtmLeftFabricationInfo.bottom,
                                        info.fillerStudBtmLeftFabricationInfo.top,
                                        0, 0, out _);
            }

            if (info.fillerStudBtmRightFabricationInfo.createFillerStud)
            {
                CreateMembersBtmToTop(info.fillerStudBtmRightFabricationInfo.mat,
                MemberType.UpperFillerStudBottom,
                info.fillerStudBtmRightFabricationInfo.start,
                info.fillerStudBtmRightFabricationInfo.ply,
                info.fillerStudBtmRightFabricationInfo.bottom,
                info.fillerStudBtmRightFabricationInfo.top,
                0, 0, out _);
            }
        }

        /// <summary>
        /// Removes every member of either upper filler stud type from InternalEntities and leaves
        /// all other entities in place.
        /// </summary>
        private void ClearFillerMembers()
        {
            // The loop runs from the end, so removing an entry does not shift the indices of
            // entries not yet visited.
            for (int i = InternalEntities.Count - 1; i >= 0; i--)
            {
                if (InternalEntities[i] is IWoodWallMember mem)
                {
                    if (mem.Type == MemberType.UpperFillerStudBottom || mem.Type == MemberType.UpperFillerStudTop)
                    {
                        RemoveEntity(mem);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the non-truss header-area assemblies in order: header, then filler, then header
        /// cripples. Each runs only if its info's create flag is set.
        /// </summary>
        private void FabricateSolidHeaderWallAssemblies(HeaderAssemblyFabricationInfo headerAssemblyFabricationInfo, FillerAssemblyFabricationInfo fillerAssemblyFabricationInfo, HeaderCrippleAssemblyFabricationInfo headerCrippleAssemblyFabricationInfo)
        {
            if (headerAssemblyFabricationInfo.createHeaderAssembly)
            {
                FabricateHeaderAssembly(headerAssemblyFabricationInfo.mainHdrProps,
                                        headerAssemblyFabricationInfo.availableRegionsForHeaderFabrication,
                                        headerAssemblyFabricationInfo.headerStart,
                                        headerAssemblyFabricationInfo.headerEnd,
                                        headerAssemblyFabricationInfo.assemblyMembersOffset);
            }

            if (fillerAssemblyFabricationInfo.createFillerAssembly)
            {
                FabricateFillerAssembly(fillerAssemblyFabricationInfo);
            }

            if (headerCrippleAssemblyFabricationInfo.createHeaderCrippleAssembly)
            {
                FabricateHeaderCrippleAssembly(headerCrippleAssemblyFabricationInfo);
            }
        }

        /// <summary>
        /// Computes every region and flag the fabricate routines need, then stores the leftover
        /// framing regions in _regions. The roles depend on two flags. A shared-header container
        /// builds the header for its dependent openings. An opening without a shared header
        /// provides its own. An opening that is neither is "provided for" by another opening's
        /// header.
        /// </summary>
        private void UpdateFabricationDetails(bool fabricateHeader, float headerStart, float headerEnd, out bool providedFor, out HeaderAssemblyFabricationInfo headerAssemblyFabricationInfo, out HeaderCrippleAssemblyFabricationInfo headerCrippleAssemblyFabricationInfo, out FillerAssemblyFabricationInfo fillerAssemblyFabricationInfo, out SillCrippleAssemblyFabricationInfo sillCrippleAssemblyFabricationInfo, out JackStudAssemblyFabricationInfo jackStudAssemblyFabricationInfo, out KingStudAssemblyFabricationInfo kingStudAssemblyFabricationInfo, out ArchedOpeningPadFabricationInfo archedOpeningPacker)
        {
            bool isCommonHeaderContainer = ContainSharedHeader;
            bool providesHeader = !ShareHeader;
            providedFor = (!providesHeader && !isCommonHeaderContainer);

            // _regions is rebuilt from scratch on every call.
            _regions.Clear();

            OpeningAssemblyProperties FabProps = this.Properties;
            // Dependent openings only matter to the opening holding the shared header. Every other
            // opening uses an empty collection.
            EntityCollection dependentOpenings = isCommonHeaderContainer ? DependentOpenings : new EntityCollection();

            // gets min/max info from rough opening, including floatroom
            GetOpeningExtents(out float openingStart, out float openingEnd, out float openingTop, out float openingBottom);

            OpeningAssemblyProperties tempHeaderProperties = FabProps; // we are still borrowing target header's props
            float minDist = 0.0f;

            // A provided-for opening aligns its header offset to the holding opening's header. It
            // uses the header's bottom when that header sits on the exterior face and its top
            // otherwise, then copies the holder's HeaderOffset.
            if (providedFor && OpeningContainingSharedHeader is OpeningAssembly)
            {
                float sharedHeaderPosition;
                OpeningAssembly hdrOpening = OpeningContainingSharedHeader as OpeningAssembly; // should never be anything but Opening

                if (hdrOpening.Properties.HeaderLocation == MemberWallFacingSide.Exterior)
                {
                    sharedHeaderPosition = hdrOpening.HeaderBottom;
                }
                else
                {
                    sharedHeaderPosition = hdrOpening.HeaderTop;
                }
                CalculateHeaderOffset(sharedHeaderPosition);
                tempHeaderProperties.HeaderOffset = hdrOpening.Properties.HeaderOffset;
            }

            // If no start or end trimmer or king stud material is set, a fresh wall-member
            // selection is used, so the width lookups below always have a material to read.
            NonDesignMaterialSelection tmpTrimmerStart = tempHeaderProperties.TrimmerMat.Startmost != null ? tempHeaderProperties.TrimmerMat.Startmost
                                                         : NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, FacilityAccessor.FacilityID);

            NonDesignMaterialSelection tmpTrimmerEnd = tempHeaderProperties.TrimmerMat.Endmost != null ? tempHeaderProperties.TrimmerMat.Endmost
                                                         : NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, FacilityAccessor.FacilityID);

            NonDesignMaterialSelection KingStudStart = tempHeaderProperties.KingStudMat.Startmost != null ? tempHeaderProperties.KingStudMat.Startmost
                                                         : NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, FacilityAccessor.FacilityID);


            NonDesignMaterialSelection KingStudEnd = tempHeaderProperties.KingStudMat.Endmost != null ? tempHeaderProperties.KingStudMat.Endmost
                                                         : NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, FacilityAccessor.FacilityID);


            // The framing span is widened past the rough opening by the trimmer and king stud
            // plies on each side. For example, with an opening start of 100, 2 trimmer ply of
            // width 1.5 and 1 king ply of width 1.5, the start is 100 - 3 - 1.5 = 95.5.
            float openingStartWithOffset = openingStart - (StartmostTrimmerPly
                                            * Commonwall.Utilities.CommonWallUtilities.GetMaterialWidth(tmpTrimmerStart.SelectedInstanceMaterial))
                                            - (StartmostKingStudPly * Commonwall.Utilities.CommonWallUtilities.GetMaterialWidth(KingStudStart.SelectedInstanceMaterial));
            float startX = openingStartWithOffset;

            float openingEndWithOffset = openingEnd + (EndmostTrimmerPly
                                          * Commonwall.Utilities.CommonWallUtilities.GetMaterialWidth(tmpTrimmerEnd.SelectedInstanceMaterial));
            float endX = openingEndWithOffset + (EndmostKingStudPly * Commonwall.Utilities.CommonWallUtilities.GetMaterialWidth(KingStudEnd.SelectedInstanceMaterial));

            // Keeps only the available regions that lie between startX and endX, the full width
            // including trimmers and king studs.
            Region2DCollection availableRegionsWithOffsets = AvailableRegions.GetEverythingTowardsStart(endX).GetEverythingTowardsEnd(startX);

            // A shared-header container, or an extended header whose cripples are not extended, is
            // bounded by the header's start and end instead of the opening-plus-studs span.
            Region2DCollection orderRegions = isCommonHeaderContainer || (!Properties.ExtendHeaderCripple && IsHeaderExtended()) ?
                AvailableRegions.GetEverythingTowardsStart(headerEnd).GetEverythingTowardsEnd(headerStart)
                : availableRegionsWithOffsets;

            Region2DCollection availableRegionsForHeader = orderRegions.GetEverythingAbove(openingTop);
            // Of the regions above the opening, only those spanning the opening-top Y are
            // candidates for the header itself.
            Region2DCollection availableRegionsForHeaderFabrication = availableRegionsForHeader.GetRegionsWithYValue(openingTop);
            bool hasRegionsForHeaderFabrication = (!availableRegionsForHeaderFabrication.IsEmpty());

            // When no region touches the opening top, a region is made from the lowest region top
            // up to openingTop plus a likely header depth. That depth is the header's depth when
            // one exists, or otherwise the gap to the top-most region, treated as zero when under
            // ToleranceDistance.
            if (!hasRegionsForHeaderFabrication)
            {
                float possibleHeaderDepth;

                if (Header != null)
                {
                    possibleHeaderDepth = Header.Depth;
                }
                else
                {
                    float depth = (openingTop - orderRegions.TopMostY);
                    possibleHeaderDepth = depth >= ToleranceDistance ? depth : 0;
                }
                if (possibleHeaderDepth > minDist)
                {
                    float bottomY = orderRegions.FindLowestTopOfRegions();
                    float topY = openingTop + possibleHeaderDepth;
                    Region2D possibleRegion = new Region2D(orderRegions.StartMostX, bottomY, topY, orderRegions.EndMostX, bottomY, topY);
                    orderRegions.Add(possibleRegion);
                    availableRegionsForHeaderFabrication = orderRegions.GetEverythingAbove(openingTop);
                }
                else
                {
                    // With no usable depth, the flag is set to true so the fallback at the next
                    // check does not replace the current header regions.
                    hasRegionsForHeaderFabrication = true;
                }
            }
            // Only a header-fabricating opening sizes the header. Otherwise HeaderTop and
            // HeaderBottom are copied from the opening holding the shared header, so the later
            // region cuts use the same heights.
            if (fabricateHeader)
            {
                float headerAssemblyTop = CalculateHeaderTopAndBottom(tempHeaderProperties, availableRegionsForHeaderFabrication);
                headerAssemblyFabricationInfo = new HeaderAssemblyFabricationInfo(tempHeaderProperties, availableRegionsForHeaderFabrication, headerStart, headerEnd, headerAssemblyTop);
                // _regions is cleared again after header sizing, so that at the end of this method
                // it holds only the sets added there.
                _regions.Clear();
            }
            else
            {
                headerAssemblyFabricationInfo = default(HeaderAssemblyFabricationInfo);
                HeaderTop = (OpeningContainingSharedHeader as OpeningAssembly).HeaderTop;
                HeaderBottom = (OpeningContainingSharedHeader as OpeningAssembly).HeaderBottom;
            }

            // A synthesized header region is trimmed back to what lies below the final HeaderTop.
            if (!hasRegionsForHeaderFabrication)
            {
                availableRegionsForHeaderFabrication = availableRegionsForHeader.GetEverythingBelow(HeaderTop);
            }

            // The header-cripple band is the part of the header-area regions between the header's
            // bottom and top.
            Region2DCollection availableRegionsForHeaderCripple = availableRegionsForHeader.GetEverythingAbove(HeaderBottom).GetEverythingBelow(HeaderTop);

            // This will add the panels dept at the end, if needed
            if (Header != null && (isCommonHeaderContainer || providesHeader))
            {
                // A header extended by a set distance or to the panel end adds its own regions to
                // the cripple band. The exception is OptiHip with cripple extension, where header
                // supports run to the top instead.
                if (IsHeaderExtendedBySpecificDistance() || IsHeaderExtendedToEndOfPanel(out _, out _))
                {
                    if (!ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.OptiHip) || !Properties.ExtendHeaderCripple)
                    {
                        availableRegionsForHeaderCripple.Add(((WoodWallSubComponent)Header).Regions);
                    }
                }
            }

            // Top cripples sit above the header's top when a header is included, and above its
            // bottom otherwise.
            float headerReferenceTop = Properties.IncludeHeader ? HeaderTop : HeaderBottom;

            // The X range of the top cripples follows the header's extents when the header is
            // extended without cripple extension, and the cripple extents from
            // GetTopCrippleRegionExtents otherwise.
            if (!Properties.ExtendHeaderCripple && IsHeaderExtended())
            {
                topCrippleRegions = availableRegionsForHeader.GetEverythingAbove(headerReferenceTop).GetEverythingBetween(HeaderRegions.StartMostX, HeaderRegions.EndMostX);
            }
            else
            {
                GetTopCrippleRegionExtents(out float start, out float end);
                topCrippleRegions = availableRegionsForHeader.GetEverythingAbove(headerReferenceTop).GetEverythingBetween(start, end);
            }
            // A header thinner than ToleranceDistance counts as no header, so no filler assembly
            // is planned.
            bool hasHeader = ((HeaderTop - HeaderBottom) > ToleranceDistance);
            bool hasFillerCrippleAssembly;

            if (hasHeader)
            {
                Region2DCollection availableRegionsForFiller = availableRegionsWithOffsets.GetEverythingBelow(HeaderBottom).GetEverythingAbove(openingTop);
                // The filler assembly uses the gap between the opening top and the header bottom.
                // The call takes availableRegionsWithOffsets by ref and may narrow it for the
                // later sill and stud steps.
                hasFillerCrippleAssembly = UpdateFabricationDetailsForFillerAssembly(Properties, HeaderBottom, availableRegionsForFiller, ref availableRegionsWithOffsets, out fillerAssemblyFabricationInfo);
            }
            else
            {
                fillerAssemblyFabricationInfo = default(FillerAssemblyFabricationInfo);
                hasFillerCrippleAssembly = false;
            }


            Region2DCollection fillerCrippleRegion = new Region2DCollection(availableRegionsForHeaderCripple);
            OpeningAssembly startMostOpening = this;
            OpeningAssembly endMostOpening = this;

            // With dependent openings, the extreme start and end openings are found among those
            // openings plus the holder of the shared header. Either one's ExtendJackStud setting
            // can widen the top cripples to the extended opening extents.
            if (dependentOpenings.Count > 0)
            {
                EntityCollection shouldBeConsideredForExtension = new EntityCollection(dependentOpenings);
                shouldBeConsideredForExtension.Add((IEntity)OpeningContainingSharedHeader);
                startMostOpening = StartMostOpening(shouldBeConsideredForExtension);
                endMostOpening = EndMostOpening(shouldBeConsideredForExtension);
            }

            if (startMostOpening.Properties.ExtendJackStud || endMostOpening.Properties.ExtendJackStud)
            {
                if (CanExtendJackStud(tempHeaderProperties, hasHeader, hasFillerCrippleAssembly))
                {
                    GetOpeningExtents(out float openingExtendedStart, out float openingExtendedEnd);
                    topCrippleRegions = availableRegionsForHeader.GetEverythingAbove(headerReferenceTop).GetEverythingBetween(openingExtendedStart, openingExtendedEnd);
                }
            }

            // Filler stud cripples use the row at the header top when a header is included, or at
            // the opening top otherwise. The rows above it are kept apart from it.
            float upperFillerStudCrippleRegionTopRef = Properties.IncludeHeader ? HeaderTop : openingTop;
            Region2DCollection fillerStudCrippleRegions = topCrippleRegions.GetRegionsWithYValue(upperFillerStudCrippleRegionTopRef);
            Region2DCollection fillerStudCrippleRegionsExcludingTopRows = topCrippleRegions.GetEverythingAbove(fillerStudCrippleRegions.TopMostY);

            // method will also alter the topCrippleRegions such that fab method will use the correct region
            UpdateFabricationDetailsForHeaderCrippleAssembly(tempHeaderProperties,
                ref fillerStudCrippleRegions,
                ref fillerStudCrippleRegionsExcludingTopRows,
                availableRegionsWithOffsets,
                this.headerTop,
                out headerCrippleAssemblyFabricationInfo,
                out topCrippleRegions);


            // if it has bottom nailer, calculate top region for crippling fab
            if (headerCrippleAssemblyFabricationInfo.hasHdrBtmNailer)
            {
                // With a bottom nailer, the filler cripple region stops at the header top plus the
                // nailer stack. For example, HeaderTop 84 with 2 ply of width 1.5 gives 87.
                float bottomRegionY = HeaderTop + (Commonwall.Utilities.CommonWallUtilities.GetMaterialWidth(tempHeaderProperties.HeaderCrippleBottomNailerMaterial.SelectedInstanceMaterial)
                                                   * tempHeaderProperties.HeaderCrippleBottomNailerPly);
                fillerCrippleRegion = availableRegionsForHeaderFabrication.GetEverythingAbove(HeaderBottom).GetEverythingBelow(bottomRegionY);
            }

            // header crippling only makes sense if it is the one that shares it - element of preference for updating header
            headerCrippleAssemblyFabricationInfo.createHeaderCrippleAssembly = isCommonHeaderContainer || providesHeader;

            // The sill cripple update takes the remaining regions by ref and may narrow them
            // further.
            UpdateFabricationDetailsForSillCrippleAssembly(tempHeaderProperties, ref availableRegionsWithOffsets, minDist, out sillCrippleAssemblyFabricationInfo);

            // calculate fab details for packing studs and jack studs
            float topNailer = 0.0f;

            // Jack studs and upper filler studs stop at the header bottom when a header exists.
            // Otherwise they stop at the lowest region top of the header regions, or of the
            // ordered regions when there are no header regions.
            if (this.Header != null)
            {
                topNailer = HeaderBottom;
            }
            else if (availableRegionsForHeaderFabrication.IsEmpty())
            {
                topNailer = orderRegions.FindLowestTopOfRegions();
            }
            else
            {
                topNailer = availableRegionsForHeaderFabrication.FindLowestTopOfRegions();
            }

            UpdateFabricationDetailsForUpperFillStuds(tempHeaderProperties, topNailer, availableRegionsWithOffsets, out FillerStudFabricationInfo fillerStudTopLeftFabricationInfo, out FillerStudFabricationInfo fillerStudTopRightFabricationInfo);
            UpdateFabricationDetailsForLowerFillStuds(tempHeaderProperties, availableRegionsWithOffsets, out FillerStudFabricationInfo fillerStudBtmLeftFabricationInfo, out FillerStudFabricationInfo fillerStudBtmRightFabricationInfo);

            // The stud infos are attached after the filler assembly update, so they are set even
            // when the filler info was left at its default for lack of a header.
            fillerAssemblyFabricationInfo.fillerStudTopLeftFabricationInfo = fillerStudTopLeftFabricationInfo;
            fillerAssemblyFabricationInfo.fillerStudTopRightFabricationInfo = fillerStudTopRightFabricationInfo;
            fillerAssemblyFabricationInfo.fillerStudBtmLeftFabricationInfo = fillerStudBtmLeftFabricationInfo;
            fillerAssemblyFabricationInfo.fillerStudBtmRightFabricationInfo = fillerStudBtmRightFabricationInfo;

            kingStudAssemblyFabricationInfo = default(KingStudAssemblyFabricationInfo);
            kingStudAssemblyFabricationInfo.mainHdrProps = tempHeaderProperties;
            kingStudAssemblyFabricationInfo.dependentOpenings = dependentOpenings;
            // King studs reach the top-most Y of the header fabrication regions.
            kingStudAssemblyFabricationInfo.topKing = availableRegionsForHeaderFabrication.TopMostY;
            kingStudAssemblyFabricationInfo.hasHdrTopNailer = headerCrippleAssemblyFabricationInfo.hasHdrTopNailer;

            jackStudAssemblyFabricationInfo = default(JackStudAssemblyFabricationInfo);
            jackStudAssemblyFabricationInfo.mainHdrProps = tempHeaderProperties;
            jackStudAssemblyFabricationInfo.dependentOpenings = dependentOpenings;
            jackStudAssemblyFabricationInfo.topJack = topNailer;
            jackStudAssemblyFabricationInfo.hasFillerCrippleAssembly = hasFillerCrippleAssembly;

            // Arch pads are only requested for the two arch shapes with arch framing enabled.
            // Every other case gets a default info with createPads set to false.
            if (roughOpening.Properties.Shape == RoughOpeningProperties.OpeningShape.Arch1
                || roughOpening.Properties.Shape == RoughOpeningProperties.OpeningShape.Arch2)
            {
                if (properties.CreateArchFraming)
                {
                    archedOpeningPacker = default(ArchedOpeningPadFabricationInfo);
                    archedOpeningPacker.createPads = true;
                    archedOpeningPacker.padMaterial = properties.ArchFramingMaterial;
                    archedOpeningPacker.shape = roughOpening.Properties.Shape;
                    archedOpeningPacker.HalfArchJustification = roughOpening.Properties.HalfArchJustification;
                }
                else
                {
                    archedOpeningPacker = default(ArchedOpeningPadFabricationInfo);
                    archedOpeningPacker.createPads = false;
                }
            }
            else
            {
                archedOpeningPacker = default(ArchedOpeningPadFabricationInfo);
                archedOpeningPacker.createPads = false;
            }


            // An opening that builds the header keeps the wall regions, the cripple band, the
            // region above the top nailer when present, and, for a shared-header container, the
            // filler cripple region. A provided-for opening keeps only the wall regions below the
            // header bottom.
            if (isCommonHeaderContainer || providesHeader)
            {
                if (headerCrippleAssemblyFabricationInfo.hasHdrTopNailer)
                {
                    // The top-nailer region starts one nailer stack below the lowest top of the
                    // header regions.
                    _regions.Add(availableRegionsForHeaderFabrication.GetEverythingAbove(availableRegionsForHeaderFabrication.FindLowestTopOfRegions()
                                               - Commonwall.Utilities.CommonWallUtilities.GetMaterialWidth(tempHeaderProperties.HeaderCrippleTopNailerMaterial.SelectedInstanceMaterial)
                                               * tempHeaderProperties.HeaderCrippleTopNailerPly));
                }
                _regions.Add(availableRegionsWithOffsets);
                _regions.Add(availableRegionsForHeaderCripple);
                if (isCommonHeaderContainer)
                {
                    _regions.Add(fillerCrippleRegion);
                }
            }

            else
            {
                _regions.Add(availableRegionsWithOffsets.GetEverythingBelow(HeaderBottom));
            }
        }

        /// <summary>
        /// Update the fill stud produce for rough openings.
        /// </summary>
        private void UpdateFabricationDetailsForUpperFillStuds(OpeningAssemblyProperties props, float hdrBtm, Region2DCollection fillerHdrRegions, out FillerStudFabricationInfo fillerStudTopLeftFabricationInfo, out FillerStudFabricationInfo fillerStudTopRightFabricationInfo)
        {
            // Both infos start at their defaults with createFillerStud false, so an early return
            // or an empty region produces no studs.
            fillerStudTopLeftFabricationInfo = default(FillerStudFabricationInfo);
            fillerStudTopRightFabricationInfo = default(FillerStudFabricationInfo);

            if (!props.IncludeUpperFillerStuds)
                return;

            // Studs are placed from the rough opening's own start and end, and only where the
            // passed regions overlap that span.
            GetOpeningExtents(out float start, out float end, out float openingTop, out _); //Room is floatRoom

            Region2DCollection regionsForFabrication = fillerHdrRegions.GetEverythingBetween(start, end);

            if (regionsForFabrication != null && regionsForFabrication.Count > 0)
            {
                // A stud's vertical span starts as the opening top up to hdrBtm. A filler bottom
                // nailer raises the bottom by its multi-ply width.
                float topY = hdrBtm;
                float bottomY = openingTop;
                float topRegionTopY = topY;
                float topRegionBottomY = bottomY;

                if (props.IncludeFillerBottomNailer)
                {
                    float fillerNailerDistance = props.FillerBottomMultiPlyMaterialMap.MultiPlyMaterialWidth(props.FillerBottomNailerPly);
                    topRegionBottomY += fillerNailerDistance;
                }

                // With a header included, a filler top nailer lowers the stud top by its stack.
                // Without that nailer, when the filler cripples may extend and there is no header
                // sill, the stud runs up to HeaderTop, less any header cap plies.
                if (props.IncludeHeader)
                {
                    if (props.IncludeFillerTopNailer)
                    {
                        float topNailerThickness = Commonwall.Utilities.CommonWallUtilities.GetMaterialWidth(props.FillerTopNailerMaterial.SelectedInstanceMaterial) * props.FillerTopNailerPly;
                        topRegionTopY -= topNailerThickness;
                    }
                    else if (CanExtendFillerAssemblyHeaderCripple(props) && !props.IncludeHeaderSill)
                    {
                        topRegionTopY = HeaderTop;

                        if (props.IncludeHeaderCap)
                        {
                            topRegionTopY -= props.HeaderCapMaterial.SelectedMaterialPly * Commonwall.Utilities.CommonWallUtilities.GetMaterialWidth(props.HeaderCapMaterial.SelectedInstanceMaterial);
                        }
                    }
                }
                NonDesignMaterialSelection mat = props.UpperFillerStudMaterial;
                float materialThickness = Commonwall.Utilities.CommonWallUtilities.GetMaterialWidth(mat.SelectedInstanceMaterial);
                // Both and Left make a stud offset in from the start. Both and Right make one
                // offset in from the end. For example, with start 100, offset 0.5 and thickness
                // 1.5, the left stud spans 100.5 to 102. With end 160, the right stud spans 158 to
                // 159.5.
                if (props.UpperFillerStudLocation == FillerStudLocation.Both || props.UpperFillerStudLocation == FillerStudLocation.Left)
                {
                    fillerStudTopLeftFabricationInfo.createFillerStud = true;
                    fillerStudTopLeftFabricationInfo.mat = mat;
                    fillerStudTopLeftFabricationInfo.start = start + props.UpperFillerStudOffset;
                    fillerStudTopLeftFabricationInfo.end = start + props.UpperFillerStudOffset + materialThickness;
                    fillerStudTopLeftFabricationInfo.top = topRegionTopY;
                    fillerStudTopLeftFabricationInfo.bottom = topRegionBottomY;
                    // Upper filler studs are always single ply, whatever the material's ply
                    // setting.
                    fillerStudTopLeftFabricationInfo.ply = 1;
                }
                if (props.UpperFillerStudLocation == FillerStudLocation.Both || props.UpperFillerStudLocation == FillerStudLocation.Right)
                {
                    fillerStudTopRightFabricationInfo.createFillerStud = true;
                    fillerStudTopRightFabricationInfo.mat = mat;
                    fillerStudTopRightFabricationInfo.start = end - props.UpperFillerStudOffset - materialThickness;
                    fillerStudTopRightFabricationInfo.end = end - props.UpperFillerStudOffset;
                    fillerStudTopRightFabricationInfo.top = topRegionTopY;
                    fillerStudTopRightFabricationInfo.bottom = topRegionBottomY;
                    fillerStudTopRightFabricationInfo.ply = 1;
                }
            }
        }
        #endregion
    }
}
