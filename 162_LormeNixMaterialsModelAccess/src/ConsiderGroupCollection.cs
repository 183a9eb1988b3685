using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// The consider lists of one block. Lists removed from it are deleted on commit.
    /// </summary>
    public sealed class ConsiderGroupCollection : SelectableHandleCollection<ConsiderGroupHandle, IConsiderGroupProvider>
    {
        internal ConsiderGroupCollection(IBlockProvider parentProvider, DataHandle dataHandle)
        {
            if (parentProvider != null)
                InitializeProviders(parentProvider.GetConsiderGroups(null));
        }

        internal void Commit(Transaction transaction, IBlockProvider parentProvider, DataSyncInfo syncInfo)
        {
            var loaded = new Dictionary<Guid, IConsiderGroupProvider>();
            ConsiderGroupHandle[] handles;
            lock (Lock)
            {
                foreach (IConsiderGroupProvider provider in OriginalProviders)
                    loaded.Add(provider.ConsiderGroup.Id, provider);
                handles = ActiveList.ToArray();
            }

            var committed = new List<IConsiderGroupProvider>();
            foreach (ConsiderGroupHandle handle in handles)
            {
                syncInfo.BeginChanges(DataTransfer.MaterialListsProviderId, handle.Id.ToString());
                try
                {
                    committed.Add(handle.Commit(transaction, parentProvider, syncInfo));
                }
                finally
                {
                    syncInfo.EndChanges();
                }
                loaded.Remove(handle.Id);
            }

            foreach (IConsiderGroupProvider orphan in loaded.Values)
            {
                syncInfo.AddValue(DataTransfer.MaterialListsProviderId, orphan.ConsiderGroup.Id.ToString());
                orphan.Delete(transaction.Provider, orphan);
            }

            transaction.AddCallback(OnCommitComplete, committed.ToArray());
        }

        /// <summary>
        /// Carries changes made to the lists of another block into this one. Lists are matched by
        /// application category and name (ignoring case), since ids differ from block to block;
        /// a changed list takes over the other's values and gains its added materials.
        /// </summary>
        internal void ApplyChanges(Guid blockId, List<ConsiderGroup> removedGroups, List<(string oldName, ConsiderGroup group, List<MaterialKey> addedMaterialKeys)> changedGroups)
        {
            foreach (ConsiderGroup removed in removedGroups)
            {
                ConsiderGroupHandle match = FindByName(removed.ApplicationCategoryId, removed.Name);
                if (match != null)
                    Remove(match);
            }

            foreach (var (oldName, group, addedMaterialKeys) in changedGroups)
            {
                ConsiderGroupHandle match = FindByName(group.ApplicationCategoryId, oldName);
                if (match == null)
                    continue;
                match.Set(group);
                foreach (MaterialKey key in addedMaterialKeys)
                    match.MaterialList.Add(key);
            }
        }

        private ConsiderGroupHandle FindByName(Guid applicationCategoryId, string name)
        {
            return this.FirstOrDefault(h => h.ApplicationCategoryID == applicationCategoryId
                && string.Equals(h.Name, name, StringComparison.InvariantCultureIgnoreCase));
        }

        protected override ConsiderGroupHandle CreateItem(IConsiderGroupProvider provider)
        {
            return new ConsiderGroupHandle(provider);
        }

        /// <summary>
        /// The change set that ApplyChanges carries into another block: the new or changed lists
        /// (the name they had, their values now, the materials they gained) and the removed ones.
        /// </summary>
        public (List<(string oldName, ConsiderGroup group, List<MaterialKey> addedMaterialKeys)> createList, List<ConsiderGroup> removeList) GetChanges()
        {
            ConsiderGroupHandle[] handles;
            IConsiderGroupProvider[] originals;
            lock (Lock)
            {
                handles = ActiveList.ToArray();
                originals = OriginalProviders;
            }
            var activeIds = new HashSet<Guid>(handles.Select(h => h.Id));
            List<ConsiderGroup> removeList = originals.Where(p => !activeIds.Contains(p.ConsiderGroup.Id)).Select(p => p.ConsiderGroup).ToList();
            var createList = handles.Select(h => h.GetChanges()).Where(c => c.HasValue).Select(c => c.Value).ToList();
            return (createList, removeList);
        }

        /// <summary>
        /// The lists of an application category.
        /// </summary>
        public IEnumerable<ConsiderGroupHandle> GetByAppCat(Guid applicationCategoryId)
        {
            return this.Where(h => h.ApplicationCategoryID == applicationCategoryId).ToList();
        }
    }
}
