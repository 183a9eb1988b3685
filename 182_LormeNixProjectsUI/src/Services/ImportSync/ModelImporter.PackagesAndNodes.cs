/*
 * Keeps a structure's packages, sets and items in step with an imported framing model.
 * UpdatePackages matches the model's truss package subgroups to the structure's Package sets by
 * name, creates and fills packages, drops the rest along with their invoice group entries, and
 * rewrites the saved package filter XML. AddNodesToParent walks the import template nodes for one
 * parent container and creates level or named sets, creates bills of materials, or fills the
 * parent directly, after a size guard for large models. RemoveItemsNotInCurrentPattern and
 * DeleteOldItems prune items that were not imported, and UpdateFormulaTypeUserDefinedFieldValues
 * and UpdateModelType refresh the structure's related data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.SecurityLogic;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Common.SecurityLogic;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.FramingModel;
using LormeNix.Management.Diagnostics;
using LormeNix.Management.Projects.Services.ImportSync;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using Group = LormeNix.ProjectManagement.BusinessEntities.Groups.Group;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public sealed partial class ModelImporter : IModelImporter
    {
        /// <summary>
        /// Rebuilds the structure's packages from the model's truss package subgroups and saves
        /// each package's selection state in structure.PackagesFilterXML. structure is dereferenced
        /// without a check, and creating a package reads structure.DatabaseId.Value, so both must
        /// be present.
        /// </summary>
        private void UpdatePackages(
            StructureModel structureModel,
            Structure structure,
            OrderTransaction orderTransaction,
            IPricingEngine pricingEngine,
            IDictionary<Guid, Item> idToItem,
            string path,
            IEnumerable<Guid> packageTypesToImport,
            string packagesFilterXML,
            IList<Guid> excludedCustomHangerFastenerIds,
            IList<Guid> includedNailedHangerFastenerIds)
        {
            Log.Debug("ModelImporter.UpdatePackages|Updating packages|Structure=" + (structure != null ? structure.Reference : null));

            SetManagerBC setManagerBC = ManagerBCMapper.Instance.GetManagerBC<SetManagerBC, Set>();
            // The parsed filter node's children hold the selections saved by the previous import,
            // one node per package name.
            ImportGroupNode packageSettingsFromString = MgmtSchemeManagerBC.GetPackageSettingsFromString(packagesFilterXML);
            List<Package> existingPackages = structure.GetSets().OfType<Package>().ToList<Package>();
            List<Package> packageList = new List<Package>();
            // The old child nodes are copied before the list is cleared, so earlier IsSelected
            // choices can still be looked up by name. The list is then rebuilt only from subgroups
            // that are in the model and in packageTypesToImport, and entries for any other
            // packages drop out of the saved filter.
            List<ImportTemplateNode> existingNodes = ((IEnumerable<ImportTemplateNode>)((ImportTemplateNode)packageSettingsFromString).ChildImportTemplateNodes).ToList<ImportTemplateNode>();
            ((ImportTemplateNode)packageSettingsFromString).ChildImportTemplateNodes.Clear();

            using (IEnumerator<IGroup> enumerator = structureModel.ModelInfo.FramingModel.TrussPackages.Subgroups.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IGroup current = enumerator.Current;
                    if (current.ApplicationSelectionID.HasValue)
                    {
                        Guid applicationSelectionId = current.ApplicationSelectionID.Value;
                        // Subgroups with no application selection id, or one not in
                        // packageTypesToImport, get no filter node and never reach packageList, so
                        // any existing package with their name is removed further down.
                        if (packageTypesToImport.Contains<Guid>(applicationSelectionId))
                        {
                            // The package is matched by name ignoring case. SingleOrDefault throws
                            // if two existing packages share a name that differs only in case. The
                            // node lookup on the next line uses exact, case-sensitive equality and
                            // takes the first match.
                            Package package = existingPackages.SingleOrDefault<Package>((Func<Package, bool>)(x => string.Compare(x.Name, current.Name, true) == 0));
                            ImportTemplateNode importTemplateNode = existingNodes.FirstOrDefault<ImportTemplateNode>((Func<ImportTemplateNode, bool>)(x => x.Name == current.Name));
                            ((ImportTemplateNode)packageSettingsFromString).ChildImportTemplateNodes.Add((ImportTemplateNode)new ImportGroupNode(applicationSelectionId, current.Name, importTemplateNode == null || importTemplateNode.IsSelected));
                            // A subgroup with no saved node counts as selected, so new packages
                            // are imported by default. The filter node is added even when
                            // HandlePackages is false, but packages are created and filled only
                            // when it is true.
                            if (structureModel.HandlePackages && (importTemplateNode == null || importTemplateNode.IsSelected))
                            {
                                // A package is created only when the subgroup has entity items; an
                                // empty subgroup with no existing package gets no package. The new
                                // package is added to the structure's sets straight away so later
                                // lookups see it.
                                if (package == null && current.EntityItems.Any<FabricatedItems.IEntityItem>())
                                {
                                    package = setManagerBC.CreatePackage(current.Name, structure.Id, structure.Id, orderTransaction.Id, structure.DatabaseId.Value, structure.TransactionsDbId, applicationSelectionId, pricingEngine);
                                    structure.GetSets().Add((Set)package);
                                }
                                if (package != null)
                                {
                                    // An existing package is refilled even if its subgroup is
                                    // empty. It then either lands in packageList or, if it ends up
                                    // with no items, is removed below.
                                    this._itemContainerPopulator.PopulatePackageWithItems(package, current.EntityItems, structureModel, structure, idToItem, path, pricingEngine, excludedCustomHangerFastenerIds, includedNailedHangerFastenerIds);
                                    packageList.Add(package);
                                    ClearItems(current.EntityItems, package.GetItems(), structureModel);
                                }
                            }
                        }
                    }
                }
            }

            // An existing package is removed when no kept package has its exact name, or when it
            // has no items after filling. For example, with HandlePackages false packageList stays
            // empty, so every existing package is removed.
            List<Guid> removedPackageIds = new List<Guid>();
            using (IEnumerator<Package> enumerator = existingPackages.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Package existingPackage = enumerator.Current;
                    if (!packageList.Any<Package>((Func<Package, bool>)(x => x.Name == existingPackage.Name)) || !existingPackage.Items.Any<Item>())
                    {
                        structure.GetSets().Remove((Set)existingPackage);
                        removedPackageIds.Add(existingPackage.Id);
                    }
                }
            }

            // Removed package ids are purged from the order's invoice groups so none of them keeps
            // a GroupPackage pointing at a deleted package. In each invoice group, only the first
            // GroupPackage with a given SetsId is removed.
            if (removedPackageIds.Any<Guid>() && orderTransaction.InvoiceGroupCollection.Any<InvoiceGroup>())
            {
                foreach (InvoiceGroup invoiceGroup in (IEnumerable<InvoiceGroup>)orderTransaction.InvoiceGroupCollection)
                {
                    foreach (Guid packageId in removedPackageIds)
                    {
                        Guid id = packageId;
                        if (invoiceGroup.GroupItems.OfType<GroupPackage>().Any<GroupPackage>((Func<GroupPackage, bool>)(gp => gp.SetsId == id)))
                        {
                            ((IList)invoiceGroup.GroupItems).Remove((object)invoiceGroup.GroupItems.OfType<GroupPackage>().First<GroupPackage>((Func<GroupPackage, bool>)(gp => gp.SetsId == id)));
                        }
                    }
                }
            }

            // Saves the rebuilt node tree, which now holds only the current packages and their
            // selection flags.
            structure.PackagesFilterXML = MgmtSchemeManagerBC.GetStringFromImportGroupLevelSettingNodes(packageSettingsFromString);
        }

        /// <summary>
        /// Maps each entity that holds user-defined values to its formula calculators and passes
        /// the whole map to the manager in one call. The entities are the structure's production
        /// and delivery groups, the order's invoice and supplier groups, and then the structure and
        /// the order themselves. ToDictionary throws if the same group object appears in two of
        /// these collections, and Add throws if the structure or order is already a key.
        /// </summary>
        private IList<BrokenRule> UpdateFormulaTypeUserDefinedFieldValues(OrderTransaction orderTransaction, Structure structure)
        {
            Dictionary<Common.BusinessEntities.UserDefinedFields.IUserDefinedValuesAccessible, IEnumerable<Common.BusinessEntities.Formulas.IDynamicPropertyCalculator>> dictionary = new Dictionary<Common.BusinessEntities.UserDefinedFields.IUserDefinedValuesAccessible, IEnumerable<Common.BusinessEntities.Formulas.IDynamicPropertyCalculator>>();
            IEnumerable<Group> enumerable = ((IEnumerable)structure.ProductionGroups).Cast<Group>().Concat<Group>(((IEnumerable)structure.DeliveryGroups).Cast<Group>()).Concat<Group>(((IEnumerable)orderTransaction.InvoiceGroups).Cast<Group>()).Concat<Group>(((IEnumerable)orderTransaction.SupplierGroups).Cast<Group>());
            // With no groups, the empty dictionary created above is kept, so the structure and
            // order are still added and recalculated.
            if (enumerable.Any<Group>())
            {
                dictionary = enumerable.ToDictionary<Group, Common.BusinessEntities.UserDefinedFields.IUserDefinedValuesAccessible, IEnumerable<Common.BusinessEntities.Formulas.IDynamicPropertyCalculator>>((Func<Group, Common.BusinessEntities.UserDefinedFields.IUserDefinedValuesAccessible>)(group => (Common.BusinessEntities.UserDefinedFields.IUserDefinedValuesAccessible)group), (Func<Group, IEnumerable<Common.BusinessEntities.Formulas.IDynamicPropertyCalculator>>)(group => LormeNix.ProjectManagement.BusinessManagers.Groups.GroupManagerBC.GetUserDefinedFieldCalculators(group)));
            }
            dictionary.Add((Common.BusinessEntities.UserDefinedFields.IUserDefinedValuesAccessible)structure, new DynamicPropertyCalculatorProvider().GetCalculators(structure));
            dictionary.Add((Common.BusinessEntities.UserDefinedFields.IUserDefinedValuesAccessible)orderTransaction, new DynamicPropertyCalculatorProvider().GetCalculators(orderTransaction));
            UserDefinedValueManagerBC managerBc = ManagerBCMapper.Instance.GetManagerBC<UserDefinedValueManagerBC, Common.BusinessEntities.UserDefinedFields.UserDefinedValue>();
            return (IList<BrokenRule>)managerBc.UpdateFormulaTypeUserDefinedFieldValues((IDictionary<Common.BusinessEntities.UserDefinedFields.IUserDefinedValuesAccessible, IEnumerable<Common.BusinessEntities.Formulas.IDynamicPropertyCalculator>>)dictionary, true);
        }

        /// <summary>
        /// Writes the given model type onto the structure's linked model only when a ModelId is
        /// set, the model loads and its type differs. The type is set on the object returned by
        /// Clone, and that object is passed to Update. Otherwise an empty list is returned.
        /// </summary>
        private List<BrokenRule> UpdateModelType(Structure structure, Common.BusinessEntities.ModelType modelType)
        {
            List<BrokenRule> brokenRuleList = new List<BrokenRule>();
            if (structure.ModelId.HasValue)
            {
                LormeNix.Common.BusinessManagers.ModelManagerBC managerBc = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.Common.BusinessManagers.ModelManagerBC, LormeNix.Common.BusinessEntities.Model>();
                LormeNix.Common.BusinessEntities.Model model = (LormeNix.Common.BusinessEntities.Model)managerBc.Get(structure.ModelId.Value);
                if (model != null && model.ModelType != modelType)
                {
                    LormeNix.Common.BusinessEntities.Model original = (LormeNix.Common.BusinessEntities.Model)model.Clone();
                    original.ModelType = modelType;
                    brokenRuleList.AddRange((IEnumerable<BrokenRule>)managerBc.Update(original));
                }
            }
            return brokenRuleList;
        }

        /// <summary>
        /// Runs only when the structure has a non-blank import pattern name. It deletes the items
        /// that are not in idToImportedItem, then drops any item association whose ancillary or
        /// supporting item id was deleted.
        /// </summary>
        private void RemoveItemsNotInCurrentPattern(
          Structure structure,
          IDictionary<Guid, Item> idToImportedItem)
        {
            if (string.IsNullOrWhiteSpace(structure.ModelImportPatternBasedOnName))
                return;
            // The ToList snapshot is what DeleteOldItems loops over while it removes items from
            // the live collection.
            IEnumerable<Guid> guids = this.DeleteOldItems(structure.Items.ToList<Item>(), structure.GetItems(), structure.Sets, idToImportedItem);
            // The loop runs over a copy, so removing an association does not change the sequence
            // being enumerated.
            foreach (ItemsAssociation itemsAssociation in structure.ItemsAssociations.ToList<ItemsAssociation>())
            {
                if (guids.Contains(itemsAssociation.AncillaryItemsId) || guids.Contains(itemsAssociation.SupportingItemsId))
                    structure.ItemsAssociationCollection.Remove(itemsAssociation);
            }
        }

        /// <summary>
        /// Removes from a container every item whose Id is not a key in idToImportedItem and that
        /// UserAddedItem does not flag, then recurses into each set's items and subsets. It returns
        /// all removed ids. For example, structure items A (imported) and B (neither imported nor
        /// user-added), plus set S holding C (not imported), give the result [B, C].
        /// </summary>
        private IEnumerable<Guid> DeleteOldItems(
          List<Item> existingItemsList,
          EntityCollection<Item> existingItemsCollection,
          IEnumerable<Set> sets,
          IDictionary<Guid, Item> idToImportedItem)
        {
            List<Guid> guidList = new List<Guid>();
            foreach (Item existingItems in existingItemsList)
            {
                if (!idToImportedItem.ContainsKey(existingItems.Id) && !this.UserAddedItem(existingItems))
                {
                    existingItemsCollection.Remove(existingItems);
                    guidList.Add(existingItems.Id);
                }
            }
            foreach (Set set in sets)
                guidList.AddRange(this.DeleteOldItems(set.Items.ToList<Item>(), set.GetItems(), set.SubSets, idToImportedItem));
            return (IEnumerable<Guid>)guidList;
        }

        /// <summary>
        /// Fills one parent container according to the template nodes and returns the broken rules
        /// collected along the way. An Option parent uses its OptionReferenceId to choose entities
        /// and never creates sets; any other parent has its set list read for the new sets.
        /// </summary>
        private List<BrokenRule> AddNodesToParent(
          string path,
          Structure structure,
          OrderTransaction orderTransaction,
          IPricingEngine pricingEngine,
          List<ImportTemplateNode> listOfNodes,
          bool importNewModel,
          IItemContainer parent,
          Level level,
          IDictionary<Guid, Item> idToItem,
          StructureModel structureModel,
          List<(BaseEntity, IConsolidationNode)> consolidationEntities,
          IList<Guid> excludedCustomHangerFastenerIds,
          IList<Guid> includedNailedHangerFastenerIds)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            bool isOption = false;
            int sortOrder = 0;
            // Despite its name, guids collects Set objects that the create calls record for
            // FixUpSetInfoOnSync. sortOrder is passed by ref, so numbering carries on across every
            // set made in this call.
            HashSet<Set> guids = new HashSet<Set>();
            IList<Set> sets = (IList<Set>)null;
            Guid? selectionOptionReferenceId = new Guid?();
            if (parent is Option forOption)
            {
                selectionOptionReferenceId = new Guid?(forOption.OptionReferenceId);
                isOption = true;
            }
            else
                sets = parent.GetSets();
            // When no entity group comes back, the guard and the node loop are skipped and an
            // empty rule list is returned.
            IGroup entitiesToProcess = this.GetEntitiesToProcess(level, structureModel, selectionOptionReferenceId);
            int itemSyncLimit = ApplicationModel.SystemSetting.ItemSyncLimit;
            // The guard applies only to a Structure parent and only when the limit is non-zero,
            // and it counts only walls and model trusses. For example, with a limit of 500 and 620
            // walls and trusses, the guard fires; with a limit of 0 it never does.
            if (itemSyncLimit != 0 && parent is Structure && entitiesToProcess != null && entitiesToProcess.EntityItems.Count<FabricatedItems.IEntityItem>((Func<FabricatedItems.IEntityItem, bool>)(item => item is IWall || item is IModelTruss)) > itemSyncLimit)
            {
                // Users with Read on the Fusion security permission are asked to confirm. Only
                // Cancel aborts, with a cancelled rule; Yes and No both go on. All other users get
                // a forced-abort rule with no prompt.
                if ((SecurityLogicAPI.GetCurrentUserPrivilege((Enum)AdministrationPermission.FusionSecurityPermission) & LormeNix.Infrastructure.Entity.Privilege.Read) == LormeNix.Infrastructure.Entity.Privilege.Read)
                {
                    if (MessageBoxEx.ShowWarningMessage(string.Format(Resource.SyncingModel_LargeModelWarning, (object)entitiesToProcess.EntityItems.Count<FabricatedItems.IEntityItem>((Func<FabricatedItems.IEntityItem, bool>)(item => item is IWall || item is IModelTruss)), (object)itemSyncLimit), LormeNix.Foundation.UI.Properties.Resources.System_Question_Confirmation_Msg, MessageBoxEx.MessageBoxExButton.YesNoCancel) == MessageBoxEx.ResultValue.Cancel)
                    {
                        brokenRules.Add(new BrokenRule(Resource.SyncingModel_LargeModelCancelled));
                        return brokenRules;
                    }
                }
                else
                {
                    string rule = string.Format(Resource.SyncingModel_LargeModelForcedAbort, (object)entitiesToProcess.EntityItems.Count<FabricatedItems.IEntityItem>((Func<FabricatedItems.IEntityItem, bool>)(item => item is IWall || item is IModelTruss)), (object)itemSyncLimit);
                    brokenRules.Add(new BrokenRule(rule));
                    return brokenRules;
                }
            }
            if (entitiesToProcess != null)
            {
                foreach (ImportTemplateNode listOfNode in listOfNodes)
                {
                    if (listOfNode is ContainerNode containerNode)
                    {
                        // Selected bill-of-materials containers are built only for non-option
                        // parents, and options skip them. An unselected bill-of-materials
                        // container does not stop here; it goes to the branch below like any other
                        // container.
                        if (containerNode is BillOfMaterialsContainerNode forBm && listOfNode.IsSelected)
                        {
                            if (!isOption)
                                brokenRules.AddRange((IEnumerable<BrokenRule>)this.CreateBillOfMaterials(((ImportTemplateNode)containerNode).Name.Trim(), level, importNewModel, ref sortOrder, sets, guids, parent.Id, forBm, path, structure, orderTransaction, pricingEngine, idToItem, structureModel, consolidationEntities));
                        }
                        else
                        {
                            IEnumerable<ApplicationCategoryNode> selectedCategories = (IEnumerable<ApplicationCategoryNode>)this._mgmtSchemeManagerBC.GetSelectedApplicationCategories(((ImportTemplateNode)containerNode).ChildImportTemplateNodes);
                            bool containsBillOfMaterials = this._mgmtSchemeManagerBC.ContainsSelectedBillOfMaterials((ImportTemplateNode)containerNode);
                            // The container is processed only if at least one child category is
                            // selected or it contains a selected bill of materials.
                            if (selectedCategories.Any<ApplicationCategoryNode>() | containsBillOfMaterials)
                            {
                                // A Level container makes one set per level of the simplified
                                // model, named after the trimmed level name and passed that level.
                                // For an option, the parent is filled directly instead.
                                if (((ImportTemplateNode)containerNode).NodeTypeId == LormeNix.Common.BusinessEntities.SystemConfiguration.SystemSelectionListItemIds.Level)
                                {
                                    foreach (Level modelLevel in (IEnumerable<Level>)structureModel.SimplifiedFramingModel.Levels)
                                    {
                                        if (isOption)
                                        {
                                            foreach (ApplicationCategoryNode item in selectedCategories)
                                                brokenRules.AddRange((IEnumerable<BrokenRule>)this._itemContainerPopulator.PopulateContainerWithItems(entitiesToProcess, item, structure, parent, path, idToItem, structureModel, pricingEngine, excludedCustomHangerFastenerIds, includedNailedHangerFastenerIds));
                                        }
                                        else
                                        {
                                            // Called before each level's CreateSet, so the hanger
                                            // and holddown fastener candidates are reset for each
                                            // level's set.
                                            this._itemContainerPopulator.ResetHangerHolddownFastenerParentSetCandidateItemsList();
                                            brokenRules.AddRange((IEnumerable<BrokenRule>)this.CreateSet(modelLevel.Name.Trim(), (Level)modelLevel, importNewModel, ref sortOrder, selectedCategories, containsBillOfMaterials, sets, guids, parent.Id, containerNode, path, structure, orderTransaction, pricingEngine, idToItem, structureModel, consolidationEntities, excludedCustomHangerFastenerIds, includedNailedHangerFastenerIds));
                                        }
                                    }
                                }
                                else if (((ImportTemplateNode)containerNode).NodeTypeId == LormeNix.Common.BusinessEntities.SystemConfiguration.SystemSelectionListItemIds.Standard || ((ImportTemplateNode)containerNode).NodeTypeId == LormeNix.Common.BusinessEntities.SystemConfiguration.SystemSelectionListItemIds.TrussSet)
                                {
                                    // Standard and TrussSet containers make a single set named
                                    // after the node, using the caller's level. Containers of any
                                    // other node type are ignored.
                                    if (isOption)
                                    {
                                        foreach (ApplicationCategoryNode item in selectedCategories)
                                            brokenRules.AddRange((IEnumerable<BrokenRule>)this._itemContainerPopulator.PopulateContainerWithItems(entitiesToProcess, item, structure, parent, path, idToItem, structureModel, pricingEngine, excludedCustomHangerFastenerIds, includedNailedHangerFastenerIds));
                                    }
                                    else
                                        brokenRules.AddRange((IEnumerable<BrokenRule>)this.CreateSet(((ImportTemplateNode)containerNode).Name.Trim(), level, importNewModel, ref sortOrder, selectedCategories, containsBillOfMaterials, sets, guids, parent.Id, containerNode, path, structure, orderTransaction, pricingEngine, idToItem, structureModel, consolidationEntities, excludedCustomHangerFastenerIds, includedNailedHangerFastenerIds));
                                }
                            }
                        }
                    }
                    else if (listOfNode is ApplicationCategoryNode applicationCategoryNode && listOfNode.IsSelected)
                        brokenRules.AddRange((IEnumerable<BrokenRule>)this._itemContainerPopulator.PopulateContainerWithItems(entitiesToProcess, applicationCategoryNode, structure, parent, path, idToItem, structureModel, pricingEngine, excludedCustomHangerFastenerIds, includedNailedHangerFastenerIds));
                }
                // For a Structure parent, items from the model's non-model group are placed
                // straight into the structure, once for each application category selected in the
                // import pattern.
                Structure parentStructure = parent as Structure;
                if (parentStructure != null)
                {
                    if (structureModel.SimplifiedFramingModel.NonModelGroup.EntityItems.Any<FabricatedItems.IEntityItem>())
                    {
                        foreach (ApplicationCategoryNode selectedApplicationCategory in structureModel.ImportPatternSelectedApplicationCategories)
                            brokenRules.AddRange((IEnumerable<BrokenRule>)this._itemContainerPopulator.PopulateContainerWithItems(structureModel.SimplifiedFramingModel.NonModelGroup, selectedApplicationCategory, structure, (IItemContainer)structure, path, idToItem, structureModel, pricingEngine, excludedCustomHangerFastenerIds, includedNailedHangerFastenerIds));
                    }
                }
                // These steps run only on a sync into an existing model, not on a new import.
                // Options are skipped for FixUpSetInfoOnSync because their sets stay null.
                // ClearItems gets the structure's items only when the parent is a Structure.
                if (!importNewModel)
                {
                    if (!isOption)
                        this.FixUpSetInfoOnSync(guids, sets);
                    if (parentStructure != null)
                        this.ClearItems(entitiesToProcess.EntityItems, parentStructure.GetItems(), structureModel);
                }
            }
            return brokenRules;
        }
    }
}
