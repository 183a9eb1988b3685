/*
 * Loads general hardware items for one material category through a stored procedure. It builds one
 * GeneralHardware per row and wraps each in a TypedMaterialProvider on the handle's connection.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System.Collections.Generic;
using System.Data;

namespace LormeNix.Materials.ModelProvider
{
	internal static class SqlGeneralHardware
	{
		private const string _sprocGetMaterials = "[LormeNix].[Get_GeneralHardwareByMaterialCategory]";

		public static List<TypedMaterialProvider<GeneralHardware>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			var result = new List<TypedMaterialProvider<GeneralHardware>>();

			using (var cmd = handle.CreateCommand(_sprocGetMaterials))
			{
				cmd.Parameters.Add("@MaterialCategoryId", SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;

				using (var reader = new TypedDataReader(cmd.ExecuteReader()))
				{
					while (reader.Read())
					{
						// The material id is read first because it feeds both the key and the
						// group lookup.
						var materialId = reader.GetGuid("MaterialsId");
						// ApplicationType is read as a byte and cast straight to
						// GeneralHardwareType, so the column's values must match the enum's
						// numbering.
						var materialInfo = new GeneralHardware(
							new MaterialKey(appGroupMatCat.MatCatId, materialId),
							reader.GetString("MaterialName"),
							reader.GetString("Description"),
							reader.GetString("Alias"),
							appGroupMatCat.GetGroup(materialId),
							reader.GetBoolean("IsObsolete"),
							reader.GetGuid("ManufacturersId"),
							reader.GetFloat("Weight"),
							reader.GetString("Series"),
							(GeneralHardwareType)reader.GetByte("ApplicationType"));

						result.Add(new TypedMaterialProvider<GeneralHardware>(handle.Connection, materialInfo));
					}
				}
			}

			return result;
		}
	}
}
