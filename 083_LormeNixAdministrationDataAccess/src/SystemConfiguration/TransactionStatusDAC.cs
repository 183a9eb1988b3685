using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.DataAccess.ProjectsAssociatesProvider;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.ApplicationFramework.AssociateParameters;

namespace LormeNix.Administration.DataAccess.SystemConfiguration
{
    /// <summary>
    /// Data Access Component for all database functionality dealing with TransactionStatus object
    /// </summary>
    public sealed class TransactionStatusDAC : RootEntitySPDAC<TransactionStatus>, IAssociatesProviderDAC
    {
        /// <summary>
        /// This column name is shared by hydration and the base class id lookups, so renaming it
        /// affects both.
        /// </summary>
        private const string _idColumnName = "TransactionStatusesID";
        private const string CheckNameUniqueSql = "[LormeNix].[Check_TransactionStatusesName]";
        private const string SelectFieldsSql = "[LormeNix].[Get_TransactionStatuses]";
        private const string SelectTransactionStatusByIdSql = "[LormeNix].[Get_TransactionStatusesById]";
        private const string SelectTransactionStatusByBlocksIdSql = "[LormeNix].[Get_TransactionStatusesByBlocksId]";
        private const string SelectTransactionStatusIdByBlocksIdSql = "[LormeNix].[Get_TransactionStatusIdsByBlocksId]";
        private const string GetActiveTransactionStatusIdsAndNames = "[LormeNix].[Get_ActiveTransactionStatusIdsAndNames]";
        private const string GetTransactionStatusIdsAndNamesByBlockStoredProc = "[LormeNix].[Get_TransactionStatusBlocksByBlockId]";
        /// <summary>
        /// The associates query is an EXEC text with named arguments, unlike the bare procedure
        /// name above, and its argument names must match those bound in FillParameters.
        /// </summary>
        private const string GetTransactionStatusIdsAndNamesByBlockSql = "EXEC [LormeNix].[Get_TransactionStatusBlocksByBlockId] @ConfigBlockId, @SelectedTransactionStatusId";
        private const string InsertSql = "[LormeNix].[Insert_TransactionStatuses]";
        private const string UpdateSql = "[LormeNix].[Update_TransactionStatuses]";
        private const string DeleteStoredProcedureSql = "[LormeNix].[Del_TransactionStatuses]";

        /// <summary>
        /// Sets the parameters for the SQL statement used when retrieving an entity object.
        /// </summary>
        /// <param name="db">The database to load.</param>
        /// <param name="dbCommand">The command to load parameters into.</param>
        /// <param name="id">The Guid of the entity object to retrieve.</param>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@TransactionStatusesID", DbType.Guid, id);
        }

