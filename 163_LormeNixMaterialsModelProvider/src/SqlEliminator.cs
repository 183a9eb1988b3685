/*
 * Loads all eliminators from a parameterless procedure and turns each row into an Eliminator,
 * wrapped in a provider on the handle's connection. The list keeps row order and is empty when
 * there are no rows.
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
    internal static class SqlEliminator
    {
        private const string _sprocGetMaterials = "[LormeNix].[Get_Eliminator]";
        public static List<TypedMaterialProvider<Eliminator>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            var result = new List<TypedMaterialProvider<Eliminator>>();
            using ( SqlCommand command = handle.CreateCommand(_sprocGetMaterials) )
            {
                using ( var reader = new TypedDataReader(command.ExecuteReader(), true) )
                {
                    while ( reader.Read() )
                    {
                        var id = reader.GetGuid("MaterialsId");
						string mat = reader.GetString("MaterialName");
						// All dimensions here are read as float directly; none are stored as
						// double and narrowed.
						float width = reader.GetFloat("Width");
						float depth = reader.GetFloat("Depth");
						float weight = reader.GetFloat("Weight");

                        // Depth is passed before the other dimensions and width last, so the
                        // locals are placed by the constructor's order rather than the order they
                        // were read in. Length, lip length, thickness and web length are all
                        // floats and must keep their positions.
                        Eliminator con = new Eliminator(
                                               new MaterialKey(appGroupMatCat.MatCatId, id),
                                               mat,
                                               reader.GetString("Description"),
                                               reader.GetString("Alias"),
                                               appGroupMatCat.GetGroup(id),
                                               reader.GetBoolean("IsObsolete"),
                                               reader.GetGuid("ManufacturersId"),
                                               depth,
								               reader.GetFloat("Length"),
								               reader.GetFloat("LipLength"),
								               reader.GetFloat("Thickness"),
                                               reader.GetFloat("WebLength"),
                                               width);

                        // Each provider is bound to the handle's connection.
                        result.Add(new TypedMaterialProvider<Eliminator>(handle.Connection, con));
                    }
                }
            }
            return result;
        }
    }
}
