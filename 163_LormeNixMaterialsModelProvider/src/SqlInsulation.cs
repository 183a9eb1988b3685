/*
 * Loads insulation products for one material category through a stored procedure. It builds one
 * Insulation per row and wraps each in a TypedMaterialProvider on the handle's connection.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace LormeNix.Materials.ModelProvider
{
	internal static class SqlInsulation
	{
		private const string _sprocGetMaterials = "[LormeNix].[Get_InsulationByMaterialCategory]";

		public static List<TypedMaterialProvider<Insulation>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			var result = new List<TypedMaterialProvider<Insulation>>();

			using (var cmd = handle.CreateCommand(_sprocGetMaterials))
			{
				// If the procedure returns no rows, the method returns an empty list, never null.
				cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;

				using (var reader = new TypedDataReader(cmd.ExecuteReader()))
				{
					while (reader.Read())
					{
						var materialId = reader.GetGuid("MaterialsId");
						// No manufacturer column is read, so every insulation gets Guid.Empty as
						// its manufacturer id. Group membership comes from appGroupMatCat by
						// material id, not from the row.
						var materialInfo = new Insulation(
							new MaterialKey(appGroupMatCat.MatCatId, materialId),
							reader.GetString("MaterialName"),
							reader.GetString("Description"),
							reader.GetString("Alias"),
							appGroupMatCat.GetGroup(materialId),
							reader.GetBoolean("IsObsolete"),
							Guid.Empty,
							reader.GetFloat("Coverage"),
							reader.GetFloat("Length"),
							reader.GetFloat("Thickness"),
							reader.GetFloat("Weight"),
							reader.GetFloat("Width"));

						result.Add(new TypedMaterialProvider<Insulation>(handle.Connection, materialInfo));
					}
				}
			}

			return result;
		}
	}
}
