/*
 * Builds the framing above and below a wall opening: strap blocking bands that reach past the king
 * studs, the header member stack with its cap and sill, and spacer nailers stacked under a filler.
 * CalculateHeaderTopAndBottom sets HeaderTop and HeaderBottom from the header style's member
 * cross-sections and the regions above the opening, and returns the vertical shift for those
 * members. FabricateHeaderAssembly and AdjustHeaderHorizontalMembersLengths both read HeaderTop
 * and add a shift to each cross-section top, so the header bounds must be set before either of
 * them runs. FabricateHeaderAssembly calls FabricateHeaderSill, which reads HeaderBottom. Strap
 * blocking is computed on its own and handed to BlockFabricator together with the caller's
 * blocking regions.
 */
using System;
using System.Collections;
using Utilities;
using Shared;
using ServiceInterfaces;
using Daldaren.Services;
using Daldaren.Services.Modeling;
using Daldaren.OptimizationUtilities;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Commonwall.Utilities;
using Daldaren.Shared;
using Daldaren.Woodwall.Utilities;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Wall.Blocking;
using Daldaren.Member;
using Daldaren.Foundation.Utilities;
using Daldaren.Common;
using Daldaren.Fabricated.BusinessEntities;
using Daldaren.Utilities;
using Daldaren.Interfaces;
using Daldaren.ServiceManager;
using Daldaren.Entity.OpeningFabrication;
using Daldaren.Materials;
using Daldaren.Entity.Wall.Blocking;
using Daldaren.Shared.Engineering;
using Daldaren.MemberTypeDataAccess;
using Daldaren.Entity.FloorTruss.Bearings;

namespace Daldaren.Entity
{
    public partial class OpeningAssembly : WoodWallComponentEntity, IOpeningAssembly
    {
        #region Methods

        #region Public

