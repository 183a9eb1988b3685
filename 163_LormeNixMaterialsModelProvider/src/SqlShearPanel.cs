/*
 * Loads shear panel materials from Get_ShearPanel, maps each row through Read and wraps the result
 * in a typed provider on the caller's connection. The procedure is called without parameters.
 * Every MaterialKey pairs the caller's category ID with the row's MaterialsId, which also picks
 * the application group.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace LormeNix.Materials.ModelProvider
{
	internal static class SqlShearPanel
	{
		static readonly string _sprocGetMaterials = "[LormeNix].[Get_ShearPanel]";

		public static List<TypedMaterialProvider<ShearPanel>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			var materials = new List<TypedMaterialProvider<ShearPanel>>();
			using (var command = handle.CreateCommand(_sprocGetMaterials))
			{
				using (var reader = new TypedDataReader(command.ExecuteReader()))
				{
					while (reader.Read())
						materials.Add(new TypedMaterialProvider<ShearPanel>(handle.Connection, Read(appGroupMatCat, reader)));
				}
			}
			return materials;
		}

		static ShearPanel Read(ApplicationGroupMatCat appGroupMatCat, TypedDataReader reader)
		{
			Guid materialsId = reader.GetGuid("MaterialsId");
			var key = new MaterialKey(appGroupMatCat.MatCatId, materialsId);
			// The three screw counts are read with GetInt16, so they must be readable as 16-bit
			// integers. All other measurements are floats passed by position, so the order must
			// match the ShearPanel constructor; neighbours of the same type, such as PanelHeight
			// and PanelThickness, would swap silently.
			return new ShearPanel(key,
									reader.GetString("MaterialName"),
									reader.GetString("Description"),
									reader.GetString("Alias"),
									appGroupMatCat.GetGroup(materialsId),
									reader.GetBoolean("IsObsolete"),
									reader.GetGuid("ManufacturersId"),
									reader.GetFloat("ActualWidth"),
									reader.GetBoolean("IncludeStrappingByDefault"),
									reader.GetFloat("PanelHeight"),
									reader.GetFloat("PanelThickness"),
									reader.GetFloat("NominalWallHeight"),
									reader.GetString("Series"),
									reader.GetEnum<ShearPanelUseType>("UseType"),
									reader.GetFloat("Weight"),
									reader.GetInt16("MinimumScrewQtyTop"),
									reader.GetInt16("MinimumScrewQtyBottom"),
									reader.GetInt16("ScrewHolesAvailableAtEdges"),
									reader.GetFloat("HoldownDistanceToEdge"));
		}
	}
}
