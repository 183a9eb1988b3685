/*
 * Queries facility data through stored procedures. SelectAll lists the facilities of a business as
 * FacilityProviders sharing the given connection. SelectCostCategoryKeysByFacility reads block and
 * cost category id pairs for one facility, outside any transaction.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;
using System.Data;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlFacility
    {
        private const string _sprocGetFacilitiesByBusinessesId = "[LormeNix].[Get_FacilitiesByBusinessesId]";
        private const string _sprocGetMaterialCostCategoryFacilities = "[LormeNix].[Get_MaterialCostCategoryFacilities]";

        /// <summary>
        /// Selects all children of the specified business.
        /// </summary>
        /// <param name="transaction">The transaction.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="businessId">The business id.</param>
        public static List<IFacilityProvider> SelectAll(TransactionProvider transaction, Connection connection, Guid businessId)
        {
            // Rows are added in reader order; no rows gives an empty list.
            List<IFacilityProvider> retVal = new List<IFacilityProvider>();
            using (Connection.Handle handle = connection.CreateHandle(transaction))
            {
                using (SqlCommand cmd = handle.CreateCommand(_sprocGetFacilitiesByBusinessesId))
                {
                    cmd.Parameters.Add("@BusinessesId", SqlDbType.UniqueIdentifier).Value = businessId;
                    using (TypedDataReader reader = new TypedDataReader(cmd.ExecuteReader(), true))
                    {
                        while (reader.Read())
                        {
                            Facility facility = new Facility(reader.GetGuid("FacilitiesId")
                                , reader.GetString("FacilityName")
                                , reader.GetGuid("BlocksId"));

                            retVal.Add(new FacilityProvider(connection, facility));
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns a List, which FacilityProvider.GetCostCategoryKeys exposes as IEnumerable.
        /// </summary>
        public static List<DualKey> SelectCostCategoryKeysByFacility(Connection connection, Guid idFacility)
        {
            List<DualKey> retVal = new List<DualKey>();
            // Passing null as the transaction keeps this read out of any caller's transaction.
            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand cmd = handle.CreateCommand(_sprocGetMaterialCostCategoryFacilities))
                {
                    cmd.Parameters.Add("@FacilityId", SqlDbType.UniqueIdentifier).Value = idFacility;
                    cmd.ExecuteNonQuery();
                    using (TypedDataReader reader = new TypedDataReader(cmd.ExecuteReader(), true))
                    {
                        while (reader.Read())
                        {
                            // Each row becomes a DualKey with the block id first and the cost
                            // category id second.
                            DualKey key = new DualKey(reader.GetGuid("BlocksId"), reader.GetGuid("MaterialCostCategoriesId"));
                            retVal.Add(key);
                        }
                    }
                }
            }
            return retVal;
        }

    }
}