        /// <summary>
        /// Fabricates the strap blocking.
        /// </summary>
        public void FabricateStrapBlocking(Daldaren.Woodwall.Utilities.Region2DCollection blockingRegions)
        {
            // Nothing happens unless strap blocking is switched on. Each strap is then gated by
            // its own minimum length, so a minimum of zero or less suppresses that strap.
            if (this.properties.OpeningStrapBlockingProperties.OpeningStrapBlocking)
            {
                // Blocking Props
                Daldaren.Shared.DisplayProperties.Wall.Blocking.AccessoryBlockingProperties topStrapAccessoryBlockingProperties = new Daldaren.Shared.DisplayProperties.Wall.Blocking.AccessoryBlockingProperties();
                // Both property objects start as defaults and are rebuilt step by step below. Each
                // constructor call takes the previous object together with one more setting:
                // material selector, placement or justification.
                Daldaren.Shared.DisplayProperties.Wall.Blocking.AccessoryBlockingProperties bottomStrapAccessoryBlockingProperties = new Daldaren.Shared.DisplayProperties.Wall.Blocking.AccessoryBlockingProperties();
                
                // Determine computational limitations of the strapping of the openings
                Daldaren.Woodwall.Utilities.Region2DCollection topOfOpeningRegions = null;
                LineSeg topOfOpeningAssemblyLocation = null;
                LineSeg bottomOfOpeningAssemblyLocation = null;
                float kingStudStart, kingStudEnd, topStrapLeft, topStrapRight, bottomStrapLeft, bottomStrapRight;
                // The band bounds stay 0 when the chosen region collection is empty or the
                // location matches no case. The strap line then lies at y 0.
                float topRegionTop = 0.0f, topRegionBottom = 0.0f, bottomRegionTop = 0.0f, bottomRegionBottom = 0.0f;

                // The king stud extents are the horizontal anchor for both straps; each strap
                // reaches past them on both sides by its minimum length.
                this.GetCompleteKingStudExtents(out kingStudStart, out kingStudEnd);

                if (this.properties.OpeningStrapBlockingProperties.MinimumTopStrapBlockingLength > 0.0f)
                {
                    // Chooses the vertical band whose top, middle or bottom the top strap line
                    // follows.
                    switch (this.properties.OpeningStrapBlockingProperties.TopStrapBlockingLocation)
                    {
                        case TopStrapLocationEnum.HeaderAssembly:
                            // Intentionally using Polygon since we want the TFGap Hatch limitation, just not the MinimumHeight limitation
                            Daldaren.Geometry.PolygonN headerAssemblyPolygon = this.GetHeaderAssemblyPolygon();
                            topRegionTop = (float)headerAssemblyPolygon.Top();
                            topRegionBottom = (float)headerAssemblyPolygon.Bottom();
                            break;
                        case TopStrapLocationEnum.HeaderAssemblyHeader:
                            topOfOpeningRegions = this.HeaderOnlyHeaderSillRegions;
                            // TopMostY and BottomMostY are read only when the collection has
                            // regions, which keeps an empty collection from setting the band.
                            if (topOfOpeningRegions.Count > 0)
                            {
                                topRegionTop = topOfOpeningRegions.TopMostY;
                                topRegionBottom = topOfOpeningRegions.BottomMostY;
                            }
                            break;
                        case TopStrapLocationEnum.HeaderAssemblyHeaderSill:
                            topOfOpeningRegions = this.HeaderRegions;
                            if (topOfOpeningRegions.Count > 0)
                            {
                                topRegionTop = topOfOpeningRegions.TopMostY;
                                topRegionBottom = topOfOpeningRegions.BottomMostY;
                            }
                            break;
                        case TopStrapLocationEnum.Wall:
                            // The Wall case needs the parent wall to implement IWoodWall, because
                            // the direct cast throws InvalidCastException otherwise. It then takes
                            // the wall's whole region collection as the band.
                            topOfOpeningRegions = ((Daldaren.Entity.IWoodWall) this.ParentWall).WallRegions;
                            if (topOfOpeningRegions.Count > 0)
                            {
                                topRegionTop = topOfOpeningRegions.TopMostY;
                                topRegionBottom = topOfOpeningRegions.BottomMostY;
                            }
                            break;
                    }

                    // Example: king studs from 40 to 80 with a minimum top length of 24 give a
                    // strap line running from 16 to 104.
                    topStrapLeft = kingStudStart - this.properties.OpeningStrapBlockingProperties.MinimumTopStrapBlockingLength;
                    topStrapRight = kingStudEnd + this.properties.OpeningStrapBlockingProperties.MinimumTopStrapBlockingLength;

                    // Only a window whose top strap follows the wall gets SpanAcrossStuds
                    // placement. Every other combination sets just the material selector.
                    if (this.ContainedRoughOpening.Properties.Type == RoughOpeningProperties.OpeningType.Window &&
                        this.properties.OpeningStrapBlockingProperties.TopStrapBlockingLocation == TopStrapLocationEnum.Wall)
                    {
                        topStrapAccessoryBlockingProperties = new Daldaren.Shared.DisplayProperties.Wall.Blocking.AccessoryBlockingProperties(topStrapAccessoryBlockingProperties, BlockPlacement.SpanAcrossStuds, this.properties.OpeningStrapBlockingProperties.StrapBlockingMaterialSelector);
                    }
                    else
                    {
                        topStrapAccessoryBlockingProperties = new Daldaren.Shared.DisplayProperties.Wall.Blocking.AccessoryBlockingProperties(topStrapAccessoryBlockingProperties, this.properties.OpeningStrapBlockingProperties.StrapBlockingMaterialSelector);
                    }

                    // Justification sets which part of the band the strap line lies on. Middle
                    // uses the average, so a band from 90 to 102 puts the line at 96.
                    switch (this.properties.OpeningStrapBlockingProperties.TopStrapBlockingJustification)
                    {
                        case BlockingJustification.Top:
                            topStrapAccessoryBlockingProperties = new Daldaren.Shared.DisplayProperties.Wall.Blocking.AccessoryBlockingProperties(topStrapAccessoryBlockingProperties, BlockingJustification.Top);
                            topOfOpeningAssemblyLocation = new LineSeg(new FPoint(topStrapLeft, topRegionTop), new FPoint(topStrapRight, topRegionTop));
                            break;
                        case BlockingJustification.Middle:
                            topStrapAccessoryBlockingProperties = new Daldaren.Shared.DisplayProperties.Wall.Blocking.AccessoryBlockingProperties(topStrapAccessoryBlockingProperties, BlockingJustification.Middle);
                            topOfOpeningAssemblyLocation = new LineSeg(new FPoint(topStrapLeft, (topRegionTop + topRegionBottom) / 2.0f), new FPoint(topStrapRight, (topRegionTop + topRegionBottom) / 2.0f));
                            break;
                        case BlockingJustification.Bottom:
                            topStrapAccessoryBlockingProperties = new Daldaren.Shared.DisplayProperties.Wall.Blocking.AccessoryBlockingProperties(topStrapAccessoryBlockingProperties, BlockingJustification.Bottom);
                            topOfOpeningAssemblyLocation = new LineSeg(new FPoint(topStrapLeft, topRegionBottom), new FPoint(topStrapRight, topRegionBottom));
                            break;
                    }

                    // For the Wall location this block runs after the justification switch and
                    // replaces its result. The line always goes to the band bottom with Bottom
                    // justification, whatever TopStrapBlockingJustification holds.
                    if (this.properties.OpeningStrapBlockingProperties.TopStrapBlockingLocation == TopStrapLocationEnum.Wall)
                    {
                        // Under the Truss configuration the line is raised by
                        // TopStrapVerticalOffset, so a band bottom of 96 with an offset of 6 gives
                        // y 102. Other configurations use the band bottom unchanged.
                        if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Truss))
                        {
                            float verticalOffset = this.properties.OpeningStrapBlockingProperties.TopStrapVerticalOffset;
                            topStrapAccessoryBlockingProperties = new Daldaren.Shared.DisplayProperties.Wall.Blocking.AccessoryBlockingProperties(topStrapAccessoryBlockingProperties,
                                                                                                                                         BlockingJustification.Bottom);
                            topOfOpeningAssemblyLocation = new LineSeg(new FPoint(topStrapLeft, topRegionBottom + verticalOffset), new FPoint(topStrapRight, topRegionBottom + verticalOffset));
                        }
                        else
                        {
                            topStrapAccessoryBlockingProperties = new Daldaren.Shared.DisplayProperties.Wall.Blocking.AccessoryBlockingProperties(topStrapAccessoryBlockingProperties,
                                                                                                                                         BlockingJustification.Bottom);
                            topOfOpeningAssemblyLocation = new LineSeg(new FPoint(topStrapLeft, topRegionBottom), new FPoint(topStrapRight, topRegionBottom));
                        }
                    }
                        
                    
                    // Passes the strap line, its properties and the caller's blocking regions to
                    // BlockFabricator.CreateBlocks; this method stores no result of its own.
                    BlockFabricator.CreateBlocks(blockingRegions, this, topOfOpeningAssemblyLocation, topStrapAccessoryBlockingProperties, false);
                }

