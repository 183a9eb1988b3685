/*
 * Loads the nail plates of one material category and wraps each one in a typed provider on the
 * caller's connection. Unlike the parameterless loaders, this stored procedure is filtered by
 * appGroupMatCat.MatCatId. Each row is mapped inline rather than through a separate Read method.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using static LormeNix.Materials.Model.ModelEntity;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlNailPlate
    {
        private static readonly string _sprocGetMaterials = "[LormeNix].[Get_GeneralHardwareByMaterialCategory]";

        public static List<TypedMaterialProvider<Model.NailPlate>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            var materials = new List<TypedMaterialProvider<Model.NailPlate>>();

            using (SqlCommand command = handle.CreateCommand(_sprocGetMaterials))
            {
                // The category id both filters the query and becomes the category half of every
                // key built below, so all returned keys share it.
                command.Parameters.Add("@MaterialCategoryId", SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;

                using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), true))
                {
                    while (reader.Read())
                    {
                        // The id feeds both the key and the application group lookup. Gauge is
                        // read as a float and the hole count as a byte.
                        var id = reader.GetGuid("MaterialsID");
                        var material = new Model.NailPlate(
                            key: new MaterialKey(appGroupMatCat.MatCatId, id),
                            name: reader.GetString("MaterialName"),
                            description: reader.GetString("Description"),
                            alias: reader.GetString("Alias"),
                            applicationGroup: appGroupMatCat.GetGroup(id),
                            isObsolete: reader.GetBoolean("IsObsolete"),
                            manufacturerId: reader.GetGuid("ManufacturersId"),
                            gauge: reader.GetFloat("Gauge"),
                            width: reader.GetFloat("Width"),
                            length: reader.GetFloat("Length"),
                            numberofHoles: reader.GetByte("NumberOfHoles"));

                        materials.Add(new TypedMaterialProvider<Model.NailPlate>(handle.Connection, material));
                    }
                }
            }

            return materials;
        }
    }
}
