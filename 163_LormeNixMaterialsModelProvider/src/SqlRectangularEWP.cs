/*
 * Loads the rectangular engineered wood products of one material category by passing
 * appGroupMatCat.MatCatId to the stored procedure. Each row is wrapped as a typed provider on the
 * caller's connection. Rows are mapped inline, and each key joins that category id with the row's
 * material id.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Common = LormeNix.Materials.Common;
using LormeNix.Materials.Common;
using LormeNix.Infrastructure.DAC;
using static LormeNix.Materials.Model.ModelEntity;


namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlRectangularEWP
    {
        private static readonly string _sprocGetMaterials = "[LormeNix].[Get_RectangularByMaterialCategory]";

        /// <summary>
        /// The handle is not disposed here. When there are no rows, the list comes back empty.
        /// </summary>
        public static List<TypedMaterialProvider<Model.RectangularEWP>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            var materials = new List<TypedMaterialProvider<Model.RectangularEWP>>();

            using (SqlCommand command = handle.CreateCommand(_sprocGetMaterials))
            {
                // The category id filters the procedure and is reused as the category half of each
                // key, so all keys in the result share it.
                command.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;

                using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), true))
                {
                    while (reader.Read())
                    {
                        // Several columns map to differently named model values. Weight becomes
                        // density, and Depth and Width become manufactureDepth and
                        // manufactureWidth. SpeciesShortName becomes species, and the DesignUsage
                        // byte is cast to DesignUsageTypes.
                        var id = reader.GetGuid("MaterialsId");
                        var material = new Model.RectangularEWP(
                            key: new MaterialKey(appGroupMatCat.MatCatId, id),
                            name: reader.GetString("MaterialName"),
                            description: reader.GetString("Description"),
                            alias: reader.GetString("Alias"),
                            applicationGroup: appGroupMatCat.GetGroup(id),
                            isObsolete: reader.GetBoolean("IsObsolete"),
                            manufacturerId: reader.GetGuid("ManufacturersId"),
                            condition: reader.GetString("Condition"),
                            density: reader.GetFloat("Weight"),
                            designDepth: reader.GetFloat("DesignDepth"),
                            designUsage: (Common.DesignUsageTypes)reader.GetByte("DesignUsage"),
                            designWidth: reader.GetFloat("DesignWidth"),
                            grade: reader.GetString("Grade"),
                            manufactureDepth: reader.GetFloat("Depth"),
                            manufactureWidth: reader.GetFloat("Width"),
                            series: reader.GetString("Series"),
                            size: reader.GetString("Size"),
                            species: reader.GetString("SpeciesShortName"),
                            treatment: reader.GetString("Treatment"),
                            maxLength: reader.GetFloat("MaxLength"),
                            canBeRotated: reader.GetBoolean("CanBeRotated"));

                        // Each provider is bound to handle.Connection, the same connection the
                        // query ran on.
                        materials.Add(new TypedMaterialProvider<Model.RectangularEWP>(handle.Connection, material));
                    }
                }
            }

            return materials;
        }
    }
}
