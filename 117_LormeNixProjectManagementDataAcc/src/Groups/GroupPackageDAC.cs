/*
 * Maps GroupPackage entities to one of two parallel sets of stored procedures, one for transaction
 * group sets and one for structure group sets. Each method picks the set by comparing either the
 * parent type with InvoiceGroup or the entity's ContainerGroupType with GroupType.InvoiceGroup,
 * and every other value, ProjectGroup included, falls through to the structure procedures. The
 * overrides return procedure names and add parameters to a DbCommand they are handed, so the name
 * method and the parameter method for one operation must take the same branch. Reading goes the
 * other way: CreateEntity chooses the column family from the row's own GroupType column. Inserting
 * writes the parent's database id onto the entity before any parameter is built.
 */
using System;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;

namespace LormeNix.ProjectManagement.DataAccess.Groups
{
    public sealed class GroupPackageDAC : ChildEntitySPDAC<GroupPackage>, IChildrenOfMasterContainerDAC, IEntityCreator
    {
        #region Fields - StoredProcedures
        /// <summary>
        /// These are bare procedure names, not EXEC text, and they come in pairs that differ only
        /// in whether they target transaction or structure group sets.
        /// </summary>
        private const string GetGroupPackagesByTransactionGroupsIdSql = "[LormeNix].[Get_TransactionGroupSetsByTransactionGroupsId]";
        
        private const string GetGroupPackagesByStructureGroupsIdSql = "[LormeNix].[Get_StructureGroupSetsByStructureGroupsId]";

        private const string InsertTransactionGroupSetsSql = "[LormeNix].[Insert_TransactionGroupSets]";

        private const string InsertStructureGroupSetsSql = "[LormeNix].[Insert_StructureGroupSets]";

        private const string UpdateTransactionGroupSetsSql = "[LormeNix].[Update_TransactionGroupSets]";

        private const string UpdateStructureGroupSetsSql = "[LormeNix].[Update_StructureGroupSets]";

        private const string DeleteTransactionGroupSetsSql = "[LormeNix].[Del_TransactionGroupSets]";

        private const string DeleteStructureGroupSetsSql = "[LormeNix].[Del_StructureGroupSets]";
        #endregion

        #region Methods
        #region ChildEntitySPDAC overrides

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            throw new NotImplementedException();
        }

        protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            throw new NotImplementedException();
        }

        //this function will fill the query command parameters
        //then the innert EXECUTE action will be completed outside the DAC
        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, long parentDbId)
        {
            // Any parentType other than InvoiceGroup takes the structure branch, null included, so
            // an unrecognised parent still binds @StructureGroups_Id.
            if(parentType == typeof(InvoiceGroup))
            {
                DACHelper.AddCommandParameter(dbCommand, "@TransactionsGroups_Id", DbType.Int64, parentDbId);
            }
            else //StructureGroup
            {
                DACHelper.AddCommandParameter(dbCommand, "@StructureGroups_Id", DbType.Int64, parentDbId);
            }
        }

        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            string queryStatement = null;

            // Must take the same branch as FillQueryCommandParams so the procedure and its
            // parameter agree, e.g. an InvoiceGroup parent pairs
            // Get_TransactionGroupSetsByTransactionGroupsId with @TransactionsGroups_Id.
            if (parentType == typeof(InvoiceGroup))
            {
                queryStatement = GetGroupPackagesByTransactionGroupsIdSql;
            }
            else //StructureGroup
            {
                queryStatement = GetGroupPackagesByStructureGroupsIdSql;
            }

            return queryStatement;
        }

        protected override GroupPackage CreateEntity(TypedDataReader dataReader)
        {
            // The row itself decides which column names are read; the same GroupType value is read
            // a second time for the constructor.
            GroupType groupType = dataReader.GetEnum<GroupType>("GroupType");

            GroupPackage groupPackageItem = null;

            switch (groupType)
            {
                // StructureGroup and ProjectGroup rows share one case and are both read from the
                // StructureGroupSets and StructureGroups columns.
                case GroupType.StructureGroup:
                case GroupType.ProjectGroup:

                    groupPackageItem = new GroupPackage(dataReader.GetGuid("StructureGroupSetsId"),
                                                                dataReader.GetInt64("StructureGroupSets_Id"),
                                                                dataReader.GetGuid("SetsId"),
                                                                dataReader.GetInt64("Sets_Id"),
                                                                dataReader.GetGuid("StructureGroupsId"),
                                                                dataReader.GetInt64("StructureGroups_Id"),
                                                                dataReader.GetInt16("SortOrder"),
                                                                dataReader.GetEnum<GroupType>("GroupType"),
                                                                dataReader.GetTimeStamp("RecordVersion"));

                    break;
                // InvoiceGroup rows are read from the transaction group set columns, in the same
                // constructor order as the structure case.
                case GroupType.InvoiceGroup:

                    groupPackageItem = new GroupPackage(dataReader.GetGuid("TransactionGroupSetsId"), 
                                                                dataReader.GetInt64("TransactionsGroupSets_Id"),
                                                                dataReader.GetGuid("SetsId"), dataReader.GetInt64("Sets_Id"),
                                                                dataReader.GetGuid("TransactionGroupsId"), 
                                                                dataReader.GetInt64("TransactionGroups_Id"), 
                                                                dataReader.GetInt16("SortOrder"), 
                                                                dataReader.GetEnum<GroupType>("GroupType"), 
                                                                dataReader.GetTimeStamp("RecordVersion"));
                    break;
            }

            // A GroupType that matches neither case leaves the variable unassigned, so null is
            // returned for that row.
            return groupPackageItem;
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, GroupPackage entity, Type parentType, Guid parentId)
        {
            throw new NotImplementedException();
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, GroupPackage entity, Type parentType, long parentDatabaseId)
        {
            // The parent id is stored on the entity first, so the container parameter below and
            // any later update through FillUpdateCommandParams send the same value; the entity
            // keeps this id whatever the insert's outcome.
            entity.ContainerDbId = parentDatabaseId;

            DACHelper.AddCommandParameter(dbCommand, "@Sets_Id", DbType.Int64, entity.SetsDbId);
            DACHelper.AddCommandParameter(dbCommand, "@SortOrder", DbType.Int16, entity.ItemOrder);

            // Branches on the entity's ContainerGroupType, not on parentType, exactly as
            // GetInsertStatement does, so the chosen insert procedure and these parameter names
            // stay paired.
            if (entity.ContainerGroupType == GroupType.InvoiceGroup)
            {
                DACHelper.AddCommandParameter(dbCommand, "@TransactionGroups_Id", DbType.Int64, entity.ContainerDbId);
                // Only the Guid id is sent; no long row key is passed on insert.
                DACHelper.AddCommandParameter(dbCommand, "@TransactionGroupSetsId", DbType.Guid, entity.EntityId);
            }
            else //StructureGroup
            {
                DACHelper.AddCommandParameter(dbCommand, "@StructureGroups_Id", DbType.Int64, entity.ContainerDbId);
                DACHelper.AddCommandParameter(dbCommand, "@StructureGroupSetsId", DbType.Guid, entity.EntityId);
            }
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, GroupPackage entity)
        {
            if (entity.ContainerGroupType == GroupType.InvoiceGroup)
            {
                // DatabaseId.Value throws InvalidOperationException when DatabaseId has no value,
                // so only an entity with a database id can be updated.
                DACHelper.AddCommandParameter(dbCommand, "@TransactionsGroupSets_Id", DbType.Int64, entity.DatabaseId.Value);
                DACHelper.AddCommandParameter(dbCommand, "@TransactionGroups_Id", DbType.Int64, entity.ContainerDbId);
            }
            else //StructureGroup
            {
                DACHelper.AddCommandParameter(dbCommand, "@StructureGroupSets_Id", DbType.Int64, entity.DatabaseId.Value);
                DACHelper.AddCommandParameter(dbCommand, "@StructureGroups_Id", DbType.Int64, entity.ContainerDbId);
            }

            DACHelper.AddCommandParameter(dbCommand, "@SortOrder", DbType.Int16, entity.ItemOrder);
            DACHelper.AddCommandParameter(dbCommand, "@Sets_Id", DbType.Int64, entity.SetsDbId);

            // Added after either branch, the entity's TimeStamp is sent as binary together with
            // the row key.
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
        }

        protected override string GetInsertStatement(GroupPackage entity)
        {
            string insertStatement = null;

            if (entity.ContainerGroupType == GroupType.InvoiceGroup)
            {
                insertStatement = InsertTransactionGroupSetsSql;
            }
            else //StructureGroup
            {
               insertStatement = InsertStructureGroupSetsSql;
            }

            return insertStatement;
        }

        protected override string GetDeleteStoredProcedureName(BaseEntity entity)
        {
            string storedProcName = String.Empty;

            // The direct cast throws InvalidCastException for an entity that is not a
            // GroupPackage; the branch mirrors FillDeleteStoredProcedureParameters so procedure
            // and key name match.
            if(((GroupPackage)entity).ContainerGroupType == GroupType.InvoiceGroup)
            {
                storedProcName = DeleteTransactionGroupSetsSql;
            }
            else //StructureGroup
            {
                storedProcName = DeleteStructureGroupSetsSql;
            }

            return storedProcName;
        }

        protected override string GetUpdateStatement(BaseEntity entity)
        {
            string updateStatement = null;

            // Same cast and same InvoiceGroup test as FillUpdateCommandParams, which keeps the
            // update procedure and its parameter names in step.
            if (((GroupPackage)entity).ContainerGroupType == GroupType.InvoiceGroup)
            {
               updateStatement = UpdateTransactionGroupSetsSql;
            }
            else //StructureGroup
            {
                updateStatement = UpdateStructureGroupSetsSql;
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
            // The key name must match the procedure from GetDeleteStoredProcedureName, e.g. an
            // InvoiceGroup package with DatabaseId 42 goes to Del_TransactionGroupSets with
            // @TransactionGroupSets_Id = 42; a missing DatabaseId throws
            // InvalidOperationException.
            if (((GroupPackage)entity).ContainerGroupType == GroupType.InvoiceGroup)
            {
                DACHelper.AddCommandParameter(dbCommand, "@TransactionGroupSets_Id", DbType.Int64, entity.DatabaseId.Value);
            }
            else
            {
                DACHelper.AddCommandParameter(dbCommand, "@StructureGroupSets_Id", DbType.Int64, entity.DatabaseId.Value);
            }

            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
        }
        #endregion

        #region ProjectGroupImportDAC
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            // A null type is rejected; for any other type an empty string is returned.
            if(masterContainerType == null) throw new ArgumentNullException("Master container type can't be null!");

            return string.Empty;
        }
        #endregion
        #endregion
    }
}
