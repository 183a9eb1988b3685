/*
 * Entity Framework 6 context for the job-info area, exposing sets for employees, assigned
 * contacts, contact emails and phones, order transactions, purchase order numbers, structures and
 * structure pricing over a connection supplied through IConnectionBuilder to the base class.
 */
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.JobInfo;
using System.Data.Entity;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.JobInfo
{
    public sealed class JobInfoDataContext : BaseDataContext
    {
        public JobInfoDataContext(IConnectionBuilder connectionBuilder) : base(connectionBuilder) { }

        #region Properties
        public DbSet<ApplicationSelectionListModel> ApplicationSelectionLists { get; set; }
        public DbSet<AssignedContactModel> AssignedContacts { get; set; }
        public DbSet<EmailAddressModel> EmailAddresses { get; set; }
        public DbSet<EmployeeModel> Employees { get; set; }
        public DbSet<OrderTransactionModel> OrderTransactionJobInfo { get; set; }
        public DbSet<PhoneNumberModel> PhoneNumbers { get; set; }
        public DbSet<PurchaseOrderNumberModel> PurchaseOrderNumbers { get; set; }
        public DbSet<StructureModel> StructureJobInfo { get; set; }
        public DbSet<Models.Pricing.PricingModels.StructurePricingModel> StructurePricing { get; set; }
        #endregion

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // base.OnModelCreating is not called here, so ConfigurePricing is the only explicit
            // configuration added when EF builds this context's model, which it does once per
            // context type and then caches.
            modelBuilder.ConfigurePricing();
        }
    }
}
