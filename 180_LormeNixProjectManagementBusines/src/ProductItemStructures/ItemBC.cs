using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.DataAccess.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.GeneralCostingPricingConfiguration;
using Enum = System.Enum;

namespace LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures
{
    /// <summary>
    /// This class contains methods to perform management services for Item.
    /// </summary>
    public class ItemBC: RootEntityBC<Item>
    {
        #region RootEntityBC Overrides

        /// <summary>
        /// Validates before database insert
        /// </summary> 
        /// <param name="entity">current Item in the process
        /// of inserting into the database</param>
        /// <returns>List of BrokenRule objects</returns>
        public override List<BrokenRule> ValidateForDatabaseInsert(
            BaseEntity entity)
        {
            return null;
        }

        /// <summary>
        /// Gets an entity from the database with the type Item.
        /// </summary>
        /// <param name="id">The guid of the entity to get.</param>
        /// <param name="databaseId">The database Id of the entity to get.</param>
        /// <returns>The object of type Item or null.</returns>
        public override BaseEntity Get(Guid id, Nullable<long> databaseId)
        {
            BaseEntity newItem = null;

            // The type is read from the database before loading, so the matching business
            // component can be chosen. AggregateItem and Undefined leave newItem null, so the
            // method returns null for them. Only values not listed below fall through to the base
            // Get.
            switch (GetItemType(id))
            {
                case ItemAndPieceType.Component:
                    newItem = ((ComponentItemBC)BCMapper.Instance.GetBC(
                        DataContext, typeof (ComponentItem).Name)).Get(id, databaseId);
                    break;
                case ItemAndPieceType.ComponentItemWithNoComponent:
                case ItemAndPieceType.Individual:
                case ItemAndPieceType.UnnumberedIndividualItem:
                    newItem = ((IndividualItemBC)BCMapper.Instance.GetBC(
                        DataContext, typeof (IndividualItem).Name)).Get(id, databaseId);
                    break;
                case ItemAndPieceType.Composite:
                case ItemAndPieceType.UnnumberedCompositeItem:
                    newItem = ((CompositeItemBC)BCMapper.Instance.GetBC(
                        DataContext, typeof (CompositeItem).Name)).Get(id, databaseId);
                    break;
                case ItemAndPieceType.Aggregate:
                    break;
                case ItemAndPieceType.Undefined:
                    break;
                default:
                    newItem = base.Get(id, databaseId);
                    break;
            }
            return newItem;
        }

        #endregion

        #region Item

        /// <summary>
        /// Sets the manual labor cost change for item.
        /// </summary>
        /// <param name="item">The item.</param>
        public static void SetManualLaborCostChangeForItem(Item item)
        {
            // Or so we do not destroy any other flags that might be set
            item.ManualCostChangeStatus |= ManualCostChangeStatus.LaborCostChange;
        }

        /// <summary>
        /// Removes the manual labor cost change from the item.
        /// </summary>
        /// <param name="item">The item.</param>
        public static void RemoveManualLaborCostChangeForItem(Item item)
        {
            // And not we do not destroy any other flags that might be set
            item.ManualCostChangeStatus &= ~ManualCostChangeStatus.LaborCostChange;
        }

        /// <summary>
        /// Sets the manual material cost change for item.
        /// </summary>
        /// <param name="item">The item.</param>
        public static void SetManualMaterialCostChangeForItem(Item item)
        {
            // Or so we do not destroy any other flags that might be set
            item.ManualCostChangeStatus |= ManualCostChangeStatus.MaterialCostChange;
        }

        /// <summary>
        /// Removes the manual material cost change from the item.
        /// </summary>
        /// <param name="item">The item.</param>
        public static void RemoveManualMaterialCostChangeForItem(Item item)
        {
            // And not we do not destroy any other flags that might be set
            item.ManualCostChangeStatus &= ~ManualCostChangeStatus.MaterialCostChange;
        }

        /// <summary>
        /// Does the item have manual cost change.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>True if item has manual cost change otherwise false.</returns>
        public static bool DoesItemHaveManualCostChange(Item item)
        {
            // We return true if any manual cost change flag is set
            return ((item.ManualCostChangeStatus &
                     ManualCostChangeStatus.LaborAndMaterialCostChange) != ManualCostChangeStatus.NoChange);
        }

        /// <summary>
        /// Does the item have manual labor cost change.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>True if item has manual labor cost change otherwise 
        /// false.</returns>
        public static bool DoesItemHaveManualLaborCostChange(Item item)
        {
            // We return true if any labor manual cost change is set
            return ((item.ManualCostChangeStatus &
                    ManualCostChangeStatus.LaborCostChange) != ManualCostChangeStatus.NoChange);
        }

        /// <summary>
        /// Does the item have manual material cost change.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>True if item has manual material cost change otherwise 
        /// false.</returns>
        public static bool DoesItemHaveManualMaterialCostChange(Item item)
        {
            // We return true if any material manual cost change is set
            return ((item.ManualCostChangeStatus &
                     ManualCostChangeStatus.MaterialCostChange) != ManualCostChangeStatus.NoChange);
        }

