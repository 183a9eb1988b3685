/*
 * Loads all end caps for one category. SelectAll sends the category id as the procedure's only
 * parameter and builds one EndCap per row. Each EndCap is wrapped in a provider on the handle's
 * connection, and the list is empty when no rows come back.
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
    internal static class SqlEndCap
    {
        private const string _sprocGetMaterials = "[LormeNix].[Get_BoxCapByMaterialCategory]";
        public static List<TypedMaterialProvider<EndCap>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            var result = new List<TypedMaterialProvider<EndCap>>();
            using ( SqlCommand command = handle.CreateCommand(_sprocGetMaterials) )
            {
				// The category id from appGroupMatCat is passed to the procedure and also becomes
				// the category half of every material key built below.
				command.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;
                using ( var reader = new TypedDataReader(command.ExecuteReader(), true) )
                {
                    while ( reader.Read() )
                    {
                        var id = reader.GetGuid("MaterialsId");
						string mat = reader.GetString("MaterialName");
						// Height and width are stored as double and narrowed to float, so
						// 2.71828183 becomes about 2.7182817.
						float overallHeight = (float)reader.GetDouble("OverallHeight");
						float width = (float)reader.GetDouble("OverallWidth");

                        // Overall height comes before length, then series, and width goes last;
                        // the two height and width locals are placed by this order, not by the
                        // order they were read.
                        EndCap con = new EndCap(
                                           new MaterialKey(appGroupMatCat.MatCatId, id),
                                           mat,
                                           reader.GetString("Description"),
                                           reader.GetString("Alias"),
                                           appGroupMatCat.GetGroup(id),
                                           reader.GetBoolean("IsObsolete"),
                                           reader.GetGuid("ManufacturersId"),
                                           overallHeight,
                                           (float)reader.GetDouble("OverallLength"),
                                           reader.GetString("Series"),
                                           width);

                        result.Add(new TypedMaterialProvider<EndCap>(handle.Connection, con));
                    }
                }
            }
            return result;
        }
    }
}
