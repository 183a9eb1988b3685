using System;
using System.Collections.Generic;
using System.Linq;
using Regex = System.Text.RegularExpressions.Regex;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using LormeNix.ProjectManagement.BusinessLogic.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using GroupType = LormeNix.ProjectManagement.BusinessEntities.Groups.GroupType;

namespace LormeNix.ProjectManagement.BusinessManagers.Groups
{
    /// <summary>
    /// Group creation, numbering and structure group saves as the projects shell (part 182) calls
    /// them: a new group of a kind under its parent (a structure, a project or an order
    /// transaction) with its reference from the numbering system of its kind; the save of a
    /// structure's group (its loose items and banding packs checked and stored by the group
    /// controller, 180, against the stored group); the groups a model import creates; the
    /// references rebuilt when a transaction's or structure's reference changes.
    /// </summary>
    public partial class GroupManagerBC
    {
        /// <summary>
        /// The kind of group the group controller builds for a kind the screens name (a
        /// structure's or project's delivery or production group by its level).
        /// </summary>
        private static GroupType GetConcreteGroupType(BaseEntity parent, GroupType groupType)
        {
            switch (groupType)
            {
                case GroupType.Delivery:
                case GroupType.StructureDelivered:
                    return parent is Project ? GroupType.ProjectDeliveryGroup : GroupType.StructureDeliveryGroup;
                case GroupType.Production:
                case GroupType.Structure:
                case GroupType.Fabrication:
                    return parent is Project ? GroupType.ProjectProductionGroup : GroupType.StructureProductionGroup;
                case GroupType.StructureBandingPack:
                    return GroupType.BandingPack;
                case GroupType.Invoice:
                    return GroupType.InvoiceGroup;
                default:
                    return groupType;
            }
        }

        /// <summary>
        /// The project of a group's parent: the project itself, an order transaction's project,
        /// a structure's transaction's project, a structure group's structure's.
        /// </summary>
        private static Project GetProjectOfParent(BaseEntity parent, OrderTransaction orderTransaction)
        {
            var projectManagerBC = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();
            if (parent is Project project)
            {
                return project;
            }

            OrderTransaction transaction = orderTransaction ?? parent as OrderTransaction;
            if (transaction == null)
            {
                Structure structure = parent as Structure;
                if (structure == null && parent is Group group)
                {
                    structure = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().Get(group.GroupContainerId);
                }

                if (structure != null)
                {
                    transaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(structure.TransactionsId, structure.TransactionsDbId);
                }
            }

            return transaction == null ? null : projectManagerBC.Get(transaction.ProjectId, transaction.ProjectDbId);
        }

