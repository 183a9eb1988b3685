/*
 * Reads a lookup from mapped application category ids to application category ids, using a handle
 * created from the caller's transaction.
 */
using LormeNix.Infrastructure.DAC;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace LormeNix.Materials.ModelProvider
{
    /// <summary>
    /// Data-access for Backstop Application Category
    /// </summary>
    static class SqlMapApplication
    {
        const String _sprocGetMappedApplicationCategories = "[LormeNix].[Get_MappedApplicationCategories]";

        public static Dictionary<Guid, Guid> Select(TransactionProvider transaction)
        {
            var mapAppCatId = new Dictionary<Guid, Guid>();

            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetMappedApplicationCategories))
                {
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), true))
                    {
                        while (reader.Read())
                        {
                            // Add throws if a mapped id appears twice, so each mapped id maps to
                            // exactly one category. Several mapped ids may share the same target.
                            mapAppCatId.Add(reader.GetGuid("MappedApplicationCategoriesId"), reader.GetGuid("ApplicationCategoriesId"));
                        }
                    }
                }
            }
            return mapAppCatId;
        }
    }
}
