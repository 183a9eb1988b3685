/*
 * Reads wood shear wall assemblies from Get_ShearWallWood into ShearWallWood models, each wrapped
 * as a typed provider sharing the caller's connection. SelectAll runs the procedure with no
 * parameters and calls Read once per row, and the returned list keeps the procedure's row order.
 * SelectAll neither opens nor closes the handle; it only disposes its own command and reader.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlShearWallWood
    {
        private static readonly string _sprocGetMaterials = "[LormeNix].[Get_ShearWallWood]";

        public static List<TypedMaterialProvider<ShearWallWood>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            List<TypedMaterialProvider<ShearWallWood>> materials = new List<TypedMaterialProvider<ShearWallWood>>();
            using (SqlCommand command = handle.CreateCommand(_sprocGetMaterials))
            {
                using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                {
                    while (reader.Read())
                    {
                        materials.Add(new TypedMaterialProvider<ShearWallWood>(handle.Connection, Read(appGroupMatCat, reader)));
                    }
                }
            }
            return materials;
        }

        private static ShearWallWood Read(ApplicationGroupMatCat appGroupMatCat, TypedDataReader reader)
        {
            // MaterialsId is read once and used for both the key and the group lookup.
            Guid guid = reader.GetGuid("MaterialsId");
            MaterialKey key = new MaterialKey(appGroupMatCat.MatCatId, guid);
            // SheathingType and NailSize go through GetEnum, and three booleans mark structural
            // sheathing, blocking and obsolescence. EdgeSpacing, FieldSpacing and StudSpacing are
            // consecutive floats, so their order against the constructor must be kept exactly.
            return new ShearWallWood(key, 
                                    reader.GetGuid("ManufacturersId"), 
                                    reader.GetString("MaterialName"), 
                                    reader.GetString("Description"), 
                                    reader.GetString("Alias"), 
                                    appGroupMatCat.GetGroup(guid), 
                                    reader.GetBoolean("IsObsolete"), 
                                    reader.GetString("Series"), 
                                    reader.GetEnum<SheetProductType>("SheathingType"), 
                                    reader.GetBoolean("StructuralSheathing"), 
                                    reader.GetFloat("SheathingThickness"), 
                                    reader.GetEnum<NailSizeType>("NailSize"), 
                                    reader.GetFloat("EdgeSpacing"), 
                                    reader.GetFloat("FieldSpacing"), 
                                    reader.GetFloat("StudSpacing"), 
                                    reader.GetBoolean("Blocked"));
        }
    }
}
