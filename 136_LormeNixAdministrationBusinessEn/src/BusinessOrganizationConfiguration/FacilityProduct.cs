/*
 * Links one facility to a product. It holds the facility id, which also serves as the parent id, a
 * default flag, and two nullable product ids, each paired with an associated selection list item.
 * Setters raise a change notification only when the value differs, and setting an item also
 * rewrites its id through the id property. The data-loading and copy constructors write fields
 * directly, so they raise no notifications.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.BusinessEntities;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    /// <summary>
    /// Links a product to a facility.
    /// </summary>
    [Serializable]
    public class FacilityProduct : BaseEntity, IParentId
    {
        #region Fields
        /// <summary>
        /// This is the id half of the SystemProduct pair; the Associate attribute on the next field
        /// names this field.
        /// </summary>
        private Nullable<Guid> _systemProductId;
        
        [Associate("_systemProductId")]
        private ApplicationSelectionListItem _systemProduct;
        
        private Nullable<Guid> _productId;
        
        [Associate("_productId")]
        private ApplicationSelectionListItem _product;
        private Guid _facilityId;
        private bool _isDefault;
        #endregion

        #region Public Properties
        public Nullable<Guid> SystemProductId
        {
            get { return _systemProductId; }
            set 
            {
                // Setting only the id leaves _systemProduct as it was, so the id and the object
                // can disagree until SystemProduct is assigned again.
                if (_systemProductId != value)
                {
                    _systemProductId = value;
                    OnPropertyChanged(CommonProperties.SystemProductId);
                }
            }
        }

        public ApplicationSelectionListItem SystemProduct
        {
            get { return _systemProduct; }
            internal set
            {
                // Items are compared by reference, so a distinct item with equal content still
                // counts as a change.
                if (!ReferenceEquals(_systemProduct, value))
                {
                    _systemProduct = value;
                    // This goes through the SystemProductId property, so when the id differs its
                    // notification fires before the SystemProduct one. A null item clears the id,
                    // and an item whose Id equals the current id raises only the SystemProduct
                    // notification.
                    SystemProductId = (null != _systemProduct ? _systemProduct.Id : (Nullable<Guid>)null);
                    OnPropertyChanged(CommonProperties.SystemProduct);
                }
            }
        }

        public Nullable<Guid> ProductId
        {
            get { return _productId; }
            set 
            {
                if (_productId != value)
                {
                    _productId = value;
                    OnPropertyChanged(CommonProperties.ProductId);
                }
            }
        }

        public ApplicationSelectionListItem Product
        {
            get { return _product; }
            internal set
            {
                if (!ReferenceEquals(_product, value))
                {
                    _product = value;
                    // Same as SystemProduct: the ProductId notification, if any, comes before the
                    // Product one.
                    ProductId = (null != _product ? _product.Id : (Nullable<Guid>)null);
                    OnPropertyChanged(CommonProperties.Product);
                }
            }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set 
            {
                if (_isDefault != value)
                {
                    _isDefault = value;
                    OnPropertyChanged(CommonProperties.IsDefault);
                }
            }
        }

        /// <summary>
        /// Gets or sets the facility id.
        /// </summary>
        /// <value>The facility id.</value>
        public Guid FacilityId
        {
            get { return _facilityId; }
            set
            {
                // Unlike the hand-written compares above, the equality check and notification are
                // left to the base Set helper.
                Set(ref _facilityId, value, CommonProperties.FacilityId);
            }
        }


        #endregion
        
        #region Constructor
        
        /// <summary>
        /// Initializes a new instance of the FacilityProduct class.
        /// </summary>
        public FacilityProduct() : base() {}
        
        /// <summary>
        /// Initializes a new instance of the FacilityProduct class.
        /// </summary>
        /// <param name="systemProduct"></param>
        public FacilityProduct(ApplicationSelectionListItem systemProduct)
            : this()
        {
	        // This assigns Product, so ProductId is derived from the item, while SystemProduct and
	        // its id stay null.
	        Product = systemProduct;
        }
        
        /// <summary>
        /// Initializes a new instance of the FacilityProduct class.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="productId"></param>
        /// <param name="isDefault"></param>
        /// <param name="timeStamp"></param>
        /// <param name="facilityId"></param>
        public FacilityProduct (System.Guid id, Nullable<Guid> productId, bool isDefault, SqlBinary timeStamp, Guid facilityId)
            : this()
        {
	        // Fields are written directly, so no notifications fire and _product stays null; only
	        // ProductId is known until Product is assigned.
	        this._id = id;
	        this._productId = productId;
	        this._isDefault = isDefault;
	        this.TimeStamp = timeStamp;
            _facilityId = facilityId;
        }
        
        /// <summary>
        /// Initializes a new instance of the FacilityProduct class.
        /// </summary>
        /// <param name="source"></param>
        public FacilityProduct (FacilityProduct source) : this ()
        {
	        // Item references are shared with source rather than cloned, and the id and time stamp
	        // of source are not taken over.
	        _productId = source.ProductId;
	        _product = source.Product;
            _systemProductId = source.SystemProductId;
            _systemProduct = source.SystemProduct;
	        _isDefault = source.IsDefault;
            _facilityId = source.FacilityId;
        }
        #endregion
        #region IBusinessEntity Properties
        
        public override object Clone()
        {
	        // The as cast yields null if ManualClone returns something other than a
	        // FacilityProduct.
	        return ManualClone() as FacilityProduct;
        }
        #endregion

        #region IParentId Members

        /// <summary>
        /// The parent id of this item
        /// </summary>
        public Guid ParentId
        {
            get
            {
                // Same value as FacilityId.
                return _facilityId;
            }
        }
        #endregion
    }
}
