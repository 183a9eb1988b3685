/*
 * Maps length-wastage rules to and from stored procedures. SelectAll reads every rule of one
 * scheme into LengthConsumptionRuleProvider objects, while Update, Insert, Delete and DeleteAll
 * each run one procedure inside the caller's transaction. Reads open their handle straight from
 * the connection, and writes open it from the TransactionProvider. Enum fields are sent as tinyint
 * and cast back from bytes on read, and the rule's IsObsolete flag is stored in the IsHidden
 * column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;

namespace LormeNix.Materials.ModelProvider
{
  internal static class SqlLengthConsumptionRule
  {
    /// <summary>
    /// Each method below runs exactly one of these procedures.
    /// </summary>
    private const string _sprocGetRoundingWastageRulesBySchemeId = "[LormeNix].[Get_RoundingWastageRulesBySchemeId]";
    private const string _sprocUpdateRoundingWastageRules = "[LormeNix].[Update_RoundingWastageRules]";
    private const string _sprocInsertRoundingWastageRules = "[LormeNix].[Insert_RoundingWastageRules]";
    private const string _sprocDelRoundingWastageRule = "[LormeNix].[Del_RoundingWastageRule]";
    private const string _sprocDelRulesByParent = "[LormeNix].[Del_RoundingWastageRulesBySchemesId]";

    #region Select

    public static List<ILengthConsumptionRuleProvider> SelectAll(Connection connection, Guid roundingWastageSchemesId)
    {
      var rules = new List<ILengthConsumptionRuleProvider>();
      // No transaction is passed to this handle, unlike the scheme selects, which join the
      // caller's transaction.
      using var handle = connection.CreateHandle();
      using var cmd = handle.CreateCommand(_sprocGetRoundingWastageRulesBySchemeId);
      cmd.Parameters.Add("@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = roundingWastageSchemesId;
      // TypedDataReader looks columns up by name, so the procedure's result must carry every
      // column name used below.
      using var r = new TypedDataReader(cmd.ExecuteReader());
      while (r.Read())
      {
        // The byte columns are cast to WastageTypeEnum, StockTypeEnum and CostTypeEnum; a byte
        // with no matching member still casts, it just has no named value.
        var rule = new LengthConsumptionRule(
          r.GetGuid("RoundingWastageRulesId"),
          r.GetGuid("ApplicationCategoriesId"),
          (WastageTypeEnum) r.GetByte("WastageType")
          , r.GetFloat("WastageValue"),
          r.GetBoolean("IsHidden"),
          r.GetGuid("EntityTypeSubGroupId"),
          r.GetInt16("EntityMemberType"),
          r.GetGuid("MaterialCategoriesId"),
          r.GetFloat("MaxLength"),
          (StockTypeEnum) r.GetByte("StockType"),
          r.GetFloat("StockValue"),
          (CostTypeEnum)r.GetByte("CostType"));

        // Every provider gets the same connection the rules were read with.
        rules.Add(new LengthConsumptionRuleProvider(connection, rule));
      }

      return rules;
    }

    #endregion

    public static void Update(TransactionProvider transaction, Guid roundingWastageRulesId, LengthConsumptionRule rule)
    {
      using var handle = transaction.CreateHandle();
      using var cmd = handle.CreateCommand(_sprocUpdateRoundingWastageRules);
      // The key comes from the argument, not from rule.Id, so the values in rule are written to
      // whichever row that id names.
      cmd.Parameters.Add("@RoundingWastageRulesId", SqlDbType.UniqueIdentifier).Value = roundingWastageRulesId;
      cmd.Parameters.Add("@EntityTypeSubGroupId", SqlDbType.UniqueIdentifier).Value = rule.EntityTypeSubGroupId;
      cmd.Parameters.Add("@EntityMemberType", SqlDbType.SmallInt).Value = rule.EntityTypeMember;
      // The application and material category ids go through the AddParam helper instead of an
      // explicit SqlDbType like the other parameters.
      cmd.Parameters.AddParam("@ApplicationCategoriesId", rule.ApplicationId);
      cmd.Parameters.AddParam("@MaterialCategoriesId", rule.MaterialCategoryId);
      cmd.Parameters.Add("@MaxLength", SqlDbType.Real).Value = rule.MaxLength;
      // Enum values are sent as tinyint, the same width SelectAll reads back with GetByte.
      cmd.Parameters.Add("@WastageType", SqlDbType.TinyInt).Value = rule.WastageType;
      cmd.Parameters.Add("@WastageValue", SqlDbType.Real).Value = rule.WastageValue;
      cmd.Parameters.Add("@StockType", SqlDbType.TinyInt).Value = rule.StockType;
      cmd.Parameters.Add("@StockValue", SqlDbType.Real).Value = rule.StockValue;
      cmd.Parameters.Add("@CostType", SqlDbType.TinyInt).Value = rule.CostType;
      // IsObsolete is written to the IsHidden column, which SelectAll reads back into the
      // constructor's fifth argument.
      cmd.Parameters.Add("@IsHidden", SqlDbType.Bit).Value = rule.IsObsolete;
      cmd.ExecuteNonQuery();
    }

    public static void Insert(TransactionProvider transaction, Guid roundingWastageSchemesId, LengthConsumptionRule rule)
    {
      using var handle = transaction.CreateHandle();
      using var cmd = handle.CreateCommand(_sprocInsertRoundingWastageRules);
      // Insert uses the rule's own Id as the new key, so that id must be set before this call, and
      // the scheme id links the row to its parent.
      cmd.Parameters.Add("@RoundingWastageRulesId", SqlDbType.UniqueIdentifier).Value = rule.Id;
      cmd.Parameters.Add("@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = roundingWastageSchemesId;
      cmd.Parameters.Add("@EntityTypeSubGroupId", SqlDbType.UniqueIdentifier).Value = rule.EntityTypeSubGroupId;
      cmd.Parameters.Add("@EntityMemberType", SqlDbType.SmallInt).Value = rule.EntityTypeMember;
      cmd.Parameters.AddParam("@ApplicationCategoriesId", rule.ApplicationId);
      cmd.Parameters.AddParam("@MaterialCategoriesId", rule.MaterialCategoryId);
      cmd.Parameters.Add("@MaxLength", SqlDbType.Real).Value = rule.MaxLength;
      cmd.Parameters.Add("@WastageType", SqlDbType.TinyInt).Value = rule.WastageType;
      cmd.Parameters.Add("@WastageValue", SqlDbType.Real).Value = rule.WastageValue;
      cmd.Parameters.Add("@StockType", SqlDbType.TinyInt).Value = rule.StockType;
      cmd.Parameters.Add("@StockValue", SqlDbType.Real).Value = rule.StockValue;
      cmd.Parameters.Add("@CostType", SqlDbType.TinyInt).Value = rule.CostType;
      cmd.Parameters.Add("@IsHidden", SqlDbType.Bit).Value = rule.IsObsolete;
      cmd.ExecuteNonQuery();
    }

    public static void Delete(TransactionProvider transaction, Guid roundingWastageRulesId)
    {
      using var handle = transaction.CreateHandle();
      using var cmd = handle.CreateCommand(_sprocDelRoundingWastageRule);
      cmd.Parameters.Add("@RoundingWastageRulesId", SqlDbType.UniqueIdentifier).Value = roundingWastageRulesId;
      cmd.ExecuteNonQuery();
    }

    public static void DeleteAll(TransactionProvider transaction, Guid schemeId)
    {
      using var handle = transaction.CreateHandle();
      using var cmd = handle.CreateCommand(_sprocDelRulesByParent);
      cmd.Parameters.Add("@SchemesId", SqlDbType.UniqueIdentifier).Value = schemeId;
      cmd.ExecuteNonQuery();
    }
  }
}
