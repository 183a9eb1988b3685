using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// The materials of one category. Ids are unique within it.
    /// </summary>
    public abstract class MaterialCollection : IEnumerable<MaterialHandle>
    {
        private readonly List<MaterialHandle> _active = new List<MaterialHandle>();

        protected List<MaterialHandle> ActiveList => _active;

        public int Count => _active.Count;

        public MaterialHandle Find(Guid id) => _active.FirstOrDefault(m => m.Id == id);

        public void Add(MaterialHandle item)
        {
            if (_active.Any(m => m.Id == item.Id))
                throw new ArgumentException(string.Format("Item id {0} already exists.", item.Id));
            _active.Add(item);
        }

        public bool Remove(MaterialHandle item)
        {
            MaterialHandle found = Find(item.Id);
            return found != null && _active.Remove(found);
        }

        public void Clear() => _active.Clear();

        /// <summary>
        /// Writes what changed under the (written) category.
        /// </summary>
        internal abstract void Commit(Transaction transaction, IMaterialCategoryProvider parentProvider, DataSyncInfo syncInfo);

        public IEnumerator<MaterialHandle> GetEnumerator() => _active.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
