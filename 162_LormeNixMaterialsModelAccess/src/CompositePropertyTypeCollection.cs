/*
 * Holds the composite property type handles read from the data provider and selects the first
 * active one after loading. Commit takes snapshots of the loaded providers and active handles
 * under Lock, commits each handle, then deletes every loaded type that no longer has an active
 * handle. All of this runs in the given transaction, and no sync info is involved.
 */
using LormeNix.Materials.Common.Sync;
using System;
using System.Collections.Generic;
using LormeNix.Materials.Model;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class CompositePropertyTypeCollection : SelectableHandleCollection<CompositePropertyTypeHandle,
        ICompositePropertyTypeProvider>
    {
        //*********************************************************************
        public CompositePropertyTypeCollection( IDataProvider parentProvider )
        {
            if (parentProvider != null)
            {
                // The callback runs after loading and selects the first active handle, or null
                // when the list is empty.
                InitializeProviders( parentProvider.GetCompositePropertyTypes( null ),
                    ()=>Selected = ActiveList.FirstOrDefault() );
            }
        }

        //*********************************************************************
        internal void Commit(Transaction transaction, IDataProvider parentProvider )
        {
            Dictionary<Guid, ICompositePropertyTypeProvider> loadedProviders = new Dictionary<Guid, ICompositePropertyTypeProvider>();
            List<ICompositePropertyTypeProvider> committedProviders = new List<ICompositePropertyTypeProvider>();
            CompositePropertyTypeHandle[] contextHandles;
        
            lock (Lock)
            {
                foreach (ICompositePropertyTypeProvider provider in OriginalProviders)
                {
                    // Keyed by the stored type Id; a duplicate Id would make Dictionary.Add throw.
                    loadedProviders.Add( provider.CompositePropertyType.Id, provider );
                }

                // The snapshot lets the commits below run outside Lock.
                contextHandles = ActiveList.ToArray();
            }

            foreach (CompositePropertyTypeHandle handle in contextHandles)
            {
                committedProviders.Add( handle.Commit( transaction, parentProvider ) );
                if (loadedProviders.ContainsKey( handle.Id ))
                {
                    loadedProviders.Remove(handle.Id);
                }
            }

            // Unlike the member collection, this collection deletes orphaned types itself.
            // Example: types X and Y were loaded and only X is active, so Y is deleted.
            foreach (ICompositePropertyTypeProvider orphanProvider in loadedProviders.Values)
            {
                orphanProvider.Delete(transaction.Provider, orphanProvider);
            }

            // The callback gets every committed provider, in active-list order.
            transaction.AddCallback( OnCommitComplete, committedProviders.ToArray() );
        }

        protected override CompositePropertyTypeHandle CreateItem(ICompositePropertyTypeProvider provider)
        {
            return new CompositePropertyTypeHandle( provider );
        }
    }
}
