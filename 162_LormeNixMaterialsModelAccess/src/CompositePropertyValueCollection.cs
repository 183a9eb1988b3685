/*
 * Holds the property values of one composite material, with at most one value per property type, a
 * rule DoAdd enforces. Values are found by property type id or by field name. Commit commits each
 * active value, deletes every loaded value that no longer has an active handle, and marks the sync
 * info once per deletion. Set merges another collection by property type id and keeps matching
 * handles in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    public class CompositePropertyValueCollection : HandleCollection<CompositePropertyValueHandle, ICompositePropertyValueProvider>
    {
        //*********************************************************************
        public CompositePropertyValueCollection() { }

        //*********************************************************************
        public CompositePropertyValueCollection( ICompositeMaterialProvider parentProvider )
        {
            // With no parent provider nothing is loaded and the collection starts empty.
            if (parentProvider != null)
            {
                InitializeProviders( parentProvider.GetCompositePropertyValues(), null );
            }
        }

        //*********************************************************************
        internal void Commit( Transaction transaction, ICompositeMaterialProvider parentProvider, DataSyncInfo syncInfo)
        {
            Dictionary<Guid, ICompositePropertyValueProvider> loadedProviders = new Dictionary<Guid, ICompositePropertyValueProvider>();
            List<ICompositePropertyValueProvider> committedProviders = new List<ICompositePropertyValueProvider>();
            CompositePropertyValueHandle[] valueHandles;

            lock (Lock)
            {
                foreach (ICompositePropertyValueProvider provider in OriginalProviders)
                {
                    // Loaded providers are keyed by the stored value Id, and the loop below
                    // removes entries by handle Id.
                    loadedProviders.Add( provider.CompositePropertyValue.Id, provider );
                }

                // The snapshot lets the handle commits run outside Lock.
                valueHandles = ActiveList.ToArray();
            }

            foreach (CompositePropertyValueHandle handle in valueHandles)
            {
                committedProviders.Add( handle.Commit( transaction, parentProvider, syncInfo ) );
                // Removing an Id that was never loaded does nothing; what remains are loaded
                // values with no active handle.
                loadedProviders.Remove( handle.Id );
            }

            foreach (ICompositePropertyValueProvider orphanProvider in loadedProviders.Values)
            {
                orphanProvider.Delete(transaction.Provider, orphanProvider);
                // Each deletion marks the sync info as changed.
                syncInfo.SetHasChanges();
            }

            transaction.AddCallback( OnCommitComplete, committedProviders.ToArray() );
        }

        //*********************************************************************
        protected override CompositePropertyValueHandle DoFind( Guid idCompositePropertyType )
        {
            // The argument is a property type id, not a handle Id; null comes back when no value
            // has that type.
            return ActiveList.FirstOrDefault(h => h.CompositePropertyTypeId == idCompositePropertyType);
        }

        //*********************************************************************
        public CompositePropertyValueHandle Find( string fieldName )
        {
            lock (Lock)
            {
                // Takes Lock for the search and returns null when no value has that field name.
                return ActiveList.FirstOrDefault(h => h.FieldName == fieldName); 
            }
        }

        //*********************************************************************
        protected override void DoAdd(CompositePropertyValueHandle item )
        {
            // Example: adding a second value for a type that already has one throws
            // ArgumentException, even if it is a different handle object.
            if (ActiveList.Any(mc => mc.CompositePropertyTypeId == item.CompositePropertyTypeId ))
            {
                throw new ArgumentException( String.Format( "Item id {0} already exists.", item.CompositePropertyTypeId ) );
            }
            ActiveList.Add( item );
        }

        //*********************************************************************
        protected override bool DoRemove(CompositePropertyValueHandle item )
        {
            // The check matches by type, but the removal below is by the item itself, so a
            // different handle of the same type passes the check yet Remove returns false.
            if (!ActiveList.Any(mc => mc.CompositePropertyTypeId == item.CompositePropertyTypeId ))
            {
                throw new ArgumentException( String.Format( "Item id {0} field name {1} does not exist.", item.CompositePropertyTypeId, item.FieldName ) );
            }
            return ActiveList.Remove( item );

        }

        //*********************************************************************
        public void Set( IEnumerable<CompositePropertyValueHandle> sourceCollection )
        {
            lock (Lock)
            {
                Dictionary<Guid, CompositePropertyValueHandle> map = new Dictionary<Guid, CompositePropertyValueHandle>();
                foreach (CompositePropertyValueHandle activeProperty in ActiveList)
                {
                    // Indexed by property type id, so a source value updates the existing value of
                    // the same type; duplicate types in the active list throw ArgumentException.
                    map.Add( activeProperty.CompositePropertyTypeId, activeProperty );
                }

                // The result follows the source order; values whose type is missing from the
                // source are dropped, and unmatched source handles are added as the same objects.
                ActiveList.Clear();
                foreach (CompositePropertyValueHandle sourceProperty in sourceCollection)
                {
                    CompositePropertyValueHandle handle;
                    if (map.TryGetValue( sourceProperty.CompositePropertyTypeId, out handle ))
                    {
                        handle.Set( sourceProperty );
                    }
                    else
                    {
                        handle = sourceProperty;
                    }
                    ActiveList.Add( handle );
                }
            }
        }

        //*********************************************************************
        protected override CompositePropertyValueHandle CreateItem(ICompositePropertyValueProvider provider)
        {
            return new CompositePropertyValueHandle( provider );
        }
    }
}
