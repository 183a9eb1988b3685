/*
 * Builds a junction fabrication template from a junction template and, when asked, resizes and
 * repositions its members so the junction covers the widths needed by a primary and a secondary
 * wall. FindBestFabricationTemplate first creates members with default materials and plies. Under
 * width adjustment it then walks the adjustable members in priority order, trying more plies and
 * larger licensed flat materials until the covered width meets the combined span of both needed
 * widths. Chosen materials and plies are written back into the shared JunctionProperties under
 * each member's name, and aligned blocks of equal priority are kept in step. Last, the template is
 * shifted so its members sit on the needed span.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
        public class JunctionFabricationTemplateHelper
        {
            /// <summary>
            /// Per-member materials and plies are read from and written into this object.
            /// FindBestFabricationTemplate hands back this same instance, so every change made
            /// during width cycling reaches the caller.
            /// </summary>
            private JunctionProperties junctionProps;
            private IJunctionTemplate junctionTemplate;
            /// <summary>
            /// Center positions of the primary and secondary needed widths. GetTotalNeededWidth
            /// spreads each needed width half to each side of its reference, and the difference
            /// between the two sets the offsets in the per-side test widths.
            /// </summary>
            private float primaryReferenceLocation;
            private float secondaryReferenceLocation;
            private InputJustificationEnum justification;
            private ConsiderList flatConsiderList;
            private IWoodWall parentWall;
            /// <summary>
            /// Decides in GetDefaultTemplate which wall side a member marked for both sides is
            /// placed on, and whether flat members are split into a primary and a secondary copy.
            /// </summary>
            private FlatFacingEnum buttingSide;
            /// <summary>
            /// When set, default materials come from member type rather than stored per-name
            /// values, every member starts at one ply, and the template's shift is cleared.
            /// FindBestFabricationTemplate runs the width cycling only under this setting.
            /// </summary>
            private bool widthAdjust;
            /// <summary>
            /// Used only in HandlePrimaryAndSecondaryIndividually, where four times this value is
            /// added to the reference separation.
            /// </summary>
            private float nailingTolerance;

            public JunctionFabricationTemplateHelper(JunctionProperties theJunctionProps, IJunctionTemplate theJunctionTemplate, float primaryReferenceLocation, float secondaryReferenceLocation, InputJustificationEnum theJustification, ConsiderList theFlatConsiderList, FlatFacingEnum buttingSide, IWoodWall junctionParentWall, bool forceWidthAdjust, float wallNailingTolerance)
            {
                junctionProps = theJunctionProps;
                junctionTemplate = theJunctionTemplate;
                this.primaryReferenceLocation = primaryReferenceLocation;
                this.secondaryReferenceLocation = secondaryReferenceLocation;
                justification = theJustification;
                flatConsiderList = theFlatConsiderList;
                parentWall = junctionParentWall;
                this.buttingSide = buttingSide;
                widthAdjust = forceWidthAdjust;
                nailingTolerance = wallNailingTolerance;
                // The template object passed in is changed here, so its Shift is zero for every
                // holder of that object, not only for this helper.
                if (widthAdjust)
                {
                    theJunctionTemplate.Shift = 0;
                }
            }

            /// <summary>
            /// Ladder templates come back exactly as GetDefaultTemplate built them. For other
            /// templates, width cycling runs only under width adjustment, and positioning runs for
            /// system junctions or under width adjustment. propsToUse is always the junctionProps
            /// field, which the cycling has already updated in place.
            /// </summary>
            public JunctionFabricationTemplate FindBestFabricationTemplate(float neededPrimaryWidth, float neededSecondaryWidth, bool canBeLarger, bool systemJunction, out JunctionProperties propsToUse)
            {
                JunctionFabricationTemplate template = GetDefaultTemplate(junctionTemplate);
                if (!template.IsLadder)
                {
                    if (widthAdjust)
                    {
                        VaryTemplateWidth(template, neededPrimaryWidth, neededSecondaryWidth, junctionProps, canBeLarger);
                        // The template is cached only after its members have been resized, so
                        // later lookups through the properties see the adjusted template.
                        junctionProps.CachedJunctionTemplate = template.Template;
                    }
                    if (systemJunction || widthAdjust)
                    {
                        PositionTemplate(template, neededPrimaryWidth, neededSecondaryWidth);
                    }
                }
                propsToUse = junctionProps;
                return template;
            }

            /// <summary>
            /// Each simulator member becomes one fabrication member, except that a flat member
            /// marked for both sides under OppositeButting becomes two: one on the primary side and
            /// a clone on the secondary side. A member on both sides is assigned a single side by
            /// the butting mode; any butting mode other than the three handled leaves it at Both.
            /// The lookup name of a split flat member carries a localized prefix, and MemberName
            /// rebuilds the name the same way.
            /// </summary>
            private JunctionFabricationTemplate GetDefaultTemplate(IJunctionTemplate templateToUse)
            {
                JunctionFabricationTemplate jsTemplate = new JunctionFabricationTemplate(templateToUse);
                jsTemplate.MembersMirrored = junctionProps.IsMirrored;
                // Only entities of simulator template member type are taken from the template.
                foreach (JunctionSimulatorTemplateMember simMem in EntityEnumerableUtilities.Filter(templateToUse.Entities, false, typeof(JunctionSimulatorTemplateMember)))
                {
                    JunctionTemplateMemberWallSide wallSide = simMem.Properties.WallSide;
                    string memberName = simMem.Properties.MemberName;
                    if (wallSide == JunctionTemplateMemberWallSide.Both)
                    {
                        switch (buttingSide)
                        {
                            case FlatFacingEnum.OppositeButting:
                                //if the Template member is flat, we need to prepend the names
                                if (simMem.IsFlat)
                                {
                                    // This prefix marks the primary-side half of a split flat
                                    // member. MemberName and AdjustOtherSide depend on this exact
                                    // prefix to find that half again.
                                    memberName = Strings.Text(Strings.ID.Wall_JunctionOppositeButtingFlatMemPrepend) + memberName;
                                }
                                wallSide = JunctionTemplateMemberWallSide.Primary;
                                break;
                            case FlatFacingEnum.AdjacentButting:
                                wallSide = JunctionTemplateMemberWallSide.Primary;
                                break;
                            case FlatFacingEnum.OppositeFacing:
                                wallSide = JunctionTemplateMemberWallSide.Secondary;
                                break;
                        }
                    }

                    // The prefixed name is passed here, so stored materials for split flat members
                    // are looked up under their prefixed names, not under the plain template name.
                    NonDesignMaterialSelection material = GetDefaultMaterial(memberName, junctionProps, simMem.Properties);
                    JunctionFabricationMember fabricatedTemplateMember = new JunctionFabricationMember(jsTemplate, simMem, material);

                    if (widthAdjust)
                    {
                        fabricatedTemplateMember.Ply = 1; //The very next thing we'll do is cycle to configure adjustable members, and will use these defaults when we use one "large" material.
                    }
                    else
                    {
                        fabricatedTemplateMember.Ply = junctionProps.GetMemberPly(memberName);
                    }

                    // The resolved side is stored on the member in place of the template's Both
                    // value. MemberName and CycleMemberMaterial tell the two halves apart by this
                    // field.
                    fabricatedTemplateMember.WallSide = wallSide;
                    jsTemplate.AddMember(fabricatedTemplateMember);

                    //checking to see if any flat members exist off the opposite side face
                    if (simMem.Properties.WallSide == JunctionTemplateMemberWallSide.Both && simMem.IsFlat && buttingSide == FlatFacingEnum.OppositeButting)
                    {
                        // The secondary copy takes the other localized prefix on the unprefixed
                        // template name. Its material always comes from the stored per-name value,
                        // even under width adjustment, unlike the primary half.
                        wallSide = JunctionTemplateMemberWallSide.Secondary;
                        memberName = Strings.Text(Strings.ID.Wall_JunctionAdjFacingOppBackerDepthFlatMemPrepend) + simMem.Properties.MemberName;
                        material = junctionProps.GetMemberMaterial(memberName);


                        // Cloning gives the secondary half its own template member, so the two
                        // halves can be sized and positioned separately.
                        JunctionSimulatorTemplateMember clonedMember = jsTemplate.CloneMember(simMem);
                        JunctionFabricationMember fabMember = new JunctionFabricationMember(jsTemplate, clonedMember, material);

                        if (widthAdjust)
                        {
                            fabMember.Ply = 1; //The very next thing we'll do is cycle to configure adjustable members, and will use these defaults when we use one "large" material.
                        }
                        else
                        {
                            fabMember.Ply = junctionProps.GetMemberPly(memberName);
                        }

                        fabMember.WallSide = wallSide;
                        jsTemplate.AddMember(fabMember);
                    }
                }
                return jsTemplate;
            }

            /// <summary>
            /// Without width adjustment, the stored material for the given name, prefixed or not,
            /// is returned. With width adjustment, a member set to a specific material keeps that
            /// material. Otherwise the material comes from the junction defaults by member type and
            /// orientation: for example, a vertical standard member of common stud type gets
            /// CommonStudMaterial, and a non-vertical block gets FlatBlockMaterial. Member types
            /// other than standard, block and rung get null.
            /// </summary>
            private NonDesignMaterialSelection GetDefaultMaterial(string memberName, JunctionProperties junctionProps, JunctionSimulatorTemplateMemberProperties props)
            {
                if (!widthAdjust)
                {
                    return junctionProps.GetMemberMaterial(memberName);
                }
                else
                {
                    //See if there's a specific material set for this member
                    if (props.MaterialMethod == JunctionTemplateMemberMaterialMethod.Specific)
                    {
                        return props.Material;
                    }
                    else
                    {
                        //make sure all regular studs have a studMaterial when coming from JS
                        switch (props.MemberType)
                        {
                            case JunctionTemplateMemberType.Standard:
                                if (props.MemberOrientation == JunctionTemplateMemberOrientation.Vertical)
                                {
                                    if (props.StudType == JunctionTemplateMemberStudType.Common)
                                    {
                                        return junctionProps.CommonStudMaterial;
                                    }
                                    else
                                    {
                                        return junctionProps.JunctionStudMaterial;
                                    }
                                }
                                else
                                {
                                    return junctionProps.FlatStudMaterial;
                                }

                            case JunctionTemplateMemberType.Block:
                                if (props.MemberOrientation == JunctionTemplateMemberOrientation.Vertical)
                                {
                                    return junctionProps.BlockMaterial;
                                }
                                else
                                {
                                    return junctionProps.FlatBlockMaterial;
                                }

                            case JunctionTemplateMemberType.Rung:
                                if (props.MemberOrientation == JunctionTemplateMemberOrientation.Vertical)
                                {
                                    return junctionProps.RungMaterial;
                                }
                                else
                                {
                                    return junctionProps.FlatRungMaterial;
                                }

                            default:
                                return null;
                        }
                    }

                }

            }

            /// <summary>
            /// Only licensed materials that are not sheet materials become candidates for cycling.
            /// Members are sorted so that adjustable ones come first in ascending priority. Each is
            /// then cycled in turn until one reports that the width is met or a non-adjustable
            /// member is reached.
            /// </summary>
            private void VaryTemplateWidth(JunctionFabricationTemplate template, float neededPrimaryJunctionWidth, float neededSecondaryJunctionWidth, JunctionProperties propsToUpdate, bool canBeLarger)
            {
                ArrayList flatMaterials = new ArrayList(flatConsiderList.LicensedMaterials.Length);
                foreach (IMaterial mat in flatConsiderList.LicensedMaterials)
                {
                    if (!(mat is ISheetMaterial))
                    {
                        flatMaterials.Add(mat);
                    }
                }

                JunctionProperties bestSizeProps = new JunctionProperties(propsToUpdate);

                // The loop below stops at the first member that is not adjustable. It therefore
                // relies on this sort placing every adjustable member ahead of the rest.
                template.SortMembers(new WidthAdjustmentPrioritySorter());

                float width = template.TotalHorizontalCoverage();
                // One tolerance is taken off the span so that small float errors do not count as a
                // shortfall. CyclePliesAndMaterials adds it back for its own target.
                float totalNeededWidth = GetTotalNeededWidth(neededPrimaryJunctionWidth, neededSecondaryJunctionWidth) - Units.ToleranceDistance;

                // A template that is already wider than needed is not accepted when it may not be
                // larger. Zeroing the width forces the cycling below to run and look for a fit
                // within tolerance.
                if (width > totalNeededWidth && !canBeLarger)
                {
                    width = 0;
                }

                bool handleSidesIndividually = HandlePrimaryAndSecondaryIndividually(template);
                if (width < totalNeededWidth)
                {
                    float primaryWidth = 0;
                    float primaryStart = 0;
                    float primaryEnd = 0;

                    float secondaryWidth = 0;
                    float secondaryStart = 0;
                    float secondaryEnd = 0;

                    float primaryTestWidth = 0;
                    float secondaryTestWidth = 0;
                    if (handleSidesIndividually)
                    {
                        // These widths and start values are passed by reference into the cycling
                        // and are overwritten as coverage is measured again. When sides are not
                        // handled individually, they stay at zero.
                        primaryWidth = template.HorizontalCoverage(true, out primaryStart, out primaryEnd);
                        secondaryWidth = template.HorizontalCoverage(false, out secondaryStart, out secondaryEnd);
                        // Each side's test width grows by how far its reference lies beyond the
                        // other's, when that offset exceeds tolerance. For example, primary
                        // reference 12, secondary reference 10 and a primary needed width of 4
                        // give a primary test width of 4 minus tolerance plus 2. The secondary
                        // test width then gets no offset.
                        primaryTestWidth = neededPrimaryJunctionWidth - Units.ToleranceDistance + (primaryReferenceLocation - secondaryReferenceLocation > Units.ToleranceDistance ? primaryReferenceLocation - secondaryReferenceLocation : 0);
                        secondaryTestWidth = neededSecondaryJunctionWidth - Units.ToleranceDistance + (secondaryReferenceLocation - primaryReferenceLocation > Units.ToleranceDistance ? secondaryReferenceLocation - primaryReferenceLocation : 0);
                    }

                    foreach (JunctionFabricationMember mem in template.FabricationMembers)
                    {
                        if (!mem.TemplateProperties.AdjustToFitNailing)
                        {
                            break;
                        }

                        if (CycleMembers(template, mem, width, totalNeededWidth, propsToUpdate, canBeLarger, handleSidesIndividually, flatMaterials, ref secondaryWidth, secondaryTestWidth, ref secondaryStart, secondaryEnd, ref primaryWidth, primaryTestWidth, ref primaryStart, primaryEnd))
                        {
                            break;
                        }
                    }
                }
            }

            /// <summary>
            /// Members allowed both ply and material changes get the combined search. Other members
            /// try plies first and stop if that satisfies the width; otherwise materials are cycled
            /// from the state the ply step left, and success there also copies the material to the
            /// opposite flat half. Returning true ends the walk over members in VaryTemplateWidth.
            /// </summary>
            private bool CycleMembers(JunctionFabricationTemplate template, JunctionFabricationMember mem, float width, float totalNeededWidth, JunctionProperties propsToUpdate, bool canBeLarger, bool handleSidesIndividually, ArrayList flatMaterials,
                                     ref float secondaryWidth, float secondaryTestWidth, ref float secondaryStart, float secondaryEnd, ref float primaryWidth, float primaryTestWidth, ref float primaryStart, float primaryEnd)
            {
                string memberName = MemberName(mem);

                if (mem.TemplateProperties.AdjustMethod == JunctionTemplateMemberAdjustMethods.Both)
                {
                    return CyclePliesAndMaterials(template, mem, width, totalNeededWidth, propsToUpdate, canBeLarger, handleSidesIndividually, flatMaterials, memberName, ref secondaryWidth, secondaryTestWidth, ref secondaryStart, secondaryEnd, ref primaryWidth, primaryTestWidth, ref primaryStart, primaryEnd);
                }

                if (CycleMemberPly(template, mem, ref width, totalNeededWidth, memberName, propsToUpdate, canBeLarger))
                {
                    // Both side coverages are measured again here, so the ref start values passed
                    // in are overwritten even when the check fails. JunctionSatisfiesWidth accepts
                    // any result when the template may not be larger, so in that case a ply change
                    // that reached the needed width ends the search.
                    if (JunctionSatisfiesWidth(handleSidesIndividually, mem, template.HorizontalCoverage(true, out primaryStart, out primaryEnd), primaryTestWidth, template.HorizontalCoverage(false, out secondaryStart, out secondaryEnd), secondaryTestWidth, width, totalNeededWidth, canBeLarger))
                    {
                        return true;
                    }
                }

                // Material cycling runs even after a ply change succeeded but did not satisfy the
                // width, and it starts from the ply that step left on the member.
                if (CycleMemberMaterial(template, mem, flatMaterials, ref width, ref primaryWidth, ref secondaryWidth, totalNeededWidth, primaryTestWidth, secondaryTestWidth, handleSidesIndividually, memberName, propsToUpdate) && JunctionSatisfiesWidth(handleSidesIndividually, mem, primaryWidth, primaryTestWidth, secondaryWidth, secondaryTestWidth, width, totalNeededWidth, canBeLarger))
                {
                    AdjustOtherSide(template, mem, memberName, propsToUpdate, handleSidesIndividually);
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Tries every candidate material at every ply from one to MaxPly. It keeps the
            /// combination with the smallest total coverage that still reaches the target and
            /// passes JunctionSatisfiesWidth, and stops early at an exact match. While trying, the
            /// member changes and aligned blocks follow it, but no properties are written; only a
            /// successful result is applied again and stored. On failure the member keeps the last
            /// combination tried.
            /// </summary>
            private bool CyclePliesAndMaterials(JunctionFabricationTemplate template, JunctionFabricationMember mem, float width, float totalNeededWidth, JunctionProperties propsToUpdate, bool canBeLarger, bool handleSidesIndividually, ArrayList flatMaterials, string memberName,
                                                ref float secondaryWidth, float secondaryTestWidth, ref float secondaryStart, float secondaryEnd, ref float primaryWidth, float primaryTestWidth, ref float primaryStart, float primaryEnd)
            {
                bool sizeAdjustmentSuccessful = false;
                bool adjusted = false;
                bool reachedNecessaryEquality = false;
                // Adds back the tolerance taken off in VaryTemplateWidth, so the target is the raw
                // span of the two needed widths.
                float acceptedNecessaryWidthToAdjustWith = totalNeededWidth + Units.ToleranceDistance;

                List<IMaterial> materialsToCycle = GetMaterialsToCycle(mem, flatMaterials, false);
                float closestSize = float.MaxValue;
                int usedPly = 0;

                IMaterial tmpMaterial = null;

                for (int i = 0; i < materialsToCycle.Count; i++)
                {
                    IMaterial material = materialsToCycle[i];

                    mem.Material = NonDesignMaterialSelection.NewInstance(mem.Material, flatConsiderList, material);
                    // Passing null moves aligned blocks along with the member for measuring,
                    // without writing their materials into the properties.
                    SetColumnBlockMaterial(template, mem, null);

                    for (int cyclePly = 1; cyclePly <= mem.MaxPly; cyclePly++)
                    {
                        mem.Ply = cyclePly;
                        SetColumnBlockPly(template, mem, null);

                        width = template.TotalHorizontalCoverage();
                        if (width.IsGreaterThanOrEqual(acceptedNecessaryWidthToAdjustWith, Units.ToleranceDistance) && (width < closestSize) && JunctionSatisfiesWidth(handleSidesIndividually, mem, template.HorizontalCoverage(true, out primaryStart, out primaryEnd), primaryTestWidth, template.HorizontalCoverage(false, out secondaryStart, out secondaryEnd), secondaryTestWidth, width, totalNeededWidth, canBeLarger))
                        {
                            closestSize = width;
                            usedPly = cyclePly;
                            tmpMaterial = material;

                            // No smaller valid size can beat an exact hit, so both loops stop
                            // here.
                            if (width.IsEqual(acceptedNecessaryWidthToAdjustWith, Units.ToleranceDistance))
                            {
                                reachedNecessaryEquality = true;
                                break;
                            }
                        }
                    }

                    if (reachedNecessaryEquality)
                    {
                        break;
                    }

                    // Set after any material whose ply loop ends without an exact hit. When the
                    // very first material hits exactly, this stays false and the opposite flat
                    // half is not updated below.
                    adjusted = true;
                }

                // No combination reached the target. Nothing is stored, and the member stays on
                // the last material and ply tried.
                if (tmpMaterial == null)
                { return false; }//bypass the following code as this should not be considered to be an adjustment

                // Example: with a needed width of 6 (after tolerance removal) and a best size of
                // 7, this succeeds only when the template may be larger. Otherwise the best size
                // must equal the needed width within tolerance.
                if (canBeLarger)
                {
                    sizeAdjustmentSuccessful = closestSize.IsGreaterThanOrEqual(totalNeededWidth, Units.ToleranceDistance);
                }
                else
                {
                    sizeAdjustmentSuccessful = closestSize.IsEqual(totalNeededWidth, Units.ToleranceDistance);
                }

                if (sizeAdjustmentSuccessful)
                {
                    // The loops left the member on the last combination tried, so the best
                    // combination is applied again before it and its aligned blocks are stored.
                    mem.Material = NonDesignMaterialSelection.NewInstance(mem.Material, flatConsiderList, tmpMaterial);
                    mem.Ply = usedPly;
                    propsToUpdate.SetMemberMaterial(memberName, mem.Material);
                    SetColumnBlockMaterial(template, mem, propsToUpdate);
                    propsToUpdate.SetMemberPly(memberName, mem.Ply);
                    SetColumnBlockPly(template, mem, propsToUpdate);
                    

                    if (adjusted)
                    {
                        AdjustOtherSide(template, mem, memberName, propsToUpdate, handleSidesIndividually);
                    }
                }

                return sizeAdjustmentSuccessful;
            }

            /// <summary>
            /// Builds the order in which materials are tried: the member's current material first,
            /// then later entries, then earlier ones by wrapping around. Unless small materials are
            /// included, only materials at least as wide as the current one are kept. Example: for
            /// the list A(3.5), B(5.5), C(3.5), D(7.25) with current material B, the result is B,
            /// D. When the current material is not in the list by product name, it is added first,
            /// the walk starts at index zero, and the width floor is zero.
            /// </summary>
            private List<IMaterial> GetMaterialsToCycle(JunctionFabricationMember mem, ArrayList flatMaterials, bool includeSmallMaterials)
            {
                List<IMaterial> materialsToCycle = new List<IMaterial>(flatMaterials.Count);

                int startingMaterialCtr = -1;
                float startingMaterialWidth = 0;
                for (int i = 0; i < flatMaterials.Count; i++)
                {
                    IMaterial mat = (IMaterial)flatMaterials[i];
                    // Materials are matched by product name, because the member holds its own
                    // selection instance rather than a list entry.
                    if (mat.ProductName == mem.Material.SelectedInstanceMaterial.ProductName)
                    {
                        startingMaterialCtr = i;
                        startingMaterialWidth = mat.ActualWidth;
                        break;
                    }
                }

                if (startingMaterialCtr == -1)
                {
                    materialsToCycle.Add(mem.Material.SelectedInstanceMaterial);
                    startingMaterialCtr = 0;
                }

                for (int i = startingMaterialCtr; i < flatMaterials.Count; i++)
                {
                    IMaterial mat = (IMaterial)flatMaterials[i];
                    if (includeSmallMaterials || mat.ActualWidth.IsGreaterThanOrEqual(startingMaterialWidth, Units.ToleranceDistance))
                    {
                        materialsToCycle.Add(mat);
                    }
                }

                for (int i = 0; i < startingMaterialCtr; i++)
                {
                    IMaterial mat = (IMaterial)flatMaterials[i];
                    if (includeSmallMaterials || mat.ActualWidth.IsGreaterThanOrEqual(startingMaterialWidth, Units.ToleranceDistance))
                    {
                        materialsToCycle.Add(mat);
                    }
                }

                return materialsToCycle;
            }

            /// <summary>
            /// Copies the stored material of one half of a split flat member onto its opposite
            /// half, both in the properties and on the member itself, by swapping the localized
            /// prefix on its name. This runs only when sides are not cycled individually. A name
            /// with neither prefix changes nothing, and only the first member whose rebuilt name
            /// matches is updated.
            /// </summary>
            private void AdjustOtherSide(JunctionFabricationTemplate template, JunctionFabricationMember mem, string memberName, JunctionProperties propsToUpdate, bool handleSidesIndividually)
            {
                //if the back and face are the same material 
                //AND the opposite member is adressable to other wall
                //AND the face is not being cycled by itself,
                //then make the other member have the same material as the one being cycled
                if (!handleSidesIndividually && mem.IsFlat && junctionProps.FlatFacingType == FlatFacingEnum.OppositeButting && mem.TemplateProperties.WallSide == JunctionTemplateMemberWallSide.Both)
                {
                    // The material is read back from the properties, so the caller must have
                    // stored it there before calling this.
                    NonDesignMaterialSelection memMat = propsToUpdate.GetMemberMaterial(memberName);
                    string opposingMemberName = string.Empty;
                    if (memberName.StartsWith(Strings.Text(Strings.ID.Wall_JunctionAdjFacingOppBackerDepthFlatMemPrepend)))
                    {
                        opposingMemberName = memberName.Remove(0, Strings.Text(Strings.ID.Wall_JunctionAdjFacingOppBackerDepthFlatMemPrepend).Length);
                        opposingMemberName = Strings.Text(Strings.ID.Wall_JunctionOppositeButtingFlatMemPrepend) + opposingMemberName;
                    }
                    else if (memberName.StartsWith(Strings.Text(Strings.ID.Wall_JunctionOppositeButtingFlatMemPrepend)))
                    {
                        opposingMemberName = memberName.Remove(0, Strings.Text(Strings.ID.Wall_JunctionOppositeButtingFlatMemPrepend).Length);
                        opposingMemberName = Strings.Text(Strings.ID.Wall_JunctionAdjFacingOppBackerDepthFlatMemPrepend) + opposingMemberName;
                    }

                    if (opposingMemberName != string.Empty)
                    {
                        propsToUpdate.SetMemberMaterial(opposingMemberName, memMat);
                        foreach (JunctionFabricationMember opposingMember in template.FabricationMembers)
                        {

                            string membersName = MemberName(opposingMember);
                            if (opposingMemberName == membersName)
                            {
                                opposingMember.Material = memMat;
                                SetColumnBlockMaterial(template, opposingMember, propsToUpdate);
                                return;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// For a flat member with sides handled individually, both side coverages must strictly
            /// exceed their test widths; otherwise the total coverage must reach the needed width.
            /// Any result counts as satisfied when the template may not be larger, and callers use
            /// this to end the search in that case.
            /// </summary>
            private bool JunctionSatisfiesWidth(bool handleSidesIndividually, JunctionFabricationMember mem, float primaryWidth, float primaryTestWidth, float secondaryWidth, float secondaryTestWidth, float width, float totalNeededWidth, bool canBeLarger)
            {
                if (handleSidesIndividually && mem.IsFlat)
                {
                    if ((primaryWidth > primaryTestWidth && secondaryWidth > secondaryTestWidth) || !canBeLarger)
                    {
                        return true;
                    }
                }
                else
                {
                    if ((width >= totalNeededWidth) || !canBeLarger)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Rebuilds the lookup name that GetDefaultTemplate gave a member: the two split flat
            /// halves get the primary or secondary prefix according to their resolved side. This
            /// method tests the facing type in the junction properties, while GetDefaultTemplate
            /// tested the butting side passed to the constructor, so the names line up only while
            /// the two agree.
            /// </summary>
            private string MemberName(JunctionFabricationMember mem)
            {
                string memberName = mem.TemplateProperties.MemberName;
                if (mem.IsFlat && junctionProps.FlatFacingType == FlatFacingEnum.OppositeButting && mem.TemplateProperties.WallSide == JunctionTemplateMemberWallSide.Both)
                {
                    if(mem.WallSide == JunctionTemplateMemberWallSide.Primary)
                    {
                        memberName = Strings.Text(Strings.ID.Wall_JunctionOppositeButtingFlatMemPrepend) + memberName;
                    }
                    else
                    {
                        memberName = Strings.Text(Strings.ID.Wall_JunctionAdjFacingOppBackerDepthFlatMemPrepend) + memberName;
                    }
                }
                return memberName;
            }

            /// <summary>
            /// Finds all Columns/blocks that have the same alignment as the original and ensures that they have the same ply
            /// </summary>
            /// <param name="template">Fabrication Template that contains the changed member</param>
            /// <param name="mem">member that was changed</param>
            /// <param name="propsToUpdate">props to update, if null no changes will be made via this parameter</param>
            private void SetColumnBlockPly(JunctionFabricationTemplate template, JunctionFabricationMember mem, JunctionProperties propsToUpdate)
            {
                // Only blocks pass their ply on. A peer must be a different block of the same
                // flatness and priority that is adjustable, is allowed ply changes, and starts
                // within tolerance of this member.
                if (mem.TemplateProperties.MemberType == JunctionTemplateMemberType.Block)
                {
                    foreach (JunctionFabricationMember otherBlock in template.FabricationMembers)
                    {
                        if (otherBlock.MemberType == JunctionTemplateMemberType.Block &&
                            otherBlock != mem &&
                            otherBlock.IsFlat == mem.IsFlat &&
                            otherBlock.TemplateProperties.AdjustToFitNailing &&
                            ((otherBlock.TemplateProperties.AdjustMethod & JunctionTemplateMemberAdjustMethods.Ply) != 0) &&
                            otherBlock.WidthAdjustmentPriority == mem.WidthAdjustmentPriority)
                        {
                            // Start locations are read while the template is pseudo-fabricated,
                            // and UnFabricate follows straight after. This pair runs once for
                            // every peer that passes the filter.
                            template.PsuedoFabricate();
                            float memX = mem.TemplateMember.GetStartLocation(false);
                            float otherX = otherBlock.TemplateMember.GetStartLocation(false);
                            template.UnFabricate();
                            float blockTolerance = Units.ToleranceDistance;
                            if (Math.Abs(memX - otherX) < blockTolerance)
                            {
                                // The ply is copied even when the caller passes null properties,
                                // so measuring during a search moves aligned blocks too. Only the
                                // stored value depends on propsToUpdate.
                                otherBlock.Ply = mem.Ply;
                                if (propsToUpdate != null)
                                {
                                    propsToUpdate.SetMemberPly(MemberName(otherBlock), otherBlock.Ply);
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Only members allowed ply changes are cycled, from one above the current ply up to
            /// MaxPly. The first ply whose total coverage reaches the needed width is kept, and if
            /// the template may not be larger and that ply overshoots by more than tolerance, the
            /// member drops back one ply. The member's ply is stored in the properties on every
            /// path, and aligned blocks follow it.
            /// </summary>
            private bool CycleMemberPly(JunctionFabricationTemplate template, JunctionFabricationMember mem, ref float width, float totalNeededWidth, string memberName, JunctionProperties propsToUpdate, bool canBeLarger)
            {
                if ((mem.TemplateProperties.AdjustMethod & JunctionTemplateMemberAdjustMethods.Ply) != 0)
                {
                    for (int cyclePly = mem.Ply + 1; cyclePly <= mem.MaxPly; cyclePly++)
                    {
                        mem.Ply = cyclePly;
                        SetColumnBlockPly(template, mem, null);

                        width = template.TotalHorizontalCoverage();
                        if (width >= totalNeededWidth)
                        {
                            // Example: with a needed width of 6, a ply giving 7.5 overshoots, so
                            // the ply steps back. The width still holds the 7.5 measured before
                            // the step back.
                            if (!canBeLarger && width - Units.ToleranceDistance > totalNeededWidth && mem.Ply > 0)
                            {
                                mem.Ply--;
                            }
                            propsToUpdate.SetMemberPly(memberName, mem.Ply);
                            SetColumnBlockPly(template, mem, propsToUpdate);
                            return true;
                        }
                    }
                }
                // Reached when no ply met the width or when ply changes are not allowed. The
                // member keeps the last ply tried (MaxPly), or its original ply, and that value is
                // stored.
                propsToUpdate.SetMemberPly(memberName, mem.Ply);
                SetColumnBlockPly(template, mem, propsToUpdate);
                return false;
            }

            /// <summary>
            /// Finds all Columns/blocks that have the same alignment as the original and ensures that they have the same width
            /// </summary>
            /// <param name="template">Fabrication Template that contains the changed member</param>
            /// <param name="mem">member that was changed</param>
            /// <param name="propsToUpdate">props to update, if null no changes will be made via this parameter</param>
            private void SetColumnBlockMaterial(JunctionFabricationTemplate template, JunctionFabricationMember mem, JunctionProperties propsToUpdate)
            {
                // Uses the same peer rules as SetColumnBlockPly, except that the peer must be
                // allowed material changes instead of ply changes.
                if (mem.TemplateProperties.MemberType == JunctionTemplateMemberType.Block)
                {
                    foreach (JunctionFabricationMember otherBlock in template.FabricationMembers)
                    {
                        if (otherBlock.MemberType == JunctionTemplateMemberType.Block &&
                            otherBlock != mem &&
                            otherBlock.IsFlat == mem.IsFlat &&
                            otherBlock.TemplateProperties.AdjustToFitNailing &&
                            ((otherBlock.TemplateProperties.AdjustMethod & JunctionTemplateMemberAdjustMethods.Material) != 0) &&
                            otherBlock.WidthAdjustmentPriority == mem.WidthAdjustmentPriority)
                        {
                            //We have the same priority and same member type. 
                            //Now let's make sure they're aligned
                            template.PsuedoFabricate();
                            float memX = mem.TemplateMember.GetStartLocation(false);
                            float otherX = otherBlock.TemplateMember.GetStartLocation(false);
                            template.UnFabricate();
                            float blockTolerance = Units.ToleranceDistance;
                            if (Math.Abs(memX - otherX) < blockTolerance)
                            {
                                otherBlock.Material = mem.Material;
                                if (propsToUpdate != null)
                                {
                                    propsToUpdate.SetMemberMaterial(MemberName(otherBlock), otherBlock.Material);
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Walks the licensed flat materials, starting just after the member's current one. It
            /// tries each candidate that matches the current material in one dimension and is
            /// larger in the other, and stops at the first whose coverage meets the requirement.
            /// Each accepted candidate becomes the new reference, so later candidates must grow
            /// further. The material on the member at the end, whether a winner or the last
            /// accepted candidate, is stored in the properties on every path.
            /// </summary>
            private bool CycleMemberMaterial(JunctionFabricationTemplate template, JunctionFabricationMember mem, ArrayList flatMaterials, ref float width, ref float primaryWidth, ref float secondaryWidth, float totalNeededWidth, float primaryTestWidth, float secondaryTestWidth, bool handleSidesIndividually, string memberName, JunctionProperties propsToUpdate)
            {
                if ((mem.TemplateProperties.AdjustMethod & JunctionTemplateMemberAdjustMethods.Material) != 0)
                {
                    ArrayList sortedFlatMaterials = new ArrayList(flatMaterials);
                    int indexOfFirstMaterialChosen = 0;
                    bool cycleMaterialsBackToBeginning = false;
                    int i;

                    for (i = 0; i < sortedFlatMaterials.Count; i++)
                    {
                        if ((sortedFlatMaterials[i] as IMaterial).ProductName == mem.Material.SelectedInstanceMaterial.ProductName)
                        {
                            // The walk starts just after the current material. Wrapping back to
                            // the beginning is allowed only when the current material was found.
                            indexOfFirstMaterialChosen = i + 1;
                            cycleMaterialsBackToBeginning = true;
                            break;
                        }
                    }

                    // The current material is the last entry, so the walk starts at zero and never
                    // wraps, which avoids a second pass over the same entries.
                    if (indexOfFirstMaterialChosen == sortedFlatMaterials.Count)
                    {
                        indexOfFirstMaterialChosen = 0;
                        cycleMaterialsBackToBeginning = false;
                    }

                    // For a flat member the first value holds the material's ActualDepth and the
                    // second its ActualWidth. For an upright member the first holds ActualWidth
                    // and the second ActualDepth.
                    float minDepthOfMaterialChosen = mem.IsFlat ? mem.Material.SelectedInstanceMaterial.ActualDepth : mem.Material.SelectedInstanceMaterial.ActualWidth;
                    float minWidthOfMaterialChosen = mem.IsFlat ? mem.Material.SelectedInstanceMaterial.ActualWidth : mem.Material.SelectedInstanceMaterial.ActualDepth;
                    int materialCtr = indexOfFirstMaterialChosen;

                    // The loop may continue past the end only while a wrap is still allowed and
                    // the member's material is not dimension lumber. This check uses the material
                    // currently on the member, which changes as candidates are accepted.
                    while (materialCtr < sortedFlatMaterials.Count || (cycleMaterialsBackToBeginning && !(mem.Material.SelectedInstanceMaterial is IDimensionLumber)))
                    {
                        if (materialCtr == sortedFlatMaterials.Count)
                        {
                            materialCtr = 0;
                            cycleMaterialsBackToBeginning = false;
                        }
                        IMaterial potentialMaterial = sortedFlatMaterials[materialCtr] as IMaterial;
                        // For a flat member, the candidate's ActualWidth must exactly equal the
                        // first recorded value. For an upright member, the candidate's ActualDepth
                        // must exactly equal the second recorded value. Both comparisons are exact
                        // float comparisons with no tolerance.
                        bool matchesChosenSize = !(mem.IsFlat && potentialMaterial.ActualWidth < minDepthOfMaterialChosen) &&
                                                 !(!mem.IsFlat && potentialMaterial.ActualDepth < minWidthOfMaterialChosen) &&
                                                 !(mem.IsFlat && potentialMaterial.ActualWidth > minDepthOfMaterialChosen) &&
                                                 !(!mem.IsFlat && potentialMaterial.ActualDepth > minWidthOfMaterialChosen);
                        if (matchesChosenSize)
                        {
                            // The other dimension must exceed the recorded one by at least
                            // tolerance, so candidates of equal size are skipped and each accepted
                            // step is a real increase.
                            if (mem.IsFlat && potentialMaterial.ActualDepth < minWidthOfMaterialChosen + Units.ToleranceDistance)
                            {
                                materialCtr++;
                                continue;
                            }
                            if (!mem.IsFlat && potentialMaterial.ActualWidth < minDepthOfMaterialChosen + Units.ToleranceDistance)
                            {
                                materialCtr++;
                                continue;
                            }

                            mem.Material = NonDesignMaterialSelection.NewInstance(mem.Material, flatConsiderList, potentialMaterial);
                            // Null here means aligned blocks follow the trial material for
                            // measuring, but nothing is stored until a candidate succeeds.
                            SetColumnBlockMaterial(template, mem, null);

                            minDepthOfMaterialChosen = mem.IsFlat ? mem.Material.SelectedInstanceMaterial.ActualDepth : mem.Material.SelectedInstanceMaterial.ActualWidth;
                            minWidthOfMaterialChosen = mem.IsFlat ? mem.Material.SelectedInstanceMaterial.ActualWidth : mem.Material.SelectedInstanceMaterial.ActualDepth;
                            width = template.TotalHorizontalCoverage();
                            // A flat member on one side is judged only by that side's coverage
                            // against its test width. The other side's width is left as it was.
                            if (handleSidesIndividually && mem.IsFlat)
                            {
                                if (mem.WallSide == JunctionTemplateMemberWallSide.Primary)
                                {
                                    float start, end;
                                    primaryWidth = template.HorizontalCoverage(true, out start, out end);
                                    if (primaryWidth > primaryTestWidth)
                                    {
                                        propsToUpdate.SetMemberMaterial(memberName, mem.Material);
                                        SetColumnBlockMaterial(template, mem, propsToUpdate);
                                        return true;
                                    }
                                }
                                else
                                {
                                    float start, end;
                                    secondaryWidth = template.HorizontalCoverage(false, out start, out end);
                                    if (secondaryWidth > secondaryTestWidth)
                                    {
                                        propsToUpdate.SetMemberMaterial(memberName, mem.Material);
                                        SetColumnBlockMaterial(template, mem, propsToUpdate);
                                        return true;
                                    }
                                }
                            }
                            else if (width >= totalNeededWidth)
                            {
                                propsToUpdate.SetMemberMaterial(memberName, mem.Material);
                                SetColumnBlockMaterial(template, mem, propsToUpdate);
                                return true;
                            }
                        }

                        materialCtr++;

                        // When the walk reaches the end of the list, it wraps to 0 once so the
                        // earlier entries still get tried. Dimension lumber is left out of this
                        // wrap.
                        if (materialCtr == sortedFlatMaterials.Count && cycleMaterialsBackToBeginning && !(mem.Material.SelectedInstanceMaterial is IDimensionLumber))
                        {
                            materialCtr = 0;
                            cycleMaterialsBackToBeginning = false;
                        }
                        else if (materialCtr == indexOfFirstMaterialChosen)
                        {
                            // Stops once the counter comes back to the index where the walk began,
                            // after a wrap.
                            break; //we've gone full circle
                        }
                    }
                }
                // Reached when no candidate met the requirement or when material changes are not
                // allowed. The member's current material is stored in either case.
                propsToUpdate.SetMemberMaterial(memberName, mem.Material);
                SetColumnBlockMaterial(template, mem, propsToUpdate);
                return false;
            }

            /// <summary>
            /// Sides are handled individually only when three conditions hold: the facing type is
            /// OppositeButting, some flat adjustable member has no members defined off of it, and
            /// the reference separation plus four nailing tolerances, less one tolerance, is
            /// smaller than the deepest licensed material. Example: references 10 and 12 with a
            /// nailing tolerance of 0.25 give 3 minus tolerance, which is below a depth of 5.5, so
            /// the result is true.
            /// </summary>
            private bool HandlePrimaryAndSecondaryIndividually(JunctionFabricationTemplate template)
            {
                bool handleIndividually = junctionProps.FlatFacingType == FlatFacingEnum.OppositeButting;
                bool foundMember = false;
                foreach (JunctionFabricationMember member in template.FabricationMembers)
                {
                    if (member.IsFlat && member.TemplateProperties.AdjustToFitNailing && !template.HasMembersDefinedOffOf(member))
                    {
                        handleIndividually = handleIndividually && true;
                        foundMember = true;
                        break;
                    }
                }
                handleIndividually = handleIndividually && foundMember;
                if (handleIndividually)
                {
                    float maxWidth = float.MinValue;
                    // All licensed materials count here, sheet materials included, unlike the flat
                    // list built in VaryTemplateWidth.
                    foreach (IMaterial flatMaterial in flatConsiderList.LicensedMaterials)
                    {
                        if (flatMaterial.ActualDepth > maxWidth)
                        {
                            maxWidth = flatMaterial.ActualDepth;
                        }
                    }

                    if (Math.Abs(primaryReferenceLocation - secondaryReferenceLocation) + nailingTolerance * 4 - Units.ToleranceDistance < maxWidth)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Returns the length of the span from the leftmost to the rightmost edge of the two
            /// needed widths, each centered on its reference. Example: primary reference 10 with
            /// width 4 spans 8 to 12, and secondary reference 11 with width 6 spans 8 to 14, so the
            /// result is 6.
            /// </summary>
            private float GetTotalNeededWidth(float neededPrimaryJunctionWidth, float neededSecondaryJunctionWidth)
            {
                float primaryLeft = primaryReferenceLocation - neededPrimaryJunctionWidth / 2;
                float primaryRight = primaryReferenceLocation + neededPrimaryJunctionWidth / 2;
                float secondaryLeft = secondaryReferenceLocation - neededSecondaryJunctionWidth / 2;
                float secondaryRight = secondaryReferenceLocation + neededSecondaryJunctionWidth / 2;

                return Math.Abs(Math.Min(primaryLeft, secondaryLeft) - Math.Max(primaryRight, secondaryRight));
            }

            /// <summary>
            /// Picks a replacement material from the candidates. For dimension lumber, only
            /// candidates whose depth is within tolerance of the target count: the first with the
            /// same species and grade wins outright; otherwise the last with the same species is
            /// kept, or, if none has that species, the last matching lumber. With no matching
            /// candidate, the original material is returned. For any other original material, the
            /// first candidate is returned regardless of depth, and an empty list returns the
            /// original.
            /// </summary>
            private IMaterial FindBestCycleMaterial(IList<IMaterial> potentialCycleMaterials, NonDesignMaterialSelection originalMat, float targetDepth)
            {
                IMaterial bestMaterial = originalMat.SelectedInstanceMaterial;
                if (potentialCycleMaterials.Count == 0)
                {
                    return bestMaterial;
                }

                if (originalMat.SelectedInstanceMaterial is IDimensionLumber)
                {
                    IDimensionLumber origLumber = (IDimensionLumber)originalMat.SelectedInstanceMaterial;
                    string origSpeciesLong = origLumber.SpeciesLong;
                    string origGrade = origLumber.Grade;
                    bool polyWellGradeOnlyMatch = false;

                    foreach (IMaterial material in potentialCycleMaterials)
                    {
                        if (Math.Abs(material.ActualDepth - targetDepth) < Units.ToleranceDistance)
                        {
                            IDimensionLumber materialAsLumber = material as IDimensionLumber;
                            if (materialAsLumber != null)
                            {
                                if (materialAsLumber.SpeciesLong.Equals(origSpeciesLong))
                                {
                                    if (materialAsLumber.Grade.Equals(origGrade))
                                    {
                                        return materialAsLumber;
                                    }
                                    else
                                    {
                                        polyWellGradeOnlyMatch = true;
                                        bestMaterial = materialAsLumber;
                                    }
                                }
                                else if (!polyWellGradeOnlyMatch)
                                {
                                    bestMaterial = materialAsLumber;
                                }
                            }
                        }
                    }
                }
                else
                {
                    bestMaterial = potentialCycleMaterials[0];
                }

                return bestMaterial;
            }

            /// <summary>
            /// Primary is always on the outside.  Secondary may be narrower.
            /// </summary>
            private void PositionTemplate(JunctionFabricationTemplate template, float neededPrimaryWidth, float neededSecondaryWidth)
            {
                // This holds the secondary's left edge, not its center.
                float secondaryMidShift = secondaryReferenceLocation - neededSecondaryWidth / 2;
                // The left edge of the combined span plus half its length gives the center of the
                // span. With the numbers from GetTotalNeededWidth, 8 plus 3 gives 11.
                float totalWidth = Math.Min(primaryReferenceLocation - neededPrimaryWidth / 2, secondaryMidShift) + GetTotalNeededWidth(neededPrimaryWidth, neededSecondaryWidth) / 2;

                // Only templates whose junction location is Generated are moved; all other
                // templates keep their positions.
                if (junctionTemplate.JunctionProperties.Location == JunctionFabricationLocation.Generated)
                {
                    switch (justification)
                    {
                        case (InputJustificationEnum.Middle):
                            // The template's center is its lower end plus half its coverage, and
                            // the shift moves that center onto the center of the span.
                            float dist = template.TotalHorizontalCoverage() / 2;
                            float leftMostVal = Math.Min(template.Start, template.End) + dist;
                            float shift1 = totalWidth - leftMostVal;
                            //template must be shifted so that the left most junction member is at the right place
                            //shift all of the members in the template by this shift variable
                            template.ShiftMembers(shift1);
                            break;

                        // this case is the primary reference lineon or Secondary
                        case (InputJustificationEnum.Right):
                            // The wall's direction decides which template end is moved onto the
                            // center of the span: Start when the wall starts at the right end, End
                            // otherwise. The Left case below uses the opposite end.
                            float endMostVal1 = parentWall.StartsAtRightEnd ? template.Start : template.End;
                            float shift2 = totalWidth - endMostVal1;


                            //template must be shifted so that the left most junction member is at the right place
                            //shift all of the members in the template by this shift variable
                            template.ShiftMembers(shift2);
                            break;

                        // this case is the secondary reference line
                        case (InputJustificationEnum.Left):

                            float endMostVal2 = parentWall.StartsAtRightEnd ? template.End : template.Start;
                            float shift3 = totalWidth - endMostVal2;


                            //template must be shifted so that the left most junction member is at the right place
                            //shift all of the members in the template by this shift variable
                            template.ShiftMembers(shift3);
                            break;
                    }
                }
            }

            /// <summary>
            /// Orders members so that adjustable ones come before non-adjustable ones, and
            /// adjustable ones by ascending width adjustment priority. Members in the same group
            /// with equal priority, and any pair that are not both fabrication members, compare as
            /// equal.
            /// </summary>
            private class WidthAdjustmentPrioritySorter : IComparer
            {
                public WidthAdjustmentPrioritySorter()
                {
                }

                public int Compare(object x, object y)
                {
                    if (x is JunctionFabricationMember && y is JunctionFabricationMember)
                    {
                        JunctionFabricationMember first = x as JunctionFabricationMember;
                        JunctionFabricationMember second = y as JunctionFabricationMember;

                        if ((!first.TemplateProperties.AdjustToFitNailing && !second.TemplateProperties.AdjustToFitNailing) ||
                            (first.TemplateProperties.AdjustToFitNailing && second.TemplateProperties.AdjustToFitNailing && first.WidthAdjustmentPriority == second.WidthAdjustmentPriority))
                        {
                            return 0;
                        }
                        else if (!second.TemplateProperties.AdjustToFitNailing)
                        {
                            return -1;
                        }
                        else if (!first.TemplateProperties.AdjustToFitNailing)
                        {
                            return 1;
                        }
                        else
                        {
                            if (first.WidthAdjustmentPriority < second.WidthAdjustmentPriority)
                            {
                                return -1;
                            }
                            else
                            {
                                return 1;
                            }
                        }
                    }
                    return 0;
                }
            }
        }
}
