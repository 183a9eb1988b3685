/*
 * Caches quantity consumption rule models per scheme in two levels, scheme id → (rule id → model),
 * and fills each scheme's level from its handle's rule collection the first time that scheme is
 * accessed. Lookups by key create and keep placeholder models for unknown ids. Insert writes a new
 * handle into the scheme handle's collection and caches its model. Realize appends the cached
 * rules' entities to the scheme model's Entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities.RoundingWastage;

namespace LormeNix.MaterialManagement.BusinessModel
{
  public class QuantityConsumptionRuleCache
  {
    private readonly DataModel _dataModel;
    /// <summary>
    /// A scheme has an entry only after its rules have been loaded, and Clear empties it.
    /// </summary>
    private Dictionary<Guid, Dictionary<Guid, QuantityConsumptionRuleModel>> _cacheLookup;
    /// <summary>
    /// Never returns null. An unknown rule id gets a key-only model that is stored, so the same
    /// instance comes back later; IsValid shows whether the handle exists.
    /// </summary>
    public QuantityConsumptionRuleModel this[MaterialRuleKey key]
    {
      get
      {
        Dictionary<Guid, QuantityConsumptionRuleModel> cache = GetCache(key.SchemeKey);

        if (!cache.TryGetValue(key.EntityID, out QuantityConsumptionRuleModel model))
        {
          var parent = _dataModel.QuantityConsumptionSchemeCache[key.SchemeKey];
          model = new QuantityConsumptionRuleModel(key, parent);
          cache.Add(key.EntityID, model);
        }
        return model;
      }
    }

    internal QuantityConsumptionRuleCache(DataModel dataModel)
    {
      _dataModel = dataModel;
      _cacheLookup = new Dictionary<Guid, Dictionary<Guid, QuantityConsumptionRuleModel>>();
    }

    /// <summary>
    /// Leaves the models already handed out untouched; the next access rebuilds them from the
    /// handles.
    /// </summary>
    internal void Clear() => _cacheLookup.Clear();

    private Dictionary<Guid, QuantityConsumptionRuleModel> GetCache(MaterialSchemeKey parentKey)
    {
      if (!_cacheLookup.TryGetValue(parentKey.EntityID, out Dictionary<Guid, QuantityConsumptionRuleModel> cache))
      {
        var parent = _dataModel.QuantityConsumptionSchemeCache[parentKey];
        cache = LoadCache(parent);
        _cacheLookup.Add(parent.Id, cache);
      }
      return cache;
    }

    // cache retrieval for create new scheme
    private Dictionary<Guid, QuantityConsumptionRuleModel> GetCache(QuantityConsumptionSchemeModel parentModel)
    {
      if (!_cacheLookup.TryGetValue(parentModel.Id, out Dictionary<Guid, QuantityConsumptionRuleModel> cache))
      {
        cache = LoadCache(parentModel);
        _cacheLookup.Add(parentModel.Id, cache);
      }
      return cache;
    }

    /// <summary>
    /// An invalid scheme gives an empty dictionary. If a rule id repeats, only the first handle is
    /// kept.
    /// </summary>
    private Dictionary<Guid, QuantityConsumptionRuleModel> LoadCache(QuantityConsumptionSchemeModel parentModel)
    {
      var cache = new Dictionary<Guid, QuantityConsumptionRuleModel>();

      if (parentModel.IsValid)
      {
        foreach (QuantityConsumptionRuleHandle handle in parentModel.Handle.QuantityConsumptionRuleCollection)
        {
          if (!cache.ContainsKey(handle.Id))
          {
            var model = new QuantityConsumptionRuleModel(handle, parentModel);
            cache.Add(handle.Id, model);
          }
        }
      }
      return cache;
    }

    /// <summary>
    /// The Select is deferred and reads the cached values when enumerated.
    /// </summary>
    public IEnumerable<Guid> GetIdsByParent(Guid idParent)
    {
      var parent = _dataModel.QuantityConsumptionSchemeCache[idParent];
      return GetCache(parent.Key).Values.Select(c => c.Id);
    }

    public IEnumerable<QuantityConsumptionRuleModel> GetByParent(Guid idParent)
    {
      QuantityConsumptionSchemeModel parent = _dataModel.QuantityConsumptionSchemeCache[idParent];
      return GetCache(parent.Key).Values;
    }

    /// <summary>
    /// A cached model with no handle is discarded and replaced. A valid rule with the same id
    /// throws ApplicationException. The removal must happen before the Add, which throws on a
    /// duplicate key.
    /// </summary>
    public QuantityConsumptionRuleModel Insert(QuantityRoundingWastageRule entity)
    {
      QuantityConsumptionSchemeModel parentModel = _dataModel.QuantityConsumptionSchemeCache[entity.SchemesID];
      Dictionary<Guid, QuantityConsumptionRuleModel> cache = GetCache(parentModel);

      if (cache.TryGetValue(entity.Id, out QuantityConsumptionRuleModel model))
      {
        if (model.IsValid)
          throw new ApplicationException("Insert failure: entity already exists.");
        cache.Remove(entity.Id);
      }

      // A null application category is stored as Guid.Empty, but the material category and
      // material ids are passed on unchanged.
      Guid applicationId = entity.ApplicationCategoriesID ?? Guid.Empty;

      QuantityConsumptionRuleHandle handle = new QuantityConsumptionRuleHandle(entity.Id, applicationId,
      entity.WastageType, entity.WastageValue, entity.IsObsolete, entity.MaterialCategoriesID, entity.MaterialsID);
      parentModel.Handle.QuantityConsumptionRuleCollection.Add(handle);
      // Created with the entity already set, so Entity does not rebuild it from the handle.
      model = new QuantityConsumptionRuleModel(entity, handle, parentModel);
      cache.Add(entity.Id, model);

      return model;
    }

    /// <summary>
    /// Loads the scheme's rules first if they are not cached yet.
    /// </summary>
    public void Realize(QuantityConsumptionSchemeModel parentModel)
    {
      Dictionary<Guid, QuantityConsumptionRuleModel> cache = GetCache(parentModel);

      // Rules with no handle give a null Entity, and those nulls are skipped.
      parentModel.Entity.AddRange(cache.Values.Select(d => d.Entity).Where(e => e != null));
    }
  }
}
