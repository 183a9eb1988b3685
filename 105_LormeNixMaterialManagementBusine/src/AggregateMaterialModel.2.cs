/*
 * Wraps one aggregate material as a business entity built lazily from an aggregate product handle.
 * The handle is found through the data model's material category cache, using the category and
 * entity IDs in the key, and IsValid reflects whether that lookup produced a handle. Reading
 * Entity builds an AggregateMaterial once from the handle. It fills defaults for finish, grade and
 * manufacturing, sets the supplier domain and empty plating, and attaches an AggregateProduct as
 * extended properties. Clear forces both the handle and the entity to be looked up and rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public class AggregateMaterialModel : IHandleRefreshModel<AggregateProductHandle>
    {
        #region Enumerators

        public enum EditState
        {
            None, Insert, Delete
        }

        #endregion Enumerators

        #region Fields

        // used to retrieve the materials handle
        private readonly AggregateProductKey _key;

        // tracks whether an entity has been changed or references refreshed
        private bool _refreshHandle;

        private readonly DataModel _parent;

        private AggregateMaterial _entity;
        private AggregateProductHandle _handle;

        #endregion Fields

        #region Properties

        public AggregateProductKey Key
        {
            get { return _key; }
        }

        #region IModelData: members

        public Guid Id
        {
            get { return _key.EntityID; }
        }

        public bool IsValid
        {
            get { return (Handle != null); }
        }

        #endregion IModelData: members

        internal DataModel Parent
        {
            get { return _parent; }
        }

        public AggregateMaterial Entity
        {
            get
            {
                // The entity is built once. A missing handle keeps this returning null until Clear
                // restores the refresh flag.
                if (_entity == null)
                {
                    if (!IsValid) return null;
                    CreateAggregateMaterial();
                }
                return _entity;
            }
        }
        private AggregateProductHandle Handle
        {
            get
            {
                // The flag is reset before searching, so a failed lookup is not retried until
                // Clear. An invalid data model yields null without changing _handle.
                if (_refreshHandle)
                {
                    _refreshHandle = false;
                    if (!_parent.IsValid) return null;
                    // Resolves the category model through the cache, which may itself load it, and
                    // then searches that category's aggregate product collection for this entity
                    // ID.
                    _handle = _parent.MaterialCategoryCache[_key.MaterialCategoryKey].Handle.AggregateProductCollection.Find(_key.EntityID);
                }
                return _handle;
            }
        }

        #endregion Properties

        #region Construction/Destruction

        /// <summary>
        /// Used for IDs the category did not list; the handle is resolved on first use.
        /// </summary>
        internal AggregateMaterialModel(AggregateProductKey key, DataModel parent)
        {
            _key = key;
            _parent = parent;

            _entity = null;
            _handle = null;
            _refreshHandle = true;
        }

        /// <summary>
        /// Used by Insert. The key takes OriginalMaterialCategoryId, not the category the handle
        /// was added to.
        /// </summary>
        internal AggregateMaterialModel(AggregateMaterial entity, AggregateProductHandle handle, DataModel parent)
        {
            _key = new AggregateProductKey(entity.OriginalMaterialCategoryId, entity.Id);
            _parent = parent;

            _entity = entity;
            _handle = handle;
            _refreshHandle = false;
        }

        /// <summary>
        /// Used when the handle is already known; only the entity is built later.
        /// </summary>
        internal AggregateMaterialModel(AggregateProductHandle handle, Guid matCatId, DataModel parent)
        {
            _key = new AggregateProductKey(matCatId, handle.Id);
            _parent = parent;

            _entity = null;
            _handle = handle;
            _refreshHandle = false;
        }

        #endregion Construction/Destruction

        #region Functions

        internal void Clear()
        {
            _entity = null;
            _handle = null;
            _refreshHandle = true;
        }

        /// <summary>
        /// Each call builds a new entity and replaces any earlier one; a missing handle leaves
        /// _entity null.
        /// </summary>
        public void CreateAggregateMaterial()
        {
            AggregateProductHandle handle = Handle;
            if (handle == null)
            {
                _entity = null;
                return;
            }
            _handle = handle;

            // Insert strips this same suffix before storing the handle name, so the entity shows
            // the bare name with the suffix reattached.
            String parsedName = string.Format(Resource.Alias_NameUOMSuffixFormat, handle.UnitOfMeasure);

            Guid idManufacturing = Guid.Empty;
            Guid idFinish = EnumManager.DefaultFinish.Id;
            Guid idGrade = Guid.Empty;

            // Create a SupplierHandle for the aggregate if it exists
            SupplierHandle supplierHandle = null;
            if (_parent.SupplierCache.SupplierDomainEntityId != Guid.Empty)
            {
                supplierHandle = new SupplierHandle(_parent.SupplierCache.SupplierDomainEntityId, Resource.Process_SystemProvided);
            }

            // Create an AggregateMaterial
            _entity = new AggregateMaterial(handle.Id, handle.Name + parsedName, idManufacturing, handle.IsObsolete);

            // A null handle alias falls back to the suffixed name.
            _entity.Alias = handle.Alias == null ? handle.Name + parsedName : handle.Alias;
            _entity.UnitOfMeasure = handle.UnitOfMeasure;

            // Assign missing fields for AggregateMaterial
            _entity.FinishId = idFinish;
            _entity.ManufacturingId = idManufacturing;
            _entity.GradeId = idGrade;
            _entity.Quantity = handle.Quantity;
            _entity.SupplierEntityId = _parent.SupplierCache.SupplierDomainEntityId;

            // Selects the ID of the type whose ID equals the handle's category key. The result is
            // therefore that same key, or Guid.Empty (the FirstOrDefault default) when no type
            // matches.
            _entity.MaterialCategoryTypeId = (from m in _parent.MasterAdaptor.Select<MaterialCategoryType>()
                                              where m.MaterialCategoryTypeID == handle.Key.MaterialCategoryKey
                                              select m.MaterialCategoryTypeID).FirstOrDefault();
            _entity.OriginalMaterialCategoryId = handle.Key.MaterialCategoryKey;
            _entity.OriginalMaterialsId = handle.Key.EntityID;

            _entity.IsLinked = false;
            _entity.WasteFactor = handle.WasteFactor;
            // Aggregates get no processes and no plate metal types.
            _entity.SetPlatingInformation(
                    new Process[0],
                    new List<PlateAssemblyMetalType>());
            _entity.ActivationQuantity = handle.ActivationQuantity;
            _entity.CriticalSize = handle.CriticalSize;

            // A new random ID is generated on every build, so rebuilding after Clear gives a
            // different value.
            _entity.WebMaterialId = Guid.NewGuid();

            // set aggregate unit of measure
            UnitOfMeasure unitOfMeasure = EnumManager.UnitOfMeasureList[handle.UnitOfMeasure];

            // create and set the extended properties
            AggregateProduct aggregateProduct = new AggregateProduct(_entity.Id, handle.Name, handle.Alias);
            // The extended properties use the bare handle name and the handle's raw alias, which
            // may be null, unlike the entity's alias fallback.
            aggregateProduct.ActivationQuantity = handle.ActivationQuantity;
            aggregateProduct.CriticalSize = handle.CriticalSize;
            aggregateProduct.IsObsolete = handle.IsObsolete;
            aggregateProduct.MaterialCategoryId = handle.Key.MaterialCategoryKey;
            aggregateProduct.OriginalMaterialId = handle.Key.EntityID;
            aggregateProduct.Quantity = handle.Quantity;
            aggregateProduct.UnitOfMeasure = unitOfMeasure;
            aggregateProduct.WasteFactor = handle.WasteFactor;
            _entity.ExtendedMaterialProperties = aggregateProduct;
        }
        #endregion Functions
    }
}
