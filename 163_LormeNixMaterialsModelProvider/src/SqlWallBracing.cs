/*
 * Reads wall bracing materials for one category through a stored procedure keyed on the category
 * id. SelectAll runs the query on a handle the caller supplies. Read maps each row into a
 * WallBracing, which SelectAll wraps in a provider bound to that handle's connection.
 */
using System.Collections.Generic;
using DataReader = global::LormeNix.Infrastructure.DAC.TypedDataReader;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System.Data;
using System.Data.SqlClient;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;

namespace LormeNix.Materials.ModelProvider
{
	/// <summary> The SQL subsystem for all WallBracing. </summary>
	internal static class SqlWallBracing
	{
		#region private static class methods

		// get all of the material definition records
		private const string _sprocGetMaterials = @"[LormeNix].[GET_WallBracingByMaterialCategory]";

		/// <summary>
		/// Returns an empty list when the procedure yields no rows. The handle is not disposed
		/// here, so its owner must keep it open until the list is built.
		/// </summary>
		public static List<TypedMaterialProvider<WallBracing>> SelectAll(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			// collect list
			var list = new List<TypedMaterialProvider<WallBracing>>();

			// create command
			using (SqlCommand command = handle.CreateCommand(_sprocGetMaterials))
			{
				// set sproc parameters
				command.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;

				// execute query
				using (DataReader reader = new DataReader(command.ExecuteReader(), true))
				{
					while (reader.Read())
					{
						list.Add(new TypedMaterialProvider<WallBracing>(handle.Connection, Read(appGroupMatCat, reader)));
					}
				}
			}

			// done
			return list;
		}

		private static WallBracing Read(ApplicationGroupMatCat appGroupMatCat, DataReader reader)
		{
			var id = reader.GetGuid("MaterialsId");
			// Gauge, OverallLength, Thickness and OverallWidth are read as doubles and narrowed to
			// float, while Weight is read directly as a float. The group is looked up in
			// appGroupMatCat by this row's id.
			var wallBracing = new WallBracing(
				new MaterialKey(appGroupMatCat.MatCatId, id),
				reader.GetString("MaterialName"),
				reader.GetString("Description"),
				reader.GetString("Alias"),
				appGroupMatCat.GetGroup(id),
				reader.GetBoolean("IsObsolete"),
				reader.GetGuid("ManufacturersId"),
                (float)reader.GetDouble("Gauge"),
                (float) reader.GetDouble("OverallLength"),
                reader.GetFloat("Weight"),
				reader.GetEnum<StrapShapeType>("ApplicationType"),
                (float)reader.GetDouble("Thickness"),
                (float) reader.GetDouble("OverallWidth"),
                reader.GetString("Series")
            );

			return wallBracing;
		}
		#endregion
	}
}
