/*
 * Reads all steel shapes from Get_Steel into SteelBeam models and wraps each as a typed provider
 * on the caller's connection. SelectAll manages the lifetimes of the command and reader and calls
 * Read once per row. If any column read throws, the exception leaves the using blocks, both
 * objects are disposed and no partial list is returned. No category parameter is sent.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlSteelBeam
    {
        private static readonly string _sprocGetMaterials = "[LormeNix].[Get_Steel]";

        public static List<TypedMaterialProvider<SteelBeam>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            List<TypedMaterialProvider<SteelBeam>> materials = new List<TypedMaterialProvider<SteelBeam>>();
            using (SqlCommand command = handle.CreateCommand(_sprocGetMaterials))
            {
                using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                {
                    while (reader.Read())
                    {
                        materials.Add(new TypedMaterialProvider<SteelBeam>(handle.Connection, Read(appGroupMatCat, reader)));
                    }
                }
            }
            return materials;
        }

        private static SteelBeam Read(ApplicationGroupMatCat appGroupMatCat, TypedDataReader reader)
        {
            // The row's MaterialsId feeds both the key and the application group lookup.
            Guid guid = reader.GetGuid("MaterialsId");
            MaterialKey key = new MaterialKey(appGroupMatCat.MatCatId, guid);
            // Every column, including OutsideDiameter, FlangeDepth and WebThickness, is read for
            // every row whatever its SteelType. The eight float arguments are passed by position,
            // so their order must match the SteelBeam constructor.
            return new SteelBeam(key, reader.GetString("MaterialName"), 
                                reader.GetString("Description"), 
                                reader.GetString("Alias"), 
                                appGroupMatCat.GetGroup(guid), 
                                reader.GetBoolean("IsObsolete"), 
                                reader.GetGuid("ManufacturersId"), 
                                reader.GetFloat("CrossSectionArea"), 
                                reader.GetFloat("Depth"), 
                                reader.GetFloat("FlangeDepth"), 
                                reader.GetString("Grade"), 
                                reader.GetFloat("Weight"), 
                                reader.GetFloat("OutsideDiameter"), 
                                reader.GetString("Series"), 
                                reader.GetEnum<SteelShapeType>("SteelType"), 
                                reader.GetFloat("Thickness"), 
                                reader.GetFloat("WebThickness"), 
                                reader.GetFloat("Width"));
        }
    }
}
