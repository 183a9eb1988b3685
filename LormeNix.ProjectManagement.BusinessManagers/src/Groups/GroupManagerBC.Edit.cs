using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using GroupType = LormeNix.ProjectManagement.BusinessEntities.Groups.GroupType;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.BusinessLogic.Groups;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.Groups
{
    /// <summary>
    /// The group edits the projects screens (part 182) call: moving an item within a group, the
    /// parent a group hangs under in a cloned order transaction, adding a group to its parent and
    /// deleting it, the item summaries of structure groups (read by the group controller), the
    /// seal groups of transactions, the project group holding a structure group, and the
    /// user-defined values of a group's level.
    /// </summary>
    public partial class GroupManagerBC
    {
        /// <summary>
        /// Moves the item at one position of the group to another, and numbers the group's items
        /// again in their new order.
        /// </summary>
        public void MoveItem(Group group, int oldIndex, int newIndex)
        {
            var items = (IList)group.GroupItems;
            if (oldIndex < 0 || oldIndex >= items.Count || newIndex < 0 || newIndex >= items.Count || oldIndex == newIndex)
            {
                return;
            }

            object item = items[oldIndex];
            items.RemoveAt(oldIndex);
            items.Insert(newIndex, item);
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] is IOrderable orderable)
                {
                    orderable.ItemOrder = i;
                }
            }
        }

        /// <summary>
        /// The structure of the (cloned) order transaction that a structure group is contained in;
        /// null where the transaction holds no such structure.
        /// </summary>
        public Structure GetClonedParentStructure(OrderTransaction orderTransaction, Guid groupContainerId)
        {
            return orderTransaction?.Structures.FirstOrDefault(s => s.Id == groupContainerId);
        }

        /// <summary>
        /// The container of a structure delivery group or production sub group in the (cloned)
        /// order transaction: a structure of the transaction, else a delivery group of one of its
        /// structures; null where neither holds that id.
        /// </summary>
        public BaseEntity GetClonedParentDeliveryGroup(OrderTransaction orderTransaction, Guid groupContainerId)
        {
            Structure structure = GetClonedParentStructure(orderTransaction, groupContainerId);
            if (structure != null)
            {
                return structure;
            }

            return orderTransaction?.Structures.SelectMany(s => s.DeliveryGroups).FirstOrDefault(g => g.Id == groupContainerId);
        }

        /// <summary>
        /// Adds the group to its parent's collection of its kind (a structure's delivery or
        /// production groups, production packs or banding packs; a delivery group's items; a
        /// project's delivery or production groups; a transaction's invoice or supplier groups),
        /// last in order, unless the parent holds it already.
        /// </summary>
        public void AddGroupToParent(Group group, BaseEntity parent)
        {
            IList groups = null;
            switch (parent)
            {
                case Structure structure:
                    switch (group)
                    {
                        case StructureDeliveryGroup _:
                            groups = structure.DeliveryGroupsCollection;
                            break;
                        case StructureProductionGroup _:
                            groups = structure.ProductionGroupsCollection;
                            break;
                        case ProductionPack _:
                            groups = structure.ProductionPacksCollection;
                            break;
                        case BandingPack _:
                            groups = structure.BandingPackCollection;
                            break;
                    }
                    break;
                case StructureDeliveryGroup deliveryGroup:
                    groups = deliveryGroup.GroupItems;
                    break;
                case Project project:
                    switch (group)
                    {
                        case ProjectDeliveryGroup _:
                            groups = project.DeliveryGroupsCollection;
                            break;
                        case ProjectProductionGroup _:
                            groups = project.ProductionGroupsCollection;
                            break;
                    }
                    break;
                case OrderTransaction orderTransaction:
                    switch (group)
                    {
                        case InvoiceGroup _:
                            groups = orderTransaction.GetInvoiceGroups();
                            break;
                        case SupplierGroup _:
                            groups = orderTransaction.GetSupplierGroups();
                            break;
                    }
                    break;
            }

            if (groups == null)
            {
                throw new ArgumentException(string.Format("A {0} can't hold a group of kind {1}.", parent?.GetType().Name ?? "null parent", group.GroupType), nameof(parent));
            }

            if (groups.Contains(group))
            {
                return;
            }

            group.ItemOrder = groups.Count;
            groups.Add(group);
        }

        /// <summary>
        /// Deletes the group from the database (with the history records given), its parent having
        /// given it up. Where the items' work stations are to be cleared (a production group), the
        /// structure's items that the group held lose the work station it gave them. The broken
        /// rules are those of the delete; a group not saved yet has none.
        /// </summary>
        public List<BrokenRule> DeleteGroup(BaseEntity parent, Group group, IEnumerable<HistoryRecord> historyRecords, bool clearItemWorkStations = false)
        {
            var brokenRules = new List<BrokenRule>();
            if (group.DatabaseId.HasValue)
            {
                brokenRules.AddRange(Delete(group, historyRecords ?? Enumerable.Empty<HistoryRecord>()));
            }

            if (brokenRules.Any())
            {
                return brokenRules;
            }

            if (clearItemWorkStations && parent is Structure structure && group is StructureProductionGroup productionGroup)
            {
                var itemIds = new HashSet<Guid>(productionGroup.GroupItems.OfType<GroupItem>().Select(gi => gi.ItemId));
                foreach (Item item in structure.Items.Where(i => itemIds.Contains(i.Id) && i.AssemblyWorkStationId == productionGroup.WorkStationsId))
                {
                    item.AssemblyWorkStationId = null;
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Reads again the item summaries of the saved structure groups of that kind (with the
        /// summary values the system settings ask for) and puts them on the groups.
        /// </summary>
        public void UpdateItemSummaries(GroupType groupType, IList<StructureGroup> structureGroups)
        {
            var savedGroups = structureGroups.Where(g => g.DatabaseId.HasValue).ToList();
            if (!savedGroups.Any())
            {
                return;
            }

            var configuration = ManagerBCMapper.Instance.GetManagerBC<LormeNix.Administration.BusinessManagers.SystemConfiguration.SystemSettingsManagerBC, LormeNix.Administration.BusinessEntities.SystemConfiguration.SystemSettings>()
                .Get().ItemSummaryValuesConfiguration;
            var summaries = Execute<IEnumerable<(long Id, ItemSummaries Summaries)>>(GroupBC.CustomFunction.GetStructureGroupItemSummaries,
                configuration, groupType, savedGroups.Select(g => g.DatabaseId.Value).ToArray());
            foreach ((long Id, ItemSummaries Summaries) summary in summaries)
            {
                foreach (StructureGroup group in savedGroups.Where(g => g.DatabaseId.Value == summary.Id))
                {
                    CopyItemSummaries(summary.Summaries, group.ItemSummaries);
                }
            }
        }

        private static void CopyItemSummaries(ItemSummaries source, ItemSummaries target)
        {
            target.TotalComponentQuantity = source.TotalComponentQuantity;
            target.TotalNumberOfUniqueDesigns = source.TotalNumberOfUniqueDesigns;
            target.TotalComponentLumberPieces = source.TotalComponentLumberPieces;
            target.MaximumComponentShippingHeight = source.MaximumComponentShippingHeight;
            target.MaximumComponentShippingLength = source.MaximumComponentShippingLength;
            target.TotalItemWeight = source.TotalItemWeight;
            target.TotalComponentNominalVolume = source.TotalComponentNominalVolume;
            target.TotalComponentPlateCost = source.TotalComponentPlateCost;
            target.TotalComponentLumberCost = source.TotalComponentLumberCost;
            target.TotalComponentLaborCost = source.TotalComponentLaborCost;
            target.TotalLooseItemCost = source.TotalLooseItemCost;
            target.TotalComponentPlateWeight = source.TotalComponentPlateWeight;
            target.TotalEWPLength = source.TotalEWPLength;
            target.TotalWorkUnits = source.TotalWorkUnits;
            target.TotalSpecialOrderItemQuantity = source.TotalSpecialOrderItemQuantity;
            target.MaximumComponentAlternateShippingHeight = source.MaximumComponentAlternateShippingHeight;
            target.MaximumComponentAlternateShippingLength = source.MaximumComponentAlternateShippingLength;
        }

        /// <summary>
        /// The seal groups of the transactions' structures, read from the database under each
        /// saved structure.
        /// </summary>
        public IEnumerable<SealGroup> GetSealGroupsForOrderTransaction(IEnumerable<OrderTransaction> orderTransactions)
        {
            var sealGroups = new List<SealGroup>();
            if (orderTransactions == null)
            {
                return sealGroups;
            }

            foreach (Structure structure in orderTransactions.Where(ot => ot != null).SelectMany(ot => ot.Structures).Where(s => s.DatabaseId.HasValue))
            {
                IList groups = GetAllItems(typeof(Structure), structure.Id, structure.DatabaseId);
                if (groups != null)
                {
                    sealGroups.AddRange(groups.OfType<SealGroup>().Where(g => g.GroupContainerId == structure.Id));
                }
            }

            return sealGroups.OrderBy(g => g.ItemOrder);
        }

        /// <summary>
        /// The loaded project group that holds the structure group; null where none does.
        /// </summary>
        public static ProjectGroup GetContainerProjectGroup(StructureGroup structureGroup)
        {
            if (structureGroup == null)
            {
                return null;
            }

            return EntityCacheFactory.Instance.GetCache<Group>().OfType<ProjectGroup>()
                .FirstOrDefault(pg => pg.GroupItems.OfType<StructureGroup>().Any(sg => sg.Id == structureGroup.Id));
        }

        /// <summary>
        /// The level at which user-defined fields are configured for the group's kind.
        /// </summary>
        public static UserDefinedFieldLevel GetUserDefinedFieldLevel(Group group)
        {
            switch (group)
            {
                case InvoiceGroup _:
                    return UserDefinedFieldLevel.InvoiceGroup;
                case SupplierGroup _:
                    return UserDefinedFieldLevel.SupplierGroup;
                case StructureProductionGroup _:
                case ProjectProductionGroup _:
                case ProductionPack _:
                    return UserDefinedFieldLevel.ProductionGroup;
                default:
                    return UserDefinedFieldLevel.DeliveryGroup;
            }
        }

        /// <summary>
        /// The calculators of the properties that the group's formula fields read.
        /// </summary>
        public static IEnumerable<IDynamicPropertyCalculator> GetUserDefinedFieldCalculators(Group group)
        {
            var provider = new DynamicPropertyCalculatorProvider();
            switch (group)
            {
                case StructureGroup structureGroup:
                    return provider.GetCalculators(structureGroup);
                case ProjectGroup projectGroup:
                    return provider.GetCalculators(projectGroup);
                case SupplierGroup supplierGroup:
                    return provider.GetCalculators(supplierGroup);
                case InvoiceGroup invoiceGroup:
                    return provider.GetCalculators(invoiceGroup);
                default:
                    return Enumerable.Empty<IDynamicPropertyCalculator>();
            }
        }

        /// <summary>
        /// Gives the group (and its cached copy) a value of each user-defined field that the
        /// facility configures for the group's level, formula fields worked out over the group's
        /// calculators; the broken rules are those of the formulas.
        /// </summary>
        public IList<BrokenRule> AddUserDefinedValues(Group group, Facility facility)
        {
            if (group == null || facility == null)
            {
                return new List<BrokenRule>();
            }

            Group cachedGroup = EntityCacheFactory.Instance.GetCache<Group>().GetValue(group.Id);
            return ManagerBCMapper.Instance.GetManagerBC<UserDefinedValueManagerBC, UserDefinedValue>().AddNewUserDefinedValuesToParent(
                facility.UserDefinedFieldCollection, GetUserDefinedFieldLevel(group), group, cachedGroup, facility.Id, GetUserDefinedFieldCalculators(group));
        }
    }
}
