/*
 * Caches CompositeConfigurationModel objects by configuration id. Loading reads a material's
 * handle and, only when it is a composite material handle, adds a model for each of its
 * configurations not yet cached; other material kinds add nothing. Lookup by key loads the parent
 * material on a miss and otherwise falls back to an unbound model. Lookup by bare id first asks
 * the data handle for the full key and then goes through the key lookup, so both paths return a
 * model rather than null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;


namespace LormeNix.MaterialManagement.BusinessModel
{
    public class CompositeConfigurationCache
    {
        readonly DataModel _dataModel;

        /// <summary>
        /// Keyed by configuration id alone, so the same id under two materials would share one
        /// entry.
        /// </summary>
        Dictionary<Guid, CompositeConfigurationModel> _cache;


        public CompositeConfigurationModel this[CompositeConfigurationKey key]
        {
            get
            {
                CompositeConfigurationModel _value;

                if (!_cache.TryGetValue(key.EntityID, out _value))
                {
                    MaterialModel _parentModel = _dataModel.MaterialCache[key.MaterialKey];
                    _value = Load(key, _parentModel);
                }

                return _value;
            }
        }

        public CompositeConfigurationModel this[Guid id]
        {
            get
            {
                CompositeConfigurationModel _value;

                if (!_cache.TryGetValue(id, out _value))
                {
                    CompositeConfigurationKey _key = _dataModel.DataHandle.FindCompositeConfigurationKey(id);
                    // Reuses the key indexer, which loads the parent material and falls back to an
                    // unbound model.
                    _value = this[_key];
                }

                return _value;
            }
        }


        internal CompositeConfigurationCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _cache = new Dictionary<Guid, CompositeConfigurationModel>();
        }

        internal void Clear()
        {
            _cache.Clear();
        }


        #region Implementation

        private void Load(MaterialModel parentModel)
        {
            CompositeMaterialHandle _materialHandle = parentModel.Handle as CompositeMaterialHandle;
            if (_materialHandle != null)
            {
                foreach (var _handle in _materialHandle.CompositeConfigurationCollection)
                {
                    // Create and store the model if it doesn't already exist
                    if (_cache.ContainsKey(_handle.Id)) continue;

                    CompositeConfigurationKey _key = new CompositeConfigurationKey(parentModel.Key, _handle.Id);
                    _cache.Add(_handle.Id, new CompositeConfigurationModel(_key, _handle, _dataModel));
                }
            }
        }

        /// <summary>
        /// Private load method, expects that all given parameters are valid.
        /// </summary>
        CompositeConfigurationModel Load(CompositeConfigurationKey key, MaterialModel parentModel)
        {
            Load(parentModel);

            // Either the load or the fallback below creates a (possibly) invalid model.
            CompositeConfigurationModel _value;
            if (!_cache.TryGetValue(key.EntityID, out _value))
            {
                // The fallback model has its refresh pending; it binds if the parent later lists
                // this configuration and stays invalid otherwise.
                _value = new CompositeConfigurationModel(key, _dataModel);
                _cache.Add(key.EntityID, _value);
            }

            return _value;
        }

        #endregion

        public CompositeConfigurationModel Find(CompositeConfigurationHandle handle, MaterialModel parentModel)
        {
            CompositeConfigurationModel _value;

            if (!_cache.TryGetValue(handle.Id, out _value))
            {
                Load(parentModel);
                if (!_cache.TryGetValue(handle.Id, out _value))
                {
                    // When loading does not yield the id, the caller's handle is bound directly,
                    // so this model is valid even though the parent's collection does not list it.
                    CompositeConfigurationKey _key = new CompositeConfigurationKey(parentModel.Key, handle.Id);
                    _value = new CompositeConfigurationModel(_key, handle, _dataModel);
                    _cache.Add(handle.Id, _value);
                }
            }

            return _value;
        }

        public IEnumerable<CompositeConfigurationModel> GetByParent(Guid idParent)
        {
            MaterialModel _parentModel = _dataModel.MaterialCache[idParent];
            Load(_parentModel);
            // Matches on the material's entity id only, so configurations cached under any
            // material key with that id are returned.
            return _cache.Values.Where(c => (c.Key.MaterialKey.EntityID == idParent));
        }

        public IEnumerable<Guid> GetCompositeMemberIdsByConfigurationId(Guid idConfiguration)
        {
            var _model = this[idConfiguration];

            // Unknown or unbound configurations give an empty sequence rather than null.
            if (!_model.IsValid)
            {
                return Enumerable.Empty<Guid>();
            }

            return _model.Handle.MemberList;
        }
    }
}
