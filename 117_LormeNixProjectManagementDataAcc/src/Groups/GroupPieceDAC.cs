/*
 * Maps GroupPiece entities, the rows read from TransactionGroupPieces columns, to stored
 * procedures that serve supplier groups only. The query, insert, update and delete name methods
 * return a procedure name only when the parent type is SupplierGroup or the entity's
 * ContainerGroupType is GroupType.SupplierGroup, and an empty string otherwise. Parameters go onto
 * a command supplied by the caller, and the query, insert and update commands all key the parent
 * group through @TransactionGroups_Id. GetSelectChildrenEntitiesSqlString instead returns a full
 * EXEC batch whose @Transactions_Id placeholder the caller must bind.
 */
using System;
using System.Data;
using System.Data.Common;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlTypes;
using LormeNix.ProjectManagement.BusinessEntities.Groups;

namespace LormeNix.ProjectManagement.DataAccess.Groups
{
    public sealed class GroupPieceDAC : ChildEntitySPDAC<GroupPiece>, IChildrenOfMasterContainerDAC, IEntityCreator
    {
        #region Const

        private const string GetTransactionGroupPiecesStoredProc = "EXEC [LormeNix].[Get_TransactionGroupPiecesByTransactionsId] @Transactions_Id";

        #endregion

        #region Fields - StoredProcedures

        private const string GetAllTransactionSGPiecesByGroupIdSql = "[LormeNix].[Get_TransactionGroupPiecesByTransactionGroupId]"; 

        private const string InsertTransactionSGPieceSql = "[LormeNix].[Insert_TransactionGroupPieces]";

        private const string UpdateTransactionSGPieceSql = "[LormeNix].[Update_TransactionGroupPieces]";

        private const string DeleteTransactionSGItemStoredProcedureSql = "[LormeNix].[Del_TransactionGroupPieces]";
        #endregion

        #region Methods

        #region ChildEntitySPDAC override

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            throw new NotImplementedException();
        }