                // A bottom strap is made only for a window that includes a sill, and it always
                // follows the sill regions. Unlike the top strap, there is no location choice and
                // no wall override.
                if (this.properties.OpeningStrapBlockingProperties.MinimumBottomStrapBlockingLength > 0.0f && this.properties.IncludeSill && this.ContainedRoughOpening.Properties.Type == RoughOpeningProperties.OpeningType.Window)
                {
                    Daldaren.Woodwall.Utilities.Region2DCollection bottomOfOpeningRegions = this.SillRegions;
                    // As with the top band, an empty sill collection leaves both bounds at 0.
                    if (bottomOfOpeningRegions.Count > 0)
                    {
                        bottomRegionTop = bottomOfOpeningRegions.TopMostY;
                        bottomRegionBottom = bottomOfOpeningRegions.BottomMostY;
                    }

                    // The bottom strap sets only the material selector before justification, so it
                    // never gets SpanAcrossStuds placement.
                    bottomStrapAccessoryBlockingProperties = new Daldaren.Shared.DisplayProperties.Wall.Blocking.AccessoryBlockingProperties(bottomStrapAccessoryBlockingProperties, this.properties.OpeningStrapBlockingProperties.StrapBlockingMaterialSelector);
                    bottomStrapLeft = kingStudStart - this.properties.OpeningStrapBlockingProperties.MinimumBottomStrapBlockingLength;
                    bottomStrapRight = kingStudEnd + this.properties.OpeningStrapBlockingProperties.MinimumBottomStrapBlockingLength;

                    // The same three justifications as the top strap apply here, measured on the
                    // sill band: top edge, average or bottom edge.
                    switch (this.properties.OpeningStrapBlockingProperties.BottomStrapBlockingJustification)
                    {
                        case BlockingJustification.Top:
                            bottomStrapAccessoryBlockingProperties = new Daldaren.Shared.DisplayProperties.Wall.Blocking.AccessoryBlockingProperties(bottomStrapAccessoryBlockingProperties, BlockingJustification.Top);
                            bottomOfOpeningAssemblyLocation = new LineSeg(new FPoint(bottomStrapLeft, bottomRegionTop), new FPoint(bottomStrapRight, bottomRegionTop));
                            break;
                        case BlockingJustification.Middle:
                            bottomStrapAccessoryBlockingProperties = new Daldaren.Shared.DisplayProperties.Wall.Blocking.AccessoryBlockingProperties(bottomStrapAccessoryBlockingProperties, BlockingJustification.Middle);
                            bottomOfOpeningAssemblyLocation = new LineSeg(new FPoint(bottomStrapLeft, (bottomRegionTop + bottomRegionBottom) / 2.0f), new FPoint(bottomStrapRight, (bottomRegionTop + bottomRegionBottom) / 2.0f));
                            break;
                        case BlockingJustification.Bottom:
                            bottomStrapAccessoryBlockingProperties = new Daldaren.Shared.DisplayProperties.Wall.Blocking.AccessoryBlockingProperties(bottomStrapAccessoryBlockingProperties, BlockingJustification.Bottom);
                            bottomOfOpeningAssemblyLocation = new LineSeg(new FPoint(bottomStrapLeft, bottomRegionBottom), new FPoint(bottomStrapRight, bottomRegionBottom));
                            break;
                    }
                    BlockFabricator.CreateBlocks(blockingRegions, this, bottomOfOpeningAssemblyLocation, bottomStrapAccessoryBlockingProperties, false);
                }
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Calculates the header top and bottom and returns the offset to apply to the header members.
        /// </summary>
        /// <param name="props">The props.</param>
        /// <param name="aboveOpeningRegions">The above opening regions.</param>
        private float CalculateHeaderTopAndBottom(Daldaren.Shared.DisplayProperties.OpeningAssemblyProperties props, Daldaren.Woodwall.Utilities.Region2DCollection aboveOpeningRegions)
        {
            // The offset stays 0 when no header is included, so shifting members by the returned
            // value then moves nothing.
            float headerOffset = 0.0f;

            if (props.IncludeHeader)
            {
                // Uses the parent's thickness when the parent is an IWoodWall, and otherwise a
                // fixed default distance converted from inches to internal units. The member
                // cross-sections below are computed for this thickness.
                float wallThickness = this.Parent is IWoodWall ? ((ISimpleWall)(this.Parent as IWoodWall)).Thickness : UnitsFactory.DefaultInstance.DistanceToInternal(0.29166666f, Daldaren.Shared.Units.LengthUnits.Inches);
                HeaderStylePropertiesBase hsBase = this.Properties.HeaderStyleProps;
                Hashtable htMembers = new Hashtable();
                // For any other header style type the table stays empty, and the header bounds
                // then fall back to the region limits.
                if (this.Properties.HeaderStyleProps is HeaderStyleProperties)
                {
                    htMembers = (hsBase as HeaderStyleProperties).GetMemberCrossSections
                    (
                    wallThickness,
                    props.HeaderMaterial,
                    props.FillerMaterial,
                    this.parentWall.Materials.BlockMaterialPicker,
                    props.HeaderCapMaterial,
                    props.HeaderSillMaterial,
                    this.FacilityAccessor.FacilityID
                    );
                }
                // The lowest region top and the highest region bottom bound the band that all
                // regions share. The header is placed against one edge of that band.
                float aboveOpeningRegionsTopLimit = aboveOpeningRegions.FindLowestTopOfRegions();
                float aboveOpeningRegionsBottomLimit = aboveOpeningRegions.FindHighestBottomOfRegions();

                // Starting from the extreme float values lets the loop keep the highest member top
                // and the lowest member bottom. For example, rectangles spanning 0–1.5 and
                // 1.5–11.25 give a top of 11.25 and a bottom of 0.
                float headerTop = float.MinValue;
                float headerBottom = float.MaxValue;
                // Hashtable enumeration order is unspecified, but only the maximum and minimum are
                // kept, so the order does not change the result.
                foreach (HeaderStyleMemberProperties memberProps in htMembers.Keys)
                {
                    FRect memberRect = htMembers[memberProps] as FRect;
                    if (memberRect.Top > headerTop)
                    {
                        headerTop = memberRect.Top;
                    }
                    if (memberRect.Bottom < headerBottom)
                    {
                        headerBottom = memberRect.Bottom;
                    }
                }
                // The sentinels survive only when the table had no members, and the header then
                // spans the region band.
                if (headerTop == float.MinValue)
                {
                    headerTop = aboveOpeningRegionsTopLimit;
                }
                if (headerBottom == float.MaxValue)
                {
                    headerBottom = aboveOpeningRegionsBottomLimit;
                }
                // This thickness covers the style members only; cap and sill widths are added
                // separately in each branch.
                float headerThickness = headerTop - headerBottom;
                // The top placement is used only for an interior-located header whose top would
                // still fall under the regions' top limit, within tolerance. That top is measured
                // as wall bottom plus rough opening top height plus thickness. Every other header
                // goes to the bottom branch.
                if (props.HeaderLocation == Daldaren.Shared.DisplayProperties.MemberWallFacingSide.Interior &&
                    (((IWall)this.parentWall).BottomHeightLocal() + roughOpening.Properties.RoughOpeningTopHeight + headerThickness) < (aboveOpeningRegionsTopLimit + Daldaren.Shared.Units.ToleranceDistance))
                {
                    // Primary, fits below
                    float headerNewTop = aboveOpeningRegionsTopLimit - this.Properties.HeaderOffset;
                    // Example: a region top limit of 100, HeaderOffset 0, members spanning 0 to
                    // 11.25 and a 1.5 cap give an offset of 100 − 11.25 − 1.5 = 87.25. The members
                    // then sit at 87.25–98.5, with the cap filling 98.5–100.
                    headerOffset = headerNewTop - headerTop;
                    if (this.properties.IncludeHeaderCap)
                    {
                        headerOffset -= CommonWallUtilities.GetMaterialWidth(this.Properties.HeaderCapMaterial.SelectedInstanceMaterial);
                    }
                    // HeaderBottom lies below the new top by thickness, cap and sill. Adding a 1.5
                    // sill to the example above gives 100 − 11.25 − 1.5 − 1.5 = 85.75, with the
                    // sill at 85.75–87.25.
                    float headerNewBottom = headerNewTop - headerThickness;
                    if (this.properties.IncludeHeaderCap)
                    {
                        headerNewBottom -= CommonWallUtilities.GetMaterialWidth(this.Properties.HeaderCapMaterial.SelectedInstanceMaterial);
                    }
                    if (this.properties.IncludeHeaderSill)
                    {
                        headerNewBottom -= CommonWallUtilities.GetMaterialWidth(this.Properties.HeaderSillMaterial.SelectedInstanceMaterial);
                    }
                    this.HeaderBottom = headerNewBottom;
                    this.HeaderTop = headerNewTop;
                }
                else
                {
                    // Too tall to fit along bottom or Secondary placement
                    float headerNewBottom = aboveOpeningRegionsBottomLimit + this.Properties.HeaderOffset;
                    // Example: a region bottom limit of 82, HeaderOffset 0, members starting at 0
                    // and a 1.5 sill give an offset of 83.5. The members then start right above
                    // the sill.
                    headerOffset = headerNewBottom - headerBottom;
                    if (this.properties.IncludeHeaderSill)
                    {
                        headerOffset += CommonWallUtilities.GetMaterialWidth(this.Properties.HeaderSillMaterial.SelectedInstanceMaterial);
                    }
                    // HeaderTop adds thickness, cap and sill to the new bottom. Continuing the
                    // example with 11.25 of members and a 1.5 cap gives 82 + 11.25 + 1.5 + 1.5 =
                    // 96.25, with the cap at 94.75–96.25.
                    float headerNewTop = headerNewBottom + headerThickness;
                    if (this.properties.IncludeHeaderCap)
                    {
                        headerNewTop += CommonWallUtilities.GetMaterialWidth(this.Properties.HeaderCapMaterial.SelectedInstanceMaterial);
                    }
                    if (this.properties.IncludeHeaderSill)
                    {
                        headerNewTop += CommonWallUtilities.GetMaterialWidth(this.Properties.HeaderSillMaterial.SelectedInstanceMaterial);
                    }
                    this.HeaderBottom = headerNewBottom;
                    this.HeaderTop = headerNewTop;
                }
            }
            else
            {
                // Without a header, both bounds collapse onto the highest region bottom, giving a
                // zero-height header.
                float regionTopEdge = aboveOpeningRegions.FindHighestBottomOfRegions();

                this.HeaderBottom = regionTopEdge;
                this.HeaderTop = regionTopEdge;
            }

            return headerOffset;
        }

