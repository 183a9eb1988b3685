/*
 * Maps Site rows to and from stored procedures in the LormeNix schema, supplying procedure names,
 * parameter sets and a row-to-entity converter to the RootEntitySPDAC base. A site is read,
 * updated and deleted by its Int64 database id, while an insert sends its Guid. For that reason
 * the Guid-based query and delete overloads add no parameters. Updates and deletes send the row
 * version back as @PrimaryKeyTimeStamp alongside the database id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders
{
    public sealed class SiteDAC : RootEntitySPDAC<Site>
    {
        #region Private members
        private const string SelectSql = @"[LormeNix].[Get_Site]";
        private const string SelectAllSql = @"[LormeNix].[Get_Sites]";
        private const string InsertSql = @"[LormeNix].[Insert_Site]";
        private const string UpdateSql = @"[LormeNix].[Update_Site]";
        private const string DeleteStoredProcedureSql = @"[LormeNix].[Del_Site]";
        #endregion

        protected override string DeleteStoredProcedureName
        {
            get { return SiteDAC.DeleteStoredProcedureSql; }
        }

        protected override Site CreateEntity(TypedDataReader dataReader)
        {
            // Reads the Guid, the Int64 key named by GetIdColumnName, the name and the row version
            // from the current row. It does not advance the reader, so the caller must already
            // have called Read.
            return new Site(dataReader.GetGuid("SiteId"), dataReader.GetInt64(GetIdColumnName()), dataReader.GetString("SiteName"), dataReader.GetTimeStamp("RecordVersion"));
        }

        protected override string GetIdColumnName()
        {
            // CreateEntity reads its Int64 key through this name, so changing it changes which
            // column supplies DatabaseId.
            return "Site_Id";
        }

        public override string GetAllItemsStatement(Type parentType)
        {
            return SiteDAC.SelectAllSql;
        }

        protected override string GetEntityQueryStatement()
        {
            return SiteDAC.SelectSql;
        }

        protected override string GetIdsQueryStatement(Type parentType)
        {
            // Sites have no ids-by-parent statement, and the matching FillIdsQueryCommandParams
            // adds nothing.
            return String.Empty;
        }

        protected override string GetInsertStatement()
        {
            return SiteDAC.InsertSql;
        }

        protected override string GetUpdateStatement()
        {
            return SiteDAC.UpdateSql;
        }

        #region Fill Query Command Params

        /// <summary>
        /// Sites are not looked up by Guid here, so this overload leaves the command without
        /// parameters.
        /// </summary>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Int64 databaseId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Site_Id", DbType.Int64, databaseId);
        }

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, System.Type parentType, Guid parentId)
        {
        }

        #endregion

        #region Fill Insert Command Params

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, Site entity)
        {
            // The insert passes only the Guid and the name, because no database id exists before
            // the row is stored.
            DACHelper.AddCommandParameter(dbCommand, "@SiteId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@SiteName", DbType.String, entity.Name);
        }

        #endregion

        #region Fill Update Command Params

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Site entity)
        {
            // DatabaseId.Value throws InvalidOperationException when the entity has no database
            // id, so only sites that already have one can be updated.
            DACHelper.AddCommandParameter(dbCommand, "@Site_Id", DbType.Int64, entity.DatabaseId.Value);
            DACHelper.AddCommandParameter(dbCommand, "@SiteName", DbType.String, entity.Name);
            // The version that CreateEntity read is sent back with the key, so the procedure
            // receives the version the caller last loaded.
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
        }

        #endregion

        #region Fill Delete Stored Procedure Parameters

        /// <summary>
        /// The Guid-based delete adds no parameters; deletion binds through the Int64 overload
        /// below.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Int64 databaseId, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Site_Id", DbType.Int64, databaseId);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        #endregion

        public override IEnumerable<BaseEntity> CreateEntities(TypedDataReader dataReader)
        {

            // Every remaining row becomes a Site through CreateEntity. An empty reader yields an
            // empty array, and the list is copied to an array before it is returned.
            List<Site> entities = new List<Site>();

            while (dataReader.Read())
            {
                entities.Add(CreateEntity(dataReader));
            }

            return entities.ToArray();

        }

    }
}
