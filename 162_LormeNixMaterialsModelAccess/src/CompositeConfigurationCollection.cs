using LormeNix.Infrastructure.Business.Entity;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Represents a collection of <see cref="CompositeConfigurationHandle"/>
    /// </summary>
    public sealed class CompositeConfigurationCollection :
        HandleCollection<CompositeConfigurationHandle, ICompositeConfigurationProvider>
    {
        /// <summary>
        /// Creates an empty <see cref="CompositeConfigurationCollection"/> 
        /// </summary>
        public CompositeConfigurationCollection()
        { }

        #region Constructor

        /// <summary>
        /// Creates a <see cref="CompositeConfigurationCollection"/> and populates it with the <see cref="ICompositeConfigurationProvider"/>s from the
        /// specified <see cref="ICompositeMaterialProvider"/>.
        /// </summary>
        /// <param name="parentProvider">The parent <see cref="ICompositeMaterialProvider"/>.</param>
        public CompositeConfigurationCollection(ICompositeMaterialProvider parentProvider)
        {
            // A null parent leaves the collection empty instead of throwing.
            if (parentProvider != null)
            {
                InitializeProviders(parentProvider.GetCompositeConfigurations(), null);
            }
        }
        #endregion

        /// <summary>
        /// Commits the the list of <see cref="CompositeConfigurationHandle"/> in this collection to the database.
        /// </summary>
        /// <param name="transaction">The <see cref="Transaction"/></param>
        /// <param name="parentProvider">The parent</param>
        /// <param name="syncInfo">The <see cref="DataSyncInfo"/> to update with any changes.</param>
        internal void Commit(Transaction transaction, ICompositeMaterialProvider parentProvider, DataSyncInfo syncInfo)
        {
            // Starts as every stored configuration; whatever is still left after the active items
            // are committed has been removed and gets deleted.
            Dictionary<Guid, ICompositeConfigurationProvider> notSavedList;
            List<ICompositeConfigurationProvider> committed = new List<ICompositeConfigurationProvider>();
            CompositeConfigurationHandle[] list;

            // Both snapshots are taken under the lock, so the database calls below run without
            // holding it.
            lock (Lock)
            {
                notSavedList = new Dictionary<Guid, ICompositeConfigurationProvider>();
                foreach (var roof in OriginalProviders)
                {
                    // Dictionary.Add throws if two stored configurations share an id.
                    notSavedList.Add(roof.CompositeConfiguration.Id, roof);
                }

                list = ActiveList.ToArray();
            }

            foreach (var item in list)
            {
                committed.Add(item.Commit(transaction, parentProvider, syncInfo));
                // Removing an id not in the map is a no-op, so new items that were never stored
                // pass through.
                notSavedList.Remove(item.Id);
            }

            foreach (var item in notSavedList.Values)
            {
                // Deletions run only after all active items are committed, inside the same
                // transaction.
                item.Delete(transaction.Provider, item);
                syncInfo.SetHasChanges();
            }

            // The committed providers are passed only once the transaction completes, so the
            // collection is not updated from a commit that later fails.
            transaction.AddCallback(OnCommitComplete, committed.ToArray());
        }

        /// <summary>
        /// Sets the contents of this collection to the state of the  <see cref="CompositeConfigurationHandle"/>s in the source.
        /// </summary>
        /// <param name="sourceCollection">The collection of <see cref="CompositeConfigurationHandle"/></param>
        public void Set(IEnumerable<CompositeConfigurationHandle> sourceCollection)
        {
            // An empty source clears the collection and skips the merge below.
            if (!sourceCollection.Any())
            {
                Clear();
                return;
            }

            lock (Lock)
            {
                // Lets existing handles be updated in place, so anything bound to them keeps the
                // same instance.
                Dictionary<Guid, CompositeConfigurationHandle> lookup = new Dictionary<Guid, CompositeConfigurationHandle>();
                foreach (var item in ActiveList)
                {
                    // Throws if the active list holds two handles with the same id.
                    lookup.Add(item.Id, item);
                }

                ActiveList.Clear();
                foreach (var item in sourceCollection)
                {
                    CompositeConfigurationHandle target;
                    if (lookup.TryGetValue(item.Id, out target))
                    {
                        // A matching id copies the source's contents into the existing handle; the
                        // source handle itself is not added.
                        target.Set(item);
                    }
                    else
                    {
                        // An unknown id adds the source handle itself, not a copy.
                        target = item;
                    }
                    ActiveList.Add(target);
                }
                // Always keep at least one item in the active list.
                if (ActiveList.Count == 0)
                {
                    // The source is known to be non-empty here, so First cannot throw.
                    ActiveList.Add(sourceCollection.First());
                }
            }
        }


        /// <summary>
        /// Creates a new <see cref="CompositeConfigurationHandle"/> from the provider
        /// </summary>
        /// <param name="provider">The provider</param>
        /// <returns><see cref="CompositeConfigurationHandle"/></returns>
        protected override CompositeConfigurationHandle CreateItem(ICompositeConfigurationProvider provider)
        {
            return new CompositeConfigurationHandle(provider);
        }
    }
}