        /// <summary>
        /// Removes the any manual cost changes.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <remarks>We do not want to remove any of the flags that are not manual cost change so we
        /// do AND with complement of the manual cost change flags which sets them to zero.</remarks>
        public static void RemoveAnyManualCostChanges(Item item)
        {
            // ANDing with the complement clears only the labor and material bits. Any other flags
            // in ManualCostChangeStatus are kept. Example: Labor|Material|X becomes X.
            item.ManualCostChangeStatus &= ~ManualCostChangeStatus.LaborAndMaterialCostChange;
        }

        /// <summary>
        /// Removes the manual cost change status.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="status">The status.</param>
        public static void RemoveManualCostChangeStatus(Item item, ManualCostChangeStatus status)
        {
            // Only the bits in status are cleared. Passing None leaves the value unchanged, and
            // passing several flags clears all of them.
            item.ManualCostChangeStatus &= ~status;
        }

        /// <summary>
        /// Gets the item from parent.
        /// </summary>
        /// <param name="parentEntity">The parent entity.</param>
        /// <param name="ItemsId">The items id.</param>
        public static Item GetItemFromParent(BaseEntity parentEntity, Guid ItemsId)
        {
            Item returnItem = null;

            var structure = parentEntity as Structure;
            if (structure != null)
            {
                // The first item with this Id is returned, or null when none matches. Only direct
                // items of the structure or set are searched, not nested ones.
                returnItem = structure.GetItems().FirstOrDefault(i => i.Id == ItemsId);
            }
            else
            {
                var set = parentEntity as Set;

                if (set != null)
                {
                    returnItem = set.GetItems().FirstOrDefault(i => i.Id == ItemsId);
                }
                else
                {
                    var componentItem = parentEntity as ComponentItem;

                    if (componentItem != null)
                    {
                        // For a component item, only its direct component children are searched.
                        returnItem = componentItem.ComponentItemsCollection.FirstOrDefault(i=>i.Id == ItemsId);
                    }
                }
            }
            // Null is returned when nothing matches, and also when parentEntity is another type or
            // null.
            return returnItem;
        }

