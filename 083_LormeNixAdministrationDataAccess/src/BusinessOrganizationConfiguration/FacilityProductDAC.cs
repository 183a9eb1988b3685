using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;


namespace  LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration
{
    /// <summary>
    ///  Data access component for <see cref="FacilityProduct"/>. 
    /// </summary>
    public sealed class FacilityProductDAC : ChildEntityDAC<FacilityProduct>, IChildrenOfMasterContainerDAC
    {
        #region Private fields.

        /// <summary>
        /// Returned to the master-container loader as the SQL that selects a facility's product
        /// types; its parameter name differs from the one used by the by-facility query below.
        /// </summary>
        private const string _getFacilityProductForFacilityStoredProc = "EXEC [LormeNix].[Get_FacilityProductByFacilityId] @p_FacilityId";
        private const string _getFacilityProductByFacilityIdSql = @"
         SELECT 
            [FacilityProductTypesID],
            [FacilitiesID],
            [SelectionListsID],
            [IsDefault],
            [RecordVersion]
         FROM [BusinessMgmt].[FacilityProductTypes]
         WHERE [FacilitiesID] = @p_FacilitiesID";
        private const string _selectSql = @"
         SELECT
            [FacilityProductTypesID],
            [FacilitiesID],
            [SelectionListsID],
            [IsDefault],
            [RecordVersion]
         FROM [BusinessMgmt].[FacilityProductTypes]
         WHERE [FacilityProductTypesID] = @p_FacilityProductTypesID";
        /// <summary>
        /// OUTPUT INSERTED.RecordVersion returns the new row version, so the caller can hold a
        /// current timestamp without reading the row again.
        /// </summary>
        private const string _insertFacilityProductSql = @"
         INSERT [BusinessMgmt].[FacilityProductTypes]
         (
            [FacilityProductTypesID],
            [FacilitiesID],
            [SelectionListsID],
            [IsDefault],
            [CreatedDate]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_FacilityProductTypesID,
            @p_FacilitiesID,
            @p_SelectionListsID,
            @p_IsDefault,
            GETDATE()
         )";
        /// <summary>
        /// Optimistic concurrency: the row is changed only when RecordVersion still equals the
        /// timestamp the entity was loaded with. If another save came first, no row matches and
        /// nothing is returned.
        /// </summary>
        private const string _updateFacilityProductSql = @"
         UPDATE [BusinessMgmt].[FacilityProductTypes]
         SET
            [SelectionListsID] = @p_SelectionListsID,
            [IsDefault] = @p_IsDefault
         OUTPUT INSERTED.RecordVersion
         WHERE
            [FacilityProductTypesID] = @p_FacilityProductTypesID
            AND [RecordVersion] = @p_TimeStamp";
        /// <summary>
        /// Only the procedure name is held here; the delete parameters are added in
        /// FillDeleteStoredProcedureParameters.
        /// </summary>
        private const string _deleteStoredProcedureSql = "[LormeNix].[Del_FacilityProductTypes]";

        #endregion Private fields.

        #region Protected members

        /// <summary>
        /// DeleteStoredProcedureName
        /// </summary>
        protected override string DeleteStoredProcedureName
        {
            // Deletion from FacilityProductTypes done by stored procedure
            get { return _deleteStoredProcedureSql; }
        }

        /// <summary>Gets the child entity query statement.</summary>
        /// <returns>Query a <see cref="FacilityProduct" /> by its id.</returns>
        protected override string ChildEntityQueryStatement
        {
            get
            {
                return _selectSql;
            }
        }

        /// <summary>
        /// Gets the update statement.
        /// </summary>
        /// <returns>Update a <see cref="FacilityProduct" />.</returns>
        protected override string GetUpdateStatement()
        {
            return _updateFacilityProductSql;
        }

        /// <summary>
        /// Gets the insert statement.
        /// </summary>
        /// <returns>Insert a <see cref="FacilityProduct" />.</returns>
        protected override string GetInsertStatement()
        {
            return _insertFacilityProductSql;
        }