        //this function will fill the query command parameters
        //then the innert EXECUTE action will be completed outside the DAC
        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, long parentDbId)
        {
            // The same parameter is bound whatever parentType is, while GetEntitiesQueryStatement
            // names a procedure only for SupplierGroup.
            DACHelper.AddCommandParameter(dbCommand, "@TransactionGroups_Id", DbType.Int64, parentDbId);
        }
        
        protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            throw new NotImplementedException();
        }

        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            string queryStatement = string.Empty;

            // The comparison is on the exact type, so a subclass of SupplierGroup or any other
            // parent type gets an empty string.
            if (parentType == typeof(SupplierGroup))
            {
                queryStatement = GetAllTransactionSGPiecesByGroupIdSql;
            }

            return queryStatement;
        }

        protected override GroupPiece CreateEntity(TypedDataReader dataReader)
        {
            // GroupType is read from the row itself; nothing here branches on it, and every row is
            // read from the same columns.
            GroupType groupType = dataReader.GetEnum<GroupType>("GroupType");

            var itemId = dataReader.GetGuid("TransactionGroupPiecesId");
            long databseId = dataReader.GetInt64("TransactionGroupPieces_Id");

            var parentStructureGroupId = dataReader.GetGuid("TransactionGroupsId");
            long parentStructureGroupDatabseId = dataReader.GetInt64("TransactionGroups_Id");

            var pieceId = dataReader.GetGuid("PiecesId");
            long pieceDatabaseId = dataReader.GetInt64("Pieces_Id");

            string materialName = dataReader.GetString("MaterialName");

            var itemDefnId = dataReader.GetGuid("ItemsId");
            long itemDefnDatabaseId = dataReader.GetInt64("Items_Id");

            var quantity = dataReader.GetInt32("Quantity");

            var itemOrder = dataReader.GetInt16("ItemOrder");

            var recordVersion = dataReader.GetTimeStamp("RecordVersion");

            // The constructor order differs from the read order: the link's Guid and long id, then
            // the piece, its material name, the item definition, the parent group, and finally
            // quantity, item order, group type and record version.
            return new GroupPiece(itemId, databseId,
                                                pieceId, pieceDatabaseId, materialName, 
                                                itemDefnId, itemDefnDatabaseId, 
                                                parentStructureGroupId, parentStructureGroupDatabseId, 
                                                quantity, itemOrder, groupType, recordVersion);
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, GroupPiece groupItem, Type parentType, Guid parentId)
        {
            throw new NotImplementedException();
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, GroupPiece entity, Type parentType, long parentDatabaseId)
        {
            // The container id is set on the entity before it is bound, so the value sent here is
            // the one FillUpdateCommandParams sends later.
            entity.ContainerDbId = parentDatabaseId;

            // The insert sends the Guid id but no long row key; the update below sends both.
            DACHelper.AddCommandParameter(dbCommand, "@TransactionGroupPiecesId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@TransactionGroups_Id", DbType.Int64, entity.ContainerDbId);
            DACHelper.AddCommandParameter(dbCommand, "@Pieces_Id", DbType.Int64, entity.PieceDbId);
            DACHelper.AddCommandParameter(dbCommand, "@Quantity", DbType.Int32, entity.Quantity);
            DACHelper.AddCommandParameter(dbCommand, "@ItemOrder", DbType.Int16, entity.ItemOrder);
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, GroupPiece entity)
        {
            // DatabaseId.Value throws InvalidOperationException if the piece has no database id.
            DACHelper.AddCommandParameter(dbCommand, "@TransactionGroupPieces_Id", DbType.Int64, entity.DatabaseId.Value);
            DACHelper.AddCommandParameter(dbCommand, "@TransactionGroupPiecesId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@TransactionGroups_Id", DbType.Int64, entity.ContainerDbId);
            DACHelper.AddCommandParameter(dbCommand, "@Pieces_Id", DbType.Int64, entity.PieceDbId);
            DACHelper.AddCommandParameter(dbCommand, "@Quantity", DbType.Int32, entity.Quantity);
            DACHelper.AddCommandParameter(dbCommand, "@ItemOrder", DbType.Int16, entity.ItemOrder);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
        }

        protected override string GetInsertStatement(GroupPiece entity)
        {
            string insertStatement = string.Empty;

            if (entity.ContainerGroupType == GroupType.SupplierGroup)
            {
                insertStatement = InsertTransactionSGPieceSql;
            }

            return insertStatement;
        }

        protected override string GetDeleteStoredProcedureName(BaseEntity entity)
        {
            string storedProcName = string.Empty;

            GroupPiece groupItem = entity as GroupPiece;

            // The as-cast turns a non-GroupPiece entity into null, which, like a container that is
            // not a supplier group, yields an empty name instead of an exception.
            if (groupItem != null && groupItem.ContainerGroupType == GroupType.SupplierGroup)
            {
                storedProcName = DeleteTransactionSGItemStoredProcedureSql;
            }

            return storedProcName;
        }

        protected override string GetUpdateStatement(BaseEntity entity)
        {
            string updateStatement = string.Empty;

            GroupPiece groupItem = entity as GroupPiece;

            // Same guard as the delete name: a null cast result or another container type yields
            // an empty string.
            if (groupItem != null && groupItem.ContainerGroupType == GroupType.SupplierGroup)
            {
                updateStatement = UpdateTransactionSGPieceSql;
            }

            return updateStatement;
        }

        protected override string GetInsertStatement()
        {
            throw new NotImplementedException();
        }

        protected override string GetUpdateStatement()
        {
            throw new NotImplementedException();
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, BaseEntity entity)
        {
            // Only the long key is sent here; unlike the update, no timestamp parameter is added.
            DACHelper.AddCommandParameter(dbCommand, "@TransactionGroupPieces_Id", DbType.Int64, entity.DatabaseId.Value);
        }
        #endregion

        #region ProjectGroupItemDAC
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            if (masterContainerType == null)
                throw new ArgumentNullException("Master container type can't be null!");

            // Every non-null type gets the same EXEC text; the argument is checked only for null.
            return GetTransactionGroupPiecesStoredProc;
        }
        #endregion

        #endregion
    }
}
