/*
 * Maps GroupStructureInfo entities, rows that pair a transaction group with a structure and a
 * delivery cost, to one fixed set of stored procedures; no method branches on the parent type or
 * the group type. The overrides add parameters to a command supplied by the caller, and
 * CreateEntity rebuilds one entity from one result row. Insert binds the structure, the parent
 * group, the Guid id and the cost, while update sends only the cost, identified by the long key
 * and a timestamp. GetSelectChildrenEntitiesSqlString hands out an EXEC batch that the caller
 * binds with @Transactions_Id.
 */
using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.DAC;
using LormeNix.ProjectManagement.BusinessEntities.Groups;

namespace LormeNix.ProjectManagement.DataAccess.Groups
{
    public sealed class GroupStructureInfoDAC : ChildEntitySPDAC<GroupStructureInfo>, IChildrenOfMasterContainerDAC, IEntityCreator
    {
        #region Const

        private const string GetTransactionGroupStructuresStoredProc =
             "EXEC [LormeNix].[Get_TransactionGroupStructuresForTransactions] @Transactions_Id";

        private const string TransactionGroupStructuresColumnName = "TransactionGroupStructuresId";
        #endregion

        #region Fields - SQL

        private const string GetAllTransactionGroupStructuresByGroupIdSql =
            "[LormeNix].[Get_TransactionGroupStructuresByTransactionGroupId]";

        private const string InsertTransactionGroupStructureSql = "[LormeNix].[Insert_TransactionGroupStructures]";

        /// <summary>
        /// The two literals are joined at compile time into the single name
        /// [LormeNix].[Del_TransactionGroupStructures].
        /// </summary>
        private const string DeleteTransactionGroupStructureStoredProcedureSql = "[LormeNix].[" +
                                                 "Del_TransactionGroupStructures]";

        private const string UpdateTransactionGroupStructureSql = "[LormeNix].[" +
                                                                  "Update_TransactionGroupStructures]";

        #endregion
        #region Methods
        #region ChildEntitySPDAC overrides

        protected override void FillQueryCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, Type parentType, Guid parentId)
        {
            throw new NotImplementedException();
        }

        protected override void FillChildEntityQueryCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, Guid id)
        {
            throw new NotImplementedException();
        }


        //this function will fill the query command parameters
        //then the innert EXECUTE action will be completed outside the DAC
        protected override void FillQueryCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, Type parentType, long parentDbId)
        {
            // parentType is ignored: every parent binds the same parameter, in line with
            // GetEntitiesQueryStatement, which returns one procedure for every parent type.
            DACHelper.AddCommandParameter(dbCommand, "@TransactionGroups_Id", System.Data.DbType.Int64, parentDbId);
        }

        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            return GroupStructureInfoDAC.GetAllTransactionGroupStructuresByGroupIdSql;
        }

        protected override GroupStructureInfo CreateEntity(TypedDataReader dataReader)
        {
            // The structure pair is read long first (Structures_ID), then Guid (StructuresId), the
            // reverse of the entity and group pairs before it.
            return new GroupStructureInfo(dataReader.GetGuid(GroupStructureInfoDAC.TransactionGroupStructuresColumnName),
                dataReader.GetInt64("TransactionGroupStructures_Id"),
                                                      dataReader.GetGuid("TransactionGroupsId"),
                                                      dataReader.GetInt64("TransactionGroups_Id"),
                                                      dataReader.GetInt64("Structures_ID"),
                                                      dataReader.GetGuid("StructuresId"),
                                                      dataReader.GetDecimal("DeliveryCost"),
                                                      dataReader.GetTimeStamp("RecordVersion"));
        }

        protected override void FillInsertCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, GroupStructureInfo entity, Type parentType, Guid parentId)
        {
            throw new NotImplementedException();
        }

        protected override void FillInsertCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, GroupStructureInfo entity, Type parentType, long parentDatabaseId)
        {
            // The parent's database id is recorded on the entity before it is bound as
            // @Container_Id.
            entity.GroupsDbId = parentDatabaseId;

            // These parameter names (@Container_Id, @EntityId, @Cost) differ from the column names
            // read in CreateEntity; they follow the insert procedure, not the result set.
            DACHelper.AddCommandParameter(dbCommand, "@Structures_ID", System.Data.DbType.Int64, entity.StructuresDbId);
            DACHelper.AddCommandParameter(dbCommand, "@Container_Id", System.Data.DbType.Int64, entity.GroupsDbId);
            DACHelper.AddCommandParameter(dbCommand, "@EntityId", System.Data.DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@Cost", System.Data.DbType.Decimal, entity.DeliveryCost);
        }

        protected override void FillUpdateCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, GroupStructureInfo entity)
        {
            // Cost is the only data value sent, so an update can change DeliveryCost but not the
            // structure or the parent group; DatabaseId.Value throws InvalidOperationException
            // when no database id is set.
            DACHelper.AddCommandParameter(dbCommand, "@Cost", System.Data.DbType.Decimal, entity.DeliveryCost);
            DACHelper.AddCommandParameter(dbCommand, "@Entity_Id", System.Data.DbType.Int64, entity.DatabaseId.Value);
            DACHelper.AddCommandParameter(dbCommand, "@TimeStamp", System.Data.DbType.Binary, entity.TimeStamp);
        }

        protected override string GetInsertStatement(GroupStructureInfo entity)
        {
            return InsertTransactionGroupStructureSql;
        }

        protected override string GetDeleteStoredProcedureName(BaseEntity entity)
        {
            return GroupStructureInfoDAC.DeleteTransactionGroupStructureStoredProcedureSql;
        }

        protected override string GetUpdateStatement(BaseEntity entity)
        {
            return GroupStructureInfoDAC.UpdateTransactionGroupStructureSql;
        }

        protected override string GetInsertStatement()
        {
            throw new NotImplementedException();
        }

        protected override string GetUpdateStatement()
        {
            throw new NotImplementedException();
        }

        protected override void FillDeleteStoredProcedureParameters(Microsoft.Practices.EnterpriseLibrary.Data.Database db, System.Data.Common.DbCommand dbCommand, BaseEntity entity)
        {
            // Delete names its timestamp @PrimaryKeyTimeStamp while the update uses @TimeStamp;
            // each name has to match its own procedure.
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", System.Data.DbType.Binary, entity.TimeStamp);
            DACHelper.AddCommandParameter(dbCommand, "@TransactionGroupStructures_ID", System.Data.DbType.Int64, entity.DatabaseId.Value);
        }

        #endregion
        #region ProjectGroupImportDAC

        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            if (masterContainerType == null) throw new ArgumentNullException("Master container type can't be null!");

            // The same text is returned for every non-null type.
            return GetTransactionGroupStructuresStoredProc;
        }

        #endregion
        #endregion
    }
}
