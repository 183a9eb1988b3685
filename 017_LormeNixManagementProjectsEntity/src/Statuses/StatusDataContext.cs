/*
 * Read-only context for order transactions and statuses that builds its model from the shared
 * ConfigurePricing setup.
 */
using System.Data.Entity;
using LormeNix.Management.Projects.EntityFramework.Models;
using StatusModel = LormeNix.Management.Projects.EntityFramework.Models.Transactions.StatusModel;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Statuses
{
    public sealed class StatusDataContext : BaseDataContext
    {
        public StatusDataContext(IConnectionBuilder connectionBuilder) : base(connectionBuilder)
        { }

        #region Properties
        /// <summary>
        /// Set to true so that the base context treats this context as read-only.
        /// </summary>
        protected override bool IsReadOnly => true;

        #endregion Properties

        #region Tables

        public DbSet<OrderTransactionModel> OrderTransactions { get; set; }
        public DbSet<StatusModel> Statuses { get; set; }

        #endregion Tables

        #region Methods
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Mappings for OrderTransactionModel and the aliased StatusModel come from this shared
            // configuration.
            modelBuilder.ConfigurePricing();
        }

        #endregion Methods
    }
}
