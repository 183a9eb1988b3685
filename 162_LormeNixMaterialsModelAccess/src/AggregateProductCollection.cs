using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessInterfaces.Enums;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// This class is used to maintain a collection of <see cref="AggregateProductHandle" />.
    /// </summary>
    public sealed class AggregateProductCollection : HandleCollection<AggregateProductHandle, IAggregateProductProvider>
    {
        public AggregateProductCollection(IMaterialCategoryProvider parentProvider)
        {
            if(null != parentProvider)
                InitializeProviders(parentProvider.GetAggregateProducts(null), null);
        }

        /// <summary>
        /// Commit changes to the database.
        /// </summary>
        /// <param name="parentProvider">The parent data.</param>
        internal void Commit(Transaction transaction, IMaterialCategoryProvider parentProvider, DataSyncInfo syncInfo)
        {
            var removed = new Dictionary<Guid, IAggregateProductProvider>();
            var result = new List<IAggregateProductProvider>();
            AggregateProductHandle[] elements;
            lock (Lock)
            {
                foreach (IAggregateProductProvider provider in OriginalProviders)
                    removed.Add(provider.AggregateProduct.Id, provider);
                elements = ActiveList.ToArray();
            }

            foreach (AggregateProductHandle item in elements) 
            {
                result.Add(item.Commit(transaction, parentProvider, syncInfo));
                removed.Remove(item.Id);
            }

            // Stored aggregates are never deleted, only marked obsolete, so one still missing at
            // this point is a program error.
            if (removed.Values.Any())
                throw new ApplicationException("Program Error: aggregates cannot be deleted.");

            transaction.AddCallback<IAggregateProductProvider[]>(OnCommitComplete, result.ToArray());
       }

        /// <summary>
        /// An aggregate that is already stored is kept in the list and marked obsolete; one that
        /// was never stored is removed outright.
        /// </summary>
        protected override bool DoRemove(AggregateProductHandle item)
        {
            // if the aggregate provider exists, marked it as IsObsolete = true
            if (OriginalProviders.Any(p => p.AggregateProduct.Id == item.Id))
            {
                item.IsObsolete = true;
                return true;
            }
            return base.DoRemove(item);
        }

        /// <summary>
        /// Remove item.
        /// </summary>
        /// <param name="item">The item to remove; should not be null.</param>
        /// <param name="inventory">The inventory this aggregate belongs to.</param>
        public void Remove(AggregateProductHandle item, MaterialCategoryInventoryHandle inventory)
        {
            // The aggregate is taken out of the inventory before it is removed from the
            // collection.
            inventory[item.Id] = false;
            Remove(item);
        }

        protected override AggregateProductHandle CreateItem(IAggregateProductProvider provider)
        {
            return new AggregateProductHandle(provider);
        }
    }
}
