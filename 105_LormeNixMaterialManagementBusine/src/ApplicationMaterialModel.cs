/*
 * Represents one material's assignment to an application category. Its validity is the boolean
 * flag on the parent category handle, indexed by material category id and then material id, and is
 * read once per refresh. The entity is built on first read from the key alone, with the material
 * and application category entities taken from their caches.
 */
using System;

using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Materials.Model;


namespace LormeNix.MaterialManagement.BusinessModel
{
    public class ApplicationMaterialModel
    {
        readonly ApplicationMaterialKey _key;

        bool _refreshHandle;
        bool _isValid;

        readonly DataModel _dataModel;

        ApplicationMaterial _entity;

        public ApplicationMaterialKey Key 
        { 
            get { return _key; } 
        }
        public Guid Id
        {
            get { return _key.EntityID; }
        }
        public bool IsValid {
            get 
            {
                // The flag is cleared first, so if the parent is invalid, later reads keep
                // returning the stored false until Clear.
                if (_refreshHandle)
                {
                    _refreshHandle = false;

                    ApplicationCategoryModel _parentModel = _dataModel.ApplicationCategoryCache[_key.ApplicationCategoryKey];
                    if (!_parentModel.IsValid) return false;

                    _isValid = _parentModel.Handle.ApplicationMaterials[_key.MaterialKey.MaterialCategoryKey][_key.MaterialKey.EntityID];
                }

                return _isValid;
            } 
        }
        internal DataModel DataModel
        {
            get { return _dataModel; }
        }
        public ApplicationMaterial Entity
        {
            get
            {
                if (_entity != null) return _entity;
                // Nothing is cached while invalid, so a read after Clear and a true flag can still
                // build the entity.
                if (!IsValid) return null;

                _entity = CreateApplicationMaterial();

                return _entity;
            }
        }


        internal ApplicationMaterialModel(ApplicationMaterialKey key, DataModel dataModel)
        {
            _key = key;
            _dataModel = dataModel;

            _entity = null;

            _refreshHandle = true;
            _isValid = false;
        }

        /// <summary>
        /// Starts valid with the given entity and never reads the assignment flag until Clear.
        /// </summary>
        internal ApplicationMaterialModel(ApplicationMaterial entity, ApplicationMaterialKey key, DataModel dataModel)
        {
            _key = key;
            _dataModel = dataModel;

            _entity = entity;

            _refreshHandle = false;
            _isValid = true;
        }

        internal void Clear()
        {
            _entity = null;

            _refreshHandle = true;
            _isValid = false;
        }

        private ApplicationMaterial CreateApplicationMaterial()
        {
            ApplicationMaterialKey _key = this._key;
            // Every constructor argument comes from the key, and the two linked entities are
            // fetched from the material and application category caches each time an entity is
            // built.
            var _value = new ApplicationMaterial(
                _key.EntityID,
                _key.MaterialKey.EntityID,
                _key.ApplicationCategoryKey,
                _key.MaterialKey.MaterialCategoryKey,
                Timestamp.Empty
            )
            {
                Material = _dataModel.MaterialCache[_key.MaterialKey].Entity,
                ApplicationCategory = _dataModel.ApplicationCategoryCache[_key.ApplicationCategoryKey].Entity
            };
            return _value;
        }

    }
}
