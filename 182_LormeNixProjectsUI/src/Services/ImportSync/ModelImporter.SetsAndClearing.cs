/*
 * Builds the sets a model import creates in a structure and clears previously imported content
 * before a re-import. CreateSet picks the group of model entities to process, creates or reuses a
 * named set at a running position, fills it through AddNodesToParent and drops it again if it ends
 * up holding no items. PopulateItemsAssociations turns framing-model references into
 * supporting/ancillary pairs and merges them into the structure's association collection. The
 * Clear*BeforeImport methods walk options, sets and items recursively, removing imported content
 * while keeping containers that still hold user-added items, and FixUpSetInfoOnSync does the same
 * for sets missing from the new import before reassigning creation times by list position.
 */
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Integration.FramingModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public sealed partial class ModelImporter : IModelImporter
    {
        /// <summary>
        /// A set is built only when a bill of materials is included or a selected application
        /// category matches an item, or any attached object nested under it, in the processed
        /// group. setOrder is the shared insertion position: GetSet advances it and this method
        /// steps it back when the set is discarded. The returned list is empty when no set was
        /// built.
        /// </summary>
        private IList<BrokenRule> CreateSet(string setName, Level level, bool importNewModel,
                                            ref int setOrder,
                                            IEnumerable<ApplicationCategoryNode> selectedAppCatNodes,
                                            bool containsBillOfMaterials, IList<Set> existingSets, HashSet<Set> newSets,
                                            Guid parentId, ContainerNode container, string path, Structure structure, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction orderTransaction,
                                            IPricingEngine pricingEngine, IDictionary<Guid, LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item> idToItem,
                                            StructureModel structureModel, List<(BaseEntity entry, IConsolidationNode node)> consolidationEntities,
                                            IList<Guid> excludedCustomHangerFastenerIds, IList<Guid> includedNailedHangerFastenerIds)
        {
            List<BrokenRule> brokenRuleList = new List<BrokenRule>();

            // No optionsId is passed, so this gives the level's first group, or the level-less
            // model group when level is null.
            IGroup entitiesToCreate = GetEntitiesToProcess(level, structureModel);

            if (containsBillOfMaterials ||
                selectedAppCatNodes.Any(appCateNode =>
                                        DoesItemsCollectionContainsItemsOfCategory(entitiesToCreate.EntityItems, appCateNode)))
            {
                Set set = GetSet(setName, existingSets, parentId, structure.Id, orderTransaction.Id,
                                 (long)structure.DatabaseId, (long)orderTransaction.DatabaseId,
                                 container.NodeTypeId, ref setOrder, level, pricingEngine);
                newSets.Add(set);
                consolidationEntities.Add((set, container));
                // The empty list made above is replaced by whatever rules adding the child
                // template nodes reports.
                brokenRuleList = AddNodesToParent(path, structure, orderTransaction, pricingEngine,
                                                  container.ChildImportTemplateNodes, importNewModel,
                                                  set, level, idToItem, structureModel, consolidationEntities, excludedCustomHangerFastenerIds, includedNailedHangerFastenerIds);

                if (!brokenRuleList.Any())
                {
                    // Clearing runs only after a fully successful fill; with broken rules the set
                    // stays in newSets as it is.
                    ClearItems(entitiesToCreate.EntityItems, set.GetItems(), structureModel);

                    // An empty set is taken out of both lists and setOrder is wound back, so the
                    // next set takes its slot. For example, setOrder 3 becomes 4 in GetSet and
                    // returns to 3 here.
                    if (ManagerBCMapper.Instance
                        .GetManagerBC<SetManagerBC, Set>()
                        .GetItems(set)
                        .Count ==
                        0)
                    {
                        newSets.Remove(set);
                        existingSets.Remove(set);
                        setOrder--;
                    }
                }
            }

            return brokenRuleList;
        }

        /// <summary>
        /// Depth-first search that stops at the first item, or attached object at any depth, that
        /// the category test accepts; an empty collection gives false.
        /// </summary>
        private bool DoesItemsCollectionContainsItemsOfCategory(IEnumerable<LormeNix.FabricatedItems.IEntityItem> items,
                                                                ApplicationCategoryNode nodeAppCat)
        {
            foreach (IModelEntityItem entityItem in items)
            {
                if (_modelCategories.IsItemInCategory(entityItem, nodeAppCat))
                {
                    return true;
                }

                if (DoesItemsCollectionContainsItemsOfCategory(entityItem.AttachedObjects, nodeAppCat))
                {
                    return true;
                }
            }   

            return false;
        }

        /// <summary>
        /// Precedence is optionsId, then level, then the model without levels. An unknown optionsId
        /// makes TryGetValue leave group null, so null is returned.
        /// </summary>
        private IGroup GetEntitiesToProcess(Level level, StructureModel structureModel, Guid? optionsId = null)
        {
            if (optionsId != null && optionsId.HasValue)
            {
                structureModel.OptionsFramingGroups.TryGetValue(optionsId.Value, out Group group);
                return group;
            }
            else if (level != null)
            {
                // Only the first group of the level is used, so the level must have at least one
                // group.
                return level.GroupList[0];
            }
            return structureModel.SimplifiedFramingModelGroupWithoutLevels;
        }

        private Set GetSet(string setName, IList<Set> sets, Guid parentId, Guid structureId, Guid transactionId,
                           long structureDbId, long transactionDbId, Guid setTypeId,
                           ref int setOrder, Level level, IPricingEngine pricingEngine)
        {
            // Names are cut to 50 characters before lookup, so two names sharing their first 50
            // characters resolve to the same set.
            if (setName.Length > 50)
            {
                setName = setName.Substring(0, 50);
            }

            // Matching ignores case; SingleOrDefault throws if more than one existing set matches.
            Set set = sets.SingleOrDefault(x => x.Name.Equals(setName, StringComparison.InvariantCultureIgnoreCase));
            if (set == null)
            {
                set = ManagerBCMapper.Instance.GetManagerBC<SetManagerBC, Set>()
                    .CreateSet(setName, parentId, structureId, transactionId, structureDbId, transactionDbId,
                               setTypeId, pricingEngine);
                // Only level-type sets with a level copy its datum height.
                if (setTypeId == SystemSelectionListItemIds.Level && level != null)
                {
                    set.DatumHeight = level.DatumHeight;
                }

                // A new set is inserted at setOrder, shifting later sets down by one.
                sets.Insert(setOrder, set);
            }
            else
            {
                // An existing set is swapped into position setOrder. For example, with sets [A, B,
                // C], setOrder 0 and name "c", index 2 is swapped to give [C, B, A], and setOrder
                // becomes 1.
                int i = sets.IndexOf(set);
                if (i != setOrder)
                {
                    Set swap = sets[i];
                    sets[i] = sets[setOrder];
                    sets[setOrder] = swap;
                }
            }

            setOrder++;

            return set;
        }

        /// <summary>
        /// For each attachable-object key, the reference whose Id equals the key and the reference
        /// whose ModelEntitiesId equals the key's mapped value are looked up. Keys without both are
        /// skipped. references is a deferred query and is re-evaluated by each lookup.
        /// </summary>
        private void PopulateItemsAssociations(Structure structure, IEnumerable<Item> items, StructureModel structureModel)
        {
            IList<ItemsAssociation> itemsAssociations = new List<ItemsAssociation>();
            IEnumerable<FramingModelReference> references = items.SelectMany(item => item.FramingModelReferences);

            foreach (var refId in structureModel.AttachableObjects.Keys)
            {
                var supportingItem = references.FirstOrDefault(reference => reference.Id == refId);

                if (supportingItem == null)
                    continue;
                
                var ancillaryItem = references.Where(reference => reference.ModelEntitiesId == structureModel.AttachableObjects[refId])
                                              .FirstOrDefault();

                if (ancillaryItem == null)
                    continue;
                
                // The ItemsId of the ModelEntitiesId match fills SupportingItemsId and that of the
                // Id match fills AncillaryItemsId; the quantity always comes from the Id match.
                Guid supportingItemsId = ancillaryItem.ItemsId;
                Guid ancillaryItemsId = supportingItem.ItemsId;
                var refAssociation = itemsAssociations.FirstOrDefault(a => a.AncillaryItemsId == ancillaryItemsId && a.SupportingItemsId == supportingItemsId);

                // A repeated pair adds its quantity to the existing entry instead of making a
                // second association.
                if (refAssociation != null)
                {
                    refAssociation.Quantity += supportingItem.Quantity;
                }
                else
                {
                    itemsAssociations.Add(new ItemsAssociation(supportingItemsId, ancillaryItemsId, structure.Id,
                                                               supportingItem.Quantity));
                }
            }

            UpdateStructuresItemsAssociations(structure, itemsAssociations);
        }

        /// <summary>
        /// The structure's collection is merged against the computed list by (SupportingItemsId,
        /// AncillaryItemsId): matches take the new quantity, new pairs are added as fresh objects,
        /// and pairs no longer computed are removed. Removal is deferred to a final loop so the
        /// collection is not modified while it is being enumerated.
        /// </summary>
        private void UpdateStructuresItemsAssociations(Structure structure, IList<ItemsAssociation> itemsAssociations)
        {
            IList<ItemsAssociation> markedForDeletion = new List<ItemsAssociation>();

            foreach (ItemsAssociation existingAssociation in structure.ItemsAssociationCollection)
            {
                ItemsAssociation foundAssociation =
                    itemsAssociations.FirstOrDefault(
                        a => a.SupportingItemsId == existingAssociation.SupportingItemsId && a.AncillaryItemsId == existingAssociation.AncillaryItemsId);
                if (foundAssociation == null)
                {
                    markedForDeletion.Add(existingAssociation);
                }
                else
                {
                    existingAssociation.Quantity = foundAssociation.Quantity;
                }
            }

            foreach (ItemsAssociation association in itemsAssociations)
            {
                if (structure.ItemsAssociationCollection.FirstOrDefault(a => a.SupportingItemsId == association.SupportingItemsId && a.AncillaryItemsId == association.AncillaryItemsId) == null)
                    structure.ItemsAssociationCollection.Add(new ItemsAssociation(association.SupportingItemsId, association.AncillaryItemsId, structure.Id, association.Quantity));
            }

            foreach (ItemsAssociation itemsAssociation in markedForDeletion)
            {
                structure.ItemsAssociationCollection.Remove(itemsAssociation);
            }
        }

        private bool OptionContainsUserAddedItems(Option option)
        {
            // True if any item at this level, or in any nested option at any depth, is user-added.
            return option.GetItems().Any(x => UserAddedItem(x)) || option.GetOptions().Any(x => OptionContainsUserAddedItems(x));
        }

        private bool SetContainsUserAddedItems(Set set)
        {
            return set.GetItems().Any(x => UserAddedItem(x)) || set.GetSets().Any(x => SetContainsUserAddedItems(x));
        }

        private bool UserAddedItem(Item item)
        {
            // An item counts as user-added when it has no framing-model references and is not a
            // bill-of-materials item.
            return !item.FramingModelReferences.Any() && !item.IsBOMItem;
        }

        /// <summary>
        /// Snapshots are taken with ToList so removal does not disturb the enumeration.
        /// </summary>
        private void ClearItemsBeforeImport(EntityCollection<Item> items, bool removeManualComponentItems = false)
        {
            // In this mode every ComponentItem is removed and all other items are kept, whatever
            // their origin.
            if (removeManualComponentItems)
            {
                foreach (var item in items.ToList().OfType<ComponentItem>().ToList())
                {
                    items.Remove(item);
                }
            }
            else
            {
                // The default mode removes every item that is not user-added.
                foreach (Item item in items.ToList().Where(x => !UserAddedItem(x)).ToList())
                {
                    items.Remove(item);
                }
            }
        }

        private void ClearOptionsBeforeImport(EntityCollection<Option> options, bool removeManualComponentItems = false)
        {
            // An option with no user-added items anywhere beneath it is removed whole. Otherwise
            // its imported items are stripped and its child options are processed the same way.
            foreach (Option option in options.ToList())
            {
                if (OptionContainsUserAddedItems(option))
                {
                    ClearItemsBeforeImport(option.GetItems(), removeManualComponentItems);
                    ClearOptionsBeforeImport(option.GetOptions(), removeManualComponentItems);
                }
                else
                {
                    options.Remove(option);
                }
            }
        }

        private void ClearSetsBeforeImport(EntityCollection<Set> sets, bool removeManualComponentItems = false)
        {
            // A set follows the same rule as an option: it is removed whole unless a user-added
            // item exists somewhere beneath it, in which case only its contents are cleared
            // recursively.
            foreach (Set set in sets.ToList())
            {
                if (SetContainsUserAddedItems(set))
                {
                    ClearItemsBeforeImport(set.GetItems(), removeManualComponentItems);
                    ClearSetsBeforeImport(set.GetSets(), removeManualComponentItems);
                }
                else
                {
                    sets.Remove(set);
                }
            }
        }

        private void ClearStructureBeforeImport(Structure structure, bool removeManualComponentItems = false)
        {
            // Associations are dropped first, because PopulateItemsAssociations rebuilds them from
            // the references of the new import.
            structure.ItemsAssociationCollection.Clear();
            ClearOptionsBeforeImport(structure.GetOptions(), removeManualComponentItems);
            ClearSetsBeforeImport(structure.GetSets(), removeManualComponentItems);
            ClearItemsBeforeImport(structure.GetItems(), removeManualComponentItems);
            // Runs last so the unused-component check sees the items left after clearing.
            ManagerBCMapper.Instance
                           .GetManagerBC<StructureManagerBC, Structure>()
                           .RemoveUnusedComponents(structure,
                                                   ManagerBCMapper
                                                       .Instance
                                                       .GetManagerBC<ItemManagerBC, Item>()
                                                       .GetItems(structure, true));
        }

        /// <summary>
        /// Handles sets that the new import did not produce; packages are skipped. Names are
        /// compared exactly here, unlike the case-insensitive lookup in GetSet.
        /// </summary>
        private void FixUpSetInfoOnSync(IEnumerable<Set> newSets, IList<Set> existingSets)
        {
            List<Set> markedForDeletion = new List<Set>();
            foreach (Set existingSet in existingSets.Where(x=>!(x is Package)))
            {
                if (!newSets.Any(x => x.Name == existingSet.Name))
                {
                    if (SetContainsUserAddedItems(existingSet))
                    {
                        // Clearing uses the default mode, so a kept set loses only its imported
                        // items.
                        ClearItemsBeforeImport(existingSet.GetItems());
                        ClearSetsBeforeImport(existingSet.GetSets());
                    }
                    else
                    {
                        markedForDeletion.Add(existingSet);
                    }
                }
            }

            foreach (var set in markedForDeletion)
            {
                existingSets.Remove(set);
            }

            // Creation times are sorted and given back by position, so list order matches time
            // order. For example, times [t3, t1, t2] become [t1, t2, t3]. The two lists always
            // have the same count because both come from existingSets after the deletions.
            var createdDates = existingSets.Select(s => s.CreatedTime).OrderBy(t => t).ToList();
            for (int i = 0; i < existingSets.Count; i++)
            {
                existingSets[i].CreatedTime = createdDates[i];
            }
        }
    }
}
