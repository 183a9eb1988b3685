/*
 * Holds one priced service offered at one facility: unit cost and price, a tax flag, optional
 * discount and markup rate types, active and auto-add flags, and optional formula ids for cost and
 * price. Each property setter raises a change notification only when the new value differs, either
 * through a hand-written check with OnPropertyChanged or through the base Set helper. The two
 * RateType setters also write the matching id property, so the object and its id stay paired when
 * set through the object. Constructors build an empty entity, a facility-service pair, a fully
 * rehydrated entity or a copy, and ParentId reports the facility id.
 */
using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using System.Data.SqlTypes;

namespace LormeNix.Administration.BusinessEntities.ProductServices
{
    [Serializable]
    public class FacilityService : BaseEntity, IParentId
    {
        #region Fields

        /// <summary>
        /// Also returned by ParentId, so the facility acts as this entity's parent.
        /// </summary>
        private Guid _facilitiesId;
        /// <summary>
        /// Nullable here, but the full constructor takes plain decimals, so an entity built through
        /// it always has both a unit cost and a unit price.
        /// </summary>
        private decimal? _unitCost;
        private decimal? _unitPrice;
        private bool _canApplyTax;
        private Guid? _discountRateTypesId;
        /// <summary>
        /// The attribute names _discountRateTypesId as the field holding this object's id.
        /// DiscountRateType keeps both fields in step, while setting DiscountRateTypesId alone
        /// leaves this object as it was.
        /// </summary>
        [Associate("_discountRateTypesId")]
        private RateType _discountRateType;
        private Guid? _markupRateTypesId;
        [Associate("_markupRateTypesId")]
        private RateType _markupRateType;
        private bool _isActive;
        private bool _isAutoAdd;
        private Guid? _unitCostFormulaId;
        private Guid? _unitPriceFormulaId;
        private Guid _servicesId;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets FacilitiesId
        /// </summary> 
        public Guid FacilitiesId
        {
            get { return _facilitiesId; }
            set
            {
                // Assigning the current value again returns without raising FacilitiesId, so
                // listeners see only real changes; the other hand-written setters follow the same
                // pattern.
                if (_facilitiesId != value)
                {
                    _facilitiesId = value;
                    OnPropertyChanged("FacilitiesId");
                }
            }
        }

        /// <summary>
        /// Gets or sets ServiceId
        /// </summary>
        public Guid ServicesId
        {
            get { return _servicesId; }
            set
            {
                if (_servicesId != value)
                {
                    _servicesId = value;
                    OnPropertyChanged("ServicesId");
                }
            }
        }

        /// <summary>
        /// Gets or sets UnitCost
        /// </summary>
        public decimal? UnitCost
        {
            get { return _unitCost; }
            set
            {
                if (_unitCost != value)
                {
                    _unitCost = value;
                    OnPropertyChanged("UnitCost");
                }
            }
        }

        /// <summary>
        /// Gets or sets UnitPrice
        /// </summary>
        public decimal? UnitPrice
        {
            get { return _unitPrice; }
            set
            {
                if (_unitPrice != value)
                {
                    _unitPrice = value;
                    OnPropertyChanged("UnitPrice");
                }
            }
        }

        /// <summary>
        /// Gets or sets CanApplyTax
        /// </summary>
        public bool CanApplyTax
        {
            get { return _canApplyTax; }
            set
            {
                if (_canApplyTax != value)
                {
                    _canApplyTax = value;
                    OnPropertyChanged("CanApplyTax");
                }
            }
        }

        /// <summary>
        /// Gets or sets DiscountRateType
        /// </summary>
        public RateType DiscountRateType
        {
            get
            {
                return _discountRateType;
            }
            set
            {
                if (_discountRateType != value)
                {
                    _discountRateType = value;

                    // Clearing the object clears its id through the DiscountRateTypesId property,
                    // so that property's notification fires first, and only when the id actually
                    // changes, and DiscountRateType's fires after it. For example, going from a
                    // rate type with id A to null raises DiscountRateTypesId and then
                    // DiscountRateType.
                    if (_discountRateType == null)
                    {
                        DiscountRateTypesId = null;
                    }
                    else
                    {
                        DiscountRateTypesId = _discountRateType.Id;
                    }
                    OnPropertyChanged("DiscountRateType");
                }
            }
        }

        /// <summary>
        /// Gets or sets DiscountRateTypesId
        /// </summary>
        public Guid? DiscountRateTypesId
        {
            get
            {
                return _discountRateTypesId;
            }
            set
            {
                if (_discountRateTypesId != value)
                {
                    _discountRateTypesId = value;
                    OnPropertyChanged("DiscountRateTypesId");
                }
            }
        }

        /// <summary>
        /// Gets or sets MarkupRateType
        /// </summary>
        public RateType MarkupRateType
        {
            get
            {
                return _markupRateType;
            }
            set
            {
                if (_markupRateType != value)
                {
                    _markupRateType = value;

                    // Same pairing as for the discount rate type: the id is written through
                    // MarkupRateTypesId, whose notification comes before MarkupRateType's.
                    if (_markupRateType == null)
                    {
                        MarkupRateTypesId = null;
                    }
                    else
                    {
                        MarkupRateTypesId = _markupRateType.Id;
                    }
                    OnPropertyChanged("MarkupRateType");
                }
            }
        }

        /// <summary>
        /// Gets or sets MarkupRateTypesId
        /// </summary>
        public Guid? MarkupRateTypesId
        {
            get { return _markupRateTypesId; }
            set
            {
                if (_markupRateTypesId != value)
                {
                    _markupRateTypesId = value;
                    OnPropertyChanged("MarkupRateTypesId");
                }
            }
        }

