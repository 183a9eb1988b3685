/*
 * Declares one write operation taking an audit history record model; the contract offers no way to
 * read records back.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Auditing
{
	using LormeNix.Management.Projects.EntityFramework.Models.Auditing;

	public interface IAuditingRepository
	{
		void AddAuditHistoryRecordsModel(AuditHistoryRecordsModel auditHistoryRecordsModel);
	}
}
