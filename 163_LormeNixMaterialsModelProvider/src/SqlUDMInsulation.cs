/*
 * Loads, updates and inserts insulation materials for a material category through stored
 * procedures. SelectAll reads the type once, from the first row, and passes it to Read for every
 * row, so the whole result set is handled as one material type. Read then skips the dimension
 * columns when that type is NullMaterial. Update and Insert each open their own handle from the
 * transaction, and both send MassPerArea as the Weight parameter.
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
	internal static class SqlUDMInsulation
	{
		/// <summary>
		/// Builds one insulation from the current row. For MaterialType.NullMaterial the coverage,
		/// length, thickness and width columns are not read and stay 0, so those rows may carry
		/// them as null; weight is always read.
		/// </summary>
		private static UDMInsulation Read(ApplicationGroupMatCat appGroupMatCat, MaterialType matType, TypedDataReader reader)
		{
			float coverage = 0.0f;
			float length = 0.0f;
			float thickness = 0.0f;
			float width = 0.0f;

			if (matType != MaterialType.NullMaterial)
			{
				coverage = reader.GetFloat("Coverage");
				length = reader.GetFloat("Length");
				thickness = reader.GetFloat("Thickness");
				width = reader.GetFloat("Width");
			}

			// The id, name, description, obsolete flag and weight are read for every type,
			// NullMaterial included.
			Guid materialId = reader.GetGuid("MaterialsId");
			MaterialKey key = new MaterialKey(appGroupMatCat.MatCatId, materialId);
			ApplicationGroup group = appGroupMatCat.GetGroup(materialId);
			// The constructor takes weight between thickness and width, which differs from the
			// order the values were read in.
			return new UDMInsulation(
					key,
					reader.GetString("MaterialName"),
					reader.GetString("Description"),
					group,
					reader.GetBoolean("IsObsolete"),
					coverage,
					length,
					thickness,
					reader.GetFloat("Weight"),
					width);
		}

		private const string _sprocGetMaterials = "[LormeNix].[Get_InsulationByMaterialCategory]";
		public static List<UDMInsulationProvider> SelectAll(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			List<UDMInsulationProvider> list = new List<UDMInsulationProvider>();

			using (SqlCommand cmd = handle.CreateCommand(_sprocGetMaterials))
			{
				cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;
				using (TypedDataReader reader = new TypedDataReader(cmd.ExecuteReader(), true))
				{
					// -1 marks that no type has been read yet. It is replaced on the first row
					// only.
					MaterialType matType = (MaterialType)(-1);
					while (reader.Read())
					{
						// Example: if the first row has type NullMaterial, every later row is also
						// read without coverage, length, thickness or width. Those values come
						// back as 0 whatever the later rows' own MaterialType column holds.
						if (matType == (MaterialType)(-1))
							matType = (MaterialType)reader.GetByte("MaterialType");
						list.Add(new UDMInsulationProvider(handle.Connection, Read(appGroupMatCat, matType, reader)));
					}
				}
			}

			return list;
		}

		private const string _sprocUpdateInsulation = "[LormeNix].[Update_InsulationById]";
		public static void Update(TransactionProvider transaction, Guid materialId, UDMInsulation material)
		{
			using (Handle handle = transaction.CreateHandle())
			{
				using (SqlCommand cmd = handle.CreateCommand(_sprocUpdateInsulation))
				{
					// materialId picks the row to change. MaterialCategoriesId and MaterialType
					// are not passed on update.
					cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;
					cmd.Parameters.Add("@MaterialName", SqlDbType.NVarChar).Value = material.Name;
					cmd.Parameters.Add("@Description", SqlDbType.NVarChar).Value = material.Description;
					cmd.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = material.IsObsolete;
					// Weight is taken from MassPerArea here, and the same way in Insert.
					cmd.Parameters.Add("@Weight", SqlDbType.Real).Value = material.MassPerArea;
					cmd.Parameters.Add("@Thickness", SqlDbType.Real).Value = material.Thickness;
					cmd.Parameters.Add("@Width", SqlDbType.Real).Value = material.Width;
					cmd.Parameters.Add("@Length", SqlDbType.Real).Value = material.Length;
					cmd.Parameters.Add("@Coverage", SqlDbType.Real).Value = material.Coverage;

					cmd.ExecuteNonQuery();
				}
			}
		}

		private const string _sprocInsertInsulation = "[LormeNix].[Insert_Insulation]";
		public static void Insert(TransactionProvider transaction, LormeNix.Materials.Model.UDMInsulation material)
		{
			using (Handle handle = transaction.CreateHandle())
			{
				using (SqlCommand cmd = handle.CreateCommand(_sprocInsertInsulation))
				{
					// Unlike Update, the row's identity comes from material.Id, and its category
					// and type byte are written too.
					cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = material.Id;
					cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = material.MaterialCategoryId;
					cmd.Parameters.Add("@MaterialName", SqlDbType.NVarChar).Value = material.Name;
					cmd.Parameters.Add("@MaterialType", SqlDbType.TinyInt).Value = (byte)material.MaterialType;
					cmd.Parameters.Add("@Description", SqlDbType.NVarChar).Value = material.Description;
					cmd.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = material.IsObsolete;
					cmd.Parameters.Add("@Weight", SqlDbType.Real).Value = material.MassPerArea;
					cmd.Parameters.Add("@Thickness", SqlDbType.Real).Value = material.Thickness;
					cmd.Parameters.Add("@Width", SqlDbType.Real).Value = material.Width;
					cmd.Parameters.Add("@Length", SqlDbType.Real).Value = material.Length;
					cmd.Parameters.Add("@Coverage", SqlDbType.Real).Value = material.Coverage;

					cmd.ExecuteNonQuery();
				}
			}
		}
	}
}
