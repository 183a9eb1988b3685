using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.DataAccess.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.DataAccess.ProductItemStructures;
using GroupType = LormeNix.ProjectManagement.BusinessEntities.Groups.GroupType;

namespace LormeNix.ProjectManagement.DataAccess.Groups
{
    /// <summary>
    /// The DAC that the project management DAC factory maps the group kinds to (structure,
    /// project, invoice, seal and supplier groups, banding and production packs): groups through
    /// stored procedures, in the site DAC's form, each row built as the kind its GroupType column
    /// names; and the group controller's reads and saves of group items, pieces, purchase order
    /// numbers and production states.
    /// </summary>
    public sealed class GroupDAC : RootEntitySPDAC<Group>
    {
        #region Private members
        private const string SelectSql = "[LormeNix].[Get_Group]";
        private const string SelectAllSql = "[LormeNix].[Get_Groups]";
        private const string InsertSql = "[LormeNix].[Insert_Groups]";
        private const string UpdateSql = "[LormeNix].[Update_Groups]";
        private const string DeleteStoredProcedureSql = "[LormeNix].[Del_Groups]";
        private const string GetGroupItemSummariesSql = "[LormeNix].[Get_ItemSummaryByGroupIdList]";
        private const string GetRootIdFromGroupSql = "[LormeNix].[Get_RootIdFromGroup]";
        private const string GetValidBandingPacksSql = "[LormeNix].[Get_ValidBandingPacks]";
        private const string GetValidStructureGroupsSql = "[LormeNix].[Get_ValidStructureGroups]";
        private const string SaveStructureGroupBandingPacksSql = "[LormeNix].[Save_StructureGroupBandingPacks]";
        private const string GetInvoiceGroupPurchaseOrderNumbersSql = "[LormeNix].[Get_InvoiceGroupPurchaseOrderNumbers]";
        private const string SaveInvoiceGroupPurchaseOrderNumbersSql = "[LormeNix].[Save_InvoiceGroupPurchaseOrderNumbers]";
        private const string GetDeliveryGroupPurchaseOrderNumbersSql = "[LormeNix].[Get_DeliveryGroupPurchaseOrderNumbers]";
        private const string SaveDeliveryGroupPurchaseOrderNumbersSql = "[LormeNix].[Save_DeliveryGroupPurchaseOrderNumbers]";
        private const string GetProductionGroupIdByStructureIdSql = "[LormeNix].[Get_ProductionGroupIdByStructureId]";
        private const string GetProductionStatusByGroupIdSql = "[LormeNix].[Get_ProductionStatusByGroupId]";
        private const string GetProductionStatusByStructureIdSql = "[LormeNix].[Get_ProductionStatusByStructureId]";
        private const string SaveProjectStructureGroupsSql = "[LormeNix].[Save_ProjectStructureGroups]";
        private const string GetSchedulingUnitsTimeStampsSql = "[LormeNix].[Get_SchedulingUnitsTimeStamps]";
        private const string GetItemTimestampsSql = "[LormeNix].[Get_ItemTimestamps]";
        private const string GetAvailableQuantityForSupplierGroupsSql = "[LormeNix].[Get_AvailableQuantityForSupplierGroups]";
        private const string GetAvailableQuantitySql = "[LormeNix].[Get_AvailableQuantity]";
        private const string GetAvailableStructureGroupsSql = "[LormeNix].[Get_AvailableStructureGroups]";
        private const string GetGroupItemsSql = "[LormeNix].[Get_GroupItems]";
        private const string GetBandingPackItemsSql = "[LormeNix].[Get_BandingPackItems]";
        private const string GetGroupItemsForInvoiceGroupSql = "[LormeNix].[Get_GroupItemsForInvoiceGroup]";
        private const string GetEntitiesToInitializeInvoiceGroupSql = "[LormeNix].[Get_EntitiesToInitializeInvoiceGroup]";
        private const string GetGroupPiecesForSupplierGroupSql = "[LormeNix].[Get_GroupPiecesForSupplierGroup]";
        private const string GetAllAssignedPieceIdsForSupplierGroupsInTransactionSql = "[LormeNix].[Get_AllAssignedPieceIdsForSupplierGroupsInTransaction]";
        private const string CheckEntitiesNotIncludedInProductionGroupsSql = "[LormeNix].[Get_EntitiesNotIncludedInProductionGroups]";
        #endregion

