/*
 * Maps the cost schemes of a block to and from stored procedures and reaches the rules under each
 * scheme. SelectAll reads the block's schemes of type CostWastage through the given transaction
 * and wraps each in a CostConsumptionSchemeProvider bound to the connection. The provider updates
 * or deletes its scheme row, reads its rules through SqlCostConsumptionRule.SelectAll, inserts new
 * rules under its Id and removes them all with DeleteChildren. The scheme procedures take a scheme
 * type, and this file always passes CostWastage.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	/// <summary>
	/// Holds one scheme and the connection it came from; both fields are readonly, so changes come
	/// back as new providers.
	/// </summary>
	internal class CostConsumptionSchemeProvider : ICostConsumptionSchemeProvider
	{
		private readonly Connection _connection;
		private readonly CostConsumptionScheme _consumptionScheme;

		public Guid Id
		{
			get { return _consumptionScheme.Id; }
		}

		public Connection Connection
		{
			get { return _connection; }
		}

		public CostConsumptionScheme ConsumptionScheme
		{
			get { return _consumptionScheme; }
		}

		public CostConsumptionSchemeProvider(Connection connection, CostConsumptionScheme consumptionScheme)
		{
			_connection = connection;
			_consumptionScheme = consumptionScheme;
		}

		/// <summary>
		/// A scheme that is Same as the current one returns this provider and writes nothing.
		/// </summary>
		public ICostConsumptionSchemeProvider Update(ITransactionProvider itransaction, CostConsumptionScheme scheme)
		{
			if (_consumptionScheme.Same(scheme))
			{
				return this;
			}

			// The cast throws if the caller passes any other ITransactionProvider.
			var transaction = (TransactionProvider)itransaction;
			SqlCostConsumptionScheme.Update(transaction, Id, scheme);
			return new CostConsumptionSchemeProvider(transaction.Connection, scheme);
		}

		/// <summary>
		/// Sends only the scheme id; its rules are removed separately through DeleteChildren.
		/// </summary>
		public void Delete(ITransactionProvider itransaction, ICostConsumptionSchemeProvider self)
		{
			var transaction = (TransactionProvider)itransaction;
			SqlCostConsumptionScheme.Delete(transaction, Id);
		}

		/// <summary>
		/// Rules are read on the stored connection, without a transaction.
		/// </summary>
		public List<ICostConsumptionRuleProvider> GetConsumptionRules()
		{
			return SqlCostConsumptionRule.SelectAll(_connection, _consumptionScheme.Id);
		}

		/// <summary>
		/// The rule is linked to this scheme's Id, and the returned provider is bound to the
		/// transaction's connection.
		/// </summary>
		public ICostConsumptionRuleProvider Insert(ITransactionProvider itransaction, CostConsumptionRule consumptionRule)
		{
			var transaction = (TransactionProvider)itransaction;
			SqlCostConsumptionRule.Insert(transaction, Id, consumptionRule);
			return new CostConsumptionRuleProvider(transaction.Connection, consumptionRule);
		}

		/// <summary>
		/// Removes every rule of this scheme but keeps the scheme row.
		/// </summary>
		public void DeleteChildren(ITransactionProvider itransaction)
		{
			var transaction = (TransactionProvider)itransaction;
			SqlCostConsumptionRule.DeleteAll(transaction, Id);
		}
	}

	/// <summary>
	/// Cost schemes go through the same stored procedures as the other scheme kinds; the scheme
	/// type tells them apart.
	/// </summary>
	internal static class SqlCostConsumptionScheme
	{
		private const string _sprocGetRoundingWastageSchemes = @"[LormeNix].[Get_RoundingWastageSchemes]";
		private const string _sprocUpdateRoundingWastageSchemes = @"[LormeNix].[Update_RoundingWastageSchemes]";
		private const string _sprocInsertRoundingWastageSchemes = @"[LormeNix].[Insert_RoundingWastageSchemes]";
		private const string _sprocDelRoundingWastageScheme = @"[LormeNix].[Del_RoundingWastageScheme]";

		/// <summary>
		/// The handle comes from the connection joined to the transaction, while the returned
		/// providers keep only the connection.
		/// </summary>
		public static List<ICostConsumptionSchemeProvider> SelectAll(TransactionProvider transaction, Connection connection, Guid blocksId)
		{
			var providerList = new List<ICostConsumptionSchemeProvider>();
			using (var handle = connection.CreateHandle(transaction))
			using (var cmd = handle.CreateCommand(_sprocGetRoundingWastageSchemes))
			{
				cmd.Parameters.Add(@"@BlocksId", SqlDbType.UniqueIdentifier).Value = blocksId;
				// Only cost-type schemes of the block are returned.
				cmd.Parameters.Add(@"@SchemeType", SqlDbType.TinyInt).Value = SchemeType.CostWastage;
				using (var reader = new TypedDataReader(cmd.ExecuteReader(), true))
				{
					while (reader.Read())
					{
						var scheme = new CostConsumptionScheme(reader.GetGuid("RoundingWastageSchemesId"), reader.GetString("SchemeName"), reader.GetString("Description"), reader.GetBoolean("IsHidden"));
						providerList.Add(new CostConsumptionSchemeProvider(connection, scheme));
					}
				}
			}

			return providerList;
		}

		/// <summary>
		/// Block id and scheme type are not sent; both stay as set at insert.
		/// </summary>
		public static void Update(TransactionProvider transaction, Guid roundingWastageSchemesId, CostConsumptionScheme scheme)
		{
			using (var handle = transaction.CreateHandle())
			using (var cmd = handle.CreateCommand(_sprocUpdateRoundingWastageSchemes))
			{
				cmd.Parameters.Add(@"@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = roundingWastageSchemesId;
				cmd.Parameters.Add(@"@SchemeName", SqlDbType.NVarChar).Value = scheme.Name;
				SqlHelper.AddParam(cmd.Parameters, @"@Description", scheme.Description);
				cmd.Parameters.Add(@"@IsHidden", SqlDbType.Bit).Value = scheme.IsObsolete;
				// The category column is always written as null for this kind of scheme.
				cmd.Parameters.Add(@"@MaterialCostCategoriesId", SqlDbType.UniqueIdentifier).Value = System.DBNull.Value;
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// The scheme's own id becomes the row key and must be set by the caller.
		/// </summary>
		public static void Insert(TransactionProvider transaction, Guid blocksId, CostConsumptionScheme scheme)
		{
			using (var handle = transaction.CreateHandle())
			using (var cmd = handle.CreateCommand(_sprocInsertRoundingWastageSchemes))
			{
				cmd.Parameters.Add(@"@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = scheme.Id;
				cmd.Parameters.Add(@"@SchemeName", SqlDbType.NVarChar).Value = scheme.Name;
				SqlHelper.AddParam(cmd.Parameters, @"@Description", scheme.Description);
				cmd.Parameters.Add(@"@BlocksId", SqlDbType.UniqueIdentifier).Value = blocksId;
				cmd.Parameters.Add(@"@IsHidden", SqlDbType.Bit).Value = scheme.IsObsolete;
				// Scheme type is fixed here at insert, matching the filter SelectAll uses to read
				// the scheme back.
				cmd.Parameters.Add(@"@SchemeType", SqlDbType.TinyInt).Value = SchemeType.CostWastage;
				cmd.Parameters.Add(@"@MaterialCostCategoriesId", SqlDbType.UniqueIdentifier).Value = System.DBNull.Value;
				cmd.ExecuteNonQuery();
			}
		}

		public static void Delete(TransactionProvider transaction, Guid roundingWastageSchemesId)
		{
			using (var handle = transaction.CreateHandle())
			using (var cmd = handle.CreateCommand(_sprocDelRoundingWastageScheme))
			{
				cmd.Parameters.Add(@"@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = roundingWastageSchemesId;
				cmd.ExecuteNonQuery();
			}
		}
	}
}
