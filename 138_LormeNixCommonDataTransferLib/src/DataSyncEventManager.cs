/*
 * Reads the data-synchronization events recorded since a given UTC time by running a stored
 * procedure, and returns them with a new time stamp. The procedure's date parameter is
 * input-output: it carries the caller's time in and hands back a value that becomes the
 * collection's Timestamp, marked as UTC.
 */
using System;
using System.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.DataTransferLib
{

    public static class DataSyncEventManager
    {

        private readonly static string _getEventsSproc = "[LormeNix].[Get_DataSyncEvents]";



        /// <summary>
        /// Clamps any date with a year before 2000, for example DateTime.MinValue, to 1 January
        /// 2000 UTC, then builds one DataSyncEvent per returned row.
        /// </summary>
        public static DataSyncEventCollection GetEventsSince(IDataContext context, DateTime dateUtc)
        {


            // args check

            if (context == null)
            { throw new ArgumentNullException(nameof(context)); }


            // correct time stamp

            if (dateUtc.Year < 2000)
            { dateUtc = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc); }


            // generate result

            var result = new DataSyncEventCollection();

            var db = DatabaseFactoryWrapper.CreateDatabase(context);

            using (var cmd = DACHelper.CreateCommand(db, _getEventsSproc))
            {
                var paramDate = DACHelper.AddCommandParameter(cmd, "@LastSyncTimeUtc", DbType.DateTime, dateUtc);
                // InputOutput lets the same parameter send the caller's time and receive the
                // procedure's time stamp.
                paramDate.Direction = ParameterDirection.InputOutput;
                using (var reader = new TypedDataReader(DACHelper.ExecuteReader(context, db, cmd), false))
                {
                    while (reader.Read())
                    {
                        var rec = new DataSyncEvent()
                        {
                            OrganizationId = reader.GetGuid("OrganizationId"),
                            DataProviderId = reader.GetGuid("DataProviderId"),
                            DataId = reader.GetString("DataId"),
                        };
                        result.Events.Add(rec);
                    }
                }
                // Output parameter values are filled in once the reader is closed, so this read
                // has to stay after the reader's using block.
                result.Timestamp = DateTime.SpecifyKind((DateTime)paramDate.Value, DateTimeKind.Utc);
            }


            // done

            return result;
        }
    }
}