        protected override string DeleteStoredProcedureName
        {
            get { return DeleteStoredProcedureSql; }
        }

        /// <summary>
        /// The GroupType column names the kind of group that the row is built as.
        /// </summary>
        protected override Group CreateEntity(TypedDataReader dataReader)
        {
            var groupType = (GroupType)dataReader.GetByte("GroupType");
            Group group;
            switch (groupType)
            {
                case GroupType.ProjectDeliveryGroup: group = new ProjectDeliveryGroup(); break;
                case GroupType.StructureDeliveryGroup: group = new StructureDeliveryGroup(); break;
                case GroupType.BandingPack: group = new BandingPack(); break;
                case GroupType.ProjectProductionGroup: group = new ProjectProductionGroup(); break;
                case GroupType.StructureProductionGroup: group = new StructureProductionGroup(); break;
                case GroupType.InvoiceGroup: group = new InvoiceGroup(); break;
                case GroupType.SupplierGroup: group = new SupplierGroup(); break;
                case GroupType.ProductionPack: group = new ProductionPack(); break;
                case GroupType.SealGroup:
                    group = new SealGroup(dataReader.GetGuid("GroupsID"), dataReader.GetInt64(GetIdColumnName()), dataReader.GetGuid("GroupContainerID"),
                                          dataReader.GetInt64("GroupContainer_ID"), dataReader.GetString("Reference"), dataReader.GetString("Description"),
                                          dataReader.GetString("Note"), dataReader.GetString("TrackingNumber"), dataReader.GetString("Status"),
                                          (SealArtifactStatus)dataReader.GetByte("ArtifactStatus"), dataReader.GetGuid("UsersID"), dataReader.GetDateTime("SentDateTime"),
                                          dataReader.GetNullableDateTime("RefreshedDateTime"), dataReader.GetInt32("ItemOrder"), dataReader.GetInt64("CreatedTime"),
                                          dataReader.GetTimeStamp("RecordVersion"));
                    return group;
                default:
                    throw new NotSupportedException("Group type " + groupType);
            }

            group.Id = dataReader.GetGuid("GroupsID");
            group.DatabaseId = dataReader.GetInt64(GetIdColumnName());
            group.Reference = dataReader.GetString("Reference");
            group.Description = dataReader.GetString("Description");
            group.Note = dataReader.GetString("Note");
            group.GroupContainerId = dataReader.GetGuid("GroupContainerID");
            group.GroupContainerDbId = dataReader.GetInt64("GroupContainer_ID");
            group.ItemOrder = dataReader.GetInt32("ItemOrder");
            group.TimeStamp = dataReader.GetTimeStamp("RecordVersion");
            return group;
        }

        protected override string GetIdColumnName()
        {
            return "Groups_ID";
        }

        public override string GetAllItemsStatement(Type parentType)
        {
            return SelectAllSql;
        }

        protected override string GetEntityQueryStatement()
        {
            return SelectSql;
        }

        protected override string GetIdsQueryStatement(Type parentType)
        {
            return String.Empty;
        }

        protected override string GetInsertStatement()
        {
            return InsertSql;
        }

