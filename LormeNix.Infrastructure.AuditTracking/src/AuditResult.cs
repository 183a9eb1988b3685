using LormeNix.Infrastructure.BusinessEntities.AuditTracking;

namespace LormeNix.Infrastructure.AuditTracking
{
	/// <summary>
	/// The outcome of auditing a change: whether it succeeded, and the history record written, if any.
	/// </summary>
	public class AuditResult : System.IDisposable
	{
		public AuditResult(bool isSuccess, HistoryRecord historyRecord = null)
		{
			IsSuccess = isSuccess;
			Record = historyRecord;
		}

		/// <summary>
		/// Nothing was audited (no audit manager, or nothing to audit): a success with no record.
		/// </summary>
		public static AuditResult None { get; } = new AuditResult(true);

		public bool IsSuccess { get; }

		public HistoryRecord Record { get; private set; }

		/// <summary>Drops the result's record: a caller that keeps it reads it before disposing the result.</summary>
		public void Dispose()
		{
			Record = null;
		}
	}
}
