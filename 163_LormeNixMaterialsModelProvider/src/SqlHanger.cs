/*
 * Loads hangers with a parameterless stored procedure and builds one Hanger per row, wrapping each
 * in a TypedMaterialProvider on the handle's connection.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace LormeNix.Materials.ModelProvider
{
	internal static class SqlHanger
	{
		private const string _sprocGetMaterials = "[LormeNix].[Get_Hangers]";

		public static List<TypedMaterialProvider<Hanger>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			var result = new List<TypedMaterialProvider<Hanger>>();

			// No category parameter is sent here. appGroupMatCat only supplies the key's category
			// and the group lookup, so each key takes the caller's category even though the rows
			// are not filtered by it.
			using (var cmd = handle.CreateCommand(_sprocGetMaterials))
			using (var reader = new TypedDataReader(cmd.ExecuteReader()))
			{
				while (reader.Read())
				{
					var materialId = reader.GetGuid("MaterialsId");
					// Several double columns are narrowed to float, and the ConnectorGroup byte is
					// cast to HangerGroupType. Fixed values (an empty string, zero and Guid.Empty)
					// fill the arguments that have no matching column.
					var materialInfo = new Hanger(
						new MaterialKey(appGroupMatCat.MatCatId, materialId),
						reader.GetString("MaterialName"),
						reader.GetString("Description"),
						reader.GetString("Alias"),
						appGroupMatCat.GetGroup(materialId),
						reader.GetBoolean("IsObsolete"),
						reader.GetGuid("ManufacturersId"),
						(HangerGroupType)reader.GetByte("ConnectorGroup"),
						string.Empty,
						0,
						(ConnectorApplicationTypes)reader.GetInt32("ApplicationType"),
						(float)reader.GetDouble("OverallDepth"),
						(float)reader.GetDouble("FlangeWidth"),
						(float)reader.GetDouble("GirderGauge"),
						(float)reader.GetDouble("TrussGauge"),
						(float)reader.GetDouble("OverallHeight"),
						Guid.Empty,
						reader.GetString("Series"),
						reader.GetFloat("Weight"),
						(float)reader.GetDouble("OverallWidth"),
						reader.GetFloat("InstallationGap"));

					result.Add(new TypedMaterialProvider<Hanger>(handle.Connection, materialInfo));
				}
			}

			return result;
		}
	}
}
