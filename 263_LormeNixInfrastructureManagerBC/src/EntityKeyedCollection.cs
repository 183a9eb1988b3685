/*
 * A KeyedCollection of entities keyed by their Id, with UpdateItem to put a new instance in the
 * position of the item that has the same Id.
 */
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections.ObjectModel;

namespace LormeNix.Infrastructure.ManagerBC
{
    public class EntityKeyedCollection<TEntity> : KeyedCollection<Guid, TEntity> where TEntity : BaseEntity
    {
        protected override Guid GetKeyForItem(TEntity item)
        {
            return item.Id;
        }

        public void UpdateItem(TEntity item)
        {
            // An item whose Id is not present is ignored rather than added.
            if (Contains(item.Id))
            {
                int index = -1;
                // The position is found by scanning Items, and SetItem then replaces the entry in
                // place, so the order is kept.
                foreach (TEntity value in Items)
                {
                    if (value.Id == item.Id)
                    {
                        index = IndexOf(value);
                        break;
                    }
                }

                if (index != -1)
                {
                    this.SetItem(index, item);
                }
            }
        }
    }
}
