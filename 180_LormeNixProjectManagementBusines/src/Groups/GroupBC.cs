/*
 * Manages group entities: delivery, production, invoice and supplier groups, banding packs and
 * production packs. It checks references before insert and update, reads grouped entities from
 * multi-result data readers, and registers each new group's reference with the numbering system
 * after insert. It also offers numbered custom functions that callers run through
 * ExecuteCustomFunction with an object array of parameters. Most of these either pass straight to
 * GroupDAC or first validate against current database state and available quantities, then update
 * parent tracking points through TrackingPointBC, and only then save. Failures come back as
 * BrokenRule lists; only parameter checks and a few lookups throw.
 */
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessLogic.SystemConfiguration;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.DataAccess.Groups;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.Infrastructure.BC.Exceptions;
using LormeNix.ProjectManagement.Resources;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Production;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessLogic.TrackingPoints;
using LormeNix.ManagementApp.Interfaces.Production;
using GroupType = LormeNix.ProjectManagement.BusinessEntities.Groups.GroupType;
using LormeNix.ProjectManagement.BusinessEntities.ProductionManualTracking;
using System.Data.SqlClient;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

namespace LormeNix.ProjectManagement.BusinessLogic.Groups
{
    /// <summary>
    /// Business component for the Group root entity. Every use of the DAC property below casts it
    /// to GroupDAC, so the data access component mapped for Group must be a GroupDAC.
    /// </summary>
    public class GroupBC : RootEntityBC<Group>
    {
        #region [ Members ]
        /// <summary>
        /// Operation identifiers for ExecuteCustomFunction. The first member is pinned to 0 and the
        /// rest count up in declaration order, so inserting or reordering members changes the
        /// numeric value of every later member.
        /// </summary>
        public enum CustomFunction
        {
            /// <summary>
            /// Handled by ValidateStructureGroupLooseItems, which takes the group, its added,
            /// modified and removed items, and the items themselves.
            /// </summary>
            ValidateStructureGroupLooseItems = 0,
            ValidateTransactionGroupItems,
            ValidateAndSaveStructureGroups,
            GetAvailableStructureGroups,
            GetRootIdFromGroup,
            GetAvailableAndAssignedGroupItems,
            GetAvailableAndAssignedGroupItemsForInvoiceGroups,
            GetBandingPackAssignedItems,
            /// <summary>
            /// Returns the purchase order numbers, delivery cost calculations and pricings read for
            /// one transaction, in that order.
            /// </summary>
            GetEntitiesToInitializeInvoiceGroup,
            /// <summary>
            /// Has no case in the dispatch switch below, so it reaches the default branch.
            /// </summary>
            GetEntitiesToCalculateInvoicePricing,
            SaveInvoiceGroupPurchaseOrderNumbers,
            GetInvoiceGroupPurchaseOrderNumbers,
            ValidateAndSaveStructureGroupBandingPacks,
            GetAssignedGroupPiecesForSupplierGroups,
            GetAllAssignedPieceIdsForSupplierGroupsInTransaction,
            CheckEntitiesNotIncludedInProductionGroups,
            SaveDeliveryGroupPurchaseOrderNumbers,
            GetDeliveryGroupPurchaseOrderNumbers,
            GetProductionGroupIdFromStructureId,
            GetProductionStatusByProductionGroupId,
            GetProductionStatusByStructureId,
            GetStructureGroupItemSummaries
        }
        #endregion [ Members ]

        #region [ Methods ]

        /// <summary>
        /// The only rule checked is a non-blank Reference, and SealGroup instances are exempt from
        /// it. The message inserts the GroupType enum name: a StructureDeliveryGroup whose
        /// Reference is "   " gets the required-reference message with "StructureDeliveryGroup"
        /// filled in.
        /// </summary>
        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            var result = new List<BrokenRule>();

            // Direct cast: a non-Group entity throws InvalidCastException here rather than
            // producing a broken rule.
            var group = (Group)entity;

            // IsNullOrWhiteSpace treats null, empty and whitespace-only references the same way.
            if (string.IsNullOrWhiteSpace(group.Reference) &&
                !(entity is SealGroup))
            {
                result.Add(new BrokenRule(entity,
                                          Group.ReferencePropertyName, string.Format(Resource.Group_ReferenceRequired, Enum.GetName(typeof(GroupType), group.GroupType))));
            }

            return result;
        }

