/*
 * Represents one named symbol list, identified by block id and display index and read from a list
 * provider. Its symbol collection is created on first access to the MaterialSymbolCollection
 * property, so a list that is never touched never loads its symbols. Update, RemoveAll, GetChanges
 * and ApplyChanges go through that property and therefore load the collection. Rollback and Commit
 * check the field instead and skip a list whose collection was never loaded.
 */
using System;
using System.Collections.Generic;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class MaterialSymbolListHandle : HandleBase
    {
        private IMaterialSymbolListProvider _provider;
        
        private readonly System.Guid _blockId;
        public System.Guid BlockId
        {
            get { return _blockId; }
        }

        private readonly byte _displayIndex;
        public byte DisplayIndex
        {
            get { return _displayIndex; }
        }

        private readonly string _name;
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Lazily created from the list provider, and the same collection is returned on every
        /// later access.
        /// </summary>
        private MaterialSymbolCollection _materialSymbolCollection;
        public MaterialSymbolCollection MaterialSymbolCollection
        {
            get
            {
                if (_materialSymbolCollection == null)
                {
                    _materialSymbolCollection = new MaterialSymbolCollection(_provider);
                }
                
                return _materialSymbolCollection;
            }
        }

        internal MaterialSymbolListHandle(IMaterialSymbolListProvider provider)
        {
            _provider = provider;
            MaterialSymbolList materialSymbolLst = _provider.MaterialSymbolList;
            _blockId = materialSymbolLst.BlockId;
            _displayIndex = materialSymbolLst.DisplayIndex;
            _name = materialSymbolLst.Name;
        }

        /// <summary>
        /// A null symbol removes the entry for materialId; otherwise the handle is stored under its
        /// own key's entity id, not under materialId.
        /// </summary>
        public void Update(System.Guid materialId, MaterialSymbolHandle materialSymbol)
        {
            if (materialSymbol == null)
                MaterialSymbolCollection.Remove(materialId);
            else
                MaterialSymbolCollection.Add(materialSymbol);
        }

        public void RemoveAll()
        {
            MaterialSymbolCollection.RemoveAll();
        }

        internal void Rollback()
        {
            if (_materialSymbolCollection != null)
                _materialSymbolCollection.Rollback();
        }

        /// <summary>
        /// The list provider itself is never replaced, so the same provider is returned whether or
        /// not anything changed.
        /// </summary>
        internal IMaterialSymbolListProvider Commit(Transaction transaction, IBlockProvider parentProvider, DataSyncInfo syncInfo)
        {
            syncInfo.BeginChanges(DataTransfer.MaterialSymbolsProviderId, "All");
            // The finally block makes EndChanges pair with BeginChanges even when a symbol commit
            // throws.
            try
            {
                var materialSymbolsListProvider = _provider;
                if (_materialSymbolCollection != null)
                    _materialSymbolCollection.Commit(transaction, materialSymbolsListProvider, syncInfo);
                return materialSymbolsListProvider;
            }
            finally
            {
                syncInfo.EndChanges();
            }
        }

        internal Dictionary<System.Guid, MaterialSymbol> GetChanges()
        {
            return this.MaterialSymbolCollection.GetChanges();
        }

        /// <summary>
        /// New handles created here take this list's block id, so symbols taken from another list
        /// land in this block.
        /// </summary>
        internal void ApplyChanges(Dictionary<System.Guid, MaterialSymbol> changedSymbols)
        {
            this.MaterialSymbolCollection.ApplyChanges(changedSymbols, _blockId);
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
