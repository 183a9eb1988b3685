/*
 * Loads, replaces and clears material aliases through stored procedures. The read makes its handle
 * from a connection together with a transaction. The bulk write sends all aliases in one call as a
 * table-valued parameter. The delete procedure is called with no arguments at all.
 */
namespace LormeNix.Materials.ModelProvider
{
  using LormeNix.Infrastructure.DAC;
  using LormeNix.Materials.Model;
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.SqlClient;
  using System.Linq;

  /// <summary>
  /// Provides functionality that is interested in working directly with material aliases from the database.
  /// </summary>
  internal static class SqlMaterialAlias
  {
    private const string _sprocGet_MaterialAlias = "[LormeNix].[Get_MaterialAlias]";

    private const string _sprocUpdate_MaterialAlias = "[LormeNix].[Update_MaterialAlias]";

    private const string _sprocDelMaterialAliasAll = "[LormeNix].[Del_MaterialAliasAll]";

    public static List<IMaterialAliasProvider> SelectAll(TransactionProvider transaction,
                                                         Connection connection)
    {
      var results = new List<IMaterialAliasProvider>();
      // The handle is created from the connection together with the transaction, unlike the write
      // methods, which create theirs from the transaction alone.
      using (var handle = connection.CreateHandle(transaction))
      using (var cmd = handle.CreateCommand(_sprocGet_MaterialAlias))
      using (var reader = new TypedDataReader(cmd.ExecuteReader(), true))
      {
        while (reader.Read())
        {
          // Each row becomes one MaterialAlias wrapped in its own provider, in the order the
          // procedure returns the rows.
          var materialAlias = new MaterialAlias(reader.GetGuid("MaterialsId"),
                                                reader.GetString("Alias"));

          results.Add(new MaterialAliasProvider(materialAlias));
        }
      }

      return results;
    }

    public static void UpdateAll(TransactionProvider transaction,
                                 IEnumerable<MaterialAlias> aliases)
    {
      using (var handle = transaction.CreateHandle())
      using (var cmd = handle.CreateCommand(_sprocUpdate_MaterialAlias))
      {
        // The table's two columns, a Guid then a string, must line up with the
        // Generic_GuidNVarcharType table type named below; one row is added per alias, and an
        // empty sequence sends an empty table.
        var guidList = new DataTable();
        guidList.Columns.Add("ID", typeof(Guid));
        guidList.Columns.Add("String", typeof(string));

        aliases
          .ToList()
          .ForEach(x => {
                          var dr = guidList.NewRow();
                          dr["ID"] = x.MaterialId;
                          dr["String"] = string.IsNullOrWhiteSpace(x.Alias) ? null : x.Alias; // Insure empty strings aren't sent to the database.
                          guidList.Rows.Add(dr);
                        });

        var param = new SqlParameter("@TVPMaterialAlias", guidList);
        param.SqlDbType = SqlDbType.Structured;
        param.TypeName = "[LormeNix].[Generic_GuidNVarcharType]";

        cmd.Parameters.Add(param);

        cmd.ExecuteNonQuery();
      }
    }

    /// <summary>
    /// Takes no key: the procedure runs without parameters inside the caller's transaction.
    /// </summary>
    public static void DeleteAll(TransactionProvider transaction)
    {
      using (var handle = transaction.CreateHandle())
      using (var cmd = handle.CreateCommand(_sprocDelMaterialAliasAll))
      {
        cmd.ExecuteNonQuery();
      }
    }
  }
}
