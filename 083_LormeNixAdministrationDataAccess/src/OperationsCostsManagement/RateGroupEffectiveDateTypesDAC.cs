/*
 * Maps rows of BusinessMgmt.RateGroupEffectiveDateTypes to RateGroupEffectiveDateTypes entities
 * through ChildEntityDAC overrides. Each row ties a rate type to one rate group effective date,
 * with optional percent and work-unit values. A child is read either by its own id through
 * ChildEntityQueryStatement, or as the full set under one effective-date row whose id arrives as
 * parentId. Insert takes the parent id from the caller rather than from the entity, while update
 * changes only the two rate values. Updates match on the last-read RecordVersion, and deletes pass
 * it to the stored procedure.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;

namespace LormeNix.Administration.DataAccess.OperationsCostsManagement
{
    /// <summary> Contains methods for accessing RateGroupEffectiveDateType entities. </summary>
    public sealed class RateGroupEffectiveDateTypesDAC : ChildEntityDAC<RateGroupEffectiveDateTypes>, IChildrenOfMasterContainerDAC, IEntityCreator
    {
        #region Protected properties
        protected override string DeleteStoredProcedureName { get { return _deleteStoredProcedureSql; } }

        protected override string ChildEntityQueryStatement { get { return _selectSql; } }
        #endregion

        #region Protected methods
        /// <summary>
        /// parentType is ignored, and the list query always filters on RateGroupEffectiveDatesID.
        /// It has no ORDER BY, so children come back in whatever order the database returns.
        /// </summary>
        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            return _selectByParentSql;
        }

        protected override string GetInsertStatement()
        {
            return _insertSql;
        }

        protected override string GetUpdateStatement()
        {
             return _updateSql;
        }

        /// <summary>
        /// The constructor takes the rate type id before the effective-date id, which is the
        /// reverse of the read order here. Both are Guid, so swapping them would still compile but
        /// would link the wrong ids. Both rate values may be NULL and become null decimals.
        /// </summary>
        protected override RateGroupEffectiveDateTypes CreateEntity(TypedDataReader dataReader)
        {
            Guid id = dataReader.GetGuid("RateGroupEffectiveDateTypesID");
            Guid rateGroupEffectiveDateId = dataReader.GetGuid("RateGroupEffectiveDatesID");
            Guid rateTypeId = dataReader.GetGuid("RateTypesID");
            decimal? ratePercent = dataReader.GetNullableDecimal("RatePercent");
            decimal? rateWorkUnit = dataReader.GetNullableDecimal("RateWorkUnit");
            SqlBinary recordVersion = dataReader.GetTimeStamp("RecordVersion");

            return new RateGroupEffectiveDateTypes(id, rateTypeId, rateGroupEffectiveDateId, ratePercent, rateWorkUnit, recordVersion);
        }

        /// <summary>
        /// Fills the single placeholder of _selectSql, which ChildEntityQueryStatement returns.
        /// </summary>
        protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_RateGroupEffectiveDateTypesID", DbType.Guid, id);
        }

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_RateGroupEffectiveDatesID", DbType.Guid, parentId);
        }

        /// <summary>
        /// The parent link comes from the parentId argument, not from the entity, so the caller
        /// decides which effective date owns the new row. parentType is not used.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, RateGroupEffectiveDateTypes entity, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_RateGroupEffectiveDatesID", DbType.Guid, parentId);
            DACHelper.AddCommandParameter(dbCommand, "@p_RateGroupEffectiveDateTypesID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_RateTypesID", DbType.Guid, entity.RateTypeId);
            DACHelper.AddCommandParameter(dbCommand, "@p_RatePercent", DbType.Double, entity.RatePercent);
            DACHelper.AddCommandParameter(dbCommand, "@p_RateWorkUnit", DbType.Double, entity.RateWorkUnit);
        }

        /// <summary>
        /// Only the two rates change, and the rate type and parent effective date stay as they were
        /// inserted. The timestamp must equal the stored RecordVersion, or the update matches no
        /// row.
        /// </summary>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, RateGroupEffectiveDateTypes entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_RateGroupEffectiveDateTypesID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_RatePercent", DbType.Double, entity.RatePercent);
            DACHelper.AddCommandParameter(dbCommand, "@p_RateWorkUnit", DbType.Double, entity.RateWorkUnit);
            DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@RateGroupEffectiveDateTypesID", DbType.Guid, id);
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

            return _getRateGroupEffectiveDateTypeStoredProc;
        }
        #endregion

        #region Sql Commands
        private const string _selectByParentSql =
        @"
         SELECT
            [RateGroupEffectiveDateTypesID],
            [RateGroupEffectiveDatesID],
            [RateTypesID],
            [RatePercent],
            [RateWorkUnit],
            [RecordVersion]
         FROM [BusinessMgmt].[RateGroupEffectiveDateTypes]
         WHERE [RateGroupEffectiveDatesID] = @p_RateGroupEffectiveDatesID";

        private const string _selectSql =
        @"
         SELECT
            [RateGroupEffectiveDateTypesID],
            [RateGroupEffectiveDatesID],
            [RateTypesID],
            [RatePercent],
            [RateWorkUnit],
            [RecordVersion]
         FROM [BusinessMgmt].[RateGroupEffectiveDateTypes]
         WHERE [RateGroupEffectiveDateTypesID] = @p_RateGroupEffectiveDateTypesID";

        private const string _insertSql =
        @"
         INSERT [BusinessMgmt].[RateGroupEffectiveDateTypes]
         (
            [RateGroupEffectiveDateTypesID],
            [RateGroupEffectiveDatesID],
            [RateTypesID],
            [RatePercent],
            [RateWorkUnit]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_RateGroupEffectiveDateTypesID,
            @p_RateGroupEffectiveDatesID,
            @p_RateTypesID,
            @p_RatePercent,
            @p_RateWorkUnit
         )";

        private const string _updateSql =
        @"
         UPDATE [BusinessMgmt].[RateGroupEffectiveDateTypes]
         SET
            [RatePercent] = @p_RatePercent,
            [RateWorkUnit] = @p_RateWorkUnit
         OUTPUT INSERTED.RecordVersion
         WHERE
            [RateGroupEffectiveDateTypesID] = @p_RateGroupEffectiveDateTypesID
            AND [RecordVersion] = @p_TimeStamp";

        private const string _deleteStoredProcedureSql = @"[LormeNix].[Del_RateGroupEffectiveDateTypes]";

        private const string _getRateGroupEffectiveDateTypeStoredProc = @"EXEC [LormeNix].[Get_RateGroupEffectiveDateType] @p_FacilityId";
        #endregion
    }
}
