using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	/// <summary>
	/// Wraps one length rule together with the connection it was read on.
	/// </summary>
	internal class LengthConsumptionRuleProvider : ILengthConsumptionRuleProvider
	{
		private readonly Connection _connection;
		private readonly LengthConsumptionRule _consumptionRule;

		public Guid Id
		{
			get { return _consumptionRule.Id; }
		}

		public Connection Connection
		{
			get { return _connection; }
		}

		public LengthConsumptionRule ConsumptionRule
		{
			get { return _consumptionRule; }
		}

		public LengthConsumptionRuleProvider(Connection connection, LengthConsumptionRule consumptionRule)
		{
			_connection = connection;
			_consumptionRule = consumptionRule;
		}

		/// <summary>
		/// An unchanged rule returns this same provider and sends nothing to the database.
		/// </summary>
		public ILengthConsumptionRuleProvider Update(ITransactionProvider itransaction, LengthConsumptionRule consumptionRule)
		{
			if (_consumptionRule.Same(consumptionRule))
			{
				return this;
			}

			var transaction = (TransactionProvider)itransaction;
			SqlLengthConsumptionRule.Update(transaction, Id, consumptionRule);
			// A new provider is returned for the new rule; the current one keeps the old values.
			return new LengthConsumptionRuleProvider(transaction.Connection, consumptionRule);
		}

		/// <summary>
		/// Only the Id of this provider is used; the self argument is ignored.
		/// </summary>
		public void Delete(ITransactionProvider itransaction, ILengthConsumptionRuleProvider self)
		{
			var transaction = (TransactionProvider)itransaction;
			SqlLengthConsumptionRule.Delete(transaction, Id);
		}
	}

#if SQL_LENGTH_CONSUMPTION_RULE_SECOND_COPY // an older copy of SqlLengthConsumptionRule; the one in SqlLengthConsumptionRule.Procedures.cs, which part 162's rules fit, is built
	/// <summary>
	/// Stored procedure calls for length rules, which belong to a scheme.
	/// </summary>
	internal static class SqlLengthConsumptionRule
	{
		private const string _sprocGetLengthWastageRulesBySchemeId = @"[LormeNix].[Get_LengthWastageRulesBySchemeId]";
		private const string _sprocUpdateLengthWastageRules = @"[LormeNix].[Update_LengthWastageRules]";
		private const string _sprocInsertLengthWastageRules = @"[LormeNix].[Insert_LengthWastageRules]";
		private const string _sprocDeleteLengthWastageRules = @"[LormeNix].[Del_LengthWastageRules]";
		private const string _sprocDelRulesByParent = @"[LormeNix].[Del_LengthWastageRulesBySchemesId]";

		public static List<ILengthConsumptionRuleProvider> SelectAll(Connection connection, Guid lengthWastageSchemesId)
		{
			var ruleProviders = new List<ILengthConsumptionRuleProvider>();
			using (var handle = connection.CreateHandle())
			using (var cmd = handle.CreateCommand(_sprocGetLengthWastageRulesBySchemeId))
			{
				cmd.Parameters.Add(@"@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = lengthWastageSchemesId;
				using (var reader = new TypedDataReader(cmd.ExecuteReader(), true))
				{
					while (reader.Read())
					{
						// Bounds are read as whole numbers here, unlike quantity rules, which use
						// float bounds. Type and sign bytes are cast straight to their enums.
						var rule = new LengthConsumptionRule(
							reader.GetGuid("LengthWastageRulesId"),
							reader.GetGuid("MaterialCategoriesId"),
							reader.GetInt("LowerBound"),
							reader.GetInt("UpperBound"),
							reader.GetFloat("WastageLength"),
							reader.GetFloat("WastagePercentage"),
							(LengthConsumptionWastageType)reader.GetByte("WastageType"),
							(LengthConsumptionWastageSign)reader.GetByte("WastageSign"),
							reader.GetBoolean("IsHidden")
							);
						ruleProviders.Add(new LengthConsumptionRuleProvider(connection, rule));
					}
				}
			}

			return ruleProviders;
		}

		/// <summary>
		/// Everything except the category can change; the calc rule set on insert is not sent
		/// again.
		/// </summary>
		public static void Update(TransactionProvider transaction, Guid lengthWastageRulesId, LengthConsumptionRule rule)
		{
			using (var handle = transaction.CreateHandle())
			using (var cmd = handle.CreateCommand(_sprocUpdateLengthWastageRules))
			{
				cmd.Parameters.Add(@"@LengthWastageRulesId", SqlDbType.UniqueIdentifier).Value = lengthWastageRulesId;
				cmd.Parameters.Add(@"@LowerBound", SqlDbType.Int).Value = rule.LowerBound;
				cmd.Parameters.Add(@"@UpperBound", SqlDbType.Int).Value = rule.UpperBound;
				cmd.Parameters.Add(@"@WastageLength", SqlDbType.Real).Value = rule.WastageLength;
				cmd.Parameters.Add(@"@WastagePercentage", SqlDbType.Real).Value = rule.WastagePercentage;
				cmd.Parameters.Add(@"@WastageType", SqlDbType.TinyInt).Value = rule.WastageType;
				cmd.Parameters.Add(@"@WastageSign", SqlDbType.TinyInt).Value = rule.WastageSign;
				cmd.Parameters.Add(@"@IsHidden", SqlDbType.Bit).Value = rule.IsObsolete;
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// The rule's own id becomes the row key, and it must be set by the caller.
		/// </summary>
		public static void Insert(TransactionProvider transaction, Guid lengthWastageSchemesId, LengthConsumptionRule rule)
		{
			using (var handle = transaction.CreateHandle())
			using (var cmd = handle.CreateCommand(_sprocInsertLengthWastageRules))
			{
				cmd.Parameters.Add(@"@LengthWastageRulesId", SqlDbType.UniqueIdentifier).Value = rule.Id;
				cmd.Parameters.Add(@"@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = lengthWastageSchemesId;
				cmd.Parameters.Add(@"@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = rule.MaterialCategoryId;
				cmd.Parameters.Add(@"@LowerBound", SqlDbType.Int).Value = rule.LowerBound;
				cmd.Parameters.Add(@"@UpperBound", SqlDbType.Int).Value = rule.UpperBound;
				cmd.Parameters.Add(@"@WastageLength", SqlDbType.Real).Value = rule.WastageLength;
				cmd.Parameters.Add(@"@WastagePercentage", SqlDbType.Real).Value = rule.WastagePercentage;
				cmd.Parameters.Add(@"@WastageType", SqlDbType.TinyInt).Value = rule.WastageType;
				cmd.Parameters.Add(@"@WastageSign", SqlDbType.TinyInt).Value = rule.WastageSign;
				cmd.Parameters.Add(@"@IsHidden", SqlDbType.Bit).Value = rule.IsObsolete;
				// New rules always get the default calc rule, whatever the model holds.
				cmd.Parameters.Add(@"@WasteCalcRule", SqlDbType.TinyInt).Value = LengthWasteCalcRuleTypes.Default;
				cmd.ExecuteNonQuery();
			}
		}

		public static void Delete(TransactionProvider transaction, Guid lengthWastageRulesId)
		{
			using (var handle = transaction.CreateHandle())
			using (var cmd = handle.CreateCommand(_sprocDeleteLengthWastageRules))
			{
				cmd.Parameters.Add(@"@LengthWastageRulesId", SqlDbType.UniqueIdentifier).Value = lengthWastageRulesId;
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
