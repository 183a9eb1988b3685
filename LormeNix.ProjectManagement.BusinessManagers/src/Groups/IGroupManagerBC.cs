using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using GroupType = LormeNix.ProjectManagement.BusinessEntities.Groups.GroupType;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.Groups
{
    /// <summary>
    /// The groups' manager, as the production integration service (part 150) is handed it: the
    /// production state of a structure's or a production group's groups.
    /// </summary>
    public partial interface IGroupManagerBC
    {
        ProductionStatus GetProductionStatusByStructureId(long structureId);

        ProductionStatus GetProductionStatusByProductionGroupId(long groupId);

        /// <summary>
        /// The structure's groups, each group's id to its database id.
        /// </summary>
        Dictionary<Guid, long> GetGroupIdsFromStructureId(long structureId);

        // The members the projects screens (part 182) call through this contract.

        List<BrokenRule> Insert(Group entity);

        List<BrokenRule> Update(Group entity);

        BaseEntity GetParent(BaseEntity entity);

        Structure GetStructureContainingGroup(Group group);

        /// <summary>
        /// The group of that kind, read by itself where it is not cached (its parent need not be
        /// loaded).
        /// </summary>
        Group GetGroupFromUnrealizedParent(Guid groupId, long? groupDbId, GroupType groupType = GroupType.ProjectDeliveryGroup);

        string GetGroupTypeNameFromGroupType(GroupType groupType);

        List<BrokenRule> DeleteGroup(BaseEntity parent, Group group, IEnumerable<LormeNix.Infrastructure.BusinessEntities.AuditTracking.HistoryRecord> historyRecords, bool clearItemWorkStations = false);

        void AddGroupToParent(Group group, BaseEntity parent);

        void UpdateItemSummaries(GroupType groupType, IList<StructureGroup> structureGroups);

        IEnumerable<SealGroup> GetSealGroupsForOrderTransaction(IEnumerable<LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction> orderTransactions);

        IEnumerable<BrokenRule> SaveProjectGroup(ProjectGroup projectGroup, IEnumerable<LormeNix.Infrastructure.BusinessEntities.AuditTracking.HistoryRecord> historyRecords);

        IEnumerable<BrokenRule> SaveInvoiceGroup(InvoiceGroup invoiceGroup, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction orderTransaction, IEnumerable<LormeNix.Infrastructure.BusinessEntities.AuditTracking.HistoryRecord> historyRecords);

        IEnumerable<BrokenRule> SaveSupplierGroup(SupplierGroup supplierGroup, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction orderTransaction, IEnumerable<LormeNix.Infrastructure.BusinessEntities.AuditTracking.HistoryRecord> historyRecords);

        IList<BrokenRule> AddUserDefinedValues(Group group, LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility facility);

        BrokenRule CreateNewGroup(BaseEntity parent, out LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.Project project, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction orderTransaction, GroupType groupType,
            LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItem selectionList, Guid? laborCostSchemesId, Guid? cuttingSortsId, string paymentTermText, Guid? paymentTermId,
            Guid? workStationsId, Guid? suppliersId, bool information, bool requiresFormulaSettingsModification, bool requiresLibraryUpdate,
            out Group group, out string sequenceNumber, out IList<IGroupItem> itemsUsed, bool validateProjectAddress = false, string caller = null);

        List<BrokenRule> SaveStructureGroup(Group group, Group originalGroup, Guid parentId, long parentDatabaseId, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction orderTransaction,
            IEnumerable<LormeNix.Infrastructure.BusinessEntities.AuditTracking.HistoryRecord> historyRecords, out bool parentChanged, out bool childGroupsChanged);

        Group CreateModelImportGroup(Structure structure, GroupType groupType, string name);

        BandingPack CreateModelImportGroup(Structure structure, GroupType groupType, string name, Group parentGroup);

        /// <summary>
        /// The numbering category under which references of the group kind are numbered (the
        /// management sort provider, part 153, numbers the groups it creates by it).
        /// </summary>
        LormeNix.Administration.BusinessEntities.SystemConfiguration.CategoryType GetCategoryTypeFromGroupType(GroupType groupType);
    }
}
