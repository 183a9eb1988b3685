/*
 * Loads the timber materials of one category from Get_RectangularByMaterialCategory and wraps each
 * as a typed provider on the caller's connection. The category ID is sent as @MaterialCategoriesId
 * and also forms every MaterialKey. Rows are mapped inline inside the loop rather than through a
 * Read helper.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace LormeNix.Materials.ModelProvider
{
	internal static class SqlTimber
	{
		static readonly string _sprocGetMaterials = "[LormeNix].[Get_RectangularByMaterialCategory]";

		public static List< TypedMaterialProvider<Timber> > SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
            List<TypedMaterialProvider<Timber>> materials = new List<TypedMaterialProvider<Timber>>();

            using (SqlCommand command = handle.CreateCommand(_sprocGetMaterials))
			{
				// The parameter is added before ExecuteReader so the procedure receives the
				// category it is asked for.
				command.Parameters.Add("@MaterialCategoriesId", System.Data.SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;

				using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
				{
					while (reader.Read())
					{
						Guid guid = reader.GetGuid("MaterialsId");
						MaterialKey key = new MaterialKey(appGroupMatCat.MatCatId, guid);

						// DesignUsage is read as a byte and cast to DesignUsageTypes without a
						// range check, so any byte value yields an enum value. The actual, design
						// and nominal Depth and Width values are six floats passed by position,
						// and MaxLength comes last.
						Timber timberMaterial = new Timber(key,
														   reader.GetString("MaterialName"),
														   reader.GetString("Description"),
														   reader.GetString("Alias"),
														   appGroupMatCat.GetGroup(guid),
														   reader.GetBoolean("IsObsolete"),
														   reader.GetGuid("ManufacturersId"),
														   reader.GetFloat("Depth"),
														   reader.GetFloat("Width"),
														   reader.GetString("Condition"),
														   reader.GetFloat("Weight"),
														   reader.GetFloat("DesignDepth"),
														   (DesignUsageTypes)reader.GetByte("DesignUsage"),
														   reader.GetFloat("DesignWidth"),
														   reader.GetString("Grade"),
														   reader.GetFloat("NominalDepth"),
														   reader.GetFloat("NominalWidth"),
														   reader.GetString("Size"),
														   reader.GetString("SpeciesShortName"),
														   reader.GetString("Series"),
														   reader.GetString("Treatment"),
														   reader.GetFloat("MaxLength"));
						materials.Add(new TypedMaterialProvider<Timber>(handle.Connection, timberMaterial));
					}
				}
			}
			return materials;
		}
	}
}
