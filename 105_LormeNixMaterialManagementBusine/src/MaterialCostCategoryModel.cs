/*
 * Represents one cost category of a configuration block, keyed by block ID and cost category ID.
 * The handle is found lazily in the parent block's CostCategoryCollection, and that lookup also
 * refreshes the cached name and default flag. The view-layer entity is built lazily from the
 * handle: its cost-effective dates are registered through the CostEffectiveDateCache, and its
 * facility costing factors are collected from the FacilityCostingCache. Update pushes entity
 * values, including the whole list of effective dates, back into the handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.MaterialManagement.BusinessEntities;
using BE = LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;


namespace LormeNix.MaterialManagement.BusinessModel
{
    // This class models a material cost category for a configuration block.
    public class MaterialCostCategoryModel
    {
        #region Fields


        // Unique identifier
        private readonly CostCategoryKey _key;

        // Handle needs refreshing
        private bool _refreshHandle;

        // Parent
        private readonly BlockModel _parent;

        // Contents
        private MaterialCostCategory _entity;
        /// <summary>
        /// Null until it is found in the parent block or passed in; a non-null value makes the
        /// model valid.
        /// </summary>
        private CostCategoryHandle _handle;

        #endregion

        #region Properties


        // Unique identifier: block ID and cost category ID
        public CostCategoryKey Key => _key;

        public Guid Id => _key.EntityID;

        // True if this object is valid
        public bool IsValid => Handle != null;

        // The parent
        public BlockModel Parent => _parent;

        // Entity: to be used by view-Layer
        public MaterialCostCategory Entity
        {
            get
            {
                if (_entity == null)
                {
                    // Checking IsValid first loads the handle, so CreateMaterialCostCategory can
                    // read _handle directly. An invalid model returns null without storing
                    // anything.
                    if (!this.IsValid || !_parent.IsValid)
                        return null;

                    CreateMaterialCostCategory();
                }

                return _entity;
            }
        }

        //Handle, can throw exception if not initialized
        public CostCategoryHandle Handle
        {
            get
            {
                if (_refreshHandle)
                {
                    // Cleared before the lookup, so an invalid parent or a missing ID is not
                    // retried. Later reads return _handle as it was left until Clear sets the flag
                    // again.
                    _refreshHandle = false;

                    if (!_parent.IsValid)
                        return null;

                    _handle = _parent.Handle.CostCategoryCollection.Find(Id);
                    if (_handle!=null)
                    {
                        _name = _handle.Name;
                        _isDefault = _handle.IsDefault;
                    }
                }

                return _handle;
            }
        }
        /// <summary>
        /// Name and IsDefault read only these fields. For the key-only constructor they stay empty
        /// and false until Handle has been read once.
        /// </summary>
        private string _name;
        public string Name => _name;
        private bool _isDefault;
        public bool IsDefault => _isDefault;

        public IEnumerable<CostEffectiveDateModel> CostEffectiveDates
        {
            get
            {
                // Dates come from the parent block's data model cache, looked up by this cost
                // category's ID, and are read fresh on each access.
                return _parent.Parent.CostEffectiveDateCache.GetEffectiveDates(_key.EntityID);
            }
        }

        #endregion


        #region Constructors

        // To be called by BlockModel only.
        internal MaterialCostCategoryModel
            (
            CostCategoryKey key,
            BlockModel parent
            )
        {
            _key = key;
            _parent = parent;
            _entity = null;
            _handle = null;
            // Only the key is known; the handle, name and default flag are filled on first Handle
            // access.
            _refreshHandle = true;
            _name = string.Empty;
            _isDefault = false;
        }

        // To be called by BlockModel only.
        internal MaterialCostCategoryModel
            (
            MaterialCostCategory entity,
            CostCategoryHandle handle,
            BlockModel parent
            )
        {
            _key = new CostCategoryKey(parent.Id, handle.Id);
            _parent = parent;
            _entity = entity;
            _handle = handle;
            _refreshHandle = false;
            // With an entity present, name and default flag come from the entity rather than from
            // the handle.
            _name = _entity.Name;
            _isDefault = _entity.IsDefault;
        }

        // To be called by BlockModel only.
        internal MaterialCostCategoryModel
            (
            CostCategoryHandle handle,
            BlockModel parent
            )
        {
            _key = new CostCategoryKey(parent.Id, handle.Id);
            _parent = parent;
            _entity = null;
            _handle = handle;
            _refreshHandle = false;
            _name = handle.Name;
            _isDefault = handle.IsDefault;
        }

        #endregion



        #region Methods

        // To be called by BlockModel only.
        internal void Clear()
        {
            // Returns the model to the key-only state, so the next Handle and Entity accesses
            // rebuild everything from the parent block.
            _entity = null;
            _handle = null;
            _refreshHandle = true;
            _name = string.Empty;
            _isDefault = false;
        }

        // Interface:
        // Updates entity or the contents of the configuration block. 
        // Does nothing if not valid.
        public void Update(BE.MaterialCostCategory entity)
        {
            // Stored even when invalid, so Entity then returns the caller's object without being
            // rebuilt.
            _entity = entity;
            if (IsValid)
            {
                // The key comes from the entity's block and ID, not from _key. Each new date
                // handle is keyed by this key together with the date's own ID.
                var key = new CostCategoryKey(entity.ConfigurationBlockId, entity.Id);

                // update handle
                _handle.Name = entity.Name;
                _handle.Description = entity.Description;
                _handle.IsDefault = entity.IsDefault;
                _handle.Note = entity.Note;
                _name = entity.Name;
                _isDefault = entity.IsDefault;
                // The handle's dates are replaced as a whole. For example, an entity with two
                // dates leaves exactly two EffectiveDateHandles, whatever the handle held before.
                _handle.EffectiveDateCollection.Replace(entity.CostEffectiveDates.Select(e => Exchange(key, e)));
            }
        }

        private EffectiveDateHandle Exchange(CostCategoryKey costCategoryKey, BE.CostEffectiveDate costEffectiveDate)
        {
            // Builds a handle that carries only the date's key and its effective date value.
            return new EffectiveDateHandle(new EffectiveDateKey(costCategoryKey, costEffectiveDate.Id), costEffectiveDate.EffectiveDate);
        }

        // Creates and updates the entity contents of the configuration block.
        private void CreateMaterialCostCategory()
        {
            // Create and initialize entity
            _entity = new MaterialCostCategory(
                                                _handle.Id,
                                                _handle.Name,
                                                _handle.Description,
                                                _handle.Note,
                                                _handle.IsDefault,
                                                _parent.Id,
                                                Timestamp.Empty
                                              );

            // Cost-effective dates
            DataModel.Instance.CostEffectiveDateCache.CreateCostEffectiveDateCache(this);

            // Facility costing factors
            foreach(var facilityCostingFactor in DataModel.Instance.FacilityCostingCache.Where(fc => fc.CostCategoryID == this.Id))
            {
                // Only facility costing entries whose CostCategoryID equals this model's ID are
                // read, and entries without an entity are skipped.
                FacilityMaterialCostCategory facilityCostCategory = facilityCostingFactor.Entity;
                if(facilityCostCategory!=null)
                    _entity.MaterialCostCategoryFacilities.Add(facilityCostCategory);
            }

             // Reference to parent
            _entity.ConfigurationBlock = Parent.Entity;
        }
        #endregion

    }
}
