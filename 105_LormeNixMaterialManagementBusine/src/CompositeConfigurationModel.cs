/*
 * Wraps one configuration of a composite material, keyed by material key plus configuration id.
 * The handle is found on first read in the parent material's composite configuration collection,
 * and the CompositeConfiguration entity is built from it on first read and kept until Clear. The
 * constructors set up an unbound model, one bound to a handle and an entity, or one bound only to
 * a handle.
 */
using System;

using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Materials.Model;
using CompositeConfiguration = LormeNix.MaterialManagement.BusinessEntities.CompositeConfiguration;


namespace LormeNix.MaterialManagement.BusinessModel
{
    public class CompositeConfigurationModel
    {
        readonly CompositeConfigurationKey _key;

        bool _refreshHandle;

        readonly DataModel _dataModel;

        CompositeConfiguration _entity;

        CompositeConfigurationHandle _handle;

        public CompositeConfigurationKey Key 
        { 
            get { return _key; } 
        }
        public Guid Id
        {
            get { return _key.EntityID; }
        }
        public bool IsValid 
        {
            get { return Handle != null; } 
        }
        public CompositeConfiguration Entity
        {
            get 
            {
                // The entity is built only while valid; reads while invalid return null and cache
                // nothing.
                if ((_entity == null) && IsValid)
                {
                    _entity = Exchange(_key.MaterialKey.EntityID, Handle);
                }

                return _entity;
            }
        }

        internal CompositeConfigurationHandle Handle
        {
            get 
            {
                if (_refreshHandle)
                {
                    // Cleared before the checks, so a failed lookup or a non-composite parent
                    // gives null on every later read until Clear.
                    _refreshHandle = false;

                    MaterialModel _parentModel = _dataModel.MaterialCache[_key.MaterialKey];
                    if (!_parentModel.IsValid) return null;

                    CompositeMaterialHandle _materialHandle = _parentModel.Handle as CompositeMaterialHandle;
                    // Only composite material handles carry configurations; any other handle type
                    // leaves the model unbound.
                    if (_materialHandle == null) return null;

                    _handle = _materialHandle.CompositeConfigurationCollection.Find(this.Id);
                }

                return _handle;
            }
        }

        #region CTORS

        internal CompositeConfigurationModel(CompositeConfigurationKey key, DataModel dataModel)
        {
            _key = key;
            _dataModel = dataModel;

            _entity = null;
            _handle = null;
            _refreshHandle = true;
        }

        internal CompositeConfigurationModel(CompositeConfigurationKey key, CompositeConfiguration entity, CompositeConfigurationHandle handle, DataModel dataModel)
        {
            _key = key;
            _dataModel = dataModel;

            _entity = entity;

            _handle = handle;
            _refreshHandle = false;
        }

        internal CompositeConfigurationModel(CompositeConfigurationKey key, CompositeConfigurationHandle handle, DataModel dataModel)
        {
            _key = key;
            _dataModel = dataModel;

            _entity = null;

            _handle = handle;
            _refreshHandle = false;
        }

        #endregion

        internal void Clear()
        {
            _entity = null;

            _handle = null;
            _refreshHandle = true;
        }

        /// <summary>
        /// Builds the entity from the handle's id, the given material id and an empty timestamp,
        /// then copies the member ids and the selection pairs in the handle's order.
        /// </summary>
        public static CompositeConfiguration Exchange(Guid materialId, CompositeConfigurationHandle v5)
        {
            var _value = new CompositeConfiguration
            (
                v5.Id,
                materialId,
                Timestamp.Empty
            );

            foreach (var _member in v5.MemberList)
            {
                _value.CompositeMemberItemIds.Add(_member);
            }

            foreach (var _selection in v5.SelectionList)
            {
                // Each selection pair is added under its own key with its value.
                _value.ConfigurationCategoryIdItemIdMap.Add(
                    _selection.Key,
                    _selection.Value
                );
            }

            return _value;
        }
    }
}
