/*
 * Loads all diaphragm assemblies from one parameterless procedure. SelectAll reads the rows in
 * order and calls Read on each one, wrapping each DiaphragmAssembly in a provider on the handle's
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
    internal static class SqlDiaphragmAssembly
    {
        private static readonly string _sprocGetMaterials = "[LormeNix].[Get_DiaphragmAssembly]";
        public static List<TypedMaterialProvider<DiaphragmAssembly>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            var result = new List<TypedMaterialProvider<DiaphragmAssembly>>();
            using ( SqlCommand command = handle.CreateCommand(_sprocGetMaterials) )
            {
                using ( var reader = new TypedDataReader(command.ExecuteReader(), true) )
                {
                    while ( reader.Read() )
                    {
                        result.Add(new TypedMaterialProvider<DiaphragmAssembly>(handle.Connection, Read(appGroupMatCat, reader)));
                    }
                }
            }
            return result;
        }
 	    /// <summary>
 	    /// Maps the current row and must only be called after reader.Read has returned true.
 	    /// SheathingType and NailSize go through the reader's GetEnum for their enum types; the
 	    /// remaining values are ints, floats and booleans, placed in the constructor's order.
 	    /// </summary>
 	    private static DiaphragmAssembly Read(ApplicationGroupMatCat appGroupMatCat, TypedDataReader reader)
		{
            // The id is read once and serves both the material key and the group lookup.
            var id = reader.GetGuid("MaterialsId");
			return new DiaphragmAssembly(
                    new MaterialKey(appGroupMatCat.MatCatId, id),
					reader.GetGuid("ManufacturersId"),
                    reader.GetString("MaterialName"),
					reader.GetString("Description"),
					reader.GetString("Alias"),
                    appGroupMatCat.GetGroup(id),
					reader.GetBoolean("IsObsolete"),
					reader.GetString("Series"),
					reader.GetInt32("SDPWSOrder"),
					reader.GetEnum<SheetProductType>("SheathingType"),
					reader.GetBoolean("StructuralSheathing"),
					reader.GetFloat("SheathingThickness"),
					reader.GetEnum<NailSizeType>("NailSize"),
					reader.GetFloat("JoistWidth"),
					reader.GetInt32("NailLines"),
					reader.GetFloat("DiaphragmBoundaryNailing"),
					reader.GetFloat("OtherBoundaryNailing"),
					reader.GetFloat("FieldNailMaxJoistSpacing"),
					reader.GetBoolean("Blocked"),
					reader.GetFloat("MinFastenerPenetration"));
		}
    }
}
