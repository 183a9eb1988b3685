/*
 * Turns imported framing model entities into project items inside an item container: trusses
 * become component items, wood and solid walls become a parent wall component with optional child
 * subcomponents, and other members or consolidation groups become individual, composite or BOM
 * items. Each creation path follows the same sequence: build or reuse the item, attach framing
 * model references, register it in the shared idToItem map, and add the model ids to
 * structureModel.ProcessedModelItemIds. The field _isImportAllFailedOrUndesignedItems carries the
 * user's remembered design-status answer from one item to the next. When the caller asks for it,
 * created items are also collected in _candidateItemsForHangerHolddownFastenerParentSetSearch for
 * a later hanger, holddown and fastener parent-setting step.
 */
namespace LormeNix.Projects.UI.Services.ImportSync
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LormeNix.Administration.BusinessEntities.Integration;
    using LormeNix.Administration.BusinessEntities.TrackingPoints;
    using LormeNix.Administration.BusinessManagers.Integration;
    using LormeNix.Defaults;
    using LormeNix.FabricatedItems;
    using LormeNix.Foundation.Core.Exceptions;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Integration.FramingModel;
    using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
    using LormeNix.ProjectManagement.BusinessManagers.Financials;
    using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
    using LormeNix.ProjectManagement.Resources;
    using FusionResource = LormeNix.Fusion.Resources.Resource;
    using TrussType = LormeNix.Integration.FramingModel.TrussType;

    #endregion

    /// <summary>
    /// Populates an ItemContainer with a model from a CET file.
    /// </summary>
    public sealed partial class ItemContainerPopulator : IItemContainerPopulator
    {
        /// <summary>
        /// Adds consolidation group to item container.
        /// </summary>
        /// <param name="consolidationGroup">The consolidation group item.</param>
        /// <param name="structure">Structure the item belongs to.</param>
        /// <param name="itemContainer">Item container to be populated.</param>
        /// <param name="idToItem">Key is cet id and value is item.</param>
        /// <param name="pricingEngine">PricingEngine for calculating price.</param>
        /// <param name="importNotes">Flag that user chosen to "Import Notes and Comments" (if true).</param>
        /// <returns>Returns a list of errors.</returns>
        public IList<BrokenRule> PopulateContainerWithBOMItem(IConsolidationGroup consolidationGroup
                                                            , Structure structure
                                                            , IItemContainer itemContainer
                                                            , IDictionary<Guid, Item> idToItem
                                                            , IPricingEngine pricingEngine,
                                                            bool importNotes)
        {
            // The returned list holds at most one entry, because any exception ends the attempt.
            // It stays empty when the group was matched or created without an error.
            var errors = new List<BrokenRule>();
            // The container's current items are fetched once and used both for matching and by the
            // creation call.
            var items = itemContainer.GetItems();
            try
            {
                // The first existing BOM item with the same shortened name and a compatible
                // individual type counts as the same item, so re-importing a group updates that
                // item instead of adding a duplicate.
                var existingItem = items.FirstOrDefault(item => SimilarBOMItems(item, consolidationGroup));
                if (existingItem == null)
                {
                    // No match was found, so a new item is built from the consolidation group
                    // through the CreateAncillaryItem overload that takes the group.
                    CreateAncillaryItem(structure, itemContainer, consolidationGroup, idToItem, items, pricingEngine, importNotes);
                }
                else
                {
                    if (importNotes)
                    {
                        // Notes are replaced only when the user chose to import them. A null group
                        // note then also clears the existing note.
                        existingItem.Note = consolidationGroup.Note;
                    }

                    // The reused item is registered so that later lookups by id during this import
                    // find it; the ContainsKey check keeps a second registration from throwing on
                    // Add.
                    if (!idToItem.ContainsKey(existingItem.Id))
                    {
                        idToItem.Add(existingItem.Id, existingItem);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is handed to the shared exception handler and turned into a broken
                // rule naming the group and the exception message, so one bad group does not stop
                // the whole import.
                ExceptionHelper.Instance.ProcessException(ex);
                errors.Add(new BrokenRule(Resource.ImportTruss_CreateItem, new[] { consolidationGroup.Name, ex.Message }, null));
            }

            return errors;
        }

        #region SimilarBOMItems

        /// <summary>
        /// Compares BOM items.
        /// </summary>
        /// <param name="item">BOM item being checked.</param>
        /// <param name="consolidationGroupItem">Consolidation group item.</param>
        /// <returns>Returns true or false.</returns>
        public bool SimilarBOMItems(Item item, IConsolidationGroup consolidationGroupItem)
        {
            // Names are compared case-insensitively under the current culture, against the group
            // name after it passes through ShortDBName with false. The shortening is needed
            // because stored item names can be shorter than the imported names.
            if (string.Equals(item.Name, ShortDBName(consolidationGroupItem.Name, false), StringComparison.CurrentCultureIgnoreCase))
            {
                // Only connectors, composite individual items and plain individual items can
                // match. A composite-typed item or a component item never matches, even when its
                // name is the same.
                if (item.ItemType == ItemAndPieceType.Connector ||
                    item.ItemType == ItemAndPieceType.CompositeIndividualItem ||
                    item.ItemType == ItemAndPieceType.IndividualItem)
                {
                    // The type check alone is not enough: the object must also be an
                    // IndividualItem instance flagged as a BOM item. Only then does the detailed
                    // comparison in AreSimilarIndividualAndBOMItems decide the match.
                    if (item is IndividualItem && item.IsBOMItem)
                    {
                        return AreSimilarIndividualAndBOMItems((IndividualItem)item, item.ItemType, consolidationGroupItem);
                    }
                }
            }

            return false;
        }
        #endregion

        #region IsItemInWall

        /// <summary>
        /// Determines if an item's pieces belongs to a wall.
        /// </summary>
        /// <param name="wall">The wall to check whether the item exists in.</param>
        /// <param name="item">The item to check for.</param>
        /// <returns>Returns boolean on whether the pieces in the item exists in the given wall.</returns>
        public bool IsItemInWall(IModelEntityItem wall, Item item)
        {
            // The result stays false when none of the item's framing model references points at
            // this wall.
            bool isItemInWallParts = false;
            // For each reference whose parent wall id equals the wall's ID, the material category
            // keys of every piece in every wall part are gathered. Those keys are then compared
            // with the category of the item's first piece.
            foreach (var framingModelReference in item.FramingModelReferences.Where(x => x.ParentWallModelId == wall.ID))
            {
                var wallCategories = wall.Parts.SelectMany(x => x.GetAllPieces().Select(y => y.MaterialKey.MaterialCategoryKey));
                foreach (var categoryKey in wallCategories)
                {
                    // The item must have at least one piece, because First throws on an empty
                    // sequence. A single matching category is enough for the item to count as part
                    // of the wall.
                    if (categoryKey == item.GetAllPieces().First().MaterialKey.MaterialCategoryKey)
                    {
                        isItemInWallParts = true;
                        break;
                    }
                }
            }

            return isItemInWallParts;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Asks how items with a failed or missing design should be handled and remembers the answer.
        /// </summary>
        /// <param name="designStatus">The items for which the status is checked.</param>
        /// <param name="itemName">Name of the item.</param>
        /// <param name="isTrussItem">for if we are importing a truss item.</param>
        /// <returns> True or false.</returns>
        private bool CheckDesignStatus(SimpleDesignStatus? designStatus, string itemName, bool isTrussItem = false)
        {
            // The dialog service receives the current remembered answer and returns a pair: Item1
            // says whether this item is imported, and Item2 is the answer to remember.
            var result = new Tuple<bool, bool?>(true, _isImportAllFailedOrUndesignedItems);
            result = _projectsDialogService.CheckDesignStatus(designStatus, _isImportAllFailedOrUndesignedItems, itemName, isTrussItem);
            // Storing Item2 lets a choice such as importing all failed or undesigned items carry
            // over, so later items in the same populator get the stored value instead of a fresh
            // answer.
            _isImportAllFailedOrUndesignedItems = result.Item2;

            return result.Item1;
        }

        /// <summary>
        /// Creates or reuses a truss component item for a group of model items that share one
        /// truss. Only the first model item is used as the truss, and the others are accumulated
        /// into the resulting item.
        /// </summary>
        private void CreateTruss(
                 Structure structure,
                 IItemContainer itemContainer,
                 IEnumerable<IModelEntityItem> modelItems,
                 IDictionary<Guid, Item> idToItem,
                 string path,
                 IEnumerable<IModelEntityItem> allModelItems,
                 Component existingComponent,
                 List<BrokenRule> errors,
                 StructureModel structureModel,
                 IPricingEngine pricingEngine,
                 Dictionary<BusinessObjectType, List<TrackingPointDefinitionGroup>> tpGroupMap = null,
                 ApplicationCategoryNode appCatNode = null,
                 bool addTrussToHangerHolddownFastenerParentSetCandidateList = false)
        {
            BrokenRule error = null;
            // modelItems must be non-empty and its first element must be an IModelTruss, otherwise
            // this cast or First throws.
            var modelTruss = (IModelTruss)modelItems.First();
            var trussFileName = GetTrussFileName(path, modelTruss);

            // do not create items for hangers
            if (modelTruss.FabricatedType != TrussType.FabricatedType.Hanger)
            {
                // A truss already loaded on the model entity is preferred. Otherwise the truss
                // file is read from disk, and a read failure is reported through the error
                // reference instead of an exception.
                var truss = modelTruss.Truss ?? _modelFileReader.ReadTruss(trussFileName, ref error);

                if (truss != null)
                {
                    // A truss that points at a different master is replaced by the master's loaded
                    // truss. This happens only when that master is among the imported items, has
                    // the same name and has its truss loaded, so copies share one definition.
                    if (truss.MasterID != null && truss.MasterID != truss.ID)
                    {
                         if (allModelItems.SingleOrDefault(mi => mi.ID == (Guid)truss.MasterID) is IModelTruss masterTruss
                             && truss.Name == masterTruss.Name
                             && masterTruss.Truss != null) { truss = masterTruss.Truss; }
                    }
                }

                // A read error blocks item creation, but the model items are still marked as
                // processed below and the error is recorded.
                if (error == null && truss != null)
                {
                    // Without an application category node, both report group ids stay Guid.Empty.
                    var componentId = Guid.Empty;
                    var productFileID = Guid.Empty;            
                    if (appCatNode != null)
                    {
                        componentId = appCatNode.ReportGroupId;
                        productFileID = appCatNode.ReportGroupItemSettingsId;
                    }

                    ComponentItem componentItem = null;
                    if (existingComponent == null)
                    {
                        // With no existing component, a new component and item are created. The
                        // dialog callback and the shared flag are passed by reference, so any
                        // design-status answer given there is remembered here too.
                        componentItem = _componentItemCreatorUpdater.CreateNewComponentItemAndComponent(
                                truss,
                                structure,
                                itemContainer,
                                pricingEngine,
                                _projectsDialogService.CheckDesignStatus,
                                ref _isImportAllFailedOrUndesignedItems,
                                modelTruss,
                                tpGroupMap,
                                componentId,
                                productFileID);
                    }
                    else
                    {
                        var idMappings = new Dictionary<Guid, Guid>();
                        // An existing component is refilled from this truss only if no component
                        // item already registered during this import has a component with this
                        // truss's file id. This keeps one component from being refilled for every
                        // copy of the same truss.
                        var existingComponentItems = idToItem.Values.OfType<ComponentItem>().ToList();
                        if (!existingComponentItems.Any(ci => ci.Component?.ComponentFilesId == truss.ID))
                        {
                            var componentItems = ItemManagerBC.Instance.GetItems(structure).ToList();
                            // The fourth argument is true when no item in the structure yet uses
                            // the existing component's file id. idMappings is handed to
                            // FillComponent first and then to the update and create calls below,
                            // so they all work from the same mapping.
                            _componentItemCreatorUpdater.FillComponent(existingComponent, truss, modelTruss,
                                !componentItems.Any(i => (i as ComponentItem)?.Component?.ComponentFilesId == existingComponent.ComponentFilesId), idMappings);
                            // Every component item in the structure that already points at this
                            // truss's file id is updated, so items created by earlier imports keep
                            // up with the refreshed truss.
                            foreach (var item in componentItems.OfType<ComponentItem>().Where(i => i.Component.ComponentFilesId == truss.ID))
                            {
                                _componentItemCreatorUpdater.UpdateComponentItem(item, truss, null, null,
                                     false, idMappings, componentId,
                                    productFileID);
                            }
                        }

                        componentItem = _componentItemCreatorUpdater.CreateNewItemWithExistingComponent(
                            truss,
                            itemContainer,
                            existingComponent,
                            pricingEngine,
                            modelTruss,
                            tpGroupMap,
                            idMappings,
                            componentId,
                            productFileID);
                    }

                    if (componentItem != null)
                    {
                        // Trusses default to the roof truss category name and switch to the floor
                        // truss name only when the model categories classify the truss as a floor
                        // truss.
                        var productCategoryName = FusionResource.ProductCategoryEnum_RoofTrussSingular;
                        if (_modelCategories.IsFloorTruss(modelTruss))
                        {
                            productCategoryName = FusionResource.ProductCategoryEnum_FloorTrussSingular;
                        }

                        UpdateComponentItem(path, productCategoryName, componentItem, itemContainer, modelTruss, structureModel);
                        // The remaining model items of the group are folded into this one
                        // component item instead of each getting its own item.
                        AccumulateModelItemInToExistingItem(modelItems, componentItem, allModelItems, structureModel);
                        if (!idToItem.ContainsKey(componentItem.Id))
                        {
                            idToItem.Add(componentItem.Id, componentItem);
                        }

                        // The component file id is set once the item has been created or updated.
                        componentItem.Component.ComponentFilesId = GetComponentFileId(modelTruss);

                        // The item joins the hanger, holddown and fastener parent candidates only
                        // when the caller asks for it.
                        if (addTrussToHangerHolddownFastenerParentSetCandidateList)
                        {
                            _candidateItemsForHangerHolddownFastenerParentSetSearch.Add(componentItem);
                        }
                    }
                }

                // All ids in the group are marked processed even when the truss could not be read
                // or created. Hanger trusses skip this whole block, so they are neither created
                // nor marked here.
                structureModel.ProcessedModelItemIds.AddRange(modelItems.Select(mi => mi.ID));
                if (error != null)
                {
                    errors.Add(error);
                }
            }
        }

        private void CreateWall(
                Structure structure,
                IItemContainer itemContainer,
                IWall wall,
                IDictionary<Guid, Item> idToItem,
                StructureModel structureModel,
                IPricingEngine pricingEngine,
                EntityCollection<Item> containerItems,
                IEnumerable<IModelEntityItem> allModelItems,
                ApplicationCategoryNode appCatNode = null,
                bool addWallToHangerHolddownFastenerParentSetCandidateList = false)
        {
            // Only wood and solid walls get a parent name. For any other wall kind, parent stays
            // null and nothing is created or marked processed.
            ComponentItem parent = null;
            string parentName = null;
            var wallSettings = GetWallSettings(structureModel, wall);
            if (wall is IWoodWall)
            {
                parentName = ((IWoodWall)wall).WallTypeName;
            }
            else if (wall is ISolidWall)
            {
                parentName = Resource.WallPanel_Solid;
            }

            if (parentName != null)
            {
                // The parent name is the singular wall panel category resource, followed by ", "
                // and the wall type name, or the solid wall resource for solid walls.
                parentName = FusionResource.ProductCategoryEnum_WallPanelSingular + ", " + parentName;
                // The last boolean is true when framing members are not rolled up, which is the
                // case where the parent receives child subcomponents below.
                parent = CreateWallComponent(wall, itemContainer, parentName, itemContainer, true, structureModel, pricingEngine, !wallSettings.ShouldRollFramingMembers, appCatNode);
            }

            if (parent != null)
            {
                var childComponentItems = new List<ComponentItem>();

                if (wall.Parts.Any())
                {
                    foreach (var framingMember in wall.Parts)
                    {
                        // Wall settings are applied to every framing member, whether or not
                        // members are rolled into the parent.
                        ApplyWallSettings(structure, itemContainer, framingMember, idToItem, structureModel, pricingEngine, containerItems, allModelItems, wall, wallSettings, false, appCatNode);

                        if (!wallSettings.ShouldRollFramingMembers)
                        {
                            // When members are not rolled up, each member becomes a subcomponent
                            // of the parent. Nailing is added when ShouldAddWallNailing allows it,
                            // and only non-null child items are kept for the structure update.
                            var childComponentItem = AddWallSubcomponentToParent(wall.Name, framingMember, parent, itemContainer, structureModel, pricingEngine, true, appCatNode);

                            var modelMemberForNailing = framingMember as IModelEntityItem;
                            if (ShouldAddWallNailing(childComponentItem, modelMemberForNailing))
                            {
                                AddWallNailing(childComponentItem, framingMember as IModelEntityItem, wall);
                            }

                            if (childComponentItem != null)
                            {
                                childComponentItems.Add(childComponentItem);
                            }
                        }
                    }
                }

                if (!wallSettings.ShouldRollFramingMembers)
                {
                    // Parent and child components are added to the structure's component list only
                    // when missing, so repeated imports of the same wall do not list a component
                    // twice.
                    if (!structure.Components.Contains(parent.Component))
                    {
                        structure.Components.Add(parent.Component);
                    }

                    foreach (var componentItem in childComponentItems)
                    {
                        if (!structure.Components.Contains(componentItem.Component))
                        {
                            structure.Components.Add(componentItem.Component);
                        }
                    }

                    if (!idToItem.ContainsKey(parent.Id))
                    {
                        idToItem.Add(parent.Id, parent);
                    }

                    // The parent's calculated wall fields, volumes and weight are worked out only
                    // after all child subcomponents have been attached, so the totals include
                    // them.
                    _componentItemFieldSetter.SetCalculatedWallFields(parent);
                    ItemManagerBC.CalculateVolumesAndWeight(parent);
                }

                // The wall id is marked processed in both the rolled and unrolled cases once a
                // parent exists.
                structureModel.ProcessedModelItemIds.Add(wall.ID);
                if (addWallToHangerHolddownFastenerParentSetCandidateList)
                {
                    _candidateItemsForHangerHolddownFastenerParentSetSearch.Add(parent);
                }
            }
        }

        /// <summary>
        /// Creates new ancillary item and populates its pieces.
        /// </summary>
        /// <param name="structure">Structure where the item will be created at.</param>
        /// <param name="itemContainer">ItemContainer where the item will be created at.</param>
        /// <param name="modelItem">Ancillary item.</param>
        /// <param name="idToItem">key = component file id, value = new item.</param>
        /// <param name="containerItems">All existing items.</param>
        /// <param name="ancillaryItemSettings">All Settings on the form.</param>
        /// <param name="structureModel">Where the overall model towers all items imported</param>
        /// <param name="allModelItems">A list of all items imported in from the cet.</param>
        /// <param name="pricingEngine">Pricing engine for calculations.</param>
        /// <param name="wallId">The wallId in the model, if available.</param>
        /// <param name="path">The path of the file.</param>
        /// <param name="appCatNode">Current app cat node being imported.</param>
        /// <param name="excludedCustomHangerFastenerIds">Custom hanger fastener ids to exclude in import</param>
        /// <param name="includedNailedHangerFastenerIds">Nailed hanger fastener ids to include in import</param>
        /// <param name="addItemToHangerHolddownFastenerParentSetCandidateList">Whether the passed in ancillary item should be added to the resulting item list for use in subsequence steps to determine hanger-holddown-fastener post-import parent-child relationship</param>
        private void CreateAncillaryItem(
            Structure structure,
            IItemContainer itemContainer,
            IModelEntityItem modelItem,
            IDictionary<Guid, Item> idToItem,
            EntityCollection<Item> containerItems,
            AncillaryItemSettings ancillaryItemSettings,
            StructureModel structureModel,
            IEnumerable<IModelEntityItem> allModelItems,
            IPricingEngine pricingEngine,
            Guid? wallId,
            string path,
            ApplicationCategoryNode appCatNode,
            IList<Guid> excludedCustomHangerFastenerIds,
            IList<Guid> includedNailedHangerFastenerIds,
            bool addItemToHangerHolddownFastenerParentSetCandidateList = false)
        {
            // Four gates must pass in order before anything is created: import eligibility, the
            // design-status prompt, non-null member pieces, and a material on every piece. Failing
            // any of them leaves the model item unprocessed.
            if (CanImportAsAncillaryItem(modelItem, containerItems, ancillaryItemSettings, idToItem.Values, allModelItems, structureModel, path, excludedCustomHangerFastenerIds: excludedCustomHangerFastenerIds, includedNailedHangerFastenerIds: includedNailedHangerFastenerIds))
            {
                if (CheckDesignStatus(modelItem.SimpleDesignStatus, modelItem.Name, false))
                {
                    if (modelItem.MemberPieces != null)
                    {
                        // only create if every piece has material
                        if (!modelItem.MemberPieces.Any(m => m.Material == null))
                        {
                            // Application categories with fabrication type settings, with or
                            // without location, make unfabricated items take the assembly variants
                            // of their item type.
                            var hasFabricationTypeSettings =
                                MgmtSchemeManagerBC.FabricationTypeSettingsApplicationCategoryIds.Contains(modelItem.ApplicationCategoryId)
                                || MgmtSchemeManagerBC.FabricationTypeAndLocationSettingsApplicationCategoryIds.Contains(modelItem.ApplicationCategoryId);
                            var isNotFabricated = modelItem.FabricatedType == TrussType.FabricatedType.None;

                            Item item;
                            // The item type comes from a simple table. Composite with settings and
                            // not fabricated becomes CompositeAssemblyItem, otherwise
                            // CompositeItem. Non-composite with settings and not fabricated
                            // becomes CompositeIndividualItem, otherwise IndividualItem.
                            if (IsComposite(modelItem))
                            {
                                var compositeItemType = hasFabricationTypeSettings && isNotFabricated
                                    ? ItemAndPieceType.CompositeAssemblyItem
                                    : ItemAndPieceType.CompositeItem;
                                item = new CompositeItem { CalculatedQuantity = 1f, ItemType = compositeItemType };
                            }
                            else
                            {
                                var individualItemType = hasFabricationTypeSettings && isNotFabricated
                                    ? ItemAndPieceType.CompositeIndividualItem
                                    : ItemAndPieceType.IndividualItem;
                                item = new IndividualItem { CalculatedQuantity = 1f, ItemType = individualItemType };
                            }
                            
                            InitializeAncillaryItem(modelItem.Name, modelItem.ApplicationCategoryId, structure, itemContainer, item, pricingEngine);
                            var framingModelReference = AddNewFramingModelReferenceToItem(modelItem, item, structureModel, wallId, null);
                            // Because every piece was checked to have a material, this is simply
                            // the first member piece. It is null only when MemberPieces is empty.
                            var equivAndLF = modelItem.MemberPieces.FirstOrDefault(m => m.Material != null);

                            var piece = _itemCreatorUpdater.CreatePiece(ItemAndPieceType.IndividualItem, item, framingModelReference, equivAndLF);
                            
                            // The model's design status is copied unless it is NotApplicable.
                            // Items designed by others are forced back to NotApplicable.
                            if (modelItem.SimpleDesignStatus != SimpleDesignStatus.NotApplicable)
                            {
                                item.DesignStatus = modelItem.SimpleDesignStatus;
                                if (modelItem.DesignByOthers)
                                {
                                    item.DesignStatus = SimpleDesignStatus.NotApplicable;
                                }
                            }

                            if (item is IndividualItem individualItem)
                            {
                                PopulateNonComponentMemberInformation(equivAndLF as IMember, piece);
                                item.Description = piece.Material.Name;
                                ((IndividualItem)item).BeamLocation = (equivAndLF as EntityPiece)?.FrameLocationType == FrameLocation.NONE ? null : (FrameLocation?)(equivAndLF as EntityPiece)?.FrameLocationType;

                                // The reference quantity is calculated before the piece is added,
                                // from the first piece, the model item and the structure model.
                                framingModelReference.Quantity = CalculateFramingModelQuantity(equivAndLF, modelItem, item, structureModel);
                                ((IndividualItem)item).Pieces.Add(piece);
                            }
                            else
                            {
                                _itemCreatorUpdater.AddCompositePieces(modelItem, item, equivAndLF, piece);
                                // For adjustable columns, the description lists the main piece's
                                // material and then each other piece's material. For example,
                                // materials A, B and C give "A + B + C".
                                if (modelItem.ApplicationCategoryId == _modelCategories.AdjustableColumnApplicationCategoriesID)
                                {
                                    if (item is CompositeItem compositeItem && compositeItem.CompositePiece != null)
                                    {
                                        var materialNames = compositeItem.CompositePiece.Pieces.Where(x => x.Id != piece.Id).Select(x => x.Material).ToList();
                                        compositeItem.Description = piece.Material.Name;
                                        foreach (var material in materialNames)
                                        {
                                            compositeItem.Description = compositeItem.Description + " + " + material.Name;
                                        }
                                    }
                                }
                            }

                            AddItemToParent(item, itemContainer, modelItem, appCatNode);

                            // The model item is marked processed only after an item was really
                            // built, unlike the truss path, which marks its ids even on failure.
                            structureModel.ProcessedModelItemIds.Add(modelItem.ID);
                            if (!idToItem.ContainsKey(item.Id))
                            {
                                idToItem.Add(item.Id, item);
                            }

                            // The final quantity is set after registration, and UseModelQuantity
                            // decides from the model item and all imported items whether the
                            // model's quantity applies.
                            SetItemQuantity(item, UseModelQuantity(modelItem, allModelItems));

                            if (addItemToHangerHolddownFastenerParentSetCandidateList)
                            {
                                _candidateItemsForHangerHolddownFastenerParentSetSearch.Add(item);
                            }
                        }
                    }
                }
            }
        }

    #endregion
    }
}
