using System.Data.Entity;
using LormeNix.Management.Projects.EntityFramework.Models.Items;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Items
{
    /// <summary>
    /// Context of the item unit of work: a structure's items with their pricings, pieces and
    /// components, and the seal groups' items that carry their seal information.
    /// </summary>
    public sealed class ItemDataContext : BaseDataContext
    {
        public ItemDataContext(IConnectionBuilder connectionBuilder) : base(connectionBuilder)
        {
        }

        public DbSet<ItemModel> Items { get; set; }

        public DbSet<SealGroupItemModel> SealGroupItems { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Item pricings are one table told apart by OwnerType, as in the other item contexts.
            modelBuilder.ConfigurePricing();
        }
    }
}
