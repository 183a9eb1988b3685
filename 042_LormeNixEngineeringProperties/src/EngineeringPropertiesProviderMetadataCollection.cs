/*
 * Keeps provider metadata entries in a list and refuses to add one that claims a design standard
 * already claimed by another entry. As a result, each standard resolves to at most one provider.
 * Lookups scan the list by design standard, and the non-generic ICollection members delegate to
 * the inner list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.EngineeringInterfaces;


namespace LormeNix.EngineeringProperties
{    
    public class EngineeringPropertiesProviderMetadataCollection : ICollection, IEnumerable, IEnumerable<EngineeringPropertiesProviderMetadata>
    {
        private readonly List<EngineeringPropertiesProviderMetadata> _metadata = new List<EngineeringPropertiesProviderMetadata>();

        #region Public Properties
        /// <summary>
        /// Returns the first entry that supports the standard, or null when none does; because Add
        /// rejects overlaps, there is never more than one match.
        /// </summary>
        public EngineeringPropertiesProviderMetadata this[DesignStandard designStandard]
        {
            get
            {
                return _metadata.FirstOrDefault(md => md.SupportsDesignStandard(designStandard));
            }
        }
        public IEnumerable<DesignStandard> SupportedDesignStandards
        {
            get
            {
                // Concatenates each entry's standards in list order; because Add rejects overlaps,
                // no standard appears twice.
                return _metadata.SelectMany(md => md.SupportedDesignStandards);
            }
        }
        public int Count
        {
            get
            {
                return _metadata.Count;
            }
        }
        bool ICollection.IsSynchronized
        {
            get
            {
                return ((ICollection) _metadata).IsSynchronized;
            }
        }
        object ICollection.SyncRoot
        {
            get
            {
                return ((ICollection) _metadata).SyncRoot;
            }
        }
        #endregion Public Properties
        #region Public Methods
        public bool SupportsDesignStandard(DesignStandard designStandard)
        {
            return _metadata.Any(md => md.SupportsDesignStandard(designStandard));
        }
        /// <summary>
        /// Returns false and leaves the collection unchanged if metadata shares any standard with
        /// an existing entry. Example: with an entry for UnitedStates and Canada already held,
        /// adding one for Canada and Australia returns false, while adding one for Australia alone
        /// returns true.
        /// </summary>
        public bool Add(EngineeringPropertiesProviderMetadata metadata)
        {
            foreach (DesignStandard standard in SupportedDesignStandards)
            {
                //there can only be 1 provider that supports a particular design standard, if there's more than 1 then this is
                //a programming issue therefore we can't go on.
                //It is up to the container to ensure that there are not multiple providers supporting the same data
                if (metadata.SupportsDesignStandard(standard))
                {
                    return false;
                }
            }

            _metadata.Add(metadata);
            return true;
        }
        /// <summary>
        /// Removal uses the list's equality test; once an entry is gone, its standards are free
        /// again for a later Add.
        /// </summary>
        public bool Remove(EngineeringPropertiesProviderMetadata metadata)
        {
            return _metadata.Remove(metadata);
        }
        public void Clear()
        {
            _metadata.Clear();
        }
        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection) _metadata).CopyTo(array, index);
        }
        public IEnumerator<EngineeringPropertiesProviderMetadata> GetEnumerator()
        {
            return _metadata.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion Public Methods
    }
}
