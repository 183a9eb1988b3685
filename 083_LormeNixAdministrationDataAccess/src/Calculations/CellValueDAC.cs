namespace LormeNix.Administration.DataAccess.Calculations
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Linq;
    using Infrastructure.DAC;
    using Infrastructure.Entity;
    using Administration.BusinessEntities.Calculations;
    using Microsoft.Practices.EnterpriseLibrary.Data;

    /// <summary>
    /// DataAccess class for BusinessEntities.Calculations.CellValue objects.
    /// </summary>
    public sealed class CellValueDAC : ChildEntityDAC<CellValue>, ISaveBulkChangesDAC<CellValue>
    {
        /// <summary>
        /// The SQL query to get all associated <see cref="CellValue"/>
        /// </summary>
        private const string SelectCellValuesByParent = @"
            SELECT cv.[CellValuesId] AS Id
                ,cv.[LayerId]
                ,cv.[RowId]
                ,cv.[ColumnId]
                ,cv.[CellValue]
                ,cv.[RecordVersion]
            FROM [BusinessMgmt].[CellValues]                cv
               INNER JOIN	[BusinessMgmt].[AxisValues]			avr ON cv.RowID = avr.AxisValuesID
               INNER JOIN	[BusinessMgmt].[AxisDefinitions]	   adr ON avr.AxisDefinitionsId = adr.AxisDefinitionsId
            WHERE adr.[MatricesId]	=	@p_ParentId
            ";

        /// <summary>
        /// The SQL query to get all associated facility cell values
        /// </summary>
        private const string SelectFacilityCellValuesByParent = @"
            SELECT fcv.FacilityCellValuesId AS Id
                ,cv.[LayerId]
                ,cv.[RowId]
                ,cv.[ColumnId]
                ,fcv.[CellValue]
                ,fcv.RecordVersion
            FROM [BusinessMgmt].[FacilityCellValues]		fcv
               INNER JOIN  [BusinessMgmt].[CellValues]         cv    ON fcv.CellValuesId = cv.CellValuesId
               INNER JOIN	[BusinessMgmt].[AxisValues]			avr   ON cv.RowID=avr.AxisValuesID
               INNER JOIN	[BusinessMgmt].[AxisDefinitions]	   adr   ON avr.AxisDefinitionsId = adr.AxisDefinitionsId
               INNER JOIN  [BusinessMgmt].[Matrices]           m     ON m.[MatricesId] = adr.[MatricesId] 
               INNER JOIN  [BusinessMgmt].[FacilityMatrices]   fm    ON fm.[FacilitiesId] = fcv.[FacilitiesId] AND fm.[MatricesId] = m.[MatricesId]
            WHERE fm.[FacilityMatricesId] = @p_ParentId
           ";

        /// <summary>
        /// The SQL statement to use to delete <see cref="CellValue"/>
        /// </summary>
        private const string DeleteStoredProcedureSQL = "[LormeNix].[Del_CellValues]";

        /// <summary>
        /// The SQL statement to use to insert multiple <see cref="CellValue"/>
        /// </summary>
        private const string InsertStoredProc = "[LormeNix].[Insert_CellValues]";

        /// <summary>
        /// The SQL statement to use to update multiple <see cref="CellValue"/>
        /// </summary>
        private const string UpdateStoredProc = "[LormeNix].[Update_CellValues]";

        #region DAC Members

        /// <summary>
        /// Gets the stored procedure name to call when we delete a record
        /// </summary>
        /// <returns>the name of the stored procedure to delete the cell values</returns>
        protected override string DeleteStoredProcedureName => DeleteStoredProcedureSQL;

        /// <summary>
        /// Gets the SQL statement to query for a collection of <see cref="CellValue"/> objects
        /// </summary>
        /// <param name="parentType">The entities parent type</param>
        /// <remarks>
        /// Used only when the SQL statement isn't fixed through the lifetime of the class.
        /// Any override must call the "database.CreateCommand(SqlStmt);" function.
        /// Important! The MUST HAVE overload method FillQueryCommandParams which fills all
        /// parameters should be overridden in derived classes to handle filling CellValue SQL
        /// </remarks>
        /// <returns>The SQL statement to use to query for a <see cref="CellValue"/> collection</returns>
        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            // Passing FacilityMatrix switches to the facility query, where @p_ParentId is a
            // FacilityMatricesId; any other parent type treats @p_ParentId as a MatricesId.
            return parentType == typeof(FacilityMatrix) ? SelectFacilityCellValuesByParent : SelectCellValuesByParent;
        }

        /// <summary>
        /// Gets the SQL statement to use to update a <see cref="CellValue"/>
        /// </summary>
        /// <remarks>
        /// Used only when the SQL statement isn't fixed through the lifetime of the class.
        /// Any override must call the "database.CreateCommand(SqlStmt);" function.
        /// Important! The MUST HAVE overload method FillUpdateCommandParams which fills all
        /// parameters should be overridden in derived classes to handle filling <see cref="CellValue"/> SQL
        /// </remarks>
        /// <returns>The SQL statement to use to update a <see cref="CellValue"/></returns>
        protected override string GetUpdateStatement()
        {
            // Single-row and bulk saves share one update procedure, which receives the whole table
            // of cells in @p_tvpCellValues.
            return UpdateStoredProc;
        }

        /// <summary>
        /// Gets the SQL statement to use to insert a <see cref="CellValue"/>
        /// </summary>
        /// <remarks>
        /// Used only when the SQL statement isn't fixed through the lifetime of the class.
        /// Any override must call the "database.CreateCommand(SqlStmt);" function.
        /// Important! The MUST HAVE overload method FillInsertCommandParams which fills all
        /// parameters should be overridden in derived classes to handle filling <see cref="CellValue"/> SQL
        /// </remarks>
        /// <returns>The SQL statement to use to insert a <see cref="CellValue"/></returns>
        protected override string GetInsertStatement()
        {
            return InsertStoredProc;
        }

        /// <summary>
        /// Stores common insert command parameters needed to save <see cref="CellValue"/>
        /// </summary>
        /// <param name="db">The Database instance</param>
        /// <param name="dbCommand">The Command object to fill</param>
        /// <param name="entity">The <see cref="CellValue"/> to work with</param>
        /// <param name="parentType">The parent entity Type to work with</param>
        /// <param name="parentId">The parent id to work with</param>
        /// <remarks>overridden</remarks>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, CellValue entity, Type parentType, Guid parentId)
        {
        }

        /// <summary>
        /// Stores common insert command parameters needed to save multiple <see cref="CellValue"/>
        /// </summary>
        /// <param name="db">The Database instance</param>
        /// <param name="dbCommand">The Command object to fill</param>
        /// <param name="entities">The <see cref="CellValue"/> collection to work with</param>
        /// <param name="entityParentInfoCollection">The EntityParentInfo collection to identify parent of entities</param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, CellValue[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            // Insert reuses the update table so both procedures receive @p_tvpCellValues with the
            // same shape.
            this.FillUpdateCommandParams(ref db, ref dbCommand, entities);
            // Only the first parent entry is consulted: every cell in one call must share one
            // parent and parent type, and the collection must have at least one entry or indexing
            // throws.
            DACHelper.AddCommandParameter(dbCommand, "@p_IsFacilityLevel", DbType.Boolean, entityParentInfoCollection[0].ParentType == typeof(FacilityMatrix));
            DACHelper.AddCommandParameter(dbCommand, "@p_ParentId", DbType.Guid, entityParentInfoCollection[0].ParentId);
        }

        /// <summary>
        /// Stores common update command parameters needed to save multiple <see cref="CellValue"/>
        /// </summary>
        /// <param name="db">The Database instance</param>
        /// <param name="dbCommand">The Command object to fill</param>
        /// <param name="entities">The <see cref="CellValue"/> collection to work with</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, CellValue[] entities)
        {
            DataTable cellValuesDataTable = CreateDataTable(entities);
            var cellValues = new System.Data.SqlClient.SqlParameter("@p_tvpCellValues", cellValuesDataTable);
            cellValues.SqlDbType = SqlDbType.Structured;
            dbCommand.Parameters.Add(cellValues);
        }

        /// <summary>
        /// Stores common delete command parameters needed to delete multiple <see cref="CellValue"/>
        /// </summary>
        /// <param name="db">The Database instance</param>
        /// <param name="dbCommand">The Command object to fill</param>
        /// <param name="entities">The <see cref="CellValue"/> collections to work with</param>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, CellValue[] entities)
        {
            // Distinct keeps each id once in the table-valued parameter even if the same cell
            // appears twice in the array.
            IEnumerable<Guid> ids = entities.Select(e => e.Id).Distinct();

            DataTable cellValuesIds = DACHelper.CreateDataTableForIdList(ids);

            var cellValues = new System.Data.SqlClient.SqlParameter("@p_tvpCellValueIds", cellValuesIds);
            cellValues.SqlDbType = SqlDbType.Structured;
            dbCommand.Parameters.Add(cellValues);
        }

        /// <summary>
        /// Stores common update command parameters needed to save <see cref="CellValue"/>
        /// </summary>
        /// <param name="db">The Database instance</param>
        /// <param name="dbCommand">The Command object to fill</param>
        /// <param name="entity">The <see cref="CellValue"/> to work with</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, CellValue entity)
        {
        }

        /// <summary>
        /// Creates an instance of <see cref="CellValue" /> from a data reader
        /// </summary>
        /// <param name="dataReader">Data reader to read values from.</param>
        /// <returns>
        /// A newly created instance of CellValue
        /// </returns>
        protected override CellValue CreateEntity(TypedDataReader dataReader)
        {
            // The facility query aliases its own id as Id, so a facility cell is built with the
            // FacilityCellValuesId while layer, row and column come from the base cell.
            return new CellValue(
                dataReader.GetGuid("Id"),
                dataReader.GetGuid("ColumnId"),
                dataReader.GetGuid("RowId"),
                dataReader.GetNullableGuid("LayerId"),
                dataReader.GetString("CellValue"),
                dataReader.GetTimeStamp("RecordVersion"));
        }

        /// <summary>
        /// Fills the <see cref="CellValue"/> query command params.
        /// </summary>
        /// <param name="db">The database object to use</param>
        /// <param name="dbCommand">The command object to fill</param>
        /// <param name="parentType">Type of the parent</param>
        /// <param name="parentId">The parent id for the <see cref="CellValue"/></param>
        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_ParentId", DbType.Guid, parentId);
        }

        #endregion

        #region ISaveBulkChangesDAC Members

        /// <summary>
        /// Insert entities in bulk fashion (i.e. multiple entities get inserted at a time)
        /// </summary>
        /// <param name="entities">The entities to insert.</param>
        /// <param name="entityParentInfoCollection">The entity's parent info collection.</param>
        public void Insert(CellValue[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            this.InsertBulkChanges(entities, entityParentInfoCollection);
        }

        /// <summary>
        /// Update multiple entities at a time.
        /// </summary>
        /// <param name="entities">The entities to update.</param>
        /// <param name="conflictingEntities">Any entities that had a conflict during the save operation.</param>
        /// <returns>A value indicating if there are conflicting entities</returns>
        public bool Update(CellValue[] entities, out IList<CellValue> conflictingEntities)
        {
            return this.UpdateBulkChanges(entities, out conflictingEntities);
        }

        /// <summary>
        /// Delete multiple entities at a time.
        /// </summary>
        /// <param name="entities">The entities to delete.</param>
        /// <returns>A value indicating if there are conflicting entities</returns>
        public bool Delete(CellValue[] entities)
        {
            return this.DeleteBulkChanges(entities);
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// Create a DataTable using the specified one-to-one relationship for cell and value
        /// </summary>
        /// <param name="entities">The cell values.</param>        
        /// <returns>A DataTable from the specified cellValues.</returns>
        private DataTable CreateDataTable(CellValue[] entities)
        {
            DataTable cellValueTable = new DataTable();

            // DataTable column arrangement must be same as in the SQL function [CellValuesType]
            cellValueTable.Columns.Add("[CellValuesID]", typeof(Guid));
            // Column order must follow the SQL type [CellValuesType]; layer comes before column
            // and row here, unlike the CellValue constructor order.
            cellValueTable.Columns.Add("[LayerID]", typeof(Guid));
            cellValueTable.Columns.Add("[ColumnID]", typeof(Guid));
            cellValueTable.Columns.Add("[RowID]", typeof(Guid));
            cellValueTable.Columns.Add("[CellValue]", typeof(String));
            // RecordVersion travels with each row so the update procedure can compare it with the
            // stored version.
            cellValueTable.Columns.Add("[RecordVersion]", typeof(System.Data.SqlTypes.SqlBinary));

            foreach (CellValue cellValue in entities)
            {
                cellValueTable.Rows.Add(
                    cellValue.Id,
                    cellValue.LayerValueId,
                    cellValue.ColumnValueId,
                    cellValue.RowValueId,
                    cellValue.Value,
                    cellValue.TimeStamp);
            }

            return cellValueTable;
        }

        #endregion
    }
}