        /// <summary>
        /// Makes a new group of the kind under its parent (not stored, not yet added to the
        /// parent: the callers add and save it), with the values given: its selection list
        /// (structure groups), labour cost scheme, cutting sort and work station (production
        /// groups), payment term (invoice groups, else the transaction's), supplier (supplier
        /// groups). Its reference is generated from the numbering system of its kind where the
        /// system numbers without the user (not user numbering, nor numbering on request unless
        /// <paramref name="requiresLibraryUpdate"/> asks for a reference in every case, as the
        /// callers that save without a dialog do); the sequence number it took is given back.
        /// Where <paramref name="requiresFormulaSettingsModification"/> is set (the callers pass
        /// their "auto populate the structure delivery group" flag there) a structure delivery
        /// group takes the structure's items, services aside, in the quantities no other delivery
        /// group holds; those group items are given back. The numbering's broken rule (threshold
        /// reached, no sequential number) is given back, else null. No caller sets
        /// <paramref name="information"/> or <paramref name="validateProjectAddress"/>; they are
        /// taken as given and change nothing here, nor does <paramref name="caller"/> (the caller's
        /// name, for the log of the original).
        /// </summary>
        public BrokenRule CreateNewGroup(BaseEntity parent, out Project project, OrderTransaction orderTransaction, GroupType groupType,
            ApplicationSelectionListItem selectionList, Guid? laborCostSchemesId, Guid? cuttingSortsId, string paymentTermText, Guid? paymentTermId,
            Guid? workStationsId, Guid? suppliersId, bool information, bool requiresFormulaSettingsModification, bool requiresLibraryUpdate,
            out Group group, out string sequenceNumber, out IList<IGroupItem> itemsUsed, bool validateProjectAddress = false, string caller = null)
        {
            if (parent == null)
            {
                throw new ArgumentNullException(nameof(parent));
            }

            project = GetProjectOfParent(parent, orderTransaction);
            sequenceNumber = null;
            itemsUsed = new List<IGroupItem>();

            GroupType concreteType = GetConcreteGroupType(parent, groupType);
            BaseEntity groupParent = concreteType == GroupType.InvoiceGroup && !(parent is OrderTransaction) && orderTransaction != null ? orderTransaction : parent;
            group = GroupBC.CreateGroupByParent(groupParent, concreteType);

            switch (group)
            {
                case StructureProductionGroup structureProductionGroup:
                    structureProductionGroup.LaborCostSchemesId = laborCostSchemesId;
                    structureProductionGroup.CuttingSortsId = cuttingSortsId;
                    structureProductionGroup.WorkStationsId = workStationsId;
                    break;
                case ProjectProductionGroup projectProductionGroup:
                    projectProductionGroup.LaborCostSchemesId = laborCostSchemesId;
                    projectProductionGroup.CuttingSortsId = cuttingSortsId;
                    projectProductionGroup.WorkStationsId = workStationsId;
                    break;
                case InvoiceGroup invoiceGroup:
                    if (!string.IsNullOrEmpty(paymentTermText))
                    {
                        invoiceGroup.PaymentTermText = paymentTermText;
                    }
                    invoiceGroup.PaymentTermId = paymentTermId ?? orderTransaction?.PaymentTermsId;
                    break;
                case SupplierGroup supplierGroup:
                    supplierGroup.SuppliersId = suppliersId;
                    break;
            }

            if (group is StructureGroup structureGroup && selectionList != null)
            {
                structureGroup.SelectionListItem = selectionList;
            }

            BrokenRule brokenRule = null;
            if (project != null && concreteType != GroupType.SupplierGroup)
            {
                NumberingSystem numberingSystem = ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>()
                    .GetNumberingSystemUsedForGeneratingReference(project.Facility, GetCategoryTypeFromGroupType(concreteType));
                bool generate = numberingSystem != null
                    && numberingSystem.NumberingMethod != NumberingMethod.User
                    && numberingSystem.NumberingMethod != NumberingMethod.Manual
                    && (requiresLibraryUpdate || numberingSystem.NumberingMethod != NumberingMethod.SequentialBySelection);
                if (generate)
                {
                    Structure structure = parent as Structure ?? (parent is Group parentGroup && orderTransaction != null ? GetClonedParentStructure(orderTransaction, parentGroup.GroupContainerId) : null);
                    string value = null;
                    brokenRule = GenerateReferenceNumber(group, project, orderTransaction ?? parent as OrderTransaction, structure, ref value);
                    sequenceNumber = value;
                }
            }

            if (requiresFormulaSettingsModification && group is StructureDeliveryGroup deliveryGroup && parent is Structure parentStructure)
            {
                foreach (Item item in parentStructure.Items.Where(i => !(i is TransactionService)))
                {
                    int held = parentStructure.DeliveryGroups.Where(g => g.Id != deliveryGroup.Id)
                        .SelectMany(g => g.GroupItems.OfType<GroupItem>()).Where(gi => gi.ItemId == item.Id).Sum(gi => gi.Quantity);
                    int quantity = (int)item.TotalQuantity - held;
                    if (quantity > 0)
                    {
                        GroupItem groupItem = GroupItemBC.CreateGroupItem(deliveryGroup, item.Id, quantity, item.DatabaseId);
                        groupItem.ItemOrder = deliveryGroup.GroupItems.Count;
                        deliveryGroup.GroupItems.Add(groupItem);
                        itemsUsed.Add(groupItem);
                    }
                }
            }

            return brokenRule;
        }

        /// <summary>
        /// Generates the group's reference from the numbering system of its kind (the project's
        /// facility's), built with the transaction's customer and sales person and the project's,
        /// transaction's and structure's references; a structure's group counts under the
        /// structure. The group takes the reference; the sequence number it took is given back
        /// through <paramref name="sequenceNumber"/>. Gives the numbering's broken rule, else null
        /// (also where no numbering system numbers the kind: the reference is left as it is).
        /// </summary>
        public BrokenRule GenerateReferenceNumber(Group group, Project project, OrderTransaction orderTransaction, Structure structure, ref string sequenceNumber)
        {
            if (group == null)
            {
                throw new ArgumentNullException(nameof(group));
            }

            if (project == null)
            {
                throw new ArgumentNullException(nameof(project));
            }

            var numberingSystemManagerBC = ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>();
            NumberingSystem numberingSystem = numberingSystemManagerBC.GetNumberingSystemUsedForGeneratingReference(project.Facility, GetCategoryTypeFromGroupType(group.GroupType));
            if (numberingSystem == null)
            {
                return null;
            }

            CompanyProfile customer = null;
            Employee salesPerson = null;
            if (orderTransaction != null)
            {
                customer = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>().Get(orderTransaction.CustomerId, null, false);
                salesPerson = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>().Get(orderTransaction.SalesPersonId, null, false);
            }

            bool isProjectGroup = group is ProjectGroup;
            string fullReference = group.Reference;
            string value = sequenceNumber;
            BrokenRule brokenRule = numberingSystemManagerBC.GenerateReferenceNumberForGroup(numberingSystem, project.Facility, customer, salesPerson,
                project.Id, isProjectGroup ? null : orderTransaction?.Id, isProjectGroup ? null : structure?.Id,
                project.Reference, orderTransaction?.Reference, structure?.Reference, false, ref fullReference, ref value);
            group.Reference = fullReference;
            sequenceNumber = value;
            return brokenRule;
        }

