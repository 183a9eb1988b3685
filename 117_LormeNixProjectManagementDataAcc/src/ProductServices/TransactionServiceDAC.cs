namespace LormeNix.ProjectManagement.DataAccess.ProductServices
{
    using Foundation.Core.Exceptions;
    using Infrastructure.DAC;
    using Infrastructure.Entity;
    using Infrastructure.ManagerBC;
    using Infrastructure.Resources;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using ProjectManagement.BusinessEntities.ProductItemStructures;
    using ProjectManagement.BusinessEntities.ProductServices;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Data.SqlTypes;
    using System.Linq;

    /// <summary>
    /// TransactionServiceDAC class.
    /// </summary>
    public sealed class TransactionServiceDAC : RootEntitySPDAC<TransactionService>, IChildrenOfMasterContainerDAC, IEntityCreator, ISaveBulkChangesDAC<TransactionService>
    {
        /// <summary>
        ///  SQL statement for getting all Transaction relate Service. 
        /// </summary>
        private const string GetTransationServiceStoredProc = "EXEC [LormeNix].[Get_TransactionService] @Transactions_Id";

        /// <summary>
        /// Guid id column read back from result rows; the numeric id uses the separate
        /// TransactionServices_ID column.
        /// </summary>
        private const string IdColumnName = "TransactionServicesID";

        /// <summary>
        /// Name of the stored procedure that saves transaction services.
        /// </summary>
        private const string SaveTransactionServiceSql = "[LormeNix].[Save_TransactionServices]";

        /// <summary>
        /// Name of the stored procedure that deletes transaction services.
        /// </summary>
        private const string DeleteStoredProcedureSql = "[LormeNix].[Del_TransactionServices]";

        /// <summary>
        /// Gets the delete stored procedure name.
        /// </summary>
        /// <value>The delete stored procedure name.</value>
        protected override string DeleteStoredProcedureName
        {
            get
            {
                return DeleteStoredProcedureSql;
            }
        }

        /// <summary>
        /// Returns the id column name.
        /// </summary>
        /// <returns>The id column name.</returns>
        protected override string GetIdColumnName()
        {
            return TransactionServiceDAC.IdColumnName;
        }

        /// <summary>
        /// Called to fill the insert stored procedure parameters".
        /// </summary>
        /// <param name="db">The active database.</param>
        /// <param name="dbCommand">The active db command.</param>
        /// <param name="entity">The entity to insert.</param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TransactionService entity)
        {
            // Insert and update share this parameter set and the same Save procedure, so the
            // procedure must decide between insert and update from the ids it receives.
            DACHelper.AddCommandParameter(dbCommand, "@TransactionServicesId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@TransactionServices_Id", DbType.Int64, entity.DatabaseId);
            DACHelper.AddCommandParameter(dbCommand, "@ServicesId", DbType.Guid, entity.ServicesId);
            DACHelper.AddCommandParameter(dbCommand, "@Transactions_ID", DbType.Int64, entity.OrderTransactionDbId);
            DACHelper.AddCommandParameter(dbCommand, "@Structures_Id", DbType.Int64, entity.StructureDbId);
            DACHelper.AddCommandParameter(dbCommand, "@Sets_Id", DbType.Int64, entity.SetDbId);
            DACHelper.AddCommandParameter(dbCommand, "@Note", DbType.String, entity.Note);
            // The measurement is narrowed to float before being sent as a double, so precision
            // beyond single precision is dropped before it reaches the database.
            DACHelper.AddCommandParameter(dbCommand, "@ActualMeasurement", DbType.Double, (float)entity.ActualMeasurement);
            DACHelper.AddCommandParameter(dbCommand, "@Quantity", DbType.Int32, entity.TotalQuantity);
            DACHelper.AddCommandParameter(dbCommand, "@RoundingFactor", DbType.Byte, entity.RoundingFactor);
            DACHelper.AddCommandParameter(dbCommand, "@UnitOfMeasure", DbType.Byte, entity.UnitOfMeasure);
            DACHelper.AddCommandParameter(dbCommand, "@CanApplyTax", DbType.Boolean, entity.CanApplyTax);
            // CreatedTime is sent as a raw Int64 value, not a DateTime.
            DACHelper.AddCommandParameter(dbCommand, "@CreatedTime", DbType.Int64, entity.CreatedTime);
            // The stored row version is sent as @PrimaryKeyTimeStamp for the save's concurrency
            // check.
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
            DACHelper.AddCommandParameter(dbCommand, "@ItemGroupsId", DbType.Guid, entity.ReportGroupId);
            DACHelper.AddCommandParameter(dbCommand, "@ItemSettingsId", DbType.Guid, entity.ItemSettingsId);
            // The manual change status enum is sent as a single byte; its values must fit in a
            // byte.
            DACHelper.AddCommandParameter(dbCommand, "@IsManualChange", DbType.Byte, entity.ManualCostChangeStatus);
        }

        /// <summary>
        /// Called to fill the update stored procedure parameters".
        /// </summary>
        /// <param name="db">The active database.</param>
        /// <param name="dbCommand">The active db command.</param>
        /// <param name="entity">The entity to save.</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TransactionService entity)
        {
            // Update reuses the insert parameters unchanged because both map to the same save
            // procedure.
            this.FillInsertCommandParams(ref db, ref dbCommand, entity);
        }

        /// <summary>
        /// Builds a configuration node entity from the given typed data reader.
        /// </summary>
        /// <param name="dataReader">A typed sqldata record.</param>
        /// <returns>A TransactionService entity.</returns>
        protected override TransactionService CreateEntity(TypedDataReader dataReader)
        {
            // Argument order must follow the TransactionService constructor; Guid and numeric ids
            // for sets, structures and transactions are read as separate columns, and the fixed
            // false is passed in every case.
            return new TransactionService(dataReader.GetGuid(TransactionServiceDAC.IdColumnName), 
                                          dataReader.GetInt64("TransactionServices_ID"), 
                                          dataReader.GetNullableGuid("ServicesID"), 
                                          dataReader.GetString("ServiceName"), 
                                          dataReader.GetByte("RoundingFactor"), 
                                          dataReader.GetByte("UnitOfMeasure"), 
                                          dataReader.GetBoolean("CanApplyTax"), 
                                          dataReader.GetGuid("TransactionsID"), 
                                          dataReader.GetGuid("StructuresID"), 
                                          dataReader.GetNullableGuid("SetsID"), 
                                          dataReader.GetNullableInt64("Sets_ID"), 
                                          dataReader.GetInt64("Structures_ID"), 
                                          dataReader.GetInt64("Transactions_ID"), 
                                          dataReader.GetFloat("ActualMeasurement"), 
                                          dataReader.GetInt32("Quantity"), 
                                          dataReader.GetString("Note"),
                                          dataReader.GetInt64("CreatedTime"),
                                          dataReader.GetTimeStamp("RecordVersion"),
                                          dataReader.GetNullableGuid("ItemSettingsID"),
                                          dataReader.GetNullableGuid("ItemGroupsID"),
                                          false,
                                          dataReader.GetEnum<ManualCostChangeStatus>("IsManualChange"));
        }

        /// <summary>
        /// Returns the update stored procedure name.
        /// </summary>
        /// <returns>A stored procedure name.</returns>
        protected override string GetUpdateStatement()
        {
            return SaveTransactionServiceSql;
        }

        /// <summary>
        /// Returns the insert stored procedure name.
        /// </summary>
        /// <returns>A stored procedure name.</returns>
        protected override String GetInsertStatement()
        {
            return SaveTransactionServiceSql;
        }

        /// <summary>
        /// Called when [fill delete stored procedure parameters].
        /// </summary>
        /// <param name="db">The db.</param>
        /// <param name="dbCommand">The st command.</param>
        /// <param name="entities">The Entities.</param>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, TransactionService[] entities)
        {
            // Deletes go in one call as a list of Guid and database id pairs; every entity must
            // already have a database id or Value throws.
            DataTable itemTable = DACHelper.CreateDataTableForIdDbIdList(entities.Select(e => new KeyValuePair<Guid, long>(e.Id, e.DatabaseId.Value)).ToArray());
            SqlParameter commandParam = new SqlParameter("@TransactionServicesIdList", itemTable);
            commandParam.SqlDbType = SqlDbType.Structured;
            dbCommand.Parameters.Add(commandParam);
            // The transaction id is taken from the first entity only, so the batch must belong to
            // one transaction and must not be empty, or First throws.
            DACHelper.AddCommandParameter(dbCommand, "@Transactions_Id", DbType.Int64, entities.First().OrderTransactionDbId);
        }

        /// <summary>
        /// Builds the SELECT statement for a children of a master container.
        /// </summary>
        /// <param name="masterContainerType">Type of the master container.</param>
        /// <returns>SELECT statement for a children of a master container.</returns>
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            if (masterContainerType == null)
            {
                throw new ArgumentNullException("Master container type can't be null!");
            }

            // The same procedure is returned for any non-null container type; it expects
            // @Transactions_Id to be supplied by the caller.
            return TransactionServiceDAC.GetTransationServiceStoredProc;
        }

        /// <summary>
        /// Delete the entities from the datastore.
        /// </summary>
        /// <param name="entities">Entities to be deleted.</param>
        /// <returns>True if deleted; otherwise false.</returns>
        public bool Delete(TransactionService[] entities)
        {
            return this.DeleteBulkChanges(entities);
        }

        public void Insert(TransactionService[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            this.InsertBulkChanges(entities, entityParentInfoCollection);
        }

        public bool Update(TransactionService[] entities, out IList<TransactionService> conflictingEntities)
        {
            return this.UpdateBulkChanges(entities, out conflictingEntities);
        }
    }
}
