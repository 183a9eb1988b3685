/*
 * Builds wall strip bracing assemblies from a result set that repeats each material's header
 * columns on one row per fixing. SelectAll passes the category id to the procedure, then groups
 * consecutive rows that share a MaterialsId. The current material's header is kept in the last*
 * locals and its fixings are collected in one list. When the id changes, and once more after the
 * final row, AddAssembly turns the pending group into an assembly provider and appends it. Rows
 * must arrive ordered by material: a material whose rows are split apart becomes two separate
 * assemblies.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
namespace LormeNix.Materials.ModelProvider
{
    /// <summary>
    /// Class for creating TypedMaterialProvider 
    /// </summary>
    internal static class SqlAssemblyWallStripBracing
    {
        private const string _sprocGetMaterials = "[LormeNix].[Get_ConnectorsByMaterialCategory]";
        /// <summary>
        /// Method for creating Materials of type TypedMaterialProvider 
        /// </summary>
        public static List<TypedMaterialProvider<AssemblyWallStripBracing>> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            var result = new List<TypedMaterialProvider<AssemblyWallStripBracing>>();
            using (SqlCommand command = handle.CreateCommand(_sprocGetMaterials))
            {
 				// Unlike the parameterless loaders, this procedure receives the category id of
 				// appGroupMatCat as a unique-identifier parameter.
 				command.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;
               using (var reader = new TypedDataReader(command.ExecuteReader(), true))
                {
                    // Guid.Empty marks that no group is pending yet; AddAssembly skips that id, so
                    // the first change of id flushes nothing.
                    var lastId = Guid.Empty;
                    var lastName = string.Empty;
                    var lastDesc = string.Empty;
                    var lastAlias = string.Empty;
                    var lastIsObsolete = false;
                    var lastManufacturersId = Guid.Empty;
                    var lastHangerId = Guid.Empty;
                    var lastFixings = new List<ConnectionFixingInfo>();

                    while ( reader.Read() )
                    {
                        var id = reader.GetGuid("MaterialsId");
                        // Example with ids A, A, B: row 1 flushes the empty start and opens A; row
                        // 2 only adds a fixing; row 3 flushes A with two fixings and opens B; the
                        // call after the loop then flushes B.
                        if (id != lastId)
                        {
                            AddAssembly(result, handle, lastId, appGroupMatCat, lastName, lastDesc, lastAlias, lastIsObsolete, lastManufacturersId, lastHangerId, lastFixings);
                            lastId = id;
                            lastName = reader.GetString("MaterialName"); ;
                            lastDesc = reader.GetString("Description");
                            lastAlias = reader.GetString("Alias");
                            lastIsObsolete = reader.GetBoolean("IsObsolete");
                            lastManufacturersId = reader.GetGuid("ManufacturersId");
                            lastHangerId = reader.GetGuid("HangersId");
                            // The same list object is reused for every material instead of being
                            // replaced.
                            lastFixings.Clear();
                        }
                        // A null fixing id means the row carries header data only, so a material
                        // whose rows are all like that gets an empty fixings array.
                        var hangerFixingInfoId = reader.GetNullableGuid("HangerFixingInfoId");
                        if (hangerFixingInfoId != null)
                        {
                            var fixingInfo = new ConnectionFixingInfo(hangerFixingInfoId.Value,
                                                                      reader.GetGuid("ConnectorPiecesId"),
                                                                      reader.GetString("HangerPartsId"),
                                                                      reader.GetInt32("Count"),
                                                                      reader.GetGuid("FastenersId"),
                                                                      reader.GetBoolean("IsRemovable"),
                                                                      reader.GetInt32("PositionOrder"),
                                                                      (float)reader.GetDouble("PosX"),
                                                                      (float)reader.GetDouble("PosY"),
                                                                      (FixingSideType)reader.GetInt32("SideEnum"));
                            lastFixings.Add(fixingInfo);
                        }
                    }

                    // Flushes the last group, which no change of id would otherwise close; on an
                    // empty result lastId is still Guid.Empty and nothing is added.
                    AddAssembly( result, handle, lastId, appGroupMatCat, lastName, lastDesc, lastAlias, lastIsObsolete, lastManufacturersId, lastHangerId, lastFixings);
                }
                return result;
            }
        }

        /// <summary>
        /// Helper method to create an assembly and add its provider to the list
        /// </summary>
        private static void AddAssembly(List<TypedMaterialProvider<AssemblyWallStripBracing>> list, Connection.Handle handle, Guid materialId, ApplicationGroupMatCat appGroupMatCat,
                                       string name, string description, string alias, bool isObsolete, Guid manufacturerId, Guid hangerId,
                                       List<ConnectionFixingInfo> fixings)
        {
            // Skips the empty id used as the nothing-pending marker; this also drops any material
            // whose MaterialsId is itself Guid.Empty.
            if (materialId != Guid.Empty)
            {
                // ToArray gives the assembly its own array, so clearing the shared list for the
                // next material leaves these fixings intact.
                AssemblyWallStripBracing con = new AssemblyWallStripBracing(
                    new MaterialKey(appGroupMatCat.MatCatId, materialId),
                    name,
                    description,
                    alias,
                    appGroupMatCat.GetGroup(materialId),
                    isObsolete,
                    manufacturerId,
                    hangerId,
                    fixings.ToArray());
                list.Add(new TypedMaterialProvider<AssemblyWallStripBracing>(handle.Connection, con));
            }
        }
    }
}
