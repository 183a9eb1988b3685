/*
 * Holds the editable, name-sorted list of cost category handles for one block and tracks which one
 * is selected. The constructor snapshots the block's providers into _originalProviders and wraps
 * each in a handle in _active. Add, Remove and the other public members edit only _active. Commit
 * then diffs _active against the snapshot, deletes dropped providers, commits every active handle
 * and keeps proxy cost schemes in step. The snapshot is replaced only when the transaction runs
 * its callback, so Rollback and GetChanges compare against the last committed state until then.
 * GetChanges and ApplyChanges carry edits from one collection to another, matching categories by
 * name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Model;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class CostCategoryCollection : IEnumerable<CostCategoryHandle>
    {
        /// <summary>
        /// Last committed providers. Commit, Rollback and GetChanges treat this as the baseline,
        /// and only OnCommitComplete replaces it.
        /// </summary>
        private ICostCategoryProvider[] _originalProviders;
        private readonly List<CostCategoryHandle> _active;
        private CostCategoryHandle _selected;

        public CostCategoryHandle this[int index] => _active[index];

        public int Count => _active.Count;

        public CostCategoryHandle Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        /// <summary>
        /// Returns the first handle flagged IsDefault, else the first in sorted order, else null
        /// when the list is empty.
        /// </summary>
        public CostCategoryHandle Default
        {
            get
            {
                CostCategoryHandle defaultItem = _active.FirstOrDefault(cc => cc.IsDefault);
                if (defaultItem == null)
                    defaultItem = _active.FirstOrDefault();
                return defaultItem;
            }
        }

        internal CostCategoryCollection(IBlockProvider parentProvider)
        {
            if (parentProvider != null)
            {
                _originalProviders = parentProvider.GetCostCategories(null).ToArray();
                _active = _originalProviders.Select(provider => new CostCategoryHandle(provider)).ToList();
                // Selection starts on the default-flagged handle, or null if none is flagged; it
                // does not fall back to the first item as Default does.
                _selected = _active.FirstOrDefault(cc => cc.IsDefault);
                // Sort uses culture-aware, case-sensitive comparison of Name, so indexes are by
                // name and not by provider order.
                Sort();
            }
            else
            {
                _originalProviders = new ICostCategoryProvider[0];
                _active = new List<CostCategoryHandle>();
                _selected = null;
            }
        }

        /// <summary>
        /// Rebuilds _active from the snapshot with fresh handles, dropping all uncommitted edits.
        /// The new list is in provider order, since no Sort call follows. The selection is re-found
        /// by Id on the new handles, becoming null if that category is not in the snapshot.
        /// </summary>
        internal void Rollback()
        {
            _active.Clear();
            foreach (var provider in _originalProviders)
                _active.Add(new CostCategoryHandle(provider));
            if (_selected != null)
            {
                _selected = _active.FirstOrDefault(i => i.Id == _selected.Id);
            }
        }

        /// <summary>
        /// Deletes first, then saves. For example, with originals {A,B,C} and active {A,C,D}, B is
        /// deleted with its proxy scheme and sync record, then A, C and D are committed and their
        /// proxy schemes created or renamed.
        /// </summary>
        internal void Commit(Transaction transaction, IBlockProvider parentProvider, MaterialCostSchemeCollection materialCostSchemeCollection, DataSyncInfo syncInfo)
        {
            //  delete removed items
            var deletedIds = _originalProviders.Select(p => p.CostCategory.Id).Except(_active.Select(cc => cc.Id));

            // deletedIds is a lazy Except query, so it is re-evaluated for each Contains check
            // while the snapshot is still unchanged.
            foreach (var provider in _originalProviders.Where(p => deletedIds.Contains(p.CostCategory.Id)))
            {
                syncInfo.AddValue(DataTransfer.MaterialCostCategoriesProviderId, provider.CostCategory.Id.ToString());
                provider.Delete(transaction.Provider, provider);
                DeleteProxyMaterialCostScheme(provider, materialCostSchemeCollection);
            }

            var updatedProviders = new List<ICostCategoryProvider>();
            //  save all
            foreach (var item in _active)
            {
                updatedProviders.Add(item.Commit(transaction, parentProvider, syncInfo));
                UpdateProxyMaterialCostScheme(item, materialCostSchemeCollection);
            }

            //  the providers collection has to be updated after the transaction is done
            transaction.AddCallback<ICostCategoryProvider[]>(OnCommitComplete, updatedProviders.ToArray());
        }

        /// <summary>
        /// Sorts every category into added, changed or removed against the snapshot. A handle
        /// reporting a non-null added value counts as new; every other active handle is listed as
        /// changed, whether or not anything differs.
        /// </summary>
        internal void GetChanges(out List<CostCategory> removedCategories, out List<CostCategoryHandle> addedCategories, out List<(string, CostCategory, List<EffectiveDate>, List<EffectiveDateHandle>, List<(DateTime?, EffectiveDate, Dictionary<Guid, (List<Guid>, List<ProductCostHandle>, List<(ProductCost, List<LengthCostHandle>)>)>)>)> changedCategories)
        {
            removedCategories = new List<CostCategory>();
            addedCategories = new List<CostCategoryHandle>();
            changedCategories = new List<(string, CostCategory, List<EffectiveDate>, List<EffectiveDateHandle>, List<(DateTime?, EffectiveDate, Dictionary<Guid, (List<Guid>, List<ProductCostHandle>, List<(ProductCost, List<LengthCostHandle>)>)>)>)>();

            // these are all the costCategoryes to remove, we'll remove the ones that stay
            var existingCostCategories = new Dictionary<Guid, ICostCategoryProvider>();
            foreach (var costCategory in _originalProviders)
            {
                // Dictionary.Add throws if two snapshot providers share an Id.
                existingCostCategories.Add(costCategory.CostCategory.Id, costCategory);
            }

            foreach (var costCategory in _active)
            {
                costCategory.GetChanges(out var added, out var name, out var modCc, out var effectiveDateChanges);
                if (added != null)
                {
                    addedCategories.Add(added);
                }
                else
                {
                    changedCategories.Add((name, modCc, effectiveDateChanges.Item1, effectiveDateChanges.Item2, effectiveDateChanges.Item3));
                }
                // Whatever is left in the dictionary after this loop was committed but is no
                // longer active, so it is reported as removed.
                existingCostCategories.Remove(costCategory.Id);
            }

            foreach (var x in existingCostCategories.Values)
            {
                removedCategories.Add(x.CostCategory);
            }
        }

        /// <summary>
        /// Replays changes taken from another collection's GetChanges, keyed by lower-cased name
        /// rather than Id. existingCategories is built once before deleting, so an added name that
        /// matches a category deleted just above is still skipped. ToDictionary throws if two
        /// active names differ only by case.
        /// </summary>
        internal void ApplyChanges(BlockHandle block, IEnumerable<MaterialCategoryHandle> matCats, List<CostCategory> removedCategories, List<CostCategoryHandle> addedCategories, List<(string, CostCategory, List<EffectiveDate>, List<EffectiveDateHandle>, List<(DateTime?, EffectiveDate, Dictionary<Guid, (List<Guid>, List<ProductCostHandle>, List<(ProductCost, List<LengthCostHandle>)>)>)>)> changedCategories)
        {
            var existingCategories = _active.ToDictionary(h => h.Name.ToLower());

            // delete
            foreach (var x in removedCategories)
            {
                var k = x.Name.ToLower();
                if (existingCategories.ContainsKey(k))
                {
                    _active.Remove(existingCategories[k]);
                }
            }

            // add
            foreach (var costCategory in addedCategories)
            {
                if (!existingCategories.ContainsKey(costCategory.Name.ToLower()))
                {
                    // A fresh handle owned by block.Id is created, and each effective date is
                    // copied through CopyEffectiveDate against this block's material categories.
                    var newCC = new CostCategoryHandle(block.Id) { Name = costCategory.Name, Description = costCategory.Description };
                    foreach (var ed in costCategory.EffectiveDateCollection)
                    {
                        newCC.CopyEffectiveDate(ed, block, matCats);
                    }
                    _active.Add(newCC);
                }
            }

            // change
            foreach (var (name, modCc, effectiveDateChanges, effDateHandles, x) in changedCategories)
            {
                // Changes for a name missing here are ignored.
                if (existingCategories.ContainsKey(modCc.Name.ToLower()))
                {
                    existingCategories[modCc.Name.ToLower()].ApplyChanges(block, matCats, modCc, effectiveDateChanges, effDateHandles, x);
                }
            }
        }

        private void OnCommitComplete(ICostCategoryProvider[] arg)
        {
            //  keep track of what the new provides are
            _originalProviders = arg;
        }

        /// <summary>
        /// A proxy scheme shares its cost category's Id, so the lookup matches on IsProxy and that
        /// Id. An existing proxy is renamed; otherwise one is added. A null scheme collection skips
        /// this step.
        /// </summary>
        private static void UpdateProxyMaterialCostScheme(CostCategoryHandle costCategory, MaterialCostSchemeCollection materialCostSchemeCollection)
        {
            if (materialCostSchemeCollection == null)
                return;

            var materialCostScheme = materialCostSchemeCollection.FirstOrDefault(mcs => mcs.IsProxy && (mcs.Id == costCategory.Id));
            if (materialCostScheme != null)
            {
                materialCostScheme.Name = costCategory.Name;
                materialCostScheme.Description = costCategory.Description;
            }
            else
            {
                materialCostSchemeCollection.Add(new MaterialCostSchemeHandle(costCategory.Id, costCategory.Name, costCategory.Description, false, costCategory.Id, true));
            }
        }

        private static void DeleteProxyMaterialCostScheme(ICostCategoryProvider provider, MaterialCostSchemeCollection materialCostSchemeCollection)
        {
            if (materialCostSchemeCollection == null)
                return;

            var materialCostScheme = materialCostSchemeCollection.FirstOrDefault(mcs => mcs.IsProxy && (mcs.Id == provider.CostCategory.Id));
            if (materialCostScheme != null)
            {
                materialCostSchemeCollection.Remove(materialCostScheme);
            }
        }

        /// <summary>
        /// Case-insensitive under the invariant culture, so "Steel" and "STEEL" clash.
        /// </summary>
        public bool IsNameInUse(string name)
        {
            return _active.Any(mc => string.Compare(mc.Name, name, true, System.Globalization.CultureInfo.InvariantCulture) == 0);
        }

        public void Clear()
        {
            _active.Clear();
            _selected = null;
        }

        /// <summary>
        /// Rejects both duplicate names (ignoring case) and duplicate Ids, then re-sorts, so a new
        /// item's index depends on its name.
        /// </summary>
        public void Add(CostCategoryHandle item)
        {
            if (IsNameInUse(item.Name))
                throw new ArgumentException("Item name " + item.Name + " already exists.");
            if (_active.Any(i => i.Id == item.Id))
                throw new ArgumentException(string.Format("Item id {0} already exists.", item.Id));

            _active.Add(item);
            Sort();
        }

        /// <summary>
        /// The last remaining category can never be removed. The match is by Id, so a different
        /// handle instance with the same Id removes the stored one. Removing the selected category
        /// clears the selection instead of moving it.
        /// </summary>
        public bool Remove(CostCategoryHandle item)
        {
            if (_active.Count == 1)
                throw new ArgumentException(string.Format("Item id {0} name {1} is the only cost category and therefore cannot be removed.", item.Id, item.Name));

            var itemToRemove = _active.FirstOrDefault(i => i.Id == item.Id);
            if (itemToRemove == null)
                throw new ArgumentException(string.Format("Item id {0} name {1} does not exist.", item.Id, item));

            var result = _active.Remove(itemToRemove);
            if (result)
            {
                if (_selected?.Id == itemToRemove.Id)
                {
                    _selected = null;
                }
            }

            return result;
        }

        /// <summary>
        /// Out-of-range indexes raise ArgumentException rather than the list's own exception, and
        /// the same last-item and selection rules as Remove apply.
        /// </summary>
        public void RemoveAt(int index)
        {
            if (index < 0 || _active.Count - 1 < index)
                throw new ArgumentException(string.Format("Index {0} is out of range.", index));

            if (_active.Count == 1)
                throw new ArgumentException(string.Format("Item id {0} name {1} is the only cost category and therefore cannot be removed.", _active[0].Id, _active[0].Name));

            if (Selected != null && Selected.Id == _active[index].Id)
            {
                Selected = null;
            }

            _active.RemoveAt(index);
        }

        public void Sort()
        {
            _active.Sort((x, y) => string.Compare(x.Name, y.Name));
        }

        public int IndexOf(CostCategoryHandle item)
        {
            return _active.IndexOf(item);
        }

        /// <summary>
        /// Guid.Empty short-circuits to null without scanning.
        /// </summary>
        public CostCategoryHandle Find(Guid id)
        {
            if (id == Guid.Empty)
                return null;

            return _active.FirstOrDefault(h => h.Id == id);
        }

        public IEnumerator<CostCategoryHandle> GetEnumerator()
        {
            return _active.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _active.GetEnumerator();
        }
    }
}
