/*
 * Caches ApplicationMaterialModel objects by ApplicationMaterialKey for one DataModel, filling the
 * dictionary a whole application category at a time. Loading a category asks the data handle for
 * its linked material categories, walks the category handle's application materials for them, and
 * adds one model per material id not already cached. A key that loading does not produce still
 * gets a model whose IsValid checks the assignment flag later, so lookups never return null.
 * Insert and Delete change the in-memory assignment flag on the category handle together with the
 * cache, without saving anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessEntities;


namespace LormeNix.MaterialManagement.BusinessModel
{
    public class ApplicationMaterialCache
    {
        readonly DataModel _dataModel;

        Dictionary<ApplicationMaterialKey, ApplicationMaterialModel> _cache;

        public ApplicationMaterialModel this[ApplicationMaterialKey key]
        {
            get
            {
                ApplicationMaterialModel _value;

                // On a miss the whole parent category is loaded, not just the requested key.
                if (!_cache.TryGetValue(key, out _value))
                {
                    ApplicationCategoryModel _parentModel = _dataModel.ApplicationCategoryCache[key.ApplicationCategoryKey];
                    _value = Load(key, _parentModel);
                }

                return _value;
            }
        }


        internal ApplicationMaterialCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _cache = new Dictionary<ApplicationMaterialKey,ApplicationMaterialModel>();
        }

        internal void Clear()
        {
            _cache.Clear();
        }

        #region Implementation

        private void Load(ApplicationCategoryModel parentModel)
        {
            var _matCatIds = _dataModel.DataHandle.GetMaterialCategoriesByAppCat(parentModel.Handle).Select(mc => mc.Id);

            foreach (var _mcaHandle in parentModel.Handle.GetApplicationMaterials(_matCatIds))
            {
                foreach (var _mid in _mcaHandle.MaterialIDs)
                {
                    // Create and store the model if it doesn't already exist
                    ApplicationMaterialKey _key = ApplicationMaterialKey.Create(new MaterialKey(_mcaHandle.Id, _mid), parentModel.Id);
                    // Skipping existing keys keeps models already handed out and avoids Add
                    // throwing on a duplicate key.
                    if (_cache.ContainsKey(_key)) continue;
                    _cache.Add(_key, new ApplicationMaterialModel(_key, _dataModel));
                }
            }
        }

        /// <summary>
        /// Private load method, expects that all given parameters are valid.
        /// </summary>
        ApplicationMaterialModel Load(ApplicationMaterialKey key, ApplicationCategoryModel parentModel)
        {
            Load(parentModel);

            // Either the load or the fallback below creates a (possibly) invalid model.
            ApplicationMaterialModel _value;
            if (!_cache.TryGetValue(key, out _value))
            {
                // The fallback model starts with its refresh pending, so its validity is decided
                // when IsValid is first read.
                _value = new ApplicationMaterialModel(key, _dataModel);
                _cache.Add(key, _value);
            }

            return _value;
        }

        #endregion

        /// <summary>
        /// Works like the indexer, but the caller supplies the parent model, so the application
        /// category cache is not consulted.
        /// </summary>
        public ApplicationMaterialModel Find(ApplicationMaterialKey key, ApplicationCategoryModel parentModel)
        {
            ApplicationMaterialModel _value;
            if (!_cache.TryGetValue(key, out _value))
            {
                Load(parentModel);
                if (!_cache.TryGetValue(key, out _value))
                {
                    _value = new ApplicationMaterialModel(key, _dataModel);
                    _cache.Add(key, _value);
                }
            }

            return _value;
        }


        public IEnumerable<Guid> GetIdsByParent(Guid appCatId)
        {
            ApplicationCategoryModel _parentModel = _dataModel.ApplicationCategoryCache[appCatId];
            Load(_parentModel);
            // Filters the whole cache by application category id, so models added by the fallback
            // or by Insert for that category are included; the query is deferred and reads the
            // dictionary when enumerated.
            return _cache.Values.Where(m => (m.Key.ApplicationCategoryKey == appCatId)).Select(m => m.Id);
        }

        public IEnumerable<ApplicationMaterialModel> GetByParent(Guid appCatId)
        {
            ApplicationCategoryModel _parentModel = _dataModel.ApplicationCategoryCache[appCatId];
            Load(_parentModel);
            return _cache.Values.Where(m => (m.Key.ApplicationCategoryKey == appCatId));
        }

        public ApplicationMaterialModel Insert(ApplicationMaterial entity)
        {
            MaterialKey _key = new MaterialKey(entity.MaterialCategoriesID, entity.MaterialsID);
            ApplicationMaterialKey _assocKey = ApplicationMaterialKey.Create(_key, entity.ApplicationCategoryId);
            ApplicationMaterialModel _model;
            if (_cache.TryGetValue(_assocKey, out _model))
            {
                // A cached model that is still valid makes Insert throw ApplicationException; an
                // invalid one, such as a fallback model, is removed and replaced.
                if (_model.IsValid) throw new ApplicationException("Insert failure: entity already exists.");
                _cache.Remove(_assocKey);
            }

            // WARNING: This doesn't save anything. It simply updates the model so that it
            // matches the entity.
            _dataModel.ApplicationCategoryCache[entity.ApplicationCategoryId].Handle.ApplicationMaterials[_key.MaterialCategoryKey][_key.EntityID] = true;

            // The new model is marked valid with the given entity and does not read the assignment
            // flag until cleared.
            _model = new ApplicationMaterialModel(entity, _assocKey, _dataModel);
            _cache.Add(_assocKey, _model);

            return _model;
        }

        public void Delete(ApplicationMaterial entity)
        {
            MaterialKey _key = new MaterialKey(entity.MaterialCategoriesID, entity.MaterialsID);
            ApplicationMaterialKey _assocKey = ApplicationMaterialKey.Create(_key, entity.ApplicationCategoryId);
            ApplicationMaterialModel _model;
            if (_cache.TryGetValue(_assocKey, out _model))
            {
                // Clearing the removed model makes anyone still holding it re-read the flag, which
                // the next statement sets to false.
                _model.Clear();
                _cache.Remove(_assocKey);
            }

            // WARNING: This doesn't save anything. It simply updates the model so that it
            // matches the entity.
            _dataModel.ApplicationCategoryCache[entity.ApplicationCategoryId].Handle.ApplicationMaterials[_key.MaterialCategoryKey][_key.EntityID] = false;
        }
    }
}
