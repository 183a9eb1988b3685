using System;
using System.Data;
using System.Data.Common;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Common.DataAccess.FilterConfiguration
{
    public sealed partial class QueryModelDAC
    {
        private readonly string ClearUserRefreshRatesByQueryIdSql = "[LormeNix].[Clear_UserRefreshRatesByQueryId]";

        /// <summary>
        /// Clears the refresh rates that users chose for their gadgets and filters on a query, so
        /// that they follow the query's own rate again.
        /// </summary>
        public void ClearUserRefreshRatesForQuery(Guid queryId)
        {
            try
            {
                Database database = CreateDatabase();
                using (DbCommand command = DACHelper.CreateCommand(database, ClearUserRefreshRatesByQueryIdSql, true, (byte)1))
                {
                    DACHelper.AddCommandParameter(command, "@QueriesId", DbType.Guid, queryId);
                    ExecuteNonQuery(database, command);
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
        }
    }
}