        /// <summary>Gets the entities query statement.</summary>
        /// <param name="parentType">Type of the parent.</param>
        /// <returns>Query all <see cref="FacilityProduct" /> of a facility.</returns>
        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            // The parent type is ignored; a product type always belongs to a facility, so one
            // query serves every parent.
            return _getFacilityProductByFacilityIdSql;
        }

        /// <summary>
        /// Next 5 method are for assigning parameters for database stored procedures and queries. 
        /// </summary>
        protected override void FillQueryCommandParams(
            ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            // The parent id is taken as the facility id, whatever parentType is passed.
            DACHelper.AddCommandParameter(dbCommand, "@p_FacilitiesID", DbType.Guid, parentId);
        }

        protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_FacilityProductTypesID", DbType.Guid, id);
        }

        protected override void FillInsertCommandParams(
            ref Database db, ref DbCommand dbCommand, FacilityProduct entity, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_FacilityProductTypesID", DbType.Guid, entity.Id);
            // The facility is taken from parentId, not from the entity, so the row is stored under
            // the parent it is being saved with.
            DACHelper.AddCommandParameter(dbCommand, "@p_FacilitiesID", DbType.Guid, parentId);
            // ProductId is written to SelectionListsID; CreateEntity reads that column back as a
            // nullable Guid, so a product can be left unset.
            DACHelper.AddCommandParameter(dbCommand, "@p_SelectionListsID", DbType.Guid, entity.ProductId);
            DACHelper.AddCommandParameter(dbCommand, "@p_IsDefault", DbType.Boolean, entity.IsDefault);
        }

        /// <summary>
        /// Fills the update command params.
        /// </summary>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="entity">The entity.</param>
        protected override void FillUpdateCommandParams(
            ref Database db, ref DbCommand dbCommand, FacilityProduct entity)
        {
            // The facility column is not updated, so a product type cannot be moved to another
            // facility through an update.
            DACHelper.AddCommandParameter(dbCommand, "@p_FacilityProductTypesID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_SelectionListsID", DbType.Guid, entity.ProductId);
            DACHelper.AddCommandParameter(dbCommand, "@p_IsDefault", DbType.Boolean, entity.IsDefault);
            // Must be the RecordVersion read at load or returned by the last save; an outdated
            // value makes the update match no row.
            DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);

        }

        /// <summary>
        /// Fills the delete stored procedure parameters.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="id">The id of the facility product.</param>
        /// <param name="timeStamp">The timestamp of the facility product.</param>
        protected override void FillDeleteStoredProcedureParameters(
            Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            // The delete procedure uses parameter names without the p_ prefix, unlike the inline
            // SQL statements.
            DACHelper.AddCommandParameter(dbCommand, "@FacilityProductTypesID", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// Creates an entity from in memory data formed using <paramref name="dataReader"/>.
        /// </summary>
        /// <param name="dataReader">Initialized data reader</param>
        /// <returns></returns>
        protected override FacilityProduct CreateEntity(TypedDataReader dataReader)
        {
             // The column is read as "FacilitiesId" while the queries select [FacilitiesID]; this
             // relies on the reader's name lookup ignoring case.
             return new FacilityProduct(
                dataReader.GetGuid("FacilityProductTypesID"),
                dataReader.GetNullableGuid("SelectionListsID"),
                dataReader.GetBoolean("IsDefault"),
                dataReader.GetTimeStamp("RecordVersion"),
                dataReader.GetGuid("FacilitiesId"));
        }
        #endregion Protected members

        #region Public methods

        /// <summary>
        /// Get the product of facility
        /// </summary>
        /// <param name="masterContainerType"></param>
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            // Master-container loading uses the stored procedure, not the inline by-facility SQL,
            // and the container type is ignored.
            return _getFacilityProductForFacilityStoredProc;
        }

        #endregion Public methods
    }
}
