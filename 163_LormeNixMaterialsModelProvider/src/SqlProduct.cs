/*
 * Collects the distinct stock lengths recorded for a material across a set of blocks by running
 * one procedure per block id. Lengths are deduplicated by a StockLength.EqualityComparer built
 * from the tolerance, so the result holds one entry per group that the comparer treats as equal.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
  static class SqlProduct
  {
    const string _sprocGetMaterialCostStockLengths = "[LormeNix].[Get_MaterialCostStockLengths]";

    public static HashSet<StockLength> SelectStockLengths(Connection connection, Guid materialId, IEnumerable<Guid> blocksId, float tolerance)
    {
      HashSet<StockLength> lengths = new HashSet<StockLength>(new StockLength.EqualityComparer(tolerance));
      // An empty block list returns the empty set without opening a connection.
      if (!blocksId.Any()) return lengths;

      using (Connection.Handle handle = connection.CreateHandle())
      using (SqlCommand cmd = handle.CreateCommand(_sprocGetMaterialCostStockLengths))
      {
        cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;
        // One parameter object is reused: each loop pass changes its value and reruns the command
        // on the same handle.
        SqlParameter pBlocks = cmd.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier);
        foreach (var bid in blocksId)
        {
          pBlocks.Value = bid;
          using (TypedDataReader reader = new TypedDataReader(cmd.ExecuteReader(), true))
          {
            while (reader.Read())
            {
              float length = reader.GetFloat("StockLength");
              // Rows with length 999999 or 0 are left out of the set.
              if (length != 999999 && length != 0.0)
              {
                StockLength sl = new StockLength(length, (StockLengthUsageTypes)reader.GetByte("Usage"));
                lengths.Add(sl);
              }
            }
          }
        }
      }

      return lengths;
    }
  }
}
