/*
 * Loads all column caps and bases from a parameterless procedure and returns one provider per row,
 * each bound to the handle's connection. Each row's key and group come from appGroupMatCat
 * together with the row's id. An empty result set gives an empty list.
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
    internal static class SqlColumnCapAndBase
    {
        private const string _sprocGetMaterials = "[LormeNix].[Get_ColumnCapsBases]";
        /// <summary>
        /// SelectAll CapBases from SQL
        /// </summary>
        public static List<TypedMaterialProvider<ColumnCapAndBase>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            var result = new List<TypedMaterialProvider<ColumnCapAndBase>>();
            using (SqlCommand command = handle.CreateCommand(_sprocGetMaterials))
            {
                using (var reader = new TypedDataReader(command.ExecuteReader(), true))
                {
                    while ( reader.Read() )
                    {
                        var id = reader.GetGuid("MaterialsId");
						string mat = reader.GetString("MaterialName");
						// OverallHeight and OverallWidth are stored as double and narrowed to
						// float, so 3.14159265 becomes about 3.1415927; Weight is read as float
						// directly.
						float overallHeight = (float)reader.GetDouble("OverallHeight");
						float width = (float)reader.GetDouble("OverallWidth");
                        float dateWeight = reader.GetFloat("Weight");

                        // The group byte is cast to the enum without checking that it names a
                        // defined member. The empty string and the 0 are fixed values, not
                        // columns. Overall height sits in the middle of the argument list while
                        // width comes second to last, after series and weight.
                        ColumnCapAndBase con = new ColumnCapAndBase(
                            new MaterialKey(appGroupMatCat.MatCatId, id),
                            mat,
                            reader.GetString("Description"),
                            reader.GetString("Alias"),
                            appGroupMatCat.GetGroup(id),
                            reader.GetBoolean("IsObsolete"),
                            reader.GetGuid("ManufacturersId"),
                            (ColumnCapAndBaseGroupType)(byte)reader.GetByte("ConnectorGroup"),
                            string.Empty,
                            0,
                            (float)reader.GetDouble("Gauge"),
                            (float)reader.GetDouble("BaseGauge"),
                            overallHeight,
                            (float)reader.GetDouble("Height2"),
                            (float)reader.GetDouble("OverallLength"),
                            (float)reader.GetDouble("Length1"),
                            reader.GetString("Series"),
                            dateWeight,
                            width,
                            (float)reader.GetDouble("Width2"));

                        // Each provider receives the handle's connection.
                        result.Add(new TypedMaterialProvider<ColumnCapAndBase>(handle.Connection, con));
                    }
                }
            }
            return result;
        }
    }
}
