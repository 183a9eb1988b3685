/*
 * Maps framing model reference rows to and from the database for the generic stored-procedure base
 * class, which calls back into these overrides for procedure names, the id column, parameters and
 * entity construction. CreateEntity turns each result row into a FramingModelReference. A single
 * reference is looked up by its database id, and the references of an item are listed by that
 * item's database id. Inserts and updates both send all entities in one table-valued parameter
 * built by CreateDataTable, and deletes send a list of id and database-id pairs. The public
 * Insert, Update and Delete methods only forward to the inherited bulk-change helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.DataAccess.ProductItemStructures
{
    #region FramingModelReferenceDAC

    /// <summary>
    /// Data access class for framing model references of items.
    /// </summary>
    /// <seealso cref="RootEntitySPDAC{FramingModelReference}"/>
    /// <seealso cref="IChildrenOfMasterContainerDAC"/>
    /// <seealso cref="IEntityCreator"/>
    /// <seealso cref="ISaveBulkChangesDAC{FramingModelReference}"/>
    public sealed class FramingModelReferenceDAC : RootEntitySPDAC<FramingModelReference>, IChildrenOfMasterContainerDAC, IEntityCreator, ISaveBulkChangesDAC<FramingModelReference>
    {
        private const string GetItemModelEntitiesStoredProc = "EXEC [LormeNix].[Get_ItemModelEntitiesForTransactions]  @Transactions_Id";
        private const string GetFramingModelReferenceByItemsIdSql = "[LormeNix].[Get_ItemModelEntitiesIdsByItemsId]";
        private const string UpdateStoredProcedure = "[LormeNix].[Update_ItemModelEntities]";
        private const string InsertStoredProcedure = "[LormeNix].[Insert_ItemModelEntities]";
        private const string DeleteStoredProcedure = "[LormeNix].[Del_ItemModelEntities]";
        private const string GetEntitiesQueryStatement = "[LormeNix].[Get_ItemModelEntitiesById]";

        protected override string DeleteStoredProcedureName => DeleteStoredProcedure;

        /// <summary>
        /// Builds one entity from the current reader row, so the column names must match what the
        /// query procedures return. Narrower database types are widened here: the float length
        /// becomes double?, the byte ply count becomes int?, and the Int16 quantity becomes int, so
        /// a stored quantity of 3 arrives as the int 3.
        /// </summary>
        protected override FramingModelReference CreateEntity(TypedDataReader dataReader)
        {
            var databaseId = dataReader.GetInt64("ItemModelEntities_ID");
            var id = dataReader.GetGuid("ItemModelEntitiesID");
            var itemsId = dataReader.GetGuid("ItemsID");
            var itemsDbId = dataReader.GetInt64("Items_ID");
            var modelEntitiesId = dataReader.GetGuid("ModelEntitiesID");
            var length = (double?)dataReader.GetNullableFloat("ModelEntitiesLength");
            var entitiesPlies = (int?)dataReader.GetNullableByte("ModelEntitiesPlies");
            var quantity = (int)dataReader.GetInt16("Quantity");
            var timeStamp = dataReader.GetTimeStamp("RecordVersion");
            var name = dataReader.GetString("ModelEntitiesLevelName");
            var wallModelId = dataReader.GetNullableGuid("ParentWallModelId");

            var framingModelReference = new FramingModelReference(databaseId, id, itemsId, itemsDbId, modelEntitiesId, length, entitiesPlies, quantity, timeStamp, name, wallModelId);
            return framingModelReference;
        }

        protected override string GetEntityQueryStatement()
        {
            return GetEntitiesQueryStatement;
        }

        protected override string GetIdsQueryStatement(Type parentType)
        {
            return GetFramingModelReferenceByItemsIdSql;
        }

        protected override string GetIdColumnName()
        {
            return "ItemModelEntitiesID";
        }

        protected override string GetUpdateStatement()
        {
            return UpdateStoredProcedure;
        }
        protected override string GetInsertStatement()
        {
            return InsertStoredProcedure;
        }

        /// <summary>
        /// Single-entity lookups are keyed by the long database id, not by the Guid id.
        /// </summary>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, long databaseId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@ItemModelEntities_Id", DbType.Int64, databaseId);
        }

        /// <summary>
        /// The parent type is ignored, so children are always selected by the owning item's
        /// database id.
        /// </summary>
        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, long parentDbId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Items_Id", DbType.Int64, parentDbId);
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, FramingModelReference[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            var tvp = CreateDataTable(entities, entityParentInfoCollection);
            var sqlParameter = new SqlParameter("@tvpItemModelEntities", tvp) { SqlDbType = SqlDbType.Structured };
            dbCommand.Parameters.Add(sqlParameter);
        }

        /// <summary>
        /// Updates reuse the insert table shape; passing null parent info leaves each entity's
        /// ItemsDbId as it already is.
        /// </summary>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, FramingModelReference[] entities)
        {
            FillInsertCommandParams(ref db, ref dbCommand, entities, null);
        }

        /// <summary>
        /// Rows.Add takes its values by position, so the order of values in the loop must match the
        /// column order declared here.
        /// </summary>
        private DataTable CreateDataTable(FramingModelReference[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            var tvp = new DataTable();
            tvp.Columns.Add("ItemModelEntities_Id", typeof(long));
            tvp.Columns.Add("ItemModelEntitiesId", typeof(Guid));
            tvp.Columns.Add("Items_Id", typeof(long));
            tvp.Columns.Add("ModelEntitiesId", typeof(Guid));
            tvp.Columns.Add("ModelEntitiesLength", typeof(float));
            tvp.Columns.Add("ModelEntitiesPlies", typeof(int));
            tvp.Columns.Add("Quantity", typeof(int));
            tvp.Columns.Add("RecordVersion", typeof(System.Data.SqlTypes.SqlBinary));
            tvp.Columns.Add("ModelEntitiesLevelName", typeof(string));
            tvp.Columns.Add("ParentWallModelId", typeof(Guid));
            foreach (var entity in entities)
            {
                // When parent info is given, every entity must have a matching entry, because
                // First throws when none matches. A ParentDbId found there overwrites the entity's
                // own ItemsDbId before its row is written; for example, an entry with ParentDbId
                // 42 makes the row's Items_Id 42. This changes the entity object itself, not only
                // the row.
                if (entityParentInfoCollection != null)
                {
                    var createInfo = entityParentInfoCollection.First(e => e.EntityId == entity.Id);
                    if (createInfo != null)
                    {
                        if (createInfo.ParentDbId.HasValue)
                        {
                            entity.ItemsDbId = createInfo.ParentDbId.Value;
                        }
                    }
                }
                tvp.Rows.Add(entity.DatabaseId, entity.Id, entity.ItemsDbId, entity.ModelEntitiesId, entity.ModelEntitiesLength, entity.ModelEntitiesPlies, entity.Quantity, entity.TimeStamp, entity.ModelEntitiesLevelName, entity.ParentWallModelId);
            }
            return tvp;
        }

        /// <summary>
        /// Each entity's Guid id is paired with its database id; every entity must already have a
        /// DatabaseId, since .Value is read unconditionally.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, FramingModelReference[] entities)
        {
            var tvp = DACHelper.CreateDataTableForIdDbIdList(entities.Select(e => new KeyValuePair<Guid, long>(e.Id, e.DatabaseId.Value)).ToArray());
            var sqlParameter = new SqlParameter("@ItemModelEntitiesIDList", tvp) { SqlDbType = SqlDbType.Structured };
            dbCommand.Parameters.Add(sqlParameter);
        }

        /// <summary>
        /// The master container type is only checked for null; every non-null type gets the same
        /// transaction-based statement.
        /// </summary>
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            if (masterContainerType == null)
            {
                throw new ArgumentNullException("Master container type can't be null!");
            }

            return GetItemModelEntitiesStoredProc;
        }

        public void Insert(FramingModelReference[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            InsertBulkChanges(entities, entityParentInfoCollection);
        }

        /// <summary>
        /// Update passes back the base helper's result and its conflicting-entities list unchanged.
        /// </summary>
        public bool Update(FramingModelReference[] entities, out IList<FramingModelReference> conflictingEntities)
        {
            return UpdateBulkChanges(entities, out conflictingEntities);
        }

        public bool Delete(FramingModelReference[] entities)
        {
            return DeleteBulkChanges(entities);
        }
    }

    #endregion FramingModelReferenceDAC
}
