using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.DataAccess.ProductItemStructures
{
    /// <summary>
    /// Option data access through stored procedures, as the site DAC does: options are looked up,
    /// updated and deleted by their Int64 database key, and the Guid is only sent on insert.
    /// </summary>
    public sealed class OptionDAC : RootEntitySPDAC<Option>
    {
        #region Private members
        private const string SelectSql = @"[LormeNix].[Get_Option]";
        private const string SelectAllSql = @"[LormeNix].[Get_Options]";
        private const string InsertSql = @"[LormeNix].[Insert_Option]";
        private const string UpdateSql = @"[LormeNix].[Update_Option]";
        private const string DeleteStoredProcedureSql = @"[LormeNix].[Del_Option]";
        #endregion

        protected override string DeleteStoredProcedureName
        {
            get { return OptionDAC.DeleteStoredProcedureSql; }
        }

        protected override Option CreateEntity(TypedDataReader dataReader)
        {
            return new Option(dataReader.GetGuid("OptionsID"), dataReader.GetInt64(GetIdColumnName()), dataReader.GetString("OptionName"),
                              dataReader.GetGuid("StructuresID"), dataReader.GetInt64("Structures_ID"),
                              dataReader.GetGuid("TransactionsID"), dataReader.GetInt64("Transactions_ID"),
                              dataReader.GetGuid("OptionReferenceID"), dataReader.GetNullableGuid("ParentOptionReferenceID"),
                              dataReader.GetNullableInt64("ParentOptions_ID"), dataReader.GetTimeStamp("RecordVersion"));
        }

        protected override string GetIdColumnName()
        {
            return "Options_ID";
        }

        public override string GetAllItemsStatement(Type parentType)
        {
            return OptionDAC.SelectAllSql;
        }

        protected override string GetEntityQueryStatement()
        {
            return OptionDAC.SelectSql;
        }

        protected override string GetIdsQueryStatement(Type parentType)
        {
            return String.Empty;
        }

        protected override string GetInsertStatement()
        {
            return OptionDAC.InsertSql;
        }

        protected override string GetUpdateStatement()
        {
            return OptionDAC.UpdateSql;
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Int64 databaseId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Options_ID", DbType.Int64, databaseId);
        }

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, System.Type parentType, Guid parentId)
        {
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, Option entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@OptionsID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@OptionName", DbType.String, entity.Name);
            DACHelper.AddCommandParameter(dbCommand, "@Structures_ID", DbType.Int64, entity.StructureDbId);
            DACHelper.AddCommandParameter(dbCommand, "@Transactions_ID", DbType.Int64, entity.TransactionDbId);
            DACHelper.AddCommandParameter(dbCommand, "@OptionReferenceID", DbType.Guid, entity.OptionReferenceId);
            DACHelper.AddCommandParameter(dbCommand, "@ParentOptions_ID", DbType.Int64, entity.ParentDbId);
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Option entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Options_ID", DbType.Int64, entity.DatabaseId.Value);
            DACHelper.AddCommandParameter(dbCommand, "@OptionName", DbType.String, entity.Name);
            DACHelper.AddCommandParameter(dbCommand, "@ParentOptions_ID", DbType.Int64, entity.ParentDbId);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Int64 databaseId, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Options_ID", DbType.Int64, databaseId);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        public override IEnumerable<BaseEntity> CreateEntities(TypedDataReader dataReader)
        {
            List<Option> entities = new List<Option>();

            while (dataReader.Read())
            {
                entities.Add(CreateEntity(dataReader));
            }

            return entities.ToArray();
        }
    }
}
