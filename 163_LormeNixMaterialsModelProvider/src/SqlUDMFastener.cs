/*
 * Reads, updates and inserts fastener materials through three stored procedures. SelectAll runs on
 * a handle the caller supplies and wraps each result row in a UDMFastenerProvider that holds that
 * handle's connection. Update and Insert each open and dispose their own handle from the given
 * transaction, so their writes go through that transaction. Diameter, length and weight are passed
 * as single-precision Real values in both directions.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;

namespace LormeNix.Materials.ModelProvider
{
	internal static class SqlUDMFastener
	{
		private const string _sprocGetMaterials = "[LormeNix].[Get_FastenersByMaterialCategory]";
		private const string _sprocUpdateFastener = "[LormeNix].[Update_Fastener]";
		private const string _sprocInsertFastener = "[LormeNix].[Insert_Fastener]";

		/// <summary>
		/// Returns one provider per row for the category in appGroupMatCat, in the order the
		/// procedure returns them. An empty result set gives an empty list, not null.
		/// </summary>
		public static List<UDMFastenerProvider> SelectAll(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			List<UDMFastenerProvider> list = new List<UDMFastenerProvider>();

			using (SqlCommand cmd = handle.CreateCommand(_sprocGetMaterials))
			{
				cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;
				using (TypedDataReader reader = new TypedDataReader(cmd.ExecuteReader(), true))
				{
					while (reader.Read())
					{
						Guid materialId = reader.GetGuid("MaterialsId");
						// The key pairs the requested category id with the row's material id, so
						// the same material id under two categories gives two distinct keys.
						MaterialKey key = new MaterialKey(appGroupMatCat.MatCatId, materialId);
						// The application group is looked up per material in appGroupMatCat rather
						// than read from the row.
						ApplicationGroup group = appGroupMatCat.GetGroup(materialId);
						UDMFastener material = new UDMFastener(
								key,
								reader.GetString("MaterialName"),
								reader.GetString("Description"),
								group,
								reader.GetBoolean("IsObsolete"),
								reader.GetFloat("Diameter"),
								reader.GetFloat("Length"),
								reader.GetFloat("Weight"));
						list.Add(new UDMFastenerProvider(handle.Connection, material));
					}
				}
			}

			return list;
		}

		public static void Update(TransactionProvider transaction, Guid materialId, UDMFastener material)
		{
			using (Handle handle = transaction.CreateHandle())
			{
				using (SqlCommand cmd = handle.CreateCommand(_sprocUpdateFastener))
				{
					// The row to change is chosen by the materialId argument, not material.Id, so
					// the caller decides which stored fastener is overwritten. Category and type
					// are not passed on update.
					cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;
					cmd.Parameters.Add("@MaterialName", SqlDbType.NVarChar).Value = material.Name;
					cmd.Parameters.Add("@Description", SqlDbType.NVarChar).Value = material.Description;
					cmd.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = material.IsObsolete;
					cmd.Parameters.Add("@Diameter", SqlDbType.Real).Value = material.Diameter;
					cmd.Parameters.Add("@Length", SqlDbType.Real).Value = material.Length;
					cmd.Parameters.Add("@Weight", SqlDbType.Real).Value = material.Weight;

					cmd.ExecuteNonQuery();
				}
			}
		}

		public static void Insert(TransactionProvider transaction, LormeNix.Materials.Model.UDMFastener material)
		{
			using (Handle handle = transaction.CreateHandle())
			{
				using (SqlCommand cmd = handle.CreateCommand(_sprocInsertFastener))
				{
					cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = material.Id;
					cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = material.MaterialCategoryId;
					cmd.Parameters.Add("@MaterialName", SqlDbType.NVarChar).Value = material.Name;
					// The enum is narrowed to a byte to match the TinyInt parameter, so its
					// numeric value has to lie between 0 and 255.
					cmd.Parameters.Add("@MaterialType", SqlDbType.TinyInt).Value = (byte)material.MaterialType;
					cmd.Parameters.Add("@Description", SqlDbType.NVarChar).Value = material.Description;
					cmd.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = material.IsObsolete;
					cmd.Parameters.Add("@Diameter", SqlDbType.Real).Value = material.Diameter;
					cmd.Parameters.Add("@Length", SqlDbType.Real).Value = material.Length;
					cmd.Parameters.Add("@Weight", SqlDbType.Real).Value = material.Weight;

					cmd.ExecuteNonQuery();
				}
			}
		}
	}
}
