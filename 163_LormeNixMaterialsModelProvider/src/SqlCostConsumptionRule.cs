/*
 * Maps the cost rules of one scheme to and from stored procedures. SelectAll reads every rule row
 * of a scheme and wraps each in a CostConsumptionRuleProvider bound to the connection it was read
 * on. The provider's Update and Delete cast the transaction to TransactionProvider and call the
 * static methods with the provider's own Id. A provider never changes after construction; Update
 * hands back a new one for a changed rule.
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
	/// Holds one rule and the connection it came from; both fields are readonly.
	/// </summary>
	internal class CostConsumptionRuleProvider : ICostConsumptionRuleProvider
	{
		private readonly Connection _connection;
		private readonly CostConsumptionRule _consumptionRule;

		public Guid Id
		{
			get { return _consumptionRule.Id; }
		}

		public Connection Connection
		{
			get { return _connection; }
		}

		public CostConsumptionRule ConsumptionRule
		{
			get { return _consumptionRule; }
		}

		public CostConsumptionRuleProvider(Connection connection, CostConsumptionRule consumptionRule)
		{
			_connection = connection;
			_consumptionRule = consumptionRule;
		}

		/// <summary>
		/// A rule that is Same as the current one returns this provider and writes nothing.
		/// Otherwise the row under this provider's Id is written, and the returned provider takes
		/// its Id from the passed rule.
		/// </summary>
		public ICostConsumptionRuleProvider Update(ITransactionProvider itransaction, CostConsumptionRule consumptionRule)
		{
			if (_consumptionRule.Same(consumptionRule))
			{
				return this;
			}

			// The cast throws if the caller passes any other ITransactionProvider.
			var transaction = (TransactionProvider)itransaction;
			SqlCostConsumptionRule.Update(transaction, Id, consumptionRule);
			// The new provider is bound to the transaction's connection, not to the stored one.
			return new CostConsumptionRuleProvider(transaction.Connection, consumptionRule);
		}

		/// <summary>
		/// Only this provider's Id is used; the self argument is ignored.
		/// </summary>
		public void Delete(ITransactionProvider itransaction, ICostConsumptionRuleProvider self)
		{
			var transaction = (TransactionProvider)itransaction;
			SqlCostConsumptionRule.Delete(transaction, Id);
		}
	}

	/// <summary>
	/// Stored procedure calls for cost rules, which belong to a scheme.
	/// </summary>
	internal static class SqlCostConsumptionRule
	{
		private const string _sprocGetCostWastageRulesBySchemeId = @"[LormeNix].[Get_CostWastageRulesBySchemeId]";
		private const string _sprocUpdateCostWastageRules = @"[LormeNix].[Update_CostWastageRules]";
		private const string _sprocInsertCostWastageRules = @"[LormeNix].[Insert_CostWastageRules]";
		private const string _sprocDeleteCostWastageRules = @"[LormeNix].[Del_CostWastageRules]";
		private const string _sprocDelRulesByParent = @"[LormeNix].[Del_CostWastageRulesBySchemesId]";

		public static List<ICostConsumptionRuleProvider> SelectAll(Connection connection, Guid costWastageSchemesId)
		{
			var ruleProviders = new List<ICostConsumptionRuleProvider>();
			using (var handle = connection.CreateHandle())
			using (var cmd = handle.CreateCommand(_sprocGetCostWastageRulesBySchemeId))
			{
				cmd.Parameters.Add(@"@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = costWastageSchemesId;
				using (var reader = new TypedDataReader(cmd.ExecuteReader(), true))
				{
					while (reader.Read())
					{
						// The product type byte is cast straight to its enum without a range
						// check, and the cost value is read as a float.
						var rule = new CostConsumptionRule(
							reader.GetGuid("CostWastageRulesId"),
							reader.GetGuid("MaterialCategoriesId"),
							(CostConsumptionProductType)reader.GetByte("ProductType"),
							reader.GetFloat("CostValue"),
							reader.GetBoolean("IsHidden")
							);
						ruleProviders.Add(new CostConsumptionRuleProvider(connection, rule));
					}
				}
			}

			return ruleProviders;
		}

		/// <summary>
		/// Only the cost value and the hidden flag are sent; category and product type stay as set
		/// at insert.
		/// </summary>
		public static void Update(TransactionProvider transaction, Guid costWastageRulesId, CostConsumptionRule rule)
		{
			using (var handle = transaction.CreateHandle())
			using (var cmd = handle.CreateCommand(_sprocUpdateCostWastageRules))
			{
				cmd.Parameters.Add(@"@CostWastageRulesId", SqlDbType.UniqueIdentifier).Value = costWastageRulesId;
				cmd.Parameters.Add(@"@CostValue", SqlDbType.Real).Value = rule.CostValue;
				// The rule's IsObsolete is stored in the IsHidden column.
				cmd.Parameters.Add(@"@IsHidden", SqlDbType.Bit).Value = rule.IsObsolete;
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// The rule's own id becomes the row key and must be set by the caller; the scheme id links
		/// the row to its parent.
		/// </summary>
		public static void Insert(TransactionProvider transaction, Guid costWastageSchemesId, CostConsumptionRule rule)
		{
			using (var handle = transaction.CreateHandle())
			using (var cmd = handle.CreateCommand(_sprocInsertCostWastageRules))
			{
				cmd.Parameters.Add(@"@CostWastageRulesId", SqlDbType.UniqueIdentifier).Value = rule.Id;
				cmd.Parameters.Add(@"@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = costWastageSchemesId;
				cmd.Parameters.Add(@"@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = rule.MaterialCategoryId;
				// The enum value itself is assigned to the TinyInt parameter.
				cmd.Parameters.Add(@"@ProductType", SqlDbType.TinyInt).Value = rule.ProductType;
				cmd.Parameters.Add(@"@CostValue", SqlDbType.Real).Value = rule.CostValue;
				cmd.Parameters.Add(@"@IsHidden", SqlDbType.Bit).Value = rule.IsObsolete;
				cmd.ExecuteNonQuery();
			}
		}

		public static void Delete(TransactionProvider transaction, Guid costWastageRulesId)
		{
			using (var handle = transaction.CreateHandle())
			using (var cmd = handle.CreateCommand(_sprocDeleteCostWastageRules))
			{
				cmd.Parameters.Add(@"@CostWastageRulesId", SqlDbType.UniqueIdentifier).Value = costWastageRulesId;
				cmd.ExecuteNonQuery();
			}
		}

		public static void DeleteAll(TransactionProvider transaction, Guid schemeId)
		{
			using (var handle = transaction.CreateHandle())
			using (var cmd = handle.CreateCommand(_sprocDelRulesByParent))
			{
				cmd.Parameters.Add(@"@SchemesId", SqlDbType.UniqueIdentifier).Value = schemeId;
				cmd.ExecuteNonQuery();
			}
		}
	}
}
