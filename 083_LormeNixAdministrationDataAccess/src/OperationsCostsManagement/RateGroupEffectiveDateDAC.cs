/*
 * Maps rows of BusinessMgmt.RateGroupEffectiveDates to RateGroupEffectiveDate entities and back.
 * It does this by handing SQL text and parameter sets to the RootEntityDAC base through its
 * overrides. Reads fetch either one row by its own id or all rows of one rate group, with the
 * earliest effective date first, and CreateEntity turns each returned row into an entity. Insert
 * and update return the row's new RecordVersion. Update and delete both carry the RecordVersion
 * the caller last read.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;

namespace LormeNix.Administration.DataAccess.OperationsCostsManagement
{
    /// <summary> Contains methods for accessing RateGroupEffectiveDate entities. </summary>
    public sealed class RateGroupEffectiveDateDAC : RootEntityDAC<RateGroupEffectiveDate>, IChildrenOfMasterContainerDAC, IEntityCreator
    {
        #region Protected properties
        /// <summary>
        /// Deletes go through this stored procedure rather than inline SQL.
        /// FillDeleteStoredProcedureParameters supplies its parameters under the procedure's own
        /// names, which have no p_ prefix.
        /// </summary>
        protected override string DeleteStoredProcedureName { get { return _deleteStoredProcedureSql; } }

        #endregion

        #region Protected methods
        protected override string GetInsertStatement()
        {
            return _insertSql;
        }

        protected override string GetUpdateStatement()
        {
            return _updateSql;
        }

        protected override string GetEntityQueryStatement()
        {
            return _selectSql;
        }

        protected override string GetIdColumnName()
        {
            return "RateGroupEffectiveDatesID";
        }

        /// <summary>
        /// The parent type is ignored, and every id query filters by RateGroupsID. The parentId
        /// given to FillIdsQueryCommandParams must therefore be a rate group id.
        /// </summary>
        protected override string GetIdsQueryStatement(Type parentType)
        {
            return _selectByParentSql;
        }

        /// <summary>
        /// The column names read here must match those listed in _selectSql and _selectByParentSql.
        /// A NULL RateWorkUnit becomes a null decimal, while RatePercent is read as non-nullable.
        /// RecordVersion becomes the entity's timestamp for later update and delete checks.
        /// </summary>
        protected override RateGroupEffectiveDate CreateEntity(TypedDataReader dataReader)
        {
            Guid rateGroupId = dataReader.GetGuid("RateGroupsID");
            Guid id = dataReader.GetGuid("RateGroupEffectiveDatesID");
            DateTime effectiveDate = dataReader.GetDateTime("EffectiveDate");
            decimal ratePercent = dataReader.GetDecimal("RatePercent");
            decimal? rateWorkUnit = dataReader.GetNullableDecimal("RateWorkUnit");
            SqlBinary recordVersion = dataReader.GetTimeStamp("RecordVersion");
            return new RateGroupEffectiveDate(id, rateGroupId, effectiveDate, ratePercent, rateWorkUnit, recordVersion);
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_RateGroupEffectiveDatesID", DbType.Guid, id);
        }

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_RateGroupsID", DbType.Guid, parentId);
        }

        /// <summary>
        /// Supplies exactly the five placeholders of _insertSql. RecordVersion is not sent because
        /// the database produces it and the statement returns it through OUTPUT
        /// INSERTED.RecordVersion.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, RateGroupEffectiveDate entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_RateGroupsID", DbType.Guid, entity.RateGroupId);
            DACHelper.AddCommandParameter(dbCommand, "@p_RateGroupEffectiveDatesID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_EffectiveDate", DbType.DateTime, entity.EffectiveDate);
            DACHelper.AddCommandParameter(dbCommand, "@p_RatePercent", DbType.Double, entity.RatePercent);
            DACHelper.AddCommandParameter(dbCommand, "@p_RateWorkUnit", DbType.Double, entity.RateWorkUnit);
        }

        /// <summary>
        /// RateGroupsID is not sent, so an update can change the date and rates but never moves the
        /// row to another rate group. The timestamp feeds the RecordVersion match in _updateSql.
        /// </summary>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, RateGroupEffectiveDate entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_RateGroupEffectiveDatesID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_EffectiveDate", DbType.DateTime, entity.EffectiveDate);
            DACHelper.AddCommandParameter(dbCommand, "@p_RatePercent", DbType.Double, entity.RatePercent);
            DACHelper.AddCommandParameter(dbCommand, "@p_RateWorkUnit", DbType.Double, entity.RateWorkUnit);
            DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@RateGroupEffectiveDatesID", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Gets the sql string for selecting the children for the specified master container type.
        /// </summary>
        /// <param name="masterContainerType"> The type of the master container. </param>
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            if (masterContainerType == null)
            {
                throw new ArgumentNullException("Master container type can't be null!");
            }

            return _getRateGroupEffectiveDateStoredProc;
        }

        #endregion

        #region Sql Commands
        /// <summary>
        /// Children come back in EffectiveDate order, earliest first, so the entity list follows
        /// date order.
        /// </summary>
        private const string _selectByParentSql =
        @"
         SELECT
            [RateGroupsID],
            [RateGroupEffectiveDatesID],
            [EffectiveDate],
            [RatePercent],
            [RateWorkUnit],
            [RecordVersion]
         FROM [BusinessMgmt].[RateGroupEffectiveDates]
         WHERE [RateGroupsID] = @p_RateGroupsID
         ORDER BY [EffectiveDate] ASC";

        private const string _selectSql =
        @"
         SELECT
            [RateGroupsID],
            [RateGroupEffectiveDatesID],
            [EffectiveDate],
            [RatePercent],
            [RateWorkUnit],
            [RecordVersion]
         FROM [BusinessMgmt].[RateGroupEffectiveDates]
         WHERE [RateGroupEffectiveDatesID] = @p_RateGroupEffectiveDatesID
         ORDER BY [EffectiveDate] ASC";

        private const string _insertSql =
        @"
         INSERT [BusinessMgmt].[RateGroupEffectiveDates]
         (
            [RateGroupsID],
            [RateGroupEffectiveDatesID],
            [EffectiveDate],
            [RatePercent],
            [RateWorkUnit]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_RateGroupsID,
            @p_RateGroupEffectiveDatesID,
            @p_EffectiveDate,
            @p_RatePercent,
            @p_RateWorkUnit
         )";

        /// <summary>
        /// Matches on both the id and the last-read RecordVersion. If another write has changed the
        /// row since it was read, no row is updated and OUTPUT returns nothing; on success OUTPUT
        /// yields the new RecordVersion.
        /// </summary>
        private const string _updateSql =
        @"
         UPDATE [BusinessMgmt].[RateGroupEffectiveDates]
         SET
            [EffectiveDate] = @p_EffectiveDate,
            [RatePercent] = @p_RatePercent,
            [RateWorkUnit] = @p_RateWorkUnit
         OUTPUT INSERTED.RecordVersion
         WHERE
            [RateGroupEffectiveDatesID] = @p_RateGroupEffectiveDatesID
            AND [RecordVersion] = @p_TimeStamp";

        private const string _deleteStoredProcedureSql = @"[LormeNix].[Del_RateGroupEffectiveDates]";

        private const string _getRateGroupEffectiveDateStoredProc = @"EXEC [LormeNix].[Get_RateGroupEffectiveDate] @p_FacilityId";
        #endregion
    }
}
