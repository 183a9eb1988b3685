/*
 * Maps composite materials to the shared materials procedures: listing a category's materials,
 * updating one material and inserting one. Reads run on a handle the caller owns and keeps open,
 * while Update and Insert each open a handle from the caller's transaction. Both writes send the
 * composite's name, description, type, obsolete flag and consumer-modifiable flag, and fill the
 * remaining procedure parameters with fixed values.
 */
using LormeNix.Common;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace LormeNix.Materials.ModelProvider
{
  static class SqlCompositeMaterial
  {
    private const string _sprocGetMaterialsByMaterialCategory = "[LormeNix].[GET_MaterialsByMaterialCategory]";
    private const string _sprocUpdateMaterials = "[LormeNix].[Update_Materials]";
    private const string _sprocInsertMaterials = "[LormeNix].[Insert_Materials]";

    /// <summary>
    /// Get MaterialList
    /// </summary>
    public static List<CompositeMaterialProvider> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
    {
      // The handle is not disposed here; the caller that created it controls its lifetime and its
      // transaction.
      List<CompositeMaterialProvider> materials = new List<CompositeMaterialProvider>();

      using (SqlCommand cmd = handle.CreateCommand(_sprocGetMaterialsByMaterialCategory))
      {
        // Only the category id is sent. The ApplicationGroupMatCat is used again for each row to
        // look up that material's group.
        cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;
        using (TypedDataReader reader = new TypedDataReader(cmd.ExecuteReader(), true))
        {
          while (reader.Read())
          {
            Guid materialsId = reader.GetGuid("MaterialsId");
            // Each row's key combines the queried category id with the row's material id; for
            // example, category C and material M give MaterialKey(C, M).
            CompositeMaterial material = new CompositeMaterial(
              new MaterialKey(appGroupMatCat.MatCatId, materialsId),
              reader.GetString("MaterialName"),
              reader.GetString("Description"),
              appGroupMatCat.GetGroup(materialsId),
              reader.GetBoolean("IsObsolete"),
              reader.GetBoolean("IsConsumerModifiable"));

            // Providers keep the handle's connection, not the handle itself.
            materials.Add(new CompositeMaterialProvider(handle.Connection, material));
          }
        }
      }

      return materials;
    }

    public static void Update(TransactionProvider transaction, Guid materialsId, CompositeMaterial material)
    {
      using (Connection.Handle sql = transaction.CreateHandle())
      {
        using (SqlCommand cmd = sql.CreateCommand(_sprocUpdateMaterials))
        {
          // The row is selected by the materialsId argument, not by material.Id.
          cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialsId;
          // Convert.ToByte throws OverflowException when the type value is outside 0 to 255, the
          // range of the TinyInt parameter.
          cmd.Parameters.Add("@MaterialType", SqlDbType.TinyInt).Value = Convert.ToByte(material.MaterialType);
          cmd.Parameters.Add("@MaterialName", SqlDbType.NVarChar).Value = material.Name;
          SqlHelper.AddParam(cmd.Parameters, "@Description", material.Description);
          // Update sends no image and the same fixed values for IsPredefined, Weight, Series and
          // PrioritySort on every call.
          cmd.Parameters.Add("@ImageId", SqlDbType.UniqueIdentifier).Value = DBNull.Value;
          cmd.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = material.IsObsolete;
          cmd.Parameters.Add("@IsPredefined", SqlDbType.Bit).Value = false;
          cmd.Parameters.Add("@Weight", SqlDbType.Real).Value = 0;
          cmd.Parameters.Add("@Series", SqlDbType.NVarChar).Value = string.Empty;
          cmd.Parameters.Add("@IsConsumerModifiable", SqlDbType.Bit).Value = material.IsConsumerModifiable;
          cmd.Parameters.Add("@PrioritySort", SqlDbType.SmallInt).Value = (short)0;

          cmd.ExecuteNonQuery();
        }
      }
    }

    public static void Insert(TransactionProvider transaction, CompositeMaterial material)
    {
      using (Connection.Handle sql = transaction.CreateHandle())
      {
        using (SqlCommand cmd = sql.CreateCommand(_sprocInsertMaterials))
        {
          // Insert also sends the material's category id and, unlike Update, no @ImageId
          // parameter.
          cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = material.Id;
          cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = material.MaterialCategoryId;
          cmd.Parameters.Add("@MaterialType", SqlDbType.TinyInt).Value = Convert.ToByte(material.MaterialType);
          cmd.Parameters.Add("@MaterialName", SqlDbType.NVarChar).Value = material.Name;
          SqlHelper.AddParam(cmd.Parameters, "@Description", material.Description);
          cmd.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = material.IsObsolete;
          cmd.Parameters.Add("@IsPredefined", SqlDbType.Bit).Value = false;
          cmd.Parameters.Add("@Weight", SqlDbType.Real).Value = 0;
          cmd.Parameters.Add("@Series", SqlDbType.NVarChar).Value = string.Empty;
          cmd.Parameters.Add("@IsConsumerModifiable", SqlDbType.Bit).Value = material.IsConsumerModifiable;
          cmd.Parameters.Add("@PrioritySort", SqlDbType.SmallInt).Value = (short)0;

          cmd.ExecuteNonQuery();
        }
      }
    }
  }
}
