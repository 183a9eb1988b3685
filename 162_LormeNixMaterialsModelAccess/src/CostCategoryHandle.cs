namespace LormeNix.Materials.ModelAccess
{
    using LormeNix.Materials.Common;
    using LormeNix.Materials.Model;
    using System;
    using System.Collections.Generic;
    using System.Linq;

	/// <summary>
	/// A data handle for <see cref="CostCategory"/>.
	/// </summary>
	public sealed class CostCategoryHandle : HandleBase
	{
        #region Fields
        private readonly Guid _id;
        private ICostCategoryProvider _provider;
        private readonly CostCategoryKey _key;
        private string _name = string.Empty;
        private string _description = string.Empty;
        private string _note = string.Empty;
        private bool _isDefault = false;

        private EffectiveDateCollection _effectiveDateCollection;

        #endregion
        #region Properties
        /// <summary>
        /// Gets the primary key.
        /// </summary>
        public Guid Id => _id;

        /// <summary>
        /// Gets the unique key
        /// </summary>
        public CostCategoryKey Key => _key;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get => _name;
            set 
            {
                // Only leading whitespace is trimmed and null becomes empty, so trailing spaces
                // remain part of the name.
                value = value?.TrimStart() ?? string.Empty;
                if (value != _name)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		public string Description
        {
            get => _description;
            set
            {
				if (value != _description)
                {
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

		/// <summary>
		/// Gets or sets the note.
		/// </summary>
		public string Note
        {
            get => _note;
            set
            {
                if (value != _note)
                {
                    _note = value;
                    OnPropertyChanged("Note");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether this cost category is the company default.
        /// </summary>
        public bool IsDefault
        {
            get => _isDefault;
            set
            {
                if (value != _isDefault)
                {
                    _isDefault = value;
                    OnPropertyChanged("IsDefault");
                }
            }
        }

        /// <summary>
        /// All effective date records.
        /// </summary>
        public EffectiveDateCollection EffectiveDateCollection
        {
            get
            {
                if (_effectiveDateCollection == null)
                {
                    // Created on first use; for a handle built without a provider it is given a
                    // null provider.
                    _effectiveDateCollection = new EffectiveDateCollection(_provider);
                }

                return _effectiveDateCollection;
            }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CostCategoryHandle"/> class.
        /// </summary>
        /// <param name="blockId">The block id.</param>
        public CostCategoryHandle(Guid blockId)
		{
            _id = Guid.NewGuid();
            _key = new CostCategoryKey(blockId, _id);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CostCategoryHandle"/> class.
        /// </summary>
        /// <param name="provider">The provider.</param>
        internal CostCategoryHandle(ICostCategoryProvider provider)
        {
            _provider = provider;
            var costCategory = _provider.CostCategory;
            _id = costCategory.Id;
            _key = costCategory.Key;
            _name = costCategory.Name;
            _description = costCategory.Description;
            _note = costCategory.Note;
            _isDefault = costCategory.IsDefault;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CostCategoryHandle"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="blockId">The block id.</param>
        /// <param name="name">The cost category name.</param>
        /// <param name="description">The cost category description.</param>
        /// <param name="note">The cost category note.</param>
        /// <param name="isDefault">if set to <c>true</c> [is default].</param>
        public CostCategoryHandle(Guid id, Guid blockId, string name, string description, string note, bool isDefault)
        {
            _id = id;
            _key = new CostCategoryKey(blockId, id);
            _name = name;
            _description = description;
            _note = note;
            _isDefault = isDefault;
        }
        #endregion
        #region Methods
        private void Initialize()
        {
            Name = string.Empty;
            Description = string.Empty;
            Note = string.Empty;
            IsDefault = false;
        }

        /// <summary>
        /// Sets the specified provider.
        /// </summary>
        /// <param name="costCategory"></param>
        public void Set(CostCategory costCategory)
        {
            Name = costCategory.Name;
            Description = costCategory.Description;
            Note = costCategory.Note;
            IsDefault = costCategory.IsDefault;
        }

        /// <summary>
        /// Gets the effective date of the most recent cost changes.
        /// If no cost have ever been saved, it will return the first EffectiveDateHandle in the collection.
        /// </summary>
        /// <returns>EffectiveDateHandle.</returns>
        public EffectiveDateHandle GetCurrentCostEffectiveDate()
        {
            // Dates are compared only by calendar day after marking both sides as UTC without
            // converting, so a record dated today counts as current.
            IEnumerable<EffectiveDateHandle> orderedEffectiveDates = EffectiveDateCollection.OrderByDescending(e => e.DateTime);
            DateTime utcCostDate = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Utc);

            // Falls back to the latest date when every record is in the future, and returns null
            // only when the collection is empty.
            return orderedEffectiveDates.FirstOrDefault(
                e => DateTime.SpecifyKind(e.DateTime, DateTimeKind.Utc).Date <= utcCostDate.Date)
                    ?? orderedEffectiveDates.FirstOrDefault();
        }

        /// <summary>
        /// Creates a new EffectiveDateHandle with the supplied date, adds it to the collection and selects it.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        /// <returns></returns>
        public EffectiveDateHandle NewEffectiveDate(DateTime dateTime)
        {
            var newEffDate = new EffectiveDateHandle(_key);
            newEffDate.DateTime = dateTime;           

            EffectiveDateCollection.Add(newEffDate);
            EffectiveDateCollection.Selected = newEffDate;
            return newEffDate;
        }

        /// <summary>
        /// Creates a effective date.
        /// </summary>
        /// <param name="sourceEffectiveDate">The source effective date.</param>
        /// <returns>EffectiveDateHandle.</returns>
        public EffectiveDateHandle CopyEffectiveDate(EffectiveDateHandle sourceEffectiveDate, BlockHandle block, IEnumerable<MaterialCategoryHandle> matCats)
        {
            return CopyEffectiveDate(sourceEffectiveDate, block, sourceEffectiveDate.DateTime, matCats);
        }

        internal static Dictionary<Guid, Dictionary<Guid, ClipboardProductCostItem>> GetProductCostItems(EffectiveDateHandle effDate, BlockHandle block, IEnumerable<MaterialCategoryHandle> matCats)
        {
            var clipboardCostItems = new Dictionary<Guid, Dictionary<Guid, ClipboardProductCostItem>>();
            foreach (MaterialCategoryHandle matCat in matCats)
            {
                clipboardCostItems.Add(matCat.Id, GetProductCostItems(effDate, block, matCat));
            }

            return clipboardCostItems;
        }

        internal static void PutProductCostItems(Dictionary<Guid, Dictionary<Guid, ClipboardProductCostItem>> costItems, EffectiveDateHandle targetEffectiveDate, BlockHandle block, IEnumerable<MaterialCategoryHandle> matCats)
        {
            // Every aggregate cost in the target date is cleared before any paste, so aggregates
            // of materials outside matCats end up zeroed rather than keeping their old values.
            MaterialCategoryInventoryHandle aggregateInventory = block.InventoryCollection[AggregateProduct.TypeId];

            // Regardless of whether or not matCat is available, all aggregates get reset
            MaterialCategoryProductCosts aggregateProductCosts = targetEffectiveDate.ProductCostCollection[AggregateProduct.TypeId];
            foreach (ProductCostHandle productCost in aggregateProductCosts)
            {
                ResetProductCost(productCost);
            }

            foreach (MaterialCategoryHandle matCat in matCats)
            {
                MaterialCategoryInventoryHandle materialInventory = block.InventoryCollection[matCat.Id];

                // Only reset material product costs for materials that are in this block (but which might not be in the copied cost category)
                MaterialCategoryProductCosts materialProductCosts = targetEffectiveDate.ProductCostCollection[matCat.Id];
                // Clearing happens for every material category passed in, even when the clipboard
                // holds nothing for it, so the target ends up matching the source rather than
                // merging with it.
                foreach (ProductCostHandle productCost in materialProductCosts)
                {
                    ResetProductCost(productCost);
                }

                if (costItems.TryGetValue(matCat.Id, out var clipboardCostItems))
                {
                    // Update item cost using the source item cost
                    foreach (ProductCostHandle currentCost in materialProductCosts)
                    {
                        // Each matched entry is removed from the clipboard dictionary so that only
                        // unmatched items are left for the creation pass below; this mutates the
                        // caller's dictionary.
                        if (clipboardCostItems.TryGetValue(currentCost.MaterialID, out var newCost))
                        {
                            // A matched cost is still skipped unless the material is in the block
                            // inventory and licensed to the category, but it is removed either way
                            // so it is never added again as a new cost.
                            if (materialInventory[currentCost.MaterialID] && matCat.LicensedMaterials.Any(mat => mat.Id == currentCost.MaterialID))
                            {
                                UpdateProductCost(currentCost, newCost);
                            }

                            clipboardCostItems.Remove(currentCost.MaterialID);
                        }
                    }

                    // Sometimes the target effective date costing table doesn't have all the agreegate costs yet, for example
                    // when a new cost effective date gets created
                    foreach (ProductCostHandle aggregateProductCost in aggregateProductCosts.Where(pc =>
                                matCat.AggregateProductCollection.Any(am => am.Id == pc.MaterialID 
                                    && materialInventory[am.MaterialId]
                                    && matCat.LicensedMaterials.Any(mat => mat.Id == am.MaterialId)
                                    && aggregateInventory[am.Id]))) 
                    {
                        if (clipboardCostItems.TryGetValue(aggregateProductCost.MaterialID, out var newCost))
                        {
                            UpdateProductCost(aggregateProductCost, newCost);
                            clipboardCostItems.Remove(aggregateProductCost.MaterialID);
                        }
                    }

                    // These are costs we were not able to match inside the associated product cost collections
                    // Add to materials, and aggregates where applicable
                    foreach (var clipboardCostItem in clipboardCostItems)
                    {
                        // Anything left here had no existing cost row, so a new ProductCostHandle
                        // is created in the right collection: the material category for plain
                        // costs, the aggregate type for aggregates.
                        if (clipboardCostItem.Value.CostingMethod != CostingMethod.Aggregate)
                        {
                            if (materialInventory[clipboardCostItem.Key])
                            {
                                var productCost = new ProductCostHandle(matCat.Id, clipboardCostItem.Key, clipboardCostItem.Value.CostingMethod, clipboardCostItem.Value.UnitBaseType);
                                UpdateProductCost(productCost, clipboardCostItem.Value);
                                materialProductCosts.Add(productCost);
                            }
                        }
                        else
                        {
                            // Aggregate items need their parent material id, which only
                            // ClipboardAggregateProductCostItem carries; an aggregate item of any
                            // other type is dropped.
                            if (clipboardCostItem.Value is ClipboardAggregateProductCostItem aggregateCostItem
                                    && materialInventory[aggregateCostItem.ParentMaterialId] 
                                    && matCat.LicensedMaterials.Any(mat => mat.Id == aggregateCostItem.ParentMaterialId)
                                    && aggregateInventory[clipboardCostItem.Key])
                            {
                                var aggregateProductCost = new ProductCostHandle(AggregateProduct.TypeId, clipboardCostItem.Key, clipboardCostItem.Value.CostingMethod, clipboardCostItem.Value.UnitBaseType);
                                UpdateProductCost(aggregateProductCost, clipboardCostItem.Value);
                                aggregateProductCosts.Add(aggregateProductCost);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Length rows are zeroed in place rather than removed, and they take the product's unit
        /// base type so they stay consistent with their parent.
        /// </summary>
        private static void ResetProductCost(ProductCostHandle productCost)
        {
            productCost.Cost = 0;
            productCost.Price = 0;
            productCost.IsStocked = false;
            productCost.IsUsedForCosting = false;
            if (productCost.CostingMethod == CostingMethod.StockLength)
            {
                foreach (LengthCostHandle lenCost in productCost.LengthCostCollection)
                {
                    lenCost.UnitBaseType = productCost.UnitBaseType;
                    lenCost.Cost = 0;
                    lenCost.Price = 0;
                    lenCost.IsStocked = false;
                    lenCost.IsUsedForCosting = false;
                }
            }
        }

        /// <summary>
        /// Length rows are matched on stock length and usage; a pasted row with no match is added
        /// and existing rows absent from the clipboard keep their reset values.
        /// </summary>
        private static void UpdateProductCost(ProductCostHandle productCost, ClipboardProductCostItem clipboardCostItem)
        {
            productCost.UnitBaseType = clipboardCostItem.UnitBaseType;
            productCost.Cost = clipboardCostItem.Cost;
            productCost.Price = clipboardCostItem.Price;
            productCost.IsStocked = clipboardCostItem.IsStocked;
            productCost.IsUsedForCosting = clipboardCostItem.IsUsedForCosting;

            if (productCost.CostingMethod == CostingMethod.StockLength)
            {
                foreach (ClipboardLengthCostItem newLengthItem in clipboardCostItem.LengthCosts)
                {
                    LengthCostHandle lengthCost = productCost.LengthCostCollection.FirstOrDefault(lenCost => lenCost.StockLength == newLengthItem.StockLength && lenCost.Usage == newLengthItem.Usage);
                    if (lengthCost == null)
                    {
                        lengthCost = new LengthCostHandle(newLengthItem.StockLength, newLengthItem.Usage, newLengthItem.UnitBaseType, newLengthItem.Cost, newLengthItem.Price, 
                            newLengthItem.IsUsedForCosting, newLengthItem.IsStocked, true);
                        productCost.LengthCostCollection.Add(lengthCost);
                    }
                    else
                    {
                        lengthCost.UnitBaseType = newLengthItem.UnitBaseType;
                        lengthCost.Cost = newLengthItem.Cost;
                        lengthCost.Price = newLengthItem.Price;
                        lengthCost.IsStocked = newLengthItem.IsStocked;
                        lengthCost.IsUsedForCosting = newLengthItem.IsUsedForCosting;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one category's clipboard keyed by material id for plain costs and by aggregate id
        /// for aggregates; both share the same dictionary, so an id clash would throw on Add.
        /// </summary>
        private static Dictionary<Guid, ClipboardProductCostItem> GetProductCostItems(EffectiveDateHandle effDate, BlockHandle block, MaterialCategoryHandle matCat)
        {
            var clipboardCostItemsForMatCat = new Dictionary<Guid, ClipboardProductCostItem>();
            MaterialCategoryInventoryHandle materialInventory = block.InventoryCollection[matCat.Id];

            // Prepare product costs
            var productCosts = effDate.ProductCostCollection[matCat.Id].Where(pc => materialInventory[pc.MaterialID] && IsValidProductCost(pc));
            var productCostDict = productCosts.ToDictionary(pc => pc.MaterialID);

            Dictionary<Guid, ProductCostHandle> aggregateCostDict = null;
            MaterialCategoryInventoryHandle aggregateInventory = null;

            // Non-stock lengths don't have aggregates
            if (!matCat.IsStockLength)
            {
                aggregateInventory = block.InventoryCollection[AggregateProduct.TypeId];

                IEnumerable<ProductCostHandle> aggregateCosts = effDate.ProductCostCollection[AggregateProduct.TypeId].Where(pc => aggregateInventory[pc.MaterialID] && IsValidProductCost(pc));
                aggregateCostDict = aggregateCosts.ToDictionary(pc => pc.MaterialID);
            }

            // Only copy items that exist
            // Regular "material" costs
            foreach (MaterialHandle material in matCat.LicensedMaterials.Where(m => materialInventory[m.Id]))
            {
                if (productCostDict.TryGetValue(material.Id, out ProductCostHandle s))
                {
                    clipboardCostItemsForMatCat.Add(material.Id, new ClipboardProductCostItem(s));
                }

                // "Aggregate" costs
                if (aggregateInventory != null)
                {
                    // matCat.AggregateProducts are the aggregates added to matCat that refer to active materials
                    foreach (AggregateProductHandle autoAgg in matCat.AggregateProductCollection.Where(a => a.MaterialId == material.Id && aggregateInventory[a.Id]))
                    {
                        if (aggregateCostDict.TryGetValue(autoAgg.Id, out ProductCostHandle ppc))
                        {
                            clipboardCostItemsForMatCat.Add(autoAgg.Id, new ClipboardAggregateProductCostItem(ppc, material.Id));
                        }
                    }
                }
            }

            return clipboardCostItemsForMatCat;
        }

        /// <summary>
        /// A cost counts as set if any amount is non-zero or any flag is on; for length costing, a
        /// single set length row is enough.
        /// </summary>
        private static bool IsValidProductCost(ProductCostHandle cost)
        {
            bool isValid = cost.Cost != 0 || cost.Price != 0 || cost.IsUsedForCosting || cost.IsStocked;
            if (cost.CostingMethod == CostingMethod.StockLength)
            {
                isValid = isValid || cost.LengthCostCollection.Any(lc => lc.Cost != 0 || lc.Price != 0 || lc.IsStocked || lc.IsUsedForCosting);
            }

            return isValid;
        }

        /// <summary>
        /// Creates a effective date.
        /// </summary>
        /// <param name="sourceEffectiveDate">The source effective date.</param>
        /// <param name="block">Block needed to prepopulate all Costs with block's inventory flags.</param>
        /// <param name="dateTime">The date time.</param>
        /// <returns>EffectiveDateHandle.</returns>
        public EffectiveDateHandle CopyEffectiveDate(EffectiveDateHandle sourceEffectiveDate, BlockHandle block, DateTime dateTime, IEnumerable<MaterialCategoryHandle> matCats)
        {
            var effVersion = new EffectiveDateHandle(_key, sourceEffectiveDate, block, dateTime, matCats);
            EffectiveDateCollection.Add(effVersion);
            return effVersion;
        }

        /// <summary>
        /// Gets the Stock Lengths of a material across the EffectiveDateCollection
        /// </summary>
        /// <param name="materialKey">The material key.</param>
        /// <returns>ICollection&lt;StockLength&gt;.</returns>
        public HashSet<StockLength> GetMaterialStockLengths(MaterialKey materialKey)
        {
            // Lengths within the configured size tolerance count as one, so near-equal stock
            // lengths from different dates are merged.
            var materialStockLengths = new HashSet<StockLength>(new StockLength.EqualityComparer(MaterialsGeneralSettings.Instance.SizeTolerance));
            foreach (EffectiveDateHandle eff in EffectiveDateCollection)
            {
                // Dates that have no cost for this material are skipped.
                ProductCostHandle productCost = eff.ProductCostCollection.Find(materialKey.MaterialCategoryKey, materialKey.EntityID);

                if (productCost != null)
                {
                    materialStockLengths.UnionWith(productCost.LengthCostCollection.Select(lc => new StockLength(lc.StockLength, lc.Usage)));
                }
            }
            return materialStockLengths;
        }

        /// <summary>
        /// Cancels all changes back to last commit
        /// </summary>
        internal void Rollback()
        {
            if (_provider != null)
            {
                // Without a provider the handle was never committed, so the rollback resets it to
                // blank defaults instead.
                Set(_provider.CostCategory);
            }
            else
            {
                Initialize();
            }

            // The collection is rolled back only if it was ever loaded; an unloaded collection has
            // no edits to undo.
            if (_effectiveDateCollection != null)
            {
                _effectiveDateCollection.Rollback();
            }
        }

        /// <summary>
        /// Commits any changes to the provider.
        /// </summary>
        /// <param name="transaction">The transaction.</param>
        /// <param name="parentProvider">The parent provider.</param>
        /// <param name="syncInfo">The data sync info.</param>
        /// <returns>ICostCategoryProvider.</returns>
        internal ICostCategoryProvider Commit(Transaction transaction, IBlockProvider parentProvider, LormeNix.Materials.Common.Sync.DataSyncInfo syncInfo)
        {
            // BeginChanges is paired with EndChanges in the finally block so the sync scope is
            // closed even when Update or Insert throws.
            syncInfo.BeginChanges(DataTransfer.MaterialCostCategoriesProviderId, Id.ToString());
            try
            {
                ICostCategoryProvider provider;
                // A handle without a provider is inserted under the parent; an altered one is
                // updated; otherwise the existing provider is reused with no write.
                if (Altered || _provider == null)
                {
                    var costCategory = new CostCategory(Id, _key.BlockKey, _name, _description, _note, _isDefault);

                    provider = _provider != null ?
                        _provider.Update(transaction.Provider, costCategory) :
                        (ICostCategoryProvider)parentProvider.InsertCostCategory(transaction.Provider, costCategory);

                    syncInfo.SetHasChanges();
                        
                    // _provider and Altered are only set in the callback, so a transaction that
                    // never completes leaves the handle unchanged.
                    transaction.AddCallback<ICostCategoryProvider>(OnCommitComplete, provider);
                }
                else
                {
                    provider = _provider;
                }

                if (_effectiveDateCollection != null)
                {
                    // Effective dates are committed against the new or updated provider, so a new
                    // category must exist before its dates are written.
                    _effectiveDateCollection.Commit(transaction, provider, syncInfo);
                }
                return provider;
            }
            finally
            {
                syncInfo.EndChanges();
            }
        }

        /// <summary>
        /// Returns the changes.
        /// </summary>
        /// <param name="categoryHandle">The cost category handles for new cost category.</param>
        /// <param name="categoryName">The cost category name for edited cost category.</param>
        /// <param name="costCategory">The cost category changes for edited cost category.</param>
        /// <param name="effectiveDates">The removed, added, and changed effective dates for edited cost category.</param>
        internal void GetChanges(
            out CostCategoryHandle categoryHandle,
            out string categoryName,
            out CostCategory costCategory,
            out (List<EffectiveDate> removed, List<EffectiveDateHandle> added, List<(DateTime? oldDateTime, EffectiveDate IProvider, Dictionary<Guid, (List<Guid> addedMat, List<ProductCostHandle> handles, List<(ProductCost provider, List<LengthCostHandle> length)> changed)> changeDetails)> changed) effectiveDates)
        {
            // A new, uncommitted category is returned as a whole handle; the other out values stay
            // null for it.
            categoryHandle = _provider == null ? this : null;
            categoryName = null;
            costCategory = null;
            effectiveDates = (null, null, null);

            if (_provider != null)
            {
                categoryName = _provider.CostCategory.Name;
                costCategory = new CostCategory(Id, _key.BlockKey, _name, _description, _note, _isDefault);
                EffectiveDateCollection.GetChanges(out List<EffectiveDate> removed, out List<EffectiveDateHandle> added, out List<(DateTime?, EffectiveDate, Dictionary<Guid, (List<Guid>, List<ProductCostHandle>, List<(ProductCost, List<LengthCostHandle>)>)>)> changed);
                effectiveDates = (removed, added, changed);
            }
        }

        /// <summary>
        /// Applies the changes.
        /// </summary>
        /// <param name="costCategory">The cost category changes for edited cost category.</param>
        /// <param name="removed">The removed effective dates.</param>
        /// <param name="added">The added effective dates.</param>
        /// <param name="changed">The changed effective dates.</param>
        internal void ApplyChanges(BlockHandle block, IEnumerable<MaterialCategoryHandle> matCats, CostCategory costCategory, List<EffectiveDate> removed, List<EffectiveDateHandle> added, List<(DateTime? oldDateTime, EffectiveDate IProvider, Dictionary<Guid, (List<Guid> addedMat, List<ProductCostHandle> handles, List<(ProductCost provider, List<LengthCostHandle> length)> changed)> changeDetails)> changed)
        {
            // Fields are set directly to skip change notifications, and Altered is set afterward
            // so the next Commit writes these values.
            _name = costCategory.Name;
            _description = costCategory.Description;
            _note = costCategory.Note;
            _isDefault = costCategory.IsDefault;
            EffectiveDateCollection.ApplyChanges(block, matCats, removed, added, changed);
            Altered = true;
        }

        private void OnCommitComplete(ICostCategoryProvider arg)
        {
            _provider = arg;

            Altered = false;
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Equality and hashing rest on the id alone, so handles for the same category match even
        /// when their edits differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is CostCategoryHandle h)
            {
                return _id.Equals(h.Id);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

        public override string ToString()
        {
            return _name;
        }
        #endregion
    }
}
