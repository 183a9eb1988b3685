using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LormeNix.ModeledTruss;
using Daldaren.Entity.Helpers;
using Daldaren.EntityIds;
using Daldaren.Geometry;
using Daldaren.Geometry.Objects;
using Daldaren.LocalizedStrings;
using Daldaren.Member;
using Daldaren.ModeledTrussInterfaces.Estimation;
using Daldaren.Persistence.Utilities;
using Daldaren.Platform.AppAccess;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.Engineering;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.Interop;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Utilities;
using Daldaren.Utilities;
using Daldaren.Utilities.PersistencePackage;
using Daldaren.Utilities.Utilities;
using Daldaren.Utilities.Utilities.XmlUtilities;

namespace Daldaren.Entity
{
    using Configuration = LormeNix.Settings.Configuration;

    internal partial class FloorTruss : EntityBase, IFloorTruss
    {
        #region Data

        public bool UpdateReferenceSegment(LineSeg refSeg, LineEq startLine, LineEq endLine)
        {
            bool isValidTruss = true;

            var originalLabelSegment = RefSegment;
            // Will revert back if fails validation
            var originalInfo = new OrientedMemberInfo(MemberInfo);

            // A null cut line keeps the existing cuts at that end. A non-null one replaces them
            // all with this single line.
            if (startLine != null)
            {
                MemberInfo.StartCutLines.Clear();
                MemberInfo.StartCutLines.Add(startLine);
            }

            if (endLine != null)
            {
                MemberInfo.EndCutLines.Clear();
                MemberInfo.EndCutLines.Add(endLine);
            }

            // The reference segment is set before squaring, so the square cuts are taken against
            // the new segment.
            MemberInfo.SetReferenceSegment(refSeg);
            // These don't do anything if already square cut
            MemberInfo.SquareCutEnd(Properties.FloorTrussWidth);
            MemberInfo.SquareCutEnd(Properties.FloorTrussWidth, 1);

            // A move that leaves no usable length is rejected, restored and reported as false. The
            // label stays where it was.
            if (!HasValidLength)
            {
                // Reset back to how it was previously
                MemberInfo = originalInfo;
                isValidTruss = false;
            }

            // Move the label along with moving truss
            if (isValidTruss && label != null)
            {
                var newRefSeg = RefSegment;
                // The label moves by the same mapping that took the old segment ends to the new
                // ones.
                label.TranslateLocation(originalLabelSegment[0], originalLabelSegment[1], newRefSeg[0], newRefSeg[1]);
            }

            return isValidTruss;
        }

        public void UpdateMemberMaterials(EntityTypeMaterialProperties materials)
        {
            // The properties are updated first, so every detail below draws its materials from the
            // new set.
            Properties.UpdateMemberMaterials(materials);
            foreach (var floorDetail in Entities.Filter<FloorTrussDetail>())
            {
                PopulateDetailMaterials(floorDetail);
            }
            Parent.EntityChanged(this, EntityChangeType.NeedsRegeneratedWip);
        }

        /// <summary>
        /// Update the WebbingDetailProperties WebbingMethods based on FloorTrussProperties WebbingMethod.
        /// </summary>
        /// <param name="webbingMethod">The webbing method</param>
        public void ApplyWebbingMethodToWebbingDetails(FloorTrussProperties.FloorTrussType webbingMethod)
        {
            // Every truss type other than MasterUnit maps to C0.
            var webbingMethodEnum = WebbingMethodEnum.C0;
            if (webbingMethod == FloorTrussProperties.FloorTrussType.MasterUnit)
            {
                webbingMethodEnum = WebbingMethodEnum.MasterUnit;
            }
            foreach (FloorTrussDetail floorDetail in this.TrussDetails)
            {
                // Only webbing details carry a webbing method. Other detail types keep their
                // properties.
                if (floorDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.WebbingDetail)
                {
                    floorDetail.Properties = WebbingDetailProperties.New_WebbingMethod((WebbingDetailProperties)floorDetail.Properties, webbingMethodEnum);
                }
            }

            Parent.EntityChanged(this, EntityChangeType.NeedsRegeneratedDetails);
        }

