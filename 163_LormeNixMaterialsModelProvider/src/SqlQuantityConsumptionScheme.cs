using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	/// <summary>
	/// Wraps one quantity scheme together with the connection it was read on, and reaches the rules
	/// under it.
	/// </summary>
	internal class QuantityConsumptionSchemeProvider : IQuantityConsumptionSchemeProvider
	{
		private readonly Connection _connection;
		private readonly QuantityConsumptionScheme _consumptionScheme;

		public Guid Id
		{
			get { return _consumptionScheme.Id; }
		}

		public Connection Connection
		{
			get { return _connection; }
		}

		public QuantityConsumptionScheme ConsumptionScheme
		{
			get { return _consumptionScheme; }
		}

		public QuantityConsumptionSchemeProvider(Connection connection, QuantityConsumptionScheme consumptionScheme)
		{
			_connection = connection;
			_consumptionScheme = consumptionScheme;
		}

		/// <summary>
		/// An unchanged scheme returns this same provider and writes nothing.
		/// </summary>
		public IQuantityConsumptionSchemeProvider Update(ITransactionProvider itransaction, QuantityConsumptionScheme scheme)
		{
			if (_consumptionScheme.Same(scheme))
			{
				return this;
			}

			var transaction = (TransactionProvider)itransaction;
			SqlQuantityConsumptionScheme.Update(transaction, Id, scheme);
			return new QuantityConsumptionSchemeProvider(transaction.Connection, scheme);
		}

		public void Delete(ITransactionProvider itransaction, IQuantityConsumptionSchemeProvider self)
		{
			var transaction = (TransactionProvider)itransaction;
			SqlQuantityConsumptionScheme.Delete(transaction, Id);
		}

		/// <summary>
		/// Reads the rules on the stored connection, without a transaction.
		/// </summary>
		public List<IQuantityConsumptionRuleProvider> GetConsumptionRules()
		{
			return SqlQuantityConsumptionRule.SelectAll(_connection, _consumptionScheme.Id);
		}

		public IQuantityConsumptionRuleProvider Insert(ITransactionProvider itransaction, QuantityConsumptionRule consumptionRule)
		{
			var transaction = (TransactionProvider)itransaction;
			SqlQuantityConsumptionRule.Insert(transaction, Id, consumptionRule);
			return new QuantityConsumptionRuleProvider(transaction.Connection, consumptionRule);
		}

		/// <summary>
		/// Removes the rules of this scheme but keeps the scheme row.
		/// </summary>
		public void DeleteChildren(ITransactionProvider itransaction)
		{
			var transaction = (TransactionProvider)itransaction;
			SqlQuantityConsumptionRule.DeleteAll(transaction, Id);
		}
	}

#if SQL_QUANTITY_CONSUMPTION_SCHEME_SECOND_COPY // an older copy of SqlQuantityConsumptionScheme; the one in SqlQuantityConsumptionScheme.Procedures.cs, which part 162's rules fit, is built
	/// <summary>
	/// Quantity schemes share their stored procedures with the other scheme kinds; the scheme type
	/// tells them apart.
	/// </summary>
	internal static class SqlQuantityConsumptionScheme
	{
		private const string _sprocGetRoundingWastageSchemes = @"[LormeNix].[Get_RoundingWastageSchemes]";
		private const string _sprocUpdateRoundingWastageSchemes = @"[LormeNix].[Update_RoundingWastageSchemes]";
		private const string _sprocInsertRoundingWastageSchemes = @"[LormeNix].[Insert_RoundingWastageSchemes]";
		private const string _sprocDelRoundingWastageScheme = @"[LormeNix].[Del_RoundingWastageScheme]";

		/// <summary>
		/// Reads within the given transaction, so rows that transaction has not yet committed can
		/// be seen.
		/// </summary>
		public static List<IQuantityConsumptionSchemeProvider> SelectAll(TransactionProvider transaction, Connection connection, Guid blocksId)
		{
			var providerList = new List<IQuantityConsumptionSchemeProvider>();
			using (var handle = connection.CreateHandle(transaction))
			using (var cmd = handle.CreateCommand(_sprocGetRoundingWastageSchemes))
			{
				cmd.Parameters.Add(@"@BlocksId", SqlDbType.UniqueIdentifier).Value = blocksId;
				// Only quantity-type schemes of the block are returned.
				cmd.Parameters.Add(@"@SchemeType", SqlDbType.TinyInt).Value = SchemeTypes.QuantityConsumption;
				using (var reader = new TypedDataReader(cmd.ExecuteReader(), true))
				{
					while (reader.Read())
					{
						var scheme = new QuantityConsumptionScheme(reader.GetGuid("RoundingWastageSchemesId"), reader.GetString("SchemeName"), reader.GetString("Description"), reader.GetBoolean("IsHidden"));
						providerList.Add(new QuantityConsumptionSchemeProvider(connection, scheme));
					}
				}
			}

			return providerList;
		}

		public static void Update(TransactionProvider transaction, Guid roundingWastageSchemesId, QuantityConsumptionScheme scheme)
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

		public static void Insert(TransactionProvider transaction, Guid blocksId, QuantityConsumptionScheme scheme)
		{
			using (var handle = transaction.CreateHandle())
			using (var cmd = handle.CreateCommand(_sprocInsertRoundingWastageSchemes))
			{
				cmd.Parameters.Add(@"@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = scheme.Id;
				cmd.Parameters.Add(@"@SchemeName", SqlDbType.NVarChar).Value = scheme.Name;
				SqlHelper.AddParam(cmd.Parameters, @"@Description", scheme.Description);  
				cmd.Parameters.Add(@"@BlocksId", SqlDbType.UniqueIdentifier).Value = blocksId;
				cmd.Parameters.Add(@"@IsHidden", SqlDbType.Bit).Value = scheme.IsObsolete;
				// Scheme type is fixed at insert; update does not send it.
				cmd.Parameters.Add(@"@SchemeType", SqlDbType.TinyInt).Value = SchemeTypes.QuantityConsumption;
				cmd.Parameters.Add(@"@MaterialCostCategoriesId", SqlDbType.UniqueIdentifier).Value = System.DBNull.Value;
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Removes only the scheme row; its rules are removed by DeleteChildren.
		/// </summary>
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
#endif
}
