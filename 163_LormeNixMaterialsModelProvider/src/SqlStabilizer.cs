/*
 * Builds a Stabilizer provider for each row of the Get_Stabilizers procedure, wrapped around the
 * caller's connection. There is no separate Read method: the key is built and the constructor
 * called inside the loop, so any column change is made here. The procedure takes no parameters,
 * and each key combines the caller's category ID with the row's MaterialsId.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace LormeNix.Materials.ModelProvider
{
	internal static class SqlStabilizer
    {
        private const string _sprocGetMaterials = "[LormeNix].[Get_Stabilizers]";
        public static List<TypedMaterialProvider<Stabilizer>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
            List<TypedMaterialProvider<Stabilizer>> materials = new List<TypedMaterialProvider<Stabilizer>>();
			using (SqlCommand command = handle.CreateCommand(_sprocGetMaterials))
			{
				using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
				{
					while (reader.Read())
                    {
                        Guid guid = reader.GetGuid("MaterialsId");
                        MaterialKey key = new MaterialKey(appGroupMatCat.MatCatId, guid);
                        // Depth, Length, Thickness, Weight and Width are five consecutive floats
                        // passed by position, so a reordered argument compiles but stores the
                        // wrong dimension. Here ManufacturersId follows IsObsolete, unlike in the
                        // roll and rod coupler loaders.
                        Stabilizer bracing = new Stabilizer(key, 
                                                            reader.GetString("MaterialName"), 
                                                            reader.GetString("Description"), 
                                                            reader.GetString("Alias"), 
                                                            appGroupMatCat.GetGroup(guid), 
                                                            reader.GetBoolean("IsObsolete"), 
                                                            reader.GetGuid("ManufacturersId"), 
                                                            reader.GetFloat("Depth"), 
                                                            reader.GetFloat("Length"), 
                                                            reader.GetFloat("Thickness"), 
                                                            reader.GetFloat("Weight"), 
                                                            reader.GetFloat("Width"));
                        materials.Add(new TypedMaterialProvider<Stabilizer>(handle.Connection, bracing));
                    }
				}
			}
			return materials;
		}
	}
}
