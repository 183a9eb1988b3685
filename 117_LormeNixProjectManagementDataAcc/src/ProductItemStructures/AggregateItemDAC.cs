/*
 * Maps item rows to AggregateItem objects and supplies the stored procedure names and table-valued
 * parameters that the base class uses to insert, update and delete items in bulk. Inserts and
 * updates both send the whole entity array as one structured @tvpItems parameter built by
 * ItemDataTableFactory. Deletes send only the distinct database ids. The public bulk methods and
 * the batch-load factory delegate to the base class or to the same row mapping.
 */
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Defaults;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;

namespace LormeNix.ProjectManagement.DataAccess.ProductItemStructures
{
    public sealed class AggregateItemDAC : RootEntitySPDAC<AggregateItem>, ICreateBatchLoadEntityDAC, ISaveBulkChangesDAC<AggregateItem>
    {
        /// <summary>
        /// The key column is read for each entity's Guid and returned by GetIdColumnName.
        /// </summary>
        const string IdColumnName = "ItemsID";
        const string InsertItemStoredProc = "[LormeNix].[Insert_Items]";
        const string UpdateStoredProc = "[LormeNix].[Update_Items]";
        const string DeleteStoredProcedureSql = "[LormeNix].[Del_Items]";

        protected override string DeleteStoredProcedureName => DeleteStoredProcedureSql;

        protected override AggregateItem CreateEntity(TypedDataReader dataReader)
        {
            // DesignStatus is stored as a 16-bit integer and converted through the factory rather
            // than cast directly to the enum.
            var designStatus = ItemDataTableFactory.ConvertDesignStatusDatabaseIntToEnum(dataReader.GetInt16("DesignStatus"));

            // Quantity columns are read as decimal and narrowed to float, so values keep only
            // about seven significant digits; for example, 1234.56789 becomes roughly 1234.568.
            var item = new AggregateItem(dataReader.GetGuid(IdColumnName), dataReader.GetInt64("Items_Id"),
                dataReader.GetString("ItemName"), dataReader.GetByte("itemType"), dataReader.GetString("Description"),
                dataReader.GetString("Note"), (float)dataReader.GetDecimal("UserQuantity"), (float)dataReader.GetDecimal("CalculatedQuantity"),
                (float)dataReader.GetDecimal("WasteQuantity"), dataReader.GetEnum<ManualCostChangeStatus>("IsManualChange"),
                dataReader.GetNullableGuid("ApplicationCategoriesID"), dataReader.GetNullableGuid("SetsID"),
                dataReader.GetGuid("StructuresID"), dataReader.GetGuid("TransactionsID"), dataReader.GetNullableInt64("Sets_ID"),
                dataReader.GetInt64("Structures_ID"), dataReader.GetInt64("Transactions_ID"),
                dataReader.GetNullableGuid("ItemSettingsID"), dataReader.GetNullableGuid("ItemGroupsID"),
                dataReader.GetNullableGuid("MaterialCostCategoriesId"),  dataReader.GetFloat("ActualVolume"),
                dataReader.GetFloat("NominalVolume"), dataReader.GetInt64("CreatedTime"), dataReader.GetTimeStamp("RecordVersion"),
                designStatus,
                dataReader.GetEnum<MarkupCalculationMethod>("MarkupCalculationMethod"), dataReader.GetBoolean("IsSpecialOrder"),
                dataReader.GetBoolean("IsPackageItem"),
                dataReader.GetFloat("Weight"),
                dataReader.GetFloat("ShippingVolume"),
                dataReader.GetGuid("ChangeoverValueId"),
                dataReader.GetBoolean("IsBOMItem"))
            {
                // FormulasId is nullable and is assigned after construction through the
                // initializer, not through the constructor.
                FormulaId = dataReader.GetNullableGuid("FormulasId"),
            };

            return item;
        }
        protected override string GetEntityQueryStatement()
        {
            return null;
        }

        protected override string GetIdColumnName()
        {
            return IdColumnName;
        }

        protected override string GetUpdateStatement()
        {
            return UpdateStoredProc;
        }

        protected override string GetInsertStatement()
        {
            return InsertItemStoredProc;
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, AggregateItem[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            // All entities go into a single table value, so one stored procedure call covers the
            // whole batch; the parent info array is passed along with them.
            var tableValue = ItemDataTableFactory.CreateAggregateItemDataTable(entities, entityParentInfoCollection);
            var tableValueParam = new SqlParameter("@tvpItems", tableValue)
            {
                SqlDbType = SqlDbType.Structured
            };

            dbCommand.Parameters.Add(tableValueParam);
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, AggregateItem[] entities)
        {

            // Updates reuse the insert table layout with no parent info, so both insert and update
            // procedures receive the same @tvpItems shape.
            FillInsertCommandParams(ref db, ref dbCommand, entities, null);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, AggregateItem[] entities)
        {
            // Each entity is expected to carry a database id already; Distinct collapses
            // duplicates, so entities with ids 5, 5 and 7 produce a two-row table holding 5 and 7.
            var itemsIds = entities.Select(e => e.DatabaseId.Value).Distinct();
            var aggregateItemIdTable = DACHelper.CreateDataTableForIdList(itemsIds, "ID");
            // The id list is sent as a structured parameter so that one call deletes every listed
            // item.
            dbCommand.Parameters.Add(new SqlParameter("@ItemIdList", aggregateItemIdTable) { SqlDbType = SqlDbType.Structured });
        }

        #region Implementation of ISaveBulkChangesDAC<AggregateItem>
        public void Insert(AggregateItem[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            InsertBulkChanges(entities, entityParentInfoCollection);
        }

        public bool Update(AggregateItem[] entities, out IList<AggregateItem> conflictingEntities)
        {
            // The base class result and its list of conflicting entities are passed back
            // unchanged.
            return UpdateBulkChanges(entities, out conflictingEntities);
        }

        public bool Delete(AggregateItem[] entities)
        {
            return DeleteBulkChanges(entities);
        }
        #endregion


        /// <summary>
        /// Batch loading gets the same column mapping as regular loads, returned as the BaseEntity
        /// type.
        /// </summary>
        public BaseEntity CreateBatchLoadEntity(TypedDataReader dataReader)
        {
            return CreateEntity(dataReader);
        }
    }
}