        /// <summary>
        /// Saves a structure's group (a delivery or production group, a banding pack, a
        /// production pack): a new group is inserted (and added to its parent in the edited
        /// transaction, where one is given); then its loose items added, changed in quantity and
        /// taken away since <paramref name="originalGroup"/> (the cached group where none is
        /// given) are checked and their tracking points updated by the group controller; then its
        /// banding packs added and taken away are checked and stored; then the group's own values
        /// are updated, with the history records given. Stops at the first step that breaks a
        /// rule. Tells whether the group's container changed (<paramref name="parentChanged"/>) and
        /// whether its banding packs did (<paramref name="childGroupsChanged"/>).
        /// </summary>
        public List<BrokenRule> SaveStructureGroup(Group group, Group originalGroup, Guid parentId, long parentDatabaseId, OrderTransaction orderTransaction,
            IEnumerable<HistoryRecord> historyRecords, out bool parentChanged, out bool childGroupsChanged)
        {
            if (group == null)
            {
                throw new ArgumentNullException(nameof(group));
            }

            parentChanged = false;
            childGroupsChanged = false;
            historyRecords = historyRecords ?? Enumerable.Empty<HistoryRecord>();
            if (originalGroup == null)
            {
                originalGroup = EntityCacheFactory.Instance.GetCache<Group>().GetValue(group.Id);
            }

            if (ReferenceEquals(originalGroup, group))
            {
                originalGroup = null;
            }

            if (group.GroupContainerDbId == 0 && parentDatabaseId != 0)
            {
                group.GroupContainerDbId = parentDatabaseId;
            }

            parentChanged = originalGroup != null && originalGroup.GroupContainerId != group.GroupContainerId;

            var brokenRules = new List<BrokenRule>();
            bool isNew = !group.DatabaseId.HasValue;
            if (isNew)
            {
                brokenRules.AddRange(Insert(group, historyRecords));
                if (brokenRules.Any())
                {
                    return brokenRules;
                }

                BaseEntity parent = GetClonedParentDeliveryGroup(orderTransaction, parentId);
                if (parent != null)
                {
                    AddGroupToParent(group, parent);
                }
            }

            // Loose items: group items that are neither groups nor packages.
            List<GroupItem> current = group.GroupItems.OfType<GroupItem>().ToList();
            List<GroupItem> previous = originalGroup == null ? new List<GroupItem>() : originalGroup.GroupItems.OfType<GroupItem>().ToList();
            List<IGroupItem> added = current.Where(gi => previous.All(p => p.Id != gi.Id)).Cast<IGroupItem>().ToList();
            List<IGroupItem> removed = previous.Where(gi => current.All(c => c.Id != gi.Id)).Cast<IGroupItem>().ToList();
            List<IGroupItem> modified = current.Where(gi => previous.Any(p => p.Id == gi.Id && p.Quantity != gi.Quantity)).Cast<IGroupItem>().ToList();
            if (added.Any() || removed.Any() || modified.Any())
            {
                var itemManagerBC = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();
                List<Item> items = added.Concat(modified).OfType<GroupItem>()
                    .Select(gi => itemManagerBC.Get(gi.ItemId, gi.ItemDbId, false))
                    .Where(i => i != null).ToList();
                brokenRules.AddRange(Execute<List<BrokenRule>>(GroupBC.CustomFunction.ValidateStructureGroupLooseItems, group, added, modified, removed, items)
                    ?? new List<BrokenRule>());
                if (brokenRules.Any())
                {
                    return brokenRules;
                }
            }

            // Banding packs held by a structure group.
            if (group is StructureGroup)
            {
                List<BandingPack> currentPacks = group.GroupItems.OfType<BandingPack>().ToList();
                List<BandingPack> previousPacks = originalGroup == null ? new List<BandingPack>() : originalGroup.GroupItems.OfType<BandingPack>().ToList();
                List<BandingPack> addedPacks = currentPacks.Where(b => previousPacks.All(p => p.Id != b.Id)).ToList();
                List<BandingPack> removedPacks = previousPacks.Where(b => currentPacks.All(c => c.Id != b.Id)).ToList();
                if (addedPacks.Any() || removedPacks.Any())
                {
                    childGroupsChanged = true;
                    brokenRules.AddRange(Execute<List<BrokenRule>>(GroupBC.CustomFunction.ValidateAndSaveStructureGroupBandingPacks, group,
                        addedPacks.Select(b => b.Id).ToArray(), removedPacks.Select(b => b.Id).ToArray(),
                        addedPacks.Cast<IGroupItem>().ToList(), removedPacks.Cast<IGroupItem>().ToList()) ?? new List<BrokenRule>());
                    if (brokenRules.Any())
                    {
                        return brokenRules;
                    }
                }
            }

            if (!isNew)
            {
                brokenRules.AddRange(Update(group, historyRecords));
            }

            return brokenRules;
        }

