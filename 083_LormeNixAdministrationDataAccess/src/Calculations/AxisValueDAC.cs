using System;
using System.Collections.Generic;
using System.Data;
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;


namespace LormeNix.Administration.DataAccess.Calculations
{
    /// <summary>
    /// Responsible for querying, inserting, updating, and deleting Axis value entities
    /// </summary>
    public sealed class AxisValueDAC : ChildEntityDAC<AxisValue>, ISaveBulkChangesDAC<AxisValue>
    {
        #region Statements

    
        /// <summary>
        /// SQL statement to select availble axis value information from the database
        /// </summary>
        private const string SelectSql = @"
            SELECT
            [AxisValuesId]
            ,av.[AxisDefinitionsId]
            ,[AxisValue]
            ,[AxisOrder]
            ,[SelectionType]
            ,[EntityTypeGroupId]
            ,av.[RecordVersion]
            FROM [BusinessMgmt].[AxisValues] AS av
            INNER JOIN [BusinessMgmt].[AxisDefinitions] AS ad ON av.[AxisDefinitionsId] = ad.[AxisDefinitionsId]
            WHERE [AxisValuesId] = @p_AxisValuesId
            ";

        /// <summary>
        /// SQL statement to query the available axis value record information
        /// </summary>
        private const string SelectAxisValuesByAxisDefinitionId = @"
            SELECT
            [AxisValuesId]
            ,av.[AxisDefinitionsId]
            ,[AxisValue]
            ,[AxisOrder]
            ,[SelectionType]
            ,[EntityTypeGroupId]
            ,av.[RecordVersion]
            FROM [BusinessMgmt].[AxisValues] AS av
            INNER JOIN [BusinessMgmt].[AxisDefinitions] AS ad ON av.[AxisDefinitionsId] = ad.[AxisDefinitionsId]
            WHERE av.[AxisDefinitionsId] = @p_AxisDefinitionsId
            ORDER BY [AxisOrder]
            ";

        /// <summary>
        /// SQL statement to update the axis value information
        /// </summary>
        private const string UpdateSql = @"
            UPDATE [BusinessMgmt].[AxisValues]
            SET 
            [AxisValue] = @p_AxisValue
            ,[AxisOrder] = @p_AxisOrder
             OUTPUT INSERTED.RecordVersion
             WHERE [AxisValuesId] = @p_AxisValuesId
             AND [RecordVersion] = @p_TimeStamp
             ";

        /// <summary>
        /// SQL statement to bulk update the axis value information
        /// </summary>
        private const string UpdateBulkStoredProc = "[LormeNix].[Update_AxisValuesBulk]";

        /// <summary>
        /// SQL statement to bulk insert axis value information
        /// </summary>
        private const string BulkInsertStoredProcedureSql = "[LormeNix].[Insert_AxisValues]";

        /// <summary>
        /// SQL statement to insert new axis value information
        /// </summary>
        private const string InsertSql = @"
                           INSERT INTO [BusinessMgmt].[AxisValues](
                                [AxisValuesID]
                                ,[AxisDefinitionsID]
                                ,[AxisValue]
                                ,[AxisOrder]
                            )
                            OUTPUT INSERTED.RecordVersion
                            VALUES (
                                @p_AxisValuesid
                                ,@p_AxisDefinitionsID
                                ,@p_AxisValue
                                ,@p_AxisOrder)
        ";

        /// <summary>
        /// To delete a axis value
        /// </summary>
        private const string DeleteStoredProcedureSql = "[LormeNix].[Del_AxisValues]";

        /// <summary>
        /// Returns the delete stored procedure
        /// </summary>
        private const string BulkDeleteStoredProcedureSql = "[LormeNix].[Del_AxisValuesByIds]";
        #endregion //Statements


        /// <summary>
        /// Returns the child entity query statement.
        /// </summary>
        protected override string ChildEntityQueryStatement
        {
            // Selects a single axis value by id, joined to its definition for SelectionType and
            // EntityTypeGroupId, which the entity carries but the AxisValues table does not.
            get { return SelectSql; }
        }

        protected override string DeleteStoredProcedureName
        {
            get { return DeleteStoredProcedureSql; }
        }

        /// <summary>
        /// sql string for querying an collection of entities from a database.
        /// </summary>
        /// <param name="parentType">The parent type that owns this child entity.</param>
        /// <returns>string</returns>
        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            // The same query is used whatever the parent type, since axis values only belong to
            // axis definitions. Rows are ordered by AxisOrder so items load in display order.
            return SelectAxisValuesByAxisDefinitionId;
        }


