/*
 * Stores ordered links between tax rate groups in BusinessMgmt.TaxRateGroupGroups. Each row places
 * an assigned group at a ListOrder position under a parent group. Through ChildEntityDAC
 * overrides, lists are read either for one parent or, when no parent type is given, for every row
 * in the table. GetEntitiesQueryStatement and FillQueryCommandParams make that choice from the
 * same null check, so they must stay in step. Inserts and updates return the new RecordVersion,
 * and an update changes a row only while the caller's RecordVersion still matches.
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
    /// <summary> Contains methods for accessing TaxRateGroupAssignment entities. </summary>
    public sealed class TaxRateGroupAssignmentDAC : ChildEntityDAC<TaxRateGroupAssignment>
    {
        #region Protected properties
        protected override string DeleteStoredProcedureName { get { return _deleteStoredProcedureSql; } }

        protected override string ChildEntityQueryStatement { get { return _selectSql; } }
        #endregion

        #region Protected methods
        /// <summary>
        /// A null parentType selects every assignment in the table. Any non-null type, whatever it
        /// is, filters by the parent group id.
        /// </summary>
        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            return parentType == null ? _selectAllSql : _selectByParentSql;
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
        /// This row's own id is TaxRateGroupGroupsID. TaxRateGroupsID is the assigned group, and
        /// ParentTaxRateGroupsID is the group it sits under. ListOrder becomes the entity's
        /// SequenceOrder.
        /// </summary>
        protected override TaxRateGroupAssignment CreateEntity(TypedDataReader dataReader)
        {
            Guid id = dataReader.GetGuid("TaxRateGroupGroupsID");
            Guid parentTaxRateGroupId = dataReader.GetGuid("ParentTaxRateGroupsID");
            Guid assignedTaxRateGroupId = dataReader.GetGuid("TaxRateGroupsID");
            int sequenceOrder = dataReader.GetInt32("ListOrder");
            SqlBinary recordVersion = dataReader.GetTimeStamp("RecordVersion");

            return new TaxRateGroupAssignment(id, parentTaxRateGroupId, assignedTaxRateGroupId, sequenceOrder, recordVersion);
        }

        protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateGroupGroupsID", DbType.Guid, id);
        }

        /// <summary>
        /// Adds the parameter only for a non-null parentType, matching _selectByParentSql. No
        /// parameter is added for _selectAllSql, because that statement has no placeholder.
        /// </summary>
        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            if (parentType != null)
                DACHelper.AddCommandParameter(dbCommand, "@p_ParentTaxRateGroupsID", DbType.Guid, parentId);
        }

        /// <summary>
        /// The parent id comes from the entity, and the parentType and parentId arguments are not
        /// used. ParentTaxRateGroupId must therefore be set on the entity before insert.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TaxRateGroupAssignment entity, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateGroupGroupsID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateGroupsID", DbType.Guid, entity.AssignedTaxRateGroupId);
            DACHelper.AddCommandParameter(dbCommand, "@p_ParentTaxRateGroupsID", DbType.Guid, entity.ParentTaxRateGroupId);
            DACHelper.AddCommandParameter(dbCommand, "@p_ListOrder", DbType.Int32, entity.SequenceOrder);
        }

        /// <summary>
        /// The parent is not sent, so an update can relink the assigned group or move it in the
        /// list but never changes its parent. The timestamp must equal the stored RecordVersion for
        /// the row to change.
        /// </summary>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TaxRateGroupAssignment entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateGroupGroupsID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_ListOrder", DbType.Int32, entity.SequenceOrder);
            DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateGroupsID", DbType.Guid, entity.AssignedTaxRateGroupId);
            DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@TaxRateGroupGroupsID", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        #endregion

        #region Sql Commands
        /// <summary>
        /// Has no WHERE and no ORDER BY, so it returns assignments under every parent in no stated
        /// order. ListOrder is returned but is not used for sorting.
        /// </summary>
        private const string _selectAllSql =
        @"
         SELECT
            [TaxRateGroupGroupsId],
            [TaxRateGroupsId],
            [ParentTaxRateGroupsId],
            [ListOrder],
            [RecordVersion]
         FROM [BusinessMgmt].[TaxRateGroupGroups]";

        private const string _selectByParentSql =
        @"
         SELECT
            [TaxRateGroupGroupsId],
            [TaxRateGroupsId],
            [ParentTaxRateGroupsId],
            [ListOrder],
            [RecordVersion]
         FROM [BusinessMgmt].[TaxRateGroupGroups]
         WHERE [ParentTaxRateGroupsID] = @p_ParentTaxRateGroupsID";

        private const string _selectSql =
         @"
         SELECT
            [TaxRateGroupGroupsID],
            [TaxRateGroupsID],
            [ParentTaxRateGroupsID],
            [ListOrder],
            [RecordVersion]
         FROM [BusinessMgmt].[TaxRateGroupGroups]
         WHERE [TaxRateGroupGroupsID] = @p_TaxRateGroupGroupsID";

        private const string _insertSql =
        @"
         INSERT [BusinessMgmt].[TaxRateGroupGroups]
         (
            [TaxRateGroupGroupsID],
            [TaxRateGroupsID],
            [ParentTaxRateGroupsID],
            [ListOrder]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_TaxRateGroupGroupsID,
            @p_TaxRateGroupsID,
            @p_ParentTaxRateGroupsID,
            @p_ListOrder
         )";

        private const string _updateSql =
        @"
         UPDATE [BusinessMgmt].[TaxRateGroupGroups]
         SET
            [ListOrder] = @p_ListOrder,
            [TaxRateGroupsID] = @p_TaxRateGroupsID
         OUTPUT INSERTED.RecordVersion
         WHERE
            [TaxRateGroupGroupsID] = @p_TaxRateGroupGroupsID
            AND [RecordVersion] = @p_TimeStamp";

        private const string _deleteStoredProcedureSql = @"[LormeNix].[Del_TaxRateGroupGroups]";
        #endregion
    }
}