        /// <summary>
        /// Adjusts the header horizontal members lengths.
        /// </summary>
        /// <param name="props">The props.</param>
        /// <param name="hdrStart">The HDR start.</param>
        /// <param name="hdrEnd">The HDR end.</param>
        private void AdjustHeaderHorizontalMembersLengths(Daldaren.Shared.DisplayProperties.OpeningAssemblyProperties props, float hdrStart, float hdrEnd, float assemblyMembersOffset)
        {
            // HeaderTop must already be set, for example by CalculateHeaderTopAndBottom. It is the
            // y given to the cap below.
            float headerTop = this.HeaderTop;

            float wallThickness = this.Parent is IWoodWall ? ((ISimpleWall)(this.Parent as IWoodWall)).Thickness : UnitsFactory.DefaultInstance.DistanceToInternal(0.29166666f, Daldaren.Shared.Units.LengthUnits.Inches);
            HeaderStylePropertiesBase hsBase = this.Properties.HeaderStyleProps;
            // This returns before the cap is updated too, so other header style types get no
            // horizontal member updates at all.
            if (!(hsBase is HeaderStyleProperties))
            {
                return;
            }

            // Uses the same cross-section call and arguments as FabricateHeaderAssembly, so both
            // methods lay the members out from the same rectangles.
            Hashtable htMembers = (hsBase as HeaderStyleProperties).GetMemberCrossSections
                (
                wallThickness,
                props.HeaderMaterial,
                props.FillerMaterial,
                this.parentWall.Materials.BlockMaterialPicker,
                props.HeaderCapMaterial,
                props.HeaderSillMaterial,
                this.FacilityAccessor.FacilityID
                );

            // Update the horizontal members
            if (this.properties.IncludeHeaderCap)
            {
                // The cap runs along the full hdrStart–hdrEnd span as a single ply, with the edge
                // flag set and no width limit.
                this.UpdateHorizontalMembers(this.Header, this.Properties.HeaderCapMaterial, MemberType.Cap,
                                                hdrStart, hdrEnd, headerTop, true, 1, float.MaxValue);
            }

            foreach (HeaderStyleMemberProperties memberProps in htMembers.Keys)
            {
                FRect memberRect = htMembers[memberProps] as FRect;
                // assemblyMembersOffset moves each cross-section top from the style's own layout
                // to its height in the wall; CalculateHeaderTopAndBottom returns an offset of this
                // kind.
                float yValue = memberRect.Top + assemblyMembersOffset;
                bool edgeMember = memberProps.OnEdgeMember;
                MemberType memberType = memberProps.HeaderMemberType;
                // The Fixed material method uses the style member's own material; any other method
                // lets DynamicMaterialOfType choose by member type.
                Daldaren.Materials.MaterialSelectionBase material = (memberProps.MaterialMethod == HeaderStyleMemberMaterialMethod.Fixed ? memberProps.Material : DynamicMaterialOfType(memberProps.Type));

                // Look out for custom Backer lengths
                float beamStart = hdrStart;
                float beamEnd = hdrEnd;
                // Visible spacers pass their cross-section height as the width limit and are never
                // edge members. All other members pass float.MaxValue.
                if (memberProps.Type == HeaderStyleMemberType.VISIBLE_SPACER)
                {
                    beamStart = hdrStart;
                    beamEnd = hdrEnd;
                    float memberWidth = memberRect.Top - memberRect.Bottom;
                    this.UpdateHorizontalMembers(this.Header, material, memberType,
                                                    beamStart, beamEnd, yValue, false, material.SelectedMaterialPly, memberWidth);
                }
                else if (memberType == MemberType.Backer)
                {
                    beamStart = hdrStart;
                    beamEnd = hdrEnd;
                    // Only backers can change their span: ResetBackerLength adjusts start and end
                    // by reference, starting from the full header span.
                    OpeningsUtilities.ResetBackerLength(this, ref beamStart, ref beamEnd);
                    this.UpdateHorizontalMembers(this.Header, material, memberType,
                                                    beamStart, beamEnd, yValue, edgeMember, material.SelectedMaterialPly, float.MaxValue);
                }
                else
                {
                    // Unlike FabricateHeaderAssembly, updates pass no reductions and no x offset.
                    this.UpdateHorizontalMembers(this.Header, material, memberType,
                                                    hdrStart, hdrEnd, yValue, edgeMember, material.SelectedMaterialPly, float.MaxValue);
                }
            }
        }

