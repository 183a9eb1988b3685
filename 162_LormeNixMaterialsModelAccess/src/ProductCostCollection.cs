/*
 * Caches product costs per material category and loads each category only when it is first
 * requested, or when BatchLoad hands over pre-fetched data. Commit, Rollback and GetChanges walk
 * only the categories already in the cache, so categories never touched are never written.
 * GetChanges and ApplyChanges move pending deletes, inserts and updates between two collections as
 * a dictionary keyed by category ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
  #region ProductCostCollection

  public sealed class ProductCostCollection
  {
    #region Members

    /// <summary>
    /// Keyed by material category ID; an entry exists only for categories that have been read or
    /// batch loaded.
    /// </summary>
    private readonly Dictionary<Guid, MaterialCategoryProductCosts> _lookupProductCosts;
    private IEffectiveDateProvider _parentProvider;

    #endregion

    #region Properties

    public ProductCostHandle this[MaterialKey key]
    {
      get
      {
        // Looks up the category first, loading it if needed, then finds the material within it by
        // EntityID.
        return this[key.MaterialCategoryKey][key.EntityID];
      }
    }

    public MaterialCategoryProductCosts this[Guid matCatId]
    {
      get
      {
        MaterialCategoryProductCosts productCosts;
        if (!_lookupProductCosts.TryGetValue(matCatId, out productCosts))
        {
          // With no parent provider the category gets an empty cost set instead of a query, so
          // this indexer never returns null.
          productCosts = _parentProvider == null
            ? new MaterialCategoryProductCosts()
            : new MaterialCategoryProductCosts(_parentProvider.GetProductCosts(null, matCatId));
          // Cached so that later reads and edits of the same category share one object.
          _lookupProductCosts.Add(matCatId, productCosts);
        }
        return productCosts;
      }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Load the product costs collection, grouped by material category. 
    /// Based on the specific material being requested (in this[Guid matCatId]), only that category is loaded.
    /// </summary>
    public ProductCostCollection(IEffectiveDateProvider parentProvider)
    {
      _parentProvider = parentProvider;
      _lookupProductCosts = new Dictionary<Guid, MaterialCategoryProductCosts>();
    }

    #endregion

    #region Methods

    /// <summary>
    /// The provider passed in here is used for the writes, not the one captured at construction.
    /// </summary>
    internal void Commit(Transaction transaction, IEffectiveDateProvider parentProvider, DataSyncInfo syncInfo)
    {
      foreach (MaterialCategoryProductCosts matCatProductCosts in _lookupProductCosts.Values)
      {
        matCatProductCosts.Commit(transaction, parentProvider, syncInfo);
      }
    }

    internal void Rollback()
    {
      foreach (MaterialCategoryProductCosts matCatProductCosts in _lookupProductCosts.Values)
      {
        matCatProductCosts.Rollback();
      }
    }

    internal void GetChanges(out Dictionary<Guid, (List<Guid> deletes, List<ProductCostHandle> inserts, List<(ProductCost,List<LengthCostHandle>)> updates)> lookupChangedCosts)
    {
      lookupChangedCosts = new Dictionary<Guid, (List<Guid> deletes, List<ProductCostHandle> inserts, List<(ProductCost, List<LengthCostHandle>)> updates)>();

      foreach (KeyValuePair<Guid, MaterialCategoryProductCosts> kvp in _lookupProductCosts)
      {
        kvp.Value.GetChanges(out List<Guid> deletes, out List<ProductCostHandle> inserts, out List<(ProductCost,List<LengthCostHandle>)> updates);

        // Categories with no pending change are left out, so an empty dictionary means there is
        // nothing to apply.
        if (deletes.Any() || inserts.Any() || updates.Any())
          lookupChangedCosts.Add(kvp.Key, (deletes, inserts, updates));
      }
    }

    internal void ApplyChanges(Dictionary<Guid, (List<Guid> deletes, List<ProductCostHandle> inserts, List<(ProductCost, List<LengthCostHandle>)> updates)> lookupChangedCosts)
    {
      foreach (KeyValuePair<Guid, (List<Guid> deletes, List<ProductCostHandle> inserts, List<(ProductCost, List<LengthCostHandle>)> updates)> kvp in lookupChangedCosts)
      {
        // Going through the indexer loads any target category that is not cached yet before its
        // changes are applied.
        this[kvp.Key].ApplyChanges(kvp.Value.deletes, kvp.Value.inserts, kvp.Value.updates);
      }
    }

    /// <summary>
    /// Find the product cost with the specified material key.
    /// </summary>
    public ProductCostHandle Find(MaterialKey materialKey)
    {
      return Find(materialKey.MaterialCategoryKey, materialKey.EntityID);
    }

    /// <summary>
    /// Find the product cost with the specified category and material IDs.
    /// </summary>
    public ProductCostHandle Find(Guid matCatId, Guid materialId)
    {
      return this[matCatId].Find(materialId);
    }

    /// <summary>
    /// Loads the collection for the specified material category.
    /// </summary>
    internal void BatchLoad(MaterialCategoryCosts matCatCosts)
    {
      // Batch data is ignored when there is no provider, which matches the indexer's empty
      // fallback.
      if (_parentProvider == null)
        return;

      // An already cached category is kept as is, so its pending edits are not replaced by the
      // batch data; this also keeps Add from throwing on a duplicate key.
      if (_lookupProductCosts.ContainsKey(matCatCosts.MaterialCategoryId))
        return;

      MaterialCategoryProductCosts productCosts = new MaterialCategoryProductCosts(matCatCosts);
      _lookupProductCosts.Add(matCatCosts.MaterialCategoryId, productCosts);
    }
    #endregion
  }

  #endregion
}
