/*
 * Wraps one aggregate product, identified by a material-category id plus an entity id, and binds
 * it to a handle found in the parent material category's aggregate product collection. The lookup
 * happens on the first read of AggregateProductHandle while a refresh is pending. On success the
 * handle's name, alias, description and quantities are copied into fields and kept current through
 * its PropertyChanged event. The AggregateMaterial entity is built from the handle on first read
 * and kept until Clear, which detaches the event, resets the copied fields and sets the lookup
 * pending again.
 */
using System;
using System.ComponentModel;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.ModelAccess.Interface;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.Resources;
using IMaterial = LormeNix.MaterialManagement.BusinessInterfaces.IMaterial;
using IMaterialProduct = LormeNix.Materials.ModelAccess.Interface.IMaterialProduct;


namespace LormeNix.MaterialManagement.BusinessModel
{
    public class AggregateMaterialModel : IMaterialModel
    {
        /// <summary>
        /// When true, the next read of AggregateProductHandle searches the parent category for the
        /// handle; only the constructor that takes a key and Clear set it.
        /// </summary>
        bool _refreshHandle;

        readonly AggregateProductKey _key;
        readonly MaterialKey _materialKey;

        readonly DataModel _dataModel;

        AggregateMaterial _entity;

        AggregateProductHandle _handle;
        string _description;
        string _originalName;
        string _alias;
        int _quantity;
        int _activationQuantity;

        public AggregateProductKey Key 
        { 
            get { return _key; } 
        }
        public MaterialKey MaterialKey 
        { 
            get { return _materialKey; } 
        }
        public Guid Id 
        { 
            get { return _key.EntityID; } 
        }
        public Guid MaterialCategoryId 
        {
            get { return AggregateProduct.TypeId; } 
        }
        public bool IsValid 
        {
            get { return AggregateProductHandle != null; } 
        }
        internal DataModel DataModel
        {
            get { return _dataModel; }
        }
        public IMaterial Entity
        {
            get { return AggregateMaterial; }
        }
        public AggregateMaterial AggregateMaterial
        {
            get 
            {
                if (_entity != null) return _entity;

                // Nothing is cached while no handle is bound, so a later read after Clear and a
                // successful lookup can still build the entity.
                if (!IsValid) return null;

                _entity = CreateAggregate(_key.MaterialCategoryKey, AggregateProductHandle);

                return _entity;
            }
        }
        public IMaterialProduct Handle
        {
            get { return AggregateProductHandle; }
        }
        public AggregateProductHandle AggregateProductHandle
        {
            get 
            {
                if (_refreshHandle)
                {
                    // The flag is cleared before the parent check, so an invalid parent or a
                    // failed search gives null on every later read until Clear sets the flag
                    // again.
                    _refreshHandle = false;

                    MaterialCategoryModel _parentModel = _dataModel.MaterialCategoryCache[_key.MaterialCategoryKey];
                    if (!_parentModel.IsValid) return null;

                    _handle = _parentModel.Handle.AggregateProductCollection.Find(this.Id);

                    if (_handle != null)
                    {
                        UpdateFieldsFromHandle();
                        // Subscribing only after a successful lookup pairs each bound handle with
                        // one subscription, which Clear removes.
                        _handle.PropertyChanged += OnHandlePropertyChanged;
                    }
                }

                return _handle;
            }
        }

        public string Name
        {
            get
            {
                // The alias wins only when it holds a non-whitespace character; an alias of "  "
                // falls back to the original name.
                if (!string.IsNullOrWhiteSpace(_alias))
                {
                    return _alias;
                }
                else
                {
                    return _originalName;
                }
            }
        }


        public string Description
        {
            get { return _description; }
        }

        public string OriginalName
        {
            get { return _originalName; }
        }

        public string Alias
        {
            get { return _alias; }
        }

        public int Quantity
        {
            get { return _quantity; }
        }

        public int ActivationQuantity
        {
            get { return _activationQuantity; }
        }

        public bool IsComposite
        {
            get { return false; }
        }

        #region CTORS

        /// <summary>
        /// Starts unbound: Clear sets the refresh flag, so the first handle read does the lookup;
        /// with no handle yet, Clear skips the unsubscribe.
        /// </summary>
        internal AggregateMaterialModel(AggregateProductKey key, DataModel dataModel)
        {
            _key = key;
            _materialKey = new MaterialKey(AggregateProduct.TypeId, _key.EntityID);

            _dataModel = dataModel;

            Clear();
        }

        internal AggregateMaterialModel(AggregateMaterial entity, AggregateProductHandle handle, DataModel dataModel)
        {
            // The key comes from the entity's category id and the handle's id, so both arguments
            // must be non-null.
            _key = new AggregateProductKey(entity.MaterialCategoriesId, handle.Id);
            _materialKey = new MaterialKey(AggregateProduct.TypeId, _key.EntityID);

            _dataModel = dataModel;

            _entity = entity;

            _handle = handle;
            _refreshHandle = false;

            UpdateFieldsFromHandle();
            _handle.PropertyChanged += OnHandlePropertyChanged;
        }

        /// <summary>
        /// Binds at once like the entity constructor, but leaves the entity to be built on first
        /// read of AggregateMaterial.
        /// </summary>
        internal AggregateMaterialModel(AggregateProductHandle handle, Guid matCatId, DataModel dataModel)
        {
            _key = new AggregateProductKey(matCatId, handle.Id);
            _materialKey = new MaterialKey(AggregateProduct.TypeId, _key.EntityID);

            _dataModel = dataModel;

            _entity = null;

            _handle = handle;
            _refreshHandle = false;

            UpdateFieldsFromHandle();
            _handle.PropertyChanged += OnHandlePropertyChanged;
        }

        #endregion

        internal void Clear()
        {
            _entity = null;

            // Detaching before dropping the handle stops later changes on the old handle from
            // overwriting the reset fields.
            if (_handle != null) _handle.PropertyChanged -= OnHandlePropertyChanged;
            _handle = null;
            _refreshHandle = true;
            _originalName = string.Empty;
            _alias = string.Empty;
            _description = string.Empty;
            _quantity = 0;
            _activationQuantity = 0;
        }

        #region AggregateProductHandle Properties

        /// <summary>
        /// Expects _handle to be non-null; every caller checks or has just assigned it.
        /// </summary>
        private void UpdateFieldsFromHandle()
        {
            _originalName = _handle.OriginalName;
            _alias = _handle.Alias;
            _description = _handle.Description;
            _quantity = _handle.Quantity;
            _activationQuantity = _handle.ActivationQuantity;
        }

        void OnHandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateFieldsFromHandle();
        }
        #endregion

        /// <summary>
        /// Returns null for a null handle; otherwise maps the handle onto a new AggregateMaterial
        /// with the aggregate type id, the given category id, two null arguments and an empty
        /// timestamp.
        /// </summary>
        public static AggregateMaterial CreateAggregate(Guid matCatId, AggregateProductHandle v5) 
        {
            if (v5 == null) return null;

            return new AggregateMaterial(
                v5.Id, 
                AggregateProduct.TypeId, 
                v5.OriginalName,
                v5.Description, 
                v5.Alias, 
                null,
                null,
                v5.IsObsolete,
                v5.MaterialId, 
                matCatId,
                v5.UnitOfMeasure, 
                v5.Quantity, 
                v5.ActivationQuantity, 
                Timestamp.Empty
            );
        }
    }
}
