/*
 * Loads the sheet user-defined materials of one category and writes single sheets back, each
 * operation through its own stored procedure. SelectAll runs the category query on the caller's
 * handle, turns each row into a UDMSheet via Read, and wraps it in a provider bound to the
 * handle's connection. Update and Insert each take a fresh handle from the transaction, fill
 * parameters from the sheet and execute once. Fire-retardant rows skip the sheet-specific columns
 * and come back with empty or zero values for them.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	#region SQL UDMSheet

	/// <summary>
	/// Provides support to issuing commands to the data base with which this class is constructed.
	/// </summary>
	internal static class SqlUDMSheet
	{
		#region Methods

		/// <summary>
		/// Updates the row named by materialId. Type and category are not sent, so they keep their
		/// stored values.
		/// </summary>
		public static void Update(TransactionProvider transaction, System.Guid materialId, UDMSheet material)
		{
			using (var handle = transaction.CreateHandle())
			{
				using (var sqlCmd = handle.CreateCommand(_sprocUpdateSheet))
				{
					sqlCmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;
					sqlCmd.Parameters.Add("@MaterialName", SqlDbType.NVarChar).Value = material.Name;
					sqlCmd.Parameters.Add("@Description", SqlDbType.NVarChar).Value = material.Description;
					sqlCmd.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = material.IsObsolete;
					// Mass per area is stored in the Weight column, which Read passes back into
					// the same constructor slot.
					sqlCmd.Parameters.Add("@Weight", SqlDbType.Real).Value = material.MassPerArea;
					sqlCmd.Parameters.Add("@Thickness", SqlDbType.Real).Value = material.Thickness;
					sqlCmd.Parameters.Add("@Width", SqlDbType.Real).Value = material.Width;
					sqlCmd.Parameters.Add("@Length", SqlDbType.Real).Value = material.Length;
					// The product type is sent as its enum's integer value, and Read converts it
					// back with GetEnum.
					sqlCmd.Parameters.Add("@productType", SqlDbType.Int).Value = (int)material.ProductType;
					sqlCmd.Parameters.Add("@Grade", SqlDbType.NVarChar).Value = material.Grade;

					sqlCmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Keys the new row on material.Id and, unlike Update, also sends the category id and the
		/// type byte.
		/// </summary>
		public static void Insert(TransactionProvider transaction, UDMSheet material)
		{
			using (var handle = transaction.CreateHandle())
			{
				using (var sqlCmd = handle.CreateCommand(_sprocInsertSheet))
				{
					sqlCmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = material.Id;
					sqlCmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = material.MaterialCategoryId;
					sqlCmd.Parameters.Add("@MaterialName", SqlDbType.NVarChar).Value = material.Name;
					sqlCmd.Parameters.Add("@MaterialType", SqlDbType.TinyInt).Value = (byte)material.MaterialType;
					sqlCmd.Parameters.Add("@Description", SqlDbType.NVarChar).Value = material.Description;
					sqlCmd.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = material.IsObsolete;
					sqlCmd.Parameters.Add("@Weight", SqlDbType.Real).Value = material.MassPerArea;
					sqlCmd.Parameters.Add("@Thickness", SqlDbType.Real).Value = material.Thickness;
					sqlCmd.Parameters.Add("@Width", SqlDbType.Real).Value = material.Width;
					sqlCmd.Parameters.Add("@Length", SqlDbType.Real).Value = material.Length;
					sqlCmd.Parameters.Add("@productType", SqlDbType.Int).Value = (int)material.ProductType;
					sqlCmd.Parameters.Add("@Grade", SqlDbType.NVarChar).Value = material.Grade;

					sqlCmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Returns one provider per returned row, in procedure order; an empty result gives an
		/// empty list. The handle is used here but not disposed.
		/// </summary>
		public static List<UDMSheetProvider> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			List<UDMSheetProvider> list = new List<UDMSheetProvider>();
			using (SqlCommand sqlCmd = handle.CreateCommand(_sprocGetMaterials))
			{
				sqlCmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;
				using (TypedDataReader reader = new TypedDataReader(sqlCmd.ExecuteReader(), true))
				{
					while (reader.Read())
					{
						list.Add(new UDMSheetProvider(handle.Connection, Read(appGroupMatCat, reader)));
					}
				}
			}
			return list;
		}
		/// <summary>
		/// Builds a sheet from the current row, with the key made from the category id and
		/// MaterialsId and the group looked up in appGroupMatCat.
		/// </summary>
		private static UDMSheet Read(ApplicationGroupMatCat appGroupMatCat, TypedDataReader reader)
		{
			var materialClass = reader.GetEnum<MaterialType>("MaterialType");

            var materialsId = reader.GetGuid("MaterialsId");

            // Fire-retardant rows keep these defaults: empty grade, product type 0, and zero
            // length, thickness and width.
            var grade = string.Empty;
            float length = 0;
            SheetProductType productType = 0;
            float thickness = 0;
            float width = 0;

            // Only rows that are not fire-retardant read the sheet-specific columns. Name,
            // description, obsolete flag and weight are read for every row.
            if (materialClass != MaterialType.FireRetardant)
            {
                grade = reader.GetString("Grade");
                length = reader.GetFloat("Length");
                productType = (SheetProductType)reader.GetEnum<SheetProductType>("ProductType");
                thickness = reader.GetFloat("Thickness");
                width = reader.GetFloat("Width");
            }
          
			return new UDMSheet(new MaterialKey(appGroupMatCat.MatCatId, materialsId),
				reader.GetString("MaterialName"),
				reader.GetString("Description"),
				appGroupMatCat.GetGroup(materialsId),
				reader.GetBoolean("IsObsolete"),
                grade,
				length,
				productType,
				thickness,
				reader.GetFloat("Weight"),
				width);
		}


		#endregion Methods

		#region Fields
		/// <summary>
		/// Procedure names for the category query, the update and the insert.
		/// </summary>
		readonly static string _sprocGetMaterials = "[LormeNix].[Get_SheetByMaterialCategory]";
		readonly static string _sprocUpdateSheet = "[LormeNix].[Update_SheetById]";
		readonly static string _sprocInsertSheet = "[LormeNix].[Insert_Sheet]";
		#endregion Fields
	}
	#endregion SQL UDMSheet
}
