/*
 * Keeps an editable list of truss lumber default handles with an optional selection, alongside a
 * snapshot of the provider records it was loaded from. Callers change the list with Add, Remove
 * and Clear. Rollback rebuilds the list from the snapshot. Commit inserts or updates every listed
 * handle and deletes the snapshot records that are no longer listed; it swaps in the new snapshot
 * only when the transaction invokes its callback. Handles are matched by Id throughout, never by
 * reference.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

using LormeNix.Materials.Model;
using LormeNix.Materials.Common.Sync;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    ///  TrussLumberDefaultCollection represents a group of lumber default for trusses
    /// </summary>
    public sealed class TrussLumberDefaultCollection : IEnumerable<TrussLumberDefaultHandle>
    {
        /// <summary>
        /// The last persisted records. Commit compares against them to find deletions, and Rollback
        /// rebuilds from them. They are replaced only in OnCommitComplete.
        /// </summary>
        private ITrussLumberDefaultProvider[] _originalProviders;
        /// <summary>
        /// The working list that callers edit; Add refuses a handle whose Id is already here.
        /// </summary>
        private readonly List<TrussLumberDefaultHandle> _active;
        /// <summary>
        /// Null means nothing is selected; Remove, Clear and Rollback clear the selection or find
        /// it again.
        /// </summary>
        private TrussLumberDefaultHandle _selected;

        #region Properties

        public int Count
        {
            get
            {
                return _active.Count;
            }
        }

        #region Active

        /// <summary>
        /// Gets the indexer to the specified trussLumberDefault in the collection.
        /// </summary>
        /// <param name="index">Index to be trussLumberDefault.</param>
        /// <returns>The TrussLumberDefaultHandle.</returns>
        public TrussLumberDefaultHandle this[int index] => _active[index];

        #endregion

        #region Selected

        /// <summary>
        /// Gets or sets el selected.
        /// </summary>
        public TrussLumberDefaultHandle Selected
        {
            get
            {
                return _selected;
            }

            set
            {
                _selected = value;
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// TrsussLumberDefaultCollection constructor from trussLumberDefaults.
        /// </summary>
        public TrussLumberDefaultCollection(TrussLumberDefaultCollection src)
        {
            // Copies get fresh Ids and no provider, and the snapshot is empty. Committing this
            // copy therefore inserts every handle and deletes nothing, and Rollback leaves it
            // empty.
            _originalProviders = new ITrussLumberDefaultProvider[0];
            _active = src.Select(h => new TrussLumberDefaultHandle(h)).ToList();
            _selected = _active.FirstOrDefault();
        }

        /// <summary>
        /// TrussLumberDefaultCollection constructor from provider
        /// </summary>
        public TrussLumberDefaultCollection(IMaterialDefaultSchemeProvider parentProvider)
        {
            // A null provider gives an empty collection with nothing selected.
            if (parentProvider == null)
            {
                _originalProviders = new ITrussLumberDefaultProvider[0];
                _active = new List<TrussLumberDefaultHandle>();
                _selected = null;
                return;
            }

            // One provider sequence fills both the working list and the snapshot, so they start
            // with the same Ids.
            var providers = parentProvider.GetTrussLumberDefaults();
            _active = providers.Select(provider => new TrussLumberDefaultHandle(provider)).ToList();
            _originalProviders = providers.ToArray();
            // Selects the first default, or null when the provider returns none.
            _selected = _active.FirstOrDefault();
        }

        internal void Rollback()
        {
            // The selection is remembered by Id because the rebuilt handles are new objects;
            // Guid.Empty stands for no selection.
            var idSelected = _selected?.Id ?? Guid.Empty;
            _selected = null;
            _active.Clear();
            // Handles are recreated from the snapshot rather than rolled back in place, so handles
            // that callers held earlier are no longer in the list.
            foreach (var provider in _originalProviders)
            {
                _active.Add(new TrussLumberDefaultHandle(provider));
            }
            // If the selected handle was added after the last commit, its Id is not in the
            // snapshot and the selection stays null.
            if (idSelected != Guid.Empty)
                _selected = _active.FirstOrDefault(i => i.Id == idSelected);
        }

        internal void Commit(Transaction transaction, IMaterialDefaultSchemeProvider parentProvider, DataSyncInfo syncInfo)
        {
            // Dictionary.Add throws if two snapshot records share an Id.
            var existing = new Dictionary<Guid, ITrussLumberDefaultProvider>();
            foreach (var provider in _originalProviders)
            {
                existing.Add(provider.TrussLumberDefault.Id, provider);
            }
            var providers = new List<ITrussLumberDefaultProvider>();
            // Each handle commits itself and returns its provider, and removing its Id leaves only
            // the records dropped from the list. Example: with snapshot A,B and list A,C, A is
            // committed, C is inserted and B is deleted.
            foreach (var current in _active)
            {
                providers.Add(current.Commit(transaction, parentProvider, syncInfo));
                existing.Remove(current.Id);
            }

            // Any records left over were removed from the list since the last commit, so they are
            // deleted and the sync info is flagged.
            foreach (var provider in existing.Values)
            {
                provider.Delete(transaction.Provider, provider);
                syncInfo.SetHasChanges();
            }
            // The snapshot changes only when the transaction invokes this callback; until then,
            // Rollback still restores the state from before the commit.
            transaction.AddCallback(OnCommitComplete, providers.ToArray());
        }

        private void OnCommitComplete(ITrussLumberDefaultProvider[] arg)
        {
            _originalProviders = arg;
        }

        #region Navigation

        /// <summary>
        /// Throws ArgumentException for an Id already in the list. The selection is left unchanged.
        /// </summary>
        public void Add(TrussLumberDefaultHandle item)
        {
            if (_active.Any(mc => mc.Id == item.Id))
                throw new ArgumentException($"Item id {item.Id} already exists.");

            _active.Add(item);
        }

        /// <summary>
        /// Items are added one at a time, so a duplicate partway through throws with the earlier
        /// items already added.
        /// </summary>
        public void AddRange(IEnumerable<TrussLumberDefaultHandle> items)
        {
            foreach (var tld in items)
            {
                Add(tld);
            }
        }

        /// <summary>
        /// Throws when no listed handle has this Id. List.Remove uses the Id-based Equals, so a
        /// different instance with the same Id is also removed.
        /// </summary>
        public void Remove(TrussLumberDefaultHandle item)
        {
            if (!_active.Any(a => a.Id == item.Id))
                throw new ArgumentException($"Item id {item.Id} name {item.TrussTypeID} does not exist.");
            if (_selected?.Id == item.Id)
                _selected = null;
            _active.Remove(item);
        }

        /// <summary>
        /// The snapshot is kept, so the next Commit deletes every persisted record.
        /// </summary>
        public void Clear()
        {
            _selected = null;
            _active.Clear();
        }

        #endregion

        public IEnumerator<TrussLumberDefaultHandle> GetEnumerator()
        {
            return _active.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _active.GetEnumerator();
        }

        /// <summary>
        /// Compares the truss type ids in the list with the given set, ignoring order and
        /// duplicates: types T1,T1,T2 match {T1,T2}. A null set makes SetEquals throw.
        /// </summary>
        public bool IsMatch(HashSet<Guid> idTrussTypes)
        {
            var hashSet = new HashSet<Guid>(this.Select(t => t.TrussTypeID));
            return hashSet.SetEquals(idTrussTypes);
        }
    }
}
