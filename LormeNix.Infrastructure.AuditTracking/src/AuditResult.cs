using LormeNix.Infrastructure.BusinessEntities.AuditTracking;

namespace LormeNix.Infrastructure.AuditTracking
{
	/// <summary>
	/// The outcome of auditing a change: whether it succeeded, and the history record written, if any.
	/// </summary>
	public class AuditResult
	{
		public AuditResult(bool isSuccess, HistoryRecord historyRecord = null)
		{
			IsSuccess = isSuccess;
			Record = historyRecord;
		}

		public bool IsSuccess { get; }

		public HistoryRecord Record { get; }
	}
}
