using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Collections.Specialized;
using LormeNix.Materials.Model;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Encapsulates a list of <see cref="PartCodeItemHandle"/> objects.
    /// </summary>
    public sealed class PartCodeItemCollection : IEnumerable<PartCodeItemHandle>, INotifyCollectionChanged
    {
        private IPartCodeItemProvider[] _originalProviders;
        private readonly List<PartCodeItemHandle> _active;

        /// <summary>
        /// (read only) Gets the item count.
        /// </summary>
        public int Count { get { return _active.Count; } }

        /// <summary>
        /// (read only) Gets the item at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns><see cref="PartCodeItemHandle"/></returns>
        public PartCodeItemHandle this[int index]
        {
            get
            {
                return _active[index];
            }
        }

        /// <summary>
        /// Occurs when the collection changes.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="PartCodeItemCollection"/> class.
        /// </summary>
        /// <param name="parentProvider">The parent provider.</param>
        public PartCodeItemCollection(IPartCodeMaterialProvider parentProvider)
        {
            if (parentProvider == null)
            {
                // With no parent there are no originals, so a commit saves new entries but deletes
                // nothing.
                _originalProviders = new IPartCodeItemProvider[0];
                _active = new List<PartCodeItemHandle>();
            }
            else
            {
                var partCodeItems = parentProvider.GetPartCodeItems(null);
                _active = partCodeItems.Select((IPartCodeItemProvider provider) => { return new PartCodeItemHandle(provider); }).ToList();
                // The providers are kept apart from the handles so that Rollback and Commit can
                // compare against the loaded state.
                _originalProviders = partCodeItems.ToArray();
            }
        }

        /// <summary>
        /// Reset to original state.
        /// </summary>
        internal void Rollback()
        {
            _active.Clear();
            foreach (var provider in _originalProviders)
            {
                // Fresh handles are built here, so edits held in the previous handles are
                // discarded. No CollectionChanged event is raised.
                _active.Add(new PartCodeItemHandle(provider));
            }
        }

        /// <summary>
        /// Commits the transaction.
        /// </summary>
        /// <param name="transaction">The transaction.</param>
        /// <param name="parentProvider">The parent provider.</param>
        /// <param name="syncInfo">The sync information.</param>
        internal void Commit(Transaction transaction, IPartCodeMaterialProvider parentProvider, DataSyncInfo syncInfo)
        {
            var origs = new Dictionary<Guid, IPartCodeItemProvider>();
            foreach (var item in _originalProviders)
            {
                // Two originals with the same id make Dictionary.Add throw, which aborts the
                // commit.
                origs.Add(item.PartCodeItem.Id, item);
            }

            var items = new List<IPartCodeItemProvider>();

            foreach (var item in _active)
            {
                // A handle with no PartCodeValue is neither saved nor kept. Its id stays in origs,
                // so if it was an original it is deleted below.
                if (((PartCodeItemHandle)item).PartCodeValue == null)
                {
                    continue;
                }

                items.Add(((PartCodeItemHandle)item).Commit(transaction, parentProvider, syncInfo));

                // Removing the id of a newly added handle does nothing, because it was never in
                // origs.
                origs.Remove(((PartCodeItemHandle)item).Id);
            }

            // Any original whose id was not matched by a saved handle is deleted. This includes
            // entries removed or cleared from the list, and originals left with no PartCodeValue.
            // Each deletion flags the sync info as changed.
            foreach (IPartCodeItemProvider remaining in origs.Values)
            {
                remaining.Delete(transaction.Provider);
                syncInfo.SetHasChanges();
            }

            // The originals are replaced only when the transaction runs this callback. Until then,
            // Rollback still restores the list as it was before this commit. Only the entries
            // saved above become the new originals.
            transaction.AddCallback<IPartCodeItemProvider[]>(OnCommitComplete, items.ToArray());
        }

        /// <summary>
        /// Called when commit is complete.
        /// </summary>
        /// <param name="arg">The argument.</param>
        private void OnCommitComplete(IPartCodeItemProvider[] arg)
        {
            _originalProviders = arg;
        }

        /// <summary>
        /// Finds the specified item by its id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns><see cref="PartCodeItemHandle"/></returns>
        public PartCodeItemHandle Find(Guid id)
        {
            return _active.FirstOrDefault(item => item.Id == id);
        }

        /// <summary>
        /// Finds the specified item by its stock length.
        /// </summary>
        /// <param name="stockLength">The stock length.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns><see cref="PartCodeItemHandle"/></returns>
        public PartCodeItemHandle Find(StockLength stockLength, float tolerance)
        {
            // When several lengths fall within tolerance, the first one in list order wins.
            // Returns null if none match.
            return _active.FirstOrDefault(item => item.StockLength.IsMatch(stockLength, tolerance));
        }

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(PartCodeItemHandle item)
        {
            // Ids must be unique within the list. A duplicate throws and the list is left
            // unchanged.
            if (_active.Any(mc => mc.Id == item.Id))
            {
                throw new ArgumentException(string.Format("Item id {0} already exists.", item.Id));
            }

            _active.Add(item);
            if (CollectionChanged != null)
            {
                // Reset is raised rather than Add, so listeners must re-read the whole list.
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        /// <summary>
        /// Removes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Remove(PartCodeItemHandle item)
        {
            if (!_active.Any(mc => mc.Id == item.Id))
            {
                throw new ArgumentException(string.Format("Item id {0} stock length {1} does not exist.", item.Id, item.StockLength));
            }

            _active.Remove(item);
            if (CollectionChanged != null)
            {
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        /// <summary>
        /// Clears all items.
        /// </summary>
        public void Clear()
        {
            // Nothing is deleted from storage here. The deletions happen at Commit.
            _active.Clear();
            if (CollectionChanged != null)
            {
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1" /> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<PartCodeItemHandle> GetEnumerator()
        {
            return _active.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _active.GetEnumerator();
        }
    }
}