        /// <summary>
        /// Sets the parameters for the SQL statement used when retrieving parent that this entity owns.
        /// </summary>
        /// <param name="db">The database to load.</param>
        /// <param name="dbCommand">The command to load parameters into.</param>
        /// <param name="parentType">The type of the specified parent object.</param>
        /// <param name="parentId"></param>
        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@BlocksId", DbType.Guid, parentId);
        }

        /// <summary>
        /// Loads the Insert command parameters for the specified data entity object.
        /// </summary>
        /// <param name="db">The database to load.</param>
        /// <param name="dbCommand">The command to load parameters into.</param>
        /// <param name="entity">The entity object to load.</param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TransactionStatus entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@TransactionStatusesID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@StatusName", DbType.String, entity.StatusName);
            DACHelper.AddCommandParameter(dbCommand, "@ImageID", DbType.Guid, entity.ImageId);
            DACHelper.AddCommandParameter(dbCommand, "@CreateVersion", DbType.Boolean, entity.CreateVersion);
            DACHelper.AddCommandParameter(dbCommand, "@IsSecure", DbType.Boolean, entity.IsSecure);
        }

        /// <summary>
        /// Returns an SQL query string for the retrieving of entity objects
        /// </summary>
        protected override string GetEntityQueryStatement()
        {
            return SelectTransactionStatusByIdSql;
        }

        /// <summary>
        /// Returns the IdColumnName string of this object.
        /// </summary>
        protected override string GetIdColumnName()
        {
            return _idColumnName;
        }

        /// <summary>
        /// Returns an SQL query string for the retrieval of entity Id objects.
        /// </summary>
        /// <param name="parentType">The type of the owning parent entity, i.e. the type to use to retrieve the entity Ids.</param>        
        protected override string GetIdsQueryStatement(Type parentType)
        {
            return SelectTransactionStatusIdByBlocksIdSql;
        }

        /// <summary>
        /// Called while an object is being hydrated, depending on the table row data contents of the dataReader.  Used to convert raw data into a database entity
        /// </summary>
        /// <param name="dataReader">The database access object from the container engineering type</param>
        protected override TransactionStatus CreateEntity(TypedDataReader dataReader)
        {
            // ImageId may be null in the database, so it is read as a nullable Guid; every other
            // column must be non-null or reading fails.
            return new TransactionStatus(dataReader.GetGuid(_idColumnName),
                dataReader.GetString("StatusName"),
                dataReader.GetNullableGuid("ImageId"),
                dataReader.GetBoolean("CreateVersion"),
                dataReader.GetTimeStamp("RecordVersion"),
                dataReader.GetBoolean("IsSecure"));
        }

        /// <summary>
        /// Loads the Update command parameters for the specified data entity object.
        /// </summary>
        /// <param name="db">The database to load.</param>
        /// <param name="dbCommand">The command to load parameters into.</param>
        /// <param name="entity">The entity object to load.</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TransactionStatus entity)
        {
            // Update reuses every insert parameter and adds only the row version, so any parameter
            // added to insert is also sent to the update procedure.
            FillInsertCommandParams(ref db, ref dbCommand, entity);
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);
        }

        /// <summary>
        /// Returns the insert SQL statement to use for inserting the entity.
        /// </summary>        
        protected override string GetInsertStatement()
        {
            return InsertSql;
        }

        /// <summary>
        /// Returns the update SQL statement, used when updating the entity.
        /// </summary>        
        protected override string GetUpdateStatement()
        {
            return UpdateSql;
        }

        /// <summary>
        /// Returns an SQL query string for the retrieval of entity Id/Text objects.
        /// </summary>
        /// <param name="parentType">The type of the owning parent entity, i.e. the type to use to retrieve the entity Ids.</param>        
        public override string GetAllItemsStatement(Type parentType)
        {
            // A null parent means all statuses; a configuration block parent limits them to that
            // block; any other parent type falls back to the base behaviour.
            if (parentType == null)
                return SelectFieldsSql;

            if (parentType == typeof(ConfigurationBlock))
                return SelectTransactionStatusByBlocksIdSql;

            return base.GetAllItemsStatement(parentType);
        }

        /// <summary>
        /// Gets the id and name of a transaction status
        /// </summary>
        /// <returns>Enumerable of transaction status id and name</returns>
        public IEnumerable<IdValuePair> GetAllActiveStatusIdsAndNames()
        {
            // An empty result gives an empty list, never null.
            var transactionStatusIdValues = new List<IdValuePair>();

            try
            {
                var db = CreateDatabase();
                using (DbCommand command = DACHelper.CreateCommand(db, GetActiveTransactionStatusIdsAndNames))
                {
                    using (var dataReader = new TypedDataReader(ExecuteReader(db, command)))
                    {
                        while (dataReader.Read())
                        {
                            // Only the id and name are kept from each row, although the procedure
                            // may return more columns.
                            transactionStatusIdValues.Add(new IdValuePair(dataReader.GetGuid("TransactionStatusesId"), dataReader.GetString("StatusName")));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged or handled centrally and then rethrown unchanged, so
                // callers still see the original failure.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return transactionStatusIdValues;
        }

        /// <summary>
        /// Gets the id, block id, status name and is active flag for the block id passed
        /// </summary>
        /// <param name="blockId"></param>
        /// <param name="selectedTransactionStatusId"></param>
        public IEnumerable<IdValuePair> GetTransactionStatusByBlock(Guid blockId, Guid selectedTransactionStatusId)
        {
            // The declared type is the base pair, but the items are the richer status pairs built
            // by CreateEntityFromDataReader.
            IEnumerable<IdValuePair> transactionStatus = null;

            try
            {
                var db = CreateDatabase();

                using (DbCommand command = DACHelper.CreateCommand(db, GetTransactionStatusIdsAndNamesByBlockStoredProc))
                {
                    DACHelper.AddCommandParameter(command, "@ConfigBlockId", DbType.Guid, blockId);
                    DACHelper.AddCommandParameter(command, "@SelectedTransactionStatusId", DbType.Guid, selectedTransactionStatusId);

                    using (var dataReader = new TypedDataReader(ExecuteReader(db, command)))
                    {
                        // The reader is consumed fully inside the using block, so the list is
                        // complete before the connection is released.
                        transactionStatus = CreateEntityFromDataReader(dataReader);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return transactionStatus;
        }

        /// <summary>
        /// Converts the database entity data returned from the datareader into a collection of entity objects.
        /// </summary>        
        /// <param name="dataReader">The data row(s) representing the entity object(s) to return as collection, base type</param>
        public IEnumerable<TransactionStatusIdValuePair> CreateEntityFromDataReader(TypedDataReader dataReader)
        {
            var transactionStatusIdValues = new List<TransactionStatusIdValuePair>();

            while (dataReader.Read())
            {
                // Each row must supply the block link id and the three flags as non-null values,
                // or reading the row fails.
                transactionStatusIdValues.Add(new TransactionStatusIdValuePair(dataReader.GetGuid("TransactionStatusesId"),
                    dataReader.GetGuid("TransactionStatusBlocksID"),
                    dataReader.GetString("StatusName"),
                    dataReader.GetBoolean("IsActive"),
                    dataReader.GetBoolean("IsException"),
                    dataReader.GetBoolean("IsValidForProduction")));
            }

            return transactionStatusIdValues;
        }

        /// <summary>
        /// Provides the functionality to set the parameters for the SQL statement used when retrieving parents that owns these children.
        /// </summary>
        /// <param name="database">The database to load.</param>
        /// <param name="command"></param>
        /// <param name="type">The type of the specified parent object.</param>
        /// <param name="guid"></param>
        public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type type, Guid guid)
        {
            // The same block id parameter name as FillIdsQueryCommandParams is used, since both
            // feed block based id queries.
            DACHelper.AddCommandParameter(command, "@BlocksId", DbType.Guid, guid);
        }

        /// <summary>
        /// Overridden.  Fill the delete stored procedure command parameters.
        /// </summary>
        /// <param name="db">The database that the command belongs to.</param>
        /// <param name="dbCommand">The delete stored procedure command.</param>
        /// <param name="id">The primary key for the database row being deleted.</param>
        /// <param name="timeStamp">The timestamp for the database row being deleted.</param>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@TransactionStatusesID", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// Overridden. Name of the delete stored procedure.
        /// </summary>
        protected override string GetDeleteStoredProcedureName(BaseEntity entity)
        {
            return DeleteStoredProcedureSql;
        }

        /// <summary>
        /// Checks the database for name uniqueness
        /// </summary>
        /// <param name="transactionStatus">Transaction Status</param>
        /// <returns>True or false</returns>
        public bool IsUniqueStatusName(TransactionStatus transactionStatus)
        {
            try
            {
                var db = CreateDatabase();

                using (DbCommand command = DACHelper.CreateCommand(db, CheckNameUniqueSql))
                {
                    DACHelper.AddCommandParameter(command, "@StatusName", DbType.String, transactionStatus.StatusName);
                    DACHelper.AddCommandParameter(command, "@TransactionStatusesId", DbType.Guid, transactionStatus.Id);
                    // The procedure must return a single boolean value; a null or differently
                    // typed result makes this cast throw. The status's own id is passed so that an
                    // existing status is not reported as clashing with itself.
                    return (bool)ExecuteScalar(db, command);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Passes filter parameters to this DAC object's DataBase object for Associates query
        /// </summary>
        /// <param name="db">Database object to assign parameters to</param>
        /// <param name="command">The DBCommand object to assign parameters to</param>
        /// <param name="associatesParameter">Object containing the parameter values to be use to set filtering query parameters</param>
        public void FillParameters(Database db, DbCommand command, ISupplyAssociatesParameter associatesParameter)
        {
            DACHelper.AddCommandParameter(command, "@ConfigBlockId", DbType.Guid, associatesParameter.BusinessLevelParameter.TransactionStatusConfigBlockId);
            // The cast requires the associates parameter to be an
            // OrderTransactionAssociatesParameter; any other implementation throws an invalid cast
            // exception.
            DACHelper.AddCommandParameter(command, "@SelectedTransactionStatusId", DbType.Guid, ((OrderTransactionAssociatesParameter)associatesParameter).OrderTransactionStatusId);
        }

        /// <summary>
        /// Gets the owner specific query string to populate an Associates collection
        /// </summary>
        /// <param name="OwnerType">The object type who will actually own the Associates</param>
        /// <returns>Return the string of the stored procedure used to populate an Associates collection</returns>
        public string GetAssociateSqlStatement(Type OwnerType)
        {
            // The owner type is ignored, so every owner gets the same block based status list.
            return GetTransactionStatusIdsAndNamesByBlockSql;
        }
    }
}
