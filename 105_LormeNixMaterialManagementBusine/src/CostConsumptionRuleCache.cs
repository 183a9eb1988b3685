using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessEntities.RoundingWastage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.MaterialManagement.BusinessModel
{
    /// <summary>
    /// Provides a collection of managemnte structures to support operations on the <see cref="CostConsumptionRuleModel"/>.
    /// </summary>
    public class CostConsumptionRuleCache
    {
        #region Fields

        /// <summary>
        /// The data model.
        /// </summary>
        private readonly DataModel _dataModel;

        /// <summary>
        /// The cache of costConsumptionScheme model dictionaries.
        /// </summary>
        private Dictionary<Guid, Dictionary<Guid, CostConsumptionRuleModel>> _cacheLookup;

        #endregion Fields

        #region Indexers

        /// <summary>
        /// Gets an value consumption rule based on the specified rule key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The value consumption rule per the specified key.</returns>
        public CostConsumptionRuleModel this[MaterialRuleKey key]
        {
            // A rule that is not found is still cached, as a model whose IsValid is false, so
            // repeated lookups of a missing id return the same instance instead of searching the
            // handle collection each time.
            get
            {
                // Retrieve cache specific to parent
                Dictionary<Guid, CostConsumptionRuleModel> cacheParent = GetCache(key.SchemeKey);

                CostConsumptionRuleModel rule;
                // Return specified rule (or add an empty one)
                if (!cacheParent.TryGetValue(key.EntityID, out rule))
                {
                    // Find the specified scheme
                    CostConsumptionSchemeModel scheme = _dataModel.CostConsumptionSchemeCache[key.SchemeKey];
                    // The placeholder resolves its handle lazily on first access to Handle, so it
                    // becomes valid if the rule is later added to the scheme's handle collection
                    // before that first access.
                    rule = new CostConsumptionRuleModel(key, scheme);
                    cacheParent.Add(key.EntityID, rule);
                }

                return rule;
            }
        }

        #endregion Indexers

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CostConsumptionRuleCache"/> class.
        /// </summary>
        /// <param name="dataModel">The data model.</param>
        internal CostConsumptionRuleCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _cacheLookup = new Dictionary<Guid, Dictionary<Guid, CostConsumptionRuleModel>>();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Removes all items from this instance.
        /// </summary>
        internal void Clear()
        {
            _cacheLookup.Clear();
        }

        /// <summary>
        /// Gets to the cache for the specified values per the parent key.
        /// </summary>
        /// <param name="parentKey">The parent key.</param>
        /// <returns></returns>
        private Dictionary<Guid, CostConsumptionRuleModel> GetCache(MaterialSchemeKey parentKey)
        {
            // Retrieve cache specific to parent
            Dictionary<Guid, CostConsumptionRuleModel> cacheParent;
            // The outer dictionary is keyed by scheme id; the lookup uses the key's EntityID but
            // the add uses model.Id, which are the same only while the scheme cache returns a
            // model built from this key.
            if (!_cacheLookup.TryGetValue(parentKey.EntityID, out cacheParent))
            {
                // Find the parent block model
                CostConsumptionSchemeModel model = _dataModel.CostConsumptionSchemeCache[parentKey];
                // LoadCache is called once per scheme; rules added to the handle collection
                // afterwards reach this cache only through Insert or the indexer.
                cacheParent = LoadCache(model);
                _cacheLookup.Add(model.Id, cacheParent);
            }

            return cacheParent;
        }

        /// <summary>
        /// Gets the cache for the specified values.
        /// </summary>
        /// <param name="parentModel">The parent model.</param>
        /// <returns></returns>
        private Dictionary<Guid, CostConsumptionRuleModel> GetCache(CostConsumptionSchemeModel parentModel)
        {
            // Find cache by parent id
            Dictionary<Guid, CostConsumptionRuleModel> cacheParent;
            if (!_cacheLookup.TryGetValue(parentModel.Id, out cacheParent))
            {
                cacheParent = LoadCache(parentModel);
                _cacheLookup.Add(parentModel.Id, cacheParent);
            }
            return cacheParent;
        }

        /// <summary>
        /// Loads the cache.
        /// </summary>
        /// <param name="parentModel">The parent model.</param>
        /// <returns></returns>
        private Dictionary<Guid, CostConsumptionRuleModel> LoadCache(CostConsumptionSchemeModel parentModel)
        {
            Dictionary<Guid, CostConsumptionRuleModel> cacheParent = new Dictionary<Guid, CostConsumptionRuleModel>();
            // An invalid scheme yields an empty dictionary that is still cached, so later calls
            // see no rules for it until Clear is called.
            if (parentModel.IsValid)
            {
                foreach (CostConsumptionRuleHandle rule in parentModel.Handle.CostConsumptionRuleCollection)
                {
                    // Duplicate rule ids in the handle collection are ignored after the first,
                    // which keeps Add from throwing.
                    if (!cacheParent.ContainsKey(rule.Id))
                    {
                        cacheParent.Add(rule.Id, new CostConsumptionRuleModel(rule, parentModel));
                    }
                }
            }

            return cacheParent;
        }

        /// <summary>
        /// Gets the cost consumption rule ids by parent.
        /// </summary>
        /// <param name="idParent">The id parent.</param>
        /// <returns></returns>
        public IEnumerable<Guid> GetIdsByParent(Guid idParent)
        {
            CostConsumptionSchemeModel parentModel = _dataModel.CostConsumptionSchemeCache[idParent];
            // Returns a lazy query over the live dictionary; enumerating it after an Insert into
            // the same scheme throws, because the dictionary has changed.
            return from c in GetCache(parentModel.Key).Values
                   select c.Id;
        }

        /// <summary>
        /// Gets the costConsumption rule modelss by parent.
        /// </summary>
        /// <param name="idParent">The id parent.</param>
        /// <returns></returns>
        public IEnumerable<CostConsumptionRuleModel> GetByParent(Guid idParent)
        {
            CostConsumptionSchemeModel parentModel = _dataModel.CostConsumptionSchemeCache[idParent];
            // Returns the cached dictionary's value collection itself, not a copy, so it reflects
            // later inserts.
            return GetCache(parentModel.Key).Values;
        }

        /// <summary>
        /// Inserts the CostConsumptionRule for the specified value consumption rule.
        /// </summary>
        /// <param name="entity">The value consumption rule to be inserted.</param>
        /// <returns>A model for the newly inserted CostConsumptionRule.</returns>
        public CostConsumptionRuleModel Insert(CostWastageRule entity)
        {
            // Find the parent model
            CostConsumptionSchemeModel parentModel = _dataModel.CostConsumptionSchemeCache[entity.SchemesID];
            Dictionary<Guid, CostConsumptionRuleModel> cacheParent = GetCache(parentModel);

            CostConsumptionRuleModel model;
            // An existing invalid model is a placeholder from the indexer and is replaced; only a
            // model with a handle counts as a duplicate.
            if (cacheParent.TryGetValue(entity.Id, out model))
            {
                // Check for a valid rule model object
                if (model.IsValid)
                {
                    throw new ApplicationException("Insert failure: entity already exists.");
                }
                else
                {
                    // Remove the invalid model since we are starting anew
                    cacheParent.Remove(entity.Id);
                }
            }

            // Insert the rule to the handle model
            CostConsumptionRuleHandle ruleHandle = new CostConsumptionRuleHandle(
                entity.Id,
                entity.MaterialCategoriesID,
                (LormeNix.Materials.Common.CostConsumptionProductType)entity.ProductType,
                entity.CostValue,
                entity.IsObsolete);
            // The handle is added to the scheme's collection before the model is cached, so a
            // failure here leaves the cache unchanged.
            parentModel.Handle.CostConsumptionRuleCollection.Add(ruleHandle);

            // Create and caches a CostConsumptionRuleModel for this handle object
            model = new CostConsumptionRuleModel(entity, ruleHandle, parentModel);
            cacheParent.Add(entity.Id, model);
            return model;
        }

        /// <summary>
        /// Realizes the handle model given the parent entity model.
        /// </summary>
        /// <param name="parentModel">The parent entity model.</param>
        public void Realize(CostConsumptionSchemeModel parentModel)
        {
            Dictionary<Guid, CostConsumptionRuleModel> cacheParent = GetCache(parentModel);
            // Appends every valid cached rule's entity to the scheme entity; calling this twice for
            // the same entity adds each rule twice, and invalid placeholders are skipped.
            parentModel.Entity.AddRange(from d in cacheParent.Values
                                        where d.IsValid
                                        select d.Entity);
        }

        #endregion Methods
    }

}
