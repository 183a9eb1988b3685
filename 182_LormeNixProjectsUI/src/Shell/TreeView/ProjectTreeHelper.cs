/*
 * Maintains the selection state of a project tree whose levels run from project to order
 * transaction to structure, then to sets, sub-sets and items, with transaction services as leaves.
 * The public helpers flatten a subtree into a list, report whether a node's direct children are
 * partly selected, and add or remove a node together with its descendants. When a node is added or
 * removed, the private recursive walkers can also move upward through its parents. Parents come
 * from manager lookups and are mapped onto the caller's cloned objects before each Contains check.
 * AddGroupToList filters tree groups by the facility's feature-suppression settings.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductServices;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.UI.FeatureSuppression;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace LormeNix.Projects.UI.Shell.TreeView
{
    /// <summary>
    /// Stateless. Every method works only on the lists and collections passed in, and the Add and
    /// Remove helpers change the caller's selectedObjects collection in place.
    /// </summary>
    public static class ProjectTreeHelper
    {

        /// <summary>
        /// Compares every cloned object with every working object, so the cost is clones times
        /// working objects. A clone is added once for each working object it matches. Two working
        /// objects with the same identity therefore give the same clone twice. The result follows
        /// the order of clonedObjects, and empty input gives an empty list.
        /// </summary>
        public static List<BaseEntity> GetReferencesOfObjectInClonedObjects(List<BaseEntity> clonedObjects, List<BaseEntity> workingObjects)
        {
            List<BaseEntity> list = new List<BaseEntity>();

            foreach (BaseEntity clonedObject in clonedObjects)
            {
                foreach (BaseEntity workingObject in workingObjects)
                {
                    // Objects are paired by ManagerBCHelper.HasSameIdentity, not by reference.
                    // This is how a working entity is linked to its copy among the clones.
                    if (Infrastructure.ManagerBC.ManagerBCHelper.HasSameIdentity(clonedObject, workingObject))
                    {
                        list.Add(clonedObject);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Returns the first clone that has the same identity as workingObject, or null if none
        /// matches. The upward walkers use it on every parent returned by a manager call, so that
        /// the Contains and Remove checks on selectedObjects test the cloned instances.
        /// </summary>
        public static BaseEntity GetReferenceOfObjectInClonedObjects(List<BaseEntity> clonedObjects, BaseEntity workingObject)
        {
            foreach (BaseEntity clonedObject in clonedObjects)
            {
                if (Infrastructure.ManagerBC.ManagerBCHelper.HasSameIdentity(clonedObject, workingObject))
                {
                    return clonedObject;
                }
            }

            // A null result makes the next upward step do nothing.
            // AreChildrenOfBusinessObjectSelected gives false for null, and every type test on
            // null fails.
            return null;
        }

        /// <summary>
        /// Appends entity and its descendants to list in depth-first pre-order and returns that
        /// same list. Each type test is independent, so a null or unrecognised entity leaves the
        /// list unchanged. Example: structure S holds set A, A holds sub-set B, B holds item i1,
        /// and S also holds item i2. The result is [S, A, B, i1, i2].
        /// </summary>
        public static List<BaseEntity> ConvertBusinessObjectToList(BaseEntity entity, List<BaseEntity> list)
        {
            var project = entity as Project;

            if (project != null)
            {
                list = ConvertProjectToList(project, list);
            }

            var orderTransaction = entity as OrderTransaction;

            if (orderTransaction != null)
            {
                list = ConvertOrderTransactionToList(orderTransaction, list);
            }

            var structure = entity as Structure;

            if (structure != null)
            {
                list = ConvertStructureToList(structure, list);
            }

            var set = entity as Set;

            if (set != null)
            {
                list = ConvertSetToList(set, list);
            }

            var item = entity as Item;

            if (item != null)
            {
                // An item has no children, so it is appended directly and no helper is called.
                list.Add(item);
            }

            var service = entity as TransactionService;

            if (service != null)
            {
                list = ConvertServiceToList(service, list);
            }

            // The returned list is the instance the caller passed in, now extended. No new list is
            // created.
            return list;
        }

        /// <summary>
        /// Runs the same type dispatch as ConvertBusinessObjectToList for each entity, in order,
        /// all into one list. If the input holds both a node and one of its descendants, that
        /// descendant is appended twice.
        /// </summary>
        public static List<BaseEntity> ConvertBusinessObjectsToList(List<BaseEntity> entities, List<BaseEntity> list)
        {
            foreach (var businessEntity in entities)
            {
                var project = businessEntity as Project;

                if (project != null)
                {
                    list = ConvertProjectToList(project, list);
                }

                var orderTransaction = businessEntity as OrderTransaction;

                if (orderTransaction != null)
                {
                    list = ConvertOrderTransactionToList(orderTransaction, list);
                }

                var structure = businessEntity as Structure;

                if (structure != null)
                {
                    list = ConvertStructureToList(structure, list);
                }

                var set = businessEntity as Set;

                if (set != null)
                {
                    list = ConvertSetToList(set, list);
                }

                var item = businessEntity as Item;

                if (item != null)
                {
                    list.Add(item);
                }

                var service = businessEntity as TransactionService;

                if (service != null)
                {
                    list = ConvertServiceToList(service, list);
                }
            }

            return list;
        }

        /// <summary>
        /// Adds selectedObject and its descendants through the type-specific helper.
        /// isUpwardChecked is passed on only for structures, sets, items and services, because the
        /// project and order-transaction helpers never walk upward. With checkLockedSellingPrice
        /// true, the descendants are not added.
        /// </summary>
        public static void AddBusinessObjectToSelectedObjects(BaseEntity selectedObject, EntityCollection<BaseEntity> selectedObjects, List<BaseEntity> clonedObjects, bool isUpwardChecked, bool checkLockedSellingPrice)
        {
            var project = selectedObject as Project;

            if (project != null)
            {
                AddProjectToSelectedObjects(project, selectedObjects, clonedObjects, checkLockedSellingPrice);
            }

            var orderTransaction = selectedObject as OrderTransaction;

            if (orderTransaction != null)
            {
                AddOrderTransactionToSelectedObjects(orderTransaction, selectedObjects, clonedObjects, checkLockedSellingPrice);
            }

            var structure = selectedObject as Structure;

            if (structure != null)
            {
                // With isUpwardChecked, the structure is added again by the upward walker even
                // when Pricing is null or checkLockedSellingPrice is true. Its order transaction
                // is then added if all its structures count as selected.
                AddStructureToSelectedObjects(structure, selectedObjects, isUpwardChecked, clonedObjects, checkLockedSellingPrice);
            }

            var set = selectedObject as Set;

            if (set != null)
            {
                AddSetToSelectedObjects(set, selectedObjects, isUpwardChecked, clonedObjects, checkLockedSellingPrice);
            }

            var item = selectedObject as Item;

            if (item != null)
            {
                AddItemToSelectedObjects(item, selectedObjects, isUpwardChecked, clonedObjects, checkLockedSellingPrice);
            }

            var service = selectedObject as TransactionService;

            if (service != null)
            {
                AddServiceToSelectedObjects(service, selectedObjects, isUpwardChecked, clonedObjects, checkLockedSellingPrice);
            }
        }

        /// <summary>
        /// Removes selectedObject and all its descendants. For structures, sets, items and
        /// services, isUpwardChecked is hard-coded to true, so every ancestor is also removed from
        /// the selection, whether or not the ancestor's other children stay selected.
        /// </summary>
        public static void RemoveBusinessObjectFromSelectedObjects(BaseEntity selectedObject, EntityCollection<BaseEntity> selectedObjects, List<BaseEntity> clonedObjects)
        {
            var project = selectedObject as Project;

            if (project != null)
            {
                RemoveProjectFromSelectedObjects(project, selectedObjects, clonedObjects);
            }

            var orderTransaction = selectedObject as OrderTransaction;

            if (orderTransaction != null)
            {
                RemoveOrderTransactionFromSelectedObjects(orderTransaction, selectedObjects, clonedObjects);
            }

            var structure = selectedObject as Structure;

            if (structure != null)
            {
                // The true argument starts RemoveRecursiveBusinessObjectFromSelectedObjects after
                // the subtree has been removed.
                RemoveStructureFromSelectedObjects(structure, selectedObjects, true, clonedObjects);
            }

            var set = selectedObject as Set;

            if (set != null)
            {
                RemoveSetFromSelectedObjects(set, selectedObjects, true, clonedObjects);
            }

            var item = selectedObject as Item;

            if (item != null)
            {
                RemoveItemFromSelectedObjects(item, selectedObjects, true, clonedObjects);
            }

            var service = selectedObject as TransactionService;

            if (service != null)
            {
                RemoveServiceFromSelectedObjects(service, selectedObjects, true, clonedObjects);
            }
        }

        /// <summary>
        /// Returns a three-state check value for a node, using only its direct children. The result
        /// is null (partly checked) if any child is in selectedObjects, and false otherwise. It
        /// never returns true. Items, services and nodes with no children always give false.
        /// Example: a structure with sets A and B and item i1, where only i1 is selected, gives
        /// null.
        /// </summary>
        public static bool? VerifyCheckState(BaseEntity entity, IList<BaseEntity> selectedObjects)
        {
            List<BaseEntity> childrenList = new List<BaseEntity>();
            var project = entity as Project;
            var orderTransaction = entity as OrderTransaction;
            var structure = entity as Structure;
            var set = entity as Set;

            // Only order transactions count as children of a project. For a structure, sets are
            // listed before items, and for a set, sub-sets are listed before items. The order does
            // not change the result.
            if (project != null && project.OrderTransactions.Count > 0)
            {
                foreach (var item in project.OrderTransactions)
                {
                    childrenList.Add(item);
                }
            }

            if (orderTransaction != null && orderTransaction.Structures != null && orderTransaction.Structures.Any())
            {
                foreach (var item in orderTransaction.Structures)
                {
                    childrenList.Add(item);
                }
            }

            if (structure != null)
            {
                if (structure.Sets != null && structure.Sets.Count() > 0)
                {
                    foreach (var item in structure.Sets)
                    {
                        childrenList.Add(item);
                    }
                }

                if (structure.Items != null && structure.Items.Count() > 0)
                {
                    foreach (var item in structure.Items)
                    {
                        childrenList.Add(item);
                    }
                }
            }

            if (set != null)
            {
                if (set.SubSets != null && set.SubSets.Count() > 0)
                {
                    foreach (var item in set.SubSets)
                    {
                        childrenList.Add(item);
                    }
                }

                if (set.Items != null && set.Items.Count() > 0)
                {
                    foreach (var item in set.Items)
                    {
                        childrenList.Add(item);
                    }
                }
            }

            // Membership uses IList.Contains, which relies on the entities' equality. Because of
            // this, the children must be the same instances as those held in selectedObjects.
            for (int i = 0; i < childrenList.Count(); i++)
            {
                if (selectedObjects.Contains(childrenList[i]))
                {
                    // Stops at the first selected child. Grandchildren are never looked at, so a
                    // child that is itself only partly selected does not count here.
                    return null;
                }
            }

            // The node's own selection state is not checked, so a node with no selected child
            // gives false even when the node itself is selected.
            return false;
        }

        #region Private Methods
        /// <summary>
        /// Adds the project first, then each of its order transactions through
        /// ConvertOrderTransactionToList. A null or empty OrderTransactions collection leaves only
        /// the project in the output.
        /// </summary>
        private static List<BaseEntity> ConvertProjectToList(Project project, List<BaseEntity> list)
        {
            list.Add(project);

            if (project.OrderTransactions != null && project.OrderTransactions.Count > 0)
            {
                foreach (OrderTransaction orderTransaction in project.OrderTransactions)
                {
                    list = ConvertOrderTransactionToList(orderTransaction, list);
                }
            }

            return list;
        }

        /// <summary>
        /// The order transaction is always appended. The structures below it are expanded only when
        /// they are not restricted.
        /// </summary>
        private static List<BaseEntity> ConvertOrderTransactionToList(OrderTransaction orderTransaction, List<BaseEntity> list)
        {
            list.Add(orderTransaction);

            if (orderTransaction.Structures != null && orderTransaction.Structures.Any())
            {
                foreach (Structure structure in orderTransaction.Structures)
                {
                    // A restricted structure is left out together with its whole subtree. The same
                    // IsRestricted filter is used when a selection is added, but not when one is
                    // removed.
                    if (!structure.IsRestricted)
                    {
                        list = ConvertStructureToList(structure, list);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Adds the structure, then each set with its nested content, then the structure's own
        /// items. So the items of a set come before the structure's direct items.
        /// </summary>
        private static List<BaseEntity> ConvertStructureToList(Structure structure, List<BaseEntity> list)
        {
            list.Add(structure);

            if (structure.Sets != null && structure.Sets.Count() > 0)
            {
                foreach (Set set in structure.Sets)
                {
                    list = ConvertSetToList(set, list);
                }
            }

            if (structure.Items != null && structure.Items.Count() > 0)
            {
                foreach (Item item in structure.Items)
                {
                    list.Add(item);
                }
            }

            return list;
        }

        /// <summary>
        /// Recursive over SubSets. Each sub-set and its contents come before the set's own items.
        /// The depth of nesting is limited only by the data.
        /// </summary>
        private static List<BaseEntity> ConvertSetToList(Set set, List<BaseEntity> list)
        {
            list.Add(set);

            if (set.SubSets != null && set.SubSets.Count() > 0)
            {
                foreach (Set subSet in set.SubSets)
                {
                    list = ConvertSetToList(subSet, list);
                }
            }

            if (set.Items != null && set.Items.Count() > 0)
            {
                foreach (Item item in set.Items)
                {
                    list.Add(item);
                }
            }

            return list;
        }

        /// <summary>
        /// A service has no children, so only the service itself is appended.
        /// </summary>
        private static List<BaseEntity> ConvertServiceToList(TransactionService service, List<BaseEntity> list)
        {
            list.Add(service);
            return list;
        }

        /// <summary>
        /// Reports whether the subtree of every structure under the order transaction is fully
        /// selected. The structure itself need not be in the selection. Restricted structures are
        /// checked too. A null order transaction, a null collection or no structures all give true.
        /// </summary>
        private static bool AreChildrenOfOrderTransactionSelected(OrderTransaction orderTransaction, EntityCollection<BaseEntity> selectedObjects)
        {
            if (selectedObjects != null && orderTransaction != null)
            {
                if (orderTransaction.Structures != null && orderTransaction.Structures.Any())
                {
                    foreach (Structure structure in orderTransaction.Structures)
                    {
                        if (!AreChildrenOfStructureSelected(structure, selectedObjects))
                        {
                            return false;
                        }
                    }
                }
            }

            // true is the default. It is also the result whenever nothing fails the check.
            return true;
        }

        /// <summary>
        /// A structure passes when every set passes AreChildrenOfSetSelected and every direct item
        /// is in selectedObjects. The sets are judged only by their contents and need not be
        /// selected themselves. With no sets and no items, the result is true.
        /// </summary>
        private static bool AreChildrenOfStructureSelected(Structure structure, EntityCollection<BaseEntity> selectedObjects)
        {
            if (selectedObjects != null && structure != null)
            {
                if (structure.Sets != null && structure.Sets.Count() > 0)
                {
                    foreach (Set set in structure.Sets)
                    {
                        if (!AreChildrenOfSetSelected(set, selectedObjects))
                        {
                            return false;
                        }
                    }
                }

                if (structure.Items != null && structure.Items.Count() > 0)
                {
                    foreach (Item item in structure.Items)
                    {
                        if (!AreChildrenOfItemSelected(item, selectedObjects))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// A set passes when every item is selected and every sub-set is both selected and fully
        /// selected below. A null set, a null selection or an empty set gives true.
        /// </summary>
        private static bool AreChildrenOfSetSelected(Set set, EntityCollection<BaseEntity> selectedObjects)
        {
            if (selectedObjects != null && set != null)
            {
                if (set.Items != null && set.Items.Count() > 0)
                {
                    foreach (Item item in set.Items)
                    {
                        if (!AreChildrenOfItemSelected(item, selectedObjects))
                        {
                            return false;
                        }
                    }
                }

                if (set.SubSets != null && set.SubSets.Count() > 0)
                {
                    foreach (Set subSet in set.SubSets)
                    {
                        // A sub-set must itself be selected, which the structure-level check does
                        // not require of a structure's sets. || stops the deeper recursion once
                        // the sub-set is found to be missing.
                        if (!selectedObjects.Contains(subSet) || !AreChildrenOfSetSelected(subSet, selectedObjects))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// An item has no children, so this only tests whether the item is selected. A null
        /// selection gives true.
        /// </summary>
        private static bool AreChildrenOfItemSelected(Item item, EntityCollection<BaseEntity> selectedObjects)
        {
            if (selectedObjects != null && !selectedObjects.Contains(item))
            {
                return false;
            }

            return true;
        }

        private static bool IsServiceSelected(TransactionService service, EntityCollection<BaseEntity> selectedObjects)
        {
            if (selectedObjects != null && !selectedObjects.Contains(service))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Dispatches the fully-selected check by type, for use by the upward walker. Order
        /// transactions, structures, sets and items are handled. Projects, services, null and any
        /// other type give false, which ends the upward walk at that parent.
        /// </summary>
        private static bool AreChildrenOfBusinessObjectSelected(BaseEntity entity, EntityCollection<BaseEntity> selectedObjects)
        {
            // Stays false unless one of the type branches below replaces it.
            bool childrenSelected = false;

            var orderTransaction = entity as OrderTransaction;

            if (orderTransaction != null)
            {
                childrenSelected = AreChildrenOfOrderTransactionSelected(orderTransaction, selectedObjects);
            }

            var structure = entity as Structure;

            if (structure != null)
            {
                childrenSelected = AreChildrenOfStructureSelected(structure, selectedObjects);
            }

            var set = entity as Set;

            if (set != null)
            {
                childrenSelected = AreChildrenOfSetSelected(set, selectedObjects);
            }

            var item = entity as Item;

            if (item != null)
            {
                childrenSelected = AreChildrenOfItemSelected(item, selectedObjects);
            }

            return childrenSelected;
        }

        /// <summary>
        /// Adds the project regardless of checkLockedSellingPrice or Pricing, then adds each of its
        /// order transactions. It never walks upward, because a project is the top of the tree.
        /// </summary>
        private static void AddProjectToSelectedObjects(Project project, EntityCollection<BaseEntity> selectedObjects, List<BaseEntity> clonedObjects, bool checkLockedSellingPrice)
        {
            if (project != null && selectedObjects != null)
            {
                if (!selectedObjects.Contains(project))
                {
                    selectedObjects.Add(project);
                }

                // Each order transaction applies its own Pricing and checkLockedSellingPrice rules
                // before it is added.
                foreach (OrderTransaction orderTransaction in project.OrderTransactions)
                {
                    AddOrderTransactionToSelectedObjects(orderTransaction, selectedObjects, clonedObjects, checkLockedSellingPrice);
                }
            }
        }

        /// <summary>
        /// Adds the order transaction, then descends into its unrestricted structures. Each
        /// structure is passed isUpwardChecked false, because the caller already owns the parent
        /// side and walking back up from every child would repeat work.
        /// </summary>
        private static void AddOrderTransactionToSelectedObjects(OrderTransaction orderTransaction, EntityCollection<BaseEntity> selectedObjects, List<BaseEntity> clonedObjects, bool checkLockedSellingPrice)
        {
            if (orderTransaction != null && selectedObjects != null)
            {
                // Three conditions must all hold: a non-null Pricing, the transaction not yet
                // selected, and checkLockedSellingPrice false. The structures are still visited
                // when the transaction itself is skipped.
                if (orderTransaction.Pricing != null && !selectedObjects.Contains(orderTransaction) && !checkLockedSellingPrice)
                {
                    selectedObjects.Add(orderTransaction);
                }

                if (orderTransaction.Structures != null && orderTransaction.Structures.Any())
                {
                    foreach (Structure structure in orderTransaction.Structures)
                    {
                        if (!structure.IsRestricted)
                        {
                            AddStructureToSelectedObjects(structure, selectedObjects, false, clonedObjects, checkLockedSellingPrice);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the structure if it has Pricing and checkLockedSellingPrice is false. Its sets and
        /// items are then added without walking upward. Only after the whole subtree is in place
        /// can an upward walk see the new children.
        /// </summary>
        private static void AddStructureToSelectedObjects(Structure structure, EntityCollection<BaseEntity> selectedObjects, bool isUpwardChecked, List<BaseEntity> clonedObjects, bool checkLockedSellingPrice)
        {
            if (structure != null && selectedObjects != null)
            {
                if (!selectedObjects.Contains(structure) && structure.Pricing != null && !checkLockedSellingPrice)
                {
                    selectedObjects.Add(structure);
                }

                if (structure.Sets != null && structure.Sets.Count() > 0)
                {
                    foreach (Set item in structure.Sets)
                    {
                        AddSetToSelectedObjects(item, selectedObjects, false, clonedObjects, checkLockedSellingPrice);
                    }
                }

                if (structure.Items != null && structure.Items.Count() > 0)
                {
                    foreach (Item item in structure.Items)
                    {
                        AddItemToSelectedObjects(item, selectedObjects, false, clonedObjects, checkLockedSellingPrice);
                    }
                }

                // This must run after the children are added. The walker re-adds the structure
                // unconditionally, then adds the order transaction only if
                // AreChildrenOfOrderTransactionSelected finds every structure subtree selected.
                if (isUpwardChecked)
                {
                    AddRecursiveBusinessObjectToSelectedObjects(structure, selectedObjects, clonedObjects);
                }
            }
        }

        /// <summary>
        /// Works like the structure version: sub-sets, then items, each with isUpwardChecked false,
        /// then an optional upward walk from this set. The walk adds the set even when Pricing is
        /// null or checkLockedSellingPrice is true.
        /// </summary>
        private static void AddSetToSelectedObjects(Set set, EntityCollection<BaseEntity> selectedObjects, bool isUpwardChecked, List<BaseEntity> clonedObjects, bool checkLockedSellingPrice)
        {
            if (set != null && selectedObjects != null)
            {
                if (!selectedObjects.Contains(set) && set.Pricing != null && !checkLockedSellingPrice)
                {
                    selectedObjects.Add(set);
                }

                if (set.SubSets != null && set.SubSets.Count() > 0)
                {
                    foreach (Set item in set.SubSets)
                    {
                        AddSetToSelectedObjects(item, selectedObjects, false, clonedObjects, checkLockedSellingPrice);
                    }
                }

                if (set.Items != null && set.Items.Count() > 0)
                {
                    foreach (Item item in set.Items)
                    {
                        AddItemToSelectedObjects(item, selectedObjects, false, clonedObjects, checkLockedSellingPrice);
                    }
                }

                if (isUpwardChecked)
                {
                    AddRecursiveBusinessObjectToSelectedObjects(set, selectedObjects, clonedObjects);
                }
            }
        }

        /// <summary>
        /// An item that is already selected is skipped entirely, including the upward walk.
        /// Re-checking such an item therefore never re-evaluates its parents.
        /// </summary>
        private static void AddItemToSelectedObjects(Item item, EntityCollection<BaseEntity> selectedObjects, bool isUpwardChecked, List<BaseEntity> clonedObjects, bool checkLockedSellingPrice)
        {
            if (item != null && selectedObjects != null && !selectedObjects.Contains(item))
            {
                // Items are not tested for Pricing. Only checkLockedSellingPrice stops the add.
                if (!checkLockedSellingPrice)
                {
                    selectedObjects.Add(item);
                }

                // With checkLockedSellingPrice true, the item is still added here by the upward
                // walker, and then its parent as well if all of that parent's children are
                // selected.
                if (isUpwardChecked)
                {
                    AddRecursiveBusinessObjectToSelectedObjects(item, selectedObjects, clonedObjects);
                }
            }
        }

        /// <summary>
        /// Adds the service if it has Pricing and checkLockedSellingPrice is false. An upward walk
        /// then runs if requested.
        /// </summary>
        private static void AddServiceToSelectedObjects(TransactionService service, EntityCollection<BaseEntity> selectedObjects, bool isUpwardChecked, List<BaseEntity> clonedObjects, bool checkLockedSellingPrice)
        {
            if (service != null && selectedObjects != null)
            {
                if (!selectedObjects.Contains(service) && service.Pricing != null && !checkLockedSellingPrice)
                {
                    selectedObjects.Add(service);
                }

                if (isUpwardChecked)
                {
                    AddRecursiveBusinessObjectToSelectedObjects(service, selectedObjects, clonedObjects);
                }
            }
        }

        /// <summary>
        /// Adds selectedObject, then looks up its parent, maps the parent onto the clones, and
        /// recurses only if AreChildrenOfBusinessObjectSelected reports the parent fully selected.
        /// Example: set A holds items i1 and i2, and i2 is already selected. Adding i1 adds i1,
        /// finds A complete, adds A, and tests A's parent. selectedObjects must not be null,
        /// because it is used without a check.
        /// </summary>
        private static void AddRecursiveBusinessObjectToSelectedObjects(BaseEntity selectedObject, EntityCollection<BaseEntity> selectedObjects, List<BaseEntity> clonedObjects)
        {
            var orderTransaction = selectedObject as OrderTransaction;

            // The upward walk ends at an order transaction. It is added, but its project is never
            // looked up, so projects are never added by this path.
            if (orderTransaction != null && !selectedObjects.Contains(orderTransaction))
            {
                selectedObjects.Add(orderTransaction);
            }

            var structure = selectedObject as Structure;

            if (structure != null)
            {
                if (!selectedObjects.Contains(structure))
                {
                    selectedObjects.Add(structure);
                }

                // The structure's parent comes from StructureManagerBC, not from the tree. The
                // instance returned may differ from the cloned one, so it is mapped on the next
                // line.
                BaseEntity parentBusinessObject = StructureManagerBC.GetOrderTransaction(structure);
                parentBusinessObject = GetReferenceOfObjectInClonedObjects(clonedObjects, parentBusinessObject);

                // A parent whose mapped clone is null, or a parent of a type with no handled
                // children, fails this check and ends the walk.
                if (AreChildrenOfBusinessObjectSelected(parentBusinessObject, selectedObjects))
                {
                    AddRecursiveBusinessObjectToSelectedObjects(parentBusinessObject, selectedObjects, clonedObjects);
                }
            }

            var set = selectedObject as Set;

            if (set != null)
            {
                if (!selectedObjects.Contains(set))
                {
                    selectedObjects.Add(set);
                }

                // SetManagerBC.GetParentOfSet returns either a structure or a parent set. Both are
                // handled by AreChildrenOfBusinessObjectSelected and by the recursion.
                BaseEntity parentBusinessObject = SetManagerBC.GetParentOfSet(set);
                parentBusinessObject = GetReferenceOfObjectInClonedObjects(clonedObjects, parentBusinessObject);

                if (AreChildrenOfBusinessObjectSelected(parentBusinessObject, selectedObjects))
                {
                    AddRecursiveBusinessObjectToSelectedObjects(parentBusinessObject, selectedObjects, clonedObjects);
                }
            }

            var item = selectedObject as Item;

            if (item != null)
            {
                if (!selectedObjects.Contains(item))
                {
                    selectedObjects.Add(item);
                }

                // The parent of an item may be a set or a structure. Either one is mapped and then
                // checked the same way.
                BaseEntity parentBusinessObject = ItemManagerBC.GetParentByItem(item);
                parentBusinessObject = GetReferenceOfObjectInClonedObjects(clonedObjects, parentBusinessObject);

                if (AreChildrenOfBusinessObjectSelected(parentBusinessObject, selectedObjects))
                {
                    AddRecursiveBusinessObjectToSelectedObjects(parentBusinessObject, selectedObjects, clonedObjects);
                }
            }

            var service = selectedObject as TransactionService;

            if (service != null)
            {
                if (!selectedObjects.Contains(service))
                {
                    selectedObjects.Add(service);
                }

                // The service's manager is resolved through ManagerBCMapper on every call.
                // Whatever parent it returns goes through the same mapping and fully-selected
                // test.
                BaseEntity parentBusinessObject = ManagerBCMapper.Instance.GetManagerBC<TransactionServiceManagerBC, TransactionService>().GetParentOfService(service);
                parentBusinessObject = GetReferenceOfObjectInClonedObjects(clonedObjects, parentBusinessObject);

                if (AreChildrenOfBusinessObjectSelected(parentBusinessObject, selectedObjects))
                {
                    AddRecursiveBusinessObjectToSelectedObjects(parentBusinessObject, selectedObjects, clonedObjects);
                }
            }
        }

        /// <summary>
        /// Removes each order transaction first, which also removes the project through the
        /// order-transaction helper, and then removes the project itself. The project ends up
        /// unselected whether or not it has order transactions.
        /// </summary>
        private static void RemoveProjectFromSelectedObjects(Project project, EntityCollection<BaseEntity> selectedObjects, List<BaseEntity> clonedObjects)
        {
            if (project != null && selectedObjects != null)
            {
                if (project.OrderTransactions != null && project.OrderTransactions.Count > 0)
                {
                    foreach (OrderTransaction orderTransaction in project.OrderTransactions)
                    {
                        RemoveOrderTransactionFromSelectedObjects(orderTransaction, selectedObjects, clonedObjects);
                    }
                }

                // Reached even when there are no order transactions. This is the only removal of
                // the project in that case.
                selectedObjects.Remove(project);
            }
        }

        /// <summary>
        /// Removes every structure subtree without walking upward, then the order transaction, then
        /// its project. A partly selected project cannot stay checked. Unlike the add path,
        /// restricted structures are removed as well.
        /// </summary>
        private static void RemoveOrderTransactionFromSelectedObjects(OrderTransaction orderTransaction, EntityCollection<BaseEntity> selectedObjects, List<BaseEntity> clonedObjects)
        {
            if (orderTransaction != null && selectedObjects != null)
            {
                if (orderTransaction.Structures != null && orderTransaction.Structures.Any())
                {
                    foreach (Structure structure in orderTransaction.Structures)
                    {
                        RemoveStructureFromSelectedObjects(structure, selectedObjects, false, clonedObjects);
                    }
                }

                selectedObjects.Remove(orderTransaction);

                // The project is looked up through ProjectManagerBC, found by type name through
                // ManagerBCMapper. The cast fails with an exception if a different manager type is
                // registered under that name.
                Project parentBusinessObject = ((ProjectManagerBC)ManagerBCMapper.Instance.GetManagerBC(typeof(Project).Name)).GetProjectByOrderTransaction(orderTransaction);
                // The as-cast turns a clone that is not a Project, or no clone at all, into null.
                // Contains on null then decides whether anything is removed.
                parentBusinessObject = GetReferenceOfObjectInClonedObjects(clonedObjects, parentBusinessObject) as Project;

                if (selectedObjects.Contains(parentBusinessObject))
                {
                    selectedObjects.Remove(parentBusinessObject);
                }
            }
        }

        /// <summary>
        /// Removes sets and items first, each without walking upward, then the structure. If
        /// requested, the structure's ancestors are removed afterwards in one upward walk.
        /// </summary>
        private static void RemoveStructureFromSelectedObjects(Structure structure, EntityCollection<BaseEntity> selectedObjects, bool isUpwardChecked, List<BaseEntity> clonedObjects)
        {
            if (structure != null && selectedObjects != null)
            {
                if (structure.Sets != null && structure.Sets.Count() > 0)
                {
                    foreach (Set set in structure.Sets)
                    {
                        RemoveSetFromSelectedObjects(set, selectedObjects, false, clonedObjects);
                    }
                }

                if (structure.Items != null && structure.Items.Count() > 0)
                {
                    foreach (Item item in structure.Items)
                    {
                        RemoveItemFromSelectedObjects(item, selectedObjects, false, clonedObjects);
                    }
                }

                selectedObjects.Remove(structure);

                // Only the top call of a removal passes true. The nested calls pass false, so the
                // ancestor chain is walked once and not once per descendant.
                if (isUpwardChecked)
                {
                    RemoveRecursiveBusinessObjectFromSelectedObjects(structure, selectedObjects, clonedObjects);
                }
            }
        }

        private static void RemoveSetFromSelectedObjects(Set set, EntityCollection<BaseEntity> selectedObjects, bool isUpwardChecked, List<BaseEntity> clonedObjects)
        {
            if (set != null && selectedObjects != null)
            {
                if (set.SubSets != null && set.SubSets.Count() > 0)
                {
                    foreach (Set item in set.SubSets)
                    {
                        RemoveSetFromSelectedObjects(item, selectedObjects, false, clonedObjects);
                    }
                }

                if (set.Items != null && set.Items.Count() > 0)
                {
                    foreach (Item item in set.Items)
                    {
                        RemoveItemFromSelectedObjects(item, selectedObjects, false, clonedObjects);
                    }
                }

                selectedObjects.Remove(set);

                if (isUpwardChecked)
                {
                    RemoveRecursiveBusinessObjectFromSelectedObjects(set, selectedObjects, clonedObjects);
                }
            }
        }

        /// <summary>
        /// Removes only the item. With isUpwardChecked, every ancestor up to the project is also
        /// removed.
        /// </summary>
        private static void RemoveItemFromSelectedObjects(Item item, EntityCollection<BaseEntity> selectedObjects, bool isUpwardChecked, List<BaseEntity> clonedObjects)
        {
            if (item != null && selectedObjects != null)
            {
                selectedObjects.Remove(item);

                if (isUpwardChecked)
                {
                    RemoveRecursiveBusinessObjectFromSelectedObjects(item, selectedObjects, clonedObjects);
                }
            }
        }

        /// <summary>
        /// The Contains guard means an unselected service is left alone, but the upward walk still
        /// runs if requested.
        /// </summary>
        private static void RemoveServiceFromSelectedObjects(TransactionService service, EntityCollection<BaseEntity> selectedObjects, bool isUpwardChecked, List<BaseEntity> clonedObjects)
        {
            if (service != null && selectedObjects != null)
            {
                if (selectedObjects.Contains(service))
                {
                    selectedObjects.Remove(service);
                }

                if (isUpwardChecked)
                {
                    RemoveRecursiveBusinessObjectFromSelectedObjects(service, selectedObjects, clonedObjects);
                }
            }
        }

        /// <summary>
        /// Removes parentObject and then each ancestor in turn. Unlike the add walker, it has no
        /// test of whether the other children are still selected, so any removal unchecks the full
        /// chain up to the project. The recursion ends when a lookup gives null or when it reaches
        /// the order-transaction branch, which removes the project without recursing.
        /// </summary>
        private static void RemoveRecursiveBusinessObjectFromSelectedObjects(BaseEntity parentObject, EntityCollection<BaseEntity> selectedObjects, List<BaseEntity> clonedObjects)
        {
            var orderTransaction = parentObject as OrderTransaction;

            // The order transaction and its project are removed, whether or not the order
            // transaction itself was still selected.
            if (orderTransaction != null)
            {
                selectedObjects.Remove(orderTransaction);

                Project projectOfOrderTransaction = ((ProjectManagerBC)ManagerBCMapper.Instance.GetManagerBC(typeof(Project).Name)).GetProjectByOrderTransaction(orderTransaction);
                projectOfOrderTransaction = GetReferenceOfObjectInClonedObjects(clonedObjects, projectOfOrderTransaction) as Project;

                if (selectedObjects.Contains(projectOfOrderTransaction))
                {
                    selectedObjects.Remove(projectOfOrderTransaction);
                }
            }

            var structure = parentObject as Structure;

            if (structure != null)
            {
                if (selectedObjects.Contains(structure))
                {
                    selectedObjects.Remove(structure);
                }

                // The parent is mapped onto the clones so that the next level removes the cloned
                // instance held in selectedObjects.
                BaseEntity parentBusinessObject = StructureManagerBC.GetOrderTransaction(structure);
                parentBusinessObject = GetReferenceOfObjectInClonedObjects(clonedObjects, parentBusinessObject);

                // Always recurses. If the mapped parent is null, the call below matches no type
                // and returns, which is how the walk ends.
                RemoveRecursiveBusinessObjectFromSelectedObjects(parentBusinessObject, selectedObjects, clonedObjects);
            }

            var set = parentObject as Set;

            if (set != null)
            {
                if (selectedObjects.Contains(set))
                {
                    selectedObjects.Remove(set);
                }

                BaseEntity parentBusinessObject = SetManagerBC.GetParentOfSet(set);
                parentBusinessObject = GetReferenceOfObjectInClonedObjects(clonedObjects, parentBusinessObject);

                RemoveRecursiveBusinessObjectFromSelectedObjects(parentBusinessObject, selectedObjects, clonedObjects);
            }

            var item = parentObject as Item;

            if (item != null)
            {
                if (selectedObjects.Contains(item))
                {
                    selectedObjects.Remove(item);
                }

                BaseEntity parentBusinessObject = ItemManagerBC.GetParentByItem(item);
                parentBusinessObject = GetReferenceOfObjectInClonedObjects(clonedObjects, parentBusinessObject);

                RemoveRecursiveBusinessObjectFromSelectedObjects(parentBusinessObject, selectedObjects, clonedObjects);
            }

            var service = parentObject as TransactionService;

            if (service != null)
            {
                if (selectedObjects.Contains(service))
                {
                    selectedObjects.Remove(service);
                }

                BaseEntity parentBusinessObject = ManagerBCMapper.Instance.GetManagerBC<TransactionServiceManagerBC, TransactionService>().GetParentOfService(service);
                parentBusinessObject = GetReferenceOfObjectInClonedObjects(clonedObjects, parentBusinessObject);

                RemoveRecursiveBusinessObjectFromSelectedObjects(parentBusinessObject, selectedObjects, clonedObjects);
            }
        }

        /// <summary>
        /// Works out the facility that owns the group's parent and adds the group to groupList only
        /// if that facility does not suppress the group's type. groupToAdd must not be null.
        /// </summary>
        public static void AddGroupToList(TreeGroupingCollectionGroup groupToAdd, ObservableCollection<TreeGroupingCollectionGroup> groupList)
        {
            Structure structure = groupToAdd.Parent as Structure;

            OrderTransaction orderTransaction = groupToAdd.Parent as OrderTransaction;

            Project project = groupToAdd.Parent as Project;

            // Stays the default Guid when no project can be reached from the group's parent. The
            // suppression lookup is then made with that default.
            Guid facilityId = new Guid();


            if (structure != null)
            {
                // A structure parent is resolved to its order transaction through the entity
                // cache, using TransactionsId. This replaces the null left by the earlier cast.
                orderTransaction = EntityCacheFactory.Instance.GetCache<OrderTransaction>().GetValue(structure.TransactionsId);

            }

            if (orderTransaction != null)

            {

                // The project is read from the cache by ProjectId, whether the order transaction
                // was the group's parent or was found from a structure.
                project = EntityCacheFactory.Instance.GetCache<Project>().GetValue(orderTransaction.ProjectId);
            }

            if (project != null)
            {
                facilityId = project.FacilityId;
            }
            // The group is added only when SuppressGroup returns false. Group types with no
            // mapping are never suppressed.
            if (!SuppressGroup(groupToAdd.TreeGroupingType, facilityId))
                {
                    groupList.Add(groupToAdd);
                }

        }

        /// <summary>
        /// Maps each group type to a feature-suppression setting and asks a new
        /// FeatureSuppressionSettingsHelper whether that setting is suppressed above project level
        /// for the facility. Truss, Building and Task share one setting, Member and Connector share
        /// another, and Accessory and Service each have their own.
        /// </summary>
        private static bool SuppressGroup(GroupType groupType, Guid facilityId)
            {
            if (groupType == GroupType.Truss || groupType == GroupType.Building || groupType == GroupType.Task)
            {
                return  new FeatureSuppressionSettingsHelper().
                    GetIsControlSuppressedAboveLevel(facilityId, FeatureSuppressionTypes.Truss_Building_General, FeatureSuppressionLevel.Project);
            }
            else if (groupType == GroupType.Member || groupType == GroupType.Connector)
            {
                return new FeatureSuppressionSettingsHelper().
                   GetIsControlSuppressedAboveLevel(facilityId, FeatureSuppressionTypes.Truss_Building_MembersandConnectors, FeatureSuppressionLevel.Project);
            }
            else if (groupType == GroupType.Accessory)
            {
                return new FeatureSuppressionSettingsHelper().
                   GetIsControlSuppressedAboveLevel(facilityId, FeatureSuppressionTypes.Truss_Building_Accessory, FeatureSuppressionLevel.Project);
            }
            else if (groupType == GroupType.Service)
            {
                return new FeatureSuppressionSettingsHelper().
                  GetIsControlSuppressedAboveLevel(facilityId, FeatureSuppressionTypes.Truss_Building_Service, FeatureSuppressionLevel.Project);
            }
            else
            {
                // Every other group type is always shown, and no settings lookup is made for it.
                return false;
            }
        }
        #endregion
    }
}