        /// <summary>
        /// Non-modeled details will not become part of the Modeled Floor Framing table in LV
        /// </summary>
        /// <param name="detail"></param>
        /// <returns>true if this detail should not be in the Modeled Floor Framing table in LV, otherwise false</returns>
        private bool IsNonModeledDetail(IFloorTrussDetail detail)
        {
            // Chase and chord intermediate details are excluded only when flagged non-modeled.
            // Step details are excluded only when descriptive. Load support details are always
            // excluded.
            if (detail.Properties is ChaseDetailProperties chaseProperies && chaseProperies.IsNonModeled
                || detail.Properties is BottomChordIntermediateDetailProperties bcidProperies && bcidProperies.IsNonModeled
                || detail.Properties is TopChordIntermediateDetailProperties tcidProperies && tcidProperies.IsNonModeled
                || detail.Properties is TopChordStepFloorDetailProperties tcsfdProperies && tcsfdProperies.IsDescriptiveTruss
                || detail.Properties is LoadSupportDetailProperties)
            {
                // Non-modeled detail, exclude it in the LV Modeled Floor Framing table
                return true;
            }

            return false; //Truss member, include it in the LV Modeled Floor Framing table
        }

        /// <summary>
        /// This method returns a list of all the details in the TrussDetails that will not become part of the Modeled Floor Framing table in LV
        /// </summary>
        private List<IFloorTrussDetail> NonModeledDetails =>
            TrussDetails.Where(d => IsNonModeledDetail(d)).ToList();

        /// <summary>
        /// Find the LoadSupport identified by the loadSourceId. LoadSupports of the supported truss are looked for.
        /// </summary>
        /// <param name="loadSourceId"></param>
        /// <returns>LoadSupportMemberDetail identified by the loadSourceId otherwise, null.</returns>
        public IFloorTrussDetail GetLoadSupportDetail(Guid loadSourceId)
        {
            // Validate all TrussDetails identified as LoadSupports
            return NonModeledDetails.FirstOrDefault(d => d.Properties is LoadSupportDetailProperties && ((LoadSupportDetailProperties)d.Properties).LoadSourceId == loadSourceId);
        }

        /// <summary>
        /// Returns whether the floor truss properties had to change based on the key details and connection objects
        /// This method also removes any old details that are no longer needed.
        /// </summary>
        /// <param name="connections"></param>
        /// <param name="recutHelper">The helper class to post-trim entities being recut back to themselves</param>
        /// <param name="changedEntities"></param>
        /// <param name="selectedItems"></param>
        /// <returns></returns>
        public bool UpdateFloorTrussDetails(IJobPortalEx jobPortal, IConnectionList connections, IChangedEntitiesArray changedEntities, HitTestDetailCollection selectedItems, out IRecutHelper recutHelper)
        {
            // This overload uses the truss's active bearings as the associated bearings.
            var associatedBearings = GetActiveBearings().Cast<IBearing>();
            return UpdateFloorTrussDetails(jobPortal, connections, changedEntities, selectedItems, out recutHelper, associatedBearings);
        }

