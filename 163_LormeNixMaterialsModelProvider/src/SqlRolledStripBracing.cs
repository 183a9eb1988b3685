/*
 * Turns each row of the GET_RolledStripBracing procedure into a RolledStripBracing model, wrapped
 * in a typed provider tied to the caller's connection. SelectAll executes the parameterless
 * procedure, loops over the typed reader and leaves the column mapping to Read. The using blocks
 * dispose the command and reader even if mapping throws partway through. The category ID in each
 * key comes from the caller, not from the rows.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlRolledStripBracing
    {
        private const string _sprocGetMaterials = "[LormeNix].[GET_RolledStripBracing]";
        public static List<TypedMaterialProvider<RolledStripBracing>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            List<TypedMaterialProvider<RolledStripBracing>> materials = new List<TypedMaterialProvider<RolledStripBracing>>();
            using (SqlCommand command = handle.CreateCommand(_sprocGetMaterials))
            {
                using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                {
                    while (reader.Read())
                    {
                        materials.Add(new TypedMaterialProvider<RolledStripBracing>(handle.Connection, Read(appGroupMatCat, reader)));
                    }
                }
            }
            return materials;
        }

        private static RolledStripBracing Read(ApplicationGroupMatCat appGroupMatCat, TypedDataReader reader)
        {
            Guid guid = reader.GetGuid("MaterialsId");
            MaterialKey key = new MaterialKey(appGroupMatCat.MatCatId, guid);
            // Gauge, OverallLength, Thickness and OverallWidth are read as double and narrowed to
            // float, while Weight goes through GetFloat. Those four columns must therefore be
            // readable as double. Narrowing keeps about seven significant digits, so 0.1 becomes
            // 0.100000001.
            return new RolledStripBracing(key, reader.GetString("MaterialName"), 
                    reader.GetString("Description"), 
                    reader.GetString("Alias"), 
                    appGroupMatCat.GetGroup(guid), 
                    reader.GetBoolean("IsObsolete"), 
                    reader.GetGuid("ManufacturersId"), 
                    (float)reader.GetDouble("Gauge"), 
                    (float)reader.GetDouble("OverallLength"), 
                    reader.GetFloat("Weight"), 
                    reader.GetEnum<StrapShapeType>("ApplicationType"), 
                    (float)reader.GetDouble("Thickness"), 
                    (float)reader.GetDouble("OverallWidth"), 
                    reader.GetString("Series"));
        }
    }
}
