/*
 * Reconciles items already in a structure with a re-imported framing model. For walls, the model's
 * parts are matched to existing sub-component items through FramingModelReference.ModelEntitiesId.
 * That match splits them into parts that have no item yet and items whose part has gone, and the
 * sub-component set is then synced. Other existing items get their design status, item type, beam
 * location and report group copied from the model entity. A separate check decides whether an
 * attachable entity, such as a hanger, holddown or fastener, is imported as an ancillary item.
 * That check writes fastener member-piece ids into two caller-supplied lists that later calls read
 * back, so the order in which model items are checked changes the result.
 */
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.Integration.Enum;
using LormeNix.Administration.BusinessEntities.Integration.Records;
using LormeNix.Administration.BusinessEntities.Processes;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Common.SecurityLogic;
using LormeNix.Defaults;
using LormeNix.Defaults.StandardTrimSettings;
using LormeNix.FabricatedItems;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Foundation.Geometry.Planar.Shapes;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.BusinessEntities.AccountEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.FramingModel;
using TrussType = LormeNix.Integration.FramingModel.TrussType;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess.Enum;
using LormeNix.Materials.ModelAccess.Interface;
using LormeNix.ProjectManagement.BusinessEntities.BuildingDefinition;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Constants;
using LormeNix.ProjectManagement.BusinessEntities.Resources.Enum;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.ImportSyncClasses;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.PricingEngineClasses;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.StructureComponentsAssociations;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.StructureComponentsAssociations.Associater;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.StructureComponentsAssociations.Associater.Attachment;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.StructureComponentsAssociations.Associater.AutoJoin;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.StructureComponentsAssociations.Associater.AutoJoin.Configuration;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.Support;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Enums;
using LormeNix.Reporting.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public sealed partial class ItemContainerPopulator : IItemContainerPopulator
    {
        /// <summary>
        /// Refreshes an existing wall panel item from its model wall and brings its sub-components
        /// in line with the wall's parts. includeHeaders is taken from the first wall setting
        /// before the design status check, so it is set even on the early return. When it is false,
        /// sub-components are synced in place; when it is true, the wall item itself is detached
        /// from its set or from the structure.
        /// </summary>
        private void UpdateWall(Structure structure, IItemContainer itemContainer, IModelEntityItem modelItem, ComponentItem existingComponentItem, StructureModel structureModel, IPricingEngine pricingEngine, IDictionary<Guid, Item> idToItem, EntityCollection<Item> containerItems, IEnumerable<IModelEntityItem> allModelItems, out bool includeHeaders, ApplicationCategoryNode appCatNode = null)
        {
            // Both ids stay Guid.Empty when no application category node is given, and they are
            // passed unchanged to every FillWallPanel call below.
            Guid reportGroupId = Guid.Empty;
            Guid reportGroupItemSettingsId = Guid.Empty;
            if (appCatNode != null)
            {
                reportGroupId = appCatNode.ReportGroupId;
                reportGroupItemSettingsId = appCatNode.ReportGroupItemSettingsId;
            }
            // The panel is first filled from the whole wall with load-case member sizes filtered;
            // the per-part refills in the loop below pass false instead.
            _componentItemCreatorUpdater.FillWallPanel(existingComponentItem, modelItem, filterLoadCaseMemberSizes: true, StockLengthProvider.Default, reportGroupId, reportGroupItemSettingsId);
            var wallSettings = GetWallSettings(structureModel, modelItem as IWall);
            includeHeaders = wallSettings.Item1;
            // If the status check fails, the panel has already been refilled but its
            // sub-components are left untouched.
            if (!CheckDesignStatus(existingComponentItem.Component.DesignStatus, ((Item)existingComponentItem).Name, false))
            {
                return;
            }

            // Example: wall parts A and B, with sub-items X referencing A and Y referencing C. A
            // is matched, so B becomes new if it is a valid subcomponent, and Y becomes old.
            IList<IEntityItem> list = FindNewWallParts(modelItem.Parts, existingComponentItem.ComponentItemsCollection);
            List<ComponentItem> newComponentItems = new List<ComponentItem>();
            // New component items are created here but are added to the structure only after the
            // loop, and only when headers are not included.
            FindNewComponentItems(modelItem, list, existingComponentItem, itemContainer, structureModel, pricingEngine, newComponentItems, appCatNode);
            IList<ComponentItem> oldComponentItems = FindOldWallParts(modelItem.Parts, existingComponentItem.ComponentItemsCollection);

            // Every existing sub-item is compared against every wall part, so the work grows with
            // the product of the two counts.
            foreach (ComponentItem item in existingComponentItem.ComponentItemsCollection)
            {
                foreach (IEntityItem wallPart in modelItem.Parts)
                {
                    IModelEntityItem modelItemToImport = wallPart as IModelEntityItem;
                    // When nailing applies and some new items have no component members, each of
                    // those gets wall nailing from this part, and the inner loop stops for this
                    // sub-item. If none are memberless, the part falls through to the reference
                    // check below.
                    if (ShouldAddWallNailing(item, modelItemToImport))
                    {
                        if (newComponentItems.Any((ComponentItem x) => !x.Component.ComponentMembers.Any()))
                        {
                            foreach (ComponentItem memberlessComponentItem in newComponentItems.Where((ComponentItem x) => !x.Component.ComponentMembers.Any()).ToList())
                            {
                                AddWallNailing(memberlessComponentItem, modelItemToImport, modelItem as IWall);
                            }
                            // The cast to List works because FindOldWallParts builds its result as
                            // a List.
                            compareOldAndNewComponentItemLists((List<ComponentItem>)oldComponentItems, newComponentItems);
                            break;
                        }
                    }

                    // Only parts that this sub-item references get the wall settings applied, in
                    // update mode.
                    if (item.FramingModelReferences.FirstOrDefault((FramingModelReference r) => r.ModelEntitiesId == wallPart.ID) != null)
                    {
                        ApplyWallSettings(structure, itemContainer, wallPart, idToItem, structureModel, pricingEngine, containerItems, allModelItems, modelItem as IWall, wallSettings, isUpdating: true, appCatNode);
                        // Without headers, the sub-item is refilled from its own matching part,
                        // unfiltered, and the remaining parts are skipped for it.
                        if (!includeHeaders)
                        {
                            _componentItemCreatorUpdater.FillWallPanel(item, wallPart, filterLoadCaseMemberSizes: false, StockLengthProvider.Default, reportGroupId, reportGroupItemSettingsId);
                            break;
                        }
                    }
                }
            }
            // Removals and additions run after the loop so that the collection enumerated above is
            // not changed during its enumeration.
            if (!includeHeaders)
            {
                // Old items lose both their place in the wall's sub-item collection and their
                // component in the structure.
                foreach (ComponentItem oldComponentItem in oldComponentItems)
                {
                    existingComponentItem.ComponentItemsCollection.Remove(oldComponentItem);
                    structure.Components.Remove(oldComponentItem.Component);
                }
                foreach (ComponentItem newComponentItem in newComponentItems)
                {
                    // Null results and items without a component are skipped, and the Contains
                    // checks keep a component or item from being added twice.
                    if (newComponentItem != null && newComponentItem.Component != null && !structure.Components.Contains(newComponentItem.Component))
                    {
                        if (!existingComponentItem.ComponentItemsCollection.Contains(newComponentItem))
                        {
                            existingComponentItem.ComponentItemsCollection.Add(newComponentItem);
                        }
                        structure.Components.Add(newComponentItem.Component);
                    }
                }
                // Calculated wall fields, and then volumes and weight, are recomputed after the
                // sub-item set has changed.
                _componentItemFieldSetter.SetCalculatedWallFields(existingComponentItem);
                ItemManagerBC.CalculateVolumesAndWeight(existingComponentItem);
            }
            else
            {
                // With headers included, the wall item is looked up by Id among the structure's
                // items. It is then removed from the set named by its SetId, or from the
                // structure's own items when it has no SetId; if it is not found, nothing changes.
                var structureBizAccObj = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();

                Item itemToRemove = structureBizAccObj.GetItems(structure).FirstOrDefault((Item x) => x.Id == existingComponentItem.Id);

                if (itemToRemove != null)
                {
                    if (itemToRemove.SetId.HasValue)
                    {
                        // Sets nest through SubSets, so the search walks them depth-first; if no
                        // set has the id, nothing is removed.
                        Set set = structure.Sets.TraverseDepthFirst((Set x) => x.SubSets).FirstOrDefault((Set x) => x.Id == itemToRemove.SetId.Value);
                        if (set != null)
                        {
                            set.GetItems().Remove(existingComponentItem);
                        }
                    }
                    else
                    {
                        structure.GetItems().Remove(existingComponentItem);
                    }
                }
            }
        }

        /// <summary>
        /// Creates one sub-component per new wall entity and appends each result to the caller's
        /// list in input order, null results included; UpdateWall filters those out later.
        /// </summary>
        private void FindNewComponentItems(IModelEntityItem modelItem, IList<IEntityItem> newWallEntities, ComponentItem existingComponentItem, IItemContainer itemContainer, StructureModel structureModel, IPricingEngine pricingEngine, List<ComponentItem> newComponentItems, ApplicationCategoryNode appCatNode)
        {
            foreach (IEntityItem item in newWallEntities)
            {
                ComponentItem componentItem = AddWallSubcomponentToParent(modelItem.Name, item, existingComponentItem, itemContainer, structureModel, pricingEngine, shouldAddWallComponent: true, appCatNode);
                newComponentItems.Add(componentItem);
            }
        }

        /// <summary>
        /// Returns the parts that no component item references through any FramingModelReference
        /// and that pass IsValidSubcomponent. Empty parts give an empty list; with no component
        /// items, every valid part counts as new.
        /// </summary>
        private IList<IEntityItem> FindNewWallParts(IEnumerable<IEntityItem> parts, IEnumerable<ComponentItem> componentItems)
        {
            IList<IEntityItem> list = new List<IEntityItem>();
            foreach (IEntityItem part in parts)
            {
                bool isReferenced = false;
                foreach (ComponentItem componentItem in componentItems)
                {
                    if (componentItem.FramingModelReferences.FirstOrDefault((FramingModelReference r) => r.ModelEntitiesId == part.ID) != null)
                    {
                        isReferenced = true;
                        break;
                    }
                }
                if (!isReferenced && IsValidSubcomponent(part))
                {
                    list.Add(part);
                }
            }
            return list;
        }

        /// <summary>
        /// Inverse of FindNewWallParts: returns the component items that reference none of the
        /// parts. No validity filter applies, so an item still pointing at a present part is never
        /// old. With no parts, every component item is old.
        /// </summary>
        private IList<ComponentItem> FindOldWallParts(IEnumerable<IEntityItem> parts, IEnumerable<ComponentItem> componentItems)
        {
            IList<ComponentItem> list = new List<ComponentItem>();
            foreach (ComponentItem componentItem in componentItems)
            {
                bool isReferenced = false;
                foreach (IEntityItem part in parts)
                {
                    if (componentItem.FramingModelReferences.FirstOrDefault((FramingModelReference r) => r.ModelEntitiesId == part.ID) != null)
                    {
                        isReferenced = true;
                        break;
                    }
                }
                if (!isReferenced)
                {
                    list.Add(componentItem);
                }
            }
            return list;
        }

        /// <summary>
        /// Copies design status and item type from the model entity onto an existing item, and for
        /// individual items also the beam location and its report group. Nothing changes when the
        /// design status check fails.
        /// </summary>
        private void UpdateAncillaryItem(IModelEntityItem modelItem, Item existingItem, ApplicationCategoryNode appCatNode = null)
        {
            if (!CheckDesignStatus(modelItem.SimpleDesignStatus, ((IEntityItem)modelItem).Name, false))
            {
                return;
            }
            // A None status is stored as null, but an item designed by others is stored as an
            // explicit None rather than null.
            if (modelItem.SimpleDesignStatus == SimpleDesignStatus.None)
            {
                existingItem.DesignStatus = null;
            }
            else
            {
                existingItem.DesignStatus = modelItem.SimpleDesignStatus;
                if (modelItem.DesignByOthers)
                {
                    existingItem.DesignStatus = SimpleDesignStatus.None;
                }
            }
            if (IsComposite(modelItem))
            {
                ItemAndPieceType itemType = ItemAndPieceType.Composite;
                // Field-framed variants apply only when the application category is in one of the
                // two fabrication-type category sets; otherwise a field-framed entity stays a
                // plain Composite.
                if (MgmtSchemeManagerBC.FabricationTypeSettingsApplicationCategoryIds.Contains(modelItem.ApplicationCategoryId) || MgmtSchemeManagerBC.FabricationTypeAndLocationSettingsApplicationCategoryIds.Contains(modelItem.ApplicationCategoryId))
                {
                    if (modelItem.FabricatedType == TrussType.FabricatedType.FieldFramed)
                    {
                        itemType = ItemAndPieceType.FieldComposite;
                    }
                }
                existingItem.ItemType = itemType;
            }
            else
            {
                ItemAndPieceType individualItemType = ItemAndPieceType.Individual;
                if (MgmtSchemeManagerBC.FabricationTypeSettingsApplicationCategoryIds.Contains(modelItem.ApplicationCategoryId) || MgmtSchemeManagerBC.FabricationTypeAndLocationSettingsApplicationCategoryIds.Contains(modelItem.ApplicationCategoryId))
                {
                    if (modelItem.FabricatedType == TrussType.FabricatedType.FieldFramed)
                    {
                        individualItemType = ItemAndPieceType.FieldPiece;
                    }
                }
                existingItem.ItemType = individualItemType;
                // Beam location comes from the first member piece that has a material. With no
                // such piece, or when the item is not an IndividualItem, beam location and report
                // group are left as they were.
                IMemberPiece memberPiece = modelItem.MemberPieces.FirstOrDefault((IMemberPiece m) => m.Material != null);
                if (memberPiece != null)
                {
                    IndividualItem item = existingItem as IndividualItem;
                    if (item != null)
                    {
                        EntityPiece entityPiece = memberPiece as EntityPiece;
                        // A piece that is not an EntityPiece, or that has FrameLocation.None,
                        // clears the beam location.
                        if (entityPiece == null || entityPiece.FrameLocationType == FrameLocation.None)
                        {
                            item.BeamLocation = null;
                        }
                        else
                        {
                            item.BeamLocation = entityPiece.FrameLocationType;
                        }
                        // When the beam location yields an id that has a report group
                        // relationship, that relationship supplies the report group and the item
                        // settings.
                        Guid? beamLocationId = GetBeamLocationId(item);
                        if (beamLocationId.HasValue)
                        {
                            var orgItem = ReportGroupRelationshipManagerBC.GetReportGroupRelationship(beamLocationId.Value, null, LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.ReportGroupRelationshipType.BeamLocation);
                            if (orgItem != null)
                            {
                                item.ReportGroupId = orgItem.ReportGroupId;
                                item.ItemSettingsId = orgItem.ItemSettingsId;
                            }
                        }
                    }
                }
            }

            // This runs last, so a node with a non-empty report group overrides any group taken
            // from the beam location; its item settings id is copied even when empty.
            if (appCatNode != null && appCatNode.ReportGroupId != Guid.Empty)
            {
                existingItem.ReportGroupId = appCatNode.ReportGroupId;
                existingItem.ItemSettingsId = appCatNode.ReportGroupItemSettingsId;
            }
        }

        /// <summary>
        /// Joins the directory with the entity name plus the truss file extension resource, giving
        /// one file path per entity name.
        /// </summary>
        private string GetTrussFileName(string path, IModelEntityItem modelItem)
        {
            return Path.Combine(path, ((IEntityItem)modelItem).Name + Resource.ImportTruss_TrussFileExtension);
        }

        /// <summary>
        /// Anything that is not IAttachable is always accepted. An attachable ply-to-ply fastener
        /// is judged by the multi-ply settings alone. Every other attachable runs through an
        /// if/else chain where the first matching branch decides, and cases that no branch rejects
        /// stay true.
        /// </summary>
        private bool CanImportAsAncillaryItem(IModelEntityItem modelItem, IEnumerable<Item> containerItems, AncillaryItemSettings ancillaryItemSettings, IEnumerable<Item> processedItems, IEnumerable<IModelEntityItem> allModelItems, StructureModel structureModel, string modelPath, IList<Guid> excludedCustomHangerFastenerIds, IList<Guid> includedNailedHangerFastenerIds)
        {
            bool result = true;
            // Application category used below to single out connections with exactly one member
            // piece, whose material is then checked for a nail.
            Guid hangerHolddownConnectionGuid = new Guid("6DD3FEEA-9A70-E975-0344-61E01EC6B983");
            if (modelItem is IAttachable attachable)
            {
                IEnumerable<Item> enumerable = containerItems;
                // The hanger and multi-ply parent searches widen to the parent-set candidates only
                // when their own setting is on, so one search may cover more items than the other.
                if (ancillaryItemSettings.IncludeAttachedHangerFastenersFromParentSets)
                {
                    enumerable = containerItems.Concat(_candidateItemsForHangerHolddownFastenerParentSetSearch);
                }
                IEnumerable<Item> enumerable2 = containerItems;
                if (ancillaryItemSettings.IncludeAttachedMultiPlyFastenersFromParentSets)
                {
                    enumerable2 = containerItems.Concat(_candidateItemsForHangerHolddownFastenerParentSetSearch);
                }
                bool NailedPlyToPlyConnection = false;
                if (IsPlyToPlyFastener(attachable, allModelItems, modelPath))
                {
                    // Accepted when multi-ply fasteners are enabled without the attached-only
                    // restriction, or when attached-only is set and a valid attached parent
                    // exists. The second case does not read AreMultiPlyFastenersEnabled.
                    if ((ancillaryItemSettings.AreMultiPlyFastenersEnabled && !ancillaryItemSettings.ImportAttachedMultiPlyFastenersOnly) || (ancillaryItemSettings.ImportAttachedMultiPlyFastenersOnly && GetValidAttachedParent(enumerable2, processedItems, attachable.AttachedParentId) != null))
                    {
                        NailedPlyToPlyConnection = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
                // An accepted ply-to-ply fastener skips the hanger chain and returns true; a
                // rejected one also skips it, because result is already false.
                if (!NailedPlyToPlyConnection && result)
                {
                    if (!ancillaryItemSettings.AreHangerFastenersEnabled)
                    {
                        result = false;
                    }
                    else if (ancillaryItemSettings.PlaceSupportedFastenersWithHanger && PutSupportedFastenerIntoParentItem(attachable, enumerable, processedItems, structureModel))
                    {
                        // Reached only when PlaceSupportedFastenersWithHanger is on and
                        // PutSupportedFastenerIntoParentItem returned true. Because of
                        // short-circuiting, that call never happens when the setting is off.
                        result = false;
                    }
                    //No attached parent found
                    else if (ancillaryItemSettings.ImportAttachedHangerFastenersOnly && GetValidAttachedParent(enumerable, processedItems, attachable.AttachedParentId) == null)
                    {
                        result = false;
                    }
                    else if (modelItem.ApplicationCategoryId == hangerHolddownConnectionGuid && modelItem.MemberPieces != null && modelItem.MemberPieces.Count() == 1)
                    {
                        // Only exactly one member piece qualifies; with more, the chain moves on.
                        // A single non-nail piece leaves result true, and no later branch is
                        // checked.
                        IMaterialProduct materialProduct = modelItem.MemberPieces.First().MaterialProduct;
                        if (materialProduct != null && materialProduct.MaterialType == MaterialType.Nail)
                        {
                            result = ancillaryItemSettings.ImportNailedConnectionsAsFasteners;
                        }
                    }
                    else if (IsCustomOrUserDefinedHangerOrHolddown(attachable))
                    {
                        result = ancillaryItemSettings.ImportCustomUserDefinedHangers;

                        // An excluded custom hanger records its fastener piece ids, without
                        // duplicates, so later calls reject those fasteners in the next branch.
                        // Fasteners checked before the hanger was seen are not affected.
                        if (!ancillaryItemSettings.ImportCustomUserDefinedHangers && excludedCustomHangerFastenerIds != null)
                        {
                            foreach (IFastenerMemberPiece memberPiece in (attachable as IModelEntityItem).MemberPieces.OfType<IFastenerMemberPiece>())
                            {
                                if (!excludedCustomHangerFastenerIds.Contains(memberPiece.ID))
                                {
                                    excludedCustomHangerFastenerIds.Add(memberPiece.ID);
                                }
                            }
                        }
                    }
                    else if (IsAssociatedConnectorFastener(attachable, excludedCustomHangerFastenerIds))
                    {
                        result = false;
                    }
                    else if (attachable.IsNailed)
                    {
                        // A nailed hanger or holddown is never imported itself. If nailed
                        // connections are imported as fasteners, its fastener piece ids are
                        // recorded and result is reset to false; otherwise result is false from
                        // the setting. Nailed entities in other categories stay accepted.
                        if (MgmtSchemeManagerBC.HangerApplicationCategoryIds.Contains(modelItem.ApplicationCategoryId) || MgmtSchemeManagerBC.HolddownApplicationCategoryIds.Contains(modelItem.ApplicationCategoryId))
                        {
                            result = ancillaryItemSettings.ImportNailedConnectionsAsFasteners;

                            if (result)
                            {
                                result = false;
                                if (includedNailedHangerFastenerIds != null)
                                {
                                    foreach (IFastenerMemberPiece memberPiece in (attachable as IModelEntityItem).MemberPieces.OfType<IFastenerMemberPiece>())
                                    {
                                        if (!includedNailedHangerFastenerIds.Contains(memberPiece.ID))
                                        {
                                            includedNailedHangerFastenerIds.Add(memberPiece.ID);
                                        }
                                    }
                                }
                            }
                        }
                        else if (modelItem.ApplicationCategoryId == MgmtSchemeManagerBC.ApplicationCategoryId_Fasteners)
                        {
                            // A nailed fastener is accepted only when
                            // IsAssociatedConnectorFastener matches it against the included list
                            // that earlier nailed hangers and holddowns fill.
                            result = IsAssociatedConnectorFastener(attachable, includedNailedHangerFastenerIds);
                        }
                    }
                    else if (attachable.IsFastenerOnly)
                    {
                        // Only reached for entities that are not nailed, so fastener-only,
                        // non-nailed attachables are rejected.
                        result = false;
                    }
                    else if (modelItem.ApplicationCategoryId == MgmtSchemeManagerBC.ApplicationCategoryId_Fasteners)
                    {
                        // Fastener-category entities made only of fastener pieces, all with
                        // quantity 0, are rejected. An empty member piece list satisfies both All
                        // checks and is rejected too, while mixed pieces or any nonzero quantity
                        // stay accepted.
                        if (modelItem.MemberPieces.All(mp => mp is IFastenerMemberPiece))
                        {
                            if ((attachable as IModelEntityItem).MemberPieces.OfType<IFastenerMemberPiece>().All(mp => mp.Quantity == 0))
                            {
                                result = false;
                            }
                        }
                    }
                }
            }
            return result;
        }
    }
}
