/*
 * Reads and writes [LormeNix].[VariableValues] rows through stored procedures, by overriding
 * RootEntitySPDAC hooks and adding helper methods. Rows are keyed two ways: by a Guid id and by an
 * Int64 database id. Insert sends the Guid and the owner. Update and delete identify the row by
 * the Int64 id and a row version. Both internal read helpers pass each row to CreateEntity, so
 * every procedure they call must return all the columns CreateEntity reads. Values for date-typed
 * constants are run through ConstantValueDAC.ConvertDateTimeZoneAndFormat before writing, but only
 * when the entity's Constant is loaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Administration.DataAccess.OperationsCostsManagement
{
    /// <summary>
    /// Class to handle the data from the [LormeNix].[VariableValues] table.
    /// </summary>
    public sealed class VariableValueDAC : RootEntitySPDAC<VariableValue>
    {
        #region Sql constants
        /// <summary>
        /// The Guid key column, used by CreateEntity and returned to the base class by
        /// GetIdColumnName.
        /// </summary>
        private const string IdColumnName = "VariableValuesID";

        /// <summary>
        /// These are bare procedure names, not EXEC statements. The helper methods pass them to
        /// DACHelper.CreateCommand with true as the third argument.
        /// </summary>
        private const string GetVariableValuesByOwnerIdSql = @"[LormeNix].[Get_VariableValuesByOwner]";

        private const string GetVariableValuesForBothTransactionAndStructuresSql = @"[LormeNix].[Get_VariableValuesForBothTransactionAndStructures]";

        private const string UpdateVariableValueSql = @"[LormeNix].[Update_VariableValues]";

        private const string InsertVariableValueSql = @"[LormeNix].[Insert_VariableValues]";

        private const string DeleteStoredProcedureSql = @"[LormeNix].[Del_VariableValues]";

        /// <summary>
        /// Used only by InsertDefaultVariableValues. It takes a transaction, an owner and a level,
        /// not a VariableValue entity.
        /// </summary>
        private const string InsertVariableValuesStoredProcedureSql = @"[LormeNix].[Insert_VariableValuesWithDefaultValues]";

        #endregion Sql constants

        protected override string DeleteStoredProcedureName
        {
            get
            {
                return DeleteStoredProcedureSql;
            }
        }

        /// <summary>
        /// Needs eleven columns: the Guid and Int64 keys, the constant, the owner's Guid id, Int64
        /// id and type, the value text, an optional selection list and RecordVersion. OwnerType is
        /// mapped to ApplyToLevel by GetEnum.
        /// </summary>
        protected override VariableValue CreateEntity(TypedDataReader dataReader)
        {
            return new VariableValue(
                    id: dataReader.GetGuid(IdColumnName),
                    constantId: dataReader.GetGuid("ConstantsID"),
                    ownerId: dataReader.GetGuid("OwnerID"),
                    value: dataReader.GetString("VariableValue"),
                    selectionListId: dataReader.GetNullableGuid("SelectionListsID"),
                    timeStamp: dataReader.GetTimeStamp("RecordVersion"),
                    ownerDbId: dataReader.GetInt64("Owner_Id"),
                    ownerType: dataReader.GetEnum<ApplyToLevel>("OwnerType"),
                    variableValueDbId: dataReader.GetInt64("VariableValues_Id"));
        }

        protected override string GetIdColumnName()
        {
            return IdColumnName;
        }

        protected override string GetUpdateStatement()
        {
            return UpdateVariableValueSql;
        }

        protected override string GetInsertStatement()
        {
            return InsertVariableValueSql;
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, VariableValue entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@VariableValues_ID", DbType.Int64, entity.DatabaseId);
            DACHelper.AddCommandParameter(dbCommand, "@ConstantsID", DbType.Guid, entity.ConstantId);
            //if dataType is DateTime 
            if (entity.Constant != null && entity.Constant.DataType == DataType.Date)
            {
                // The false argument is passed to the shared converter unchanged; the value is
                // converted before it becomes the string parameter.
                DACHelper.AddCommandParameter(dbCommand, "@VariableValue", DbType.String, ConstantValueDAC.ConvertDateTimeZoneAndFormat(entity.Value, false));
            }
            else
            {
                DACHelper.AddCommandParameter(dbCommand, "@VariableValue", DbType.String, entity.Value); 
            }
            
            DACHelper.AddCommandParameter(dbCommand, "@SelectionListsID", DbType.Guid, entity.SelectionListId);
            DACHelper.AddCommandParameter(dbCommand, "@TimeStamp", DbType.Binary, entity.TimeStamp);
        }

        /// <summary>
        /// Deletes are keyed by the Int64 database id, not the Guid, together with the row version
        /// the caller last read.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, long databaseId, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@VariableValues_ID", DbType.Int64, databaseId);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// Insert sends the Guid id and the owner's Int64 id and type, but no row version and no
        /// Int64 id for the new row.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, VariableValue entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@VariableValuesID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@ConstantsID", DbType.Guid, entity.ConstantId);
            DACHelper.AddCommandParameter(dbCommand, "@Owner_ID", DbType.Int64, entity.OwnerDbId);
            // The enum value is passed as-is with DbType.Byte, whereas InsertDefaultVariableValues
            // casts its level to byte first.
            DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, entity.OwnerType);
            if (entity.Constant != null && entity.Constant.DataType == DataType.Date)
            {
                DACHelper.AddCommandParameter(dbCommand, "@VariableValue", DbType.String, ConstantValueDAC.ConvertDateTimeZoneAndFormat(entity.Value, false));
            }
            else
            {
                DACHelper.AddCommandParameter(dbCommand, "@VariableValue", DbType.String, entity.Value); 
            }
            DACHelper.AddCommandParameter(dbCommand, "@SelectionListsID", DbType.Guid, entity.SelectionListId);
        }

        #region Business helpers

        /// <summary>
        /// Inserts the default variable values for the specified transaction id's inheritance options.
        /// </summary>
        /// <param name="transactionDbId">The transaction database id.</param>
        /// <param name="owner_Id">Id of the owner for which the Default variable values are to be inserted</param>
        /// <param name="level"> level for which the variable values are to be inserted</param>
        internal bool InsertDefaultVariableValues(long transactionDbId, long owner_Id, ApplyToLevel level)
        {

            try
            {
                Database database = CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(database, InsertVariableValuesStoredProcedureSql, true))
                {
                    DACHelper.AddCommandParameter(cmd, "@Transactions_ID", DbType.Int64, transactionDbId);
                    DACHelper.AddCommandParameter(cmd, "@Owner_Id", DbType.Int64, owner_Id);
                    // The level is cast to byte to match DbType.Byte.
                    DACHelper.AddCommandParameter(cmd, "@Level", DbType.Byte, (byte)level);
                    ExecuteNonQuery(database, cmd);
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                // A bare throw rethrows the same exception with its original stack trace after
                // ExceptionHelper has processed it.
                throw;
            }
            return true;
        }

        /// <summary>
        /// Gets the variable values for both transaction and structures level, for the input transaction id.
        /// </summary>
        /// <param name="transaction_Id">The id of the transaction for which the variable values are to be fetched.</param>
        internal IEnumerable<VariableValue> GetVariableValuesForBothTransactionAndStructures(long transaction_Id)
        {
            List<VariableValue> variableValues = new List<VariableValue>();

            try
            {
                Database database = CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(database, GetVariableValuesForBothTransactionAndStructuresSql, true))
                {
                    DACHelper.AddCommandParameter(cmd, "@Transactions_ID", DbType.Int64, transaction_Id);
                    using (TypedDataReader tdr = new TypedDataReader(ExecuteReader(database, cmd), false))
                    {
                        while (tdr.Read())
                        {
                            variableValues.Add(CreateEntity(tdr));
                        }
                        // The reader is closed explicitly before the using block disposes it, so
                        // it is finished before the command is disposed.
                        tdr.Close();
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            return variableValues;
        }

        /// <summary>
        /// Gets the variable values for owner.
        /// </summary>
        /// <param name="ownerDbId">Owner database id</param>
        /// <param name="ownerType">The type of the owner.</param>
        internal IList<VariableValue> GetVariableValuesForOwner(long ownerDbId, ApplyToLevel ownerType)
        {
            List<VariableValue> variableValues = new List<VariableValue>();

            try
            {
                Database database = CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(database, GetVariableValuesByOwnerIdSql, true))
                {
                    DACHelper.AddCommandParameter(cmd, "@Owner_ID", DbType.Int64, ownerDbId);
                    DACHelper.AddCommandParameter(cmd, "@OwnerType", DbType.Byte, ownerType);
                    using (TypedDataReader tdr = new TypedDataReader(ExecuteReader(database, cmd), false))
                    {
                        while (tdr.Read())
                        {
                            variableValues.Add(CreateEntity(tdr));
                        }
                        tdr.Close();
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            return variableValues;
        }

        /// <summary>
        /// A public entry point to the base class's Update. It returns whatever Update returns.
        /// </summary>
        public bool UpdateEntity(VariableValue entity)
        {
            return Update(entity);
        }

        #endregion 
    }
}
