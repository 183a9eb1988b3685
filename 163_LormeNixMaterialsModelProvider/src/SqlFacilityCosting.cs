/*
 * Persists facility costing rows, each linking a facility to a block's cost category with a
 * default flag and an optional effective date. SelectAll reads every row without a transaction and
 * wraps each in a FacilityCostingProvider. Insert, Update and Delete each run one procedure on a
 * handle from the caller's transaction. Insert and Update share AddCommonParameters, so both
 * procedures receive the same five parameters and differ only in which id is passed as the row
 * key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlFacilityCosting
    {
        private const string _sprocGetMaterialCostCategoryFacilities = "[LormeNix].[Get_FacilityCosting]";
        private const string _sprocUpdateMaterialCostCategoryFacilities = "[LormeNix].[Update_MaterialCostCategoryFacilities]";
        private const string _sprocInsertMaterialCostCategoryFacilities = "[LormeNix].[Insert_MaterialCostCategoryFacilities]";
        private const string _sprocDelMaterialCostCategoryFacilities = "[LormeNix].[Del_MaterialCostCategoryFacilities]";

        /// <summary>
        /// Returns every facility costing row, unfiltered by facility or block.
        /// </summary>
        public static List<IFacilityCostingProvider> SelectAll(Connection connection)
        {
            List<IFacilityCostingProvider> retVal = new List<IFacilityCostingProvider>();
            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand cmd = handle.CreateCommand(_sprocGetMaterialCostCategoryFacilities))
                {
                    using (TypedDataReader reader = new TypedDataReader(cmd.ExecuteReader(), true))
                    {
                        while (reader.Read())
                        {
                            FacilityCosting facilityCosting = new FacilityCosting(
                                reader.GetGuid("MaterialCostCategoryFacilitiesId"),
                                reader.GetGuid("FacilitiesId"),
                                reader.GetGuid("BlocksId"),
                                reader.GetGuid("MaterialCostCategoriesId"),
                                reader.GetBoolean("IsDefault"),
                                reader.GetNullableDateTime("EffectiveDate", DateTimeKind.Local));
                            // The provider is built without a connection, matching
                            // FacilityCostingProvider's constructor.
                            retVal.Add(new FacilityCostingProvider(facilityCosting));
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Updates a specific facility costing record.
        /// </summary>
        /// <param name="transaction">The transaction.</param>
        /// <param name="materialCostCategoryFacilitiesId">The id of the facility costing record to update.</param>
        /// <param name="facilityCosting">The new facility costing values.</param>
        public static void Update(TransactionProvider transaction, Guid materialCostCategoryFacilitiesId, FacilityCosting facilityCosting)
        {
            // The handle comes from the caller's transaction, so this write runs inside it.
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand cmd = handle.CreateCommand(_sprocUpdateMaterialCostCategoryFacilities))
                {
                    // The row key is the passed id, not facilityCosting.Id, which lets
                    // FacilityCostingProvider.Update keep its own Id as the key.
                    AddCommonParameters(cmd, materialCostCategoryFacilitiesId, facilityCosting);

                    cmd.ExecuteNonQuery();
                }
            }
        }

        private static void AddCommonParameters(SqlCommand cmd, Guid materialCostCategoryFacilitiesId, FacilityCosting facilityCosting)
        {
            cmd.Parameters.Add("@MaterialCostCategoryFacilitiesId", SqlDbType.UniqueIdentifier).Value = materialCostCategoryFacilitiesId;
            // Only the EntityID part of CostCategoryKey is sent.
            cmd.Parameters.Add("@MaterialCostCategoriesId", SqlDbType.UniqueIdentifier).Value = facilityCosting.CostCategoryKey.EntityID;
            cmd.Parameters.Add("@FacilitiesId", SqlDbType.UniqueIdentifier).Value = facilityCosting.FacilityId;
            cmd.Parameters.Add("@IsDefault", SqlDbType.Bit).Value = facilityCosting.IsDefault;
            // A null EffectiveDate is sent as DBNull.Value; the cast to object lets the ??
            // operator combine DateTime? with DBNull. SqlDbType.Date keeps only the date part, so
            // for example 14:30 on a given day is stored as that day alone.
            cmd.Parameters.Add("@EffectiveDate", SqlDbType.Date).Value = facilityCosting.EffectiveDate ?? (object)DBNull.Value;
        }

        public static void Insert(TransactionProvider transaction, FacilityCosting facilityCosting)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand cmd = handle.CreateCommand(_sprocInsertMaterialCostCategoryFacilities))
                {
                    // On insert, the row key is the costing object's own Id.
                    AddCommonParameters(cmd, facilityCosting.Id, facilityCosting);

                    cmd.ExecuteNonQuery();
                }
            }
        }

        public static void Delete(TransactionProvider transaction, Guid materialCostCategoryFacilitiesId)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand cmd = handle.CreateCommand(_sprocDelMaterialCostCategoryFacilities))
                {
                    // Only the row key is needed; no other costing values are sent.
                    cmd.Parameters.Add("@MaterialCostCategoryFacilitiesId", SqlDbType.UniqueIdentifier).Value = materialCostCategoryFacilitiesId;
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
