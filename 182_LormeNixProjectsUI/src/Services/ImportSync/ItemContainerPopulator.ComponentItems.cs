/*
 * Builds and updates items in an item container during model import: bill-of-material items from
 * consolidation groups, wall panel components with their subcomponents, and truss components taken
 * from the model or read from truss files. New items pass through AddItemToParent, which attaches
 * the item, sets tracking points unless the parent is a component item, computes volumes and
 * weight, and picks a report group and item settings. A given application category node's report
 * group wins; otherwise the choice falls back through entity type, beam location,
 * model-import-only category, application category and material category. Truss updates record
 * names of missing library trusses in _invalidTrussLibraryTrusses and append read errors to the
 * caller's list.
 */
using Piece = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Piece;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessLogic;
using LormeNix.EntityTypes;
using LormeNix.Fabrication.Integration.Primitives;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Resources;
using LormeNix.General;
using LormeNix.Geometry;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DataAccess;
using LormeNix.Infrastructure.DataMapping;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Integration.FramingModel;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using ApplicationCategoryNode = LormeNix.Administration.BusinessEntities.Integration.ApplicationCategoryNode;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Design;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.DesignSettings;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.UI.Services;
using LormeNix.SortEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Resource = LormeNix.Fusion.Resources.Resource;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public sealed partial class ItemContainerPopulator : IItemContainerPopulator
    {
        /// <summary>
        /// Makes one BOM item for a consolidation group, adds it to the container and registers it
        /// in idToItem. If the group's material is unknown it becomes a manual entry item with no
        /// piece created here; otherwise an individual item with calculated quantity 1 and a single
        /// piece built from the group. SetBOMItemQuantityAndPrice runs last, once the item already
        /// has its parent.
        /// </summary>
        private void CreateAncillaryItem(Structure structure, IItemContainer itemContainer, IConsolidationGroup consolidationGroup,
            IDictionary<Guid, Item> idToItem, EntityCollection<Item> containerItems, IPricingEngine pricingEngine, bool importNotes)
        {
            Item item;

            // The group's actual length is passed for both length arguments of the manual entry
            // item.
            if (MaterialApi.Definitions.FindIMaterial(consolidationGroup.MaterialID) == null)
            {
                item = _itemCreatorUpdater.CreateManualEntryItem(consolidationGroup.Name, null, consolidationGroup.ActualLength, consolidationGroup.ActualLength, pricingEngine, structure.TransactionsId, structure.Id);
                // Total quantity starts at zero before SetBOMItemQuantityAndPrice runs at the end
                // of the method.
                item.TotalQuantity = 0;
                item.IsBOMItem = true;

                // Manual entry items get no application category and no pricing engine here.
                InitializeAncillaryItem(consolidationGroup.Name, null, structure, itemContainer, item, null);
            }
            else
            {
                item = new IndividualItem { CalculatedQuantity = 1, ItemType = ItemAndPieceType.Individual, IsBOMItem = true };

                // An empty application category id on the group is passed on as null rather than
                // Guid.Empty.
                InitializeAncillaryItem(consolidationGroup.Name, consolidationGroup.ApplicationCategoryID == Guid.Empty ? (Guid?)null : consolidationGroup.ApplicationCategoryID, structure, itemContainer, item, pricingEngine);

                Piece piece = _itemCreatorUpdater.CreatePiece(ItemAndPieceType.Individual, item, null, null, consolidationGroup);
                // The description comes from the piece's material, not from the group name.
                item.Description = piece.Material.Name;

                item.Pieces.Add(piece);
            }

            // Only import notes when the import settings say to do so.
            if (importNotes)
            {
                item.Note = consolidationGroup.Note;
            }

            AddItemToParent(item, itemContainer);

            // The guard keeps a second item with the same id from failing on Add; the first item
            // stored under an id stays.
            if (!idToItem.ContainsKey(item.Id))
            {
                idToItem.Add(item.Id, item);
            }

            SetBOMItemQuantityAndPrice(item, consolidationGroup);
        }

        /// <summary>
        /// Copies every polygon point of the first member into a new NonComponentMember on the
        /// piece; a null member or polygon leaves the piece unchanged.
        /// </summary>
        private void PopulateNonComponentMemberInformation(IMember firstMember, Piece piece)
        {
            if (firstMember != null && firstMember.Polygon != null)
            {
                piece.NonComponentMember = new NonComponentMember();
                piece.NonComponentMember.Polygon.AddRange(firstMember.Polygon);
                // Always 2, whatever the number of points copied.
                piece.NonComponentMember.NumPointsOnFirstEnd = 2;
            }
        }

        /// <summary>
        /// Creates a component item under itemParent. If creation yields null or
        /// shouldAddWallComponent is false, the item is returned as is, unfilled and not added to
        /// any parent. Otherwise it fills the panel, updates it, records dropped pieces, and adds
        /// it to the parent only when the design status check passes; on failure null is returned.
        /// </summary>
        private ComponentItem CreateWallComponent(IEntityItem entityItem, IItemParent itemParent, string description, IItemContainer itemContainer, bool hasSubComponents, StructureModel structureModel, IPricingEngine pricingEngine, bool shouldAddWallComponent, ApplicationCategoryNode appCatNode)
        {
            var componentItem = _componentItemCreatorUpdater.CreateComponentItemByParent(itemParent, pricingEngine);

            if (componentItem != null && shouldAddWallComponent)
            {
                // With no category node, empty ids are passed to FillWallPanel.
                Guid reportGroupId = Guid.Empty;
                Guid reportGroupItemSettingsId = Guid.Empty;

                if(appCatNode is not null)
                {
                    reportGroupId = appCatNode.ReportGroupId;
                    reportGroupItemSettingsId = appCatNode.ReportGroupItemSettingsId;
                }

                // Some wall panels don't have a  "chord" or and "end" subcomponent (aka Stick Wall panels)    
                var droppedPieces = _componentItemCreatorUpdater.FillWallPanel(componentItem, entityItem, hasSubComponents, StockLengthProvider.Default, reportGroupId, reportGroupItemSettingsId);

                UpdateComponentItem(componentItem.Component.FilePath, description, componentItem, itemContainer, entityItem, structureModel);

                // Dropped pieces are kept per component in the structure model so they can be
                // looked up by component later.
                if (droppedPieces.Any())
                    structureModel.DroppedMembers.Add(componentItem, droppedPieces);

                if (CheckDesignStatus(componentItem.Component.DesignStatus, componentItem.Name))
                {
                    ItemManagerBC.AddUserDefinedValues(componentItem.OrderTransactionId, componentItem);
                    AddItemToParent(componentItem, itemParent, null, appCatNode);
                }
                else
                {
                    // A failed design check returns null, although the item was already filled,
                    // updated and possibly entered in DroppedMembers.
                    componentItem = null;
                }
            }

            return componentItem;
        }

        /// <summary>
        /// Links the item to a Set or, failing that, a Structure; any other container leaves both
        /// ids untouched. It then syncs setup quantity, sets description and file path, adds a
        /// framing model reference and sets the application category.
        /// </summary>
        private void UpdateComponentItem(string file, string description, ComponentItem componentItem, IItemContainer itemContainer, IEntityItem modelItem, StructureModel structureModel)
        {
            var set = itemContainer as Set;
            var structure = itemContainer as Structure;

            if (set != null)
            {
                componentItem.SetId = set.Id;
            }
            else if (structure != null)
            {
                componentItem.StructureId = structure.Id;
            }

            if (componentItem.LinkSetupQuantityToQuantity)
            {
                componentItem.SetupQuantity = componentItem.TotalQuantity;
            }

            componentItem.Description = description;
            componentItem.Component.FilePath = file;

            // Each call appends a new reference, so calling it twice for one item leaves two
            // references.
            componentItem.FramingModelReferences.Add(CreateNewFramingModelReference(componentItem.Id, modelItem, structureModel));

            if (modelItem is IModelEntityItem modelEntityItem && modelEntityItem.ApplicationCategoryId != Guid.Empty)
            {
                componentItem.ApplicationCategoryId = modelEntityItem.ApplicationCategoryId;
            }
            else
            {
                // Used when the model item is not an IModelEntityItem or carries an empty
                // category.
                componentItem.ApplicationCategoryId = MaterialApi.MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.WallPanel);
            }
        }

        /// <summary>
        /// Gets the ID of component file (<see cref="ComponentFilesId"/>) for the Model Entity item.
        /// </summary>
        private Guid? GetComponentFileId(IModelTruss modelItem)
        {
            // Stays null for a null model item or an empty library truss id; the id is returned
            // only when the truss data store confirms it exists.
            Guid? componentFilesId = null;

            if (modelItem != null)
            {
                var libraryTrussId = ((ModelTruss)modelItem).LibraryTrussID;
                if (libraryTrussId != Guid.Empty)
                {
                    (BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(TrussData).Name) as TrussDataBC).
                        CheckIfEntityExists(libraryTrussId, out bool entityExists);

                    if (entityExists)
                    {
                        componentFilesId = libraryTrussId;
                    }
                    else
                    {
                        // A missing library truss leaves the component with no file id and records
                        // the model item's name.
                        _invalidTrussLibraryTrusses.Add(modelItem.Name);
                    }
                }
            }

            return componentFilesId;
        }

        /// <summary>
        /// Attaches the item and derives its report group and item settings. A node with a
        /// non-empty report group supplies both ids directly; otherwise a relationship is looked up
        /// from the most specific source available, and if none is found the item's existing ids
        /// are left unchanged.
        /// </summary>
        private void AddItemToParent(Item item, IItemParent itemParent, IModelEntityItem modelItem = null, ApplicationCategoryNode appCatNode = null)
        {
            ItemBC.AddItemToParent(item, itemParent);

            // Don't set trackpoints for wall components
            if (!(itemParent is ComponentItem))
            {
                // Tracking points are assigned for the home facility returned by the facility
                // manager.
                ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>().SetTrackingPointsForItem(item, _facilityManagerBC.GetHomeFacility());
            }

            // Unconditionally calculate these values here.
            ItemManagerBC.CalculateVolumesAndWeight(item);

            // A node whose report group is empty is treated like no node at all.
            if (appCatNode is null || appCatNode.ReportGroupId == Guid.Empty)
            {
                // The model category is only resolved when a model item is passed; otherwise it
                // stays null and the model-import-only branch cannot match.
                Guid? modelCategoryId = modelItem is null ? null : _modelCategories.GetImportApplicationCategoryId(modelItem);
                ReportGroupRelationship reportGroupRelationship = null;
                // A component with an entity type id is matched by entity type and usage category,
                // ahead of any application category it has.
                if (item is ComponentItem componentItem && componentItem.Component.EntityTypeId.HasValue)
                {
                    reportGroupRelationship = ReportGroupRelationshipManagerBC.GetReportGroupRelationship(componentItem.Component.EntityTypeId.Value, componentItem.Component.UsageCategory, ReportGroupRelationshipType.EntityType);
                }
                else if (item.ApplicationCategoryId.HasValue)
                {
                    // Beam location takes priority over the model category and the item's own
                    // application category.
                    var beamLocationId = GetBeamLocationId(item);

                    if (beamLocationId.HasValue)
                    {
                        reportGroupRelationship = ReportGroupRelationshipManagerBC.GetReportGroupRelationship(beamLocationId.Value, null, ReportGroupRelationshipType.BeamLocation);
                    }
                    else if (modelCategoryId != null && (MgmtSchemeManagerBC.ApplicationCategoryId_BeamCappingPlate == modelCategoryId || MgmtSchemeManagerBC.WallMembersModelImportOnlyApplicationCategoryIds.Contains(modelCategoryId.Value)))
                    {
                        // If the application category is a Beam Capping Plate or one of the categories
                        // imported only from the model, then it is a Model Import Truss Member
                        reportGroupRelationship = ReportGroupRelationshipManagerBC.GetReportGroupRelationship(modelCategoryId.Value, null, ReportGroupRelationshipType.ModelImportOnlyApplicationCategory);
                    }
                    else
                    {
                        reportGroupRelationship = ReportGroupRelationshipManagerBC.GetReportGroupRelationship(item.ApplicationCategoryId.Value, null, ReportGroupRelationshipType.ApplicationCategory);
                    }
                }
                else
                {
                    // Composite items don't have an application category set by user, so we need to match their material to the proper
                    // application category in ItemSettings
                    Guid? materialCategoryId = null;

                    // Composite items use the composite piece's material category; others use the
                    // first piece, and an item with no pieces gets no lookup.
                    if (item is CompositeItem compositeItem)
                    {
                        materialCategoryId = compositeItem.CompositePiece.MaterialCategoriesID;
                    }
                    else
                    {
                        var piece = item.Pieces.FirstOrDefault();
                        materialCategoryId = piece?.MaterialCategoriesID;
                    }

                    if (materialCategoryId != null)
                    {
                        reportGroupRelationship = ReportGroupRelationshipManagerBC.GetReportGroupRelationship(materialCategoryId.Value, null, ReportGroupRelationshipType.MaterialCategory);
                    }
                }

                if (reportGroupRelationship != null)
                {
                    item.ReportGroupId = reportGroupRelationship.ReportGroupId;
                    item.ItemSettingsId = reportGroupRelationship.ItemSettingsId;
                }
            }
            else
            {
                item.ReportGroupId = appCatNode.ReportGroupId;
                item.ItemSettingsId = appCatNode.ReportGroupItemSettingsId;
            }
        }

        /// <summary>
        /// This method returns BeamLocation ReportGroup Guid based on Beam Location
        /// </summary>
        private Guid? GetBeamLocationId(Item item)
        {
            // Maps an individual item's beam location to its report group relationship id, e.g.
            // BeamsRoof gives ReportGroupRelationship_BeamsRoofId. Non-individual items, items
            // without a location and locations outside the four listed cases return null.
            if (item is IndividualItem individualItem)
            {
                if (individualItem.BeamLocation.HasValue)
                {
                    switch (individualItem.BeamLocation)
                    {
                        case FrameLocation.BeamsFloor:
                            return ReportGroupRelationshipManagerBC.ReportGroupRelationship_BeamsFloorId;
                        case FrameLocation.BeamsFrame:
                            return ReportGroupRelationshipManagerBC.ReportGroupRelationship_BeamsFrameId;
                        case FrameLocation.BeamsRoof:
                            return ReportGroupRelationshipManagerBC.ReportGroupRelationship_BeamsRoofId;
                        case FrameLocation.BeamsOther:
                            return ReportGroupRelationshipManagerBC.ReportGroupRelationship_BeamsOtherId;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null for an invalid subentity without creating anything. Subcomponents are
        /// created with hasSubComponents false.
        /// </summary>
        private ComponentItem AddWallSubcomponentToParent(string name, IEntityItem wallSubEntity, ComponentItem parentComponentItem, IItemContainer itemContainer,
            StructureModel structureModel, IPricingEngine pricingEngine, bool shouldAddWallComponent,
             ApplicationCategoryNode appCatNode)
        {
            ComponentItem componentItem = null;

            if (IsValidSubcomponent(wallSubEntity))
            {
                // For a wall named W1 and a subentity named Chord, the description is "W1 "
                // followed by the Resource.Component text, ", Chord".
                var wallPanelDescription = $"{name} {Resource.Component}, {wallSubEntity.Name}";

                componentItem = CreateWallComponent(wallSubEntity, parentComponentItem, wallPanelDescription, itemContainer, false, structureModel, pricingEngine, shouldAddWallComponent,
                    appCatNode);
            }

            return componentItem;
        }

        /// <summary>
        /// Refreshes a truss component and its item from the model. Read errors are added to errors
        /// and nothing is updated. The shared component is filled only if no item in idToItem
        /// already carries this library truss.
        /// </summary>
        private void UpdateTruss(Structure structure, IModelEntityItem modelItem, IDictionary<Guid, Item> idToItem, string path, Component existingComponent,
            ComponentItem existingComponentItem, List<BrokenRule> errors, IEnumerable<IModelEntityItem> allModelItems, ApplicationCategoryNode appCatNode = null)
        {
            var fileName = GetTrussFileName(path, modelItem);
            var modelTruss = modelItem as IModelTruss;

            BrokenRule error = null;
            // A truss already held by the model item is used; the file is read only otherwise, and
            // only that read can set error.
            var truss = modelTruss != null && modelTruss.Truss != null ?
                modelTruss.Truss : _modelFileReader.ReadTruss(fileName, ref error);

            // A truss that points to another master is swapped for the master model item's truss
            // when both names match; SingleOrDefault throws if several model items share that
            // ItemId.
            if (truss != null && truss.MasterID != null && truss.MasterID != truss.ID)
            {
                var modelItemMaster = allModelItems.SingleOrDefault(m => m.ItemId == truss.MasterID) as IModelTruss;

                if (modelItemMaster != null && truss.Name == modelItemMaster.Name && modelItemMaster.Truss != null)
                    truss = modelItemMaster.Truss;
            }

            if (error == null)
            {
                var reportGroupId = Guid.Empty;
                var reportGroupItemSettingsId = Guid.Empty;

                if(appCatNode is not null)
                {
                    reportGroupId = appCatNode.ReportGroupId;
                    reportGroupItemSettingsId = appCatNode.ReportGroupItemSettingsId;
                }

                var nonParentMemberPieceUpdates = new Dictionary<Guid, Guid>();

                // Skips filling when some item in idToItem already uses this library truss, so the
                // shared component is filled at most once per truss.
                if (!idToItem.Values.OfType<ComponentItem>().Any(c => c.LibraryTrussID.HasValue && c.LibraryTrussID.Value == truss.ID && idToItem.ContainsKey(c.Id)))
                {
                    // Measures are recalculated unless the existing item has its Measures cost
                    // marked as manually changed.
                    _componentItemCreatorUpdater.FillComponent(existingComponent, truss, modelItem, existingComponentItem == null || !existingComponentItem.ManualCostChangeStatus.HasFlag(ManualCostChangeStatus.Measures), nonParentMemberPieceUpdates);

                    existingComponent.ComponentFilesId = GetComponentFileId(modelTruss);

                    // A failed design check returns before any item is updated, including
                    // existingComponentItem.
                    if (!CheckDesignStatus(existingComponent.DesignStatus, existingComponent.Name, true))
                        return;

                    // Updates other items in the structure that use this library truss, have no
                    // file path and are in idToItem, without a model item.
                    foreach (var item in ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>().GetItems(structure, true).OfType<ComponentItem>().Where(u => u.LibraryTrussID == truss.ID && string.IsNullOrEmpty(u.Component.FilePath) && idToItem.ContainsKey(u.Id)))
                    {
                        _componentItemCreatorUpdater.UpdateComponentItem(item, truss, null, null, false, nonParentMemberPieceUpdates, reportGroupId, reportGroupItemSettingsId);
                    }
                }

                // Runs whether or not the fill block ran, sharing the piece id updates gathered
                // above.
                _componentItemCreatorUpdater.UpdateComponentItem(existingComponentItem, truss, modelItem, null, false, nonParentMemberPieceUpdates, reportGroupId, reportGroupItemSettingsId);
            }
            else
            {
                errors.Add(error);
            }
        }
    }
}