        public bool UpdateFloorTrussDetails(IJobPortalEx jobPortal, IConnectionList connections, IChangedEntitiesArray changedEntities, HitTestDetailCollection selectedItems, out IRecutHelper recutHelper, IEnumerable<IBearing> associatedBearings = null)
        {
            var trussDetailChanged = false;
            var createdDetails = false;
            // Integration jobs always request the fuller regeneration type at the end.
            if (ContainedInJob && ContainingJob.IsTrussIntegrationJob)
            {
                createdDetails = true;
            }

            var oldTrussDetails = TrussDetails;
            // Connections marked for removal and intermediate pasted-work connections are left out
            // before details are built.
            var connectionObjects = connections.Cast<IConnection>().Where(c => c.Status != ConnectionStatus.ToBeRemoved && !((c as IConnectionEx).PasteStat == PasteStatus.IntermediateInPastedWork)).ToList();

            var keyDetailHelper = KeyDetailHelperFactory.NewInstance(changedEntities, selectedItems);
            var newTrussDetails = CreateTrussConnectionDetails(jobPortal, connectionObjects, keyDetailHelper);

            // ValidateTrussDetails force's an end detail at stacked floor patterns
            newTrussDetails = ValidateTrussDetails(newTrussDetails, connectionObjects, out var entitiesToRemove,
                                                   out var newInfillPolygons, associatedBearings);

            // Walks the list backwards so entries can be replaced in place at index i while the
            // loop runs.
            for (var i = newTrussDetails.Count - 1; i >= 0; i--)
            {
                var newDetail = newTrussDetails[i] as FloorTrussDetail;

                // Each new detail is matched to an earlier one by connection object, location and
                // detail type. When there is no match, the detail is treated as brand new and
                // keeps the values it was generated with.
                var oldDetail = FindTrussDetail(oldTrussDetails, newDetail.ConnectionObject, newDetail.Location, newDetail.DetailType);

                var isTopChordStepDetail = newDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.TopChordStepDetail;
                var isWebbingDetail = newDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.WebbingDetail;

                if (oldDetail == null)
                {
                    trussDetailChanged = true;

                    if (isTopChordStepDetail)
                    {
                        createdDetails = true;
                    }

                    continue;
                }

                if (oldDetail.Equals(newDetail))
                {
                    continue;
                }

                // Under the MPL configuration, a block bearing end that regenerates as a top chord
                // end keeps the user's old block bearing detail. Only its connection object is
                // taken from the new detail. The write-back at index i is what puts the copy into
                // the final list.
                if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.LormeNixMPL) 
                    && oldDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.BlockBearingEndDetail
                    && newDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.TopChordEndDetail)
                {
                    var replaceDetail = oldDetail.CreateCopy();
                    replaceDetail.ConnectionObject = newDetail.ConnectionObject;
                    newTrussDetails[i] = newDetail = replaceDetail;
                }
                else if (oldDetail.DetailType == newDetail.DetailType && oldDetail.IsInteriorDetail == newDetail.IsInteriorDetail)
                {
                    if (isTopChordStepDetail)
                    {
                        // If the composite step detail is being recut from between the ends to the end, the detail type needs
                        // to change to an end detail (see comment in method ValidateTrussDetails).
                        // Transfer the user properties
                        var leftDetail = ((TopChordStepFloorDetailProperties)newDetail.Properties).LeftDetail;
                        var isNearEnd = ((TopChordStepFloorDetailProperties)newDetail.Properties).IsNearTrussEnd;
                        var length = ((TopChordStepFloorDetailProperties)newDetail.Properties).StepFloorLength;
                        var dropDistance = ((TopChordStepFloorDetailProperties)newDetail.Properties).StepDropDistance;
                        var innerRibbonWidth = ((TopChordStepFloorDetailProperties)newDetail.Properties).InnerRibbonWidth;
                        var outerRibbonWidth = ((TopChordStepFloorDetailProperties)newDetail.Properties).OuterRibbonWidth;

                        // Transfer the old user settings
                        newDetail.Properties = TopChordStepFloorDetailProperties.New_LeftDetail((TopChordStepFloorDetailProperties)oldDetail.Properties, leftDetail);
                        newDetail.Properties = TopChordStepFloorDetailProperties.New_IsNearTrussEnd((TopChordStepFloorDetailProperties)newDetail.Properties, isNearEnd);
                        newDetail.Properties = TopChordStepFloorDetailProperties.New_StepFloorLength((TopChordStepFloorDetailProperties)newDetail.Properties, length);
                        newDetail.Properties = TopChordStepFloorDetailProperties.New_StepDropDistance((TopChordStepFloorDetailProperties)newDetail.Properties, dropDistance);
                        newDetail.Properties = TopChordStepFloorDetailProperties.New_InnerRibbonWidth((TopChordStepFloorDetailProperties)newDetail.Properties, innerRibbonWidth);
                        newDetail.Properties = TopChordStepFloorDetailProperties.New_OuterRibbonWidth((TopChordStepFloorDetailProperties)newDetail.Properties, outerRibbonWidth);
                    }
                    else if (isWebbingDetail)
                    {
                        WebbingDetailProperties oldProperties = (WebbingDetailProperties)oldDetail.Properties;
                        // These settings that we will transfer over need to be validated first
                        var transferSettings = true;

                        // When continuous support flips, only the gable vertical setting is
                        // decided here. Carrying the old settings over as well would undo that
                        // choice.
                        if (newDetail.IsContinuallySupported != oldDetail.IsContinuallySupported)
                        {
                            if (newDetail.IsContinuallySupported)     // started as non-continuous and now becomes continuous
                            {
                                var useGV = ((WebbingDetailProperties)newDetail.Properties).IncludeGableVerticals;
                                newDetail.Properties = WebbingDetailProperties.New_IncludeGableVerticals(oldProperties, useGV);
                            }
                            else
                            {
                                newDetail.Properties = WebbingDetailProperties.New_IncludeGableVerticals(oldProperties, false);
                            }

                            transferSettings = false;       // setting the correct gv setting, no need to bring over old settings, defeats the purpose
                        }

                        // If the webbing method is controlling (like for a pie, S4) and disabling web cycling, then the user webbing settings need to be respected
                        // when the second layer regenerates
                        if (oldProperties.WebbingMethod == WebbingMethodEnum.MasterUnit &&
                            oldProperties.DisableWebbingDesignCycling &&
                            oldDetail.Location == newDetail.Location &&
                            newDetail.Width.IsEqual(oldDetail.Width, Units.ToleranceDistance)) // user would need to move the webbing detail to ever get here
                        {
                            newDetail.Properties = WebbingDetailProperties.New_DisableWebbingDesignCycling(transferSettings ? oldProperties : (WebbingDetailProperties)newDetail.Properties, true);

                            transferSettings = false;       // don't want to bring over old design cycling settings, defeats the purpose
                        }

                        if (transferSettings)
                        {
                            newDetail.Properties = oldDetail.Properties;
                        }
                    }
                    else if (newDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.StrongbackDetail)
                    {
                        var newPlacement = ((StrongbackDetailProperties)newDetail.Properties).PlacementOfVerticals;
                        var oldPlacement = ((StrongbackDetailProperties)oldDetail.Properties).PlacementOfVerticals;
                        if (newPlacement != oldPlacement)
                        {
                            newDetail.Properties = StrongbackDetailProperties.New_PlacementOfVerticals((StrongbackDetailProperties)oldDetail.Properties, newPlacement);
                        }
                        else
                        {
                            newDetail.Properties = oldDetail.Properties;
                        }

                        // The strongback ID and location are refreshed every pass, because the
                        // connection object or its distance may have moved.
                        newDetail.Properties = StrongbackDetailProperties.New_StrongbackID((StrongbackDetailProperties)newDetail.Properties, newDetail.ConnectionObject.ID);

                        var locationOnStrongback = CalculateDistaceToConnectionObject(newDetail, newDetail.ConnectionObject);
                        newDetail.Properties = StrongbackDetailProperties.New_LocationOnStrongback((StrongbackDetailProperties)newDetail.Properties, locationOnStrongback);
                    }
                    else if (newDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.BlockBearingEndDetail)
                    {
                        var newProperties = (BlockBearingEndDetailProperties)newDetail.Properties;
                        var oldProperties = (BlockBearingEndDetailProperties)oldDetail.Properties;
                        // Positive when the old gap was larger. The difference is added to the new
                        // hold back so the user's gap is kept without moving the chord end. For
                        // example, an old gap of 2 and a new gap of 0.5 with a hold back of 1
                        // gives a hold back of 2.5.
                        var chordGapChange = oldProperties.ChordEndGap - newProperties.ChordEndGap;
                        newDetail.Properties = BlockBearingEndDetailProperties.New_BlockBearingEndDetailProperties(oldProperties.ChordEndGap, oldProperties.EndVerticals, oldProperties.NumberOfBlocks, newProperties.BlockHeight, newProperties.DepthAtTopOfBlock, newProperties.BlockLength, newProperties.ChordHoldBack + chordGapChange, newProperties.TopChordExtension, newProperties.IsBottomChordExtensionNeeded, newProperties.BottomChordExtension, oldProperties.HasAlternateDetail, oldProperties.AvailableDetailsList, Strings.Text(Strings.ID.Default));
                    }
                    else if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.LormeNixMPL)
                        && newDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.FlushEndDetail)
                    {
                        var newProperties = (EndDetailProperties)newDetail.Properties;
                        var oldProperties = (EndDetailProperties)oldDetail.Properties;
                        // if the old detail extended the top chord, after a structural change is made it needs to be recalculated
                        if (oldProperties.ExtendTopChord == true)
                        {
                            float topChordExtension = 0;
                            // Only a connection where this truss is supported by exterior
                            // structure drives the extension. With no such connection, the old
                            // extension value is carried unchanged.
                            var topChordSupportingConnection = connectionObjects.FirstOrDefault(c => ((ITrussTypingConnection)c).SupportedEntity == this && ((ITrussTypingConnection)c).SupporterEntity.StructureType == StructuralType.ExteriorStructure);
                            if (topChordSupportingConnection != null)
                            {
                                var supporter = topChordSupportingConnection.Supporter as ILinearStructural;
                                // A chord-flush extension reaches half the supporter's width; any
                                // other distance type reaches its full width. The old hold back is
                                // then subtracted. For example, a width of 6 with chord flush and
                                // a hold back of 0.5 gives 2.5.
                                topChordExtension = oldProperties.TopChordDistanceType == LormeNix.ModeledTruss.Details.TrussExtensionDistanceType.Half ? supporter.SupportingWidth / 2 : supporter.SupportingWidth;
                                topChordExtension = topChordExtension - oldProperties.TopChordHoldBack;
                                newDetail.Properties = EndDetailProperties.New_TopChordExtension(oldProperties, topChordExtension);
                                newTrussDetails[i] = newDetail;
                            }
                        }
                    }
                    else
                    {
                        newDetail.Properties = oldDetail.Properties;
                    }
                }

                if (newDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.BlockBearingEndDetail ||
                    newDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.TopChordEndDetail)
                {
                    // End details get their additional detail rebuilt from the connection where
                    // this truss is supported by the detail's connection object. When there is
                    // none, nothing is added.
                    var supportedConnection = connections.ToList().Find(c => c.Supporter == newDetail.ConnectionObject && c.Supported == this);
                    if (supportedConnection != null)
                    {
                        CreateAdditionalDetail(supportedConnection, newDetail.ConnectionObject, true, newDetail, out IFloorTrussDetail additionalDetail);
                    }
                }

                // Checked again after the transfer above, because copied settings can make a
                // matched pair differ or agree.
                if (!oldDetail.Equals(newDetail))
                {
                    trussDetailChanged = true;
                }

                if (isTopChordStepDetail)
                {
                    createdDetails = true;
                }
            }

            // XOR: a step detail that appears or disappears counts as a structural change, even if
            // every matched detail compared equal.
            if (ContainsStep(oldTrussDetails) ^ ContainsStep(newTrussDetails))
            {
                trussDetailChanged = true;
                createdDetails = true;
            }

            if (UpdateForKeyDetailChanges(newTrussDetails, oldTrussDetails, keyDetailHelper))
            {
                trussDetailChanged = true;
                createdDetails = true;
            }

            // Only on the first generation of details: each end detail whose install gap needs a
            // span reduction shortens the truss at the nearer end. Running this again would
            // shorten it a second time.
            if (oldTrussDetails.IsEmpty() && newTrussDetails.Any())
            {
                // No need to do this for existing trusses, this needed to be implemented here due to LCW-528
                // Adjust next stud options
                foreach (var endDetail in newTrussDetails.OfType<FloorTrussDetail>().
                    Where(ftd => ftd.IsEndDetail && ftd.Properties is EndDetailProperties))
                {
                    var endDetailProperties = (EndDetailProperties)endDetail.Properties;
                    var distanceToStart = endDetail.Location.Distance(this.RefSegment.StartPoint);
                    var distanceToEnd = endDetail.Location.Distance(this.RefSegment.EndPoint);

                    // The detail belongs to the end it is closer to. A tie within tolerance goes
                    // to the end face.
                    if (distanceToStart.IsLessThan(distanceToEnd, Units.ToleranceDistance))
                    {
                        if (endDetailProperties.InstallGapRequiresSpanReduction)
                        {
                            ExtendByLength(FaceType.Start, -endDetailProperties.FireWallInstallGap);
                        }
                    }
                    else
                    {
                        if (endDetailProperties.InstallGapRequiresSpanReduction)
                        {
                            ExtendByLength(FaceType.End, -endDetailProperties.FireWallInstallGap);
                        }
                    }
                }
            }
            // The recut helper is always handed back, whether or not any detail changed.
            recutHelper = keyDetailHelper.RecutEndsTo;

            // Removed TrussDesign.IsDesignEnabled from this if statement because trusses exported from LV Comp Rack with
            // "removed by user" details are not being recalculated during engineering, causing truss to be in a designed
            // state with a design data row containing "-----" as the design cycle ID type when the next cycle is run.
            if (trussDetailChanged || newTrussDetails.Count != oldTrussDetails.Count)
            {
                foreach (IEntity entityToRemove in entitiesToRemove)
                {
                    RemoveEntity(entityToRemove);
                }

                foreach (var infillPoly in newInfillPolygons)
                {
                    // An infill polygon is added only when no existing infill already covers the
                    // same area, so repeat calls do not stack duplicates.
                    var existingInfillEntity = Entities.Any(ent =>
                    {
                        IInfill infill = ent as IInfill;
                        return infill != null && InfillsOverlapSameArea(infillPoly, infill.Boundary);
                    });
                    if (!existingInfillEntity)
                    {
                        AddInfillArea(infillPoly);
                    }
                }

                // Stale entities are removed and infills added before the new list is committed.
                TrussDetails = newTrussDetails;

                // Only an unpinned label that is still attached is repositioned for the new
                // details.
                if (label?.Parent != null && !label.IsPinned)
                {
                    Label.CreateLocation();
                    Label.Parent.EntityChanged(Label, EntityChangeType.NeedsRegenerated);
                }
                trussDetailChanged = true;
                DesignDataCache.AddUpdateNotification(this, ModeledTrussChangeType.RecalculateRequiredDesignSetup);
                // A Wip regeneration is requested when step details were created, key details
                // changed, or the job is a truss integration job.
                var changeType = createdDetails
                                 ? EntityChangeType.NeedsRegeneratedWip
                                 : EntityChangeType.NeedsRegenerated;

                EntityChanged(this, changeType);
            }

            // Cantilevers are recomputed even when nothing changed, because the span may have been
            // shortened above.
            GetCantileverLengths(out var newLeftCantilever, out var newRightCantilever);
            LeftCantilever = newLeftCantilever;
            RightCantilever = newRightCantilever;

            return trussDetailChanged;
        }
        #endregion
    }
}
