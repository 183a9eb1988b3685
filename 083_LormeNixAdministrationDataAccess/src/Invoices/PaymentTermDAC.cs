using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities.Invoices;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.ConfigurationBlockComponent.DataAccess;
using LormeNix.Common.DataAccess.ProjectsAssociatesProvider;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Administration.DataAccess.Invoices
{
    /// <summary>
    /// Data Access Component for the PaymentTerm 
    /// </summary>
    public sealed class PaymentTermDAC: ConfigurationBlockItemDAC<PaymentTerm>, IAssociatesProviderDAC
    {
        #region Constants
       
        /// <summary>
        /// Each EXEC text names its parameters explicitly, so the names added by the Fill methods
        /// must match these placeholders; a parameter with a different name is not bound.
        /// </summary>
        private const string _getPaymentTermSql = "EXEC [LormeNix].[Get_PaymentTerms] @PaymentTermsId";
        private const string _getPaymentTermIdsByBlockIdSql = "EXEC [LormeNix].[Get_PaymentTermIdsByBlocksId] @BlocksId";
        private const string _getPaymentTermByBlockIdSql = "EXEC [LormeNix].[Get_PaymentTermsByBlocksId] @BlocksId";
        private const string _selectPaymentTermNamesByBlockIdStoredProcedure = "EXEC [LormeNix].[Get_PaymentTermsProjects] @BlocksId";

        /// <summary>
        /// Shared by CreateEntity, the name list and GetIdColumnName, so the result column of every
        /// procedure here must keep this exact name.
        /// </summary>
        private const string _idColumn = "PaymentTermsID";

        /// <summary>
        /// The EXEC passes parameters by name, so the order in which FillInsertCommandParams adds
        /// them does not have to follow this list.
        /// </summary>
        private const string _insertPaymentTermSql = "EXEC [LormeNix].[Insert_PaymentTerms] @PaymentTermsID, @Description, @DaysForPayment, @BlocksID, @IsActive, @IsDefault";

        /// <summary>
        /// Only the procedure name is given, without EXEC, because the base class runs it as a
        /// stored procedure call rather than as a text batch.
        /// </summary>
        private const string _deleteStoredProcedureSql = "[LormeNix].[Del_PaymentTerms]";

        /// <summary>
        /// Same parameter set as the insert plus the row version, which the procedure can compare
        /// against the stored one before it updates.
        /// </summary>
        private const string _updatePaymentTermSql = "EXEC [LormeNix].[Update_PaymentTerms] @PaymentTermsID, @Description, @DaysForPayment, @BlocksID, @IsActive, @IsDefault, @PrimaryKeyTimeStamp";

        /// <summary>
        /// The check receives the term's own id as well, so a term being edited can be told apart
        /// from a different term in the same block with the same description.
        /// </summary>
        private const string _checkUniqueSql = "EXEC [LormeNix].[Check_PaymentTermDescriptionIsUnique] @PaymentTermsID, @Description, @BlocksID";

        /// <summary>
        /// Bare procedure name like the delete; the base class builds the stored procedure command
        /// and FillCopyItemStoredProcedureParams supplies its arguments.
        /// </summary>
        private const string _copyPaymentTermsSPSql = "[LormeNix].[ConfigBlock_CopyPaymentTerms]";
        #endregion

        #region Properties

        /// <summary>
        /// Gets the delete procedure name.
        /// </summary>
        /// <value>The name of the delete stored procedure.</value>
        protected override string DeleteStoredProcedureName
        {
            get { return _deleteStoredProcedureSql; }
        }

        /// <summary>
        /// Gets a string containing the copy index item stored procedure name
        /// </summary>
        protected override string CopyItemStoredProcedureStatement
        {
            get
            {
                return _copyPaymentTermsSPSql;
            }
        }
        #endregion

        #region Internal Methods

        #region QueryStatement methods

        /// <summary>
        /// Gets the entity's select query statement.
        /// </summary>
        /// <returns>The sql query.</returns>
        protected override string GetEntityQueryStatement()
        {
            return _getPaymentTermSql;
        }

        /// <summary>
        /// Gets ids' query statement.
        /// </summary>
        /// <param name="parentType">Type of the parent.</param>
        /// <returns>The ids query statement.</returns>
        protected override string GetIdsQueryStatement(Type parentType)
        {
            // The parent type is ignored: payment terms are looked up only by configuration block,
            // whatever the parent is.
            return _getPaymentTermIdsByBlockIdSql;
        }

        #endregion

        /// <summary>
        /// Gets ids' column name.
        /// </summary>
        /// <returns></returns>
        protected override string GetIdColumnName()
        {
            return _idColumn;
        }

        #region FillCommandParams methods

        /// <summary>
        /// Fills the entity's query command parameters.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The command.</param>
        /// <param name="id">The id of the entity.</param>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@PaymentTermsID", DbType.Guid, id);
        }

        /// <summary>
        /// Fills ids' query command parameters.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The command.</param>
        /// <param name="parentType">Type of the parent.</param>
        /// <param name="parentId">The parent id.</param>
        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@BlocksID", DbType.Guid, parentId);
        }

        /// <summary>
        /// Fills insert command parameters.
        /// </summary>
        /// <param name="db">The db.</param>
        /// <param name="dbCommand">The command.</param>
        /// <param name="entity">The entity.</param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, PaymentTerm entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@PaymentTermsID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@Description", DbType.String, entity.Description);
            // DaysForPayment is sent as Int16 to match the nullable short that CreateEntity reads
            // back.
            DACHelper.AddCommandParameter(dbCommand, "@DaysForPayment", DbType.Int16, entity.DaysForPayment);
            DACHelper.AddCommandParameter(dbCommand, "@IsActive", DbType.Boolean, entity.IsActive);
            DACHelper.AddCommandParameter(dbCommand, "@IsDefault", DbType.Boolean, entity.IsDefault);
            DACHelper.AddCommandParameter(dbCommand, "@BlocksID", DbType.Guid, entity.ConfigurationBlockId);
        }
        #endregion

        #endregion

        #region Protected methods

        /// <summary>
        /// Creates a PaymentTerm business entity from the PaymentTerms tables.
        /// </summary>
        /// <param name="dataReader">The data reader.</param>
        /// <returns>The business entity representing the PaymentTerm.</returns>
        protected override PaymentTerm CreateEntity(TypedDataReader dataReader)
        {
            Guid id = dataReader.GetGuid(_idColumn);
            string description = dataReader.GetString("Description");
            // Days for payment may be null in the table, so it is read as a nullable short and not
            // a plain short.
            short? daysForPayment = dataReader.GetNullableInt16("DaysForPayment");
            Guid blockId = dataReader.GetGuid("BlocksID");
            bool isActive = dataReader.GetBoolean("IsActive");
            bool isDefault = dataReader.GetBoolean("IsDefault");
            // The row version read here becomes the entity's TimeStamp, which update and delete
            // later send back as @PrimaryKeyTimeStamp.
            var timestamp = dataReader.GetTimeStamp("RecordVersion");

            PaymentTerm paymentTerm = new PaymentTerm(id, description, daysForPayment, blockId, isActive, isDefault, timestamp);

            return paymentTerm;
        }

        /// <summary>
        /// Gets the update statement.
        /// </summary>
        /// <returns></returns>
        protected override string GetUpdateStatement()
        {
            return _updatePaymentTermSql;
        }

        /// <summary>
        /// Gets the insert statement.
        /// </summary>
        /// <returns></returns>
        protected override string GetInsertStatement()
        {
            return _insertPaymentTermSql;
        }

        /// <summary>
        /// Fills the update command params.
        /// </summary>
        /// <param name="db">The db.</param>
        /// <param name="dbCommand">The db command.</param>
        /// <param name="entity">The entity.</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, PaymentTerm entity)
        {
            // Update reuses every insert parameter, so a column added to the insert must also be
            // accepted by the update procedure, or the update command carries a parameter it does
            // not declare.
            FillInsertCommandParams(ref db, ref dbCommand, entity);
            // Added after the insert parameters; with named parameters this order does not matter.
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
        }

        /// <summary>
        /// Fills the delete stored procedure parameters.
        /// </summary>
        /// <param name="db">The db.</param>
        /// <param name="dbCommand">The stored procedure.</param>
        /// <param name="id">The id.</param>
        /// <param name="timeStamp">The time stamp.</param>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@PaymentTermsID", DbType.Guid, id);
            // The row version goes with the id so the delete procedure can act only on the version
            // the caller last read.
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// Fills the copy item stored procedure parameters.
        /// </summary>
        /// <param name="db">A database instance of Microsoft EnterpriseLibrary</param>
        /// <param name="dbCommand">the stored procedure will be run by Microsoft EnterpriseLibrary</param>
        /// <param name="guidsToCopy">A string containing the guid ids delimited by semicolon</param>
        /// <param name="dependentGuidsToCopy">A string containing dependent ids delimited by semicolon</param>
        /// <param name="targetBlocksId">Blocks id of the destination where items will be copied</param>
        protected override void FillCopyItemStoredProcedureParams(Database db, DbCommand dbCommand, string guidsToCopy, 
                                                                  string dependentGuidsToCopy, Guid targetBlocksId)
        {
            // Only the target block and the id list are sent; dependentGuidsToCopy is not passed
            // to this procedure.
            DACHelper.AddCommandParameter(dbCommand, "@BlocksID", DbType.Guid, targetBlocksId);
            // guidsToCopy is one semicolon-delimited string, for example "id1;id2", and the
            // procedure splits it itself.
            DACHelper.AddCommandParameter(dbCommand, "@PaymentTermsIDs", DbType.String, guidsToCopy);
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Gets PaymentTerms by configuration block.
        /// </summary>
        /// <param name="blockId">The block id.</param>
        /// <returns>List of payment terms.</returns>
        internal List<PaymentTerm> GetPaymentTermsByConfigurationBlock(Guid blockId)
        {
            List<PaymentTerm> paymentTerms = new List<PaymentTerm>();
            try
            {
                Database database = base.CreateDatabase();
                // The command is created as text, not as a stored procedure, because the statement
                // is a complete EXEC batch.
                using (DbCommand cmd = DACHelper.CreateCommand(database, _getPaymentTermByBlockIdSql, false, (byte)CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(cmd, "@BlocksID", DbType.Guid, blockId);
                    // Disposing the reader before the command closes the reader's result set while
                    // the command is still alive.
                    using (TypedDataReader reader = new TypedDataReader(base.ExecuteReader(database, cmd)))
                    {
                        // When the block has no payment terms, the loop never runs and the method
                        // returns an empty list, not null.
                        PaymentTerm paymentTerm = null;
                        while (reader.Read())
                        {
                            paymentTerm = CreateEntity(reader);
                            paymentTerms.Add(paymentTerm);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                // The exception is handed to the shared handler and then rethrown unchanged, so
                // callers still see the original failure.
                throw;
            }
            return paymentTerms;
        }

        /// <summary>
        /// Determines whether a payment term description is unique
        /// </summary>
        /// <param name="id">The payment term id</param>
        /// <param name="blockId">The company profile blocks id</param>
        /// <param name="paymentTermDescription">string</param>
        /// <returns>boolean</returns>
        public bool IsPaymentTermUnique(Guid id, Guid blockId, string paymentTermDescription)
        {
            try
            {
                Database database = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(database, _checkUniqueSql, false, (byte)(CommandTimeout.Default)))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@Description", DbType.String, paymentTermDescription);
                    DACHelper.AddCommandParameter(dbCommand, "@PaymentTermsID", DbType.Guid, id);
                    DACHelper.AddCommandParameter(dbCommand, "@BlocksID", DbType.Guid, blockId);

                    // The cast requires the procedure to return a single bit value; a null or a
                    // non-boolean result throws InvalidCastException here.
                    return (bool)ExecuteScalar(database, dbCommand);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }
        /// <summary>
        /// Gets the active payment term names by block id.
        /// </summary>
        /// <param name="blockId">The block id.</param>
        /// <returns></returns>
        internal IEnumerable<IdValuePair> GetActivePaymentTermNamesByBlockId(Guid blockId)
        {
            var paymentTermNames = new List<IdValuePair>();

            try
            {
                Database database = base.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(database, _selectPaymentTermNamesByBlockIdStoredProcedure, false, (byte)CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(cmd, "@BlocksID", DbType.Guid, blockId);

                    using (TypedDataReader reader = new TypedDataReader(base.ExecuteReader(database, cmd)))
                    {
                        // The shared row reader consumes the whole result set before the using
                        // block disposes the reader.
                        paymentTermNames.AddRange(GetPaymentTermPropertiesFromDataReader(reader));
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return paymentTermNames;
        }

        /// <summary>
        /// Gets the Name and ID for the Payment term from the dataReader
        /// </summary>
        /// <param name="dataReader"></param>
        /// <returns></returns>
        public IEnumerable<IdValuePair> GetPaymentTermPropertiesFromDataReader(TypedDataReader dataReader)
        {
            var paymentTermProperties = new List<IdValuePair>();

            // The reader is left positioned after the last row, so it cannot be read again by the
            // caller.
            while (dataReader.Read())
            {
                // Only the id and description columns are needed, so any procedure whose rows are
                // passed here must return both of them.
                paymentTermProperties.Add(new IdValuePair(dataReader.GetGuid(_idColumn), dataReader.GetString("Description")));
            }

            return paymentTermProperties;
        }
        /// <summary>
        /// Gets the Associate Sql statement.
        /// </summary>
        /// <param name="ownerType"></param>
        /// <returns></returns>
        public string GetAssociateSqlStatement(Type ownerType)
        {
            // The owner type is ignored; every owner gets the same block-scoped name query.
            return _selectPaymentTermNamesByBlockIdStoredProcedure;
        }

        /// <summary>
        /// Populates the parameters.
        /// </summary>
        /// <param name="db"></param>
        /// <param name="command"></param>
        /// <param name="associatesParameter"></param>
        public void FillParameters(Database db, DbCommand command, ISupplyAssociatesParameter associatesParameter)
        {
            // The block id comes from the business level of the caller's parameter, so both it and
            // BusinessLevelParameter must be set before this is called.
            DACHelper.AddCommandParameter(command, "@BlocksID", DbType.Guid, associatesParameter.BusinessLevelParameter.CompaniesBlocksId);
        }

        #endregion
    }
}
