/*
 * Database access for the base part code of materials, which is the row with usage 0 and stock
 * length 0 written by InsertSystem and InsertFacility. SelectAll reads whole material categories
 * and yields one PartCodeMaterialProvider per material, making a placeholder where the material's
 * first row is not a base row. SelectMaterialPartCode finds the base row of one material inside a
 * transaction. A facility id of Guid.Empty means system level throughout: no @FacilitiesId is sent
 * to the selects, and DBNull is stored on facility insert. The update, insert and delete methods
 * each run one procedure on a handle from the caller's transaction.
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
  internal static class SqlPartCodeMaterial
  {
    static readonly string _sprocGetAllSystemPartCodes = "[LormeNix].[Get_PartCodesSystemByMaterialCategoriesId]";
    static readonly string _sprocGetAllFacilityPartCodes = "[LormeNix].[Get_PartCodesFacilityByMaterialCategoriesId]";
    static readonly string _sprocGetMaterialSystemPartCode = "[LormeNix].[Get_PartCodesSystemByMaterialsId]";
    static readonly string _sprocGetMaterialFacilityPartCode = "[LormeNix].[Get_PartCodesFacilityByMaterialsId]";
    static readonly string _sprocUpdatePartCodes = "[LormeNix].[Update_PartCodes]";
    static readonly string _sprocInsertPartCodes = "[LormeNix].[Insert_PartCodes]";
    static readonly string _sprocInsertFacilityPartCodes = "[LormeNix].[Insert_FacilityPartCodes]";
    static readonly string _sprocDelPartCodes = "[LormeNix].[Del_PartCodes]";
    static readonly string _sprocDeleteSystemPartCodes = "[LormeNix].[Del_SystemPartCodesByMaterialsId]";
    static readonly string _sprocDeleteFacilityPartCodes = "[LormeNix].[Del_FacilityPartCodesByMaterialsId]";

    public static List<LormeNix.Materials.Model.IPartCodeMaterialProvider> SelectSystem(Connection connection, Guid materialCategoriesId)
    {
      // Guid.Empty keeps @FacilitiesId off the command and becomes the FacilityId of every
      // PartCodeMaterial built.
      return SelectAll(connection, materialCategoriesId, Guid.Empty, _sprocGetAllSystemPartCodes);
    }
    public static List<LormeNix.Materials.Model.IPartCodeMaterialProvider> SelectFacility(Connection connection, Guid materialCategoriesId, Guid facilityId)
    {
      return SelectAll(connection, materialCategoriesId, facilityId, _sprocGetAllFacilityPartCodes);
    }

    /// <summary>
    /// Rows are read in the order the procedure returns them, and only the first row of each run of
    /// rows sharing a MaterialsId is used. For example, take rows A1 (usage non-zero), A2 (usage 0)
    /// and B1 (usage 0). Material A gets a placeholder from A1 and A2 is skipped, while B gets B1's
    /// base part code.
    /// </summary>
    static List<LormeNix.Materials.Model.IPartCodeMaterialProvider> SelectAll(Connection connection, Guid matCatId, Guid facilityId, string sproc)
    {
      List<LormeNix.Materials.Model.IPartCodeMaterialProvider> list = new List<LormeNix.Materials.Model.IPartCodeMaterialProvider>();

      using (Connection.Handle handle = connection.CreateHandle())
      {
        using (SqlCommand cmd = handle.CreateCommand(sproc))
        {
          cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = matCatId;
          if (facilityId != Guid.Empty) cmd.Parameters.Add("@FacilitiesId", SqlDbType.UniqueIdentifier).Value = facilityId;

          using (TypedDataReader reader = new TypedDataReader(cmd.ExecuteReader(), false))
          {
            Guid materialId = Guid.Empty;
            while (reader.Read())
            {
              Guid curMaterialId = reader.GetGuid("MaterialsId");
              // The comparison is only with the previous row, so rows of one material that are not
              // adjacent each start a new entry.
              if (curMaterialId == materialId) continue;
              materialId = curMaterialId;

              Guid partCodesId;
              string partCode;
              bool isSpecialOrder;
              bool exists;
              Guid inventoryUnitId;
              // Usage 0 marks the base part code: its id, text, unit and flag are taken from the
              // row and Exists is true.
              if (reader.GetByte("Usage") == 0)
              {
                partCodesId = reader.GetGuid("PartCodesId");
                partCode = reader.GetString("PartCode");
                isSpecialOrder = reader.GetBoolean("IsSpecialOrder");
                exists = true;
                inventoryUnitId = reader.GetGuid("UnitOfMeasurementId");
              }
              else
              {
                // Otherwise a placeholder is made with a new random id, empty text, an empty unit
                // and Exists false, so nothing but the material id comes from the row.
                partCodesId = Guid.NewGuid();
                partCode = string.Empty;
                isSpecialOrder = false;
                exists = false;
                inventoryUnitId = Guid.Empty;
              }

              PartCodeValue pcValue = new PartCodeValue(partCode, inventoryUnitId, isSpecialOrder);

              var pcMaterial = new LormeNix.Materials.Model.PartCodeMaterial(partCodesId, materialId, facilityId, pcValue);
              // The same partCodesId serves as both the provider's Id and the PartCodeMaterial's
              // Id.
              list.Add(new LormeNix.Materials.ModelProvider.PartCodeMaterialProvider(connection, partCodesId, pcMaterial, exists));
            }
          }
        }
      }

      return list;
    }

    /// <summary>
    /// Get the system level partcode data for a given material id
    /// </summary>
    /// <returns>Null if no system level partcode data associated with the given material id exists else the system level partcode data</returns>
    public static IPartCodeMaterialProvider SelectSystemMaterial(TransactionProvider transaction, Connection connection, Guid materialId)
    {
      return SelectMaterialPartCode(transaction, connection, materialId, Guid.Empty, _sprocGetMaterialSystemPartCode);
    }

    public static IPartCodeMaterialProvider SelectFacilityMaterial(TransactionProvider transaction, Connection connection, Guid materialId, Guid facilityId)
    {
      return SelectMaterialPartCode(transaction, connection, materialId, facilityId, _sprocGetMaterialFacilityPartCode);
    }

    /// <summary>
    /// Runs inside the given transaction and returns on the first row with usage 0 and stock length
    /// 0, passing over all other rows. With no such row the loop ends and null is returned. The
    /// provider is built with the default Exists of true.
    /// </summary>
    static IPartCodeMaterialProvider SelectMaterialPartCode(TransactionProvider transaction, Connection connection, Guid materialId, Guid facilityId, string sprocName)
    {

      using (Connection.Handle handle = connection.CreateHandle(transaction))
      {
        using (SqlCommand cmd = handle.CreateCommand(sprocName))
        {
          cmd.Parameters.Add("@MaterialsID", SqlDbType.UniqueIdentifier).Value = materialId;
          // As in SelectAll, Guid.Empty leaves the facility parameter off, and that same empty id
          // is stored as the material's FacilityId.
          if (facilityId != Guid.Empty) cmd.Parameters.Add("@FacilitiesId", SqlDbType.UniqueIdentifier).Value = facilityId;

          using (TypedDataReader reader = new TypedDataReader(cmd.ExecuteReader(), false))
          {
            while (reader.Read())
            {
              if (reader.GetByte("Usage") == 0 && reader.GetFloat("StockLength") == 0)
              {
                var partCodesId = reader.GetGuid("PartCodesId");
                var partCode = reader.GetString("PartCode");
                Guid unitOfMeasurementId = reader.GetGuid("UnitOfMeasurementId");
                bool isSpecialOrder = reader.GetBoolean("IsSpecialOrder");
                PartCodeValue pcValue = new PartCodeValue(partCode, unitOfMeasurementId, isSpecialOrder);
                var pcMaterial = new LormeNix.Materials.Model.PartCodeMaterial(partCodesId, materialId, facilityId, pcValue);

                return new LormeNix.Materials.ModelProvider.PartCodeMaterialProvider(connection, partCodesId, pcMaterial);
              }
            }
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Writes the text, unit and special-order flag of one row by id; stock length, usage and level
    /// are not sent.
    /// </summary>
    public static void Update(TransactionProvider transaction, Guid partCodesId, PartCodeValue partCodeValue)
    {
      using (Connection.Handle handle = transaction.CreateHandle())
      {
        using (SqlCommand cmd = handle.CreateCommand(_sprocUpdatePartCodes))
        {
          cmd.Parameters.Add("@PartCodesId", SqlDbType.UniqueIdentifier).Value = partCodesId;
          cmd.Parameters.Add("@PartCode", SqlDbType.NVarChar).Value = partCodeValue.Text;
          cmd.Parameters.Add("@UnitOfMeasurementId", SqlDbType.UniqueIdentifier).Value = partCodeValue.InventoryUnitId;
          cmd.Parameters.Add("@IsSpecialOrder", SqlDbType.Bit).Value = partCodeValue.IsSpecialOrder;

          cmd.ExecuteNonQuery();
        }
      }
    }

    public static void InsertSystem(TransactionProvider transaction, LormeNix.Materials.Model.PartCodeMaterial partCode)
    {
      using (Connection.Handle handle = transaction.CreateHandle())
      {
        using (SqlCommand cmd = handle.CreateCommand(_sprocInsertPartCodes))
        {
          cmd.Parameters.Add("@PartCodesId", SqlDbType.UniqueIdentifier).Value = partCode.Id;
          cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = partCode.MaterialId;
          cmd.Parameters.Add("@PartCode", SqlDbType.NVarChar).Value = partCode.PartCodeValue.Text;
          cmd.Parameters.Add("@StockLength", SqlDbType.Real).Value = 0;
          cmd.Parameters.Add("@Usage", SqlDbType.TinyInt).Value = 0;
          cmd.Parameters.Add("@IsSystemLevel", SqlDbType.Bit).Value = 1;
          cmd.Parameters.Add("@UnitOfMeasurementId", SqlDbType.UniqueIdentifier).Value = partCode.PartCodeValue.InventoryUnitId;
          cmd.Parameters.Add("@IsSpecialOrder", SqlDbType.Bit).Value = partCode.PartCodeValue.IsSpecialOrder;

          cmd.ExecuteNonQuery();
        }
      }
    }

    /// <summary>
    /// Uses the same fixed 0 length and usage as InsertSystem but through the facility procedure,
    /// which takes no level flag; an empty facility id is stored as DBNull.
    /// </summary>
    public static void InsertFacility(TransactionProvider transaction, Guid facilityId, PartCodeMaterial partCode)
    {
      using (Connection.Handle handle = transaction.CreateHandle())
      {
        using (SqlCommand cmd = handle.CreateCommand(_sprocInsertFacilityPartCodes))
        {
          cmd.Parameters.Add("@PartCodesId", SqlDbType.UniqueIdentifier).Value = partCode.Id;

          cmd.Parameters.Add("@FacilitiesId", SqlDbType.UniqueIdentifier).Value = facilityId == Guid.Empty ? (object)DBNull.Value : facilityId;
          cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = partCode.MaterialId;

          cmd.Parameters.Add("@PartCode", SqlDbType.NVarChar).Value = partCode.PartCodeValue.Text;
          cmd.Parameters.Add("@StockLength", SqlDbType.Real).Value = 0;
          cmd.Parameters.Add("@Usage", SqlDbType.TinyInt).Value = 0;
          cmd.Parameters.Add("@UnitOfMeasurementId", SqlDbType.UniqueIdentifier).Value = partCode.PartCodeValue.InventoryUnitId;
          cmd.Parameters.Add("@IsSpecialOrder", SqlDbType.Bit).Value = partCode.PartCodeValue.IsSpecialOrder;

          cmd.ExecuteNonQuery();
        }
      }
    }

    /// <summary>
    /// Removes a single row by its part code id.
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

    /// <summary>
    /// Keyed by material id rather than row id. PartCodeMaterialProvider.Delete calls it when
    /// FacilityId is Guid.Empty and stock-length part codes are to be removed too.
    /// </summary>
    public static void DeleteSystem(TransactionProvider transaction, Guid materialsId)
    {
      using (Connection.Handle handle = transaction.CreateHandle())
      {
        using (SqlCommand cmd = handle.CreateCommand(_sprocDeleteSystemPartCodes))
        {
          cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialsId;

          cmd.ExecuteNonQuery();
        }
      }
    }

    /// <summary>
    /// The facility counterpart of DeleteSystem; unlike the inserts, facilitiesId is sent as is,
    /// with no DBNull mapping.
    /// </summary>
    public static void DeleteFacility(TransactionProvider transaction, Guid materialsId, Guid facilitiesId)
    {
      using (Connection.Handle handle = transaction.CreateHandle())
      {
        using (SqlCommand cmd = handle.CreateCommand(_sprocDeleteFacilityPartCodes))
        {
          cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialsId;
          cmd.Parameters.Add("@FacilitiesId", SqlDbType.UniqueIdentifier).Value = facilitiesId;

          cmd.ExecuteNonQuery();
        }
      }
    }
  }
}
