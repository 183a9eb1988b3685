/*
 * Loads moment frame materials through a parameterless stored procedure and wraps each one as a
 * typed provider on the caller's connection. SelectAll owns the reader loop and Read maps the
 * current row to a Model.MomentFrame.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using static LormeNix.Materials.Model.ModelEntity;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlMomentFrame
    {
        private static readonly string _sprocGetMaterials = "[LormeNix].[Get_MomentFrame]";

        /// <summary>
        /// The handle belongs to the caller and is not disposed here. When there are no rows, the
        /// list comes back empty.
        /// </summary>
        public static List<TypedMaterialProvider<Model.MomentFrame>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            var materials = new List<TypedMaterialProvider<Model.MomentFrame>>();

            using (SqlCommand command = handle.CreateCommand(_sprocGetMaterials))
            {
                using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), true))
                {
                    while (reader.Read())
                    {
                        materials.Add(new TypedMaterialProvider<Model.MomentFrame>(handle.Connection, Read(appGroupMatCat, reader)));
                    }
                }
            }

            return materials;
        }

        /// <summary>
        /// Reads the current row only. The key is built first so that its EntityID can feed the
        /// application group lookup, rather than keeping the material id in a separate local.
        /// </summary>
        private static Model.MomentFrame Read(ApplicationGroupMatCat appGroupMatCat, TypedDataReader reader)
        {
            MaterialKey key = new MaterialKey(appGroupMatCat.MatCatId, reader.GetGuid("MaterialsId"));

            // The frame type comes from the ApplicationType column and is converted with GetEnum.
            // Span, height, column width, beam depth, holdown distance and weight are all read as
            // floats.
            return new Model.MomentFrame(
                key: key,
                manufacturerId: reader.GetGuid("ManufacturersId"),
                name: reader.GetString("MaterialName"),
                description: reader.GetString("Description"),
                alias: reader.GetString("Alias"),
                applicationGroup: appGroupMatCat.GetGroup(key.EntityID),
                isObsolete: reader.GetBoolean("IsObsolete"),
                nominalFrameSpan: reader.GetFloat("NominalFrameSpan"),
                nominalFrameHeight: reader.GetFloat("NominalFrameHeight"),
                columnWidth: reader.GetFloat("ColumnWidth"),
                beamDepth: reader.GetFloat("BeamDepth"),
                momentFrameType: reader.GetEnum<MomentFrameType>("ApplicationType"),
                series: reader.GetString("Series"),
                holdownDistance: reader.GetFloat("HoldownDistance"),
                weight: reader.GetFloat("Weight"));
        }

    }
}
