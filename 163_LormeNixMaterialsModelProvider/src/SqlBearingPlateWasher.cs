/*
 * Loads all bearing plate washers from one parameterless procedure. SelectAll reads the rows in
 * order, hands each one to Read to build the model, and wraps it in a provider on the handle's
 * connection. The returned list is empty when no rows come back.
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
    internal static class SqlBearingPlateWasher
    {
        private static readonly string _sprocGetMaterials = "[LormeNix].[Get_PlateWasher]";
        public static List<TypedMaterialProvider<BearingPlateWasher>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            var result = new List<TypedMaterialProvider<BearingPlateWasher>>();
            using ( SqlCommand command = handle.CreateCommand(_sprocGetMaterials) )
            {
                using ( var reader = new TypedDataReader(command.ExecuteReader(),true) )
                {
                    while ( reader.Read() )
                    {
                        result.Add(new TypedMaterialProvider<BearingPlateWasher>(handle.Connection, Read(appGroupMatCat, reader) ));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Maps the reader's current row, so it must be called only after reader.Read has returned
        /// true. ManufacturersId comes second, right after the key, because that is this
        /// constructor's order.
        /// </summary>
        private static BearingPlateWasher Read(ApplicationGroupMatCat appGroupMatCat, TypedDataReader reader)
        {
            // The id is read first because both the material key and the group lookup need it.
            var id = reader.GetGuid("MaterialsId");
            return new BearingPlateWasher(
                new MaterialKey(appGroupMatCat.MatCatId, id),
                reader.GetGuid("ManufacturersId"),
                reader.GetString("MaterialName"),
                reader.GetString("Description"),
                reader.GetString("Alias"),
                appGroupMatCat.GetGroup(id),
                reader.GetBoolean("IsObsolete"),
                reader.GetFloat("Diameter"),
                reader.GetFloat("Length"),
                reader.GetFloat("Width"),
                reader.GetFloat("Thickness"),
                reader.GetString("Color"),
                reader.GetFloat("Capacity"),
                reader.GetString("Series"),
                reader.GetFloat("Weight"));
        }
    }
}
