/*
 * Reads all roll materials from Get_Roll and returns them as typed providers on the caller's
 * connection, one per row. SelectAll drives the reader loop and hands each row to Read, which must
 * only be called while the reader is positioned on a valid row. An empty result set yields an
 * empty list.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlRoll
    {
        private const string _sprocGetMaterials = "[LormeNix].[Get_Roll]";
        private static Roll Read(ApplicationGroupMatCat appGroupMatCat, TypedDataReader reader)
        {
            Guid guid = reader.GetGuid("MaterialsId");
            MaterialKey key = new MaterialKey(appGroupMatCat.MatCatId, guid);
            // ProductType comes back as an Int32 and is cast straight to RollProductType; a plain
            // cast does no range check, so an integer with no matching member still produces a
            // value.
            return new Roll(key, reader.GetGuid("ManufacturersId"), (RollProductType)reader.GetInt32("ProductType"), reader.GetString("MaterialName"), reader.GetString("Description"), reader.GetFloat("Weight"), reader.GetString("Alias"), appGroupMatCat.GetGroup(guid), reader.GetBoolean("IsObsolete"), reader.GetFloat("Width"), reader.GetFloat("Length"), reader.GetFloat("Thickness"));
        }
        public static List<TypedMaterialProvider<Roll>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            List<TypedMaterialProvider<Roll>> materials = new List<TypedMaterialProvider<Roll>>();
            using (SqlCommand command = handle.CreateCommand(_sprocGetMaterials))
            {
                using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                {
                    while (reader.Read())
                    {
                        materials.Add(new TypedMaterialProvider<Roll>(handle.Connection, Read(appGroupMatCat, reader)));
                    }
                }
            }
            return materials;
        }
    }
}
