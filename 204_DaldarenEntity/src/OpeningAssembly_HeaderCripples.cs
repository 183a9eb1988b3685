/*
 * Creates the framing members for the header cripple region of an opening assembly from a
 * precomputed HeaderCrippleAssemblyFabricationInfo. FabricateHeaderCrippleAssembly works in a
 * fixed order: header nailers and end cripples when header regions exist, end cripples of the
 * extra region, intermediate header cripples placed by the layout setting, and then the header and
 * extra pads. CreateHeaderCrippleMember places one intermediate cripple at a horizontal location,
 * and CalculateHeaderCrippleBottom can raise a cripple's bottom above the header backer.
 * FabricatePad stacks void-fill planks across a pad region. Every member is created on this
 * assembly, using its Properties, AvailableRegions and parentWall.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Entity;
using LormeNix.Geometry.Objects;
using LormeNix.Geometry.Utilities;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Geometry;
using LormeNix.Infrastructure.Persistence.DataStore;
using LormeNix.Materials.ModelAccess;
using LormeNix.Members.Enumerations;
using LormeNix.Members.Interfaces;
using LormeNix.ModeledWall.Interface;
using LormeNix.Settings;
using LormeNix.Shared.Common.Utilities;
using LormeNix.TrussBase.Interfaces;
using LormeNix.WoodWall.Utilities;
using Daldaren.Commonwall.Utilities;
using Daldaren.Common.ErrorLogs;
using Daldaren.Entity.OpeningFabrication;
using Daldaren.Entity.Setting;
using Daldaren.Infrastructure.Base.Exceptions;
using Daldaren.Infrastructure.Entity.CommonwallEngineering.Commonwall;
using Daldaren.Interfaces;
using Daldaren.Member;
using Daldaren.Members.Interfaces;
using Daldaren.Messaging;
using Daldaren.Services.Messaging.CollaborationModel.Messages;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Entity;
using Daldaren.ServiceInterfaces.Entity.Wood;
using Daldaren.ServiceInterfaces.Entity.WoodWall;
using Daldaren.ServiceInterfaces.FabricatedItems;
using Daldaren.ServiceInterfaces.Foundation.Serialization;
using Daldaren.ServiceInterfaces.MessageProtocol;
using Daldaren.ServiceInterfaces.WoodEng;
using Daldaren.Shared;
using Daldaren.Shared.Common.Conversions;
using Daldaren.Shared.Common.Enums;
using Daldaren.Shared.Common.Utilities;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Enumerations;
using Daldaren.Shared.Messaging.Messages;

namespace Daldaren.Entity
{
    /// <summary>
    /// Organizational component for an opening
    /// </summary>
    public partial class OpeningAssembly : WoodWallComponentEntity, IOpeningAssembly
    {
        #region Fabrication

        /// <summary>
        /// Fabricates the header cripple assembly.
        /// </summary>
        /// <param name="info">The header cripple assembly fabrication info.</param>
        private void FabricateHeaderCrippleAssembly(HeaderCrippleAssemblyFabricationInfo info)
        {
            // The header properties supply the top nailer size and minimum cripple length for
            // every intermediate cripple created below.
            OpeningAssemblyProperties hdrProps = info.mainHdrProps;
            float actualLength;

            // Nailers and end cripples of the header region are made only when header regions
            // exist; the extra-region cripples, intermediate cripples and pads below are each
            // gated on their own.
            if (!info.regionsToFabricateHdrCrippleAssemblyHeader.IsEmpty())
            {
                //Add the header nailer if it exists
                if (info.headerBtmNailerFabricationInfo.hasNailer)
                {
                    // The bottom nailer runs horizontally from start to end at the btmOrTop
                    // height, with the ply count from its fabrication info.
                    CreateHorizontalMembers(this,
                                            this,
                                            info.headerBtmNailerFabricationInfo.mat,
                                            MemberType.BottomNailer,
                                            MemberReduction.Uniform,
                                            info.headerBtmNailerFabricationInfo.start,
                                            info.headerBtmNailerFabricationInfo.end,
                                            info.headerBtmNailerFabricationInfo.btmOrTop,
                                            0,
                                            true,
                                            info.headerBtmNailerFabricationInfo.ply);
                }

                //Add the header nailer if it exists
                if (info.headerTopNailerFabricationInfo.hasNailer)
                {
                    // The top nailer is built the same way as the bottom nailer, from its own
                    // fabrication info.
                    CreateHorizontalMembers(this,
                                            this,
                                            info.headerTopNailerFabricationInfo.mat,
                                            MemberType.TopNailer,
                                            MemberReduction.Uniform,
                                            info.headerTopNailerFabricationInfo.start,
                                            info.headerTopNailerFabricationInfo.end,
                                            info.headerTopNailerFabricationInfo.btmOrTop,
                                            0,
                                            true,
                                            info.headerTopNailerFabricationInfo.ply);
                }


                //Do not create a cripple at the endpoint in the header region IF we are doing extra pad.
                //Instead, of a cripple, we need to span the gap created between the header and the pad with additional pad material.
                //Remember that $Opening$ fills the gap if we are distributing but we need to fill the gap if this stack is
                //by itself.
                if (info.headerStartmostCrippleFabricationInfo.createCripple)
                {
                    //The first cripple doesn't need to add the height of the header nailer.
                    //The particular cripple needs to be created depending on if the header cripple or extra cripple needs
                    //to be created.
                    if (!info.regionsToFabricateHdrCrippleAssemblyExtra.IsEmpty() || info.headerTopNailerFabricationInfo.hasNailer)
                    {

                        // When an extra region exists or a top nailer is present, the cripple is
                        // given an explicit top from its info, so it runs between the adjusted
                        // bottom and that top. Its minimum length is 0, unlike intermediate
                        // cripples, which use MinimumHeaderCrippleLength.
                        CreateMembersBtmToTop(info.headerStartmostCrippleFabricationInfo.mat,
                                              MemberType.VerticalHeaderCripple,
                                              info.headerStartmostCrippleFabricationInfo.start,
                                              info.headerStartmostCrippleFabricationInfo.ply,
                                              CalculateHeaderCrippleBottom(info,info.headerStartmostCrippleFabricationInfo.bottom),
                                              info.headerStartmostCrippleFabricationInfo.top,
                                              0f,
                                              0f,
                                              out actualLength,
                                              0f);

                    }
                    else
                    {
                        // No top is passed here, so CreateMembersFromBtmHeight works out the
                        // height from the adjusted bottom alone.
                        CreateMembersFromBtmHeight(info.headerStartmostCrippleFabricationInfo.mat,
                                                   MemberType.VerticalHeaderCripple,
                                                   info.headerStartmostCrippleFabricationInfo.start,
                                                   info.headerStartmostCrippleFabricationInfo.ply,
                                                   CalculateHeaderCrippleBottom(info,info.headerStartmostCrippleFabricationInfo.bottom),
                                                   out actualLength,
                                                   0f);
                    }
                }

                // The endmost cripple follows the same two-way choice as the startmost cripple,
                // using its own fabrication info.
                if (info.headerEndmostCrippleFabricationInfo.createCripple)
                {
                    //The first cripple doesn't need to add the height of the header nailer.
                    //The particular cripple needs to be created depending on if the header cripple or extra cripple needs
                    //to be created.
                    if (!info.regionsToFabricateHdrCrippleAssemblyExtra.IsEmpty() || info.headerTopNailerFabricationInfo.hasNailer)
                    {

                        CreateMembersBtmToTop(info.headerEndmostCrippleFabricationInfo.mat,
                                              MemberType.VerticalHeaderCripple,
                                              info.headerEndmostCrippleFabricationInfo.start,
                                              info.headerEndmostCrippleFabricationInfo.ply,
                                              CalculateHeaderCrippleBottom(info,info.headerEndmostCrippleFabricationInfo.bottom),
                                              info.headerEndmostCrippleFabricationInfo.top,
                                              0f,
                                              0f,
                                              out actualLength,
                                              0f);

                    }
                    else
                    {
                        CreateMembersFromBtmHeight(info.headerEndmostCrippleFabricationInfo.mat,
                                                   MemberType.VerticalHeaderCripple,
                                                   info.headerEndmostCrippleFabricationInfo.start,
                                                   info.headerEndmostCrippleFabricationInfo.ply,
                                                   CalculateHeaderCrippleBottom(info,info.headerEndmostCrippleFabricationInfo.bottom),
                                                   out actualLength,
                                                   0f);
                    }
                }
            }
            //Fabricate the extra pad
            if (!info.regionsToFabricateHdrCrippleAssemblyExtra.IsEmpty())
            {
                //Cripples should always be created
                if (info.extraStartmostCrippleFabricationInfo.createCripple)
                {
                    // Extra-region cripples use their bottom as given and do not go through
                    // CalculateHeaderCrippleBottom, so the header backer offset never applies to
                    // them.
                    CreateMembersFromBtmHeight(info.extraStartmostCrippleFabricationInfo.mat,
                                               MemberType.VerticalHeaderCripple,
                                               info.extraStartmostCrippleFabricationInfo.start,
                                               info.extraStartmostCrippleFabricationInfo.ply,
                                               info.extraStartmostCrippleFabricationInfo.bottom,
                                               out actualLength,
                                               0f);
                }

                // The endmost extra cripple mirrors the startmost one and is controlled only by
                // its own createCripple flag.
                if (info.extraEndmostCrippleFabricationInfo.createCripple)
                {
                    CreateMembersFromBtmHeight(info.extraEndmostCrippleFabricationInfo.mat,
                                               MemberType.VerticalHeaderCripple,
                                               info.extraEndmostCrippleFabricationInfo.start,
                                               info.extraEndmostCrippleFabricationInfo.ply,
                                               info.extraEndmostCrippleFabricationInfo.bottom,
                                               out actualLength,
                                               0f);
                }
            }


            //Create header cripples
            HeaderCripplesFabricationInfo hdrCrippleInfo = info.headerCripplesFabricationInfo;
            // Intermediate cripples fill the span between startMost and endMost, in addition to
            // any end cripples created above.
            if (hdrCrippleInfo.createCripples)
            {
                // The layout comes from this assembly's Properties, while sizes and the minimum
                // length come from hdrProps (info.mainHdrProps).
                CrippleLayoutEnum hdrLayout = Properties.HeaderCrippleLayout;

                if (hdrLayout == CrippleLayoutEnum.EqualSpaced || hdrLayout == CrippleLayoutEnum.EqualSpaced)
                {
                    //Start from left to right
                    float location = FindIntermediateCrippleStartLocation(hdrCrippleInfo.startMost,
                                                                          hdrCrippleInfo.endMost,
                                                                          hdrCrippleInfo.spacing,
                                                                          hdrCrippleInfo.width,
                                                                          hdrLayout,
                                                                          true);

                    // A cripple is placed only when its whole width fits before endMost. For
                    // example, with startMost 0, endMost 48, spacing 16, width 1.5 and a start
                    // location of 0, cripples go at 0, 16 and 32; the next step at 48 gives 49.5 >
                    // 48, so the loop stops.
                    while (location + hdrCrippleInfo.width <= hdrCrippleInfo.endMost)
                    {
                        // The start location can fall left of startMost; those steps make no
                        // cripple but still advance by the spacing.
                        if (location >= hdrCrippleInfo.startMost)
                        {
                            CreateHeaderCrippleMember(info, hdrProps, location);
                        }
                        location += hdrCrippleInfo.spacing;
                    }
                }
                else if (hdrLayout == CrippleLayoutEnum.EqualCenterOut)
                {
                    //Start at the center
                    float ofcMeasurementReference;

                    // Center-out placement starts from the location this helper returns and only
                    // steps rightward from there.
                    float location = FindCenterOutCrippleStartLocation(hdrCrippleInfo.startMost, hdrCrippleInfo.endMost, hdrCrippleInfo.width, hdrCrippleInfo.spacing, out ofcMeasurementReference);
                    // The threshold is the last left-edge position at which a cripple fits. The
                    // loop uses a strict less-than, so a cripple whose left edge lands exactly on
                    // it is not made; for example, endMost 48 and width 1.5 give a threshold of
                    // 46.5.
                    float threshold = hdrCrippleInfo.endMost - hdrCrippleInfo.width;

                    // Unlike the equal-spaced loop, this loop does not check locations against
                    // startMost.
                    while (location < threshold)
                    {
                        CreateHeaderCrippleMember(info, hdrProps, location);
                        location += hdrCrippleInfo.spacing;
                    }
                }
                else if (hdrLayout == CrippleLayoutEnum.EqualLeftAndRight)
                {
                    // rightEdge is the greatest left-edge position at which a cripple still fits
                    // inside endMost.
                    float rightEdge = hdrCrippleInfo.endMost - hdrCrippleInfo.width;

                    //Strange condition to ensure strange behavior unaffected.
                    if (!ShareHeader && ContainedRoughOpening.Properties.Type == RoughOpeningProperties.OpeningType.PRO && hdrProps.IncludeSill
                        && hdrProps.SillCrippleLayout == CrippleLayoutEnum.EqualLeftAndRight &&
                        Math.Abs(GetCrippleSpacing(MemberType.SillCripple) - hdrCrippleInfo.spacing) < Units.ToleranceDistance)
                    {

                        //POs like WLS align their rough openings so that the sill cripple spaces line up with the header cripple spacing
                        //Because we need this region to be able to customize, we override the hdr layout to be like the sill. I.e. make it
                        //equal left and right rather than equal left to right
                        float sillDistToRight = 0, sillDistToLeft = 0;
                        // The left and right extents of the intermediate sill cripple area define
                        // the grid the header cripples are aligned to.
                        GetIntermediateSillCrippleAreaExtents(out sillDistToLeft, out sillDistToRight);

                        float intermediateCrippleSpacing;
                        // loc3 is the first grid position across the sill extents.
                        // intermediateCrippleSpacing is the spacing the helper derives, which may
                        // differ from the nominal header spacing.
                        float loc3 = FindEquallySpacedCrippleStartLocation(sillDistToLeft, sillDistToRight, hdrCrippleInfo.width, hdrCrippleInfo.spacing, out intermediateCrippleSpacing);

                        // This tests whether the first grid cripple's right edge is more than one
                        // nominal spacing from startMost. For example, startMost 0, loc3 20, width
                        // 1.5 and spacing 16 give 21.5 > 16.
                        if ((loc3 - hdrCrippleInfo.startMost + hdrCrippleInfo.width).IsGreaterThan(hdrCrippleInfo.spacing, Units.ToleranceDistance))
                        {
                            // If stepping back one grid spacing would land before startMost, a
                            // cripple is made at startMost itself to fill the gap. Otherwise loc3
                            // moves back one step so the loop creates that cripple; in the
                            // example, 20 - 16 = 4, which is not below 0, so loc3 becomes 4.
                            if ((loc3 - intermediateCrippleSpacing).IsLessThan(hdrCrippleInfo.startMost, Units.ToleranceDistance))
                            {
                                //must add a region at the beginning
                                CreateHeaderCrippleMember(info, hdrProps, hdrCrippleInfo.startMost);
                            }
                            else
                            {
                                //Move the loc3 back so that the loc3 gets created below
                                loc3 -= intermediateCrippleSpacing;
                            }
                        }
                        else
                        {
                            // A first grid position left of startMost is advanced one step so the
                            // first cripple lands inside the header region.
                            if (loc3 < hdrCrippleInfo.startMost)
                            {
                                //Do this because the while loop below will exit immediately if the loc3 is less than the start
                                //most. If this is case then that means the loc3 should at the very least account for hdr
                                //cripple spacing.
                                loc3 += intermediateCrippleSpacing;
                            }
                        }

                        // The loop stops at the smaller of the header's rightEdge and the sill
                        // area's right extent minus one width, which keeps cripples inside both
                        // regions.
                        float whileLoopRightThreshold = Math.Min(rightEdge, sillDistToRight - hdrCrippleInfo.width);

                        while (loc3 < whileLoopRightThreshold)
                        {
                            CreateHeaderCrippleMember(info, hdrProps, loc3);
                            loc3 += intermediateCrippleSpacing;
                        }

                        // loc3 - intermediateCrippleSpacing is the last loop position whenever the
                        // loop ran. If the header extends past the sill area and the gap from that
                        // position to endMost exceeds the nominal spacing, one more cripple is
                        // added. For example, with endMost 60, last cripple 36 and loc3 52, the
                        // gap is 24 > 16, so a cripple goes at 52.
                        if (hdrCrippleInfo.endMost > sillDistToRight && (hdrCrippleInfo.endMost - (loc3 - intermediateCrippleSpacing)).IsGreaterThan(hdrCrippleInfo.spacing,Units.ToleranceDistance))
                        {
                            //empty space between last created cripple and end most
                            if ((loc3 + hdrCrippleInfo.width).IsGreaterThan(hdrCrippleInfo.endMost, Units.ToleranceDistance))
                            {
                                //back up so that cripple is within allowable space.
                                loc3 = hdrCrippleInfo.endMost - hdrCrippleInfo.width;
                            }
                            // The final cripple is pulled back to endMost - width when its right
                            // edge would otherwise overhang endMost.
                            CreateHeaderCrippleMember(info, hdrProps, loc3);
                        }
                    }
                    else
                    {
                        float finalCrippleSpacing;

                        // In the ordinary case, cripples are equally spaced across
                        // startMost..endMost using the derived finalCrippleSpacing rather than the
                        // nominal spacing.
                        float leftLocation = FindEquallySpacedCrippleStartLocation(hdrCrippleInfo.startMost, hdrCrippleInfo.endMost, hdrCrippleInfo.width, hdrCrippleInfo.spacing, out finalCrippleSpacing);

                        // Placement continues while the left edge is below rightEdge, which keeps
                        // each cripple inside endMost.
                        while (leftLocation < rightEdge)
                        {
                            CreateHeaderCrippleMember(info, hdrProps, leftLocation);
                            leftLocation += finalCrippleSpacing;
                        }
                    }
                }
            }

            //Do pad fabrication if allowed
            if (info.headerPadFabricationInfo.createPad)
            {
                // Pads are built after all cripples and nailers. The header pad and the extra pad
                // each depend only on their own createPad flag.
                FabricatePad(info.headerPadFabricationInfo);
            }

            if (info.extraPadFabricationInfo.createPad)
            {
                FabricatePad(info.extraPadFabricationInfo);
            }
        }

        /// <summary>
        /// Creates one intermediate header cripple whose left edge is at currentLocation, using the
        /// shared headerCripplesFabricationInfo and the header's MinimumHeaderCrippleLength. It
        /// chooses between an explicit top and bottom-up creation depending on the top nailer.
        /// </summary>
        private void CreateHeaderCrippleMember(HeaderCrippleAssemblyFabricationInfo info, OpeningAssemblyProperties props, float currentLocation)
        {
            float actualLength;

            if (info.headerTopNailerFabricationInfo.hasNailer)
            {
                // The cripple's top comes from the highest available-region point at this x
                // position, less the top nailer thickness (material width times ply). For example,
                // a width of 1.5 with ply 2 lowers the top by 3.
                float topMost = AvailableRegions.GetTopMostPoint(currentLocation).Y;

                topMost -= CommonWallUtilities.GetMaterialWidth(props.HeaderCrippleTopNailerMaterial.SelectedInstanceMaterial) * props.HeaderCrippleTopNailerPly;

                CreateMembersBtmToTop(info.headerCripplesFabricationInfo.mat,
                                      MemberType.VerticalHeaderCripple,
                                      currentLocation,
                                      info.headerCripplesFabricationInfo.ply,
                                      CalculateHeaderCrippleBottom(info, info.headerCripplesFabricationInfo.bottom),
                                      topMost,
                                      0f,
                                      0f,
                                      out actualLength,
                                      props.MinimumHeaderCrippleLength);
            }
            else
            {
                // Without a top nailer no top is computed here; the called method takes the height
                // from the adjusted bottom.
                CreateMembersFromBtmHeight(info.headerCripplesFabricationInfo.mat,
                                           MemberType.VerticalHeaderCripple,
                                           currentLocation,
                                           info.headerCripplesFabricationInfo.ply,
                                           CalculateHeaderCrippleBottom(info, info.headerCripplesFabricationInfo.bottom),
                                           out actualLength,
                                           props.MinimumHeaderCrippleLength);
            }
        }

        /// <summary>
        /// Returns crippleBottom, raised by the header backer thickness plus its vertical offset
        /// only when the header has a backer ply fixed differently from the regular ply and the top
        /// plate depth covers the filler and header widths. Otherwise the value is returned
        /// unchanged.
        /// </summary>
        private float CalculateHeaderCrippleBottom(HeaderCrippleAssemblyFabricationInfo info, float crippleBottom)
        {
            // The cast to IStructuralWithNailingMember throws InvalidCastException if parentWall
            // does not implement it. The top plate's actual depth serves as the reference height.
            float fillerStudActualHeight = ((IStructuralWithNailingMember)parentWall).TopPlateMaterial.ActualDepth;

            bool fillerIsRotated = info.mainHdrProps.FillerCrippleMaterial.SelectedInstanceMaterial.IsRotated;
            // The filler's central width is its ply times its depth when rotated, or its width
            // otherwise. For example, 2 plies of a 1.5 width give 3.
            float fillerCentralWidth = info.mainHdrProps.FillerCrippleMaterial.SelectedMaterialPly * (fillerIsRotated ? CommonWallUtilities.GetMaterialDepth(info.mainHdrProps.FillerCrippleMaterial.SelectedInstanceMaterial) : CommonWallUtilities.GetMaterialWidth(info.mainHdrProps.FillerCrippleMaterial.SelectedInstanceMaterial));

            bool headerIsRotated = info.mainHdrProps.HeaderMaterial.SelectedInstanceMaterial.IsRotated;
            // The header's central width is computed the same way from the header material and its
            // ply count.
            float headerCentralWidth = info.mainHdrProps.HeaderMaterial.SelectedMaterialPly * (headerIsRotated ? CommonWallUtilities.GetMaterialDepth(info.mainHdrProps.HeaderMaterial.SelectedInstanceMaterial) : CommonWallUtilities.GetMaterialWidth(info.mainHdrProps.HeaderMaterial.SelectedInstanceMaterial));

            // This is true when the top plate depth covers the filler and header widths within
            // tolerance. For example, 5.5 - 3 - 1.5 = 1, which is greater than -tolerance, so it
            // is true.
            bool bottomPlateAccountedFor = fillerStudActualHeight - fillerCentralWidth - headerCentralWidth > (-Units.ToleranceDistance);

            HeaderStyleMemberProperties regularPly = null;
            HeaderStyleMemberProperties hdrBackerPly = null;
            // If several style entries share a type, the last one found is used.
            foreach (HeaderStyleMemberProperties styleProps in info.mainHdrProps.HeaderStyleProps)
            {
                if (styleProps.Type == HeaderStyleMemberType.HdrBackerPly)
                {
                    hdrBackerPly = styleProps;
                }
                else if (styleProps.Type == HeaderStyleMemberType.RegularPly)
                {
                    regularPly = styleProps;
                }
            }

            // The backer thickness is read as ActualWidth when the picked backer material is
            // rotated, and as ActualDepth otherwise.
            float actualHdrBackerThickness = parentWall.Materials.HeaderBackerMaterialPicker.SelectedInstanceMaterial.IsRotated ? parentWall.Materials.HeaderBackerMaterialPicker.SelectedInstanceMaterial.ActualWidth : parentWall.Materials.HeaderBackerMaterialPicker.SelectedInstanceMaterial.ActualDepth;

            // crippleBottom is compared with HeaderBottom exactly, with no tolerance, so only
            // bottoms passed through equal to HeaderBottom get raised. For example, a backer
            // thickness of 1.5 and an offset of 0.5 raise the bottom by 2.
            if (regularPly != null && hdrBackerPly != null && hdrBackerPly.FixedPoint != regularPly.FixedPoint && bottomPlateAccountedFor && Properties.ExtendHeaderCripple && crippleBottom == HeaderBottom)
            {
                crippleBottom += (actualHdrBackerThickness + hdrBackerPly.VerticalOffset);
            }

            return crippleBottom;
        }

        /// <summary>
        /// Fabricates a pad for a header region.
        /// </summary>
        /// <param name="padInfo">The pad fabrication info.</param>
        private void FabricatePad(PadFabricationInfo padInfo)
        {
            //Region information
            float start = padInfo.startMost;
            float end = padInfo.endMost;
            // The pad's vertical extent is what VoidFiller divides into a stack of fill materials.
            float totalHeight = padInfo.top - padInfo.bottom;
            float bottom = padInfo.bottom;
            VoidFiller vf = new VoidFiller(parentWall);

            // Each entry gives the material, ply, width and thinning for one layer of the fill.
            List<VoidFillMaterial> vfList = vf.CalculateVoidFillMaterials(totalHeight, padInfo.mat);

            //Create the members
            for (int i = 0; i < vfList.Count; ++i)
            {
                // Layers are created in list order, stacking upward from padInfo.bottom.
                VoidFillMaterial material = vfList[i];

                //Modify the bottom to the height of the last material.
                bottom += material.Width;

                // The height passed is the running total, including this layer's width. For
                // example, from a bottom of 10 with layers of 1.5 and 0.75, the values passed are
                // 11.5 and then 12.25.
                IWoodWallMember[] mems = CreateHorizontalMembers(this,
                                                                 this,
                                                                 material.Material,
                                                                 MemberType.Plank,
                                                                 MemberReduction.Uniform,
                                                                 start,
                                                                 end,
                                                                 bottom,
                                                                 0,
                                                                 true,
                                                                 material.Ply);


                //Thin the void fill material.
                if (material.IsThinned && mems.Length > 0)
                {
                    // Only the first member created for a layer is thinned, and the Length check
                    // avoids indexing an empty array.
                    IWoodWallMember mem = mems[0];
                    // The member keeps its own configured thin depth. Its width is reduced to
                    // ThinnedWidth, centered, with the depth fixed at the lower-left side.
                    mem.Thin(false,
                             ((IWallMember)mem).Properties.ThinDepth,
                             material.ThinnedWidth,
                             ThinDepthFixedSideType.LowerLeft,
                             ThinWidthFixedSideType.Center,
                             ((IWallMember)mem).Properties.MaterialPicker);
                }
            }
        }
        #endregion

    }
}
