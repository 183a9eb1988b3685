/*
 * Loads every business row returned by the Get_Businesses procedure and wraps each in a
 * BusinessProvider bound to the given connection, so the providers can run their own later queries
 * on it.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlBusiness
    {
        private const string _sprocGetBusinesses = "[LormeNix].[Get_Businesses]";

        public static List<IBusinessProvider> SelectAll(TransactionProvider transaction, Connection connection)
        {
            List<IBusinessProvider> retVal = new List<IBusinessProvider>();
            // The handle comes from the connection plus the optional transaction; handle, command
            // and reader are all disposed once reading ends.
            using (Connection.Handle handle = connection.CreateHandle(transaction))
            {
                using (SqlCommand cmd = handle.CreateCommand(_sprocGetBusinesses))
                {
                    using (TypedDataReader reader = new TypedDataReader(cmd.ExecuteReader(), true))
                    {
                        while (reader.Read())
                        {
                            // BlocksId becomes Business.BlockId, which BusinessProvider.GetBlock
                            // compares with Guid.Empty to decide whether there is a block.
                            Business business = new Business(reader.GetGuid("BusinessesId")
                                , reader.GetString("BusinessName")
                                , reader.GetGuid("ParentBusinessesId")
                                , reader.GetBoolean("IsOperatingCompany")
                                , reader.GetGuid("BlocksId"));

                            retVal.Add(new BusinessProvider(connection, business));
                        }
                    }
                    // An empty result set yields an empty list, not null.
                    return retVal;
                }
            }
        }
    }
}
