using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	/// <summary>
	/// Wraps one quantity rule together with the connection it was read on.
	/// </summary>
	internal class QuantityConsumptionRuleProvider : IQuantityConsumptionRuleProvider
	{
		private readonly Connection _connection;
		private readonly QuantityConsumptionRule _consumptionRule;

		public Guid Id
		{
			get { return _consumptionRule.Id; }
		}

		public Connection Connection
		{
			get { return _connection; }
		}

		public QuantityConsumptionRule ConsumptionRule
		{
			get { return _consumptionRule; }
		}

		public QuantityConsumptionRuleProvider(Connection connection, QuantityConsumptionRule consumptionRule)
		{
			_connection = connection;
			_consumptionRule = consumptionRule;
		}

		/// <summary>
		/// An unchanged rule returns this same provider and sends nothing to the database.
		/// </summary>
		public IQuantityConsumptionRuleProvider Update(ITransactionProvider itransaction, QuantityConsumptionRule consumptionRule)
		{
			if (_consumptionRule.Same(consumptionRule))
			{
				return this;
			}

			var transaction = (TransactionProvider)itransaction;
			SqlQuantityConsumptionRule.Update(transaction, Id, consumptionRule);
			// A new provider is returned for the new rule; the current one keeps the old values.
			return new QuantityConsumptionRuleProvider(transaction.Connection, consumptionRule);
		}

		/// <summary>
		/// Only the Id of this provider is used; the self argument is ignored.
		/// </summary>
		public void Delete(ITransactionProvider itransaction, IQuantityConsumptionRuleProvider self)
		{
			var transaction = (TransactionProvider)itransaction;
			SqlQuantityConsumptionRule.Delete(transaction, Id);
		}
	}

#if SQL_QUANTITY_CONSUMPTION_RULE_SECOND_COPY // an older copy of SqlQuantityConsumptionRule; the one in SqlQuantityConsumptionRule.Procedures.cs, which part 162's rules fit, is built
	/// <summary>
	/// Stored procedure calls for quantity rules, which belong to a scheme.
	/// </summary>
	internal static class SqlQuantityConsumptionRule
	{
		private const string _sprocGetQuantityWastageRulesBySchemeId = @"[LormeNix].[Get_QuantityWastageRulesBySchemeId]";
		private const string _sprocUpdateQuantityWastageRules = @"[LormeNix].[Update_QuantityWastageRules]";
		private const string _sprocInsertQuantityWastageRules = @"[LormeNix].[Insert_QuantityWastageRules]";
		private const string _sprocDeleteQuantityWastageRules = @"[LormeNix].[Del_QuantityWastageRules]";
		private const string _sprocDelRulesByParent = @"[LormeNix].[Del_QuantityWastageRulesBySchemesId]";

		public static List<IQuantityConsumptionRuleProvider> SelectAll(Connection connection, Guid quantityWastageSchemesId)
		{
			var ruleProviders = new List<IQuantityConsumptionRuleProvider>();
			using (var handle = connection.CreateHandle())
			using (var cmd = handle.CreateCommand(_sprocGetQuantityWastageRulesBySchemeId))
			{
				cmd.Parameters.Add(@"@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = quantityWastageSchemesId;
				using (var reader = new TypedDataReader(cmd.ExecuteReader(), true))
				{
					while (reader.Read())
					{
						// Bounds here are floats, sent as Real, unlike the integer bounds of
						// length rules. The type byte is cast straight to its enum.
						var rule = new QuantityConsumptionRule(
							reader.GetGuid("QuantityWastageRulesId"),
							reader.GetGuid("MaterialCategoriesId"),
							reader.GetFloat("LowerBound"),
							reader.GetFloat("UpperBound"),
							reader.GetFloat("WastagePercentage"),
							(QuantityConsumptionWastageType)reader.GetByte("WastageType"),
							reader.GetBoolean("IsHidden")
							);
						ruleProviders.Add(new QuantityConsumptionRuleProvider(connection, rule));
					}
				}
			}

			return ruleProviders;
		}

		/// <summary>
		/// Category cannot be changed by update; only bounds, percentage, type and hidden flag are
		/// sent.
		/// </summary>
		public static void Update(TransactionProvider transaction, Guid quantityWastageRulesId, QuantityConsumptionRule rule)
		{
			using (var handle = transaction.CreateHandle())
			using (var cmd = handle.CreateCommand(_sprocUpdateQuantityWastageRules))
			{
				cmd.Parameters.Add(@"@QuantityWastageRulesId", SqlDbType.UniqueIdentifier).Value = quantityWastageRulesId;
				cmd.Parameters.Add(@"@LowerBound", SqlDbType.Real).Value = rule.LowerBound;
				cmd.Parameters.Add(@"@UpperBound", SqlDbType.Real).Value = rule.UpperBound;
				cmd.Parameters.Add(@"@WastagePercentage", SqlDbType.Real).Value = rule.WastagePercentage;
				cmd.Parameters.Add(@"@WastageType", SqlDbType.TinyInt).Value = rule.WastageType;
				// The rule's IsObsolete is stored in the IsHidden column.
				cmd.Parameters.Add(@"@IsHidden", SqlDbType.Bit).Value = rule.IsObsolete;
				cmd.ExecuteNonQuery();
			}
		}

		public static void Insert(TransactionProvider transaction, Guid quantityWastageSchemesId, QuantityConsumptionRule rule)
		{
			using (var handle = transaction.CreateHandle())
			using (var cmd = handle.CreateCommand(_sprocInsertQuantityWastageRules))
			{
				// The rule's own id becomes the row key, and it must be set by the caller.
				cmd.Parameters.Add(@"@QuantityWastageRulesId", SqlDbType.UniqueIdentifier).Value = rule.Id;
				cmd.Parameters.Add(@"@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = quantityWastageSchemesId;
				cmd.Parameters.Add(@"@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = rule.MaterialCategoryId;
				cmd.Parameters.Add(@"@LowerBound", SqlDbType.Real).Value = rule.LowerBound;
				cmd.Parameters.Add(@"@UpperBound", SqlDbType.Real).Value = rule.UpperBound;
				cmd.Parameters.Add(@"@WastagePercentage", SqlDbType.Real).Value = rule.WastagePercentage;
				cmd.Parameters.Add(@"@WastageType", SqlDbType.TinyInt).Value = rule.WastageType;
				cmd.Parameters.Add(@"@IsHidden", SqlDbType.Bit).Value = rule.IsObsolete;
				cmd.ExecuteNonQuery();
			}
		}

		public static void Delete(TransactionProvider transaction, Guid quantityWastageRulesId)
		{
			using (var handle = transaction.CreateHandle())
			using (var cmd = handle.CreateCommand(_sprocDeleteQuantityWastageRules))
			{
				cmd.Parameters.Add(@"@QuantityWastageRulesId", SqlDbType.UniqueIdentifier).Value = quantityWastageRulesId;
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Removes every rule of one scheme at once.
		/// </summary>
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
#endif
}