        protected override string GetUpdateStatement()
        {
            return UpdateSql;
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Int64 databaseId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Groups_ID", DbType.Int64, databaseId);
        }

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, System.Type parentType, Guid parentId)
        {
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, Group entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@GroupsID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@GroupType", DbType.Byte, (byte)entity.GroupType);
            FillValues(dbCommand, entity);
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Group entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Groups_ID", DbType.Int64, entity.DatabaseId.Value);
            FillValues(dbCommand, entity);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Int64 databaseId, SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Groups_ID", DbType.Int64, databaseId);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        public override IEnumerable<BaseEntity> CreateEntities(TypedDataReader dataReader)
        {
            var entities = new List<Group>();
            while (dataReader.Read())
            {
                entities.Add(CreateEntity(dataReader));
            }

            return entities.ToArray();
        }

        #region Group controller's reads and saves

        /// <summary>
        /// The item summaries of structure groups, read as the structure DAC reads a structure's.
        /// </summary>
        internal IEnumerable<(long Id, ItemSummaries Summaries)> GetStructureGroupItemSummaries(ItemSummaryValuesConfiguration itemSummaryValuesConfiguration, GroupType groupType, IEnumerable<long> groupDbIds)
        {
            var structureDAC = new StructureDAC { DataContext = DataContext };
            return structureDAC.GetStructureItemSummaries(itemSummaryValuesConfiguration, groupDbIds, GetGroupItemSummariesSql,
                dbCommand => dbCommand.AddCommandParameter("@GroupType", DbType.Byte, (byte)groupType));
        }

        /// <summary>
        /// The root (project or structure) that the group hangs under: its Guid and key, the
        /// transaction's Guid where there is one, and the group's type.
        /// </summary>
        internal Tuple<Guid, long, Guid?, GroupType> GetRootIdFromGroup(long groupDbId, GroupType groupType)
        {
            Tuple<Guid, long, Guid?, GroupType> result = null;
            Read(GetRootIdFromGroupSql, dbCommand =>
            {
                dbCommand.AddCommandParameter("@Groups_ID", DbType.Int64, groupDbId);
                dbCommand.AddCommandParameter("@GroupType", DbType.Byte, (byte)groupType);
            }, dataReader =>
            {
                if (dataReader.Read())
                {
                    result = Tuple.Create(dataReader.GetGuid("RootID"), dataReader.GetInt64("Root_ID"), dataReader.GetNullableGuid("TransactionsID"), groupType);
                }
            });
            return result;
        }

        /// <summary>
        /// The banding packs that still exist, each with the structure group it belongs to (null
        /// when it is free).
        /// </summary>
        internal IDictionary<long, long?> GetValidBandingPacks(IEnumerable<long> bandingPackDbIds)
        {
            var result = new Dictionary<long, long?>();
            Read(GetValidBandingPacksSql, dbCommand => AddIdList(dbCommand, "@tvpBandingPackIds", bandingPackDbIds), dataReader =>
            {
                while (dataReader.Read())
                {
                    result[dataReader.GetInt64("BandingPacks_ID")] = dataReader.GetNullableInt64("StructureGroups_ID");
                }
            });
            return result;
        }

        /// <summary>
        /// The structure groups that still exist, each with the project group it belongs to (null
        /// when it is free).
        /// </summary>
        internal IDictionary<long, long?> GetValidStructureGroups(long[] structureGroupDbIds)
        {
            var result = new Dictionary<long, long?>();
            Read(GetValidStructureGroupsSql, dbCommand => AddIdList(dbCommand, "@tvpStructureGroupIds", structureGroupDbIds), dataReader =>
            {
                while (dataReader.Read())
                {
                    result[dataReader.GetInt64("StructureGroups_ID")] = dataReader.GetNullableInt64("ProjectGroups_ID");
                }
            });
            return result;
        }

        internal void SaveStructureGroupBandingPacks(IEnumerable<BandingPack> bandingPacks, long structureGroupDbId, long[] removedBandingPackDbIds)
        {
            Execute(SaveStructureGroupBandingPacksSql, dbCommand =>
            {
                AddIdOrderList(dbCommand, "@tvpBandingPacks", bandingPacks.Select(bp => new KeyValuePair<long, int>(bp.EntityDbId, bp.ItemOrder)));
                dbCommand.AddCommandParameter("@StructureGroups_ID", DbType.Int64, structureGroupDbId);
                AddIdList(dbCommand, "@tvpRemovedBandingPackIds", removedBandingPackDbIds);
            });
        }

        internal IEnumerable<long> GetInvoiceGroupPurchaseOrderNumbers(long invoiceGroupDbId)
        {
            return ReadIds(GetInvoiceGroupPurchaseOrderNumbersSql, "@InvoiceGroups_ID", invoiceGroupDbId, "PurchaseOrderNumbers_ID");
        }

        internal void SaveInvoiceGroupPurchaseOrderNumbers(InvoiceGroup invoiceGroup, IEnumerable<long> addedPurchaseOrderNumberDbIds, IEnumerable<long> deletedPurchaseOrderNumberDbIds)
        {
            SavePurchaseOrderNumbers(SaveInvoiceGroupPurchaseOrderNumbersSql, "@InvoiceGroups_ID", invoiceGroup.DatabaseId.Value, addedPurchaseOrderNumberDbIds, deletedPurchaseOrderNumberDbIds);
        }

        internal IEnumerable<long> GetDeliveryGroupPurchaseOrderNumbers(long deliveryGroupDbId)
        {
            return ReadIds(GetDeliveryGroupPurchaseOrderNumbersSql, "@DeliveryGroups_ID", deliveryGroupDbId, "PurchaseOrderNumbers_ID");
        }

        internal void SaveDeliveryGroupPurchaseOrderNumbers(StructureDeliveryGroup deliveryGroup, IEnumerable<long> addedPurchaseOrderNumberDbIds, IEnumerable<long> deletedPurchaseOrderNumberDbIds)
        {
            SavePurchaseOrderNumbers(SaveDeliveryGroupPurchaseOrderNumbersSql, "@DeliveryGroups_ID", deliveryGroup.DatabaseId.Value, addedPurchaseOrderNumberDbIds, deletedPurchaseOrderNumberDbIds);
        }

        /// <summary>
        /// The structure's production groups, by Guid and key.
        /// </summary>
        internal Dictionary<Guid, long> GetProductionGroupIdByStructureId(long structureDbId)
        {
            var result = new Dictionary<Guid, long>();
            Read(GetProductionGroupIdByStructureIdSql, dbCommand => dbCommand.AddCommandParameter("@Structures_ID", DbType.Int64, structureDbId), dataReader =>
            {
                while (dataReader.Read())
                {
                    result[dataReader.GetGuid("GroupsID")] = dataReader.GetInt64(GetIdColumnName());
                }
            });
            return result;
        }

        internal ProductionStatus GetProductionStatusByGroupId(long groupDbId)
        {
            return GetProductionStatus(GetProductionStatusByGroupIdSql, "@Groups_ID", groupDbId);
        }

        internal ProductionStatus GetProductionStatusByStructureId(long structureDbId)
        {
            return GetProductionStatus(GetProductionStatusByStructureIdSql, "@Structures_ID", structureDbId);
        }

        internal void SaveProjectStructureGroups(IEnumerable<IGroupItem> structureGroups, long projectGroupDbId, IEnumerable<long> removedGroupDbIds)
        {
            Execute(SaveProjectStructureGroupsSql, dbCommand =>
            {
                AddIdOrderList(dbCommand, "@tvpStructureGroups", structureGroups.Select(g => new KeyValuePair<long, int>(g.EntityDbId, g.ItemOrder)));
                dbCommand.AddCommandParameter("@ProjectGroups_ID", DbType.Int64, projectGroupDbId);
                AddIdList(dbCommand, "@tvpRemovedGroupIds", removedGroupDbIds);
            });
        }

        /// <summary>
        /// The scheduling units of the given owners (key and owner type), by Guid, with their
        /// timestamps.
        /// </summary>
        internal IDictionary<Guid, SqlBinary> GetSchedulingUnitsTimeStamps(IEnumerable<KeyValuePair<long, int>> ownersWithType)
        {
            return ReadTimeStamps(GetSchedulingUnitsTimeStampsSql, dbCommand =>
            {
                SqlParameter param = new SqlParameter("@tvpOwners", DACHelper.CreateDataTableForIdOwnerTypeList(ownersWithType.ToArray()));
                param.SqlDbType = SqlDbType.Structured;
                dbCommand.Parameters.Add(param);
            }, "SchedulingUnitsID");
        }

        /// <summary>
        /// The items that still exist, by Guid, with their timestamps.
        /// </summary>
        internal IDictionary<Guid, SqlBinary> GetItemTimestamps(IEnumerable<long> itemDbIds)
        {
            return ReadTimeStamps(GetItemTimestampsSql, dbCommand => AddIdList(dbCommand, "@tvpItemIds", itemDbIds), "ItemsID");
        }

        /// <summary>
        /// For each item, the quantity of each of its pieces not yet in a supplier group other
        /// than this one.
        /// </summary>
        internal IDictionary<Guid, IDictionary<Guid, int>> GetAvailableQuantityForSupplierGroups(IEnumerable<long> itemDbIds, IEnumerable<Item> items, long groupDbId)
        {
            var itemIds = items.Where(i => i.DatabaseId.HasValue).ToDictionary(i => i.DatabaseId.Value, i => i.Id);
            var result = new Dictionary<Guid, IDictionary<Guid, int>>();
            Read(GetAvailableQuantityForSupplierGroupsSql, dbCommand =>
            {
                AddIdList(dbCommand, "@tvpItemIds", itemDbIds.Distinct());
                dbCommand.AddCommandParameter("@Groups_ID", DbType.Int64, groupDbId);
            }, dataReader =>
            {
                while (dataReader.Read())
                {
                    Guid itemId;
                    if (!itemIds.TryGetValue(dataReader.GetInt64("Items_ID"), out itemId))
                    {
                        continue;
                    }

                    IDictionary<Guid, int> pieces;
                    if (!result.TryGetValue(itemId, out pieces))
                    {
                        pieces = new Dictionary<Guid, int>();
                        result.Add(itemId, pieces);
                    }

                    pieces[dataReader.GetGuid("PiecesID")] = dataReader.GetInt32("AvailableQuantity");
                }
            });
            return result;
        }

        /// <summary>
        /// For each item of the added and modified group items, the quantity not yet in another
        /// group of this type.
        /// </summary>
        internal IDictionary<Guid, int> GetAvailableQuantity(IEnumerable<IGroupItem> groupItemsAdded, IEnumerable<IGroupItem> groupItemsModified, GroupType groupType, long groupDbId)
        {
            var result = new Dictionary<Guid, int>();
            Read(GetAvailableQuantitySql, dbCommand =>
            {
                AddIdList(dbCommand, "@tvpItemIds", groupItemsAdded.Concat(groupItemsModified).Select(g => g.EntityDbId).Distinct());
                dbCommand.AddCommandParameter("@GroupType", DbType.Byte, (byte)groupType);
                dbCommand.AddCommandParameter("@Groups_ID", DbType.Int64, groupDbId);
            }, dataReader =>
            {
                while (dataReader.Read())
                {
                    result[dataReader.GetGuid("ItemsID")] = dataReader.GetInt32("AvailableQuantity");
                }
            });
            return result;
        }

        /// <summary>
        /// The project's structure groups of the type that no project group holds yet, each with
        /// its transaction and structure.
        /// </summary>
        internal IList<KeyValuePair<StructureGroup, RelatedGroupData>> GetAvailableStructureGroups(long projectDbId, GroupType groupType)
        {
            var result = new List<KeyValuePair<StructureGroup, RelatedGroupData>>();
            Read(GetAvailableStructureGroupsSql, dbCommand =>
            {
                dbCommand.AddCommandParameter("@Projects_ID", DbType.Int64, projectDbId);
                dbCommand.AddCommandParameter("@GroupType", DbType.Byte, (byte)groupType);
            }, dataReader =>
            {
                while (dataReader.Read())
                {
                    var structureGroup = CreateEntity(dataReader) as StructureGroup;
                    if (structureGroup != null)
                    {
                        result.Add(new KeyValuePair<StructureGroup, RelatedGroupData>(structureGroup,
                            new RelatedGroupData(dataReader.GetString("TransactionReference"), dataReader.GetString("TransactionName"),
                                                 dataReader.GetString("StructureReference"), dataReader.GetString("StructureName"), structureGroup.Id)));
                    }
                }
            });
            return result;
        }

        /// <summary>
        /// The structure's items available to the group (first result set) and those assigned to
        /// it (second).
        /// </summary>
        internal KeyValuePair<GroupItemModel[], GroupItemModel[]> GetGroupItems(long structureDbId, long currentGroupDbId, GroupType groupType, bool includeGroupReferenceColumn, bool includeParentNamesInItemHierarchy, Guid applicationSelectionListCategoryId)
        {
            return ReadAvailableAndAssigned(GetGroupItemsSql, dbCommand =>
            {
                dbCommand.AddCommandParameter("@Structures_ID", DbType.Int64, structureDbId);
                dbCommand.AddCommandParameter("@Groups_ID", DbType.Int64, currentGroupDbId);
                dbCommand.AddCommandParameter("@GroupType", DbType.Byte, (byte)groupType);
                dbCommand.AddCommandParameter("@IncludeGroupReferenceColumn", DbType.Boolean, includeGroupReferenceColumn);
                dbCommand.AddCommandParameter("@IncludeParentNamesInItemHierarchy", DbType.Boolean, includeParentNamesInItemHierarchy);
                dbCommand.AddCommandParameter("@ApplicationSelectionListCategoriesID", DbType.Guid, applicationSelectionListCategoryId);
            });
        }

        internal GroupItemModel[] GetBandingPackItems(long bandingPackDbId)
        {
            var result = new List<GroupItemModel>();
            Read(GetBandingPackItemsSql, dbCommand => dbCommand.AddCommandParameter("@BandingPacks_ID", DbType.Int64, bandingPackDbId), dataReader =>
            {
                while (dataReader.Read())
                {
                    result.Add(new GroupItemModel(dataReader.GetGuid("BandingPacksID"), dataReader.GetInt64("BandingPacks_ID"), dataReader.GetString("Reference"),
                                                  dataReader.GetString("Description"), dataReader.GetString("StructureName"), dataReader.GetInt32("ItemOrder"),
                                                  dataReader.GetInt32("Quantity")));
                }
            });
            return result.ToArray();
        }

        internal KeyValuePair<GroupItemModel[], GroupItemModel[]> GetGroupItemsForInvoiceGroup(long transactionsDbId, long currentGroupDbId, bool includeGroupReferenceColumn, Guid applicationSelectionListCategoryId)
        {
            return ReadAvailableAndAssigned(GetGroupItemsForInvoiceGroupSql, dbCommand =>
            {
                dbCommand.AddCommandParameter("@Transactions_ID", DbType.Int64, transactionsDbId);
                dbCommand.AddCommandParameter("@Groups_ID", DbType.Int64, currentGroupDbId);
                dbCommand.AddCommandParameter("@IncludeGroupReferenceColumn", DbType.Boolean, includeGroupReferenceColumn);
                dbCommand.AddCommandParameter("@ApplicationSelectionListCategoriesID", DbType.Guid, applicationSelectionListCategoryId);
            });
        }

        /// <summary>
        /// The transaction's purchase order numbers, delivery cost calculations and pricing, one
        /// result set each, for a new invoice group; the caller reads and closes the reader.
        /// </summary>
        internal TypedDataReader GetEntitiesToInitializeInvoiceGroup(long transactionsDbId)
        {
            try
            {
                Database db = CreateDatabase();
                DbCommand dbCommand = DACHelper.CreateCommand(db, GetEntitiesToInitializeInvoiceGroupSql, true, CommandTimeout.Default);
                dbCommand.AddCommandParameter("@Transactions_ID", DbType.Int64, transactionsDbId);
                return new TypedDataReader(ExecuteReader(db, dbCommand), false);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        internal GroupPieceModel[] GetGroupPiecesForSupplierGroup(long currentGroupDbId)
        {
            var result = new List<GroupPieceModel>();
            Read(GetGroupPiecesForSupplierGroupSql, dbCommand => dbCommand.AddCommandParameter("@Groups_ID", DbType.Int64, currentGroupDbId), dataReader =>
            {
                while (dataReader.Read())
                {
                    result.Add(new GroupPieceModel(dataReader.GetGuid("GroupItemsID"), dataReader.GetInt64("GroupItems_ID"), dataReader.GetGuid("ItemsID"),
                                                   dataReader.GetInt64("Items_ID"), dataReader.GetGuid("PiecesID"), dataReader.GetInt64("Pieces_ID"),
                                                   dataReader.GetFloat("Quantity"), dataReader.GetInt32("ItemOrder")));
                }
            });
            return result.ToArray();
        }

        internal long[] GetAllAssignedPieceIdsForSupplierGroupsInTransaction(long transactionsDbId)
        {
            return ReadIds(GetAllAssignedPieceIdsForSupplierGroupsInTransactionSql, "@Transactions_ID", transactionsDbId, "Pieces_ID").ToArray();
        }

        /// <summary>
        /// True when some item or piece of the structure made at the facility is in no production
        /// group.
        /// </summary>
        internal bool CheckEntitiesNotIncludedInProductionGroups(long structureDbId, Guid manufacturingFacilityId)
        {
            bool result = false;
            Read(CheckEntitiesNotIncludedInProductionGroupsSql, dbCommand =>
            {
                dbCommand.AddCommandParameter("@Structures_ID", DbType.Int64, structureDbId);
                dbCommand.AddCommandParameter("@FacilitiesID", DbType.Guid, manufacturingFacilityId);
            }, dataReader => result = dataReader.Read());
            return result;
        }

        #endregion

        #region Helpers

        private KeyValuePair<GroupItemModel[], GroupItemModel[]> ReadAvailableAndAssigned(string storedProcedure, Action<DbCommand> fillParameters)
        {
            var available = new List<GroupItemModel>();
            var assigned = new List<GroupItemModel>();
            var pricingDAC = new PricingDAC { DataContext = DataContext };
            Read(storedProcedure, fillParameters, dataReader =>
            {
                foreach (var list in new[] { available, assigned })
                {
                    while (dataReader.Read())
                    {
                        list.Add(new GroupItemModel(dataReader.GetGuid("GroupItemId"),
                dataReader.GetInt64("GroupItemDbId"),
                dataReader.GetGuid("ItemId"),
                dataReader.GetInt64("ItemDbId"),
                dataReader.GetNullableGuid("ComponentId"),
                dataReader.GetNullableInt64("ComponentItemsDBId"),
                dataReader.GetNullableGuid("ComponentFilesId"),
                dataReader.GetString("Hierarchy"),
                dataReader.GetString("Reference"),
                dataReader.GetString("Description"),
                dataReader.GetNullableFloat("ActualMeasurement"),
                dataReader.GetInt32("Quantity"),
                pricingDAC.CreatePricing(dataReader),
                dataReader.GetFloat("ShippingHeight"),
                dataReader.GetFloat("ShippingLength"),
                dataReader.GetString("StructureName"),
                dataReader.GetString("StructureReference"),
                (ItemAndPieceType)dataReader.GetByte("ItemType"),
                dataReader.GetInt32("ItemOrder"),
                dataReader.GetNullableByte("PlyCount"),
                dataReader.GetNullableInt64("AssociatedGroupItemsDbId"),
                dataReader.GetString("StructureGroupReference"),
                (ProductCategoryEnum?)dataReader.GetNullableByte("ProductType"),
                (ProductCategoryEnum?)dataReader.GetNullableByte("ProductionMethod"),
                dataReader.GetString("TransactionName"),
                dataReader.GetString("TransactionReference"),
                dataReader.GetInt32("ProjectGroupItemOrder"),
                dataReader.GetString("ReferenceSuffix"),
                dataReader.GetFloat("NominalVolume"),
                dataReader.GetInt32("RectangularPieces"),
                dataReader.GetBoolean("IsSpecialOrder"),
                dataReader.GetFloat("Weight"),
                dataReader.GetFloat("ShippingVolume"),
                dataReader.GetFloat("AlternateHeight"),
                dataReader.GetFloat("AlternateLength"),
                dataReader.GetFloat("RotationAngle"),
                dataReader.GetNullableGuid("ModelEntitiesId")));
                    }

                    dataReader.NextResult();
                }
            });
            return new KeyValuePair<GroupItemModel[], GroupItemModel[]>(available.ToArray(), assigned.ToArray());
        }

        private ProductionStatus GetProductionStatus(string storedProcedure, string parameterName, long databaseId)
        {
            ProductionStatus result = default(ProductionStatus);
            Read(storedProcedure, dbCommand => dbCommand.AddCommandParameter(parameterName, DbType.Int64, databaseId), dataReader =>
            {
                if (dataReader.Read())
                {
                    result = (ProductionStatus)dataReader.GetByte("ProductionStatus");
                }
            });
            return result;
        }

        private void SavePurchaseOrderNumbers(string storedProcedure, string groupParameterName, long groupDbId, IEnumerable<long> added, IEnumerable<long> deleted)
        {
            Execute(storedProcedure, dbCommand =>
            {
                dbCommand.AddCommandParameter(groupParameterName, DbType.Int64, groupDbId);
                AddIdList(dbCommand, "@tvpAddedPurchaseOrderNumberIds", added);
                AddIdList(dbCommand, "@tvpDeletedPurchaseOrderNumberIds", deleted);
            });
        }

        private IList<long> ReadIds(string storedProcedure, string parameterName, long databaseId, string idColumn)
        {
            var result = new List<long>();
            Read(storedProcedure, dbCommand => dbCommand.AddCommandParameter(parameterName, DbType.Int64, databaseId), dataReader =>
            {
                while (dataReader.Read())
                {
                    result.Add(dataReader.GetInt64(idColumn));
                }
            });
            return result;
        }

        private IDictionary<Guid, SqlBinary> ReadTimeStamps(string storedProcedure, Action<DbCommand> fillParameters, string idColumn)
        {
            var result = new Dictionary<Guid, SqlBinary>();
            Read(storedProcedure, fillParameters, dataReader =>
            {
                while (dataReader.Read())
                {
                    result[dataReader.GetGuid(idColumn)] = dataReader.GetTimeStamp("RecordVersion");
                }
            });
            return result;
        }

        private static void AddIdList(DbCommand dbCommand, string name, IEnumerable<long> ids)
        {
            SqlParameter param = new SqlParameter(name, DACHelper.CreateDataTableForIdList(ids, "ID"));
            param.SqlDbType = SqlDbType.Structured;
            dbCommand.Parameters.Add(param);
        }

        private static void AddIdOrderList(DbCommand dbCommand, string name, IEnumerable<KeyValuePair<long, int>> idsWithOrder)
        {
            var table = new DataTable();
            table.Columns.Add("ID", typeof(long));
            table.Columns.Add("SortOrder", typeof(int));
            foreach (var idWithOrder in idsWithOrder)
            {
                table.Rows.Add(idWithOrder.Key, idWithOrder.Value);
            }

            SqlParameter param = new SqlParameter(name, table);
            param.SqlDbType = SqlDbType.Structured;
            dbCommand.Parameters.Add(param);
        }

        private void Execute(string storedProcedure, Action<DbCommand> fillParameters)
        {
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, storedProcedure, true, CommandTimeout.Default))
                {
                    fillParameters(dbCommand);
                    DACHelper.ExecuteNonQuery(DataContext, db, dbCommand);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        private void Read(string storedProcedure, Action<DbCommand> fillParameters, Action<TypedDataReader> read)
        {
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, storedProcedure, true, CommandTimeout.Default))
                {
                    fillParameters(dbCommand);
                    using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                    {
                        read(dataReader);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        private static void FillValues(DbCommand dbCommand, Group entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Reference", DbType.String, entity.Reference);
            DACHelper.AddCommandParameter(dbCommand, "@Description", DbType.String, entity.Description);
            DACHelper.AddCommandParameter(dbCommand, "@Note", DbType.String, entity.Note);
            DACHelper.AddCommandParameter(dbCommand, "@GroupContainer_ID", DbType.Int64, entity.GroupContainerDbId);
            DACHelper.AddCommandParameter(dbCommand, "@ItemOrder", DbType.Int32, entity.ItemOrder);
        }

        #endregion
    }
}
