/*
 * Loads all cap-and-post materials. SelectAll runs the procedure named inline in the command and
 * passes each row to Read, which maps it into a CapAndPost; the result is then wrapped in a
 * provider on the handle's connection. The list keeps row order and is empty when no rows come
 * back.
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
    internal static class SqlCapAndPost
    {
        /// <summary>
        /// Maps the current row through a long positional argument list. Columns of the same type,
        /// such as the many float dimensions and the string shapes and colors, would still compile
        /// if swapped, so this order must follow the constructor exactly.
        /// </summary>
        private static CapAndPost Read(ApplicationGroupMatCat appGroupMatCat, TypedDataReader reader)
        {
            var id = reader.GetGuid("MaterialsId");
            // ColumnType is passed as a raw byte, not cast to an enum, and the factored resistance
            // is read as an integer rather than a float.
            return new CapAndPost(
                new MaterialKey(appGroupMatCat.MatCatId, id),
                reader.GetString("MaterialName"),
                reader.GetString("Description"),
                reader.GetString("Alias"),
                appGroupMatCat.GetGroup(id),
                reader.GetBoolean("IsObsolete"),
                reader.GetGuid("ManufacturersId"),
                reader.GetString("Series"),
                reader.GetFloat("Weight"),
                reader.GetByte("ColumnType"),
                reader.GetInt32("LSDColumnFactoredResistance"),
                reader.GetFloat("AssemblyMinHeight"),
                reader.GetFloat("AssemblyMaxHeight"),
                reader.GetString("TubeShape"),
                reader.GetFloat("TubeHeight"),
                reader.GetString("TubeColor"),
                reader.GetFloat("TubeDim1"),
                reader.GetFloat("TubeDim2"),
                reader.GetFloat("TubeDim3"),
                reader.GetString("CollarShape"),
                reader.GetFloat("CollarHeight"),
                reader.GetString("CollarColor"),
                reader.GetFloat("CollarDim1"),
                reader.GetFloat("ShaftDim1"),
                reader.GetString("ShaftShape"),
                reader.GetString("ShaftColor"),
                reader.GetString("BaseShape"),
                reader.GetFloat("BaseHeight"),
                reader.GetString("BaseColor"),
                reader.GetFloat("BaseDim1"),
                reader.GetFloat("BaseDim2"),
                reader.GetString("TopShape"),
                reader.GetFloat("TopHeight"),
                reader.GetString("TopColor"),
                reader.GetFloat("TopDim1"),
                reader.GetFloat("TopDim2"),
                reader.GetFloat("TopDim3"));
        }
        public static List<TypedMaterialProvider<CapAndPost>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            var result = new List<TypedMaterialProvider<CapAndPost>>();
            // The procedure name is written directly here rather than kept in a constant.
            using ( SqlCommand command = handle.CreateCommand("[LormeNix].[Get_CapAndPost]") )
            {
                using ( var reader = new TypedDataReader(command.ExecuteReader(), true) )
                {
                    while ( reader.Read() )
                    {
                        // Read runs only after reader.Read has returned true, so it always sees a
                        // current row.
                        result.Add(new TypedMaterialProvider<CapAndPost>(handle.Connection, Read(appGroupMatCat, reader)));
                    }
                }
            }
            return result;
        }
    }
}
