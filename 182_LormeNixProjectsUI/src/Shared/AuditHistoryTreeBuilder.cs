/*
 * Builds a three-level audit history tree for a project-side entity: one root per business-object
 * type, under it one node per owning entity, and under that one leaf per history record. A
 * recursive walk first collects every owner reachable from the given entity, keyed both by
 * business-object Guid and by pricing owner type code. History records fetched for those owners
 * are matched to a supplied audit configuration and then to an owner entry; records that match
 * neither are dropped. The roots are sorted by a fixed type order, and then each root sorts its
 * own children.
 */
using LormeNix.Administration.BusinessManagers.Auditing;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Infrastructure.AuditTracking.BusinessManagers;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.BusinessEntities.BusinessObjects;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Common.UI.Converters;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System;
using System.Collections.Generic;
using System.Linq;
using OrderTransactionType = LormeNix.Management.Projects.EntityFramework.Models.BusinessObjectMappings.OrderTransactionModelBusinessObjectMap;
using ProductionGroupType = LormeNix.Management.Projects.EntityFramework.Models.BusinessObjectMappings.ProductionGroupBusinessObjectMap;
using StructureType = LormeNix.Management.Projects.EntityFramework.Models.BusinessObjectMappings.StructureModelBusinessObjectMap;

namespace LormeNix.Projects.UI.Shared
{
    /// <summary>
    /// Declares no fields. Each call works only on its parameters and locals, so calls share no
    /// state through this class.
    /// </summary>
    public static class AuditHistoryTreeBuilder
    {
        /// <summary>
        /// Returns the sorted root nodes. A null parentEntity throws at once. An entity of a type
        /// the walk does not recognise adds no owners. auditConfigurations is searched once per
        /// history record, so it is enumerated many times.
        /// </summary>
        public static IEnumerable<AuditHistoryNode> GetAuditHistoryTree(BaseEntity parentEntity,
            IEnumerable<AuditConfigurationInfo> auditConfigurations)
        {
            if (parentEntity == null)
            {
                throw new ArgumentNullException(nameof(parentEntity));
            }

            // Owner entries by business-object id: Item1 is the business-object Guid, Item2 the
            // entity's database id, Item3 the display name (Reference or Name) and Item4 the type
            // used for tree grouping. One entity is usually entered under two or three Guids.
            var auditHistoryOwners = new List<Tuple<Guid, long, string, CommonBusinessObjectType>>();
            // Owner entries by pricing owner code: Item1 is the database id, Item2 the OwnerType
            // enum value cast to int, and Item3 the display name. Only projects, order
            // transactions, structures, sets, items and invoice groups get an entry here.
            var auditHistoryPricingOwners = new List<Tuple<long, int, string>>();

            // Both lists must be filled before the query below, because the query is built from
            // their contents and the loop matches each record back against them.
            GetHistoryNodeOwnerAndChildrenIdData(parentEntity, ref auditHistoryOwners, ref auditHistoryPricingOwners);

            var rootNodes = new List<AuditHistoryNode>();
            // Each owner is sent to the history query as a (Guid, database id) pair or a (database
            // id, owner code) pair. Item3 and Item4 are kept back for naming and grouping.
            foreach (var historyRecord in
                HistoryRecordManagerBC.GetAllByOwnerIds(auditHistoryOwners.Select(o => new KeyValuePair<Guid, long>(o.Item1, o.Item2)),
                    auditHistoryPricingOwners.Select(po => new KeyValuePair<long, int>(po.Item1, po.Item2))))
            {
                // A record whose configuration id is absent from the supplied set is skipped, so
                // the caller's configuration list also filters which changes appear.
                // SingleOrDefault throws InvalidOperationException if two supplied configurations
                // share the same id.
                var auditConfiguration = auditConfigurations.SingleOrDefault(c => c.Configuration.Id == historyRecord.AuditTrackingConfigurationId);
                if (auditConfiguration == null)
                {
                    continue;
                }

                // ownerType, ownerDbId and ownerName start as "not found". ownerDbId 0 serves as
                // the marker for this, so an entity whose database id is 0 can never be placed in
                // the tree.
                CommonBusinessObjectType? ownerType;
                long ownerDbId = 0;
                var ownerName = string.Empty;

                var ownerBusinessObjectId = auditConfiguration.Configuration.BusinessObjectId;
                // Maps the configuration's business-object Guid to a tree grouping type. A null
                // result means the Guid is not one of those handled, and the record can then only
                // be placed through the pricing path below.
                ownerType = GetBusinessObjectType(ownerBusinessObjectId);

                if (ownerType !=null)
                {
                    // Matches on database id and type but not on Guid. An entity entered under
                    // several Guids, or reached twice in the walk (a banding pack under both a
                    // structure and a delivery group), gives identical id and name, so taking the
                    // first match is enough.
                    var ownerData = auditHistoryOwners.FirstOrDefault(aho =>
            aho.Item2 == historyRecord.ChangedEntityDbId &&
            aho.Item4 == ownerType);
                    if (ownerData != null)
                    {
                        ownerDbId = ownerData.Item2;
                        ownerName = ownerData.Item3;
                    }
                }          
              

                // Second chance for records not placed through their configuration's Guid, either
                // because the Guid is unknown or because no owner entry matched. Here the record's
                // own OwnerType code decides the type, so ownerType may be overwritten.
                if (ownerDbId == 0)
                {
                    // Returns the Guid and sets ownerType together, so a non-null ownerType means
                    // the returned Guid has a value and the .Value below cannot throw. A null or
                    // unmapped OwnerType leaves ownerType null, and the record is skipped at the
                    // next check.
                    var nullableBusinessObjectId = GetBusinessObjectTypeAndIdFromPricingOwnerType(historyRecord.OwnerType, out ownerType);
                    if (ownerType != null)
                    {
                        // Swaps in the Guid chosen for the pricing type so that the
                        // business-object lookup below names the root after it. Example: OwnerType
                        // ComponentItem gives type Item and the item wrapper Guid, not the
                        // configuration's Guid.
                        ownerBusinessObjectId = nullableBusinessObjectId.Value;

                        // Item2 holds an int and historyRecord.OwnerType is a nullable byte, so
                        // the comparison is lifted. A null code never matches, and an entry
                        // matches only when both the id and the owner code agree.
                        var ownerData = auditHistoryPricingOwners
                            .FirstOrDefault(ahpo => ahpo.Item1 == historyRecord.ChangedEntityDbId
                                                                 && ahpo.Item2 == historyRecord.OwnerType);

                        if (ownerData != null)
                        {
                            ownerDbId = ownerData.Item1;
                            ownerName = ownerData.Item3;
                        }
                    }
                }

                // Neither path found an owner among the collected entities, so the record belongs
                // to something outside the walked subtree and is left out.
                if (ownerDbId == 0)
                {
                    continue;
                }

                // The business object supplies the root's caption. If no business object exists
                // for the Guid, the record is dropped even though its owner was found.
                var businessObject = BusinessObjectManager.GetBusinessObject(ownerBusinessObjectId);
                if (businessObject == null)
                {
                    continue;
                }

                // Roots are identified by type alone, with EntityDbId fixed at 0, so all records
                // of one type share a single root however many Guids mapped to that type.
                var rootNode = rootNodes.Find(n => n.BusinessObjectType == ownerType && n.EntityDbId == 0);
                if (rootNode == null)
                {
                    // ownerType.Value cannot throw here: a null ownerType always leaves ownerDbId
                    // at 0, and such records were skipped above.
                    rootNode = new AuditHistoryNode(ownerType.Value, 0, businessObject.Name);
                    rootNodes.Add(rootNode);
                }

                // The second tier is keyed by database id within its root. Two records for
                // structure 42, for example, land under the same child, while project 42 lands
                // under the Project root instead.
                var firstTierChild = rootNode.Children.FirstOrDefault(c => c.EntityDbId == ownerDbId);
                if (firstTierChild == null)
                {
                    firstTierChild = new AuditHistoryNode(ownerType.Value, ownerDbId, ownerName);
                    rootNode.Children.Add(firstTierChild);
                }

                // The leaf keeps the changed entity's id and raw owner code along with the
                // configuration, the event time converted to local time, the user, the
                // description, the reason, and old and new values formatted for display.
                firstTierChild.Children.Add(new AuditHistoryNode(ownerType.Value, historyRecord.ChangedEntityDbId, historyRecord.OwnerType,
                    string.Empty, auditConfiguration, historyRecord.EventTime.ToLocalTime(), historyRecord.UserName,
                    historyRecord.Description, AuditHistoryValueConverter.FormatAuditValue(historyRecord.OldValue),
                    AuditHistoryValueConverter.FormatAuditValue(historyRecord.NewValue), historyRecord.Reason));
            }

            // Each root has a distinct type, so the fixed type order in CompareRootNodes alone
            // fixes their positions.
            rootNodes.Sort(CompareRootNodes);

            // Children are sorted only after all records are added, because records arrive in
            // whatever order the history query returns them.
            foreach (var rootNode in rootNodes)
            {
                rootNode.SortChildren();
            }

            return rootNodes;
        }
        /// <summary>
        /// Depth-first walk that records the entity and then recurses into the children its type
        /// defines: project to order transactions; order transaction to structures, invoice groups
        /// and supplier groups; structure to items, sets, production groups, banding packs and
        /// delivery groups; set to items and sub-sets; delivery group to its banding packs. The
        /// lists are only appended to and never replaced, so every level adds to the same two
        /// lists.
        /// </summary>
        private static void GetHistoryNodeOwnerAndChildrenIdData(BaseEntity parentEntity,
            ref List<Tuple<Guid, long, string, CommonBusinessObjectType>> auditHistoryOwners,
            ref List<Tuple<long, int, string>> auditHistoryPricingOwners)
        {
            var project = parentEntity as Project;
            if (project != null)
            {
                // A project is entered under two business-object Guids. Both map to Project in
                // GetBusinessObjectType, so a record whose configuration uses either Guid finds
                // this entry.
                auditHistoryOwners.Add(
                    new Tuple<Guid, long, string, CommonBusinessObjectType>(Metadata.BusinessObjectProject,
                        project.DatabaseId.Value, project.Reference, CommonBusinessObjectType.Project));
                auditHistoryOwners.Add(
                    new Tuple<Guid, long, string, CommonBusinessObjectType>(ProjectBusinessObjectMap.ProjectBusinessObjectId,
                        project.DatabaseId.Value, project.Reference, CommonBusinessObjectType.Project));

                // The enum value is stored as an int, which the loop compares against the record's
                // byte code.
                auditHistoryPricingOwners.Add(
                    new Tuple<long, int, string>(project.DatabaseId.Value, (int)OwnerType.Project, project.Reference));

                // Order transactions are the only children a project contributes; every deeper
                // entity is reached through them.
                foreach (var orderTransaction in project.OrderTransactions)
                {
                    GetHistoryNodeOwnerAndChildrenIdData(orderTransaction, ref auditHistoryOwners, ref auditHistoryPricingOwners);
                }
            }
            else
            {
                // Each branch of the type chain is tried only after the previous cast has failed.
                // An entity matching none of the types adds nothing and stops the descent there.
                var orderTransaction = parentEntity as OrderTransaction;
                if (orderTransaction != null)
                {
                    auditHistoryOwners.Add(
                        new Tuple<Guid, long, string, CommonBusinessObjectType>(OrderTransactionBusinessObjectMap.OrderTransactionBusinessObjectId,
                            orderTransaction.DatabaseId.Value, orderTransaction.Reference, CommonBusinessObjectType.OrderTransaction));
                    auditHistoryOwners.Add(
                        new Tuple<Guid, long, string, CommonBusinessObjectType>(Metadata.BusinessObjectEFOrderTransaction,
                            orderTransaction.DatabaseId.Value, orderTransaction.Reference, CommonBusinessObjectType.OrderTransaction));

                    // Invoice and supplier groups are visited after the structures, so their
                    // entries follow the structure subtree in the lists. List order affects
                    // matching only when the first matching entry differs from later ones.
                    auditHistoryPricingOwners.Add(
                        new Tuple<long, int, string>(orderTransaction.DatabaseId.Value, (int)OwnerType.OrderTransaction,
                            orderTransaction.Reference));
                    foreach (var structure in orderTransaction.Structures)
                    {
                        GetHistoryNodeOwnerAndChildrenIdData(structure, ref auditHistoryOwners, ref auditHistoryPricingOwners);
                    }

                    foreach (var invoiceGroup in orderTransaction.InvoiceGroups)
                    {
                        GetHistoryNodeOwnerAndChildrenIdData(invoiceGroup, ref auditHistoryOwners, ref auditHistoryPricingOwners);
                    }
                    foreach (var supplierGroup in orderTransaction.SupplierGroups)
                    {
                        GetHistoryNodeOwnerAndChildrenIdData(supplierGroup, ref auditHistoryOwners, ref auditHistoryPricingOwners);
                    }
                }
                else
                {
                    // Structures register two Guids and a pricing entry, then fan out into five
                    // child collections.
                    var structure = parentEntity as Structure;
                    if (structure != null)
                    {
                        auditHistoryOwners.Add(
                            new Tuple<Guid, long, string, CommonBusinessObjectType>(StructureBusinessObjectMap.StructureBusinessObjectId,
                                structure.DatabaseId.Value, structure.Reference, CommonBusinessObjectType.Structure));

                        auditHistoryOwners.Add(
                            new Tuple<Guid, long, string, CommonBusinessObjectType>(Metadata.BusinessObjectEFStructure,
                                structure.DatabaseId.Value, structure.Reference, CommonBusinessObjectType.Structure));
                        auditHistoryPricingOwners.Add(
                            new Tuple<long, int, string>(structure.DatabaseId.Value, (int)OwnerType.Structure, structure.Reference));
                        // Items directly on a structure. Items inside sets are reached again
                        // through the set branch.
                        foreach (var item in structure.Items)
                        {
                            GetHistoryNodeOwnerAndChildrenIdData(item, ref auditHistoryOwners, ref auditHistoryPricingOwners);
                        }

                        foreach (var set in structure.Sets)
                        {
                            GetHistoryNodeOwnerAndChildrenIdData(set, ref auditHistoryOwners, ref auditHistoryPricingOwners);
                        }

                        foreach (var productionGroup in structure.ProductionGroups)
                        {
                            GetHistoryNodeOwnerAndChildrenIdData(productionGroup, ref auditHistoryOwners, ref auditHistoryPricingOwners);
                        }

                        // Banding packs found here may be entered again through a delivery group's
                        // GroupItems. The duplicate entries carry the same id and name.
                        foreach (var bandingPack in structure.StructureBandingPacks)
                        {
                            GetHistoryNodeOwnerAndChildrenIdData(bandingPack, ref auditHistoryOwners, ref auditHistoryPricingOwners);
                        }

                        foreach (var deliveryGroup in structure.DeliveryGroups)
                        {
                            GetHistoryNodeOwnerAndChildrenIdData(deliveryGroup, ref auditHistoryOwners, ref auditHistoryPricingOwners);
                        }
                    }
                    else
                    {
                        // Sets register only the set wrapper Guid, which is also the only Guid
                        // GetBusinessObjectType maps to Set.
                        var set = parentEntity as Set;
                        if (set != null)
                        {
                            auditHistoryOwners.Add(
                                new Tuple<Guid, long, string, CommonBusinessObjectType>(SetWrapperBusinessObjectMap.SetWrapperBusinessObjectId,
                                    set.DatabaseId.Value, set.Name, CommonBusinessObjectType.Set));

                            auditHistoryPricingOwners.Add(
                                new Tuple<long, int, string>(set.DatabaseId.Value, (int)OwnerType.Set, set.Name));
                            foreach (var item in set.Items)
                            {
                                GetHistoryNodeOwnerAndChildrenIdData(item, ref auditHistoryOwners, ref auditHistoryPricingOwners);
                            }

                            // Sub-sets recurse into this same branch, so nesting of any depth is
                            // walked.
                            foreach (var setInSet in set.SubSets)
                            {
                                GetHistoryNodeOwnerAndChildrenIdData(setInSet, ref auditHistoryOwners, ref auditHistoryPricingOwners);
                            }
                        }
                        else
                        {
                            // Items are leaves of the walk. Only their pricing code depends on
                            // ItemType: component items use the ComponentItem code and all others
                            // the Item code.
                            var item = parentEntity as Item;
                            if (item != null)
                            {
                                auditHistoryOwners.Add(
                                    new Tuple<Guid, long, string, CommonBusinessObjectType>(ItemWrapperBusinessObjectMap.ItemWrapperBusinessObjectId,
                                        item.DatabaseId.Value, item.Name, CommonBusinessObjectType.Item));
                                auditHistoryOwners.Add(
                                    new Tuple<Guid, long, string, CommonBusinessObjectType>(ItemBusinessObjectMap.ItemBusinessObjectId,
                                        item.DatabaseId.Value, item.Name, CommonBusinessObjectType.Item));
                                // The pricing lookup in the loop compares owner codes exactly, so
                                // a component item's records carry the ComponentItem code and
                                // would not match an entry stored under the Item code.
                                if (item.ItemType == ItemAndPieceType.ComponentItem)
                                {
                                    auditHistoryPricingOwners.Add(
                                        new Tuple<long, int, string>(item.DatabaseId.Value,
                                            (int)OwnerType.ComponentItem, item.Name));
                                }
                                else
                                {
                                    auditHistoryPricingOwners.Add(
                                        new Tuple<long, int, string>(item.DatabaseId.Value,
                                            (int)OwnerType.Item, item.Name));
                                }
                            }
                            else
                            {
                                // Production groups get three Guid entries and no pricing entry,
                                // so their records can be placed only through the configuration's
                                // Guid.
                                var structureProductionGroup = parentEntity as StructureProductionGroup;
                                if (structureProductionGroup != null)
                                {
                                    auditHistoryOwners.Add(
                                        new Tuple<Guid, long, string, CommonBusinessObjectType>(
                                            StructureProductionGroupBusinessObjectMap
                                                .StructureProductionGroupBusinessObjectId,
                                            structureProductionGroup.DatabaseId.Value, structureProductionGroup.Reference,
                                            CommonBusinessObjectType.StructureProductionGroup));
                                    auditHistoryOwners.Add(
                                        new Tuple<Guid, long, string, CommonBusinessObjectType>(
                                            Metadata.EFStructureProductionGroupBusinessObjectId,
                                            structureProductionGroup.DatabaseId.Value, structureProductionGroup.Reference,
                                            CommonBusinessObjectType.StructureProductionGroup));
                                    auditHistoryOwners.Add(
                                         new Tuple<Guid, long, string, CommonBusinessObjectType>(
                                             ProductionGroupWrapperBusinessObjectMap
                                                 .ProductionGroupWrapperBusinessObjectId,
                                             structureProductionGroup.DatabaseId.Value, structureProductionGroup.Reference,
                                             CommonBusinessObjectType.StructureProductionGroup));
                                }
                                else
                                {
                                    // Banding packs get a single Guid entry and no pricing entry.
                                    var bandingPack = parentEntity as BandingPack;
                                    if (bandingPack != null)
                                    {
                                        auditHistoryOwners.Add(
                                            new Tuple<Guid, long, string, CommonBusinessObjectType>(Metadata.BusinessObjectBandingPack,
                                                bandingPack.DatabaseId.Value, bandingPack.Reference,
                                                CommonBusinessObjectType.BandingPack));
                                    }
                                    else
                                    {
                                        // Delivery groups get two Guid entries and no pricing
                                        // entry, and their only recursion is into banding packs
                                        // among their group items.
                                        var deliveryGroup = parentEntity as StructureDeliveryGroup;
                                        if (deliveryGroup != null)
                                        {
                                            auditHistoryOwners.Add(
                                                new Tuple<Guid, long, string, CommonBusinessObjectType>(
                                                    StructureDeliveryGroupBusinessObjectMap
                                                        .StructureDeliveryGroupBusinessObjectId,
                                                    deliveryGroup.DatabaseId.Value, deliveryGroup.Reference,
                                                    CommonBusinessObjectType.StructureDeliveryGroup));
                                            auditHistoryOwners.Add(
                                              new Tuple<Guid, long, string, CommonBusinessObjectType>(
                                                  DeliveryGroupWrapperBusinessObjectMap
                                                      .DeliveryGroupWrapperBusinessObjectId,
                                                  deliveryGroup.DatabaseId.Value, deliveryGroup.Reference,
                                                  CommonBusinessObjectType.StructureDeliveryGroup));
                                            // OfType keeps only banding packs, so other kinds of
                                            // group items are not walked from here.
                                            foreach (var bp in deliveryGroup.GroupItems.OfType<BandingPack>())
                                            {
                                                GetHistoryNodeOwnerAndChildrenIdData(bp, ref auditHistoryOwners,
                                                    ref auditHistoryPricingOwners);
                                            }
                                        }
                                        else
                                        {
                                            // Invoice groups register two Guids plus a pricing
                                            // entry, matching the InvoiceGroup case in the pricing
                                            // mapping.
                                            var invoiceGroup = parentEntity as InvoiceGroup;
                                            if (invoiceGroup != null)
                                            {
                                                auditHistoryOwners.Add(
                                                    new Tuple<Guid, long, string, CommonBusinessObjectType>(
                                                        InvoiceGroupWrapperBusinessObjectMap
                                                            .InvoiceGroupWrapperBusinessObjectId,
                                                        invoiceGroup.DatabaseId.Value, invoiceGroup.Reference,
                                                        CommonBusinessObjectType.InvoiceGroup));
                                                auditHistoryOwners.Add(
                                                    new Tuple<Guid, long, string, CommonBusinessObjectType>(
                                                        InvoiceGroupBusinessObjectMap
                                                            .InvoiceGroupBusinessObjectId,
                                                        invoiceGroup.DatabaseId.Value, invoiceGroup.Reference,
                                                        CommonBusinessObjectType.InvoiceGroup));

                                                auditHistoryPricingOwners.Add(
                                                    new Tuple<long, int, string>(invoiceGroup.DatabaseId.Value, (int)OwnerType.InvoiceGroup,
                                                        invoiceGroup.Reference));
                                            }
                                            else
                                            {
                                                // Supplier groups are the last type tried, with two
                                                // Guid entries and no pricing entry. Nothing is
                                                // walked beneath them.
                                                var supplierGroup = parentEntity as SupplierGroup;
                                                if (supplierGroup != null)
                                                {
                                                    auditHistoryOwners.Add(
                                                        new Tuple<Guid, long, string, CommonBusinessObjectType>(
                                                            SupplierGroupWrapperBusinessObjectMap
                                                                .SupplierGroupWrapperBusinessObjectId,
                                                            supplierGroup.DatabaseId.Value, supplierGroup.Reference,
                                                            CommonBusinessObjectType.SupplierGroup));
                                                    auditHistoryOwners.Add(
                                                        new Tuple<Guid, long, string, CommonBusinessObjectType>(
                                                            SupplierGroupBusinessObjectMap
                                                                .SupplierGroupBusinessObjectId,
                                                            supplierGroup.DatabaseId.Value, supplierGroup.Reference,
                                                            CommonBusinessObjectType.SupplierGroup));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps a configuration's business-object Guid to a tree grouping type, or returns null for
        /// any Guid not listed. Several Guids can map to one type; Project, for example, accepts
        /// both the metadata and the mapped project Guid. A null result sends the caller to the
        /// pricing fallback.
        /// </summary>
        private static CommonBusinessObjectType? GetBusinessObjectType(Guid businessObjectId)
        {
            CommonBusinessObjectType? type = null;

            if (businessObjectId == Metadata.BusinessObjectProject
                || businessObjectId == ProjectBusinessObjectMap.ProjectBusinessObjectId)
            {
                type = CommonBusinessObjectType.Project;
            }
            else if (businessObjectId == OrderTransactionBusinessObjectMap.OrderTransactionBusinessObjectId
                     || businessObjectId == OrderTransactionType.OrderTransactionBusinessObjectId)
            {
                type = CommonBusinessObjectType.OrderTransaction;
            }
            else if (businessObjectId == StructureBusinessObjectMap.StructureBusinessObjectId
                     || businessObjectId == StructureType.StructureBusinessObjectId)
            {
                type = CommonBusinessObjectType.Structure;
            }
            else if (businessObjectId == SetWrapperBusinessObjectMap.SetWrapperBusinessObjectId)
            {
                type = CommonBusinessObjectType.Set;
            }
            else
            
            if (businessObjectId == StructureProductionGroupBusinessObjectMap.StructureProductionGroupBusinessObjectId
                || businessObjectId == ProductionGroupType.ProductionGroupsBusinessObjectId
                || businessObjectId == ProductionGroupWrapperBusinessObjectMap.ProductionGroupWrapperBusinessObjectId)
            {
                type = CommonBusinessObjectType.StructureProductionGroup;
            }
            else if (businessObjectId == Metadata.BusinessObjectBandingPack)
            {
                type = CommonBusinessObjectType.BandingPack;
            }
            else if (businessObjectId == StructureDeliveryGroupBusinessObjectMap.StructureDeliveryGroupBusinessObjectId
                     || businessObjectId == DeliveryGroupWrapperBusinessObjectMap.DeliveryGroupWrapperBusinessObjectId)
            {
                type = CommonBusinessObjectType.StructureDeliveryGroup;
            }
            else if (businessObjectId == ItemWrapperBusinessObjectMap.ItemWrapperBusinessObjectId
                     || businessObjectId == ItemBusinessObjectMap.ItemBusinessObjectId)
            {
                type = CommonBusinessObjectType.Item;
            }
            else if (businessObjectId == InvoiceGroupWrapperBusinessObjectMap.InvoiceGroupWrapperBusinessObjectId
                     || businessObjectId == InvoiceGroupBusinessObjectMap.InvoiceGroupBusinessObjectId)
            {
                type = CommonBusinessObjectType.InvoiceGroup;
            }
            else if (businessObjectId == SupplierGroupWrapperBusinessObjectMap.SupplierGroupWrapperBusinessObjectId
                     || businessObjectId == SupplierGroupBusinessObjectMap.SupplierGroupBusinessObjectId)
            {
                type = CommonBusinessObjectType.SupplierGroup;
            }
            return type;
        }

        /// <summary>
        /// Maps a pricing owner code to a grouping type (set through boType) and to the
        /// business-object Guid used for that type's root. Both outputs are set together or both
        /// left null. A null code, or any code other than Project, OrderTransaction, Structure,
        /// Set, Item, ComponentItem or InvoiceGroup, yields null for both.
        /// </summary>
        private static Guid? GetBusinessObjectTypeAndIdFromPricingOwnerType(byte? ownerType,
            out CommonBusinessObjectType? boType)
        {
            boType = null;
            Guid? boTypeId = null;
            // The caller passes the record's nullable code straight through, so the null case must
            // yield no mapping rather than fail.
            if (ownerType.HasValue)
            {
                if (ownerType.Value == (byte)OwnerType.Project)
                {
                    boType = CommonBusinessObjectType.Project;
                    boTypeId = Metadata.BusinessObjectProject;
                }
                else
                {
                    if (ownerType.Value == (byte)OwnerType.OrderTransaction)
                    {
                        boType = CommonBusinessObjectType.OrderTransaction;
                        boTypeId = OrderTransactionBusinessObjectMap.OrderTransactionBusinessObjectId;
                    }
                    else
                    {
                        if (ownerType.Value == (byte)OwnerType.Structure)
                        {
                            boType = CommonBusinessObjectType.Structure;
                            boTypeId = StructureBusinessObjectMap.StructureBusinessObjectId;
                        }
                        else
                        if (ownerType.Value == (byte)OwnerType.Set)
                        {
                            boType = CommonBusinessObjectType.Set;
                            boTypeId = SetWrapperBusinessObjectMap.SetWrapperBusinessObjectId;
                        }
                        else
                        {
                            // Item and ComponentItem both group under Item with the item wrapper
                            // Guid. Component items therefore share the Item root with plain items
                            // instead of getting one of their own.
                            if (ownerType.Value == (byte)OwnerType.Item || ownerType.Value == (byte)OwnerType.ComponentItem)
                            {
                                boType = CommonBusinessObjectType.Item;
                                boTypeId = ItemWrapperBusinessObjectMap.ItemWrapperBusinessObjectId;
                            }
                            else
                            {
                                if (ownerType.Value == (byte)OwnerType.InvoiceGroup)
                                {
                                    boType = CommonBusinessObjectType.InvoiceGroup;
                                    boTypeId = InvoiceGroupWrapperBusinessObjectMap.InvoiceGroupWrapperBusinessObjectId;
                                }
                            }
                        }
                    }
                }
            }
            return boTypeId;
        }

        /// <summary>
        /// Orders roots by fixed type rank: Project, OrderTransaction, Structure, Set,
        /// StructureProductionGroup, StructureDeliveryGroup, BandingPack, Item, InvoiceGroup,
        /// SupplierGroup. Each pair of checks settles any comparison where exactly one side has the
        /// type being checked. Example: x = Item, y = Set passes every check until the Set pair,
        /// which returns 1, so Set sorts first.
        /// </summary>
        private static int CompareRootNodes(AuditHistoryNode x, AuditHistoryNode y)
        {
            var x_boType = x.BusinessObjectType;
            var y_boType = y.BusinessObjectType;

            // Checking both directions keeps the comparison antisymmetric: swapping x and y flips
            // the sign, which List.Sort needs for a consistent order.
            if (x_boType == CommonBusinessObjectType.Project && y_boType != CommonBusinessObjectType.Project)
            {
                return -1;
            }
            if (x_boType != CommonBusinessObjectType.Project && y_boType == CommonBusinessObjectType.Project)
            {
                return 1;
            }

            if (x_boType == CommonBusinessObjectType.OrderTransaction && y_boType != CommonBusinessObjectType.OrderTransaction)
            {
                return -1;
            }
            if (x_boType != CommonBusinessObjectType.OrderTransaction && y_boType == CommonBusinessObjectType.OrderTransaction)
            {
                return 1;
            }

            if (x_boType == CommonBusinessObjectType.Structure && y_boType != CommonBusinessObjectType.Structure)
            {
                return -1;
            }
            if (x_boType != CommonBusinessObjectType.Structure && y_boType == CommonBusinessObjectType.Structure)
            {
                return 1;
            }

            if (x_boType == CommonBusinessObjectType.Set && y_boType != CommonBusinessObjectType.Set)
            {
                return -1;
            }
            if (x_boType != CommonBusinessObjectType.Set && y_boType == CommonBusinessObjectType.Set)
            {
                return 1;
            }

            if (x_boType == CommonBusinessObjectType.StructureProductionGroup && y_boType != CommonBusinessObjectType.StructureProductionGroup)
            {
                return -1;
            }
            if (x_boType != CommonBusinessObjectType.StructureProductionGroup && y_boType == CommonBusinessObjectType.StructureProductionGroup)
            {
                return 1;
            }

            if (x_boType == CommonBusinessObjectType.StructureDeliveryGroup && y_boType != CommonBusinessObjectType.StructureDeliveryGroup)
            {
                return -1;
            }
            if (x_boType != CommonBusinessObjectType.StructureDeliveryGroup && y_boType == CommonBusinessObjectType.StructureDeliveryGroup)
            {
                return 1;
            }

            if (x_boType == CommonBusinessObjectType.BandingPack && y_boType != CommonBusinessObjectType.BandingPack)
            {
                return -1;
            }
            if (x_boType != CommonBusinessObjectType.BandingPack && y_boType == CommonBusinessObjectType.BandingPack)
            {
                return 1;
            }

            if (x_boType == CommonBusinessObjectType.Item && y_boType != CommonBusinessObjectType.Item)
            {
                return -1;
            }
            if (x_boType != CommonBusinessObjectType.Item && y_boType == CommonBusinessObjectType.Item)
            {
                return 1;
            }

            if (x_boType == CommonBusinessObjectType.InvoiceGroup && y_boType != CommonBusinessObjectType.InvoiceGroup)
            {
                return -1;
            }
            if (x_boType != CommonBusinessObjectType.InvoiceGroup && y_boType == CommonBusinessObjectType.InvoiceGroup)
            {
                return 1;
            }

            if (x_boType == CommonBusinessObjectType.SupplierGroup && y_boType != CommonBusinessObjectType.SupplierGroup)
            {
                return -1;
            }
            if (x_boType != CommonBusinessObjectType.SupplierGroup && y_boType == CommonBusinessObjectType.SupplierGroup)
            {
                return 1;
            }

            // Reached only when both nodes share a type, or when both have types outside the list.
            // Roots are unique per type, so during root sorting this mainly happens when the sort
            // compares a node with itself.
            return x.CompareTo(y);
        }
    }
}
