/*
 * Entity Framework context for the auditing database, exposing audit history records.
 * BaseDataContext receives the IConnectionBuilder, and AuditingRepository adds records here for
 * the unit of work to save.
 */
using System.Data.Entity;
using LormeNix.Management.Projects.EntityFramework.Models.Auditing;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Auditing
{
    public sealed class AuditingDataContext : BaseDataContext
    {
        /// <summary>
        /// Standard CTOR.
        /// </summary>
        /// <param name="connectionBuilder"></param>
        public AuditingDataContext(IConnectionBuilder connectionBuilder) : base(connectionBuilder)
        {
        }

        /// <summary>
        /// Plural DbSet
        /// </summary>
        public DbSet<AuditHistoryRecordsModel> AuditHistoryRecordsModels { get; set; }
    }
}
