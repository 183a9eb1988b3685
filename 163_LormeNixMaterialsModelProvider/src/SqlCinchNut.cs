/*
 * Loads all cinch nuts from one parameterless procedure. SelectAll reads the rows in order, Read
 * converts each one into a CinchNut, and each result is wrapped in a provider on the handle's
 * connection. The returned list is empty when the procedure yields no rows.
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
    internal static class SqlCinchNut
    {
        private static readonly string _sprocGetMaterials = "[LormeNix].[Get_CinchNut]";
        public static List<TypedMaterialProvider<CinchNut>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            var result = new List<TypedMaterialProvider<CinchNut>>();
            using ( SqlCommand command = handle.CreateCommand(_sprocGetMaterials) )
            {
                using ( var reader = new TypedDataReader(command.ExecuteReader(), true) )
                {
                    while ( reader.Read() )
                    {
                        result.Add(new TypedMaterialProvider<CinchNut>( handle.Connection, Read(appGroupMatCat, reader) ));
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Converts the current row; the id is read once and used for both the material key and the
        /// group lookup.
        /// </summary>
        private static CinchNut Read(ApplicationGroupMatCat appGroupMatCat, TypedDataReader reader)
        {
            var id = reader.GetGuid("MaterialsId");
            // ManufacturersId follows the key here. Capacity, Deflection and TravelDistance are
            // all floats, so their order must match the constructor's.
            return new CinchNut(
                new MaterialKey(appGroupMatCat.MatCatId, id),
                reader.GetGuid("ManufacturersId"),
                reader.GetString("MaterialName"),
                reader.GetString("Description"),
                reader.GetString("Alias"),
                appGroupMatCat.GetGroup(id),
                reader.GetBoolean("IsObsolete"),
                reader.GetFloat("OutsideDiameter"),
                reader.GetFloat("InsideDiameter"),
                reader.GetFloat("Capacity"),
                reader.GetFloat("Deflection"),
                reader.GetFloat("TravelDistance"),
                reader.GetString("Series"),
                reader.GetFloat("Weight"));
        }
    }
}