        /// <summary>
        /// Fabricates the header assembly members (header sill, cap and header style members).
        /// </summary>
        /// <param name="props">The props.</param>
        /// <param name="aboveOpeningRegions">The above opening regions.</param>
        /// <param name="hdrStart">The HDR start.</param>
        /// <param name="hdrEnd">The HDR end.</param>
        private void FabricateHeaderAssembly(Daldaren.Shared.DisplayProperties.OpeningAssemblyProperties props,
                                            Daldaren.Woodwall.Utilities.Region2DCollection aboveOpeningRegions, float hdrStart, float hdrEnd, float assemblyMembersOffset)
        {
            float headerTop = this.HeaderTop;

            // Nothing is built without an included header, when the regions are null or empty, or
            // for another header style type. HeaderTop is read before this check.
            if (!props.IncludeHeader || aboveOpeningRegions == null || aboveOpeningRegions.Count == 0 ||
                !(this.Properties.HeaderStyleProps is HeaderStyleProperties))
            {
                return;
            }
            IHeader newHeader = this.Header;
            float wallThickness = this.Parent is IWoodWall ? ((ISimpleWall)(this.Parent as IWoodWall)).Thickness : UnitsFactory.DefaultInstance.DistanceToInternal(0.29166666f, Daldaren.Shared.Units.LengthUnits.Inches);
            Hashtable htMembers = (this.Properties.HeaderStyleProps as HeaderStyleProperties).GetMemberCrossSections
                (
                wallThickness,
                props.HeaderMaterial,
                props.FillerMaterial,
                this.parentWall.Materials.BlockMaterialPicker,
                props.HeaderCapMaterial,
                props.HeaderSillMaterial,
                this.FacilityAccessor.FacilityID
                );

            // Clearing both extra-member arrays first means a rebuild does not keep arrays from an
            // earlier run. They are assigned again below only when a sill or cap is included.
            WoodWallHeader woodWallHeader = newHeader as WoodWallHeader;
            if (woodWallHeader != null)
            {
                woodWallHeader.ExtraSillMembers = null;
                woodWallHeader.ExtraCapMembers = null;
            }

            // Every member built here uses no reduction.
            MemberReduction reductions = MemberReduction.None;
            if (this.properties.IncludeHeaderSill)
            {
                // The sill is built before the cap and style members, and it places itself from
                // HeaderBottom.
                this.FabricateHeaderSill();
            }

            if (this.properties.IncludeHeaderCap)
            {
                // The cap takes HeaderTop as its y, zero x offset, edge flag set, one ply and no
                // width limit. The returned array is kept on the header as its extra cap members.
                IWoodWallMember[] extraCapMembersArray = this.CreateHorizontalMembers(this, newHeader, this.Properties.HeaderCapMaterial, MemberType.Cap, reductions,
                                                                                        hdrStart, hdrEnd, headerTop, 0.0f, true, 1,
                                                                                        float.MaxValue, 0.0f);
                (newHeader as WoodWallHeader).ExtraCapMembers = extraCapMembersArray;
            }

            foreach (HeaderStyleMemberProperties memberProps in htMembers.Keys)
            {
                FRect memberRect = htMembers[memberProps] as FRect;
                float yValue = memberRect.Top + assemblyMembersOffset;
                // The rectangle's left edge becomes the x offset, a value
                // AdjustHeaderHorizontalMembersLengths does not pass when updating.
                float xOffset = memberRect.Left;
                bool edgeMember = memberProps.OnEdgeMember;
                MemberType memberType = memberProps.HeaderMemberType;
                Daldaren.Materials.MaterialSelectionBase material = (memberProps.MaterialMethod == HeaderStyleMemberMaterialMethod.Fixed ? memberProps.Material : DynamicMaterialOfType(memberProps.Type));

                // Look out for custom Backer lengths
                float beamStart = hdrStart;
                float beamEnd = hdrEnd;
                // Same three cases as the update path: visible spacers are limited to their
                // cross-section height and never edge members, backers get a reset span, and all
                // others run the full span.
                if (memberProps.Type == HeaderStyleMemberType.VISIBLE_SPACER)
                {
                    beamStart = hdrStart;
                    beamEnd = hdrEnd;
                    float memberWidth = memberRect.Top - memberRect.Bottom;
                    this.CreateHorizontalMembers(this, newHeader, material, memberType, reductions, 
                                                    beamStart, beamEnd, yValue, xOffset, false, material.SelectedMaterialPly, memberWidth, 0f);
                }
                else if (memberType == MemberType.Backer)
                {
                    beamStart = hdrStart;
                    beamEnd = hdrEnd;
                    // ResetBackerLength may shorten or move the backer's span, which starts out as
                    // the full header span.
                    OpeningsUtilities.ResetBackerLength(this, ref beamStart, ref beamEnd);
                    this.CreateHorizontalMembers(this, newHeader, material, memberType, reductions, 
                                                    beamStart, beamEnd, yValue, xOffset, edgeMember, material.SelectedMaterialPly, float.MaxValue, 0f);
                }
                else
                {
                    this.CreateHorizontalMembers(this, newHeader, material, memberType, reductions, 
                                                    beamStart, beamEnd, yValue, xOffset, edgeMember, material.SelectedMaterialPly, float.MaxValue, 0f);
                }
            }
        }

