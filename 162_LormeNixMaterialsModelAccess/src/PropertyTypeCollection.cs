using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// The material property types of the catalogue. Types removed from the list are deleted on
    /// commit.
    /// </summary>
    public sealed class PropertyTypeCollection : SelectableHandleCollection<PropertyTypeHandle, IPropertyTypeProvider>
    {
        public PropertyTypeCollection(IDataProvider parentProvider)
        {
            if (parentProvider != null)
                InitializeProviders(parentProvider.GetPropertyTypes(null));
        }

        /// <summary>
        /// The type with the given field name, or null.
        /// </summary>
        public PropertyTypeHandle Find(string fieldName)
        {
            lock (Lock)
            {
                return ActiveList.FirstOrDefault(h => h.FieldName == fieldName);
            }
        }

        /// <summary>
        /// Whether no type in the list has the given name (ignoring case and outer blanks).
        /// </summary>
        public bool IsNameUnique(string name)
        {
            string trimmed = (name ?? string.Empty).Trim();
            lock (Lock)
            {
                return !ActiveList.Any(h => string.Equals((h.Name ?? string.Empty).Trim(), trimmed, StringComparison.OrdinalIgnoreCase));
            }
        }

        internal void Commit(Transaction transaction, IDataProvider parentProvider)
        {
            var loaded = new Dictionary<Guid, IPropertyTypeProvider>();
            PropertyTypeHandle[] handles;
            lock (Lock)
            {
                foreach (IPropertyTypeProvider provider in OriginalProviders)
                    loaded.Add(provider.PropertyType.Id, provider);
                handles = ActiveList.ToArray();
            }

            var committed = new List<IPropertyTypeProvider>();
            foreach (PropertyTypeHandle handle in handles)
            {
                committed.Add(handle.Commit(transaction, parentProvider));
                loaded.Remove(handle.Id);
            }

            foreach (IPropertyTypeProvider orphan in loaded.Values)
                orphan.Delete(transaction.Provider, orphan);

            transaction.AddCallback(OnCommitComplete, committed.ToArray());
        }

        protected override PropertyTypeHandle CreateItem(IPropertyTypeProvider provider)
        {
            return new PropertyTypeHandle(provider);
        }
    }
}
