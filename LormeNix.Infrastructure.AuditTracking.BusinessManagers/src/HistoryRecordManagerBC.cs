using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.BC.AuditTracking;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Infrastructure.AuditTracking.BusinessManagers
{
    /// <summary>
    /// Reads the audit history records through the history record business controller's custom
    /// functions (part 254) and their stored procedures.
    /// </summary>
    public static class HistoryRecordManagerBC
    {
        /// <summary>
        /// The records of the owners (id and database id) and of the pricing owners (database id
        /// and class version) given.
        /// </summary>
        public static IEnumerable<HistoryRecord> GetAllByOwnerIds(IEnumerable<KeyValuePair<Guid, long>> owners, IEnumerable<KeyValuePair<long, int>> pricingOwners)
        {
            return (IEnumerable<HistoryRecord>)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                       HistoryRecordBC.CustomFunction.GetAllByOwnerIds, typeof(HistoryRecord), owners.ToList(), pricingOwners.ToList())
                   ?? Enumerable.Empty<HistoryRecord>();
        }
    }
}
