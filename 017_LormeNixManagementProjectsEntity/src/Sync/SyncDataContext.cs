/*
 * Context for sync lookups. It exposes only the Structures set and builds its model from the
 * shared ConfigurePricing setup.
 */
using System.Data.Entity;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Tracking;
using OrderTransactionModel = LormeNix.Management.Projects.EntityFramework.Models.OrderTransactionModel;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Sync
{
    public class SyncDataContext : BaseDataContext
    {
        public SyncDataContext(IConnectionBuilder connectionBuilder)
            : base(connectionBuilder)
        {
        }

        #region Tables
        
        public DbSet<StructureModel> Structures { get; set; }

        #endregion

        #region Methods

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Only Structures has a set here. SyncRepository reaches order transactions, projects
            // and facilities through navigation includes from it.
            modelBuilder.ConfigurePricing();
        }

        #endregion
    }
}