        /// <summary>
        /// Gets or sets PartCode
        /// </summary>
        public string PartCode
        {
            // _partCode is declared further down with an empty-string initialiser, so a new entity
            // reports an empty PartCode rather than null until it is set.
            get { return _partCode; }
            set
            {
                if (_partCode != value)
                {
                    _partCode = value;
                    OnPropertyChanged("PartCode");
                }
            }
        }

        /// <summary>
        /// Gets or sets IsActive
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    OnPropertyChanged("IsActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets IsAutoAdd
        /// </summary>
        public bool IsAutoAdd
        {
            get { return _isAutoAdd; }
            set
            {
                // Unlike the properties above, this setter hands the field, the new value and the
                // property name to the base Set helper instead of comparing the values here.
                Set(ref _isAutoAdd, value, "IsAutoAdd");
            }
        }

        /// <summary>
        /// Gets or sets UnitPriceFormulaId
        /// </summary>
        public Guid? UnitPriceFormulaId
        {
            get { return _unitPriceFormulaId; }
            set
            {
                Set(ref _unitPriceFormulaId, value, "UnitPriceFormulaId");
            }
        }

        /// <summary>
        /// Gets or sets UnitCostFormulaId
        /// </summary>
        public Guid? UnitCostFormulaId
        {
            get { return _unitCostFormulaId; }
            set
            {
                Set(ref _unitCostFormulaId, value, "UnitCostFormulaId");
            }
        }
        #endregion
        #region Private Fields

        private string _partCode = string.Empty;


        #endregion

        #region Constructors
        /// <summary>
        /// Loose typed constructor
        /// This should only be used by Default "Empty" constructor
        /// </summary>
        public FacilityService()
        {
        }

        /// <summary>
        /// Chains to the empty constructor and writes the two ids straight to their fields, so no
        /// change notifications are raised; every other value stays at its default, with PartCode
        /// empty.
        /// </summary>
        public FacilityService(Guid facilityId, Guid serviceId) : this()
        {
            _facilitiesId = facilityId;
            _servicesId = serviceId;
        }

        /// <summary>
        /// Loose typed constructor.
        /// </summary>
        /// <remarks>
        /// This should only be used by the DataContext when rehydrating objects
        /// from the database
        /// </remarks>
        /// <param name="id">Primary Key value</param>
        /// <param name="unitCost">UnitCost</param>
        /// <param name="canApplyTax">CanApplyTax</param>
        /// <param name="facilityId">FacilityId</param>
        /// <param name="discountRateTypesId">See DiscountRateTypesId</param>
        /// <param name="markupRateTypesId">See MarkupRateTypesId</param>
        /// <param name="timeStamp">Sql Binary TimeStamp</param>
        /// <param name="servicesId">See ServicesId</param>
        /// <param name="partCode">See PartCode</param>
        /// <param name="unitPrice">See UnitPrice</param>
        /// <param name="isActive">If this item is included in cost estimates.</param>
        public FacilityService(Guid id, decimal unitCost, bool canApplyTax, Guid facilitiesId, Guid discountRateTypesId, Guid markupRateTypesId, SqlBinary timeStamp,
            Guid servicesId, string partCode, decimal unitPrice, bool isActive, bool isAutoAdd, Guid? unitCostFormulaId , Guid? unitPriceFormulaId)
            : base(id)
        {
            // Values go straight into fields, bypassing setters and notifications. Only the rate
            // type ids are restored, so DiscountRateType and MarkupRateType stay null. Because the
            // id parameters are non-nullable Guids, both id properties always hold a value after
            // this constructor, while the two formula ids may be null.
            TimeStamp = timeStamp;
            _unitCost = unitCost;
            _canApplyTax = canApplyTax;
            _facilitiesId = facilitiesId;
            _discountRateTypesId = discountRateTypesId;
            _markupRateTypesId = markupRateTypesId;
            _servicesId = servicesId;
            _partCode = partCode;
            _unitPrice = unitPrice;
            _isActive = isActive;
            _isAutoAdd = isAutoAdd;
            _unitCostFormulaId = unitCostFormulaId;
            _unitPriceFormulaId = unitPriceFormulaId;
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        public FacilityService(FacilityService source)
        {
            // Copies every property value from source but runs the base parameterless constructor,
            // so Id and TimeStamp are not carried over. The two RateType objects are the same
            // references as the source's and are shared by both entities. A null source throws
            // NullReferenceException on the first read.
            _unitCost = source.UnitCost;
            _canApplyTax = source.CanApplyTax;
            _facilitiesId = source.FacilitiesId;
            _discountRateTypesId = source.DiscountRateTypesId;
            _discountRateType = source.DiscountRateType;
            _markupRateTypesId = source.MarkupRateTypesId;
            _markupRateType = source.MarkupRateType;
            _servicesId = source.ServicesId;
            _partCode = source.PartCode;
            _unitPrice = source.UnitPrice;
            _isActive = source.IsActive;
            _isAutoAdd = source.IsAutoAdd;
            _unitCostFormulaId = source.UnitCostFormulaId;
            _unitPriceFormulaId = source.UnitPriceFormulaId;
        }

        #endregion
        #region IParentId Members
        /// <summary>
        /// Read-only view of _facilitiesId that meets the IParentId contract; it changes whenever
        /// FacilitiesId does but raises no notification of its own.
        /// </summary>
        public Guid ParentId
        {
            get { return _facilitiesId; }
        }

        #endregion

    }
}
