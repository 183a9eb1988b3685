/*
 * Reads threaded rods from Get_ThreadedRod into ThreadedRod models, each wrapped in a typed
 * provider on the caller's connection. SelectAll executes the parameterless procedure and calls
 * Read for each row while the reader is positioned on it. The command and reader are disposed when
 * the loop ends or when a read throws.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlThreadedRod
    {
        private static readonly string _sproc_GetMaterials = "[LormeNix].[Get_ThreadedRod]";
        public static List<TypedMaterialProvider<ThreadedRod>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            List<TypedMaterialProvider<ThreadedRod>> materials = new List<TypedMaterialProvider<ThreadedRod>>();
            using (SqlCommand command = handle.CreateCommand(_sproc_GetMaterials))
            {
                using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                {
                    while (reader.Read())
                    {
                        materials.Add(new TypedMaterialProvider<ThreadedRod>(handle.Connection, Read(appGroupMatCat, reader)));
                    }
                }
            }
            return materials;
        }

        private static ThreadedRod Read(ApplicationGroupMatCat appGroupMatCat, TypedDataReader reader)
        {
            // MaterialsId is read first because both the key and the group lookup need it.
            Guid guid = reader.GetGuid("MaterialsId");
            MaterialKey key = new MaterialKey(appGroupMatCat.MatCatId, guid);
            // Two enums are read by name: ApplicationType as ThreadedRodType and Grade as
            // ThreadedRodGrades. UltimateStress, EffectiveArea and UnthreadedArea are adjacent
            // floats, as are Length and Diameter, so swapping any pair compiles but mislabels the
            // data.
            return new ThreadedRod(key,
                                    reader.GetGuid("ManufacturersId"),
                                    reader.GetString("MaterialName"),
                                    reader.GetString("Description"),
                                    reader.GetString("Alias"),
                                    appGroupMatCat.GetGroup(guid),
                                    reader.GetBoolean("IsObsolete"),
                                    reader.GetEnum<ThreadedRodType>("ApplicationType"),
                                    reader.GetFloat("Length"),
                                    reader.GetFloat("Diameter"),
                                    reader.GetEnum<ThreadedRodGrades>("Grade"), 
                                    reader.GetFloat("UltimateStress"), 
                                    reader.GetFloat("EffectiveArea"),
                                    reader.GetFloat("UnthreadedArea"), 
                                    reader.GetString("Series"), 
                                    reader.GetFloat("Weight"));

        }
    }
}