        /// <summary>
        /// Gets the parent from the order transaction by item id.
        /// </summary>
        /// <param name="orderTransaction">The order transaction.</param>
        /// <param name="itemId">The item id.</param>
        /// <returns>The entity that is the parent or if not found null.</returns>
        public static BaseEntity GetParentFromOTByItemId(OrderTransaction orderTransaction, Guid itemId)
        {
            // for each structure in the ot
            foreach (var structure in orderTransaction.GetStructures())
            {
                // find out if the item id is in the structure tree
                var parent = GetParentFromStructureByItemId(structure, itemId);

                // The first structure that contains the item wins, and later structures are not
                // searched.
                if (parent != null)
                {
                    return parent;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the parent from the structure by item id.
        /// </summary>
        /// <param name="structure">The structure.</param>
        /// <param name="itemId">The item id.</param>
        /// <returns>The entity that is the parent or null if not found.</returns>
        public static BaseEntity GetParentFromStructureByItemId(Structure structure, Guid itemId)
        {
            // for each item in the structure
            foreach (var item in structure.Items)
            {
                // is the items id the same as the one we're looking for
                if (item.Id == itemId)
                {
                    // then the structure is the parent
                    return structure;
                }

                // otherwise look to see if it's a parent/component or composite item
                var componentItem = item as ComponentItem;
                // A null componentItem (any item that is not a ComponentItem) makes
                // FindParentComponentItem return null, so no type check is needed here.
                var parentFound = FindParentComponentItem(
                    componentItem, itemId);
                
                if (parentFound != null)
                {
                    // and if so then return that as it's parent
                    return parentFound;
                }
            }

            // otherwise it could be in a set so look at each set
            var parentSet = FindParentSet(structure.Sets, itemId);
            if (parentSet != null)
            {
                // if we find it then return that as the parent
                return parentSet;
            }

            return null;
        }

        ///<summary>
        ///Finds the parent set
        ///</summary>
        ///<param name="sets">The sets.</param>
        ///<param name="itemId">The item id.</param>
        private static BaseEntity FindParentSet(IEnumerable<Set> sets, Guid itemId)
        {
            // go thru each set
            foreach (var set in sets)
            {
                // and each item in the set
                foreach (var item in set.Items)
                {
                    // if the item id is the same as the one we're looking for then it's a
                    // direct item so the set is the parent
                    if (item.Id == itemId)
                    {
                        return set;
                    }
                    
                    // otherwise see if it's a parent/component item and search it for the
                    // item we're looking for
                    var componentItem = item as ComponentItem;
                    // The component tree of each set item is searched before moving to the next
                    // item. Subsets are searched after all items of the set.
                    var parent = FindParentComponentItem(componentItem, itemId);
                    if (parent != null)
                    {
                        // if so then that's the parent item
                        return parent;
                    }
                }

                // check the subsets to see if they are the parent
                var subSetParent = FindParentSet(set.SubSets, itemId);
                if (subSetParent != null)
                {
                    // if this subset is the parent then return that
                    return subSetParent;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the parent component item.
        /// </summary>
        /// <param name="componentItem">The component item.</param>
        /// <param name="itemId">The item id.</param>
        private static BaseEntity FindParentComponentItem(ComponentItem componentItem, Guid itemId)
        {
            // if the component item is not null
            if (componentItem != null)
            {
                // for each component item in the collection
                foreach (var subComponentItem in componentItem.ComponentItemsCollection)
                {
                    // if the id is the same as the one we're looking for then this component item
                    // is the parent
                    if (subComponentItem.Id == itemId)
                    {
                        // The component item whose collection directly holds the id is returned,
                        // not the found child.
                        return componentItem;
                    }

                    // otherwise see if the component item is the parent
                    var parent = FindParentComponentItem(subComponentItem, itemId);
                    if (parent != null)
                    {
                        // found the parent so return it
                        return parent;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Assigns the structure id to item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="parent">The parent.</param>
        public static void AssignStructureIdToItem(
            Item item, BaseEntity parent)
        {
            if (item == null || parent == null)
            {
                return;
            }

            var structure = parent as Structure;
            var set = parent as Set;

            if (structure != null)
            {
                item.StructureId = structure.Id;
                // DatabaseId.Value throws if the structure has no database id yet.
                item.StructureDbId = structure.DatabaseId.Value;
            }
            else if (set != null)
            {
                item.StructureId = set.StructureId;
                item.StructureDbId = set.StructureDbId;
            }
        }

        /// <summary>
        /// Gets the transaction and structure ids for item.
        /// </summary>
        /// <param name="itemParent">The item parent.</param>
        /// <param name="transactionId">output - The transaction id.</param>
        /// <param name="structureId">output - The structure id.</param>
        public static void GetTransactionAndStructureIdsForItem(
            IItemParent itemParent, out Guid transactionId,
            out Guid structureId)
        {
            // Both outputs are Guid.Empty when itemParent is none of the handled types, or is
            // null.
            transactionId = Guid.Empty;
            structureId = Guid.Empty;

            var structure = itemParent as Structure;
            var set = itemParent as Set;
            var componentItem = itemParent as ComponentItem;
            var package = itemParent as Package;

            if (structure != null)
            {
                transactionId = structure.TransactionsId;
                // For a structure, the structure id is the parent's own Id.
                structureId = itemParent.Id;
            }
            else if (set != null)
            {
                transactionId = set.OrderTransactionId;
                structureId = set.StructureId;
            }
            else if (package != null)
            {
                transactionId = package.OrderTransactionId;
                structureId = package.StructureId;
            }
            else if (componentItem != null)
            {
                transactionId = componentItem.OrderTransactionId;
                structureId = componentItem.StructureId;
            }
        }

        /// <summary>
        /// Adds the item to parent.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="itemParent">The item parent.</param>
        public static void AddItemToParent(Item item, IItemParent itemParent)
        {
            var structure = itemParent as Structure;
            var set = itemParent as Set;
            var componentItem = itemParent as ComponentItem;
            var package = itemParent as Package;

            if (structure != null)
            {
                item.StructureId = itemParent.Id;
                item.OrderTransactionId = structure.TransactionsId;
                item.StructureDbId = structure.DatabaseId.Value;
                item.OrderTransactionDbId = structure.TransactionsDbId;
                // Contains stops the same item from being added twice when it is re-added to the
                // same parent.
                if (!structure.GetItems().Contains(item))
                {
                    structure.GetItems().Add(item);
                }
                // Package and BOM flags are reset here, so moving an item into a structure clears
                // flags set by an earlier parent.
                item.IsPackageItem = false;
                item.IsBOMItem = false;
            }
            else if (set != null)
            {
                item.SetId = itemParent.Id;
                item.OrderTransactionId = set.OrderTransactionId;
                item.StructureId = set.StructureId;
                item.SetDbId = set.DatabaseId;
                item.StructureDbId = set.StructureDbId;
                item.OrderTransactionDbId = set.OrderTransactionDbId;
                if (!set.GetItems().Contains(item))
                {
                    set.GetItems().Add(item);
                }
                item.IsPackageItem = false;
                // Only sets of the three BOM types mark the item as a BOM item. For any other set
                // the flag is cleared.
                item.IsBOMItem = set is BOMShoppingCart ||
                    set is BOMShoppingCartGroup ||
                    set is BOMMaterialGroup;
            }
            else if (package != null)
            {
                // A package stores its own Id and DatabaseId as the item's SetId and SetDbId.
                item.SetId = itemParent.Id;
                item.OrderTransactionId = package.OrderTransactionId;
                item.StructureId = package.StructureId;
                item.SetDbId = package.DatabaseId;
                item.StructureDbId = package.StructureDbId;
                item.OrderTransactionDbId = package.OrderTransactionDbId;
                if (!package.GetItems().Contains(item))
                {
                    package.GetItems().Add(item);
                }
                item.IsPackageItem = true;
                item.IsBOMItem = false;
            }
            else if (componentItem != null)
            {
                // A child takes the set, transaction and structure ids from the component item it
                // is added to, not the component item's own id.
                item.SetId = componentItem.SetId;
                item.OrderTransactionId = componentItem.OrderTransactionId;
                item.StructureId = componentItem.StructureId;
                item.SetDbId = componentItem.SetDbId;
                item.OrderTransactionDbId = componentItem.OrderTransactionDbId;
                item.StructureDbId = componentItem.StructureDbId;
                if (!componentItem.ComponentItemsCollection.Contains(item))
                {
                    // Only a ComponentItem can be added to the collection. Another item type gets
                    // the ids copied but is not added anywhere.
                    var child = item as ComponentItem;
                    if (child != null)
                    {
                    // The parent link is set only when the child is newly added.
                    child.ParentItemsId = componentItem.Id;
                    child.ParentItemsDbId = componentItem.DatabaseId;
                        componentItem.ComponentItemsCollection.Add(child);
                    }
                }
                item.IsPackageItem = false;
                item.IsBOMItem = false;
            }
        }

        /// <summary>
        /// Removes the pre-calculations.
        /// </summary>
        /// <param name="item">The item.</param>
        public static void RemovePreCalculations(Item item)
        {
            var componentItem = item as ComponentItem;
            if (componentItem != null)
            {
                // A new collection holds every breakdown except PreCalculation ones. Other
                // calculation types keep their order.
                componentItem.ItemCostBreakDownCollection =
                    new EntityCollection<ItemCostBreakdown>(componentItem.ItemCostBreakDownCollection.Where(x => x.CalculationType != CalculationType.PreCalculation).ToList());
            }
            else
            {
            var individualItem = item as IndividualItem;
                if (individualItem != null)
                {
                    individualItem.ItemCostBreakDownCollection =
                        new EntityCollection<ItemCostBreakdown>(individualItem.ItemCostBreakDownCollection.Where(x => x.CalculationType != CalculationType.PreCalculation).ToList());
                }
                else
                {
                    var compositeItem = item as CompositeItem;
                    if (compositeItem != null)
                    {
                        compositeItem.ItemCostBreakDownCollection =
                            new EntityCollection<ItemCostBreakdown>(compositeItem.ItemCostBreakDownCollection.Where(x => x.CalculationType != CalculationType.PreCalculation).ToList());
                    }
                }
            }
        }


        #endregion

        #region IItemBC members

        /// <summary>
        /// Removes from parent.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="parentEntity">The parent entity.</param>
        /// <returns>True if removed otherwise false.</returns>
        public bool RemoveFromParent(
            BaseEntity entity, BaseEntity parentEntity)
        {
            // False is returned when the item is not found or the parent type is not handled.
            var returnStatus = false;

            var item = entity as Item;

            if (item == null || parentEntity == null)
            {
                return false;
            }

            EntityCollection<Item> itemsCollection = null;

            var structure = parentEntity as Structure;

            if (structure == null)
            {
                var set = parentEntity as Set;
                if (set == null)
                {
                    var componentItem = parentEntity as ComponentItem;
                    if (componentItem != null)
                    {
                        // The lookup by Id checks that the child is present before Remove is
                        // called.
                        var subComponentItem =
                            componentItem.ComponentItemsCollection
                            .FirstOrDefault(
                                c => c.Id == item.Id);

                        if (subComponentItem != null)
                        {
                            // Remove is given the passed entity cast to ComponentItem. The result
                            // depends on the collection matching that instance.
                            returnStatus = componentItem.ComponentItemsCollection.Remove(
                                entity as ComponentItem);
                        }
                    }
                }
                else
                {
                    itemsCollection = set.GetItems();
                }
            }
            else
            {
                itemsCollection = structure.GetItems();
            }

            if (itemsCollection != null)
            {
                // The instance inside the collection is found by Id and removed, so a different
                // copy with the same Id still removes the stored item.
                Item itemToRemove = null;
                foreach (var currentItem in itemsCollection)
                {
                    if (currentItem.Id == item.Id)
                    {
                        itemToRemove = currentItem;
                        break;
                    }
                }
                if (itemToRemove != null)
                {
                    returnStatus = itemsCollection.Remove(itemToRemove);
                }
            }

            return returnStatus;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Gets the type of the item.
        /// </summary>
        /// <param name="itemId">The item id.</param>
        /// <returns>Item and piece type.</returns>
        private ItemAndPieceType GetItemType(Guid itemId)
        {
            var itemType = ItemAndPieceType.Individual;

            var dac = new ItemDAC { DataContext = DataContext };

            // The type comes from the database. The initial IndividualItem value is always
            // overwritten.
            itemType = dac.GetItemType(itemId);

            return itemType;
        }

        #endregion

        #region BatchLoader Members

        /// <summary>
        /// Gets parent BC types for BO types on which the PropertySet delegate is called on
        /// </summary>
        /// <param name="masterContainerType">the type of the root BO to retrieve</param>
        /// <returns>parent BC types; Only Structure, Option, Set and Component Item are returned</returns>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(
            Type masterContainerType)
        {
            // The same four parent types are returned whatever masterContainerType is passed.
            return new [] {typeof (Structure), typeof (Option),
                typeof(Set), typeof(ComponentItem)};
        }

        /// <summary>
        /// Given a type and data reader, Load this type if not 
        /// already in memory. And also prepare the parent child 
        /// mapping.
        /// </summary>
        /// <param name="dataReader">Typed data reader</param>
        /// <param name="masterContainerType">Master container type.</param>
        /// <returns>A list containing the type key specific BaseEntity 
        /// objects and parent key specific BaseEntity objects</returns>
        public override IEnumerable<EntitiesInMasterContainer> GetEntities(
            TypedDataReader dataReader, Type masterContainerType)
        {
            var componentItemBC = BCMapper.Instance.GetBC(
                DataContext, typeof (ComponentItem).Name)
                as ICreateBatchLoadEntityBC;

            var individualItemBC = BCMapper.Instance.GetBC(
                DataContext, typeof (IndividualItem).Name)
                as ICreateBatchLoadEntityBC;

            var compositeItemBC = BCMapper.Instance.GetBC(
                DataContext, typeof (CompositeItem).Name)
                as ICreateBatchLoadEntityBC;

            ICreateBatchLoadEntityBC aggregateItemBC = BCMapper.Instance.GetBC(
                DataContext, typeof(AggregateItem).Name) as
                    ICreateBatchLoadEntityBC;

            var entities = new Dictionary<Type, List<BaseEntity>>
            {
                {typeof (ComponentItem), new List<BaseEntity>()},
                {typeof (CompositeItem), new List<BaseEntity>()},
                {typeof (IndividualItem), new List<BaseEntity>()},
                {typeof (AggregateItem), new List<BaseEntity>()}
            };

            ItemAndPieceType? itemType;
            // Each call to GetItemType advances the reader to the next row. It returns null when
            // the result set is exhausted, which ends the loop. A type not listed in the switch is
            // skipped without creating an entity.
            while ((itemType = ((ItemDAC)DAC).GetItemType(dataReader)) != null)
            {
                switch (itemType)
                {
                    case ItemAndPieceType.Component:
                        entities[typeof(ComponentItem)].Add(
                            componentItemBC.CreateBatchLoadEntity(dataReader));
                        break;
                    case ItemAndPieceType.ComponentItemWithNoComponent:
                    case ItemAndPieceType.UnnumberedIndividualItem:
                    case ItemAndPieceType.Individual:
                    // UnnumberedDrawing rows are built as IndividualItem here. Get has no case for
                    // this value, so Get sends it to base.Get instead.
                    case ItemAndPieceType.UnnumberedDrawing:
                        entities[typeof(IndividualItem)].Add(
                            individualItemBC.CreateBatchLoadEntity(dataReader));
                        break;
                    case ItemAndPieceType.Composite:
                    case ItemAndPieceType.UnnumberedCompositeItem:
                        entities[typeof(CompositeItem)].Add(
                            compositeItemBC.CreateBatchLoadEntity(dataReader));
                        break;
                    case ItemAndPieceType.Aggregate:
                        entities[typeof(AggregateItem)].Add(
                            aggregateItemBC.CreateBatchLoadEntity(dataReader));
                        break;
                }
            }

            // ToDictionary keys on DatabaseId.Value. It throws if a component item has no database
            // id, or if two rows share one. The lookup lets each child find its parent's Guid by
            // the parent's database id.
            var componentItems = entities[typeof (ComponentItem)].ToDictionary(
                it => it.DatabaseId.Value);

            // update parent item
            entities[typeof (ComponentItem)].ForEach(
                it =>
                    {
                        var ci = it as ComponentItem;
                        if (ci != null)
                        {
                            // Only the database id of the parent comes from the reader. The Guid
                            // is filled in here when the parent is in this same batch. A parent
                            // outside the batch leaves ParentItemsId unchanged.
                            if (ci.ParentItemsDbId.HasValue)
                            {
                                if (componentItems.ContainsKey(
                                    ci.ParentItemsDbId.Value))
                                {
                                    ci.ParentItemsId =
                                    componentItems[
                                        ci.ParentItemsDbId.Value].Id;
                                }
                            }
                        }
                    });

            // At the top level, structures, parent of each child is direct 
            // children of the current structure
            if (masterContainerType == typeof(OrderTransaction))
            {
                var newEntitiesInMasterContainers =
                    new List<EntitiesInMasterContainer>();

                foreach (var kvp in entities)
                {
                    newEntitiesInMasterContainers.Add(
                        new EntitiesInMasterContainer(
                            kvp.Key,
                            GetParentTypesForChildrenOfMasterContainer(
                                masterContainerType),
                            kvp.Value)
                        );
                }

                return newEntitiesInMasterContainers;
            }

            // At the 2nd level, items parent types are item 
            // and component item

            if (masterContainerType == typeof(Item))
            {
                var newEntitiesInMasterContainers =
                    new List<EntitiesInMasterContainer>();

                foreach (var kvp in entities)
                {
                    Type[] parentTypes;

                    if (kvp.Key == typeof(ComponentItem))
                    {
                        parentTypes = new []
                            {typeof(ComponentItem), typeof(Item)};
                    }
                    else
                    {
                        parentTypes = new [] { typeof(Item) };
                    }

                    if (kvp.Key == typeof(ComponentItem))
                    {
                        // ToArray materialises the top-level component items once. Except on the
                        // next line then compares the same instances, and the split cannot shift
                        // between the two uses. Top-level items (no ParentItemsId) are mapped only
                        // to Item parents. The rest may also hang under a ComponentItem.
                        IEnumerable<BaseEntity> parentItems =
                            kvp.Value.Cast<ComponentItem>().Where(
                            v => !v.ParentItemsId.HasValue).ToArray();
                        newEntitiesInMasterContainers.Add(
                            new EntitiesInMasterContainer(
                            kvp.Key, new [] { typeof(Item) },
                               parentItems));
                        newEntitiesInMasterContainers.Add(
                            new EntitiesInMasterContainer(
                                kvp.Key,
                                new [] {typeof (ComponentItem), typeof (Item)},
                                kvp.Value.Except(parentItems).ToArray()));
                    }
                    else
                    {
                        newEntitiesInMasterContainers.Add(
                            new EntitiesInMasterContainer(
                                kvp.Key,                                
                                    parentTypes,                 
                                kvp.Value));
                    }
                }

                return newEntitiesInMasterContainers;
            }

            // Any other master container type gets an empty list, not null.
            return new List<EntitiesInMasterContainer>();
        }

        /// <summary>
        /// Reads a specific entity of a given type from the given typed data reader and returns it.
        /// This method gets invoked on the BC class of the child object of the OT.
        /// </summary>
        /// <param name="dataReader">the typed data reader to read from</param>
        /// <returns>a new entity of this BC class type if found; otherwise null is returned</returns>
        public override IEnumerable<BaseEntity> CreateEntities(TypedDataReader dataReader)
        {
            var baseEntities =
                new List<BaseEntity>();

            ItemAndPieceType? itemType;
            while ((itemType = ((ItemDAC)DAC).GetItemType(dataReader)) != null)
            {
                ICreateBatchLoadEntityBC createBatchLoadEntityBC;

                switch (itemType)
                {
                    case ItemAndPieceType.Component:
                        createBatchLoadEntityBC = BCMapper.Instance.GetBC(
                            DataContext, typeof(ComponentItem).Name)
                            as ICreateBatchLoadEntityBC;

                        var componentItem = (ComponentItem)
                            createBatchLoadEntityBC.CreateBatchLoadEntity(
                            dataReader);
                        baseEntities.Add(componentItem);
                        break;
                    case ItemAndPieceType.ComponentItemWithNoComponent:
                    case ItemAndPieceType.UnnumberedIndividualItem:
                    case ItemAndPieceType.Individual:
                    case ItemAndPieceType.UnnumberedDrawing:
                        createBatchLoadEntityBC = BCMapper.Instance.GetBC(
                            DataContext, typeof (IndividualItem).Name)
                            as ICreateBatchLoadEntityBC;

                        baseEntities.Add(
                            createBatchLoadEntityBC.CreateBatchLoadEntity(
                            dataReader));
                        break;
                    case ItemAndPieceType.Composite:
                    case ItemAndPieceType.UnnumberedCompositeItem:
                        createBatchLoadEntityBC = BCMapper.Instance.GetBC(
                            DataContext, typeof (CompositeItem).Name)
                            as ICreateBatchLoadEntityBC;

                        baseEntities.Add(
                            createBatchLoadEntityBC.CreateBatchLoadEntity(
                            dataReader));
                        break;
                    case ItemAndPieceType.Aggregate:
                        createBatchLoadEntityBC = BCMapper.Instance.GetBC(
                            DataContext, typeof (AggregateItem).Name)
                            as ICreateBatchLoadEntityBC;

                        baseEntities.Add(
                            createBatchLoadEntityBC.CreateBatchLoadEntity(
                            dataReader));
                        break;
                }
            }
            // OfType is lazy. The query runs against baseEntities twice, once here for the ids and
            // once in the loop below. Both passes see the same list because nothing is added to it
            // after this point.
            var componentItems =
                baseEntities.OfType<ComponentItem>();

            // A single GetComponents call covers all component items in this batch, instead of one
            // query per item. DatabaseId.Value throws for any component item without a database
            // id.
            var components =
                ((ComponentItemBC)BCMapper.Instance.GetBC(
                DataContext, typeof(ComponentItem).Name)).GetComponents(
                componentItems.Select(x => x.DatabaseId.Value));

            // Now retrieve the components and hydrate the component item
            // that refers to it
            foreach (var componentItem in componentItems)
            {
                // Single throws if no component, or more than one, has the component item's
                // ComponentDbID. Every loaded component item therefore needs exactly one matching
                // row in the components returned by GetComponents.
                componentItem.Component = components.Single(
                    x => x.DatabaseId == componentItem.ComponentDbID);
            }

            return baseEntities;
        }        

        #endregion

        #region ICustomFunctionBC Members

        /// <summary>
        /// Defines custom functions for the Item BC class.
        /// </summary>
        public enum CustomFunction
        {
            /// <summary>
            /// Returns items that need new units calculated.
            /// </summary>
            GetEntitiesToCalculateUnits,

            /// <summary>
            /// Retrieve Items related to an Owner ID (Order Transaction or Structure ID),
            /// where all piece and resource data is contained in the Owner ID's containment hierarchy.
            /// Specifically for assisting in Unit calculations.
            /// </summary>
            GetEntitiesByOwnerToCalculateUnits,

            /// <summary>
            /// Gets the labor cost scheme id by item name and structure id.
            /// </summary>
            GetLaborCostSchemeIdByItemNameAndStructureId,

            /// <summary>
            /// Gets the Items ID and Material Cost Category ID by Name and Structure ID.
            /// </summary>
            GetItemsIdAndMatCostCatIdByNameAndStructureId
        }

        /// <summary>
        /// Executes the custom function.
        /// </summary>
        /// <param name="customFunction">The custom function.</param>
        /// <param name="parameters">The parameters.</param>
        public override object ExecuteCustomFunction(
            Enum customFunction, object[] parameters)
        {
            // This checks that the enum value belongs to CustomFunction before the cast below.
            VerifyCustomFunction<CustomFunction>(customFunction);

            return ExecuteCustomFunction(
                (CustomFunction)customFunction, parameters);
        }

        ///<summary>
        ///Executes the custom function.
        ///</summary>
        ///<param name="customFunction">The custom function.</param>
        ///<param name="parameters">The parameters.</param>
        public object ExecuteCustomFunction(
            CustomFunction customFunction, object[] parameters)
        {
            object returnObject = null;

            switch (customFunction)
            {
                case CustomFunction.GetEntitiesToCalculateUnits:
                    // The parameter types are checked before the casts, so a wrong parameter list
                    // is rejected before reaching the data access layer.
                    VerifyParameters<long[]>(customFunction, parameters);
                    returnObject = GetEntitiesToCalculateUnits(
                        (long[])parameters[0]);
                    break;
                case CustomFunction.GetEntitiesByOwnerToCalculateUnits:
                    VerifyParameters<long, BusinessObjectType,
                        SchedulingUnitType>(customFunction, parameters);
                    returnObject = GetItemsToCalculateUnits((long)parameters[0],
                        (BusinessObjectType)parameters[1], (SchedulingUnitType)parameters[2]);
                    break;
                case CustomFunction.GetLaborCostSchemeIdByItemNameAndStructureId:
                    VerifyParameters<string, long>(customFunction, parameters);
                    // The boxed long is unboxed as long?, which succeeds for a boxed long.
                    returnObject = ((ItemDAC)DAC).GetLaborCostSchemeId(
                        (string)parameters[0], (long?)parameters[1]);
                    break;
                case CustomFunction.GetItemsIdAndMatCostCatIdByNameAndStructureId:
                    VerifyParameters<string, long>(customFunction, parameters);
                    returnObject = ((ItemDAC)DAC).GetItemsIdAndMatCostCatIdByNameAndStructureId(
                        (string)parameters[0], (long?)parameters[1]);
                    break;
            }

            // A CustomFunction value with no case returns null.
            return returnObject;
        }

        /// <summary>
        /// This method gets Entities which is required for Calculating the units
        /// </summary>
        /// <param name="itemIds">The item ids.</param>
        private IEnumerable<EntitiesInMasterContainer>
            GetEntitiesToCalculateUnits(long[] itemIds)
        {
            var type = new List<EntitiesInMasterContainer>();
            var childTypes = new[]
                                 {
                                     typeof (Item), typeof (Piece),
                                     typeof (Pricing)
                                 };
            try
            {
                using (
                    var dataReader =
                        ((ItemDAC) DAC).GetItemsForCalculatingUnits(
                            itemIds)
                    )
                {
                    // The reader returns one result set per child type, in this order: Item,
                    // Piece, Pricing. NextResult after each type keeps the reader aligned.
                    // Reordering childTypes would make each business component read another type's
                    // rows.
                    foreach (var currentType in childTypes)
                    {
                        var bc =
                            BCMapper.Instance.GetBC(
                                DataContext,
                                currentType.Name) as
                            IChildrenOfMasterContainerBC;

                        // Each entry is loaded with Item as the master container. Component items
                        // are therefore split into top-level ones and nested ones by GetEntities
                        // above.
                        type.AddRange(bc.GetEntities(dataReader,
                            typeof(Item)));

                        dataReader.NextResult();
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                // The exception is passed to ExceptionHelper first. A bare throw then rethrows it
                // with its original stack trace.
                throw;
            }
            return type;
        }

        /// <summary>
        /// This method gets Items related to an Owner ID (Order Transaction or Structure ID), where all piece and resource
        /// data is contained in the Owner IDs containment hierarchy.  This is to support Calculating Units, which is the
        /// number or weight of items that will comprise a single physical piece or package.
        /// </summary>
        /// <param name="ownerId">The ownerId.</param>
        /// <param name="businessObjectType">The business object type.</param>
        /// <param name="schedulingUnitType">The scheduling unit type.</param>
        private IEnumerable<Item> GetItemsToCalculateUnits(long ownerId, BusinessObjectType businessObjectType, 
            SchedulingUnitType schedulingUnitType)
        {
            var returnList = new List<Item>();
            TypedDataReader dataReader = null;

            try
            {
                // Components are fetched before the items, because GetItemsFromDataReader attaches
                // one to each component item as it reads it.
                var components = ((ComponentItemBC)BCMapper.Instance.GetBC(
                    DataContext, typeof(ComponentItem).Name)).GetComponentsByOtOrStructureId(
                        ownerId, businessObjectType);

                // Only OrderTransactionType and StructureType open a reader. For any other type,
                // dataReader stays null and none of the result sets are read.
                if (businessObjectType == BusinessObjectType.OrderTransaction)
                {
                    dataReader = ((ItemDAC)DAC).GetItemsByTransactionsIdForCalculatingUnits(ownerId);
                }
                else if (businessObjectType == BusinessObjectType.Structure)
                {
                    dataReader = ((ItemDAC)DAC).GetItemsByStructuresIdForCalculatingUnits(ownerId);
                }

                IEnumerable<Item> itemList = null;
                IDictionary<Guid, List<Piece>> pieces = new Dictionary<Guid, List<Piece>>();
                IDictionary<long, Pricing> pricings = new Dictionary<long, Pricing>();

                if (dataReader != null)
                {
                    itemList = GetItemsFromDataReader(dataReader, components);

                    // skip to next result set (Pieces)
                    dataReader.NextResult();

                    // Pieces are loaded only for CalculateUnitsAndCost. Otherwise pieces stays the
                    // empty dictionary and no item gets pieces.
                    if (schedulingUnitType == SchedulingUnitType.CalculateUnitsAndCost)
                    {
                        // Get the pieces for the item list
                        pieces = ((PieceBC)BCMapper.Instance.GetBC(DataContext, 
                            typeof(Piece).Name)).GetPieces(dataReader, 
                                components.SelectMany(cp => cp.ComponentMembers));
                    }

                    // skip to next result set (Pricing)
                    dataReader.NextResult();

                    // Get the pricing for the item list
                    pricings = ((PricingBC)BCMapper.Instance.GetBC(DataContext,
                        typeof(Pricing).Name)).GetPricingForItems(dataReader);
                }

                // Pieces and pricing are attached before the nesting check. Child component items
                // therefore carry them too, even though they are not added to returnList
                // themselves.
                foreach (var item in itemList)
                {
                    // add if any pieces found
                    if (pieces.ContainsKey(item.Id))
                    {                        
                        // Pieces are keyed by item Guid, while pricing below is keyed by database
                        // id. DatabaseId.Value throws for an item without a database id.
                        item.Pieces.AddRange(pieces[item.Id]);
                    }

                    // add pricing
                    if (pricings.ContainsKey(item.DatabaseId.Value))
                    {
                        item.GetPricings().Add(pricings[item.DatabaseId.Value]);
                    }

                    var componentItem = item as ComponentItem;
                    if (componentItem != null)
                    {
                        // A component item with a parent database id is skipped from returnList.
                        // It is reached only through its parent's ComponentItemsCollection, so the
                        // result holds top-level items only.
                        if (componentItem.ParentItemsDbId != null)
                        {
                            continue;
                        }

                        // The children are matched on ParentItemsDbId, the parent's database id.
                        // This search walks the whole itemList once for each top-level component item.
                        componentItem.ComponentItemsCollection.AddRange(
                            itemList.OfType<ComponentItem>().Where(et => et.ParentItemsDbId == item.DatabaseId));
                    }

                    returnList.Add(item);
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }
            finally
            {
                // The reader is disposed in finally, so it is closed on both success and
                // exception. It is null when no reader was opened.
                if (dataReader != null)
                {
                    dataReader.Dispose();
                }
            }

            return returnList;
        }

        /// <summary>
        /// Reads item rows until GetItemType returns null, and returns them in reader order. The
        /// reader is left positioned at the end of the item result set.
        /// </summary>
        private IEnumerable<Item> GetItemsFromDataReader(TypedDataReader dataReader, IEnumerable<Component> components)
        {
            var componentItemBC = BCMapper.Instance.GetBC(
                    DataContext, typeof(ComponentItem).Name)
                    as ICreateBatchLoadEntityBC;

            var individualItemBC = BCMapper.Instance.GetBC(
                DataContext, typeof(IndividualItem).Name)
                as ICreateBatchLoadEntityBC;

            var compositeItemBC = BCMapper.Instance.GetBC(
                DataContext, typeof(CompositeItem).Name)
                as ICreateBatchLoadEntityBC;

            ICreateBatchLoadEntityBC aggregateItemBC = BCMapper.Instance.GetBC(
                    DataContext, typeof(AggregateItem).Name) as
                        ICreateBatchLoadEntityBC;

            var returnList = new List<Item>();

            ItemAndPieceType? itemType;
            while ((itemType = ((ItemDAC)DAC).GetItemType(dataReader)) != null)
            {
                switch (itemType)
                {
                    case ItemAndPieceType.Component:

                        var componentItem = (ComponentItem)
                            componentItemBC.CreateBatchLoadEntity(dataReader);

                        // Single throws unless exactly one of the supplied components has this
                        // item's ComponentDbID. The components passed in must cover every
                        // component item in the reader.
                        componentItem.Component = components.Single(
                            cp => componentItem.ComponentDbID == cp.DatabaseId.Value);

                        returnList.Add(componentItem);

                        break;
                    case ItemAndPieceType.ComponentItemWithNoComponent:
                    case ItemAndPieceType.UnnumberedIndividualItem:
                    case ItemAndPieceType.Individual:
                    case ItemAndPieceType.UnnumberedDrawing:
                        returnList.Add(
                            (Item)individualItemBC.CreateBatchLoadEntity(dataReader));
                        break;
                    case ItemAndPieceType.Composite:
                    case ItemAndPieceType.UnnumberedCompositeItem:
                        returnList.Add(
                            (Item)compositeItemBC.CreateBatchLoadEntity(dataReader));
                        break;
                    case ItemAndPieceType.Aggregate:
                        returnList.Add(
                            (Item)aggregateItemBC.CreateBatchLoadEntity(dataReader));
                        break;
                }
            }

            return returnList;
        }

        #endregion
    }
}