        /// <summary>
        /// Updates reuse the insert rules, so any change to ValidateForDatabaseInsert applies to
        /// both paths.
        /// </summary>
        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            return ValidateForDatabaseInsert(entity);
        }

        /// <summary>
        /// Whatever the master container type is, groups may have an order transaction, a structure
        /// or a structure delivery group as parent; the argument is not consulted.
        /// </summary>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new[] { typeof(OrderTransaction), typeof(Structure), typeof(StructureDeliveryGroup) };
        }

        /// <summary>
        /// Reads three consecutive result sets from the reader, all through the Group DAC's entity
        /// creator. typesToRead only sets how many passes are made; it does not choose which
        /// creator handles each set. All rows are collected into one list.
        /// </summary>
        public override IEnumerable<EntitiesInMasterContainer> GetEntities(TypedDataReader dataReader, Type masterContainerType)
        {
            // The mapped Group DAC must implement IEntityCreator; otherwise the `as` cast yields
            // null and the loop's CreateEntities call throws.
            var dac = DACMapper.Instance.GetDAC(DataContext, typeof(Group).Name) as IEntityCreator;

            var typesToRead = new List<Type>();
            typesToRead.Add(typeof(StructureGroup));
            typesToRead.Add(typeof(InvoiceGroup));
            typesToRead.Add(typeof(BandingPack));

            var result = new List<EntitiesInMasterContainer>();
            var entities = new List<BaseEntity>();

            // With three entries, passes i = 0, 1 and 2 each read one result set. NextResult runs
            // only after passes 0 and 1, so the reader ends on the third set instead of being
            // moved past it.
            for (int i = 0; i < typesToRead.Count; i++)
            {
                entities.AddRange(dac.CreateEntities(dataReader));
                if (i < typesToRead.Count - 1)
                {
                    dataReader.NextResult();
                }
            }

            // Entities from all three result sets go back as one EntitiesInMasterContainer tagged
            // with typeof(Group) and the fixed parent types.
            result.Add(new EntitiesInMasterContainer(typeof(Group), GetParentTypesForChildrenOfMasterContainer(masterContainerType), entities));

            return result;
        }

        /// <summary>
        /// After a group row is inserted, registers its Reference with the numbering system against
        /// the facility, project, order transaction and parent structure. Any exception in this
        /// process is caught and returned as a single broken rule carrying only its message.
        /// </summary>
        protected override IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity entity)
        {
            IList<BrokenRule> brokenRuleCollection = new List<BrokenRule>();
            // A non-Group entity gives null here; the GroupType read in the switch then throws,
            // and the catch turns that into a broken rule.
            var structureGroup = entity as Group;
            try
            {
                // Defaults to BandingPack, so any GroupType without a case in the switch is
                // registered under the BandingPack category.
                var categoryType = CategoryType.BandingPack;
                switch (structureGroup.GroupType)
                {
                    case GroupType.BandingPack:
                        {
                            categoryType = CategoryType.BandingPack;
                            break;
                        }
                    case GroupType.StructureDeliveryGroup:
                        {
                            categoryType = CategoryType.StructureDeliveryGroup;
                            break;
                        }
                    case GroupType.StructureProductionGroup:
                        {
                            categoryType = CategoryType.StructureProductionGroup;
                            break;
                        }
                    case GroupType.InvoiceGroup:
                        {
                            categoryType = CategoryType.InvoiceGroup;
                            break;
                        }
                    case GroupType.ProjectDeliveryGroup:
                        {
                            categoryType = CategoryType.ProjectDeliveryGroup;
                            break;
                        }
                    case GroupType.ProjectProductionGroup:
                        {
                            categoryType = CategoryType.ProjectProductionGroup;
                            break;
                        }              
                    case GroupType.ProductionPack:
                        {
                            categoryType = CategoryType.ProductionPack;
                            break;
                        }
                }

                // For structure-level groups, ParentId is first looked up as a structure in the
                // cache. If it is not a structure, it is taken as a parent group and that group's
                // ParentId is tried as the structure. Only one level of nesting is followed.
                Structure parentStructure = null;
                if (structureGroup.GroupType == GroupType.StructureDeliveryGroup ||
                    structureGroup.GroupType == GroupType.StructureProductionGroup ||
                    structureGroup.GroupType == GroupType.BandingPack)
                {
                    var structures = EntityCacheFactory.Instance.GetCache<Structure>();

                    parentStructure = structures.GetValue(structureGroup.ParentId);
                    if (parentStructure == null)
                    {
                        var parentGroup = EntityCacheFactory.Instance.GetCache<Group>().GetValue(structureGroup.ParentId);
                        if (parentGroup != null)
                        {
                            parentStructure = structures.GetValue(parentGroup.ParentId);
                        }
                    }

                    // Banding packs held by a new structure delivery group receive the group's
                    // newly assigned database id as both container ids. DatabaseId must therefore
                    // be set by the time this hook runs, or .Value throws and the catch reports
                    // it.
                    if (structureGroup.GroupType == GroupType.StructureDeliveryGroup &&
                        structureGroup.GroupItems.Count > 0)
                    {
                        var bandingPacks = structureGroup.GroupItems.OfType<BandingPack>();
                        if (bandingPacks != null && bandingPacks.Any())
                        {
                            foreach (var bandingPack in bandingPacks)
                            {
                                bandingPack.ContainerDbId = structureGroup.DatabaseId.Value;
                                bandingPack.GroupContainerDbId = structureGroup.DatabaseId.Value;
                            }
                        }
                    }
                }

                // Project groups use their own ParentId as the project id. Every other group goes
                // through its order transaction's ProjectId. If neither route finds a cached
                // project, nothing is registered.
                var orderTransaction = ApplicationModel.GetOrderTransactionFromChild(structureGroup);
                Project modelcontainer = null;
                var projects = EntityCacheFactory.Instance.GetCache<Project>();
                if (structureGroup.GroupType == GroupType.ProjectDeliveryGroup ||
                    structureGroup.GroupType == GroupType.ProjectProductionGroup)
                {
                    modelcontainer = projects.GetValue(structureGroup.ParentId);
                }
                else if (orderTransaction != null)
                {
                    modelcontainer = projects.GetValue(orderTransaction.ProjectId);
                }

                // Supplier groups are never registered with the numbering system, even when a
                // project is found.
                if (modelcontainer != null &&
                    structureGroup.GroupType != GroupType.SupplierGroup)
                {
                    // The parent structure id and the order transaction id are replaced by
                    // Guid.Empty when they could not be resolved above. For example, a project
                    // delivery group has no parent structure, so Guid.Empty is sent for it.
                    var number = ApplicationModel.NumberingSystems;
                    ((NumberingSystemBC)BCMapper.Instance.GetBC(DataContext, typeof(NumberingSystem).Name)).UpdateReferenceOwner
                        (
                        number,
                        entity.DatabaseId.Value,
                        categoryType,
                        structureGroup.Reference,
                        null,
                        modelcontainer.FacilityId,
                        modelcontainer.Id,
                        orderTransaction != null ? orderTransaction.Id : Guid.Empty,
                        parentStructure != null ? parentStructure.Id : Guid.Empty);
                }
            }
            catch (Exception ex)
            {
                // Only the exception message survives; the broken rule does not keep the exception
                // type or stack trace.
                brokenRuleCollection.Add(new BrokenRule(ex.Message));
            }

            return brokenRuleCollection;
        }

        /// <summary>
        /// Interface entry point. VerifyCustomFunction checks that the enum value belongs to this
        /// class's CustomFunction before it is cast and dispatched.
        /// </summary>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// Switch dispatcher. Most cases check parameter count and types with VerifyParameters or a
        /// manual test before casting. The first two cases index and cast directly: a short array
        /// throws IndexOutOfRangeException, wrong types at positions 0–3 arrive as null through
        /// `as`, and a wrong type at position 4 throws InvalidCastException.
        /// </summary>
        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object result = null;

            switch (customFunction)
            {
                case CustomFunction.ValidateStructureGroupLooseItems:
                    {
                        // Parameter order: group, added items, modified items, removed items, then
                        // the Item entities that those group items refer to.
                        result = ValidateStructureGroupLooseItems(parameters[0] as Group, parameters[1] as IEnumerable<IGroupItem>, parameters[2] as IEnumerable<IGroupItem>, parameters[3] as IEnumerable<IGroupItem>, (IEnumerable<Item>)parameters[4]);
                        break;
                    }
                case CustomFunction.ValidateTransactionGroupItems:
                    {
                        result = ValidateTransactionGroupItems(parameters[0] as Group, parameters[1] as IEnumerable<IGroupItem>, parameters[2] as IEnumerable<IGroupItem>, parameters[3] as IEnumerable<IGroupItem>, (IEnumerable<Item>)parameters[4]);
                        break;
                    }
                case CustomFunction.ValidateAndSaveStructureGroups:
                    {
                        // Requires exactly five parameters: a group, the added and removed group
                        // id arrays, and the added and removed group item sequences. Anything else
                        // throws ArgumentException naming the function.
                        if (parameters == null || parameters.Length != 5 || !(parameters[0] is Group) || !(parameters[1] is Guid[]) || !(parameters[2] is Guid[]) || !(parameters[3] is IEnumerable<IGroupItem>) || !(parameters[4] is IEnumerable<IGroupItem>))
                        {
                            throw new ArgumentException(String.Format("CustomFunction {0} has wrong parameters", customFunction));
                        }
                        // The group is handed on with `as ProjectGroup`, so it arrives as null
                        // unless it is a ProjectGroup.
                        result = ValidateAndSaveStructureGroups(parameters[0] as ProjectGroup, parameters[1] as Guid[], parameters[2] as Guid[], parameters[3] as IEnumerable<IGroupItem>, parameters[4] as IEnumerable<IGroupItem>);
                        break;
                    }
                case CustomFunction.GetAvailableStructureGroups:
                    {
                        // The generic overload checks for a long followed by a GroupType before
                        // the casts below.
                        VerifyParameters<long, GroupType>(customFunction, parameters);
                        result = GetAvailableStructureGroups((long)parameters[0], (GroupType)parameters[1]);
                        break;
                    }
                case CustomFunction.GetRootIdFromGroup:
                    {
                        VerifyParameters<long, GroupType>(customFunction, parameters);
                        result = GetRootIdFromGroup((long)parameters[0], (GroupType)parameters[1]);
                    }
                    break;
                case CustomFunction.GetAvailableAndAssignedGroupItems:
                    {
                        // Six parameters in order: structure database id, current group database
                        // id, group type, two flags, and an application selection list category
                        // id.
                        VerifyParameters(customFunction, parameters, new[] { typeof(long), typeof(long), typeof(GroupType), typeof(Boolean), typeof(Boolean), typeof(Guid) });
                        result = GetAvailableAndAssignedGroupItems((long)parameters[0], (long)parameters[1], (GroupType)parameters[2], (Boolean)parameters[3], (Boolean)parameters[4], (Guid)parameters[5]);
                        break;
                    }
                case CustomFunction.GetAvailableAndAssignedGroupItemsForInvoiceGroups:
                    {
                        // Invoice-group variant: takes a transaction database id instead of a
                        // structure id and a group type, with one flag instead of two.
                        VerifyParameters(customFunction, parameters, new[] { typeof(long), typeof(long), typeof(Boolean), typeof(Guid) });
                        result = GetAvailableAndAssignedGroupItemsForInvoiceGroups((long)parameters[0], (long)parameters[1], (Boolean)parameters[2], (Guid)parameters[3]);
                    }
                    break;
                case CustomFunction.GetBandingPackAssignedItems:
                    {
                        VerifyParameters(customFunction, parameters, new[] { typeof(long) });
                        result = GetAssignedGroupItemsForBandingPacks((long)parameters[0]);
                    }
                    break;
                case CustomFunction.GetEntitiesToInitializeInvoiceGroup:
                    {
                        VerifyParameters(customFunction, parameters, new[] { typeof(long) });
                        result = GetEntitiesToInitializeInvoiceGroup((long)parameters[0]);
                        break;
                    }
                case CustomFunction.SaveInvoiceGroupPurchaseOrderNumbers:
                    {
                        // Accepts only an InvoiceGroup followed by two long arrays (added ids,
                        // then deleted ids); anything else throws ArgumentException.
                        if (parameters == null || parameters.Length != 3 || !(parameters[0] is InvoiceGroup) || !(parameters[1] is long[]) || !(parameters[2] is long[]))
                        {
                            throw new ArgumentException(String.Format("CustomFunction {0} has incorrect parameters", customFunction));
                        }
                        result = SaveInvoiceGroupPurchaseOrderNumbers((InvoiceGroup)parameters[0], (long[])parameters[1], (long[])parameters[2]);
                        break;
                    }
                case CustomFunction.GetInvoiceGroupPurchaseOrderNumbers:
                    {
                        VerifyParameters(customFunction, parameters, new[] { typeof(long) });
                        result = GetInvoiceGroupPurchaseOrderNumbers((long)parameters[0]);
                    }
                    break;
                case CustomFunction.ValidateAndSaveStructureGroupBandingPacks:
                    {
                        if (parameters == null || parameters.Length != 5 || !(parameters[0] is Group) || !(parameters[1] is Guid[]) || !(parameters[2] is Guid[]) || !(parameters[3] is IEnumerable<IGroupItem>) || !(parameters[4] is IEnumerable<IGroupItem>))
                        {
                            throw new ArgumentException(String.Format("CustomFunction {0} has wrong parameters", customFunction));
                        }
                        // Same five-parameter shape as ValidateAndSaveStructureGroups, but the
                        // group is passed on as a StructureGroup.
                        result = ValidateAndSaveStructureGroupBandingPacks(parameters[0] as StructureGroup, parameters[1] as Guid[], parameters[2] as Guid[], parameters[3] as IEnumerable<IGroupItem>, parameters[4] as IEnumerable<IGroupItem>);
                        break;
                    }
                case CustomFunction.GetAssignedGroupPiecesForSupplierGroups:
                    {
                        VerifyParameters(customFunction, parameters, new[] { typeof(long) });
                        result = GetAssignedGroupPiecesForSupplierGroups((long)parameters[0]);
                        break;
                    }
                case CustomFunction.GetAllAssignedPieceIdsForSupplierGroupsInTransaction:
                    {
                        VerifyParameters(customFunction, parameters, new[] { typeof(long) });
                        result = GetAllAssignedPieceIdsForSupplierGroupsInTransaction((long)parameters[0]);
                        break;
                    }
                case CustomFunction.CheckEntitiesNotIncludedInProductionGroups:
                    {
                        VerifyParameters(customFunction, parameters, new[] { typeof(long), typeof(Guid) });
                        result = CheckEntitiesNotIncludedInProductionGroups((long)parameters[0], (Guid)parameters[1]);
                        break;
                    }
                case CustomFunction.SaveDeliveryGroupPurchaseOrderNumbers:
                    {
                        // A delivery group followed by the added and deleted purchase order number
                        // database ids.
                        VerifyParameters(customFunction, parameters, new[] { typeof(StructureDeliveryGroup), typeof(long[]), typeof(long[]) });
                        result = SaveDeliveryGroupPurchaseOrderNumbers((StructureDeliveryGroup)parameters[0], (long[])parameters[1], (long[])parameters[2]);
                        break;
                    }
                case CustomFunction.GetDeliveryGroupPurchaseOrderNumbers:
                    {
                        VerifyParameters(customFunction, parameters, new[] { typeof(long) });
                        result = GetDeliveryGroupPurchaseOrderNumbers((long)parameters[0]);
                        break;
                    }
                case CustomFunction.GetProductionGroupIdFromStructureId:
                    {
                        VerifyParameters(customFunction, parameters, new[] { typeof(long) });
                        result = GetProductionGroupIdFromStructureId((long)parameters[0]);
                        break;
                    }
                case CustomFunction.GetProductionStatusByProductionGroupId:
                    {
                        VerifyParameters(customFunction, parameters, new[] { typeof(long) });
                        result = GetProductionStatusByProductionGroupId((long)parameters[0]);
                        break;
                    }
                case CustomFunction.GetProductionStatusByStructureId:
                    {
                        VerifyParameters(customFunction, parameters, new[] { typeof(long) });
                        result = GetProductionStatusByStructureId((long)parameters[0]);
                        break;
                    }
                case CustomFunction.GetStructureGroupItemSummaries:
                    {
                        // The third parameter must be a long[], which is passed as
                        // IEnumerable<long>. This case calls the DAC directly instead of going
                        // through a private wrapper.
                        VerifyParameters<ItemSummaryValuesConfiguration, GroupType, long[]>(customFunction, parameters);
                        result = ((GroupDAC)DAC).GetStructureGroupItemSummaries((ItemSummaryValuesConfiguration)parameters[0], (GroupType)parameters[1], (IEnumerable<long>)parameters[2]);
                        break;
                    }
                default:
                    {
                        // Reached by any enum member without a case above, such as
                        // GetEntitiesToCalculateInvoicePricing.
                        VerifyNotImplementedFunction(customFunction);
                        break;
                    }
            }

            return result;
        }

        /// <summary>
        /// For each invoice group, maps its purchase order numbers by Guid Id to database ids and
        /// saves those links as additions. It then inserts each of the group's GroupStructureInfo
        /// records with the matching structure's database id filled in.
        /// </summary>
        public void SaveInvoiceGroupPurchaseOrderNumberRelation(IEnumerable<InvoiceGroup> invoiceGroups, IEnumerable<PurchaseOrderNumber> purchaseOrderNumbers,
            IEnumerable<Structure> structures)
        {
            // The GroupStructureInfo component is fetched with the same DataContext, so its
            // inserts run in the context this component uses.
            var groupStructureInfoBc = (GroupStructureInfoBC)BCMapper.Instance.GetBC(DataContext, typeof(GroupStructureInfo).Name);
            foreach (var groupOfInvoice in invoiceGroups)
            {
                // The candidates are the purchase order numbers owned by the given structures plus
                // the extra list. Union drops entries the type's equality treats as equal, which
                // lets Single below find exactly one match.
                var allPurchaseOrderNumbers = structures.SelectMany(x => x.PurchaseOrderNumbers).Union(purchaseOrderNumbers); ;
                // Single throws InvalidOperationException when no candidate, or more than one,
                // shares a purchase order number's Id. Each matched number must already have a
                // DatabaseId. The query is lazy, so it runs both in Any and again inside the save
                // call.
                var newPurchaseOrderNumberIds = groupOfInvoice.PurchaseOrderNumbers.Select(po => allPurchaseOrderNumbers.Single(pn => pn.Id == po.Id).DatabaseId.Value);
                if (newPurchaseOrderNumberIds.Any())
                {
                    // Only additions are saved here, so the deleted-id list is empty.
                    SaveInvoiceGroupPurchaseOrderNumbers(groupOfInvoice, newPurchaseOrderNumberIds, new long[0]);
                }

                foreach (GroupStructureInfo gpStructureInfo in groupOfInvoice.GroupStructureInfos)
                {
                    // Each info's StructuresId must match one of the given structures that already
                    // has a DatabaseId; otherwise FirstOrDefault yields null and the dereference
                    // throws.
                    gpStructureInfo.StructuresDbId = structures.FirstOrDefault(st => gpStructureInfo.StructuresId == st.Id).DatabaseId.Value;
                    // Each info is inserted with InvoiceGroup as the owner type, together with the
                    // group's Guid and database id.
                    groupStructureInfoBc.Insert(gpStructureInfo, typeof(InvoiceGroup), groupOfInvoice.Id, groupOfInvoice.DatabaseId);
                }
            }
        }

        /// <summary>
        /// Same purchase order number mapping and save as the invoice variant, but delivery groups
        /// have no structure info records to insert.
        /// </summary>
        public void SaveDeliveryGroupPurchaseOrderNumberRelation(IEnumerable<StructureDeliveryGroup> deliveryGroups, IEnumerable<PurchaseOrderNumber> purchaseOrderNumbers,
            IEnumerable<Structure> structures)
        {
            foreach (var dgGroup in deliveryGroups)
            {
                var allPurchaseOrderNumbers = structures.SelectMany(x => x.PurchaseOrderNumbers).Union(purchaseOrderNumbers);
                // Single requires exactly one candidate per Id, and each match must already have a
                // DatabaseId.
                var newPurchaseOrderNumberIds = dgGroup.PurchaseOrderNumbers.Select(po => allPurchaseOrderNumbers.Single(pn => pn.Id == po.Id).DatabaseId.Value);
                if (newPurchaseOrderNumberIds.Any())
                {
                    SaveDeliveryGroupPurchaseOrderNumbers(dgGroup, newPurchaseOrderNumberIds, new long[0]);
                }
            }
        }

        /// <summary>
        /// Passes the group's database id and type to GroupDAC and returns the tuple it produces
        /// unchanged.
        /// </summary>
        public Tuple<Guid, long, Guid?, GroupType> GetRootIdFromGroup(long groupdbId, GroupType groupType)
        {
            return ((GroupDAC)DAC).GetRootIdFromGroup(groupdbId, groupType);
        }

        /// <summary>
        /// Factory that creates an empty group of the concrete type for groupType and attaches it
        /// to the parent by Id, and by DatabaseId when the parent has one. The parent must not be
        /// null, because its Id is read after the switch. Group types without a case here, and an
        /// invoice group with a null parent, leave result null.
        /// </summary>
        public static Group CreateGroupByParent(BaseEntity parent, GroupType groupType)
        {
            Group result = null;

            switch (groupType)
            {
                case GroupType.ProjectDeliveryGroup:
                    {
                        result = new ProjectDeliveryGroup();
                        break;
                    }
                case GroupType.StructureDeliveryGroup:
                    {
                        result = new StructureDeliveryGroup();
                        break;
                    }
                case GroupType.BandingPack:
                    {
                        result = new BandingPack();
                        break;
                    }
                case GroupType.ProjectProductionGroup:
                    {
                        result = new ProjectProductionGroup();
                        break;
                    }
                case GroupType.StructureProductionGroup:
                    {
                        result = new StructureProductionGroup();
                        break;
                    }
                case GroupType.InvoiceGroup:
                    {
                        if (parent != null)
                        {
                            // The invoice group path needs the parent to be an OrderTransaction
                            // that has a Pricing; the `as` cast gives null for any other parent,
                            // and the property reads then throw.
                            var orderTransaction = parent as OrderTransaction;
                            var invoiceGroup = new InvoiceGroup
                                {
                                    PaymentTermText = orderTransaction.PaymentTermText
                                };
                            // The new pricing is owned by the invoice group (owner type
                            // InvoiceGroup, value 0) and copies the transaction pricing's Version,
                            // so both pricings share one version. One empty GroupInvoicing is
                            // added next.
                            invoiceGroup.GetPricings().Add(new Pricing(invoiceGroup.Id, PricingOwnerType.InvoiceGroup, 0, orderTransaction.Pricing.Version));
                            invoiceGroup.GetInvoicings().Add(new GroupInvoicing(invoiceGroup.Id));
                            result = invoiceGroup;
                        }
                        break;
                    }
                case GroupType.SupplierGroup:
                    {
                        result = new SupplierGroup();
                        break;
                    }
                case GroupType.ProductionPack:
                    {
                        result = new ProductionPack();
                        break;
                    }
            }

            result.GroupContainerId = parent.Id;

            // A parent that has not been saved yet leaves GroupContainerDbId at its default.
            if(parent.DatabaseId.HasValue)
            {
                result.GroupContainerDbId = parent.DatabaseId.Value;
            }
            
            return result;
        }

        /// <summary>
        /// Builds a banding pack for a new owner from a structure's banding pack. It works on the
        /// object returned by Clone, which must be a BandingPack, then sets that object's container
        /// ids to the owner and gives it the supplied reference.
        /// </summary>
        public static BandingPack CreateBandingPack(Guid ownerId, long ownerDbId, string reference, BandingPack bandingPackFromStructure)
        {
            var bandingPack = bandingPackFromStructure.Clone() as BandingPack;
            bandingPack.GroupContainerId = ownerId;
            bandingPack.GroupContainerDbId = ownerDbId;
            bandingPack.Reference = reference;

            return bandingPack;
        }

        #region [ Custom Functions Implementation ]

        /// <summary>
        /// Checks banding packs being added to a structure group against database state, records
        /// tracking point changes, and saves only when no rule is broken and at least one id was
        /// added or removed. A null group returns an empty list.
        /// </summary>
        private Object ValidateAndSaveStructureGroupBandingPacks(StructureGroup structureGroup, Guid[] addedBandingPackIds, Guid[] removedBandingPackIds, IEnumerable<IGroupItem> addedBandingPackItems, IEnumerable<IGroupItem> removedBandingPackItems)
        {
            var brokenRules = new List<BrokenRule>();

            if (structureGroup != null)
            {
                // GetValidBandingPacks maps each requested banding pack database id to the
                // database id of the group that currently holds it, or to null when it is free.
                var bandingPackIds = addedBandingPackItems.Select(x => x.EntityDbId).ToList();
                var bandingPacksInfo = ((GroupDAC)DAC).GetValidBandingPacks(bandingPackIds);
                foreach (var bandingPackId in bandingPackIds)
                {
                    // The reference is only for the messages. It is found by EntityDbId among the
                    // group's current BandingPack items, so every added item must also be in
                    // GroupItems or the dereference throws.
                    var bandingPackRef = structureGroup.GroupItems.OfType<BandingPack>().FirstOrDefault(x => x.EntityDbId == bandingPackId).Reference;

                    // A missing key means the banding pack no longer exists. A value that differs
                    // from this group's id means another group holds it. For example, pack 42
                    // mapped to group 7 while this group is 9 gives MultiUser_BandingPack_Taken. A
                    // null value passes.
                    if (!bandingPacksInfo.ContainsKey(bandingPackId))
                    {
                        brokenRules.Add(new GroupsValidationBrokenRule(string.Format(Resource.DeliveryBandingPack_NotAvailable, bandingPackRef)));
                    }
                    else if (bandingPacksInfo[bandingPackId].HasValue)
                    {
                        //the relation between the structure and banding pack doesn't exist anymore
                        if (bandingPacksInfo[bandingPackId].Value != structureGroup.DatabaseId.Value)
                        {
                            brokenRules.Add(new GroupsValidationBrokenRule(string.Format(Resource.MultiUser_BandingPack_Taken, bandingPackRef)));
                        }
                    }
                }

                // The tracking point update runs even when rules are already broken above. Any
                // rules it returns also block the save below.
                var validationResult = UpdateParentTrackingPointDetails(addedBandingPackItems, removedBandingPackItems, structureGroup, BusinessObjectType.StructureDeliveryGroup);
                if (validationResult != null)
                {
                    brokenRules.AddRange(validationResult);
                }

                if (brokenRules.Count == 0)
                {
                    // The save receives every banding pack now in the group plus the database ids
                    // of removed items, and runs only when the added or removed id arrays are
                    // non-empty.
                    if (addedBandingPackIds.Any() || removedBandingPackIds.Any())
                    {
                        try
                        {
                            ((GroupDAC)DAC).SaveStructureGroupBandingPacks(structureGroup.GroupItems.OfType<BandingPack>(), structureGroup.DatabaseId.Value, removedBandingPackItems.Select(x => x.EntityDbId).ToArray());
                        }
                        catch (Exception ex)
                        {
                            // A save exception is reported as a broken rule carrying only its
                            // message.
                            brokenRules.Add(new BrokenRule(ex.Message));
                        }
                    }
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Returns what GroupDAC gives for the invoice group; `throw;` rethrows any exception with
        /// its original stack trace.
        /// </summary>
        private IEnumerable<long> GetInvoiceGroupPurchaseOrderNumbers(long invoiceGroupId)
        {
            try
            {
                return ((GroupDAC)DAC).GetInvoiceGroupPurchaseOrderNumbers(invoiceGroupId);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Hands both id lists to GroupDAC in a single call. An empty result means the save
        /// succeeded; a failure comes back as one broken rule carrying the exception message.
        /// </summary>
        private List<BrokenRule> SaveInvoiceGroupPurchaseOrderNumbers(InvoiceGroup invoiceGroup, IEnumerable<long> addedPurchaseOrderNumberIds, IEnumerable<long> deletedPurchaseOrderNumberIds)
        {
            var brokenRules = new List<BrokenRule>();

            try
            {
                ((GroupDAC)DAC).SaveInvoiceGroupPurchaseOrderNumbers(invoiceGroup, addedPurchaseOrderNumberIds, deletedPurchaseOrderNumberIds);
            }
            catch (Exception ex)
            {
                brokenRules.Add(new BrokenRule(ex.Message));
            }

            return brokenRules;
        }

        /// <summary>
        /// Delivery-group counterpart of GetInvoiceGroupPurchaseOrderNumbers; exceptions are
        /// rethrown unchanged.
        /// </summary>
        private IEnumerable<long> GetDeliveryGroupPurchaseOrderNumbers(long deliveryGroupId)
        {
            try
            {
                return ((GroupDAC)DAC).GetDeliveryGroupPurchaseOrderNumbers(deliveryGroupId);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns GroupDAC's Guid-to-long dictionary for the structure as it is.
        /// </summary>
        private Dictionary<Guid, long> GetProductionGroupIdFromStructureId(long structureId)
        {
            return ((GroupDAC)DAC).GetProductionGroupIdByStructureId(structureId);
        }

        private ProductionStatus GetProductionStatusByProductionGroupId(long groupId)
        {
            return ((GroupDAC)DAC).GetProductionStatusByGroupId(groupId);
        }

        private ProductionStatus GetProductionStatusByStructureId(long structureId)
        {
            return ((GroupDAC)DAC).GetProductionStatusByStructureId(structureId);
        }

        /// <summary>
        /// Same pattern as the invoice version: one DAC call, with any exception returned as a
        /// single broken rule.
        /// </summary>
        private List<BrokenRule> SaveDeliveryGroupPurchaseOrderNumbers(StructureDeliveryGroup deliveryGroup, IEnumerable<long> addedPurchaseOrderNumberIds, IEnumerable<long> deletedPurchaseOrderNumberIds)
        {
            var brokenRules = new List<BrokenRule>();

            try
            {
                ((GroupDAC)DAC).SaveDeliveryGroupPurchaseOrderNumbers(deliveryGroup, addedPurchaseOrderNumberIds, deletedPurchaseOrderNumberIds);
            }
            catch (Exception ex)
            {
                brokenRules.Add(new BrokenRule(ex.Message));
            }

            return brokenRules;
        }

        /// <summary>
        /// Checks structure groups being added to a project group. Each added item whose EntityDbId
        /// is missing from the database gets MultiUser_StructureDeliveryGroup_Deleted; one already
        /// held by a different project group gets MultiUser_StructureDeliveryGroup_Taken. Only when
        /// no rule is broken and ids changed does it update tracking points and save.
        /// </summary>
        private List<BrokenRule> ValidateAndSaveStructureGroups(ProjectGroup projectGroup, Guid[] addedGroupIds, Guid[] removedGroupIds, IEnumerable<IGroupItem> addedGroupItems, IEnumerable<IGroupItem> removedGroupItems)
        {
            var brokenRules = new List<BrokenRule>();

            // `as GroupDAC` gives null when the DAC is another type, and this call then throws
            // NullReferenceException.
            var validGroupIds = (DAC as GroupDAC).GetValidStructureGroups(addedGroupItems.Select(x => x.EntityDbId).ToArray());
 
            // Example: added ids 5, 6 and 8, valid map {5: null, 8: 3}, project group id 4. Id 5
            // passes (it is free), id 6 gets Deleted, and id 8 gets Taken.
            foreach (var addedGroupId in addedGroupItems.Select(x => x.EntityDbId).ToArray())
            {
                if (!validGroupIds.ContainsKey(addedGroupId))
                {
                    brokenRules.Add(new GroupsValidationBrokenRule(string.Format(Resource.MultiUser_StructureDeliveryGroup_Deleted,
                                                                                 GetStructureDeliveryGroupReference(addedGroupId, projectGroup.GroupItems))));
                }
                else if (validGroupIds[addedGroupId].HasValue)
                {
                    if (validGroupIds[addedGroupId].Value != projectGroup.DatabaseId.Value)
                    {
                        //validGroupIds[addedGroupId].Value is the Id of the project group that contains the structure delivery group (addedGroupId)
                        brokenRules.Add(new GroupsValidationBrokenRule(string.Format(Resource.MultiUser_StructureDeliveryGroup_Taken,
                                                                                 GetStructureDeliveryGroupReference(addedGroupId, projectGroup.GroupItems))));
                    }
                }
            }

            if (brokenRules.Count == 0)
            {
                // Count() on the arrays; nothing is updated or saved when both arrays are empty.
                if (addedGroupIds.Count() > 0 || removedGroupIds.Count() > 0)
                {
                    //At this point the validation done on the structure delivery group are completed, hence from here the code of updating the parent tracking point 
                    //for the project delivery group will be carried out
                    BusinessObjectType trackingPointOwnerType = default(BusinessObjectType);
                    // Any group type other than ProjectDeliveryGroup is treated as a project
                    // production group for the tracking point owner.
                    if (projectGroup.GroupType == GroupType.ProjectDeliveryGroup)
                    {
                        trackingPointOwnerType = BusinessObjectType.ProjectDeliveryGroup;
                    }
                    else
                    {
                        trackingPointOwnerType = BusinessObjectType.ProjectProductionGroup;
                    }

                    // Unlike the banding pack path, this update runs only after validation has
                    // passed. Rules it returns are added to the result but do not stop the save
                    // below.
                    var updateParentTrackingPointResult = ((TrackingPointBC)BCMapper.Instance.GetBC(DataContext, typeof(TrackingPoint).Name)).UpdateParentTrackingPointDetails(addedGroupItems, removedGroupItems, projectGroup, trackingPointOwnerType, false);
                    if (updateParentTrackingPointResult != null)
                    {
                        brokenRules.AddRange(updateParentTrackingPointResult);
                    }

                    // Saves every current item of the project group together with the database ids
                    // of removed items.
                    var saveResult = SaveProjectStructureGroups(projectGroup.GroupItems.Cast<IGroupItem>(), projectGroup.DatabaseId.Value, removedGroupItems.Select(x => x.EntityDbId).ToArray());
                    if (saveResult != null)
                    {
                        brokenRules.AddRange(saveResult);
                    }
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Wraps the DAC save so that an exception becomes one broken rule holding its message
        /// instead of propagating.
        /// </summary>
        private IList<BrokenRule> SaveProjectStructureGroups(IEnumerable<IGroupItem> structureGroups, long projectGroupDbId, IEnumerable<long> removedGroupDbIds)
        {
            var brokenRules = new List<BrokenRule>();

            try
            {
                ((GroupDAC)DAC).SaveProjectStructureGroups(structureGroups, projectGroupDbId, removedGroupDbIds);
            }
            catch (Exception ex)
            {
                brokenRules.Add(new BrokenRule(ex.Message));
            }

            return brokenRules;
        }

        /// <summary>
        /// Linear search by EntityDbId. The foreach casts each element to StructureGroup, so any
        /// other element type throws InvalidCastException. When nothing matches it returns an empty
        /// string, and the message then shows an empty reference.
        /// </summary>
        private string GetStructureDeliveryGroupReference(long groupId, IList groupItems)
        {
            foreach (StructureGroup structureGroup in groupItems)
            {
                if (structureGroup.EntityDbId == groupId)
                {
                    return structureGroup.Reference;
                }
            }

            return String.Empty;
        }

        //Method for added time stamp validation
        private IList<BrokenRule> CheckIfSchedulingUnitsAreCurrent(ProjectGroup projectGroup)
        {
            var brokenRules = new List<BrokenRule>();
            var schedulingUnits = new List<SchedulingUnit>();

            var schedulingUnitsWithGroup = new List<KeyValuePair<long, int>>();
            foreach (StructureGroup group in projectGroup.GroupItems)
            {
                // Owner type -1 is sent for any group type not listed below.
                int ownerType = -1;
                if (group.GroupType == GroupType.StructureDeliveryGroup)
                {
                    ownerType = (int)BusinessObjectType.StructureDeliveryGroup;
                }
                else if (group.GroupType == GroupType.StructureGroup)
                {
                    ownerType = (int)BusinessObjectType.Structure;
                }
                else if (group.GroupType == GroupType.StructureProductionGroup)
                {
                    ownerType = (int)BusinessObjectType.StructureProductionGroup;
                }
                else if (group.GroupType == GroupType.ProductionPack)
                {
                    ownerType = (int)BusinessObjectType.ProductionPack;
                }

                schedulingUnitsWithGroup.Add(new KeyValuePair<long, int>(group.EntityDbId, ownerType));
                schedulingUnits.AddRange(group.SchedulingUnitsCollection);
            }

            // A project group with no items returns without a database call.
            if (schedulingUnitsWithGroup.Count == 0)
            {
                return brokenRules;
            }

            // The result is keyed by scheduling unit Id, which is matched against the in-memory
            // units' Id.
            var timestamps = ((GroupDAC)DAC).GetSchedulingUnitsTimeStamps(schedulingUnitsWithGroup);

            foreach (var pair in timestamps)
            {
                var scheduling = schedulingUnits.FirstOrDefault(schd => schd.Id == pair.Key);

                if (scheduling == null)
                {
                    brokenRules.Add(new GroupsValidationBrokenRule(String.Format(Resource.MultiUser_ProjectDeliveryGroup_CalendarAdded)));
                    // The loop stops at the first database unit that is not in memory, so
                    // timestamp mismatches for later units in the dictionary are not reported.
                    break;
                }

                if (((BaseEntity)scheduling).TimeStamp != pair.Value)
                {
                    brokenRules.Add(new GroupsValidationBrokenRule(String.Format(Resource.MultiUser_StructureDeliveryGroup_UnitsNotCurrent, GetStructureDeliveryGroupReference(scheduling.OwnerDbId, projectGroup.GroupItems))));
                }
            }

            // This pass runs even if the first loop already added rules, so one call can report
            // both an added and a deleted calendar.
            foreach (var scheduling in schedulingUnits)
            {
                if (!timestamps.ContainsKey(scheduling.Id))
                {
                    brokenRules.Add(new GroupsValidationBrokenRule(String.Format(Resource.MultiUser_ProjectDeliveryGroup_CalendarDeleted)));
                    break;
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Checks that each item still exists in the database. Item ids are collected, GroupDAC
        /// returns timestamps keyed by item Guid, and every item whose Id is missing gets
        /// DeliveryGroupItem_NotAvailable. Only presence is tested; timestamp values are not
        /// compared.
        /// </summary>
        private List<BrokenRule> AreItemsCurrent(IEnumerable<Item> items)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            IList<long> itemIds = new List<long>();
            IList<long> pricingIds = new List<long>();
            foreach (var item in items)
            {
                // Each item needs a DatabaseId, and a Pricing with a DatabaseId, or .Value throws
                // InvalidOperationException.
                itemIds.Add(item.DatabaseId.Value);
                pricingIds.Add(item.Pricing.DatabaseId.Value);
            }

            IDictionary<Guid, SqlBinary> validItems = new Dictionary<Guid, SqlBinary>();

            // An empty item list skips the database call; the dictionary stays empty and the loop
            // below has nothing to check.
            if (itemIds.Any())
            {
                validItems = ((GroupDAC)DAC).GetItemTimestamps(itemIds as IList<long>);
            }
            
            foreach (var item in items)
            {
                if (!validItems.ContainsKey(item.Id))
                {
                    brokenRules.Add(new GroupsValidationBrokenRule(string.Format(Resource.DeliveryGroupItem_NotAvailable, item.Name)));
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Validates changes to loose items in a structure group. It returns nothing when all three
        /// change sets are null or empty, then checks item existence, then available quantities,
        /// and finally updates parent tracking points.
        /// </summary>
        private List<BrokenRule> ValidateStructureGroupLooseItems(Group group, IEnumerable<IGroupItem> groupItemsAdded, IEnumerable<IGroupItem> groupItemsModified, IEnumerable<IGroupItem> groupItemsRemoved, IEnumerable<Item> items)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            IList<BrokenRule> validationResult;

            if ((groupItemsAdded == null || !groupItemsAdded.Any()) && 
                (groupItemsModified == null || !groupItemsModified.Any()) &&
                (groupItemsRemoved == null || !groupItemsRemoved.Any()))
            {
                return brokenRules;
            }

            //Get timestamp for items and validate
            brokenRules = AreItemsCurrent(items);

            if (brokenRules.Count > 0)
            {
                return brokenRules;
            }

            //Check availability and return broken rules
            brokenRules.AddRange(CheckItemAvailability(group, groupItemsAdded, groupItemsModified, items));
            if (brokenRules.Count == 0)
            {
                // The tracking point update runs only after both checks pass and only when items
                // were added or removed; modifications alone do not trigger it.
                if (groupItemsAdded.Any() || groupItemsRemoved.Any())
                {
                    // Throws ArgumentException for group types with no tracking point owner
                    // mapping; it is not caught here.
                    var trackingPointOwnerType = GetTrackingPointOwnerType(group.GroupType);
                    //At this point the validation done on the items are completed, hence from here the code of updating the parent tracking point for the group being validated will be carried out
                    validationResult = UpdateParentTrackingPointDetails(groupItemsAdded, groupItemsRemoved, group, trackingPointOwnerType);
                    if (validationResult != null)
                    {
                        brokenRules.AddRange(validationResult);
                    }
                }
            }

            return brokenRules;
        }

        //Method for tracking point
        private IList<BrokenRule> UpdateParentTrackingPointDetails(IEnumerable<IGroupItem> addedGroupItems, IEnumerable<IGroupItem> removedGroupItems, Group group, BusinessObjectType trackingPointOwnerType)
        {
            return ((TrackingPointBC)BCMapper.Instance.GetBC(DataContext, typeof(TrackingPoint).Name)).UpdateParentTrackingPointDetails(addedGroupItems, removedGroupItems, group, trackingPointOwnerType, false);
        }

        /// <summary>
        /// Maps a group type to its tracking point owner type. The nullable starts as null, so an
        /// unmapped type such as GroupType.StructureGroup ends in the ArgumentException below.
        /// </summary>
        private BusinessObjectType GetTrackingPointOwnerType(GroupType groupType)
        {
            var trackingPointOwnerType = default(BusinessObjectType?);
            switch (groupType)
            {
                case GroupType.BandingPack:
                    trackingPointOwnerType = BusinessObjectType.BandingPack;
                    break;
                case GroupType.InvoiceGroup:
                    trackingPointOwnerType = BusinessObjectType.InvoiceGroup;
                    break;
                case GroupType.ProjectProductionGroup:
                    trackingPointOwnerType = BusinessObjectType.ProjectProductionGroup;
                    break;
                case GroupType.ProjectDeliveryGroup:
                    trackingPointOwnerType = BusinessObjectType.ProjectDeliveryGroup;
                    break;
                case GroupType.StructureDeliveryGroup:
                    trackingPointOwnerType = BusinessObjectType.StructureDeliveryGroup;
                    break;
                case GroupType.StructureProductionGroup:
                    trackingPointOwnerType = BusinessObjectType.StructureProductionGroup;
                    break;
                case GroupType.SupplierGroup:
                    trackingPointOwnerType = BusinessObjectType.SupplierGroup;
                    break;
                case GroupType.ProductionPack:
                    trackingPointOwnerType = BusinessObjectType.ProductionPack;
                    break;
            }

            if (!trackingPointOwnerType.HasValue)
            {
                throw new ArgumentException("Tracking Point Owner Type could not be resolved");
            }

            return trackingPointOwnerType.Value;
        }

        /// <summary>
        /// Transaction-level variant. It checks availability for every group type but updates
        /// tracking points only for invoice groups, and unlike the loose-items path it does not
        /// check whether items still exist.
        /// </summary>
        private List<BrokenRule> ValidateTransactionGroupItems(Group group, IEnumerable<IGroupItem> groupItemsAdded, IEnumerable<IGroupItem> groupItemsModified, IEnumerable<IGroupItem> groupItemsRemoved, IEnumerable<Item> items)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            if ((groupItemsAdded == null || !groupItemsAdded.Any()) &&
                (groupItemsModified == null || !groupItemsModified.Any()) &&
                (groupItemsRemoved == null || !groupItemsRemoved.Any()))
            {
                return brokenRules;
            }

            //Check availability and return broken rules
            brokenRules.AddRange(CheckItemAvailability(group, groupItemsAdded, groupItemsModified, items));

            if (group.GroupType == GroupType.InvoiceGroup)
            {
                if (brokenRules.Count == 0)
                {
                    if (groupItemsAdded.Any() || groupItemsRemoved.Any())
                    {
                        //At this point the validation done on the items are completed, hence from here the code of updating the parent tracking point for the group being validated will be carried out
                        var updateParentTrackingPointResult = UpdateParentTrackingPointDetails(groupItemsAdded, groupItemsRemoved, group, GetTrackingPointOwnerType(group.GroupType));
                        if (updateParentTrackingPointResult != null)
                        {
                            brokenRules.AddRange(updateParentTrackingPointResult);
                        }
                    }
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Checks requested quantities against what the database reports as available, and deducts
        /// each request as it passes. A later entry for the same item or piece therefore sees the
        /// reduced amount. Messages are added only when the item is found in items; otherwise the
        /// shortfall adds no rule.
        /// </summary>
        private IEnumerable<BrokenRule> CheckItemAvailability(Group group, IEnumerable<IGroupItem> groupItemsAdded, IEnumerable<IGroupItem> groupItemsModified, IEnumerable<Item> items)
        {
            List<BrokenRule> result = new List<BrokenRule>();

            if (group.GroupType == GroupType.SupplierGroup)
            {
                // Supplier groups track pieces: only GroupPiece entries from the added and
                // modified sets are checked.
                var groupPieces = groupItemsAdded.Concat(groupItemsModified).OfType<GroupPiece>();
                // The map goes item Guid → piece Guid → available quantity. The copy constructor
                // copies only the outer dictionary, so the inner dictionaries are the ones
                // GroupDAC returned.
                var dictGroupItemPieces = new Dictionary<Guid, IDictionary<Guid, int>>(((GroupDAC)DAC).GetAvailableQuantityForSupplierGroups(groupPieces.Select(g => g.ItemDbId), items, group.DatabaseId.Value));
                foreach (var pieceOwner in groupPieces)
                {
                    var item = items.FirstOrDefault(x => x.Id == pieceOwner.ItemId);
                    if (!dictGroupItemPieces.ContainsKey(pieceOwner.ItemId))
                    {
                        if (item != null)
                        {
                            result.Add(new GroupsValidationBrokenRule(string.Format(Resource.SupplierGroupItem_ItemNotAvailable, item.Name)));
                        }
                    }
                    else
                    {
                        // Deductions at the remaining-quantity step change this inner dictionary
                        // in place.
                        var itemPieces = dictGroupItemPieces[pieceOwner.ItemId];
                        if (!itemPieces.ContainsKey(pieceOwner.PieceId))
                        {
                            if (item != null)
                            {
                                result.Add(new GroupsValidationBrokenRule(string.Format(Resource.SupplierGroupItem_PieceNotAvailable, pieceOwner.PieceName, item.Name)));
                            }
                        }
                        else if (pieceOwner.Quantity > itemPieces[pieceOwner.PieceId])
                        {
                            if (item != null)
                            {
                                result.Add(new GroupsValidationBrokenRule(string.Format(Resource.SupplierGroupItem_PieceQuantityNotAvailable, pieceOwner.PieceName, pieceOwner.Quantity, item.Name, itemPieces[pieceOwner.PieceId])));
                            }
                        }
                        else
                        {
                            int remainingQuantity = itemPieces[pieceOwner.PieceId] - pieceOwner.Quantity;
                            itemPieces[pieceOwner.PieceId] = remainingQuantity;
                        }
                    }
                }
            }
            else
            {
                // Maps item Guid to available quantity. The copy lets the deductions below change
                // counts without touching the dictionary GroupDAC returned.
                var dictGroupItems = new Dictionary<Guid, int>(((GroupDAC)DAC).GetAvailableQuantity(groupItemsAdded, groupItemsModified, group.GroupType, group.DatabaseId.Value));
                Item item;
                // Added items are not filtered by type, while modified items are filtered to
                // GroupItem. Every added entry must therefore be a GroupItem, or the cast below
                // throws InvalidCastException.
                var dgItems = groupItemsAdded.Concat(groupItemsModified.OfType<GroupItem>()).ToArray();
                for (int i = 0; i < dgItems.Length; i++)
                {
                    var dgItem = (GroupItem)dgItems[i];
                    if (!dictGroupItems.ContainsKey(dgItem.ItemId))
                    {
                        item = items.FirstOrDefault(x => x.Id == dgItem.ItemId);
                        if (item != null)
                        {
                            result.Add(new GroupsValidationBrokenRule(string.Format(Resource.DeliveryGroupItem_NotAvailable, item.Name)));
                        }
                    }
                    else if (dgItem.Quantity > dictGroupItems[dgItem.ItemId])
                    {
                        item = items.FirstOrDefault(x => x.Id == dgItem.ItemId);
                        if (item != null)
                        {
                            result.Add(new GroupsValidationBrokenRule(string.Format(Resource.DeliveryGroupItem_QuantityNotAvailable, item.Name, dgItem.Quantity, dictGroupItems[dgItem.ItemId])));
                        }
                    }
                    else
                    {
                        // Example: available 8, entries 5 then 4. The first leaves 3; the second
                        // fails with QuantityNotAvailable reporting 3.
                        var remainingQuantity = dictGroupItems[dgItem.ItemId] - dgItem.Quantity;
                        dictGroupItems[dgItem.ItemId] = remainingQuantity;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Pass-through to GroupDAC; the pairs link each available structure group to its related
        /// group data.
        /// </summary>
        private IList<KeyValuePair<StructureGroup, RelatedGroupData>> GetAvailableStructureGroups(long projectId, GroupType groupType)
        {
            return ((GroupDAC)DAC).GetAvailableStructureGroups(projectId, groupType);
        }

        /// <summary>
        /// Pass-through to GroupDAC.GetGroupItems; the key and value arrays come back exactly as
        /// the DAC builds them.
        /// </summary>
        private KeyValuePair<GroupItemModel[], GroupItemModel[]> GetAvailableAndAssignedGroupItems(long structureId, long currentGroupId, GroupType groupType, Boolean includeGroupReferenceColumn, Boolean includeParentNamesInItemHierarchy, Guid applicationSelectionListCategoryId)
        {
            return ((GroupDAC)DAC).GetGroupItems(structureId, currentGroupId, groupType, includeGroupReferenceColumn, includeParentNamesInItemHierarchy, applicationSelectionListCategoryId);
        }
        private GroupItemModel[] GetAssignedGroupItemsForBandingPacks(long bandingPackId)
        {
            return ((GroupDAC)DAC).GetBandingPackItems(bandingPackId);
        }
        private KeyValuePair<GroupItemModel[], GroupItemModel[]> GetAvailableAndAssignedGroupItemsForInvoiceGroups(long transactionsId, long currentGroupId, Boolean includeGroupReferenceColumn, Guid applicationSelectionListCategoryId)
        {
            return ((GroupDAC)DAC).GetGroupItemsForInvoiceGroup(transactionsId, currentGroupId, includeGroupReferenceColumn, applicationSelectionListCategoryId);
        }

        /// <summary>
        /// Reads three result sets from one reader, in order: purchase order numbers, delivery cost
        /// calculations, pricings. Each set is read by the component for its type, with
        /// InvoiceGroup as the master container, so the DAC query must return the sets in exactly
        /// this order.
        /// </summary>
        private IEnumerable<EntitiesInMasterContainer> GetEntitiesToInitializeInvoiceGroup(long transactionsId)
        {
            var result = new List<EntitiesInMasterContainer>();

            var typesToRead = new[]
                {
                    typeof (PurchaseOrderNumber), typeof (DeliveryCostCalculation), typeof (Pricing)
                };

            try
            {
                using (var dataReader = ((GroupDAC)DAC).GetEntitiesToInitializeInvoiceGroup(transactionsId))
                {
                    foreach (var type in typesToRead)
                    {
                        var bc = BCMapper.Instance.GetBC(DataContext, type.Name) as IChildrenOfMasterContainerBC;
                        result.AddRange(bc.GetEntities(dataReader, typeof(InvoiceGroup)));

                        // NextResult also runs after the last set; at that point it only moves the
                        // reader past the final result, which the using block then disposes.
                        dataReader.NextResult();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is handed to ExceptionHelper and then rethrown with its original
                // stack trace, so callers still see it.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return result;
        }

        private GroupPieceModel[] GetAssignedGroupPiecesForSupplierGroups(long currentGroupId)
        {
            return ((GroupDAC)DAC).GetGroupPiecesForSupplierGroup(currentGroupId);
        }
        private long[] GetAllAssignedPieceIdsForSupplierGroupsInTransaction(long transactionsId)
        {
            return ((GroupDAC)DAC).GetAllAssignedPieceIdsForSupplierGroupsInTransaction(transactionsId);
        }
        /// <summary>
        /// Returns GroupDAC's answer for the structure and manufacturing facility unchanged.
        /// </summary>
        private bool CheckEntitiesNotIncludedInProductionGroups(long structureDbId, Guid manufacturingFacilityId)
        {
            return ((GroupDAC)DAC).CheckEntitiesNotIncludedInProductionGroups(structureDbId, manufacturingFacilityId);
        }
        #endregion [ Custom Functions Implementation ]

        #endregion [ Methods ]
    }
}
