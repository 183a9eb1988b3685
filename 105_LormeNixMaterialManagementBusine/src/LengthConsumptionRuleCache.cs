/*
 * Keeps a per-scheme cache of length consumption rule models and fills it lazily from the rule
 * handles held by each scheme's handle. An outer dictionary maps a scheme id to an inner
 * dictionary that maps a rule id to its model, and the inner dictionary is built the first time
 * that scheme is touched. Insert and Update write to the scheme handle's rule collection as well
 * as to the cache, so a later Realize, which appends the cached rules' entities to the scheme
 * model's Entity, includes them. Clear drops every inner dictionary, so the next access reloads
 * from the handles.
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
  public class LengthConsumptionRuleCache
  {
    /// <summary>
    /// Resolves parent schemes by key or by id through its length consumption scheme cache.
    /// </summary>
    private readonly DataModel _dataModel;
    /// <summary>
    /// Maps a scheme id to its rule id → model dictionary; a scheme has an entry only after its
    /// rules have been loaded.
    /// </summary>
    private Dictionary<Guid, Dictionary<Guid, LengthConsumptionRuleModel>> _cacheLookup;
    /// <summary>
    /// Never returns null. If the rule id is not among the scheme's loaded rules, a key-only model
    /// is created and stored, so repeated lookups with the same key return the same instance. Check
    /// IsValid to know whether a handle was found.
    /// </summary>
    public LengthConsumptionRuleModel this[MaterialRuleKey key]
    {
      get
      {
        Dictionary<Guid, LengthConsumptionRuleModel> cache = GetCache(key.SchemeKey);

        if (!cache.TryGetValue(key.EntityID, out LengthConsumptionRuleModel model))
        {
          // The key-only model resolves its handle later by searching this parent's rule
          // collection for the rule id.
          var parent = _dataModel.LengthConsumptionSchemeCache[key.SchemeKey];
          model = new LengthConsumptionRuleModel(key, parent);
          cache.Add(key.EntityID, model);
        }
        return model;
      }
    }

    internal LengthConsumptionRuleCache(DataModel dataModel)
    {
      _dataModel = dataModel;
      _cacheLookup = new Dictionary<Guid, Dictionary<Guid, LengthConsumptionRuleModel>>();
    }

    /// <summary>
    /// Drops only the nested dictionaries and does not clear the models already handed out; the
    /// next access builds new models from the handles.
    /// </summary>
    internal void Clear() => _cacheLookup.Clear();


    /// <summary>
    /// Resolves the scheme from its key on first use, loads its rules, and stores the new
    /// dictionary under the resolved scheme's Id.
    /// </summary>
    private Dictionary<Guid, LengthConsumptionRuleModel> GetCache(MaterialSchemeKey parentKey)
    {
      if (!_cacheLookup.TryGetValue(parentKey.EntityID, out Dictionary<Guid, LengthConsumptionRuleModel> cache))
      {
        var parent = _dataModel.LengthConsumptionSchemeCache[parentKey];
        cache = LoadCache(parent);
        _cacheLookup.Add(parent.Id, cache);
      }
      return cache;
    }

    // cache retrieval for create new scheme
    private Dictionary<Guid, LengthConsumptionRuleModel> GetCache(LengthConsumptionSchemeModel parentModel)
    {
      if (!_cacheLookup.TryGetValue(parentModel.Id, out Dictionary<Guid, LengthConsumptionRuleModel> cache))
      {
        cache = LoadCache(parentModel);
        _cacheLookup.Add(parentModel.Id, cache);
      }
      return cache;
    }

    /// <summary>
    /// An invalid scheme yields an empty dictionary. If a rule id appears twice in the collection,
    /// only the first handle is kept.
    /// </summary>
    private Dictionary<Guid, LengthConsumptionRuleModel> LoadCache(LengthConsumptionSchemeModel parentModel)
    {
      var cache = new Dictionary<Guid, LengthConsumptionRuleModel>();

      if (parentModel.IsValid)
      {
        foreach (LengthConsumptionRuleHandle handle in parentModel.Handle.LengthConsumptionRuleCollection)
        {
          if (!cache.ContainsKey(handle.Id))
          {
            var model = new LengthConsumptionRuleModel(handle, parentModel);
            cache.Add(handle.Id, model);
          }
        }
      }
      return cache;
    }

    /// <summary>
    /// Goes through the resolved scheme's key, so the scheme's rules are loaded if needed. The
    /// Select is deferred and reads the cache when enumerated.
    /// </summary>
    public IEnumerable<Guid> GetIdsByParent(Guid idParent)
    {
      LengthConsumptionSchemeModel parent = _dataModel.LengthConsumptionSchemeCache[idParent];
      return GetCache(parent.Key).Values.Select(c => c.Id);
    }

    public IEnumerable<LengthConsumptionRuleModel> GetByParent(Guid idParent)
    {
      LengthConsumptionSchemeModel parent = _dataModel.LengthConsumptionSchemeCache[idParent];
      return GetCache(parent.Key).Values;
    }


    /// <summary>
    /// Adds a rule to the scheme named by entity.SchemesID. A cached model with no handle, such as
    /// a key-only placeholder, is removed and replaced. A valid rule with the same id throws
    /// ApplicationException.
    /// </summary>
    public LengthConsumptionRuleModel Insert(LengthRoundingWastageRule entity)
    {
      LengthConsumptionSchemeModel parentModel = _dataModel.LengthConsumptionSchemeCache[entity.SchemesID];
      Dictionary<Guid, LengthConsumptionRuleModel> cache = GetCache(parentModel);

      if (cache.TryGetValue(entity.Id, out LengthConsumptionRuleModel model))
      {
        if (model.IsValid)
          throw new ApplicationException("Insert failure: entity already exists.");
        cache.Remove(entity.Id);
      }

      return Insert(entity, parentModel, cache);
    }

    /// <summary>
    /// Acts as an upsert. A missing rule, or one whose handle cannot be found, is inserted as new.
    /// Otherwise the existing handle's fields are overwritten in place and the same model instance
    /// is returned.
    /// </summary>
    public LengthConsumptionRuleModel Update(LengthRoundingWastageRule entity)
    {
      LengthConsumptionSchemeModel parentModel = _dataModel.LengthConsumptionSchemeCache[entity.SchemesID];
      Dictionary<Guid, LengthConsumptionRuleModel> cache = GetCache(parentModel);

      if (!cache.TryGetValue(entity.Id, out LengthConsumptionRuleModel model))
        return Insert(entity, parentModel, cache);
      if (!model.IsValid)
      {
        cache.Remove(entity.Id);
        return Insert(entity, parentModel, cache);
      }

      var handle = model.Handle;
      // A null category id is stored as Guid.Empty, the same as in Insert.
      handle.ApplicationID = entity.ApplicationCategoriesID ?? Guid.Empty;
      handle.CostType = entity.CostType;
      handle.EntityTypeMember = (short)entity.Member;
      handle.EntityTypeSubGroupID = entity.EntityTypeSubGroupID ?? Guid.Empty;
      handle.IsObsolete = entity.IsObsolete;
      handle.MaterialCategoryID = entity.MaterialCategoriesID ?? Guid.Empty;
      handle.MaxLength = entity.MaxLength;
      handle.StockType = entity.StockType;
      handle.StockValue = entity.StockValue;
      handle.WastageType = entity.WastageType;
      handle.WastageValue = entity.WastageValue;

      return model;
    }

    /// <summary>
    /// Shared by Insert and Update. The caller must already have removed any earlier entry for the
    /// id, because Dictionary.Add throws on a duplicate key. The handle joins the scheme handle's
    /// collection before the model is cached.
    /// </summary>
    private LengthConsumptionRuleModel Insert(LengthRoundingWastageRule entity, LengthConsumptionSchemeModel parentModel, Dictionary<Guid, LengthConsumptionRuleModel> cache)
    {
      var applicationId = entity.ApplicationCategoriesID ?? Guid.Empty;
      var subGroupId = entity.EntityTypeSubGroupID ?? Guid.Empty;
      var materialCategoryId = entity.MaterialCategoriesID ?? Guid.Empty;

      LengthConsumptionRuleHandle handle = new LengthConsumptionRuleHandle(entity.Id, applicationId,
        entity.WastageType, entity.WastageValue, entity.IsObsolete, subGroupId, (short)entity.Member,
        materialCategoryId, entity.MaxLength, entity.StockType, entity.StockValue, entity.CostType);
      parentModel.Handle.LengthConsumptionRuleCollection.Add(handle);
      // The model is given the entity directly, so Entity returns it without rebuilding it from
      // the handle.
      LengthConsumptionRuleModel model = new LengthConsumptionRuleModel(entity, handle, parentModel);
      cache.Add(entity.Id, model);

      return model;
    }

    /// <summary>
    /// Uses the model overload of GetCache, so a scheme that has not been loaded yet is loaded from
    /// its handle before its entities are appended.
    /// </summary>
    public void Realize(LengthConsumptionSchemeModel parentModel)
    {
      Dictionary<Guid, LengthConsumptionRuleModel> cache = GetCache(parentModel);

      // Rules with no handle give a null Entity, and those nulls are skipped.
      parentModel.Entity.AddRange(cache.Values.Select(d => d.Entity).Where(e => e != null));
    }
  }
}
