/*
 * Maintains two kinds of mapping between this model's identifiers and external engineering codes:
 * consider lists against engineering list codes, and materials against legacy engineering material
 * ids with a material type. Each method runs one stored procedure, except AddV2InventoryIdMapping,
 * which runs two. Reads use a handle created from a Connection, and writes use one from the
 * caller's TransactionProvider. The single-value reads differ when nothing matches: the Guid
 * lookups return null, while GetInventoryIdByConsiderListsId returns an empty string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using SqlParameter = System.Data.SqlClient.SqlParameter;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlEngineering
    {
        #region Sql

        private const string _sprocGetEngineeringMaterialList = "[LormeNix].[Get_EngineeringMaterialList]";
        private const string _sprocGetEngineeringMaterialsIdMapping = "[LormeNix].[Get_EngineeringMaterialsIdMapping]";
        private const string _sprocGetEngineeringConsiderListMapping = "[LormeNix].[Get_EngineeringConsiderListMapping]";
        private const string _sprocGetEngineeringConsiderListMappingByConsiderListsId = "[LormeNix].[Get_EngineeringConsiderListMappingByConsiderListsId]";
        private const string _sprocInsertEngineeringConsiderListMapping = "[LormeNix].[Insert_EngineeringConsiderListMapping]";
        private const string _sprocDelEngineeringConsiderListMapping = "[LormeNix].[Del_EngineeringConsiderListMapping]";
        private const string _sprocGetAllEngineeringMaterialsIdMapping = "[LormeNix].[Get_AllEngineeringMaterialsIdMapping]";
        private const string _sprocGetEngineeringMaterialsIdMappingByMaterialsId = "[LormeNix].[Get_EngineeringMaterialsIdMappingByMaterialsId]";
        private const string _sprocInsertMappedEngineeringMaterialsId = "[LormeNix].[Insert_MappedEngineeringMaterialsId]";

        #endregion

        /// <summary>
        /// Looks up the consider list for an engineering list code within a block and application
        /// category. The loop overwrites outValue on each row, so with several matches the last row
        /// returned wins, and with none the result stays null.
        /// </summary>
        public static Guid? GetConsiderListIdByInventoryId(Connection connection, string inventoryId, Guid appCatId, Guid blockId)
        {
            Guid? outValue = null;
            using (var handle = connection.CreateHandle())
            {
                using (var cmd = handle.CreateCommand(_sprocGetEngineeringMaterialList))
                {
                    cmd.Parameters.Add("@EngineeringListCode", SqlDbType.NVarChar).Value = inventoryId;
                    cmd.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blockId;
                    cmd.Parameters.Add("@ApplicationCategoriesId", SqlDbType.UniqueIdentifier).Value = appCatId;
                    using (var rdr = new TypedDataReader(cmd.ExecuteReader(), true))
                    {
                        while (rdr.Read())
                        {
                            outValue = rdr.GetGuid("ConsiderListsId");
                        }
                    }
                }
            }
            return outValue;
        }

        /// <summary>
        /// Maps a legacy engineering material id and type to a material Guid; as in
        /// GetConsiderListIdByInventoryId, the last row read wins and no row yields null.
        /// </summary>
        internal static Guid? GetEngineeringMaterialsIdMapping(Connection connection, int matType, string legacyId)
        {
            Guid? outValue = null;
            using (var handle = connection.CreateHandle())
            {
                using (var cmd = handle.CreateCommand(_sprocGetEngineeringMaterialsIdMapping))
                {
                    cmd.Parameters.Add("@EngineeringMaterialsId ", SqlDbType.NVarChar).Value = legacyId;
                    cmd.Parameters.Add("@MaterialType ", SqlDbType.Int).Value = matType;
                    using (var rdr = new TypedDataReader(cmd.ExecuteReader(), true))
                    {
                        while (rdr.Read())
                        {
                            outValue = rdr.GetGuid("MaterialsId");
                        }
                    }
                }
            }
            return outValue;
        }

        /// <summary>
        /// Builds a dictionary from consider list id to engineering list code covering every
        /// mapping row. Dictionary.Add throws ArgumentException if the procedure returns the same
        /// ConsiderListsId twice, so the method depends on each consider list having at most one
        /// mapping.
        /// </summary>
        internal static Dictionary<Guid, string> GetV2InventoryIdMappings(Connection connection)
        {
            Dictionary<Guid, string> outValue = new Dictionary<Guid, string>();
            using (var handle = connection.CreateHandle())
            {
                using (var cmd = handle.CreateCommand(_sprocGetEngineeringConsiderListMapping))
                {
                    using (var rdr = new TypedDataReader(cmd.ExecuteReader(), true))
                    {
                        while (rdr.Read())
                        {
                            outValue.Add(rdr.GetGuid("ConsiderListsId"), rdr.GetString("EngineeringListCode"));
                        }
                    }
                }
            }
            return outValue;
        }

        /// <summary>
        /// Unlike the Guid lookups, this reads only the first row, and a missing mapping returns
        /// string.Empty rather than null, so callers must test for an empty string.
        /// </summary>
        internal static string GetInventoryIdByConsiderListsId(Connection connection, Guid considerListIds)
        {
            string outValue = string.Empty;
            using (var handle = connection.CreateHandle())
            {
                using (var cmd = handle.CreateCommand(_sprocGetEngineeringConsiderListMappingByConsiderListsId))
                {
                    cmd.Parameters.Add("@ConsiderListsId ", SqlDbType.UniqueIdentifier).Value = considerListIds;
                    using (var rdr = new TypedDataReader(cmd.ExecuteReader(), true))
                    {
                        if (rdr.Read())
                        {
                            outValue = rdr.GetString("EngineeringListCode");
                        }
                    }
                }
            }
            return outValue;
        }

        /// <summary>
        /// The delete by considerListId runs before the insert, so calling this for a list that
        /// already has a code replaces the old mapping instead of adding a second one, which keeps
        /// GetV2InventoryIdMappings clear of duplicate keys. Both commands run on the same handle
        /// from the caller's transaction.
        /// </summary>
        internal static void AddV2InventoryIdMapping(TransactionProvider transaction, Guid considerListId, string inventoryId)
        {
            using (var handle = transaction.CreateHandle())
            {
                using (var cmd = handle.CreateCommand(_sprocDelEngineeringConsiderListMapping))
                {
                    cmd.Parameters.Add("@ConsiderListsId", SqlDbType.UniqueIdentifier).Value = considerListId;
                    cmd.ExecuteNonQuery();
                }

                using (var cmd = handle.CreateCommand(_sprocInsertEngineeringConsiderListMapping))
                {
                    cmd.Parameters.Add("@ConsiderListsId", SqlDbType.UniqueIdentifier).Value = considerListId;
                    cmd.Parameters.Add("@EngineeringListCode", SqlDbType.NVarChar).Value = inventoryId;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Runs only the delete step of AddV2InventoryIdMapping, removing the consider list's
        /// mapping without writing a new one.
        /// </summary>
        internal static void DeleteV2InventoryIdMapping(TransactionProvider transaction, Guid considerListId)
        {
            using (var handle = transaction.CreateHandle())
            {
                using (var cmd = handle.CreateCommand(_sprocDelEngineeringConsiderListMapping))
                {
                    cmd.Parameters.Add("@ConsiderListsId", SqlDbType.UniqueIdentifier).Value = considerListId;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns every legacy material mapping, each carrying the material id and material
        /// category read from its own row; MaterialType is read as a byte, the same width
        /// AddMappedEngineeringMaterialsId writes.
        /// </summary>
        internal static IEnumerable<LegacyMaterialInfo> GetAllMappedEngineeringMaterialsIds(Connection connection)
        {
            var result = new List<LegacyMaterialInfo>();
            using (var handle = connection.CreateHandle())
            {
                using (var cmd = handle.CreateCommand(_sprocGetAllEngineeringMaterialsIdMapping))
                {
                    using (var rdr = new TypedDataReader(cmd.ExecuteReader(), true))
                    {
                        while (rdr.Read())
                        {
                            var information = new LegacyMaterialInfo(rdr.GetString("EngineeringMaterialsId"),
                                rdr.GetByte("MaterialType"),
                                rdr.GetGuid("MaterialsId"),
                                rdr.GetGuid("MaterialCategoriesId"));
                            result.Add(information);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the legacy mappings of one material. The material id in each result is the
        /// argument itself, not a column read back, and a material with no mappings yields an empty
        /// sequence.
        /// </summary>
        public static IEnumerable<LegacyMaterialInfo> GetMappedEngineeringMaterialsId(Connection connection, Guid materialId)
        {
            var result = new List<LegacyMaterialInfo>();
            using (var handle = connection.CreateHandle())
            {
                using (var cmd = handle.CreateCommand(_sprocGetEngineeringMaterialsIdMappingByMaterialsId))
                {
                    cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;
                    using (var rdr = new TypedDataReader(cmd.ExecuteReader(), true))
                    {
                        while (rdr.Read())
                        {
                            var information = new LegacyMaterialInfo(rdr.GetString("EngineeringMaterialsId"),
                                rdr.GetByte("MaterialType"),
                                materialId,
                                rdr.GetGuid("MaterialCategoriesId"));
                            result.Add(information);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Writes one legacy-id mapping for a material with parameter types inferred from the Guid,
        /// string and byte values; unlike AddV2InventoryIdMapping, no delete runs first.
        /// </summary>
        internal static void AddMappedEngineeringMaterialsId(TransactionProvider transaction, Guid materialsId, string legacyId, byte materialType)
        {
            using (var handle = transaction.CreateHandle())
            {
                using (var cmd = handle.CreateCommand(_sprocInsertMappedEngineeringMaterialsId))
                {
                    cmd.Parameters.Add(new SqlParameter("@MaterialsId", materialsId));
                    cmd.Parameters.Add(new SqlParameter("@LegacyId", legacyId));
                    cmd.Parameters.Add(new SqlParameter("@MaterialType", materialType));
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