        /// <summary>
        /// Fabricates the header sill members.
        /// </summary>
        private void FabricateHeaderSill()
        {
            // Whether the header is a truss header decides the sill's base height, its parent
            // container and whether the array is stored on the header.
            bool isTrussHeader = this.Header is WoodWallTrussHeader;
            OpeningStartEndMeasurement openingStartEndMeasure = OpeningStartEndMeasurement.RoughOpening;
            // Checking This for the Run Over Jacks property.
            if (this.Properties.RunHeaderSillOverJacks)
            {
                // With RunHeaderSillOverJacks the sill spans the header extents; otherwise it
                // spans the rough opening.
                openingStartEndMeasure = OpeningStartEndMeasurement.HeaderExtents;
            }
            IHeader newHeader = this.Header;
            float headerSillStart, headerSillEnd;
            this.GetAllOpeningsStartEnd(openingStartEndMeasure, out headerSillStart, out headerSillEnd);

            // The y is the sill's top, one material width above its base, matching how the cap
            // gets HeaderTop. For example, HeaderBottom 85.75 and a 1.5 sill give 87.25, so the
            // sill fills 85.75–87.25.
            float headerSillYValue = (isTrussHeader ? GetTopOfRoughOpening(ParentWall as CommonWall) : this.HeaderBottom) + CommonWallUtilities.GetMaterialWidth(this.properties.HeaderSillMaterial.SelectedInstanceMaterial);

            // A truss header's sill is parented to this assembly; otherwise it is parented to the
            // header.
            var parent = isTrussHeader ? (Daldaren.ServiceInterfaces.IEntityContainer) this : newHeader;

            var extraSillMembers = this.CreateHorizontalMembers(this, parent, this.properties.HeaderSillMaterial, MemberType.Sill,
                                                                MemberReduction.None, headerSillStart, headerSillEnd, headerSillYValue, 0.0f, true, 1, float.MaxValue, 0f);
            
            // Only a non-truss header keeps the sill array as ExtraSillMembers.
            if (!isTrussHeader)
                (newHeader as WoodWallHeader).ExtraSillMembers = extraSillMembers;
        }

