namespace LormeNix.Administration.DataAccess.Calculations
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Data.SqlTypes;
    using System.Linq;
    using Infrastructure.DAC;
    using Infrastructure.Entity;
    using BusinessEntities.Calculations;
    using Microsoft.Practices.EnterpriseLibrary.Data;

    /// <summary>
    /// DataAccess class for BusinessEntities.Calculations.AxisDefinition objects.
    /// </summary>
    public sealed class AxisDefinitionDAC : RootEntityDAC<AxisDefinition>, ISaveBulkChangesDAC<AxisDefinition>
    {
        /// <summary>
        /// The SQL to delete associated entities
        /// </summary>
        private const string DeleteSql = "[LormeNix].[Del_AxisDefinitionsByIds]";

        /// <summary>
        /// The SQL to select one <see cref="AxisDefinition"/>
        /// </summary>
        private const string SelectSql = @"
            SELECT
            [AxisDefinitionsId]
            ,[MatricesId]
            ,[AxisTitle]
            ,[AxisType]
            ,[DataType]
            ,[SelectionType]
            ,[EntityTypeGroupId]
            ,[RangeType]
            ,[RecordVersion]
            FROM [BusinessMgmt].[AxisDefinitions]
            WHERE [AxisDefinitionsId] = @p_AxisDefinitionsId
            ";

        /// <summary>
        /// The SQL to select multiple <see cref="AxisDefinition"/> instances by matrix ID
        /// </summary>
        private const string SelectAxisDefinitionsByMatrixId = @"
            SELECT
            [AxisDefinitionsId]
            ,[MatricesId]
            ,[DataType]
            ,[AxisType]
            ,[AxisTitle]
            ,[SelectionType]
            ,[EntityTypeGroupId]
            ,[RangeType]
            ,[RecordVersion]
            FROM [BusinessMgmt].[AxisDefinitions]
            WHERE [MatricesId] = @p_MatricesId
            ";

        /// <summary>
        /// The SQL to select only the guids for <see cref="AxisDefinition"/> instances by parent id
        /// </summary>
        private const string SelectAxisDefinitionsIdsByMatrixIdSql = @"
            SELECT
                [AxisDefinitionsId]
            FROM [BusinessMgmt].[AxisDefinitions]
            WHERE [MatricesId] = @p_MatricesId
            ";

        /// <summary>
        /// The SQL to update an existing <see cref="AxisDefinition"/>
        /// </summary>
        private const string UpdateSql = @"
            UPDATE [BusinessMgmt].[AxisDefinitions]
            SET 
            [DataType] = @p_DataType
            ,[AxisTitle] = @p_AxisTitle
            ,[SelectionType] = @p_SelectionType
            ,[EntityTypeGroupId] = @p_EntityTypeGroupId
            ,[RangeType] = @p_RangeType
             OUTPUT INSERTED.RecordVersion
             WHERE [AxisDefinitionsId] = @p_AxisDefinitionsId
             AND [RecordVersion] = @p_TimeStamp";

        /// <summary>
        /// The SQL to update <see cref="AxisDefinition"/> instances in bulk
        /// </summary>
        private const string UpdateBulkStoredProc = "[LormeNix].[Update_AxisDefinitionsBulk]";

        /// <summary>
        /// The SQL to insert a new <see cref="AxisDefinition"/>
        /// </summary>
        private const string InsertSql = @"
                           INSERT INTO [BusinessMgmt].[AxisDefinitions](
                                [AxisDefinitionsID]
                                ,[MatricesID]
                                ,[DataType]
                                ,[AxisType]
                                ,[AxisTitle]
                                ,[SelectionType]
                                ,[EntityTypeGroupId]
                                ,[RangeType]
                            )
                            OUTPUT INSERTED.RecordVersion
                            VALUES (
                                @p_AxisDefinitionsid
                                ,@p_MatricesID
                                ,@p_DataType
                                ,@p_AxisType
                                ,@p_AxisTitle
                                ,@p_SelectionType
                                ,@p_EntityTypeGroupId
                                ,@p_RangeType)
        ";

        /// <summary>
        /// The SQL to insert new <see cref="AxisDefinition"/> instances in bulk
        /// </summary>
        private const string BulkInsertStoredProcSql = "[LormeNix].[Insert_AxisDefinitions]";

        /// <summary>
        /// Gets the stored procedure name to call when we delete a record
        /// </summary>
        /// <remarks>MUST be overridden in derived classes</remarks>
        /// <returns>the name of the stored procedure to delete the entity</returns>
        protected override string DeleteStoredProcedureName => "[LormeNix].[Del_AxisDefinitions]";

        /// <summary>
        /// Gets the name of the ID column for AxisDefinition
        /// </summary>
        /// <remarks>MUST be overridden in derived classes</remarks>
        /// <returns>the name of the column used for an ID lookup</returns>
        protected override string GetIdColumnName()
        {
            // The name must match the ID column in every select here, because the base class looks
            // up entities by this column and the selects return it unaliased as AxisDefinitionsId.
            return "AxisDefinitionsId";
        }

        /// <summary>
        /// Gets the SQL statement to use to query for an <see cref="AxisDefinition"/> Guid collection
        /// </summary>
        /// <param name="parentType">The entities parent type</param>
        /// <remarks>
        /// Used only when the SQL statement isn't fixed through the lifetime of the class.
        /// Any override must call the "database.CreateCommand(SqlStmt);" function.
        /// Important! The MUST HAVE overload method FillIdsQueryCommandParams which fills all
        /// parameters should be overridden in derived classes to handle filling AxisDefinition SQL
        /// </remarks>
        /// <returns>The SQL statement to use to query for an <see cref="AxisDefinition"/> collection</returns>
        protected override string GetIdsQueryStatement(Type parentType)
        {
            // The parent type is ignored: axis definitions only hang off a matrix, so the parent
            // id is always bound to @p_MatricesId by FillIdsQueryCommandParams.
            return SelectAxisDefinitionsIdsByMatrixIdSql;
        }

        /// <summary>
        /// Gets the SQL statement to query for a single <see cref="AxisDefinition"/> object
        /// </summary>
        /// <remarks>Used only when the SQL statement isn't fixed through the lifetime of the class</remarks>
        /// <returns>The SQL statement to use to query for an <see cref="AxisDefinition"/></returns>
        protected override string GetEntityQueryStatement()
        {
            // The single-entity select keys on @p_AxisDefinitionsId, which
            // FillEntityQueryCommandParams supplies; SQL Server compares parameter names without
            // regard to case, so the differing casing there still binds.
            return SelectSql;
        }

        /// <summary>
        /// Gets the SQL statement to use to update an <see cref="AxisDefinition"/>
        /// </summary>
        /// <returns>The SQL statement to use to update an <see cref="AxisDefinition"/></returns>
        /// <remarks>
        /// Used only when the SQL statement isn't fixed through the lifetime of the class.
        /// Any override must call the "database.CreateCommand(SqlStmt);" function.
        /// Important! The MUST HAVE overload method FillUpdateCommandParams which fills all
        /// parameters should be overridden in derived classes to handle filling <see cref="AxisDefinition"/> SQL
        /// </remarks>
        protected override string GetUpdateStatement()
        {
            // The update matches on both the id and @p_TimeStamp, so a row changed since it was
            // read updates nothing and OUTPUT returns no RecordVersion; the base class can read
            // that empty result as a concurrency conflict.
            return UpdateSql;
        }

        /// <summary>
        /// Gets the SQL statement to use to update instances in bulk
        /// </summary>
        /// <param name="entities">The <see cref="AxisDefinition"/> instances to update</param>
        /// <returns>The SQL statement to use to update instances in bulk</returns>
        /// <remarks>
        /// Used only when the SQL statement isn't fixed through the lifetime of the class.
        /// Any override must call the "database.CreateCommand(updatedSql);" function.
        /// Important! The MUST HAVE overload method FillUpdateCommandParams which fills all
        /// parameters should be overridden in derived classes to handle filling AxisDefinition SQL
        /// </remarks>
        protected override string GetUpdateStatement(AxisDefinition[] entities)
        {
            // The bulk update goes through a stored procedure that receives the same table-valued
            // parameter as the bulk insert, filled by FillUpdateCommandParams for arrays.
            return AxisDefinitionDAC.UpdateBulkStoredProc;
        }

        /// <summary>
        /// Gets the SQL statement to use to insert an <see cref="AxisDefinition"/>
        /// </summary>
        /// <remarks>
        /// Used only when the SQL statement isn't fixed through the lifetime of the class.
        /// Any override must call the "database.CreateCommand(SqlStmt);" function.
        /// Important! The MUST HAVE overload method FillInsertCommandParams which fills all
        /// parameters should be overridden in derived classes to handle filling <see cref="AxisDefinition"/> SQL
        /// </remarks>
        /// <returns>The SQL statement to use to Insert an <see cref="AxisDefinition"/></returns>
        protected override string GetInsertStatement()
        {
            // OUTPUT INSERTED.RecordVersion hands back the row version the server generated, so
            // the caller can hold the value needed for a later optimistic update.
            return AxisDefinitionDAC.InsertSql;
        }

        /// <summary>
        /// Gets the SQL statement to use to insert list of <see cref="AxisDefinition"/>
        /// </summary>
        /// <param name="entities">The <see cref="AxisDefinition"/> instances to insert.</param>
        /// <remarks>
        /// Used only when the SQL statement isn't fixed through the lifetime of the class.
        /// Any override must call the "database.CreateCommand(SqlStmt);" function.
        /// Important! The MUST HAVE overload method FillInsertCommandParams which fills all
        /// parameters should be overridden in derived classes to handle filling AxisDefinition SQL
        /// </remarks>
        /// <returns>The SQL statement to use to Insert<see cref="AxisDefinition"/> collection</returns>
        protected override string GetInsertStatement(AxisDefinition[] entities)
        {
            // Each entity becomes one row of @tvpAxisDefinitions, so one round trip inserts the
            // whole array.
            return BulkInsertStoredProcSql;
        }

        /// <summary>
        /// Gets the SQL statement to use to delete an <see cref="AxisDefinition"/>
        /// </summary>
        /// <param name="entities">the list of <see cref="AxisDefinition"/> to use in the statement determination</param>
        /// <returns>The SQL statement to use</returns>
        protected override string GetDeleteStoredProcedureName(BaseEntity[] entities)
        {
            // This is the bulk delete procedure taking a table of ids; it differs from
            // DeleteStoredProcedureName, which deletes one row by id and time stamp.
            return AxisDefinitionDAC.DeleteSql;
        }

        /// <summary>
        /// Gets the SQL statement to query all <see cref="AxisDefinition"/> instances of a parent
        /// </summary>
        /// <param name="parentType">The Parent type.</param>
        /// <returns>The SQL statement to query all <see cref="AxisDefinition"/> instances of a parent</returns>
        public override string GetAllItemsStatement(Type parentType)
        {
            // Like the ids query, this ignores the parent type and always filters by matrix.
            return SelectAxisDefinitionsByMatrixId;
        }

        /// <summary>
        /// Stores common insert command parameters needed to save <see cref="AxisDefinition"/>
        /// </summary>
        /// <param name="db">The Database instance</param>
        /// <param name="dbCommand">The Command object to fill</param>
        /// <param name="entity">The <see cref="AxisDefinition"/> to work with</param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, AxisDefinition entity)
        {
            // Reusing the update parameters adds @p_TimeStamp and the id too; the insert statement
            // does not reference @p_TimeStamp, and only MatricesId has to be added for the insert.
            this.FillUpdateCommandParams(ref db, ref dbCommand, entity);
            DACHelper.AddCommandParameter(dbCommand, "@p_MatricesId", DbType.Guid, entity.MatricesId);
        }

        /// <summary>
        /// Stores common insert command parameters needed to save multiple <see cref="AxisDefinition"/>
        /// </summary>
        /// <param name="db">The Database instance</param>
        /// <param name="dbCommand">The Command object to fill</param>
        /// <param name="entities">The <see cref="AxisDefinition"/> collection to work with</param>
        /// <param name="entityParentInfoCollection">The EntityParentInfo collection for identify parent of entities</param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, AxisDefinition[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            // The column order of this table must match the table type the stored procedure
            // expects, because table-valued parameters bind by position.
            DataTable axisDefinitionTable = AxisDefinitionDataTableFactory.CreateDataTable(entities);
            SqlParameter axisDefinition = new SqlParameter("@tvpAxisDefinitions", axisDefinitionTable)
            {
                SqlDbType = SqlDbType.Structured
            };
            // SqlDbType.Structured is what makes ADO.NET send the DataTable as a table-valued
            // parameter rather than a scalar.
            dbCommand.Parameters.Add(axisDefinition);
        }

        /// <summary>
        /// Stores common delete command parameters needed to delete multiple <see cref="AxisDefinition"/>
        /// </summary>
        /// <param name="db">The Database instance</param>
        /// <param name="dbCommand">The Command object to fill</param>
        /// <param name="entities">The <see cref="AxisDefinition"/> collection to work with</param>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, AxisDefinition[] entities)
        {
            // An empty array yields an empty id table, so the procedure is called with no rows to
            // delete.
            DataTable axisDefinitionIds = DACHelper.CreateDataTableForIdList(entities.Select(e => e.Id));

            SqlParameter axisDefinitionsIdParameter = new SqlParameter("@tvpAxisDefinitionIds", axisDefinitionIds);
            axisDefinitionsIdParameter.SqlDbType = SqlDbType.Structured;
            dbCommand.Parameters.Add(axisDefinitionsIdParameter);
        }

        /// <summary>
        /// Stores common update command parameters needed to save <see cref="AxisDefinition"/>
        /// </summary>
        /// <param name="db">The Database instance</param>
        /// <param name="dbCommand">The Command object to fill</param>
        /// <param name="entity">The <see cref="AxisDefinition"/> to work with</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, AxisDefinition entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_AxisDefinitionsId", DbType.Guid, entity.Id);
            // Enum values are sent as Byte, so the enum members stored in these columns must fit 0
            // to 255.
            DACHelper.AddCommandParameter(dbCommand, "@p_DataType", DbType.Byte, entity.DataType);
            DACHelper.AddCommandParameter(dbCommand, "@p_AxisType", DbType.Byte, entity.AxisType);
            DACHelper.AddCommandParameter(dbCommand, "@p_AxisTitle", DbType.String, entity.AxisTitle);
            DACHelper.AddCommandParameter(dbCommand, "@p_SelectionType", DbType.Byte, entity.SelectionType);
            DACHelper.AddCommandParameter(dbCommand, "@p_EntityTypeGroupId", DbType.Guid, entity.EntityTypeGroupID);
            DACHelper.AddCommandParameter(dbCommand, "@p_RangeType", DbType.Byte, entity.RangeType);
            // The row version read with the entity; a stale value makes the update's WHERE clause
            // match no row.
            DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
        }

        /// <summary>
        /// Stores common update command parameters needed to save multiple <see cref="AxisDefinition"/>
        /// </summary>
        /// <param name="db">The Database instance</param>
        /// <param name="dbCommand">The Command object to fill</param>
        /// <param name="entities">The <see cref="AxisDefinition"/> collection to work with</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, AxisDefinition[] entities)
        {
            // Bulk update shares the insert table builder; passing null for the parent info is
            // enough because that builder never reads it.
            FillInsertCommandParams(ref db, ref dbCommand, entities, null);
        }

        /// <summary>
        /// Stores common delete command parameters needed to delete single <see cref="AxisDefinition"/>
        /// </summary>
        /// <param name="db">The Database instance</param>
        /// <param name="dbCommand">The Command object to fill</param>
        /// <param name="id">The <see cref="AxisDefinition"/> id to work with</param>
        /// <param name="timeStamp">The time stamp to work with</param>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            // These names are the parameters of the single-row delete procedure, without the p_
            // prefix used in the SQL text above.
            DACHelper.AddCommandParameter(dbCommand, "@AxisDefinitionsID", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// Creates an instance of <see cref="AxisDefinition" /> from a data reader
        /// </summary>
        /// <param name="dataReader">Data reader to read values from.</param>
        /// <returns>
        /// A newly created instance of AxisDefinition
        /// </returns>
        protected override AxisDefinition CreateEntity(TypedDataReader dataReader)
        {
            // Columns are read by name, so the differing column order between SelectSql and the
            // matrix select does not matter here.
            return new AxisDefinition(
                dataReader.GetGuid("AxisDefinitionsId"),
                dataReader.GetGuid("MatricesId"),
                dataReader.GetString("AxisTitle"),
                dataReader.GetEnum<AxisType>("AxisType"),
                dataReader.GetEnum<AxisDataType>("DataType"),
                dataReader.GetNullableEnum<AxisSelectionType>("SelectionType"),
                dataReader.GetNullableGuid("EntityTypeGroupId"),
                dataReader.GetEnum<AxisRangeType>("RangeType"),
                dataReader.GetTimeStamp("RecordVersion"));
        }

        /// <summary>
        /// Fills the AxisDefinition Ids query command params.
        /// </summary>
        /// <param name="db">The database object to use</param>
        /// <param name="dbCommand">The command object to fill</param>
        /// <param name="parentType">The parent type for the AxisDefinition</param>
        /// <param name="parentId">The parent id for the AxisDefinition</param>
        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            // parentId is always taken as a matrix id, matching the WHERE clause of the ids query.
            DACHelper.AddCommandParameter(dbCommand, "@p_MatricesId", DbType.Guid, parentId);
        }

        /// <summary>
        /// Fills the AxisDefinition entity query command params.
        /// </summary>
        /// <param name="db">The database object to use</param>
        /// <param name="dbCommand">The command object to fill</param>
        /// <param name="id">The id for the AxisDefinition</param>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_AxisDefinitionsID", DbType.Guid, id);
        }

        #region ISaveBulkChangesDAC<AxisDefinition> Members

        /// <summary>
        /// Inserts the specified list of entities.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <param name="entityParentInfoCollection">The entityParentInfoCollection to idnetify the parent of entities</param>
        public void Insert(AxisDefinition[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            this.InsertBulkChanges(entities, entityParentInfoCollection);
        }

        /// <summary>
        /// Updates the specified list of entities.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <param name="conflictingEntities">The Conflicting entities.</param>
        /// <returns>True if persisted otherwise false</returns>
        public bool Update(AxisDefinition[] entities, out IList<AxisDefinition> conflictingEntities)
        {
            return this.UpdateBulkChanges(entities, out conflictingEntities);
        }

        /// <summary>
        /// Deletes the specified list of entities.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <returns>True if persisted otherwise false</returns>
        public bool Delete(AxisDefinition[] entities)
        {
            return this.DeleteBulkChanges(entities);
        }

        #endregion
    }
}
