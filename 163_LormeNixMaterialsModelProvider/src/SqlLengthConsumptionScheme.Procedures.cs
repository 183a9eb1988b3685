/*
 * Reads and writes length-wastage schemes through stored procedures that serve more than one kind
 * of scheme, told apart by the SchemeType parameter. SelectAll lists the schemes of one block as
 * LengthConsumptionSchemeProvider objects, and Update, Insert and Delete each run one procedure in
 * the caller's transaction. The same procedure names are used by SqlQuantityConsumptionScheme,
 * which passes QuantityWastage instead of LengthWastage.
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
  internal static class SqlLengthConsumptionScheme
  {
    private const string _sprocGetRoundingWastageSchemesByBlocksId = "[LormeNix].[Get_RoundingWastageSchemes]";
    private const string _sprocUpdateRoundingWastageSchemes = "[LormeNix].[Update_RoundingWastageSchemes]";
    private const string _sprocInsertRoundingWastageSchemes = "[LormeNix].[Insert_RoundingWastageSchemes]";
    private const string _sprocDelRoundingWastageScheme = "[LormeNix].[Del_RoundingWastageScheme]";

    #region Select

    /// <summary>
    /// Takes both a transaction and a connection: the handle is made from the connection but joins
    /// the given transaction, and the connection is also stored in each returned provider.
    /// </summary>
    public static List<ILengthConsumptionSchemeProvider> SelectAll(TransactionProvider transaction, Connection connection,
                                                        Guid blocksId)
    {
      var schemes = new List<ILengthConsumptionSchemeProvider>();
      using var handle = connection.CreateHandle(transaction);
      using var cmd = handle.CreateCommand(_sprocGetRoundingWastageSchemesByBlocksId);
      cmd.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blocksId;
      // Only LengthWastage schemes of the block come back, since quantity schemes are read through
      // the same procedure.
      cmd.Parameters.Add("@SchemeType", SqlDbType.TinyInt).Value = (byte) SchemeType.LengthWastage;
      using var r = new TypedDataReader(cmd.ExecuteReader());
      while (r.Read())
      {
        var scheme = new LengthConsumptionScheme(r.GetGuid("RoundingWastageSchemesId"), r.GetString("SchemeName"),
                                          r.GetString("Description"), r.GetBoolean("IsHidden"));

        schemes.Add(new LengthConsumptionSchemeProvider(connection, scheme));
      }

      return schemes;
    }

    #endregion

    public static void Update(TransactionProvider transaction, Guid roundingWastageSchemesId,
                              LengthConsumptionScheme scheme)
    {
      // Neither the block id nor the scheme type is sent here; the update carries only the name,
      // description, hidden flag and cost category parameter.
      using var handle = transaction.CreateHandle();
      using var cmd = handle.CreateCommand(_sprocUpdateRoundingWastageSchemes);
      cmd.Parameters.Add("@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = roundingWastageSchemesId;
      cmd.Parameters.Add("@SchemeName", SqlDbType.NVarChar).Value = scheme.Name;
      cmd.Parameters.AddParam("@Description", scheme.Description);
      cmd.Parameters.Add("@IsHidden", SqlDbType.Bit).Value = scheme.IsObsolete;
      // The material cost category is always sent as database NULL for length schemes.
      cmd.Parameters.Add("@MaterialCostCategoriesId", SqlDbType.UniqueIdentifier).Value = DBNull.Value;
      cmd.ExecuteNonQuery();
    }

    public static void Insert(TransactionProvider transaction, Guid blocksId,
                              LengthConsumptionScheme scheme)
    {
      using var handle = transaction.CreateHandle();
      using var cmd = handle.CreateCommand(_sprocInsertRoundingWastageSchemes);
      // The scheme's own Id becomes the key, and the LengthWastage type sent below is the value
      // SelectAll filters on.
      cmd.Parameters.Add("@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = scheme.Id;
      cmd.Parameters.Add("@SchemeName", SqlDbType.NVarChar).Value = scheme.Name;
      cmd.Parameters.AddParam("@Description", scheme.Description);
      cmd.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blocksId;
      cmd.Parameters.Add("@IsHidden", SqlDbType.Bit).Value = scheme.IsObsolete;
      cmd.Parameters.Add("@SchemeType", SqlDbType.TinyInt).Value = (byte) SchemeType.LengthWastage;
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
