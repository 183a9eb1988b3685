/*
 * Loads joist boxes for one material category through a stored procedure. It builds one JoistBox
 * per row and wraps each in a TypedMaterialProvider on the handle's connection.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System.Collections.Generic;
using System.Data;

namespace LormeNix.Materials.ModelProvider
{
	internal static class SqlJoistBox
	{
		private const string _sprocGetMaterials = "[LormeNix].[Get_BoxCapByMaterialCategory]";

		public static List<TypedMaterialProvider<JoistBox>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			var result = new List<TypedMaterialProvider<JoistBox>>();

			using (var cmd = handle.CreateCommand(_sprocGetMaterials))
			{
				cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;

				using (var reader = new TypedDataReader(cmd.ExecuteReader()))
				{
					while (reader.Read())
					{
						var materialId = reader.GetGuid("MaterialsId");
						// Overall height, length and width are read as doubles and narrowed to
						// float, and Series stays a string. The key's category is the requested
						// one, not a column from the row.
						var materialInfo = new JoistBox(
							new MaterialKey(appGroupMatCat.MatCatId, materialId),
							reader.GetString("MaterialName"),
							reader.GetString("Description"),
							reader.GetString("Alias"),
							appGroupMatCat.GetGroup(materialId),
							reader.GetBoolean("IsObsolete"),
							reader.GetGuid("ManufacturersId"),
							(float)reader.GetDouble("OverallHeight"),
							(float)reader.GetDouble("OverallLength"),
							reader.GetString("Series"),
							(float)reader.GetDouble("OverallWidth"));
						result.Add(new TypedMaterialProvider<JoistBox>(handle.Connection, materialInfo));
					}
				}
			}

			// If there are no rows, the loop never runs and an empty list is returned.
			return result;
		}
	}
}
