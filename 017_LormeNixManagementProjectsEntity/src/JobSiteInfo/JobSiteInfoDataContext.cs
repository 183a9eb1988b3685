/*
 * Entity Framework 6 context for the job-site area, exposing sets for order transactions, postal
 * addresses, sales delivery areas, sites and structures over a connection supplied through
 * IConnectionBuilder.
 */
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo;
using System.Data.Entity;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.JobSiteInfo
{
    public sealed class JobSiteInfoDataContext : BaseDataContext
    {
        public JobSiteInfoDataContext(IConnectionBuilder connectionBuilder) : base(connectionBuilder) { }

        #region Properties
        public DbSet<OrderTransactionModel> OrderTransactions { get; set; }
        public DbSet<PostalAddressModel> PostalAddresses { get; set; }
        public DbSet<SalesDeliveryAreaModel> SalesDeliveryAreas { get; set; }
        public DbSet<SiteModel> Sites { get; set; }
        public DbSet<StructureModel> Structures { get; set; }
        #endregion

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // As in the job-info context, base.OnModelCreating is not called, so ConfigurePricing
            // supplies the only explicit model configuration.
            modelBuilder.ConfigurePricing();
        }
    }
}
