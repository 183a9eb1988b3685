/*
 * Loads I-shaped engineered wood products for one material category through a stored procedure. It
 * builds one IShapeEWP per row and wraps each in a TypedMaterialProvider on the handle's
 * connection.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System.Collections.Generic;
using System.Data;

namespace LormeNix.Materials.ModelProvider
{
	internal static class SqlIShapeEWP
	{
		private const string _sprocGetMaterials = "[LormeNix].[Get_IShapeEWPsByMaterialCategory]";

		public static List<TypedMaterialProvider<IShapeEWP>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			var result = new List<TypedMaterialProvider<IShapeEWP>>();

			using (var cmd = handle.CreateCommand(_sprocGetMaterials))
			{
				// The category id bound here is also used in every key built below.
				cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;

				using (var reader = new TypedDataReader(cmd.ExecuteReader()))
				{
					while (reader.Read())
					{
						var materialId = reader.GetGuid("MaterialsId");
						// Every dimension is read as a float with no narrowing, while Condition,
						// Grade, Series, Size and Treatment stay strings. Several neighbouring
						// arguments share a type, so the order here must match the constructor
						// exactly.
						var materialInfo = new IShapeEWP(
							new MaterialKey(appGroupMatCat.MatCatId, materialId),
							reader.GetString("MaterialName"),
							reader.GetString("Description"),
							reader.GetString("Alias"),
							appGroupMatCat.GetGroup(materialId),
							reader.GetBoolean("IsObsolete"),
							reader.GetGuid("ManufacturersId"),
							reader.GetString("Condition"),
							reader.GetFloat("FlangeDepth"),
							reader.GetString("Grade"),
							reader.GetFloat("ManufactureDepth"),
							reader.GetFloat("ManufactureWidth"),
							reader.GetString("Series"),
							reader.GetString("Size"),
							reader.GetString("Treatment"),
							reader.GetFloat("WebThickness"),
							reader.GetFloat("Weight"),
							reader.GetFloat("MaxLength"));

						result.Add(new TypedMaterialProvider<IShapeEWP>(handle.Connection, materialInfo));
					}
				}
			}

			return result;
		}
	}
}
