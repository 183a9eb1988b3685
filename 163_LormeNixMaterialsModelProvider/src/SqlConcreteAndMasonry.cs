/*
 * Loads all concrete and masonry materials from one parameterless procedure. SelectAll builds one
 * ConcreteAndMasonry per row and wraps it in a provider on the handle's connection. The command
 * and reader are disposed when reading finishes, and an empty result gives an empty list.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlConcreteAndMasonry
    {
        private const string _sprocGetMaterials = "[LormeNix].[Get_ConcreteMasonry]";
        public static List<TypedMaterialProvider<ConcreteAndMasonry>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            var result = new List<TypedMaterialProvider<ConcreteAndMasonry>>();

            using ( SqlCommand command = handle.CreateCommand(_sprocGetMaterials) )
            {
                using ( var reader = new TypedDataReader(command.ExecuteReader(), true) )
                {
                    while ( reader.Read() )
                    {
                        var id = reader.GetGuid("MaterialsId");
                        string mat = reader.GetString("MaterialName");
                        // Double columns are narrowed to float, and width and height are held in
                        // locals so they can be placed further down the argument list.
                        float width = (float)reader.GetDouble("OverallWidth");
                        float overallHeight = (float)reader.GetDouble("OverallHeight");
                        float weight = reader.GetFloat("Weight");

                        // Width is the final argument and weight comes just before it, both after
                        // series and thickness. The group byte is cast to the enum without
                        // checking that it is a defined member. The empty string and the 0 are
                        // fixed values, not read from the row.
                        ConcreteAndMasonry con = new ConcreteAndMasonry(
                            new MaterialKey(appGroupMatCat.MatCatId, id),
                            mat,
                            reader.GetString("Description"),
                            reader.GetString("Alias"),
                            appGroupMatCat.GetGroup(id),
                            reader.GetBoolean("IsObsolete"),
                            reader.GetGuid("ManufacturersId"),
                            (ConcreteAndMasonryGroupType)(byte)reader.GetByte("ConnectorGroup"),
                            string.Empty,
                            0,
                            (float)reader.GetDouble("OverallDepth"),
                            (float)reader.GetDouble("Diameter"),
                            (float)reader.GetDouble("EmbedmentLength"),
                            (float)reader.GetDouble("Gauge"),
                            overallHeight,
                            (float)reader.GetDouble("OverallLength"),
                            (float)reader.GetDouble("SeatLength"),
                            reader.GetString("Series"),
                            (float)reader.GetDouble("Thickness"),
                            weight,
                            width);
                        // Providers are appended in row order, so the list follows the procedure's
                        // ordering.
                        result.Add(new TypedMaterialProvider<ConcreteAndMasonry>(handle.Connection, con));
                    }
                }
            }
            return result;
        }
    }
}
