/*
 * Holds the member handles of one composite material, loaded from the parent material provider.
 * Commit takes snapshots of the loaded providers and the active handles under Lock, then commits
 * each handle outside the lock. It does not delete anything: it returns the loaded providers whose
 * Id has no active handle, and the caller deletes them. Set merges another member list into this
 * one by Id and keeps the existing handle objects where the Ids match.
 */
using System;
using System.Collections.Generic;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class CompositeMemberCollection : HandleCollection<CompositeMemberHandle, ICompositeMemberProvider>
    {
        //*********************************************************************
        public CompositeMemberCollection() { }

        //*********************************************************************
        public CompositeMemberCollection( ICompositeMaterialProvider parentProvider )
        {
            // With no parent provider nothing is loaded and the collection starts empty.
            if (parentProvider != null)
            {
                // No after-load action is passed, so unlike the property type collection nothing
                // is selected after loading.
                InitializeProviders( parentProvider.GetCompositeMembers(), null );
            }
        }

        //*********************************************************************
        internal IEnumerable<ICompositeMemberProvider> Commit( Transaction transaction, ICompositeMaterialProvider parentProvider, DataSyncInfo syncInfo )
        {
            // Keyed by the stored member Id; two loaded providers with the same Id would make
            // Dictionary.Add throw ArgumentException.
            Dictionary<Guid, ICompositeMemberProvider> loadedProviders = new Dictionary<Guid, ICompositeMemberProvider>();
            List<ICompositeMemberProvider> committedProviders = new List<ICompositeMemberProvider>();
            CompositeMemberHandle[] memberHandles;

            lock (Lock)
            {
                foreach (ICompositeMemberProvider provider in OriginalProviders)
                {
                    loadedProviders.Add( provider.CompositeMember.Id, provider );
                }

                // Copying the active list lets the handle commits below run without holding Lock.
                memberHandles = ActiveList.ToArray();
            }

            foreach (CompositeMemberHandle handle in memberHandles)
            {
                committedProviders.Add( handle.Commit( transaction, parentProvider, syncInfo ) );
                // Removing an Id that was never loaded, such as a new member, does nothing; what
                // remains are members that were loaded but are no longer active.
                loadedProviders.Remove( handle.Id );
            }

            transaction.AddCallback( OnCommitComplete, committedProviders.ToArray() );

            // The caller must delete these providers; CompositeMaterialHandle does this after the
            // configurations are committed.
            return loadedProviders.Values;
        }

        //*********************************************************************
        public void Set( IEnumerable<CompositeMemberHandle> sourceCollection )
        {
            lock (Lock)
            {
                Dictionary<Guid, CompositeMemberHandle> map = new Dictionary<Guid, CompositeMemberHandle>();
                // Active handles are indexed by Id so matching source items update them in place;
                // duplicate active Ids throw ArgumentException.
                foreach (CompositeMemberHandle activeConfiguration in ActiveList)
                {
                    map.Add( activeConfiguration.Id, activeConfiguration );
                }

                // The result follows the source order, and active handles with no match in the
                // source are dropped. A source handle with an unknown Id is added as the same
                // object, so it is then held by both collections.
                ActiveList.Clear();
                foreach (CompositeMemberHandle sourceConfiguration in sourceCollection)
                {
                    CompositeMemberHandle handle;
                    if (map.TryGetValue( sourceConfiguration.Id, out handle ))
                    {
                        handle.Set( sourceConfiguration );
                    }
                    else
                    {
                        handle = sourceConfiguration;
                    }
                    ActiveList.Add( handle );
                }
            }
        }

        //*********************************************************************
        protected override CompositeMemberHandle CreateItem(ICompositeMemberProvider provider)
        {
            // The base collection calls this to wrap each loaded provider in a handle.
            return new CompositeMemberHandle( provider );
        }
    }
}