        /// <summary>
        /// The group a model import makes for a group of the model that the structure does not
        /// hold yet: a group of the kind, named (referenced) as the model's group, added last to
        /// the structure's groups of its kind. Not stored: the import saves it.
        /// </summary>
        public Group CreateModelImportGroup(Structure structure, GroupType groupType, string name)
        {
            if (structure == null)
            {
                throw new ArgumentNullException(nameof(structure));
            }

            Group group = GroupBC.CreateGroupByParent(structure, GetConcreteGroupType(structure, groupType));
            group.Reference = name?.Trim();
            AddGroupToParent(group, structure);
            return group;
        }

        /// <summary>
        /// The banding pack a model import makes for a banding subgroup of a model group: named
        /// (referenced) as the model's subgroup, contained by the structure and held last by its
        /// delivery group (else by the structure's banding packs). Not stored: the import saves it.
        /// </summary>
        public BandingPack CreateModelImportGroup(Structure structure, GroupType groupType, string name, Group parentGroup)
        {
            if (structure == null)
            {
                throw new ArgumentNullException(nameof(structure));
            }

            var bandingPack = (BandingPack)GroupBC.CreateGroupByParent(structure, GroupType.BandingPack);
            bandingPack.Reference = name?.Trim();
            AddGroupToParent(bandingPack, parentGroup is StructureDeliveryGroup ? parentGroup : structure);
            return bandingPack;
        }

        /// <summary>
        /// Rebuilds the references of the transaction's structures' groups (and its invoice
        /// groups) that hold the transaction's previous reference: the matched part is replaced by
        /// its new reference and each changed group is updated. Nothing is done without a
        /// previous reference.
        /// </summary>
        public List<BrokenRule> UpdateGroupReferencesForTransactionReferenceChange(Facility facility, Regex previousReference, OrderTransaction orderTransaction)
        {
            var brokenRules = new List<BrokenRule>();
            if (previousReference == null || orderTransaction == null)
            {
                return brokenRules;
            }

            IEnumerable<Group> groups = orderTransaction.Structures.SelectMany(s => s.Groups)
                .Cast<Group>().Concat(orderTransaction.GetInvoiceGroups().OfType<Group>());
            foreach (Group group in groups)
            {
                brokenRules.AddRange(ReplaceReference(group, previousReference, orderTransaction.Reference));
            }

            return brokenRules;
        }

        /// <summary>
        /// Rebuilds the references of the structure's groups that hold the structure's previous
        /// reference: the matched part is replaced by its new reference and each changed group is
        /// updated. Nothing is done without a previous reference.
        /// </summary>
        public List<BrokenRule> UpdateGroupReferencesForStructureReferenceChange(Facility facility, Regex previousReference, Structure structure)
        {
            var brokenRules = new List<BrokenRule>();
            if (previousReference == null || structure == null)
            {
                return brokenRules;
            }

            foreach (Group group in structure.Groups)
            {
                brokenRules.AddRange(ReplaceReference(group, previousReference, structure.Reference));
            }

            return brokenRules;
        }

        private List<BrokenRule> ReplaceReference(Group group, Regex previousReference, string newReference)
        {
            if (string.IsNullOrEmpty(group.Reference) || !previousReference.IsMatch(group.Reference))
            {
                return new List<BrokenRule>();
            }

            group.Reference = previousReference.Replace(group.Reference, (newReference ?? string.Empty).Replace("$", "$$"), 1);
            return group.DatabaseId.HasValue ? Update(group) : new List<BrokenRule>();
        }
    }
}
