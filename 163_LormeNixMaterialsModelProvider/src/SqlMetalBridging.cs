/*
 * Loads every metal bridging material from the database and wraps each one in a typed provider
 * bound to the caller's connection. SelectAll runs the stored procedure without parameters and
 * reads the rows one at a time. It hands each row to Read, which maps the row's columns onto a
 * Model.MetalBridging. Each key joins the category id from appGroupMatCat with the row's material
 * id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using static LormeNix.Materials.Model.ModelEntity;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlMetalBridging
    {
        private static readonly string _sprocGetMaterials = "[LormeNix].[Get_MetalBridging]";

        /// <summary>
        /// The caller owns the handle: it is used to create the command and is passed on through
        /// handle.Connection, but it is not disposed here. When the procedure returns no rows, the
        /// list comes back empty.
        /// </summary>
        public static List<TypedMaterialProvider<Model.MetalBridging>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            var materials = new List<TypedMaterialProvider<Model.MetalBridging>>();

            using (SqlCommand command = handle.CreateCommand(_sprocGetMaterials))
            {
                using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), true))
                {
                    while (reader.Read())
                    {
                        materials.Add(new TypedMaterialProvider<Model.MetalBridging>(handle.Connection, Read(appGroupMatCat, reader)));
                    }
                }
            }

            return materials;
        }

        /// <summary>
        /// Reads the current row only, so the caller must already have advanced the reader. The
        /// application group is looked up by the same material id that forms the key, so key and
        /// group always refer to one material.
        /// </summary>
        private static Model.MetalBridging Read(ApplicationGroupMatCat appGroupMatCat, TypedDataReader reader)
        {
            Guid id = reader.GetGuid("MaterialsId");
            MaterialKey key = new MaterialKey(appGroupMatCat.MatCatId, id);

            return new Model.MetalBridging(
                key: key,
                name: reader.GetString("MaterialName"),
                description: reader.GetString("Description"),
                alias: reader.GetString("Alias"),
                applicationGroup: appGroupMatCat.GetGroup(id),
                isObsolete: reader.GetBoolean("IsObsolete"),
                manufacturerId: reader.GetGuid("ManufacturersId"),
                joistType: reader.GetEnum<JoistType>("JoistType"),
                width: reader.GetFloat("Width"),
                length: reader.GetFloat("Length"),
                gauge: reader.GetByte("Gauge"),
                joistSpacing: reader.GetString("JoistSpacing"),
                series: reader.GetString("Series"),
                weight: reader.GetFloat("Weight"));
        }
    }
}
