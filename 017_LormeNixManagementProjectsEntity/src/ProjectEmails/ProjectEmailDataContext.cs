/*
 * Entity Framework context for project email work, with sets for addresses, messages, read
 * receipts, order transactions, projects and structures, and a connection built from the builder
 * handed to the base context.
 */
using System.Data.Entity;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Configurations;
using LormeNix.Management.Projects.EntityFramework.Models.JobInfo;
using LormeNix.Management.Projects.EntityFramework.Models.ProjectEmails;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.ProjectEmails
{
    public sealed class ProjectEmailDataContext : BaseDataContext
    {
        public ProjectEmailDataContext(IConnectionBuilder connectionBuilder) : base(connectionBuilder)
        {
        }

        public DbSet<EmailAddressModel> EmailAddresses { get; set; }

        public DbSet<ProjectEmailMessage> Messages { get; set; }

        public DbSet<OrderTransactionModel> OrderTransactions { get; set; }

        public DbSet<ProjectModel> Projects { get; set; }

        public DbSet<ReadReceipt> ReadReceipts { get; set; }

        public DbSet<StructureModel> Structures { get; set; }

        /// <summary>
        /// Only the pricing configuration extension is applied to the model; base.OnModelCreating
        /// is not called here.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.ConfigurePricing();
        }
    }
}
