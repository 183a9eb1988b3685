/*
 * Bundles an item repository with the item data context, so callers can reach item reads through a
 * unit of work.
 */
using Unity;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Items
{
    public sealed class ItemUnitOfWork : BaseUnitOfWork<ItemDataContext>
    {
        /// <summary>
        /// Unity picks this constructor; the internal one takes any repository and gives the base
        /// no context.
        /// </summary>
        [InjectionConstructor]
        public ItemUnitOfWork(ItemDataContext context) : base(context)
        {
            ItemRepository = new ItemRepository(context);
        }

        internal ItemUnitOfWork(IItemRepository itemRepository) : base()
        {
            ItemRepository = itemRepository;
        }

        public IItemRepository ItemRepository { get; }

        public override void SaveChanges()
        {
        }
    }
}
