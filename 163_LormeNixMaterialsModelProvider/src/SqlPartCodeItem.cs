/*
 * Database access for the stock-length part code items of a material. The two select methods run a
 * system or facility procedure inside the caller's transaction and feed each row to Read. Read
 * keeps only rows with a stock-length usage and wraps them in PartCodeItemProvider. Insert and
 * Delete write through handles taken from the transaction, and Update hands off to
 * SqlPartCodeMaterial.Update.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
  internal static class SqlPartCodeItem
  {
    /// <summary>
    /// These name the same procedures SqlPartCodeMaterial uses for a single material's base row;
    /// here every returned row goes through Read.
    /// </summary>
    const string _sprocGetSystemPartCodes = "[LormeNix].[Get_PartCodesSystemByMaterialsId]";
    const string _sprocGetFacilityPartCodes = "[LormeNix].[Get_PartCodesFacilityByMaterialsId]";
    const string _sprocInsertPartCodes = "[LormeNix].[Insert_FacilityPartCodes]";
    const string _sprocDelPartCodes = "[LormeNix].[Del_PartCodes]";

    /// <summary>
    /// Rows with None usage are base part codes and are skipped, so only stock-length items get
    /// into the list.
    /// </summary>
    static void Read(Connection connection, TypedDataReader reader, List<IPartCodeItemProvider> list)
    {
      StockLengthUsageTypes usage = (StockLengthUsageTypes)reader.GetByte("Usage");
      if (usage != StockLengthUsageTypes.None)
      {
        PartCodeItem pci = new PartCodeItem(reader.GetGuid("PartCodesId"), new PartCodeValue(reader.GetString("PartCode"), reader.GetGuid("UnitOfMeasurementId"), reader.GetBoolean("IsSpecialOrder")),
        new StockLength(reader.GetFloat("StockLength"), usage), true);
        list.Add(new PartCodeItemProvider(connection, pci));
      }
    }

    public static List<IPartCodeItemProvider> SelectSystem(TransactionProvider transaction, Connection connection, Guid parentId, Guid materialId)
    {
      // The list starts empty, so a material with no stock-length rows yields an empty list, never
      // null.
      List<IPartCodeItemProvider> list = new List<IPartCodeItemProvider>();

      using (Connection.Handle handle = connection.CreateHandle(transaction))
      {
        using (SqlCommand cmd = handle.CreateCommand(_sprocGetSystemPartCodes))
        {
          cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;

          using (TypedDataReader reader = new TypedDataReader(cmd.ExecuteReader(), true))
          {
            while (reader.Read())
            {
              Read(connection, reader, list);
            }
          }
        }
      }

      return list;
    }

    public static List<IPartCodeItemProvider> SelectFacility(TransactionProvider transaction, Connection connection, Guid parentId, Guid materialId, Guid facilityId)
    {
      List<IPartCodeItemProvider> list = new List<IPartCodeItemProvider>();

      using (Connection.Handle handle = connection.CreateHandle(transaction))
      {
        using (SqlCommand cmd = handle.CreateCommand(_sprocGetFacilityPartCodes))
        {
          cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;
          // Unlike SelectSystem, the facility procedure also receives @FacilitiesId.
          cmd.Parameters.Add("@FacilitiesId", SqlDbType.UniqueIdentifier).Value = facilityId;

          using (TypedDataReader reader = new TypedDataReader(cmd.ExecuteReader(), true))
          {
            while (reader.Read())
            {
              Read(connection, reader, list);
            }
          }
        }
      }

      return list;
    }

    /// <summary>
    /// Only the text, inventory unit and special-order flag reach the database; the item's
    /// StockLength is not written by this call.
    /// </summary>
    public static void Update(TransactionProvider transaction, Guid id, PartCodeItem item)
    {
      LormeNix.Materials.ModelProvider.SqlPartCodeMaterial.Update(transaction, id, item.PartCodeValue);
    }

    public static void Insert(TransactionProvider transaction, Guid parentId, Guid materialId, Guid facilityId, PartCodeItem item)
    {
      using (Connection.Handle handle = transaction.CreateHandle())
      {
        using (SqlCommand cmd = handle.CreateCommand(_sprocInsertPartCodes))
        {
          cmd.Parameters.Add("@PartCodesId", SqlDbType.UniqueIdentifier).Value = item.Id;

          // Guid.Empty becomes DBNull, so an item of a system-level material is stored with no
          // facility.
          cmd.Parameters.Add("@FacilitiesId", SqlDbType.UniqueIdentifier).Value = facilityId == Guid.Empty ? (object)DBNull.Value : facilityId;
          cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;

          cmd.Parameters.Add("@PartCode", SqlDbType.NVarChar).Value = item.PartCodeValue.Text;
          // StockLength must be non-null here because its Length and Usage are read; usage is sent
          // as its byte value.
          cmd.Parameters.Add("@StockLength", SqlDbType.Real).Value = item.StockLength.Length;
          cmd.Parameters.Add("@usage", SqlDbType.TinyInt).Value = (byte)item.StockLength.Usage;
          cmd.Parameters.Add("@UnitOfMeasurementId", SqlDbType.UniqueIdentifier).Value = item.PartCodeValue.InventoryUnitId;
          cmd.Parameters.Add("@IsSpecialOrder", SqlDbType.Bit).Value = item.PartCodeValue.IsSpecialOrder;


          cmd.ExecuteNonQuery();
        }
      }
    }

    /// <summary>
    /// Removes the one part code row with this id through the same procedure that
    /// SqlPartCodeMaterial.Delete uses.
    /// </summary>
    public static void Delete(TransactionProvider transaction, Guid partCodesId)
    {
      using (Connection.Handle handle = transaction.CreateHandle())
      {
        using (SqlCommand cmd = handle.CreateCommand(_sprocDelPartCodes))
        {
          cmd.Parameters.Add("@PartCodesId", SqlDbType.UniqueIdentifier).Value = partCodesId;

          cmd.ExecuteNonQuery();
        }
      }
    }
  }
}
