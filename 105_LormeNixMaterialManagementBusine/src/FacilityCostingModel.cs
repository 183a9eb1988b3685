/*
 * Wraps one facility-to-cost-category row with an id, an optional entity, an optional handle and
 * copies of the facility id, cost category id, default flag and effective date. Handle is loaded
 * on demand from DataHandle.FacilityCostingCollection, or built from the entity when the
 * collection has no match, and each load overwrites the copied values. Entity is built from Handle
 * on demand. The value properties return empty defaults while neither an entity nor a handle can
 * be found. Clear returns the model to the state the id-only constructor gives.
 */
using LormeNix.Materials.Model;
using LormeNix.Common.BusinessEntities;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessModel.Cache;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessEntities;
using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.MaterialManagement.BusinessModel
{
    /// <summary>
    /// Represents configuration Model side of Cache
    /// </summary>
    public class FacilityCostingModel
    {
        private readonly Guid _id;
        private readonly DataModel _parent;
        private FacilityMaterialCostCategory _entity;
        private FacilityCostingHandle _handle;
        /// <summary>
        /// These copies are set by the constructors and overwritten whenever Handle is loaded; the
        /// properties read them only when an entity or handle exists.
        /// </summary>
        private Guid _idFacility;
        private Guid _idCostCategory;
        private bool _isDefault;
        private DateTime? _effectiveDate;

        #region Properties

        /// <summary>
        /// Gets the id.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
        }
        /// <summary>
        /// Gets the parent.
        /// </summary>
        internal DataModel Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// Gets the entity.
        /// </summary>
        public FacilityMaterialCostCategory Entity
        {
            get
            {
                if (_entity == null)
                {
                    // When Handle is null the result is null and _entity stays null, so the next
                    // read tries again.
                    _entity = CreateFacilityCosting(Handle);
                }
                return _entity;
            }
        }

        /// <summary>
        /// Gets the handle.
        /// </summary>
        internal FacilityCostingHandle Handle
        {
            get
            {
                // The lookup runs only while _handle is null; once set, it is kept until Clear.
                if (_handle == null)
                {
                    _handle = _parent.DataHandle.FacilityCostingCollection.Find(_id);
                    // With no handle and no entity, nothing is set, so a later read searches the
                    // collection again.
                    if (_handle == null && _entity == null)
                        return null;
                    // The handle built from the entity is not added to the collection, and its
                    // cost category key is resolved from the entity's category id.
                    if (_handle == null)
                    {
                        var costCategory = _parent.DataHandle.FindCostCategoryKey(_entity.MaterialCostCategoriesId);
                        _handle = new FacilityCostingHandle(_id, _entity.FacilityId, costCategory, _entity.IsDefault, _entity.EffectiveDate);
                    }
                    // Handle values replace any copied from the entity in the constructor.
                    _idFacility = _handle.FacilityID;
                    _idCostCategory = _handle.CostCategoryKey.EntityID;
                    _isDefault = _handle.IsDefault;
                    _effectiveDate = _handle.EffectiveDate;
                }
                return _handle;
            }
        }


        /// <summary>
        /// Gets the facility ID.
        /// </summary>
        public Guid FacilityID
        {
            // Handle is read only when _entity is null, so a model with an entity returns its
            // stored copy without a lookup; an id-only model with no match in the collection
            // returns Guid.Empty.
            get { return _entity == null && Handle == null ? Guid.Empty : _idFacility; }
        }


        /// <summary>
        /// Gets the cost category ID.
        /// </summary>
        public Guid CostCategoryID
        {
            // Same pattern as FacilityID, with Guid.Empty as the empty value.
            get { return _entity == null && Handle == null ? Guid.Empty : _idCostCategory; }
        }

        /// <summary>
        /// Gets if material cost category is the default for this facility.
        /// </summary>
        public bool IsDefault
        {
            // Same pattern as FacilityID, with false as the empty value.
            get { return _entity == null && Handle == null ? false : _isDefault; }
        }

        /// <summary>
        /// Gets the effective date associated to which cost this is relevent to.
        /// </summary>
        public DateTime? EffectiveDate
        {
            // Same pattern as FacilityID, with null as the empty value.
            get { return _entity == null && Handle == null ? (DateTime?)null : _effectiveDate; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FacilityCostingModel"/> class.
        /// </summary>
        internal FacilityCostingModel(Guid id, DataModel parent)
        {
            // Everything starts empty; the first read of Handle or of a value property searches
            // the collection.
            _id = id;
            _parent = parent;
            _entity = null;
            _handle = null;
            _idFacility = Guid.Empty;
            _idCostCategory = Guid.Empty;
            _isDefault = false;
            _effectiveDate = null;
        }

        /// <summary>
        /// Values come from the entity; _handle is null, so a first Handle read that finds a match
        /// overwrites them.
        /// </summary>
        internal FacilityCostingModel(FacilityMaterialCostCategory entity, DataModel parent)
        {
            _id = entity.Id;
            _parent = parent;
            _entity = entity;
            _handle = null;
            _idFacility = entity.FacilityId;
            _idCostCategory = entity.MaterialCostCategoriesId;
            _isDefault = entity.IsDefault;
            _effectiveDate = entity.EffectiveDate;
        }

        /// <summary>
        /// The handle is supplied, so Handle never searches the collection until Clear.
        /// </summary>
        internal FacilityCostingModel(FacilityCostingHandle handle, DataModel parent)
        {
            _id = handle.Id;
            _parent = parent;
            _entity = null;
            _handle = handle;
            _idFacility = handle.FacilityID;
            _idCostCategory = handle.CostCategoryKey.EntityID;
            _isDefault = handle.IsDefault;
            _effectiveDate = handle.EffectiveDate;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Clears the cache.
        /// </summary>
        internal void Clear()
        {
            // Resets to the id-only state, so the next read of Handle searches the collection
            // again.
            _entity = null;
            _handle = null;
            _idFacility = Guid.Empty;
            _idCostCategory = Guid.Empty;
            _isDefault = false;
            _effectiveDate = null;
        }

        /// <summary>
        /// Creates a FacilityCosting from a FacilityCostingHandle
        /// </summary>
        /// <param name="v5">The v5.</param>
        /// <returns></returns>
        public static FacilityMaterialCostCategory CreateFacilityCosting(FacilityCostingHandle v5)
        {
            // A null handle gives a null entity, which Entity relies on to retry later.
            if (v5 == null)
                return null;

            // The cost category key is reduced to its EntityID, and the new entity gets an empty
            // timestamp.
            return new FacilityMaterialCostCategory(v5.Id,
                                               v5.FacilityID,
                                               v5.CostCategoryKey.EntityID,
                                               v5.IsDefault,
                                               Timestamp.Empty,
                                               v5.EffectiveDate
                                               );
        }

        #endregion Methods
    }

}
