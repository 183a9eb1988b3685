using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// The values of the properties a user declared on one material, one value per property type.
    /// Values removed from the list are deleted on commit.
    /// </summary>
    public sealed class PropertyValueCollection : HandleCollection<PropertyValueHandle, IPropertyDataProvider>
    {
        public PropertyValueCollection()
        {
        }

        /// <summary>
        /// The stored values of the material; none for a material not stored yet (null provider).
        /// </summary>
        public PropertyValueCollection(IUserDefinedMaterialProvider parentProvider)
        {
            if (parentProvider != null)
                InitializeProviders(parentProvider.GetPropertyDataList());
        }

        /// <summary>
        /// The value with the given field name (the property type id as text), or null.
        /// </summary>
        public PropertyValueHandle Find(string fieldName)
        {
            lock (Lock)
            {
                return ActiveList.FirstOrDefault(h => h.FieldName == fieldName);
            }
        }

        /// <summary>
        /// Puts the given values in place of all the values; the ones dropped are deleted on commit.
        /// </summary>
        public void Replace(IEnumerable<PropertyValueHandle> values)
        {
            lock (Lock)
            {
                DoClear();
                foreach (PropertyValueHandle value in values)
                    DoAdd(value);
            }
        }

        protected override void DoAdd(PropertyValueHandle item)
        {
            if (ActiveList.Any(h => h.PropertyTypeID == item.PropertyTypeID))
                throw new ArgumentException(string.Format("Item id {0} already exists.", item.PropertyTypeID));
            ActiveList.Add(item);
        }

        internal void Commit(Transaction transaction, IUserDefinedMaterialProvider parentProvider, DataSyncInfo syncInfo)
        {
            var loaded = new Dictionary<Guid, IPropertyDataProvider>();
            PropertyValueHandle[] handles;
            lock (Lock)
            {
                foreach (IPropertyDataProvider provider in OriginalProviders)
                    loaded.Add(provider.PropertyData.Id, provider);
                handles = ActiveList.ToArray();
            }

            var committed = new List<IPropertyDataProvider>();
            foreach (PropertyValueHandle handle in handles)
            {
                committed.Add(handle.Commit(transaction, parentProvider, syncInfo));
                loaded.Remove(handle.Id);
            }

            foreach (IPropertyDataProvider orphan in loaded.Values)
            {
                orphan.Delete(transaction.Provider, orphan);
                syncInfo.SetHasChanges();
            }

            transaction.AddCallback(OnCommitComplete, committed.ToArray());
        }

        protected override PropertyValueHandle CreateItem(IPropertyDataProvider provider)
        {
            return new PropertyValueHandle(provider);
        }
    }
}