        /// <summary>
        /// Builds the filler bottom nailer members, one for each ply.
        /// Not using MaterialProjection since this is always used to operat as a Spacer and never as a Backer.
        /// </summary>
        /// <param name="fillerBottomNailerFabricationInfo">The filler bottom nailer fabrication info.</param>
        private void FabricateFillerBottomNailer(FillerNailerFabricationInfo fillerBottomNailerFabricationInfo)
        {
            // Members are stacked downward from the info's top, with each new member starting at
            // the previous one's bottom.
            float currentTop = fillerBottomNailerFabricationInfo.top;
            bool isWoodTruss = ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.WoodTruss);
            // The loop runs once per ply, from the highest ply down to 1, and creates nothing when
            // ply is below 1.
            for (int fillerPlyCount = fillerBottomNailerFabricationInfo.ply; fillerPlyCount >= 1; fillerPlyCount--)
            {
                int fillerBottomNailerPlyNumber;
                // The material is looked up by actual ply number only under the WoodTruss
                // configuration; otherwise every ply uses the ply 1 material.
                if (isWoodTruss == false)
                {
                    fillerBottomNailerPlyNumber = 1;
                }
                else
                {
                    fillerBottomNailerPlyNumber = fillerPlyCount;
                }

                MemberReduction reductions = MemberReduction.None;

                Materials.MaterialSelectionBase material = fillerBottomNailerFabricationInfo.FillerNailerMultiPlyMaterialMap.GetPlyMaterial(fillerBottomNailerPlyNumber);
                float fillerBottomNailerBottom;

                // Each member is created with ply argument 1 and a flat slope; the out value
                // returns its bottom.
                CreateFillerBottomNailerMember(this, fillerBottomNailerFabricationInfo, material, reductions, currentTop, 1, slopeAngle: 0, out fillerBottomNailerBottom);

                // Example: two plies from a top of 90, each 1.5 deep, give members at 88.5–90 and
                // 87–88.5.
                currentTop = fillerBottomNailerBottom;
            }
        }

