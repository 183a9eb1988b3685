/*
 * Loads, updates and inserts receptacle materials for a material category through three stored
 * procedures. SelectAll builds each UDMReceptacle directly from its row, including a shape read as
 * a ReceptacleShapeEnum, and wraps it in a provider that holds the handle's connection. Update and
 * Insert each open their own handle from the transaction and send the shape back as a TinyInt
 * byte. The stored shape therefore round-trips through that enum's numeric value.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;

namespace LormeNix.Materials.ModelProvider
{
	internal static class SqlUDMReceptacle
	{
		private static readonly string _sproc_GetMaterials = "[LormeNix].[Get_ReceptacleByMaterialCategory]";
		internal static List<UDMReceptacleProvider> SelectAll(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			List<UDMReceptacleProvider> list = new List<UDMReceptacleProvider>();

			using (SqlCommand cmd = handle.CreateCommand(_sproc_GetMaterials))
			{
				cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;
				// The list is returned from inside both using blocks, and the reader and command
				// are still disposed as control leaves them.
				using (Infrastructure.DAC.TypedDataReader reader = new Infrastructure.DAC.TypedDataReader(cmd.ExecuteReader(), false))
				{
					while (reader.Read())
					{
						Guid materialId = reader.GetGuid("MaterialsId");
						MaterialKey key = new MaterialKey(appGroupMatCat.MatCatId, materialId);
						ApplicationGroup group = appGroupMatCat.GetGroup(materialId);
						// Length, width, depth and diameter are all read for every row, whatever
						// its shape.
						UDMReceptacle material = new UDMReceptacle(
							key,
							reader.GetString("MaterialName"),
							reader.GetString("Description"),
							group,
							reader.GetBoolean("IsObsolete"),
							reader.GetEnum<LormeNix.MaterialManagement.BusinessInterfaces.ReceptacleShapeEnum>("ShapeType"),
							reader.GetFloat("Length"),
							reader.GetFloat("Width"),
							reader.GetFloat("Depth"),
							reader.GetFloat("Diameter"),
							reader.GetFloat("Weight"));
						list.Add(new UDMReceptacleProvider(handle.Connection, material));
					}

					return list;
				}
			}
		}


		private static readonly string _sproc_UpdateReceptacle = "[LormeNix].[Update_Receptacle]";
		internal static void Update(TransactionProvider transaction, Guid materialId, UDMReceptacle material)
		{
			using (Handle handle = transaction.CreateHandle())
			{
				using (SqlCommand cmd = handle.CreateCommand(_sproc_UpdateReceptacle))
				{
					// The row is chosen by materialId, not material.Id. Category and type are not
					// passed on update.
					cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;
					cmd.Parameters.Add("@MaterialName", SqlDbType.NVarChar).Value = material.Name;
					cmd.Parameters.Add("@Description", SqlDbType.NVarChar).Value = material.Description;
					cmd.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = material.IsObsolete;
					cmd.Parameters.Add("@Weight", SqlDbType.Real).Value = material.Weight;
					cmd.Parameters.Add("@ShapeType", SqlDbType.TinyInt).Value = (byte)material.Shape;
					cmd.Parameters.Add("@Length", SqlDbType.Real).Value = material.Length;
					cmd.Parameters.Add("@Width", SqlDbType.Real).Value = material.Width;
					cmd.Parameters.Add("@Depth", SqlDbType.Real).Value = material.Depth;
					cmd.Parameters.Add("@Diameter", SqlDbType.Real).Value = material.Diameter;

					cmd.ExecuteNonQuery();
				}
			}
		}

		private static readonly string _sproc_InsertReceptacle = "[LormeNix].[Insert_Receptacle]";
		internal static void Insert(TransactionProvider transaction, UDMReceptacle material)
		{
			using (Handle handle = transaction.CreateHandle())
			{
				using (SqlCommand cmd = handle.CreateCommand(_sproc_InsertReceptacle))
				{
					cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = material.Id;
					cmd.Parameters.Add("@MaterialName", SqlDbType.NVarChar).Value = material.Name;
					// Unlike Update, Insert writes material.Id, the MaterialType byte and
					// MaterialCategoryId. These fix the new row's identity and category.
					cmd.Parameters.Add("@MaterialType", SqlDbType.TinyInt).Value = (byte)material.MaterialType;
					cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = material.MaterialCategoryId;
					cmd.Parameters.Add("@Description", SqlDbType.NVarChar).Value = material.Description;
					cmd.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = material.IsObsolete;
					cmd.Parameters.Add("@Weight", SqlDbType.Real).Value = material.Weight;
					cmd.Parameters.Add("@ShapeType", SqlDbType.TinyInt).Value = (byte)material.Shape;
					cmd.Parameters.Add("@Length", SqlDbType.Real).Value = material.Length;
					cmd.Parameters.Add("@Width", SqlDbType.Real).Value = material.Width;
					cmd.Parameters.Add("@Depth", SqlDbType.Real).Value = material.Depth;
					cmd.Parameters.Add("@Diameter", SqlDbType.Real).Value = material.Diameter;

					cmd.ExecuteNonQuery();
				}
			}
		}
	}
}
