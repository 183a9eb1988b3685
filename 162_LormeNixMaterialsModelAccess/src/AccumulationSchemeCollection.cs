/*
 * Commits the scheme list for a block. Each active scheme is committed in turn, and any scheme
 * whose provider was loaded at start but is no longer active is deleted and reported to the sync
 * info. All providers written are then handed to OnCommitComplete once the transaction completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class AccumulationSchemeCollection : SelectableHandleCollection<AccumulationSchemeHandle, IAccumulationSchemeProvider>
    {
        internal AccumulationSchemeCollection(IBlockProvider parentProvider)
        {
            if (parentProvider == null) return;

            InitializeProviders(parentProvider.GetAccumulationSchemes(null), () => Selected = ActiveList.FirstOrDefault());
        }

        internal void Commit(Transaction transaction, IBlockProvider parentProvider, DataSyncInfo syncInfo)
        {
            // Holds every originally loaded provider keyed by scheme id; Dictionary.Add throws if
            // two loaded providers share an id.
            var removed = new Dictionary<Guid, IAccumulationSchemeProvider>();
            var result = new List<IAccumulationSchemeProvider>();
            AccumulationSchemeHandle[] elements;
            lock (Lock)
            {
                // the remaining provider are `deleted` from the database.
                foreach (IAccumulationSchemeProvider provider in OriginalProviders)
                    removed.Add(provider.AccumulationScheme.Id, provider);
                // The active list is copied inside the lock, so the commits below, which run
                // outside it, use a fixed set of handles.
                elements = ActiveList.ToArray();
            }

            foreach (AccumulationSchemeHandle item in elements) 
            {
                result.Add(item.Commit(transaction, parentProvider, syncInfo));
                // A scheme that is still active leaves the delete set, even when its commit only
                // returns the existing provider.
                removed.Remove(item.Id);
            }

            foreach (IAccumulationSchemeProvider provider in removed.Values)
            {
                // Each deleted scheme's id is added to the sync info under the same key that
                // AccumulationSchemeHandle.Commit uses, before the row is deleted.
                syncInfo.AddValue(DataTransfer.MaterialAccumulationProviderId, provider.AccumulationScheme.Id.ToString());
                provider.Delete(transaction.Provider, provider);
            }
            // Only committed providers are passed to the callback; deleted ones are not.
            transaction.AddCallback<IAccumulationSchemeProvider[]>(OnCommitComplete, result.ToArray());
        }

        protected override AccumulationSchemeHandle CreateItem(IAccumulationSchemeProvider provider)
        {
            return new AccumulationSchemeHandle(provider);
        }
    }
}
