/*
 * Loads every rod coupler row returned by the Get_RodCoupler procedure and wraps each one as a
 * typed material provider bound to the caller's connection. SelectAll owns the command and reader,
 * and the using blocks dispose both on exit or on an exception. It calls Read once per row to map
 * the columns into a RodCoupler. No parameters are sent, so every row is keyed under the category
 * ID passed in.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace LormeNix.Materials.ModelProvider
{
	internal static class SqlRodCoupler
	{
		static readonly string _sprocGetMaterials = "[LormeNix].[Get_RodCoupler]";

		public static List<TypedMaterialProvider<RodCoupler>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			var materials = new List<TypedMaterialProvider<RodCoupler>>();
			using (var command = handle.CreateCommand(_sprocGetMaterials))
			{
				using (var reader = new TypedDataReader(command.ExecuteReader()))
				{
					while (reader.Read())
						materials.Add(new TypedMaterialProvider<RodCoupler>(handle.Connection, Read(appGroupMatCat, reader)));
				}
			}
			return materials;
		}

		static RodCoupler Read(ApplicationGroupMatCat appGroupMatCat, TypedDataReader reader)
		{
			Guid materialsId = reader.GetGuid("MaterialsId");
			var key = new MaterialKey(appGroupMatCat.MatCatId, materialsId);
			// Arguments are passed by position, and Diameter1 and Diameter2 are both floats, so
			// swapping them would still compile.
			return new RodCoupler(key,
								  reader.GetGuid("ManufacturersId"),
								  reader.GetString("MaterialName"),
								  reader.GetString("Description"),
								  reader.GetString("Alias"),
								  appGroupMatCat.GetGroup(materialsId),
								  reader.GetBoolean("IsObsolete"),
								  reader.GetFloat("Diameter1"),
								  reader.GetFloat("Diameter2"),
								  reader.GetEnum<RodCouplerGrades>("Grade"),
								  reader.GetString("Series"),
								  reader.GetFloat("Weight"));
		}
	}
}
