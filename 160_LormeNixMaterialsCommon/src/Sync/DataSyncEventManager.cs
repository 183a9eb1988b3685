/*
 * Writes the item ids gathered in a DataSyncInfo to the database in one stored-procedure call.
 * SaveEvents checks both arguments, then has CreateTableForSave flatten the nested provider,
 * organization and item map into a three-column DataTable. That table goes to the procedure as a
 * single structured parameter. A database and command are created only when the table has at least
 * one row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Materials.Common.Sync
{
    /// <summary>Static class manages event change notification storage and verification.</summary>
    public static class DataSyncEventManager
    {
        /// <summary>Saves menu events into table.</summary>
        /// <param name="context">The context.</param>
        /// <param name="syncInfo">The sync info to be saved.</param>
        /// <exception cref="ArgumentNullException">context;syncInfo.</exception>
        public static void SaveEvents(IDataContext context, DataSyncInfo syncInfo)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            if (syncInfo == null)
                throw new ArgumentNullException("syncInfo");

            // An empty map gives zero rows, so nothing reaches the database. The table is disposed
            // once the command has run.
            using (DataTable events = CreateTableForSave(syncInfo))
            {
                if (events.Rows.Count > 0)
                {
                    Database db = DatabaseFactoryWrapper.CreateDatabase(context);
                    using (System.Data.Common.DbCommand com = DACHelper.CreateCommand(db, _saveEventsSproc, true, 1))
                    {
                        // SqlDbType.Structured sends the DataTable as a table-valued parameter.
                        // Its columns are matched by position, so the order ID1, ID2, String has
                        // to fit the table type the procedure declares.
                        System.Data.SqlClient.SqlParameter param = new System.Data.SqlClient.SqlParameter("@Events", events) { SqlDbType = SqlDbType.Structured };
                        com.Parameters.Add(param);
                        DACHelper.ExecuteNonQuery(context, db, com);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the table for save.
        /// </summary>
        /// <param name="syncInfo">The state to be saved.</param>
        /// <returns></returns>
        private static DataTable CreateTableForSave(DataSyncInfo syncInfo)
        {
            DataTable result = new DataTable();
            DataColumn id1col = result.Columns.Add("ID1", typeof(Guid));
            DataColumn id2col = result.Columns.Add("ID2", typeof(Guid));
            DataColumn strcol = result.Columns.Add("String", typeof(string));

            // Each item string becomes one row. For example, one provider whose two organizations
            // hold 2 and 3 items gives 5 rows. Repeated items within an organization are already
            // merged by the HashSet.
            foreach (KeyValuePair<Guid, Dictionary<Guid, HashSet<string>>> kvp in syncInfo.Ids)
            {
                Guid providerId = kvp.Key;
                foreach (KeyValuePair<Guid, HashSet<string>> kvp2 in kvp.Value)
                {
                    Guid orgId = kvp2.Key;
                    foreach (String itemId in kvp2.Value)
                    {
                        DataRow newRow = result.NewRow();
                        // ID1 takes the organization id and ID2 the provider id, which is the
                        // reverse of the map's nesting, where the provider is the outer key.
                        newRow[id1col] = orgId;
                        newRow[id2col] = providerId;
                        newRow[strcol] = itemId;
                        result.Rows.Add(newRow);
                    }
                }
            }
            return result;
        }

        /// <summary>Name of insert event sproc.</summary>
        private static readonly string _saveEventsSproc = "[LormeNix].[Save_DataSyncEvents]";
    }
}
