/*
 * Reads truss and rafter tiedown connectors from Get_TrussRafterTiedown and wraps each as a typed
 * provider bound to the caller's connection. The procedure gets no parameters, and each row's
 * MaterialsId pairs with the caller's category ID to form the key and pick the application group.
 * Mapping is done inside the loop. The using blocks dispose the command and reader when the loop
 * ends or a read throws.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlTrussAndRafterTiedown
    {
        readonly static string _sprocGetMaterials = "[LormeNix].[Get_TrussRafterTiedown]";

        public static List<TypedMaterialProvider<TrussAndRafterTiedown>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            List<TypedMaterialProvider<TrussAndRafterTiedown>> materials = new List<TypedMaterialProvider<TrussAndRafterTiedown>>();
            using (SqlCommand command = handle.CreateCommand(_sprocGetMaterials))
            {
                using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                {
                    while (reader.Read())
                    {
                        Guid guid = reader.GetGuid("MaterialsId");
                        MaterialKey key = new MaterialKey(appGroupMatCat.MatCatId, guid);
                        // ConnectorGroup is read as a byte and cast to
                        // TrussAndRafterTiedownGroupType with no range check. The two arguments
                        // after it are fixed constants, not read from any column, so every tiedown
                        // gets the same values there. Nine dimensions are read as double and
                        // narrowed to float, keeping about seven significant digits, while Weight
                        // alone uses GetFloat. OverallDepth through OverallLength are seven floats
                        // in a row, so their order must match the constructor exactly.
                        TrussAndRafterTiedown tiedown = new TrussAndRafterTiedown(key, 
                                                                                reader.GetString("MaterialName"), 
                                                                                reader.GetString("Description"), 
                                                                                reader.GetString("Alias"), appGroupMatCat.GetGroup(guid), 
                                                                                reader.GetBoolean("IsObsolete"), 
                                                                                reader.GetGuid("ManufacturersId"), 
                                                                                (TrussAndRafterTiedownGroupType)reader.GetByte("ConnectorGroup"), 
                                                                                string.Empty, 
                                                                                0, 
                                                                                (float)reader.GetDouble("OverallDepth"), 
                                                                                (float)reader.GetDouble("EmbedmentLength"), 
                                                                                (float)reader.GetDouble("Gauge"), 
                                                                                (float)reader.GetDouble("BaseGauge"), 
                                                                                (float)reader.GetDouble("OverallHeight"), 
                                                                                (float)reader.GetDouble("Height2"), 
                                                                                (float)reader.GetDouble("OverallLength"), 
                                                                                reader.GetString("Series"), 
                                                                                reader.GetFloat("Weight"), 
                                                                                (float)reader.GetDouble("OverallWidth"), 
                                                                                (float)reader.GetDouble("Width2"));
                        // The provider wraps the same connection the rows were read on.
                        materials.Add(new TypedMaterialProvider<TrussAndRafterTiedown>(handle.Connection, tiedown));
                    }
                }
            }
            return materials;
        }
    }
}
