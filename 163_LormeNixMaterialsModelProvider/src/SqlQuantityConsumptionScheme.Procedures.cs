/*
 * Reads and writes quantity-wastage schemes, each carrying the list of application categories
 * returned by the disabled-applications procedure. SelectAll first builds a map from scheme id to
 * those application ids, then reads the block's schemes on the same handle and gives each scheme
 * its list, or an empty one. Update, Insert and Delete run one procedure each in the caller's
 * transaction, using the same procedure names as SqlLengthConsumptionScheme but passing
 * SchemeType.QuantityWastage.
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
  internal static class SqlQuantityConsumptionScheme
  {
    private const string _sprocGetRoundingWastageSchemes = "[LormeNix].[Get_RoundingWastageSchemes]";
    private const string _sprocGetDisabledApplications = "[LormeNix].[Get_DisabledApplications]";
    private const string _sprocUpdateRoundingWastageSchemes = "[LormeNix].[Update_RoundingWastageSchemes]";
    private const string _sprocInsertRoundingWastageSchemes = "[LormeNix].[Insert_RoundingWastageSchemes]";
    private const string _sprocDelRoundingWastageScheme = "[LormeNix].[Del_RoundingWastageScheme]";

    #region Select

    /// <summary>
    /// Groups rows into lists by scheme id by watching for the id to change, so each scheme's rows
    /// must arrive together; a scheme id that comes back after a different one makes Dictionary.Add
    /// throw an ArgumentException. Example: rows (A,x), (A,y), (B,z) give A -&gt; [x, y] and B
    /// -&gt; [z]; no rows give an empty map.
    /// </summary>
    private static Dictionary<Guid, List<Guid>> SelectDisabledApplications(Connection.Handle handle, Guid blocksId)
    {
      var results = new Dictionary<Guid, List<Guid>>();
      using var cmd = handle.CreateCommand(_sprocGetDisabledApplications);
      cmd.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blocksId;
      cmd.Parameters.Add("@SchemeType", SqlDbType.TinyInt).Value = (byte)SchemeType.QuantityWastage;
      using var r = new TypedDataReader(cmd.ExecuteReader());
      // The first row is read outside the loop to set lastId and start its list.
      if (r.Read())
      {
        var lastId = r.GetGuid("RoundingWastageSchemesId");
        var applicationId = r.GetGuid("ApplicationCategoriesId");
        var list = new List<Guid>();
        results.Add(lastId, list);
        list.Add(applicationId);
        while (r.Read())
        {
          var schemeId = r.GetGuid("RoundingWastageSchemesId");
          applicationId = r.GetGuid("ApplicationCategoriesId");
          // A changed id starts a new list; rows with the same id keep adding to the current one.
          if (schemeId != lastId)
          {
            lastId = schemeId;
            list = new List<Guid>();
            results.Add(lastId, list);
          }
          list.Add(applicationId);
        }
      }
      return results;
    }
    
    public static List<IQuantityConsumptionSchemeProvider> SelectAll(TransactionProvider transaction, Connection connection,
                                                        Guid blocksId)
    {
      var schemes = new List<IQuantityConsumptionSchemeProvider>();
      using var handle = connection.CreateHandle(transaction);
      
      // This reader is disposed when SelectDisabledApplications returns, before the scheme query
      // below opens its own reader on the same handle.
      var disabledApplications = SelectDisabledApplications(handle, blocksId);
      using var cmd = handle.CreateCommand(_sprocGetRoundingWastageSchemes);
      cmd.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blocksId;
      cmd.Parameters.Add("@SchemeType", SqlDbType.TinyInt).Value = (byte) SchemeType.QuantityWastage;
      using var r = new TypedDataReader(cmd.ExecuteReader());
      while (r.Read())
      {
        var id = r.GetGuid("RoundingWastageSchemesId");
        // A scheme with no disabled applications gets a new empty list rather than null.
        if (!disabledApplications.TryGetValue(id, out var applications))
        {
          applications = new List<Guid>();
        }
        var scheme = new QuantityConsumptionScheme(id, r.GetString("SchemeName"),
                                          r.GetString("Description"), r.GetBoolean("IsHidden"), applications);


        schemes.Add(new QuantityConsumptionSchemeProvider(connection, scheme));
      }
      return schemes;
    }

    #endregion

    public static void Update(TransactionProvider transaction, Guid roundingWastageSchemesId,
                              QuantityConsumptionScheme scheme)
    {
      using var handle = transaction.CreateHandle();
      using var cmd = handle.CreateCommand(_sprocUpdateRoundingWastageSchemes);
      cmd.Parameters.Add("@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = roundingWastageSchemesId;
      cmd.Parameters.Add("@SchemeName", SqlDbType.NVarChar).Value = scheme.Name;
      cmd.Parameters.AddParam("@Description", scheme.Description);
      cmd.Parameters.Add("@IsHidden", SqlDbType.Bit).Value = scheme.IsObsolete;
      // The material cost category is always sent as NULL for quantity schemes too.
      cmd.Parameters.Add("@MaterialCostCategoriesId", SqlDbType.UniqueIdentifier).Value = DBNull.Value;
      cmd.ExecuteNonQuery();
    }

    public static void Insert(TransactionProvider transaction, Guid blocksId,
                              QuantityConsumptionScheme scheme)
    {
      using var handle = transaction.CreateHandle();
      using var cmd = handle.CreateCommand(_sprocInsertRoundingWastageSchemes);
      cmd.Parameters.Add("@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = scheme.Id;
      cmd.Parameters.Add("@SchemeName", SqlDbType.NVarChar).Value = scheme.Name;
      cmd.Parameters.AddParam("@Description", scheme.Description);
      cmd.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blocksId;
      cmd.Parameters.Add("@IsHidden", SqlDbType.Bit).Value = scheme.IsObsolete;
      // QuantityWastage is the type SelectAll filters on, so the inserted scheme is listed there
      // and not among length schemes.
      cmd.Parameters.Add("@SchemeType", SqlDbType.TinyInt).Value = (byte) SchemeType.QuantityWastage;
      cmd.Parameters.Add("@MaterialCostCategoriesId", SqlDbType.UniqueIdentifier).Value = DBNull.Value;
      cmd.ExecuteNonQuery();
    }

    public static void Delete(TransactionProvider transaction, Guid roundingWastageSchemesId)
    {
      using var handle = transaction.CreateHandle();
      using var cmd = handle.CreateCommand(_sprocDelRoundingWastageScheme);
      cmd.Parameters.Add("@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = roundingWastageSchemesId;
      // Only the scheme id is sent; no scheme type goes with the delete.
      cmd.ExecuteNonQuery();
    }
  }
}
