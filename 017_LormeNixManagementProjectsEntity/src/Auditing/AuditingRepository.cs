using LormeNix.Management.Projects.EntityFramework.Models.Auditing;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Auditing
{
    /// <summary>
    /// Provides an object abstraction to database access for poco Auditing entity framework models.
    /// </summary>
    public sealed class AuditingRepository : BaseRepository<AuditingDataContext>, IAuditingRepository
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context">See <see cref="BaseRepository{TContext}(TContext)"/>.</param>
        public AuditingRepository(AuditingDataContext context) : base(context)
        {
        }

        /// <summary>
        /// Adds a new AuditHistory. Call <see cref="IUnitOfWork.Save" />.
        /// </summary>
        /// <param name="auditHistoryRecordsModel"></param>
        public void AddAuditHistoryRecordsModel(AuditHistoryRecordsModel auditHistoryRecordsModel)
        {
            // Only tracks the record as added; it is persisted when the owning unit of work saves.
            DataContext.AuditHistoryRecordsModels.Add(auditHistoryRecordsModel);
        }
    }
}
