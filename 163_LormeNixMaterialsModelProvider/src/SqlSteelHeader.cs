/*
 * Loads steel headers from Get_SteelHeader, turns each row into a SteelHeader through Read and
 * wraps it in a typed provider bound to the caller's connection. The procedure runs without
 * parameters, so every returned header is keyed under the category ID passed to SelectAll. An
 * empty result produces an empty list rather than null.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlSteelHeader
    {
        private static readonly string _sprocGetMaterials = "[LormeNix].[Get_SteelHeader]";

        public static List<TypedMaterialProvider<SteelHeader>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            List<TypedMaterialProvider<SteelHeader>> materials = new List<TypedMaterialProvider<SteelHeader>>();
            using (SqlCommand command = handle.CreateCommand(_sprocGetMaterials))
            {
                using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                {
                    while (reader.Read())
                    {
                        materials.Add(new TypedMaterialProvider<SteelHeader>(handle.Connection, Read(appGroupMatCat, reader)));
                    }
                }
            }
            return materials;
        }

        private static SteelHeader Read(ApplicationGroupMatCat appGroupMatCat, TypedDataReader reader)
        {
            Guid guid = reader.GetGuid("MaterialsId");
            MaterialKey key = new MaterialKey(appGroupMatCat.MatCatId, guid);
            // ManufacturersId comes second here, right after the key. Series, Grade and Size are
            // three consecutive strings, and Width, Depth, Length and Weight are four consecutive
            // floats. Position is the only thing tying each column to its constructor argument.
            return new SteelHeader(key, reader.GetGuid("ManufacturersId"), 
                                    reader.GetString("MaterialName"), 
                                    reader.GetString("Description"), 
                                    reader.GetString("Alias"), 
                                    appGroupMatCat.GetGroup(guid), 
                                    reader.GetBoolean("IsObsolete"), 
                                    reader.GetString("Series"), 
                                    reader.GetString("Grade"), 
                                    reader.GetString("Size"), 
                                    reader.GetFloat("Width"), 
                                    reader.GetFloat("Depth"), 
                                    reader.GetFloat("Length"),
                                    reader.GetFloat("Weight"));
        }
    }
}
