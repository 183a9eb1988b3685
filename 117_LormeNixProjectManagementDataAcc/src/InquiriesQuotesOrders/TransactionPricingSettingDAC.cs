/*
 * Stores the pricing settings attached to a transaction as a child entity through
 * ChildEntitySPDAC. Rows are read through GetSelectChildrenEntitiesSqlString, which returns EXEC
 * text with a @Transactions_Id placeholder. The inherited query statement and query parameter
 * hooks are empty. Insert binds the shared margin and markup values plus the setting's Guid and
 * the parent transaction's database id. Update and delete identify the row by its Int64 id and
 * send RecordVersion.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders
{
	public sealed class TransactionPricingSettingDAC : ChildEntitySPDAC<TransactionPricingSetting>, IChildrenOfMasterContainerDAC, IEntityCreator
	{
		#region Private members

		/// <summary>
		/// Unlike the other two names, this is full EXEC command text with a named parameter, not a
		/// bare procedure name.
		/// </summary>
		private const string _getTransactionSettingsStoredProc = @"EXEC [LormeNix].[Get_TransactionSettingsForTransactions] @Transactions_Id";
		private const string _insertTransactionSettingSQL = @"[LormeNix].[Insert_TransactionSettings]";
		private const string _updateSettingSQL = @"[LormeNix].[Update_TransactionSettings]";

        #endregion

		/// <summary>
		/// Both query overloads add no parameters and GetEntitiesQueryStatement returns empty;
		/// reads use the EXEC text instead.
		/// </summary>
		protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, System.Type parentType, Guid parentId)
		{
		}

		protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, System.Type parentType, Int64 parentDbId)
		{
		}

		protected override string GetEntitiesQueryStatement(System.Type parentType)
		{
			return string.Empty;
		}

        #region Converters

        protected override TransactionPricingSetting CreateEntity(TypedDataReader dataReader)
        {
			// Reads both the Guid and the Int64 ids of the setting and of its transaction, and
			// decodes the two enum columns with GetEnum. The reader must already be positioned on
			// a row.
			return new TransactionPricingSetting(
				dataReader.GetGuid("TransactionSettingsID"),
				dataReader.GetGuid("TransactionsId"),
				dataReader.GetInt64("Transactions_Id"),
				dataReader.GetDecimal("MarginThresholdPercent"),
				dataReader.GetEnum<Administration.BusinessEntities.BusinessOrganizationConfiguration.CalculateMarginPercentMethod>("CalculateMarginPercentMethod"),
				dataReader.GetEnum<Administration.BusinessEntities.BusinessOrganizationConfiguration.MarginThresholdPercentInclude>("MarginThresholdInclude"),
				dataReader.GetDecimal("DefaultMarkupPercent"),
				dataReader.GetDecimal("DefaultMarkupWorkUnitRate"),
				dataReader.GetTimeStamp("RecordVersion"),
				dataReader.GetInt64("TransactionSettings_Id")
				);
        }

        #endregion

        #region Fill Insert/Update Command Params

        /// <summary>
        /// A Guid parent adds no parameters; inserts bind values only through the Int64 overload
        /// below.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TransactionPricingSetting entity, System.Type parentType, Guid parentId)
		{
		}

		protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TransactionPricingSetting entity, System.Type parentType, Int64 parentDatabaseId)
		{
			FillCommonInsertUpdateParamters(dbCommand, entity);
			DACHelper.AddCommandParameter(dbCommand, "@TransactionSettingsId", System.Data.DbType.Guid, entity.Id);
			// The transaction key comes from the parent's database id, not from the entity.
			DACHelper.AddCommandParameter(dbCommand, "@Transactions_Id", System.Data.DbType.Int64, parentDatabaseId);
		}

		private static void FillCommonInsertUpdateParamters(DbCommand dbCommand, TransactionPricingSetting entity)
		{
			DACHelper.AddCommandParameter(dbCommand, "@MarginThresholdPercent", DbType.Decimal, entity.MarginThresholdPercent);
			// Both enums are cast to byte, so their values must fit in 0–255 to be stored
			// unchanged.
			DACHelper.AddCommandParameter(dbCommand, "@CalculateMarginPercentMethod", DbType.Byte, (byte)entity.CalculateMarginPercentMethod);
			DACHelper.AddCommandParameter(dbCommand, "@MarginThresholdInclude", DbType.Byte, (byte)entity.MarginThresholdInclude);
			DACHelper.AddCommandParameter(dbCommand, "@DefaultMarkupPercent", DbType.Decimal, entity.DefaultMarkupPercent);
			DACHelper.AddCommandParameter(dbCommand, "@DefaultMarkupWorkUnitRate", DbType.Decimal, entity.DefaultMarkupWorkUnitRate);
        }

		protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TransactionPricingSetting entity)
		{
			FillCommonInsertUpdateParamters(dbCommand, entity);
			// The row version is bound under @RecordVersion here, not @PrimaryKeyTimeStamp as in
			// the root DACs.
			DACHelper.AddCommandParameter(dbCommand, "@TransactionSettings_Id", System.Data.DbType.Int64, entity.DatabaseId);
			DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);
		}

		#endregion

		protected override string GetInsertStatement()
		{
			return _insertTransactionSettingSQL;
		}

		protected override string GetUpdateStatement()
		{
			return _updateSettingSQL;
		}

		protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Int64 databaseId, System.Data.SqlTypes.SqlBinary timeStamp)
		{
			DACHelper.AddCommandParameter(dbCommand, "@TransactionSettings_Id", System.Data.DbType.Int64, databaseId);
			// Delete identifies the row the same way update does, by the Int64 id plus
			// RecordVersion.
			DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", System.Data.DbType.Binary, timeStamp);
		}

		#region IChildrenOfMasterContainerDAC Members

		public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
		{
			if (masterContainerType == null)
			{
				// A null type is rejected with ArgumentNullException; every other type gets the
				// same EXEC text.
				throw new ArgumentNullException("Master container type can't be null!");
			}

			return _getTransactionSettingsStoredProc;
		}

		#endregion
	}
}