        /// <summary>
        /// SQL statement to update the available axis value record information
        /// </summary>
        /// <returns>Update statement</returns>
        protected override string GetUpdateStatement()
        {
            // The update only matches when RecordVersion equals @p_TimeStamp. If another write
            // changed the row, no row is updated and no new version is returned, which is how a
            // concurrency conflict shows.
            return UpdateSql;
        }

        /// <summary>
        /// SQL statement to update the axis value records in bulk
        /// </summary>
        /// <param name="entities">collection of AxisValue entities to update</param>
        /// <returns>Bulk udpate</returns>
        protected override string GetUpdateStatement(AxisValue[] entities)
        {
            return UpdateBulkStoredProc;
        }
        /// <summary>
        /// SQL statement to insert new AxixValue records
        /// </summary>
        /// <returns>Insert statement</returns>
        protected override string GetInsertStatement()
        {
            // OUTPUT INSERTED.RecordVersion returns the new row version so the entity can be kept
            // in step without another query.
            return InsertSql;
        }

        /// <summary>
        /// SQL statement to bulk insert  new AxixValue records
        /// </summary>
        /// <param name="entities">collection of AxisValue entities to insert </param>
        /// <returns>Bulk insert</returns>
        protected override string GetInsertStatement(AxisValue[] entities)
        {
            return BulkInsertStoredProcedureSql;
        }

        /// <summary>
        /// Insert of new Child AxisValue into the database
        /// </summary>
        /// <param name="db">the database connection being used</param>
        /// <param name="dbCommand">the command being used</param>
        /// <param name="entity">the AxisValue entity</param>
        /// <param name="parentType">Type of parent being insert</param>
        /// <param name="parentId">Id of parent entity being inserted</param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, AxisValue entity, Type parentType, Guid parentId)
        {
            // The insert reuses the update parameters, which include @p_TimeStamp. The insert text
            // does not reference it, and a new entity's timestamp may be null.
            DACHelper.AddCommandParameter(dbCommand, "@p_AxisDefinitionsId", DbType.Guid, parentId);
            FillUpdateCommandParams(ref db, ref dbCommand, entity);
        }


        /// <summary>
        /// Insert of collection of new Child AxisValues into the database
        /// </summary>
        /// <param name="db">the database connection being used</param>
        /// <param name="dbCommand">the command being used</param>
        /// <param name="entities">collection of AxisValue being inserted</param>
        /// <param name="entityParentInfoCollection">associated parent info for each entity being inserted</param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, AxisValue[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            // The axis values go to the procedure as a single table-valued parameter, so the
            // entities and parent info must line up index by index in the factory.
            DataTable dataTable = AxisValueDataTableFactory.CreateDataTable(entities, entityParentInfoCollection);
            SqlParameter parameter = new SqlParameter("@tvpAxisValues", dataTable)
            {
                SqlDbType = SqlDbType.Structured
            };

