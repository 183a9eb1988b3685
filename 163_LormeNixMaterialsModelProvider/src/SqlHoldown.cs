/*
 * Loads hold-downs with a parameterless stored procedure. SelectAll walks the rows, Read maps the
 * current row into one Holdown, and each Holdown is wrapped in a TypedMaterialProvider on the
 * handle's connection.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System.Collections.Generic;
using System.Data;

namespace LormeNix.Materials.ModelProvider
{
	internal static class SqlHoldown
	{
		private static readonly string _sprocGetMaterials = "[LormeNix].[Get_Holddown]";

		public static List<TypedMaterialProvider<Holdown>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			var result = new List<TypedMaterialProvider<Holdown>>();

			// No category parameter is bound here, so the caller's category only reaches the key
			// and the group lookup.
			using (var cmd = handle.CreateCommand(_sprocGetMaterials))
			using (var reader = new TypedDataReader(cmd.ExecuteReader()))
			{
				while (reader.Read())
					result.Add(new TypedMaterialProvider<Holdown>(handle.Connection, Read(appGroupMatCat, reader)));
			}

			return result;
		}

		/// <summary>
		/// Read does not advance the reader, so call it only while a row is current. Double columns
		/// are narrowed to float and ConnectorGroup goes through GetEnum. An empty string and a
		/// zero fill two arguments that have no column, and FaceHoleQuantity is read as a short.
		/// </summary>
		private static Holdown Read(ApplicationGroupMatCat appGroupMatCat, TypedDataReader reader)
		{
			var materialId = reader.GetGuid("MaterialsId");
			return new Holdown(
				new MaterialKey(appGroupMatCat.MatCatId, materialId),
				reader.GetString("MaterialName"),
				reader.GetString("Description"),
				reader.GetString("Alias"),
				appGroupMatCat.GetGroup(materialId),
				reader.GetBoolean("IsObsolete"),
				reader.GetGuid("ManufacturersId"),
				reader.GetFloat("AnchorBoltDiameter"),
				reader.GetFloat("BoltHeight"),
				reader.GetFloat("BoltSpacing"),
				(float)reader.GetDouble("CenterLength"),
				(float)reader.GetDouble("ConcreteSpace"),
				reader.GetEnum<HoldownGroupType>("ConnectorGroup"),
				string.Empty,
				0,
				(float)reader.GetDouble("OverallDepth"),
				(float)reader.GetDouble("EmbedmentLength"),
				reader.GetFloat("FaceHoleDiameter"),
				reader.GetInt16("FaceHoleQuantity"),
				(float)reader.GetDouble("Gauge"),
				(float)reader.GetDouble("BaseGauge"),
				(float)reader.GetDouble("OverallHeight"),
				(float)reader.GetDouble("Height2"),
				(float)reader.GetDouble("OverallLength"),
				(float)reader.GetDouble("Length1"),
				reader.GetString("Series"),
				reader.GetFloat("Weight"),
				(float)reader.GetDouble("OverallWidth"));
		}
	}
}
