using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.Entity;

namespace LormeNix.Infrastructure.BusConfiguration.DataAccess.DAC
{
    /// <summary>
    /// Only insert, delete and lookup by database id are supported; GUID lookups, id queries and
    /// updates throw NotSupportedException.
    /// </summary>
    public sealed class ProductionRegistrationDAC : RootEntitySPDAC<ProductionRegistration>
    {
        protected override string DeleteStoredProcedureName { get { return "[LormeNix].[Delete_ProductionRegistration]"; } }

        public override string GetAllItemsStatement(Type parentType)
        {
            return "[LormeNix].[Get_ProductionRegistrations]";
        }

        protected override ProductionRegistration CreateEntity(TypedDataReader dataReader)
        {
            var productionRegistration             = new ProductionRegistration();
            // Reads the same column name that the delete and query parameters use as the key.
            productionRegistration.DatabaseId = dataReader.GetInt64("ProductionRegistrations_Id");
            productionRegistration.Description     = dataReader.GetString("Description");
            productionRegistration.Queue           = dataReader.GetString("Queue");
            return productionRegistration;
        }

        /// <summary>
        /// Deletion is by id alone; the timestamp is ignored, so no concurrency check is made.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, long databaseId, SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "ProductionRegistrations_Id", DbType.Int64, databaseId);
        }

        /// <summary>
        /// Registrations have no GUID key, so a lookup by GUID cannot be served.
        /// </summary>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            throw new NotSupportedException();
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, long databaseId)
        {
            DACHelper.AddCommandParameter(dbCommand, "ProductionRegistrations_Id", DbType.Int64, databaseId);
        }

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only the two strings are sent; the database id comes from the insert procedure.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, ProductionRegistration   entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "Description", DbType.String, entity.Description);
            DACHelper.AddCommandParameter(dbCommand, "Queue"      , DbType.String, entity.Queue      );
        }


        /// <summary>
        /// Registrations cannot be changed in place; callers must delete and insert again.
        /// </summary>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, ProductionRegistration entity)
        {
            throw new NotSupportedException();
        }

        protected override string GetEntityQueryStatement()
        {
            return "[LormeNix].[Get_ProductionRegistrationByProductionRegistrations_Id]";
        }

        protected override string GetIdColumnName()
        {
            throw new NotSupportedException();
        }

        protected override string GetIdsQueryStatement(Type parentType)
        {
            throw new NotSupportedException();
        }

        protected override string GetInsertStatement()
        {
            return "[LormeNix].[Insert_ProductionRegistration]";
        }

        protected override string GetUpdateStatement()
        {
            throw new NotSupportedException();
        }        
    }
}
