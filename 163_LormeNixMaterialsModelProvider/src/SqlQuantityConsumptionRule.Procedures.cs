/*
 * Maps quantity-wastage rules to and from stored procedures. SelectAll reads the rules of one
 * scheme into QuantityConsumptionRuleProvider objects through a handle with no transaction, and
 * Update, Insert, Delete and DeleteAll each run one procedure inside the caller's transaction.
 * Unlike the length rules, an empty application id is written as database NULL, and each rule
 * names one material. The IsObsolete flag is kept in the IsHidden column.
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
  internal static class SqlQuantityConsumptionRule
  {
    private const string _sprocGetQuantityWastageRulesBySchemesId = "[LormeNix].[Get_QuantityWastageRulesBySchemesId]";
    private const string _sprocUpdateQuantityWastageRules = "[LormeNix].[Update_QuantityWastageRules]";
    private const string _sprocInsertQuantityWastageRule = "[LormeNix].[Insert_QuantityWastageRule]";
    private const string _sprocDelQuantityWastageRules = "[LormeNix].[Del_QuantityWastageRules]";
    private const string _sprocDelRulesByParent = "[LormeNix].[Del_QuantityWastageRulesBySchemesId]";

    #region Select

    public static List<IQuantityConsumptionRuleProvider> SelectAll(Connection connection, Guid schemeId)
    {
      var rules = new List<IQuantityConsumptionRuleProvider>();
      // No transaction is attached to this read handle.
      using var handle = connection.CreateHandle();
      using var cmd = handle.CreateCommand(_sprocGetQuantityWastageRulesBySchemesId);
      // The scheme is passed as @RoundingWastageSchemesId, the same parameter name the length
      // rules use.
      cmd.Parameters.Add("@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = schemeId;
      using var r = new TypedDataReader(cmd.ExecuteReader());
      while (r.Read())
      {
        // The material category is read back here, but Update and Insert below send no material
        // category parameter.
        var rule = new QuantityConsumptionRule(
          r.GetGuid("QuantityWastageRulesId"),
          r.GetGuid("ApplicationCategoriesId"),
          (WastageTypeEnum) r.GetByte("WastageType")
          , r.GetFloat("WastageValue"),
          r.GetBoolean("IsHidden"),
          r.GetGuid("MaterialCategoriesId"),
          r.GetGuid("MaterialsId")
        );
        
        rules.Add(new QuantityConsumptionRuleProvider(connection, rule));
      }

      return rules;
    }

    #endregion

    public static void Update(TransactionProvider transaction, Guid quantityWastageRulesId, QuantityConsumptionRule rule)
    {
      using var handle = transaction.CreateHandle();
      using var cmd = handle.CreateCommand(_sprocUpdateQuantityWastageRules);
      cmd.Parameters.Add("@QuantityWastageRulesId", SqlDbType.UniqueIdentifier).Value = quantityWastageRulesId;
      // Guid.Empty stands for no application and is sent as NULL; the cast to object lets both
      // branches of the conditional have one type.
      cmd.Parameters.Add("@ApplicationCategoriesId", SqlDbType.UniqueIdentifier).Value = 
        rule.ApplicationId == Guid.Empty? DBNull.Value : (object)rule.ApplicationId;
      // The material id is sent as given, with no empty check.
      cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = rule.MaterialId;
      cmd.Parameters.Add("@WastageType", SqlDbType.TinyInt).Value = rule.WastageType;
      cmd.Parameters.Add("@WastageValue", SqlDbType.Real).Value = rule.WastageValue;
      // IsObsolete goes to the IsHidden column that SelectAll reads back.
      cmd.Parameters.Add("@IsHidden", SqlDbType.Bit).Value = rule.IsObsolete;
      cmd.ExecuteNonQuery();
    }

    public static void Insert(TransactionProvider transaction, Guid schemeId, QuantityConsumptionRule rule)
    {
      using var handle = transaction.CreateHandle();
      using var cmd = handle.CreateCommand(_sprocInsertQuantityWastageRule);
      // The rule's own Id is the new key, and schemeId ties the row to its parent scheme.
      cmd.Parameters.Add("@QuantityWastageRulesId", SqlDbType.UniqueIdentifier).Value = rule.Id;
      cmd.Parameters.Add("@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = schemeId;
      cmd.Parameters.Add("@ApplicationCategoriesId", SqlDbType.UniqueIdentifier).Value = 
        rule.ApplicationId == Guid.Empty? DBNull.Value : (object)rule.ApplicationId;
      cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = rule.MaterialId;
      cmd.Parameters.Add("@WastageType", SqlDbType.TinyInt).Value = rule.WastageType;
      cmd.Parameters.Add("@WastageValue", SqlDbType.Real).Value = rule.WastageValue;
      cmd.Parameters.Add("@IsHidden", SqlDbType.Bit).Value = rule.IsObsolete;
      cmd.ExecuteNonQuery();
    }

    public static void Delete(TransactionProvider transaction, Guid quantityWastageRulesId)
    {
      using var handle = transaction.CreateHandle();
      using var cmd = handle.CreateCommand(_sprocDelQuantityWastageRules);
      cmd.Parameters.Add("@QuantityWastageRulesId", SqlDbType.UniqueIdentifier).Value = quantityWastageRulesId;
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
