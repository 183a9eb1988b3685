/*
 * Handles orientation definitions, each a pair of standard and reverse strings, stored as root
 * entities through stored procedures. A row can be loaded by its Guid or by its Int64 database id,
 * and all rows can be read with CreateEntities. Insert, update and delete each have their own
 * procedure. GetIdColumnName supplies the Int64 key name both to the reader and to the database-id
 * parameters, so those stay in step. Listing ids for a parent is not supported: its statement is
 * empty and its parameter method throws.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders
{
    /// <summary>
    /// Derives from RootEntitySPDAC and implements none of the child-entity interfaces, so
    /// orientations are loaded on their own rather than under a parent.
    /// </summary>
    public sealed class OrientationDAC : RootEntitySPDAC<OrientationDefinition>
    {
        private const string SelectSql = "[LormeNix].[Get_OrientationsByOrientationId]";
        private const string SelectAllSql = "[LormeNix].[Get_Orientations]";
        private const string InsertSql = "[LormeNix].[Insert_Orientation]";
        private const string UpdateSql = "[LormeNix].[Update_Orientation]";
        private const string DeleteStoredProcedureSql = "[LormeNix].[Del_Orientation]";

        protected override string DeleteStoredProcedureName
        {
            get { return DeleteStoredProcedureSql; }
        }

        /// <summary>
        /// The database id column is read through GetIdColumnName, so renaming it there also
        /// changes this lookup.
        /// </summary>
        protected override OrientationDefinition CreateEntity(TypedDataReader dataReader)
        {
            var timestamp = dataReader.GetTimeStamp("RecordVersion");
            
            var id = dataReader.GetGuid("OrientationId");
            var dbId = dataReader.GetInt64(GetIdColumnName());
            var standard = dataReader.GetString("Standard");
            var reverse = dataReader.GetString("Reverse");

            return new OrientationDefinition(id, dbId, standard, reverse, timestamp);
        }

        protected override string GetIdColumnName()
        {
            return "Orientation_Id";
        }

        /// <summary>
        /// The parent type is ignored; the same list procedure serves every caller.
        /// </summary>
        public override string GetAllItemsStatement(Type parentType)
        {
            return SelectAllSql;
        }

        protected override string GetEntityQueryStatement()
        {
            return SelectSql;
        }

        /// <summary>
        /// Empty because ids cannot be listed by parent; FillIdsQueryCommandParams throws on the
        /// same path.
        /// </summary>
        protected override string GetIdsQueryStatement(Type parentType)
        {
            return string.Empty;
        }
        protected override string GetInsertStatement()
        {
            return InsertSql;
        }

        protected override string GetUpdateStatement()
        {
            return UpdateSql;
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@OrientationId", DbType.Guid, id);
        }

        /// <summary>
        /// The parameter name is the value returned by GetIdColumnName, the same name used for the
        /// delete parameter.
        /// </summary>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, long databaseId)
        {
            DACHelper.AddCommandParameter(dbCommand, this.GetIdColumnName(), DbType.Int64, databaseId);
        }

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Insert sends only the Guid and the two strings, with no database id or version.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, OrientationDefinition entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@OrientationId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@Standard", DbType.String, entity.StandardOrientation);
            DACHelper.AddCommandParameter(dbCommand, "@Reverse", DbType.String, entity.ReverseOrientation);
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, OrientationDefinition entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Orientation_Id", DbType.Int64, entity.DatabaseId);
            DACHelper.AddCommandParameter(dbCommand, "@Standard", DbType.String, entity.StandardOrientation);
            DACHelper.AddCommandParameter(dbCommand, "@Reverse", DbType.String, entity.ReverseOrientation);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
        }

        /// <summary>
        /// The Guid overload adds no parameters, so only the database-id overload below gives the
        /// delete procedure its key.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        { }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, long databaseId, SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, this.GetIdColumnName(), DbType.Int64, databaseId);
        }

        /// <summary>
        /// Reads every row until the reader is exhausted, so an empty result gives an empty array.
        /// The local named customers holds orientations.
        /// </summary>
        public override IEnumerable<BaseEntity> CreateEntities(TypedDataReader dataReader)
        {
            List<OrientationDefinition> customers = new List<OrientationDefinition>();
            while (dataReader.Read())
            {
                customers.Add(CreateEntity(dataReader));
            }
            return customers.ToArray();
        }
    }
}
