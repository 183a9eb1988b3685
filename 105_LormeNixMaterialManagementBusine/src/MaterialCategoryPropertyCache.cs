/*
 * Caches one MaterialCategoryPropertyModel per property definition id, each linking a material
 * category to a property type and a display unit value. A cache miss loads every property
 * definition of the owning category. Only categories whose handle is a UserMaterialCategoryHandle
 * hold definitions; all others yield none. Insert adds a new PropertyDefinitionHandle to the
 * category handle and caches a model that wraps it, while IsMaterialPropertyInUse loads every
 * category so it can search all definitions. Models find their handle through the category cache
 * and build their entity lazily, turning the stored integer display unit back into an
 * ExternalUnits value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public class MaterialCategoryPropertyCache
    {
        private readonly DataModel _dataModel;
        /// <summary>
        /// Keyed by property definition id across all categories. Entries can be handle-less models
        /// created for ids that their category did not list.
        /// </summary>
        private Dictionary<Guid, MaterialCategoryPropertyModel> _cache;

        public MaterialCategoryPropertyModel this[PropertyDefinitionKey key]
        {
            get
            {
                MaterialCategoryPropertyModel me;
                if(!_cache.TryGetValue(key.EntityID, out me))
                {
                    // The key carries its category id, which is enough to reach the category model
                    // and load all of its definitions.
                    MaterialCategoryModel parentModel = _dataModel.MaterialCategoryCache[key.MaterialCategoryKey];
                    me = Load(key, parentModel);
                }
                return me;
            }
        }
        public MaterialCategoryPropertyModel this[Guid id]
        {
            get
            {
                MaterialCategoryPropertyModel me;
                if (!_cache.TryGetValue(id, out me))
                {
                    // A bare id is first resolved to its full key through the data handle, then
                    // loaded through the key indexer.
                    PropertyDefinitionKey key = _dataModel.DataHandle.FindPropertyDefinitionKey(id);
                    me = this[key];
                }
                return me;
            }
        }
        
        
        internal MaterialCategoryPropertyCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _cache = new Dictionary<Guid, MaterialCategoryPropertyModel>();
        }

        internal void Clear()
        {
            _cache.Clear();
        }

        void Load(MaterialCategoryModel parentModel)
        {
            UserMaterialCategoryHandle matCat = parentModel.Handle as UserMaterialCategoryHandle;
            // Categories without a user handle add no definitions, so lookups on them end in a
            // handle-less model from the keyed Load.
            if (matCat == null) return;
            
            foreach (var v in matCat.PropertyDefinitionCollection)
            {
                if (!_cache.ContainsKey(v.Id))
                {
                    // Existing entries are kept, so models already handed out stay the ones in the
                    // cache.
                    _cache.Add(v.Id, new MaterialCategoryPropertyModel(v, parentModel.Id, _dataModel));
                }
            }
        }
        MaterialCategoryPropertyModel Load(PropertyDefinitionKey key, MaterialCategoryModel parentModel)
        {
            Load(parentModel);

            MaterialCategoryPropertyModel me;
            if (!_cache.TryGetValue(key.EntityID, out me))
            {
                // This placeholder searches the category for its handle on first use, and whether
                // it is valid depends on that search.
                me = new MaterialCategoryPropertyModel(key, _dataModel);
                _cache.Add(key.EntityID, me);
            }

            return me;
        }

        public MaterialCategoryPropertyModel Find(PropertyDefinitionHandle handle, MaterialCategoryModel parentModel)
        {
            MaterialCategoryPropertyModel me;
            if (!_cache.TryGetValue(handle.Id, out me))
            {
                Load(parentModel);
                if (!_cache.TryGetValue(handle.Id, out me))
                {
                    // A handle still missing after the load gets a model built directly around it,
                    // keyed under the given category id.
                    me = new MaterialCategoryPropertyModel(handle, parentModel.Id, _dataModel);
                    _cache.Add(handle.Id, me);
                }
            }
            return me;
        }

        public IEnumerable<MaterialCategoryPropertyModel> GetByMaterialCategory(Guid matCatId)
        {
            var parentModel = _dataModel.MaterialCategoryCache[matCatId];
            Load(parentModel);

            // Filters on the category id stored in each key instead of reading the category handle
            // again. The result is a deferred query over the live cache.
            return _cache.Values.Where(a => a.Key.MaterialCategoryKey == matCatId);
        }
        public IEnumerable<Guid> GetIdsByParent(Guid idParent)
        {
            var parentModel = _dataModel.MaterialCategoryCache[idParent];
            Load(parentModel);
            
            return _cache.Values.Where(a => a.Key.MaterialCategoryKey == idParent).Select(a => a.Id);
        }
        public bool IsMaterialPropertyInUse(Guid idPropertyType)
        {
            // Definitions are cached per category only on demand, so every category in the
            // category cache is loaded first; the cost grows with the number of categories.
            foreach (MaterialCategoryModel matCatModel in _dataModel.MaterialCategoryCache)
            {
                Load(matCatModel);
            }
            // Only valid models count, so placeholders for ids that have no handle are ignored.
            return _cache.Values.Any(v => v.IsValid && v.Handle.PropertyTypeID == idPropertyType);
        }

        public MaterialCategoryPropertyModel Insert(MaterialCategoryProperty entity)
        {
            MaterialCategoryPropertyModel existingModel;
            // An invalid cached model for the id is dropped and replaced; a valid one makes the
            // insert throw.
            if (_cache.TryGetValue(entity.Id, out existingModel))
            {
                if (existingModel.IsValid)
                {
                    throw new ApplicationException("Insert failure: entity already exists.");
                }
                _cache.Remove(entity.Id);
            }

            var matCatModel = _dataModel.MaterialCategoryCache[entity.MaterialCategoriesID];
            var handle = matCatModel.Handle as UserMaterialCategoryHandle;

            // If the specified display Property Type is not defined in the DataStore,
            // use the first defined Property Type instead.
            var displayPropType = handle
                .GetDisplayPropertyTypes(_dataModel.DataHandle.PropertyTypeCollection)
                .FirstOrDefault(pt => pt.PropertyTypeID == entity.MaterialPropertiesID);
            if (displayPropType == null)
            {
                displayPropType = handle
                    .GetDisplayPropertyTypes(_dataModel.DataHandle.PropertyTypeCollection)
                    .First();
            }

            int displayUnitType = entity.DisplayUnit.HasValue ? (int)entity.DisplayUnit.Value : -1; // -1 means the display Property Type has no unit conversion

            // Add new display to material category
            var v = new PropertyDefinitionHandle(entity.Id, entity.MaterialPropertiesID, displayUnitType);
            // The handle joins the category before the model is cached, so a later Load of this
            // category finds the id already cached and keeps this model.
            handle.PropertyDefinitionCollection.Add(v);
            existingModel = new MaterialCategoryPropertyModel(entity, v, _dataModel);

            _cache.Add(entity.Id, existingModel);

            return existingModel;
        }
    }

    public class MaterialCategoryPropertyModel
    {
        private readonly PropertyDefinitionKey _key;
        /// <summary>
        /// When set, the handle must be found again through the category cache on the next Handle
        /// read.
        /// </summary>
        private bool _refreshHandle;

        private readonly DataModel _dataModel;
        private MaterialCategoryProperty _entity;
        private PropertyDefinitionHandle _handle;

        public PropertyDefinitionKey Key { get { return _key; } }

        public Guid Id { get { return _key.EntityID; } }

        /// <summary>
        /// Reading IsValid may run the handle search through the category cache.
        /// </summary>
        public bool IsValid { get { return this.Handle != null; } }
        internal DataModel DataModel { get { return _dataModel; } }

        public MaterialCategoryProperty Entity
        {
            get
            {
                if (_entity == null)
                {
                    // The IsValid check also loads the handle that CreateMaterialCategoryProperty
                    // then receives.
                    if (!IsValid) return null;
                    _entity = CreateMaterialCategoryProperty(_key.MaterialCategoryKey, this.Handle);
                }
                return _entity;
            }
        }
        public PropertyDefinitionHandle Handle
        {
            get
            {
                if (_refreshHandle)
                {
                    // The flag is cleared first, so a failed search is not tried again until Clear
                    // sets the flag.
                    _refreshHandle = false;

                    // The current MaterialCategoryProperty corresponds to a PropertyDefinition.
                    var matCatModel = _dataModel.MaterialCategoryCache[_key.MaterialCategoryKey];
                    var matCatHandle = matCatModel.Handle as UserMaterialCategoryHandle;
                    // Both checks are needed: a valid category can still have a non-user handle,
                    // and such a handle holds no property definitions.
                    if (!matCatModel.IsValid || matCatHandle == null) return null;

                    _handle = matCatHandle.PropertyDefinitionCollection.Find(Id);
                }
                return _handle;
            }
        }

        internal MaterialCategoryPropertyModel(PropertyDefinitionKey key, DataModel dataModel)
        {
            _key = key;
            _dataModel = dataModel;

            _entity = null;
            _handle = null;
            _refreshHandle = true;
        }
        internal MaterialCategoryPropertyModel(MaterialCategoryProperty entity, PropertyDefinitionHandle handle, DataModel dataModel)
        {
            // Category, property type and definition ids come from the entity, the same values
            // Insert used to build the handle.
            _key = new PropertyDefinitionKey(entity.MaterialCategoriesID, entity.MaterialPropertiesID, entity.Id);
            _dataModel = dataModel;

            _entity = entity;
            _handle = handle;
            _refreshHandle = false;
        }
        internal MaterialCategoryPropertyModel(PropertyDefinitionHandle handle, Guid matCatId, DataModel dataModel)
        {
            _key = new PropertyDefinitionKey(matCatId, handle.PropertyTypeID, handle.Id);
            _dataModel = dataModel;

            _entity = null;
            _handle = handle;
            _refreshHandle = false;
        }

        internal void Clear()
        {
            _entity = null;
            _handle = null;
            _refreshHandle = true;
        }

        public static MaterialCategoryProperty CreateMaterialCategoryProperty(Guid matCatId, PropertyDefinitionHandle v)
        {
            // Any negative stored unit becomes -1 and is still wrapped as a value, so the result
            // is never null. For example, a stored -1 yields an ExternalUnits with value -1, and a
            // stored 3 yields ExternalUnits 3.
            Nullable<Foundation.Units.ExternalUnits> displayUnit = new Nullable<Foundation.Units.ExternalUnits>((Foundation.Units.ExternalUnits)(v.DisplayUnitType < 0 ? -1 : v.DisplayUnitType));
            var entity = new MaterialCategoryProperty(v.Id, v.PropertyTypeID, matCatId, displayUnit, Materials.Model.Timestamp.Empty);
            // The property type entity comes from the property cache of the DataModel singleton,
            // not from the model's own data model.
            entity.MaterialProperty = DataModel.Instance.MaterialPropertyCache[entity.MaterialPropertiesID].Entity;
            return entity;
        }
    }
}
