/*
 * Loads every angle-and-strap material from one stored procedure and wraps each one in a typed
 * material provider bound to the handle's connection. SelectAll runs the query with no parameters
 * and walks the rows in order, building one AngleAndStrap per row. It returns the filled list, or
 * an empty list (not null) when no rows come back. The command and the reader are disposed when
 * the loop ends or when a read throws.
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
    internal static class SqlAngleAndStrap
    {
        /// <summary>
        /// The procedure takes no category parameter, so the category half of each material key
        /// comes only from the appGroupMatCat argument.
        /// </summary>
        private const string _sprocGetMaterials = "[LormeNix].[Get_AngleStrap]";
        public static List<TypedMaterialProvider<AngleAndStrap>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            var result = new List<TypedMaterialProvider<AngleAndStrap>>();
            using (SqlCommand command = handle.CreateCommand(_sprocGetMaterials))
            {
                using (var reader = new TypedDataReader(command.ExecuteReader(), true))
                {
                    while ( reader.Read() )
                    {
                        var id = reader.GetGuid("MaterialsId");
                        string mat = reader.GetString("MaterialName") ;
						// Dimension columns are read as double and narrowed to float, so
						// 12.3456789 becomes about 12.345679; Weight is read as float directly.
						float width = (float)reader.GetDouble("OverallWidth");
						float overallHeight = (float)reader.GetDouble("OverallHeight");
                        float weight = reader.GetFloat("Weight");

                        // Arguments are positional and must follow the constructor's order:
                        // overall width goes near the end, after series and weight, not beside
                        // overall height. The enum casts do not check that the stored number names
                        // a defined member. The empty string and the 0 are fixed values, not read
                        // from any column.
                        AngleAndStrap con = new AngleAndStrap(
                            new MaterialKey(appGroupMatCat.MatCatId, id),
                            mat,
                            reader.GetString("Description"),
                            reader.GetString("Alias"),
                            appGroupMatCat.GetGroup(id),
                            reader.GetBoolean("IsObsolete"),
                            reader.GetGuid("ManufacturersId"),
                            (ConnectorApplicationTypes)reader.GetInt32("ApplicationType"),
                            (AngleAndStrapGroupType)(byte)reader.GetByte("ConnectorGroup"),
                            string.Empty,
                            0,
                            (float)reader.GetDouble("OverallDepth"),
                            (float)reader.GetDouble("Depth2"),
                            (float)reader.GetDouble("Depth3"),
                            (float)reader.GetDouble("Depth4"),
                            (float)reader.GetDouble("Gauge"),
                            overallHeight,
                            (float)reader.GetDouble("OverallLength"),
                            (float)reader.GetDouble("Length1"),
                            (float)reader.GetDouble("Length2"),
                            (float)reader.GetDouble("OverstrapLength"),
                            reader.GetString("Series"),
                            weight,
	                        width,
                            (float)reader.GetDouble("Width2") );

                        result.Add(new TypedMaterialProvider<AngleAndStrap>(handle.Connection, con));
                    }
                }
            }
            return result;
        }
    }
}