            dbCommand.Parameters.Add(parameter);
        }

       
        /// <summary>
        /// Update of Child AxisValues into the database
        /// </summary>
        /// <param name="db">the database connection being used</param>
        /// <param name="dbCommand">the command being used</param>
        /// <param name="entity">The AxisValue to be updated.</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, AxisValue entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_AxisValuesId", DbType.Guid, entity.Id);
            // Parameter names are matched by name, so the same set serves both the insert and
            // update statements.
            DACHelper.AddCommandParameter(dbCommand, "@p_AxisValue", DbType.String, entity.Value);
            DACHelper.AddCommandParameter(dbCommand, "@p_AxisOrder", DbType.Int32, entity.ItemOrder);
            DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
        }

        /// <summary>
        /// Add parameters to database command for updating a collection of entities.
        /// </summary>
        /// <param name="db">Action's master database</param>
        /// <param name="dbCommand">Command with which the action will be performed</param>
        /// <param name="entities">Collection of AxisValue's to be updated</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, AxisValue[] entities)
        {
            // The bulk update sends the same table-valued parameter as the bulk insert. Passing
            // null parent info means the factory gets no parents to match, so the update procedure
            // is assumed not to need definition ids.
            FillInsertCommandParams(ref db, ref dbCommand, entities, null);
        }

        #region Load Methods
        /// <summary>
        /// The createEntity method.
        /// </summary>
        /// <param name="dataReader">The data reader.</param>
        /// <returns>The created instance of the object.</returns>
        protected override AxisValue CreateEntity(TypedDataReader dataReader)
        {
            // SelectionType and EntityTypeGroupId come from the joined definition; they are read
            // as nullable because the definition row may have no value for them.
            return new AxisValue(
                dataReader.GetGuid("AxisValuesId"),
                dataReader.GetString("AxisValue"),
                dataReader.GetInt32("AxisOrder"),
                dataReader.GetNullableEnum<AxisSelectionType>("SelectionType"),
                dataReader.GetNullableGuid("EntityTypeGroupId"),
                dataReader.GetTimeStamp("RecordVersion"));
        }


        /// <summary>
        /// Pass to method the childe entity query on.
        /// </summary>
        /// <param name="db">the Database object being queried</param>
        /// <param name="dbCommand">the Command Object being executed</param>
        /// <param name="id">the Id of the child Entity to query on</param>
        protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_AxisValuesID", DbType.Guid, id);
        }

        /// <summary>
        /// Pass to method the query on.
        /// </summary>
        /// <param name="db">the Database object being queried</param>
        /// <param name="dbCommand">the Command Object being executed</param>
        /// <param name="parentType">The Type to associate with the items to be returned.</param>
        /// <param name="parentId">the Id of the Entity to query on</param>
        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_AxisDefinitionsId", DbType.Guid, parentId);
        }
        #endregion Load Methods

        #region Delete Methods
        /// <summary>
        /// The fill delete command parameters method.
        /// </summary>
        /// <param name="db">The database object.</param>
        /// <param name="dbCommand">The database command object.</param>
        /// <param name="id">The entity's database GUID identifier.</param>
        /// <param name="timeStamp">The record version timestamp for the entity.</param>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            // The single delete procedure takes the row version so it can refuse to delete a row
            // changed since it was loaded.
            DACHelper.AddCommandParameter(dbCommand, "@AxisValuesID", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// The fill delete command parameters method in bulk.
        /// </summary>
        /// <param name="db">The database object.</param>
        /// <param name="dbCommand">The database command object.</param>
        /// <param name="entities">collection of AxisValue to delete</param>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, AxisValue[] entities)
        {
            // Only the Guids are sent to the bulk delete, with no row versions, so bulk deletes do
            // not make the per-row version check that single deletes make.
            DataTable idTable = DACHelper.CreateDataTableForIdList(entities.Select(e=> e.Id));

            var parameter = new SqlParameter("@tvpAxisValueIds", idTable) { SqlDbType = SqlDbType.Structured };
            dbCommand.Parameters.Add(parameter);
        }


        /// <summary>
        /// Determines the correct delete stored procedure to use
        /// </summary>
        /// <returns>bulk delete procedure</returns>
        protected override string GetDeleteStoredProcedureName(BaseEntity[] entity)
        {
            // The bulk delete procedure is returned whatever the entities are, even for a
            // one-element array.
            return BulkDeleteStoredProcedureSql;
        }
        #endregion Delete Methods


        /// <summary>
        /// Inserts a collection of entities with the given parent.
        /// </summary>
        /// <param name="entities">Entities being inserted</param>
        /// <param name="entityParentInfoCollection">EntityParentInfo collection with which to insert the entity</param>
        public void Insert(AxisValue[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            InsertBulkChanges(entities, entityParentInfoCollection);
        }

        /// <summary>
        /// Updates a collection of entities of generic type T
        /// </summary>
        /// <param name="entities">Entities being updated</param>
        /// <param name="conflictingEntities">Conflicting entities after update (returns only if failed due to concurrency)</param>
        /// <returns>Indicates whether update succeeded</returns>
        public bool Update(AxisValue[] entities, out IList<AxisValue> conflictingEntities)
        {
            // On a concurrency failure this returns false and fills conflictingEntities with the
            // rows that could not be updated.
            return UpdateBulkChanges(entities, out conflictingEntities);
        }

        /// <summary>
        /// Deletes a collection of entities of generic type T
        /// </summary>
        /// <param name="entities">Entities being deleted</param>
        /// <returns>Indicates whether delete succeeded</returns>
        public bool Delete(AxisValue[] entities)
        {
            return DeleteBulkChanges(entities);
        }
    }
}
//     END OF CLASS
