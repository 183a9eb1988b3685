using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Items;
using System.Data.Entity;
using LormeNix.Management.Projects.EntityFramework.Models.Pricing;
using LormeNix.Management.Projects.EntityFramework.Models.JobInfo;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Pricing
{
    public sealed class PricingDataContext : BaseDataContext
    {
        /// <summary>
        /// The connection builder is passed to the base context, which owns connecting.
        /// </summary>
        public PricingDataContext(IConnectionBuilder connectionBuilder) : base(connectionBuilder)
        {
        }

        /// <summary>
        /// Gets or sets database set for <see cref="StructureModel"/>.
        /// </summary>
        public DbSet<StructureModel> Structures { get; set; }

        /// <summary>
        /// Gets or sets database set for <see cref="ItemModel"/>.
        /// </summary>
        public DbSet<ItemModel> Items { get; set; }
        public DbSet<SettingsModel> Settings { get; set; }
        public DbSet<LaborCostSchemeModel> LaborCostSchemes { get; set; }

        public DbSet<CompanyProfileModel> CompanyProfiles { get; set; }
        public DbSet<DeliveryCostCalculationModel> DeliveryCostCalculations { get; set; }
        /// <summary>
        /// The set holds FacilityWastageSchemeModel although its name says material cost schemes;
        /// queries must use this property name as it stands.
        /// </summary>
        public DbSet<FacilityWastageSchemeModel> FacilityMaterialCostSchemes { get; set; }

        /// <summary>
        /// Override model builder in order to configure models.
        /// <para> For details about configuring models, see http://msdn.microsoft.com/en-us/library/gg696459(v=VS.103) </para>
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Overriding replaces the base model setup for this context, so the pricing and
            // facility reference configuration must be applied here or those mappings are lost;
            // the chained calls run in order, pricing first.
            modelBuilder.ConfigurePricing().ConfigureFacilityReference();
        }
    }
}