        /// <summary>
        /// Creates the horizontal member.  Assumes the member as MemberType.Spacer. Not using MaterialProjection -- 
        /// since this is alays set and used as a Spacer .
        /// </summary>
        /// <param name="openingAssembly">The opening assembly.</param>
        /// <param name="fillerBottomNailerFabricationInfo">The filler bottom nailer fabrication info.</param>
        /// <param name="fillerBottomNailerMaterial">The filler bottom nailer material.</param>
        /// <param name="reductions">The reductions.</param>
        /// <param name="top">The top.</param>
        /// <param name="ply">The ply.</param>
        /// <param name="slopeAngle">The slope angle.</param>
        /// <param name="bottom">The bottom of the new member XPoint.y.</param>
        private static void CreateFillerBottomNailerMember(OpeningAssembly openingAssembly,
            FillerNailerFabricationInfo fillerBottomNailerFabricationInfo, Materials.MaterialSelectionBase fillerBottomNailerMaterial, MemberReduction reductions, float top, int ply, float slopeAngle, out float bottom)
        {
            // Span and projection side come straight from the fabrication info; only the vertical
            // placement is passed in.
            float start = fillerBottomNailerFabricationInfo.start;
            float end = fillerBottomNailerFabricationInfo.end;
            bool materialProjectionPrimarySide = fillerBottomNailerFabricationInfo.materialProjectionPrimarySide;

            MemberType fillerBottomNailerMemberType = MemberType.Spacer;

            float bottomY, width;
            Daldaren.Shared.DisplayProperties.OrientationModification modif = Daldaren.Shared.DisplayProperties.OrientationModification.StandardOrientation;

            // CalculateThinnedDimensions supplies the member's width and its vertical depth for
            // standard orientation.
            Daldaren.Shared.DisplayProperties.WallMemberProperties.CalculateThinnedDimensions(fillerBottomNailerMaterial, modif, out width, out bottomY);
            // The bottom is set before the member is created, so callers get it even when no
            // member is made; for example, top 90 and depth 1.5 give 88.5.
            bottom = top - bottomY;

            IWoodWallMember newMember = CreateHorizontalMember(openingAssembly, ply, start, end, top, bottom, bottomY, width, fillerBottomNailerMaterial, modif, reductions,
                                                                                materialProjectionPrimarySide, slopeAngle, fillerBottomNailerMemberType);

            // Ripping applies only when a member was created and RipFillerBottomNailer is set, and
            // it uses the computed width.
            if (newMember != null && openingAssembly.Properties.RipFillerBottomNailer == true)
            {
                ModifyFillerBottomNailer(newMember, openingAssembly, width);
            }
        }
        #endregion
        #endregion
    }
}
