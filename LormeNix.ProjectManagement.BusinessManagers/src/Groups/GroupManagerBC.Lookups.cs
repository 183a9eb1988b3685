using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using GroupType = LormeNix.ProjectManagement.BusinessEntities.Groups.GroupType;
using LormeNix.ProjectManagement.BusinessLogic.Groups;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.ProjectManagement.BusinessManagers.Groups
{
    /// <summary>
    /// The group look-ups the projects screens (part 182) call: the structure groups a project
    /// group may take, the items available to a group and those assigned to it, a banding pack's
    /// items, the pieces of supplier groups, the entities an invoice group's pricing reads, and
    /// whether a structure holds entities in no production group; each handed on to the group
    /// controller (180) and its DAC (117).
    /// </summary>
    public partial class GroupManagerBC : IGroupManagerBC
    {
        private TResult Execute<TResult>(GroupBC.CustomFunction customFunction, params object[] parameters)
        {
            return new TransactionManager(DAC.DataContext).ExecuteCustomFunction<TResult, Group>(customFunction, parameters);
        }

        /// <summary>
        /// The structure groups of the project group's project that no project group holds yet:
        /// the structures' delivery groups for a delivery group, their production groups for a
        /// production group; each with its transaction and structure.
        /// </summary>
        public IList<KeyValuePair<StructureGroup, RelatedGroupData>> GetAvailableStructureGroups(Group projectGroup)
        {
            var structureGroupType = projectGroup.GroupType == GroupType.ProjectProductionGroup ? GroupType.StructureProductionGroup : GroupType.StructureDeliveryGroup;
            return Execute<IList<KeyValuePair<StructureGroup, RelatedGroupData>>>(GroupBC.CustomFunction.GetAvailableStructureGroups, projectGroup.GroupContainerDbId, structureGroupType);
        }

        /// <summary>
        /// The items available to the group (key) and those assigned to it (value): of the order
        /// transaction for an invoice group, else of the group's structure.
        /// </summary>
        public KeyValuePair<GroupItemModel[], GroupItemModel[]> GetAvailableAndAssignedGroupItems(Group group, bool includeGroupReferenceColumn, bool includeParentNamesInItemHierarchy = false)
        {
            long groupDbId = group.DatabaseId.GetValueOrDefault();
            if (group is InvoiceGroup)
            {
                return Execute<KeyValuePair<GroupItemModel[], GroupItemModel[]>>(GroupBC.CustomFunction.GetAvailableAndAssignedGroupItemsForInvoiceGroups,
                    group.GroupContainerDbId, groupDbId, includeGroupReferenceColumn, Guid.Empty);
            }

            return Execute<KeyValuePair<GroupItemModel[], GroupItemModel[]>>(GroupBC.CustomFunction.GetAvailableAndAssignedGroupItems,
                group.GroupContainerDbId, groupDbId, group.GroupType, includeGroupReferenceColumn, includeParentNamesInItemHierarchy, Guid.Empty);
        }

        /// <summary>The items assigned to the banding pack.</summary>
        public GroupItemModel[] GetBandingPackAssignedItems(long bandingPackDbId)
        {
            return Execute<GroupItemModel[]>(GroupBC.CustomFunction.GetBandingPackAssignedItems, bandingPackDbId);
        }

        /// <summary>The pieces assigned to the supplier group.</summary>
        public GroupPieceModel[] GetAssignedGroupPieces(SupplierGroup supplierGroup)
        {
            return Execute<GroupPieceModel[]>(GroupBC.CustomFunction.GetAssignedGroupPiecesForSupplierGroups, supplierGroup.DatabaseId.GetValueOrDefault());
        }

        /// <summary>The pieces any supplier group of the transaction holds.</summary>
        public long[] GetAllAssignedPieceIdsForSupplierGroupsInTransaction(long transactionDbId)
        {
            return Execute<long[]>(GroupBC.CustomFunction.GetAllAssignedPieceIdsForSupplierGroupsInTransaction, transactionDbId);
        }

        /// <summary>
        /// The transaction's purchase order numbers, delivery cost calculations and pricings that
        /// the pricing of its invoice groups reads, one container a kind.
        /// </summary>
        public IEnumerable<EntitiesInMasterContainer> BatchLoadEntitiesToCalculateInvoicePricing(long transactionDbId)
        {
            return Execute<IEnumerable<EntitiesInMasterContainer>>(GroupBC.CustomFunction.GetEntitiesToInitializeInvoiceGroup, transactionDbId);
        }

        /// <summary>
        /// The group of that kind: the cached one, else the one read by itself from the database
        /// (and cached), whose parent need not be loaded; null where there is none.
        /// </summary>
        public Group GetGroupFromUnrealizedParent(Guid groupId, long? groupDbId, GroupType groupType = GroupType.ProjectDeliveryGroup)
        {
            Group group = Lookup(groupId);
            if (group != null)
            {
                return group;
            }

            group = (Group)new TransactionManager(DAC.DataContext).Get(GetGroupEntityType(groupType), groupId, groupDbId);
            if (group != null)
            {
                AddToMap(group);
            }

            return group;
        }

        private static Type GetGroupEntityType(GroupType groupType)
        {
            switch (groupType)
            {
                case GroupType.ProjectProductionGroup:
                    return typeof(ProjectProductionGroup);
                case GroupType.StructureDeliveryGroup:
                    return typeof(StructureDeliveryGroup);
                case GroupType.StructureProductionGroup:
                    return typeof(StructureProductionGroup);
                case GroupType.InvoiceGroup:
                    return typeof(InvoiceGroup);
                case GroupType.SupplierGroup:
                    return typeof(SupplierGroup);
                case GroupType.ProductionPack:
                    return typeof(ProductionPack);
                case GroupType.BandingPack:
                    return typeof(BandingPack);
                default:
                    return typeof(ProjectDeliveryGroup);
            }
        }

        /// <summary>
        /// The numbering category under which references of the group kind are numbered; throws
        /// for a kind that is not numbered.
        /// </summary>
        public CategoryType GetCategoryTypeFromGroupType(GroupType groupType)
        {
            switch (groupType)
            {
                case GroupType.ProjectDeliveryGroup:
                    return CategoryType.ProjectDeliveryGroup;
                case GroupType.StructureDeliveryGroup:
                    return CategoryType.StructureDeliveryGroup;
                case GroupType.ProjectProductionGroup:
                    return CategoryType.ProjectProductionGroup;
                case GroupType.StructureProductionGroup:
                    return CategoryType.StructureProductionGroup;
                case GroupType.BandingPack:
                    return CategoryType.BandingPack;
                case GroupType.InvoiceGroup:
                    return CategoryType.InvoiceGroup;
                case GroupType.ProductionPack:
                    return CategoryType.ProductionPack;
                case GroupType.Delivery:
                    return CategoryType.DeliveryGroup;
                case GroupType.Production:
                    return CategoryType.ProductionGroup;
                default:
                    throw new ArgumentOutOfRangeException(nameof(groupType), groupType, "No numbering category is kept for this group kind.");
            }
        }

        /// <summary>The display name of the group kind; its enum name where it has none.</summary>
        public string GetGroupTypeNameFromGroupType(GroupType groupType)
        {
            switch (groupType)
            {
                case GroupType.ProjectDeliveryGroup:
                    return Resource.Project_DeliveryGroup_DisplayName;
                case GroupType.ProjectProductionGroup:
                    return Resource.Project_ProductionGroup_DisplayName;
                case GroupType.StructureDeliveryGroup:
                    return Resource.Structure_DeliveryGroup_DisplayName;
                case GroupType.StructureProductionGroup:
                    return Resource.Structure_ProductionGroup_DisplayName;
                case GroupType.InvoiceGroup:
                    return Resource.InvoiceGroup_DisplayName;
                case GroupType.SupplierGroup:
                    return Resource.SupplierGroup_DisplayName;
                case GroupType.BandingPack:
                    return Resource.BandingPack_DisplayName;
                default:
                    return groupType.ToString();
            }
        }

        /// <summary>
        /// Whether the group is still stored (another user may have deleted it): read from the
        /// database by its id, the cache aside. A group not saved yet exists.
        /// </summary>
        public bool ValidateExistenceForGroup(Group group)
        {
            if (group == null)
            {
                return false;
            }

            if (!group.DatabaseId.HasValue)
            {
                return true;
            }

            return new TransactionManager(DAC.DataContext).Get(group.GetType(), group.Id, group.DatabaseId) != null;
        }

        /// <summary>The production state of the structure's production groups.</summary>
        public ProductionStatus GetProductionStatusByStructureId(long structureId)
        {
            return Execute<ProductionStatus>(GroupBC.CustomFunction.GetProductionStatusByStructureId, structureId);
        }

        /// <summary>The production state of the production group.</summary>
        public ProductionStatus GetProductionStatusByProductionGroupId(long groupId)
        {
            return Execute<ProductionStatus>(GroupBC.CustomFunction.GetProductionStatusByProductionGroupId, groupId);
        }

        /// <summary>The structure's production groups, each group's id to its database id.</summary>
        public Dictionary<Guid, long> GetGroupIdsFromStructureId(long structureId)
        {
            return Execute<Dictionary<Guid, long>>(GroupBC.CustomFunction.GetProductionGroupIdFromStructureId, structureId);
        }

        /// <summary>
        /// Whether the structure holds entities that no production group of its manufacturing
        /// facility holds; false for a structure not saved or with no facility.
        /// </summary>
        public bool CheckEntitiesNotIncludedInProductionGroups(long? structureDbId, Guid? manufacturingFacilityId)
        {
            if (!structureDbId.HasValue || !manufacturingFacilityId.HasValue)
            {
                return false;
            }

            return Execute<bool>(GroupBC.CustomFunction.CheckEntitiesNotIncludedInProductionGroups, structureDbId.Value, manufacturingFacilityId.Value);
        }
    }
}
