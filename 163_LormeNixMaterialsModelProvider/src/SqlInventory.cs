/*
 * Reads and writes the material ids recorded as inventory for a block, through two stored
 * procedures run in the caller's transaction.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace LormeNix.Materials.ModelProvider
{
  static class SqlInventory
  {
    private const string Sproc_GetInventory = "[LormeNix].[Get_InventoryByBlocksId]";
    private const string Sproc_InsertInventory = "[LormeNix].[Insert_Inventory]";

    public static InventoryList Select(TransactionProvider transaction, Guid blocksId)
    {
      List<Guid> materialIds = new List<Guid>();

      using (Connection.Handle sql = transaction.CreateHandle())
      {
        using (SqlCommand cmd = sql.CreateCommand(Sproc_GetInventory))
        {
          // The parameter's SQL type is inferred from the Guid value.
          cmd.Parameters.Add(new SqlParameter("@BlocksId", blocksId));

          using (SqlDataReader reader = cmd.ExecuteReader())
          {
            while (reader.Read())
            {
              // Only the first column of each row is read, as a Guid.
              materialIds.Add(reader.GetGuid(0));
            }
          }
        }
      }

      // The list gets a new random id and an empty name on every call, so two selects of the same
      // block never return equal ids.
      return new InventoryList(Guid.NewGuid(), string.Empty, materialIds);
    }

    public static void Insert(TransactionProvider transaction, IEnumerable<Guid> materialIds, Guid blocksId)
    {
      using (Connection.Handle sql = transaction.CreateHandle())
      {
        using (SqlCommand cmd = sql.CreateCommand(Sproc_InsertInventory))
        {
          cmd.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blocksId;
          cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier);

          // Runs once per id with the block id fixed. An empty sequence writes nothing, and
          // nothing is deleted beforehand.
          foreach (Guid materialId in materialIds)
          {
            cmd.Parameters["@MaterialsId"].Value = materialId;

            cmd.ExecuteNonQuery();
          }
        }
      }
    }
  }
}
