/*
 * Loads and replaces the inventory of one material category within a block. Select reads the
 * category's material ids outside any transaction and wraps them in a provider. Update first runs
 * the delete procedure for that block and category, then inserts each given id, all on one handle
 * in the caller's transaction.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace LormeNix.Materials.ModelProvider
{
  static class SqlMaterialCategoryInventory
  {
    private const string Sproc_GetInventory = "[LormeNix].[Get_InventoryByMaterialCategoriesId]";
    private const string Sproc_DeleteInventory = "[LormeNix].[Del_InventoryByMaterialCategoriesId]";
    private const string Sproc_InsertInventory = "[LormeNix].[Insert_Inventory]";

    public static IMaterialCategoryInventoryProvider Select(Connection connection, Guid blocksId, Guid materialCategoriesId)
    {
      MaterialCategoryInventoryProvider inventoryList;

      using (Connection.Handle sql = connection.CreateHandle())
      {
        using (SqlCommand cmd = sql.CreateCommand(Sproc_GetInventory))
        {
          cmd.Parameters.Add(new SqlParameter("@BlocksId", blocksId));
          cmd.Parameters.Add(new SqlParameter("@MaterialCategoriesId", materialCategoriesId));

          using (SqlDataReader reader = cmd.ExecuteReader())
          {
            List<Guid> materialIds = new List<Guid>();

            while (reader.Read())
            {
              materialIds.Add(reader.GetGuid(0));
            }

            // The provider is built while the reader is still open but after every row has been
            // read, with ids in the order the procedure returns them.
            inventoryList = new MaterialCategoryInventoryProvider(connection, new MaterialCategoryInventory(materialCategoriesId, materialIds));
          }
        }
      }

      return inventoryList;
    }

    public static void Update(TransactionProvider transaction, MaterialCategoryInventory inventoryList, Guid blocksId)
    {
      using (Connection.Handle sql = transaction.CreateHandle())
      {
        // The delete runs before any insert, so with an empty MaterialIds list only the delete
        // takes effect.
        using (SqlCommand cmd = sql.CreateCommand(Sproc_DeleteInventory))
        {
          cmd.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blocksId;
          cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = inventoryList.MaterialCategoryId;

          cmd.ExecuteNonQuery();
        }

        using (SqlCommand cmd = sql.CreateCommand(Sproc_InsertInventory))
        {
          // The insert procedure receives only the block and material ids, not the category id.
          cmd.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blocksId;
          cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier);

          foreach (Guid materialId in inventoryList.MaterialIds)
          {
            cmd.Parameters["@MaterialsId"].Value = materialId;

            cmd.ExecuteNonQuery();
          }
        }
      }
    }
  }
}
