using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Working set of substitution group handles, kept next to the providers last loaded or
    /// committed so edits can be rolled back or saved.
    /// </summary>
    public sealed class SubstitutionGroupCollection : IEnumerable<SubstitutionGroupHandle>
    {
        #region Fields

        /// <summary>
        /// Not readonly because a completed commit replaces it with the freshly committed
        /// providers.
        /// </summary>
        ISubstitutionGroupProvider[] _originalProviders;
        readonly List<SubstitutionGroupHandle> _active;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the currently selected substitution group. 
        /// </summary>
        public SubstitutionGroupHandle Selected
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        public int Count
        {
            get { return _active.Count; }
        }

        /// <summary>
        /// Indexer that returns an item at a specific index.
        /// </summary>
        /// <param name="index">Zero based index to requested item.</param>
        /// <returns>The item at the specified index.</returns>
        public SubstitutionGroupHandle this[int index]
        {
            get { return _active[index]; }
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parentProvider">An <see cref="IBlockProvider"/> instance</param>
        internal SubstitutionGroupCollection(IBlockProvider parentProvider)
        {
            // With no parent provider the collection starts empty and has nothing to roll back to.
            if (parentProvider == null)
            {
                _originalProviders = new ISubstitutionGroupProvider[0];
                _active = new List<SubstitutionGroupHandle>();
                Selected = null;
                return;
            }
            // The providers are captured as an array, after building the handles, so rollback
            // rebuilds from the same provider instances.
            var providers = parentProvider.GetSubstitutionGroups(null);
            _active = providers.Select(provider => new SubstitutionGroupHandle(provider)).ToList();
            _originalProviders = providers.ToArray();
            // The first group is selected by default; an empty list leaves the selection null.
            Selected = _active.FirstOrDefault();
        }

        /// <summary>
        /// Restores collection to original values. 
        /// </summary>
        internal void Rollback()
        {
            // Only the id of the selection is kept, because rollback replaces every handle with a
            // new instance.
            Guid idSelected = Selected != null ? Selected.Id : Guid.Empty;
            Selected = null;
            _active.Clear();
            foreach (var provider in _originalProviders)
            {
                _active.Add(new SubstitutionGroupHandle(provider));
            }
            if (idSelected != Guid.Empty)
            {
                // If the selected group was added after loading it is gone after rollback and the
                // selection stays null.
                Selected = _active.FirstOrDefault(i => i.Id == idSelected);
            }
        }

        /// <summary>
        /// Commits changes to disk.
        /// </summary>
        /// <param name="transaction">An instance of <see cref="Transaction"/>.</param>
        /// <param name="parentProvider">An instance of <see cref="IBlockProvider"/>.</param>
        /// <param name="syncInfo">An instance of <see cref="DataSyncInfo"/>.</param>
        internal void Commit(Transaction transaction, IBlockProvider parentProvider, DataSyncInfo syncInfo)
        {
            // Tracks the original groups by id; any left over after walking the active list were
            // removed, which is refused. A duplicate id among the originals throws here.
            Dictionary<Guid, ISubstitutionGroupProvider> dict = new Dictionary<Guid, ISubstitutionGroupProvider>();
            foreach (var provider in _originalProviders)
                dict.Add(provider.SubstitutionGroup.Id, provider);

            List<ISubstitutionGroupProvider> list = new List<ISubstitutionGroupProvider>();
            foreach (SubstitutionGroupHandle handle in _active)
            {
                // Each handle commits in list order; a handle created without a provider throws,
                // so new groups cannot be saved through this path.
                list.Add(handle.Commit(transaction, parentProvider, syncInfo));
                dict.Remove(handle.Id);
            }
            if (dict.Values.Any())
                throw new ApplicationException("Program Error: cannot remove substitution groups");
            // The original providers are replaced only once the transaction completes, so a failed
            // transaction leaves rollback pointing at the previous state.
            transaction.AddCallback(OnCommitComplete, list.ToArray());
        }

        void OnCommitComplete(ISubstitutionGroupProvider[] arg)
        {
            _originalProviders = arg;
        }

        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        /// <param name="item"></param>
        public void Add(SubstitutionGroupHandle item)
        {
            // Ids must be unique within the collection; a duplicate throws and leaves the
            // collection unchanged.
            if (_active.Any(mc => mc.Id == item.Id))
                throw new ArgumentException(string.Format("Item id {0} already exists.", item.Id));
            _active.Add(item);
        }

        /// <summary>
        /// Adds a range of items to the collection.
        /// </summary>
        /// <param name="items">An enumeration of items.</param>
        /// <exception cref="ArgumentException">
        /// When an item that is added to the collection already exists.
        /// </exception>
        public void AddRange(IEnumerable<SubstitutionGroupHandle> items)
        {
            // Items are added one by one, so a duplicate part-way through leaves the earlier items
            // added.
            foreach (var item in items)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        public void RemoveAll()
        {
            // Clearing without restoring makes a later commit throw, because all original groups
            // then count as removed.
            Selected = null;
            _active.Clear();
        }

        /// <summary>
        /// Finds an item in the collection with a specific substitution group id.
        /// </summary>
        /// <param name="id">The substitution group id to search for.</param>
        /// <returns>An instance of SubstitutionGroupHandle; otherwise null</returns>
        public SubstitutionGroupHandle Find(Guid id)
        {
            return _active.FirstOrDefault(a => a.Id == id);
        }

        #region Implementation of IEnumerable

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A System.Collections.Generic.IEnumerator&lt;T&gt; 
        /// that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<SubstitutionGroupHandle> GetEnumerator()
        {
            return _active.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An IEnumerator object that can be used 
        /// to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _active.GetEnumerator();
        }

        #endregion
    }
}
