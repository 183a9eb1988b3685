/*
 * Holds a read-only sequence of audit HistoryRecord entries and a way to clear them.
 */
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using System.Collections.Generic;

namespace LormeNix.Infrastructure.UI.Interfaces
{
	public interface IHistoryRecordsContainer
	{
		IEnumerable<HistoryRecord> HistoryRecords { get; }

		void ClearHistoryRecords();
	}
}
