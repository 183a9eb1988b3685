/*
 * Keeps an editable set of material symbol handles, keyed by material entity id, next to the
 * providers the set was loaded from. Add, Remove and RemoveAll change only the in-memory
 * dictionary, and nothing reaches storage until Commit. Commit commits every active handle,
 * deletes each original provider whose key no active handle carries, and registers a transaction
 * callback that makes the committed providers the new baseline. Rollback rebuilds the handles from
 * that baseline, and GetChanges and ApplyChanges carry new or altered symbols from one collection
 * to another by material id.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class MaterialSymbolCollection : HandleBase
    {
        /// <summary>
        /// Baseline of stored providers: Commit compares against it to find deletions and Rollback
        /// restores from it, so it changes only when the commit callback runs.
        /// </summary>
        private IMaterialSymbolProvider[] _originalProviders;
        private readonly Dictionary<System.Guid, MaterialSymbolHandle> _active;

        public MaterialSymbolCollection(IMaterialSymbolListProvider parentProvider)
        {
            // Without a parent provider the collection starts empty, so a later Commit has no
            // originals to delete.
            if (parentProvider == null)
            {
                _originalProviders = new IMaterialSymbolProvider[0];
                _active = new Dictionary<System.Guid, MaterialSymbolHandle>();
            }
            else
            {
                _originalProviders = parentProvider.GetMaterialSymbols().ToArray();
                // ToDictionary throws if two loaded providers share a material entity id, so each
                // material holds at most one symbol here.
                _active = _originalProviders.Select(provider => new MaterialSymbolHandle(provider))
                                            .ToDictionary(s => s.Key.MaterialKey.EntityID, s => s);
            }
        }

        internal void Commit(Transaction transaction, IMaterialSymbolListProvider parentProvider, DataSyncInfo syncInfo)
        {
            // Every original starts out marked for deletion, and each handle still active strikes
            // its key out below; Dictionary.Add throws if two originals share a key.
            Dictionary<MaterialSymbolKey, IMaterialSymbolProvider> deleteProviders = new Dictionary<MaterialSymbolKey, IMaterialSymbolProvider>();
            foreach (IMaterialSymbolProvider provider in _originalProviders)
            {
                deleteProviders.Add(provider.MaterialSymbol.Key, provider);
            }

            List<IMaterialSymbolProvider> commitedList = new List<IMaterialSymbolProvider>();
            foreach (MaterialSymbolHandle handle in _active.Values)
            {
                // Each handle returns its provider (updated, inserted or unchanged), and this list
                // becomes the next baseline.
                commitedList.Add(handle.Commit(transaction, parentProvider, syncInfo));
                deleteProviders.Remove(handle.Key);
            }

            foreach (IMaterialSymbolProvider provider in deleteProviders.Values)
            {
                syncInfo.SetHasChanges();
                provider.Delete(transaction.Provider, provider);
            }

            // Until the transaction invokes this callback, _originalProviders still holds the
            // pre-commit list, so a Rollback in between restores the old symbols.
            transaction.AddCallback<IMaterialSymbolProvider[]>(OnCommitComplete, commitedList.ToArray());
        }

        /// <summary>
        /// Only handles whose GetChanges returns a symbol are collected, meaning altered ones and
        /// ones with no provider yet, so an empty dictionary means there are no pending edits.
        /// </summary>
        internal Dictionary<System.Guid, MaterialSymbol> GetChanges()
        {
            Dictionary<System.Guid, MaterialSymbol> changedSymbols = new Dictionary<System.Guid, MaterialSymbol>();
            foreach (KeyValuePair<System.Guid, MaterialSymbolHandle> keyValuePair in _active)
            {
                MaterialSymbol symbol = keyValuePair.Value.GetChanges();
                if (symbol != null)
                    changedSymbols.Add(keyValuePair.Key, symbol);
            }

            return changedSymbols;
        }

        internal void ApplyChanges(Dictionary<System.Guid, MaterialSymbol> changedSymbols, System.Guid blockId)
        {
            foreach (KeyValuePair<System.Guid, MaterialSymbol> keyValuePair in changedSymbols)
            {
                // An existing handle takes the values and is marked altered so its next Commit
                // updates storage; otherwise a new handle is built for this collection's block,
                // keeping the source's material key and display index, and it is inserted on
                // commit.
                MaterialSymbolHandle matSymbolHandle = Find(keyValuePair.Key);
                if (matSymbolHandle != null)
                {
                    matSymbolHandle.Set(keyValuePair.Value);
                    matSymbolHandle.Altered = true;
                }
                else
                {
                    matSymbolHandle = new MaterialSymbolHandle(new MaterialSymbolKey(keyValuePair.Value.Key.MaterialKey, blockId, keyValuePair.Value.Key.DisplayIndex));
                    matSymbolHandle.Set(keyValuePair.Value);
                    Add(matSymbolHandle);
                }
            }
        }

        /// <summary>
        /// Returns null when no handle is held for the id.
        /// </summary>
        public MaterialSymbolHandle Find(System.Guid materialId)
        {
            MaterialSymbolHandle symbol;
            _active.TryGetValue(materialId, out symbol);

            return symbol;
        }

        public void Add(MaterialSymbolHandle materialSymbol)
        {
            // Indexer assignment replaces any handle already held for the same material instead of
            // throwing.
            _active[materialSymbol.Key.MaterialKey.EntityID] = materialSymbol;
        }

        public void Remove(System.Guid materialId)
        {
            _active.Remove(materialId);
        }

        public void RemoveAll()
        {
            _active.Clear();
        }

        public IEnumerator<MaterialSymbolHandle> GetEnumerator()
        {
            return _active.Values.GetEnumerator();
        }

        /// <summary>
        /// Builds new handle objects from the baseline, so handles obtained earlier are no longer
        /// in the collection and their edits are dropped.
        /// </summary>
        internal void Rollback()
        {
            _active.Clear();
            foreach (IMaterialSymbolProvider originalProvider in _originalProviders)
            {
                _active.Add(originalProvider.MaterialSymbol.Key.MaterialKey.EntityID, new MaterialSymbolHandle(originalProvider));
            }
        }

        private void OnCommitComplete(IMaterialSymbolProvider[] arg)
        {
            _originalProviders = arg;
        }
    }
}
