/*
 * Loads the sheet materials of one category from Get_SheetByMaterialCategory and wraps each row as
 * a typed provider on the caller's connection. Unlike the parameterless loaders, SelectAll passes
 * the caller's category ID to the procedure. The same ID also forms every MaterialKey it builds.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

namespace LormeNix.Materials.ModelProvider
{
	internal static class SqlSheet
	{
		static readonly string _sprocGetMaterials = "[LormeNix].[Get_SheetByMaterialCategory]";

		public static List<TypedMaterialProvider<Sheet>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			var materials = new List<TypedMaterialProvider<Sheet>>();
			using (var command = handle.CreateCommand(_sprocGetMaterials))
			{
				// The parameter must be added before ExecuteReader, and it is typed
				// UniqueIdentifier to carry the Guid MatCatId.
				command.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;
				using (var reader = new TypedDataReader(command.ExecuteReader()))
				{
					while (reader.Read())
						materials.Add(new TypedMaterialProvider<Sheet>(handle.Connection, Read(appGroupMatCat, reader)));
				}
			}
			return materials;
		}

		static Sheet Read(ApplicationGroupMatCat appGroupMatCat, TypedDataReader reader)
		{
			Guid materialsId = reader.GetGuid("MaterialsId");
			var key = new MaterialKey(appGroupMatCat.MatCatId, materialsId);
			// Grade and Series are strings and ProductType is a SheetProductType enum. Length,
			// Thickness, Weight and Width are floats read in the order the Sheet constructor
			// expects.
			return new Sheet(key,
							 reader.GetString("MaterialName"),
							 reader.GetString("Description"),
							 reader.GetString("Alias"),
							 appGroupMatCat.GetGroup(materialsId),
							 reader.GetBoolean("IsObsolete"),
							 reader.GetGuid("ManufacturersId"),
							 reader.GetString("Grade"),
							 reader.GetFloat("Length"),
							 reader.GetEnum<SheetProductType>("ProductType"),
							 reader.GetFloat("Thickness"),
							 reader.GetFloat("Weight"),
							 reader.GetFloat("Width"),
							 reader.GetString("Series"));
		}
	}
}
