/*
 * Carries one order transaction's header data for reporting: identity, customer, sales rep,
 * payment and rate group names, plus references to pricing, invoicing, delivery area, component
 * breakdown and address objects. Most values arrive through one long positional constructor and
 * are exposed through getters only, so they are fixed once the object is built. A smaller set has
 * setters for later filling, such as sort order, expiration, currency, exchange rate and the
 * extra-field dictionaries. Four of those dictionaries start empty, while the component, piece and
 * calendar dictionaries start null until someone assigns them.
 */
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Management.Reporting.Entities.Properties;
using System;
using LormeNix.Management.Reporting.Entities.Interfaces;

namespace LormeNix.Management.Reporting.Entities
{
    /// <summary>
    /// The order transaction id is handed to the IntData base instead of being kept in a field
    /// here; the class itself only holds and returns values.
    /// </summary>
    public class OrderTransactionData : IntData, IUserDefinedFields, ITrackingPointFields, ILaborWorkTypes, IComponentDetails, IPieceDetails, IAdditionalNotes
    {
        #region Variables
        private long _projectId;
        private string _reference;
        private string _status;
        private string _name;
        private string _category;
        private Guid _salesRepId;
        private string _salesRep;
        private Guid _customerId;
        private string _customerNumber;
        private string _customerName;
        private PostalData _customerAddressData;
        /// <summary>
        /// Total sell price is a float, unlike the decimal amounts inside PricingData, so moving a
        /// value between them needs an explicit conversion and can lose precision.
        /// </summary>
        private float _totalSellPrice;
        private string _paymentMethod;
        private string _paymentTerm;
        private string _taxRateGroupName;
        private string _markupRateGroupName;
        private string _discountRateGroupName;
        private PricingData _pricingData;
        private InvoicingData _invoicingData;
        /// <summary>
        /// Note is created along with the object, so it is non-null unless a caller assigns null
        /// through the setter.
        /// </summary>
        private NoteData _note = new NoteData(string.Empty);
        private int _daysToExpire;
        private string _expirationDate;
        private DeliveryAreaData _deliveryAreaData;
        private ComponentsBreakdownData _componentsBreakdownData;
        private Dictionary<string, object> _trackingPointFields;
        private Dictionary<string, object> _laborWorkTypes;
        private Dictionary<string, object> _userDefinedFields;
        private Dictionary<string, object> _additionalNotes;
        /// <summary>
        /// The constructor does not take this as an argument; it sets it to the Obsolete resource
        /// string, and with no setter that is what CostEffectiveDate always returns. The same holds
        /// for MaterialCostCategoryName.
        /// </summary>
        private string _costEffectiveDate;
        private int _sortOrder;
        private PostalData _shipToAddressData;
        private bool _isHistoryFlag;
        private string _purchaseOrderNumber;
        private bool _isDiscountBuried;
        private bool _isDeliveryHidden;
        private string _salesAreaName;
        private string _materialCostCategoryName;
        private Guid _salesAreaId;
        private bool _isMaster;
        private Guid _salesDeliveryAreasID;
        /// <summary>
        /// The component and piece detail dictionaries, like the calendar fields, are never created
        /// by this class, so readers must handle null until a caller assigns them.
        /// </summary>
        private Dictionary<string, object> _componentDetailsFields;
        private Dictionary<string, object> _pieceDetailsFields;
        private DirectoryPath _attachmentPath;
        /// <summary>
        /// The exchange rate is not set by the constructor and stays 0 until assigned, so
        /// multiplying amounts by it before that gives 0.
        /// </summary>
        private decimal _exchangeRate;
        /// <summary>
        /// CountriesId and ParentOTId are nullable, so null is a state of its own, separate from
        /// Guid.Empty or 0.
        /// </summary>
        private Guid? _countriesId;
        private string _country;
        private string _currency;
        private long? _parentOTId;
        /// <summary>
        /// Built with three empty strings so that the property is non-null from the start.
        /// </summary>
        private FacilityReferenceTypeData _facilityReferenceTypeData = new FacilityReferenceTypeData(string.Empty, string.Empty, string.Empty);
        private string _planName;
        private Dictionary<string, object> _calendarFields;
        private bool _isTaxOnDelivery;
        private bool _isArchived;
        /// <summary>
        /// Distance and drive time are readonly and only come from the constructor, so they cannot
        /// be changed after the object is built.
        /// </summary>
        private readonly float _distanceToSite;
        private readonly int _driveTime;
        #endregion

        #region Constructors
        /// <summary>
        /// The arguments are positional, and several neighbours share a type, such as the five
        /// strings from paymentMethod to discountRateGroupName or the run of bool flags. Swapping
        /// two of them still compiles and stores the values under the wrong properties. The order
        /// does not follow the field order: salesAreaId comes right after isDeliveryHidden, and
        /// planName, isArchived, distanceToSite and driveTime come last.
        /// </summary>
        public OrderTransactionData(long orderTransactionId, long projectId, string reference, string status, string name, string category, Guid salesRepId, 
                                        string salesRep, Guid customerId, string customerNumber, string customerName, PostalData customerAddressData, float totalSellPrice,
                                            string paymentMethod, string paymentTerm, string taxRateGroupName, string markupRateGroupName, string discountRateGroupName,
                                            PricingData pricingData, InvoicingData invoicingData, DeliveryAreaData deliveryAreaData, ComponentsBreakdownData componentsBreakdownData,
                                            PostalData shipToAddressData, bool isHistoryFlag, string purchaseOrderNumber, bool isDiscountBuried, bool isDeliveryHidden, Guid salesAreaId,
                                            bool isMaster, string planName, bool isArchived, float distanceToSite, int driveTime)
            : base(orderTransactionId)
        {
            _projectId = projectId;
            _reference = reference;
            _status = status;
            _name = name;
            _category = category;
            _salesRepId = salesRepId;
            _salesRep = salesRep;
            _customerId = customerId;
            _customerNumber = customerNumber;
            _customerName = customerName;
            _customerAddressData = customerAddressData;
            _totalSellPrice = totalSellPrice;
            _paymentMethod = paymentMethod;
            _paymentTerm = paymentTerm;
            _taxRateGroupName = taxRateGroupName;
            _markupRateGroupName = markupRateGroupName;
            _discountRateGroupName = discountRateGroupName;
            _costEffectiveDate = Resources.Obsolete;
            // The tracking point, labor work type, user defined field and additional note
            // dictionaries each get their own new empty instance. Two objects therefore never
            // share one, and callers can add entries at once without a null check.
            _trackingPointFields = new Dictionary<string, object>();
            _pricingData = pricingData;
            _invoicingData = invoicingData;
            _deliveryAreaData = deliveryAreaData;
            _componentsBreakdownData = componentsBreakdownData;
            _laborWorkTypes = new Dictionary<string, object>();
            _userDefinedFields = new Dictionary<string, object>();
            _additionalNotes = new Dictionary<string, object>();
            _shipToAddressData = shipToAddressData;
            _isHistoryFlag = isHistoryFlag;
            _purchaseOrderNumber = purchaseOrderNumber;
            _isDiscountBuried = isDiscountBuried;
            _isDeliveryHidden = isDeliveryHidden;
            _salesAreaId = salesAreaId;
            _materialCostCategoryName = Resources.Obsolete;            
            _isMaster = isMaster;
            _planName = planName;
            _isArchived = isArchived;
            _distanceToSite = distanceToSite;
            _driveTime = driveTime;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// ProjectId and most of the properties after it are getter-only, so they return the
        /// constructor's arguments for the object's whole life.
        /// </summary>
        public long ProjectId
        {
            get { return _projectId; }
        }

        public string Reference
        {
            get { return _reference; }
        }

        public string Status
        {
            get { return _status; }
        }

        public string Name
        {
            get { return _name; }
        }

        public string Category
        {
            get { return _category; }
        }

        public Guid SalesRepId
        {
            get { return _salesRepId; }
        }
        public string SalesRep
        {
            get { return _salesRep; }
        }

        public Guid CustomerId
        {
            get { return _customerId; }
        }
        public string CustomerNumber
        {
            get { return _customerNumber; }
        }

        public string CustomerName
        {
            get { return _customerName; }
        }

        public PostalData CustomerAddressData
        {
            get { return _customerAddressData; }
        }

        public float TotalSellPrice
        {
            get { return _totalSellPrice; }
        }

        public string PaymentMethod
        {
            get { return _paymentMethod; }
        }

        public string PaymentTerm
        {
            get { return _paymentTerm; }
        }

        public string TaxRateGroupName
        {
            get { return _taxRateGroupName; }
        }

        public string MarkupRateGroupName
        {
            get { return _markupRateGroupName; }
        }

        public string DiscountRateGroupName
        {
            get { return _discountRateGroupName; }
        }

        public string CostEffectiveDate
        {
            get { return _costEffectiveDate; }
        }

        public PricingData Pricing
        {
            get { return _pricingData; }
        }

        public InvoicingData Invoicing
        {
            get { return _invoicingData; }
        }

        public NoteData Note
        {
            get { return _note; }
            set { _note = value; }
        }

        public DeliveryAreaData DeliveryArea
        {
            get { return _deliveryAreaData; }
        }

        /// <summary>
        /// Unlike Pricing and Invoicing, ComponentsBreakdown has a setter and can be replaced after
        /// construction.
        /// </summary>
        public ComponentsBreakdownData ComponentsBreakdown
        {
            get { return _componentsBreakdownData; }
            set { _componentsBreakdownData = value; }
        }

        /// <summary>
        /// The dictionary setters replace the whole instance. Assigning null here makes later
        /// readers get null, even though the constructor created an empty dictionary.
        /// </summary>
        public Dictionary<string, object> TrackingPointFields
        {
            get { return _trackingPointFields; }
            set { _trackingPointFields = value; }
        }

        public Dictionary<string, object> LaborWorkTypes
        {
            get { return _laborWorkTypes; }
            set { _laborWorkTypes = value; }
        }

        public Dictionary<string, object> UserDefinedFields
        {
            get { return _userDefinedFields; }
            set { _userDefinedFields = value; }
        }

        public Dictionary<string, object> AdditionalNotes
        {
            get { return _additionalNotes; }
            set { _additionalNotes = value; }
        }

        /// <summary>
        /// SortOrder is not a constructor argument and starts at 0, so objects that were never
        /// given an order all carry the same value.
        /// </summary>
        public int SortOrder
        {
            set { _sortOrder = value; }
            get { return _sortOrder; }
        }

        public PostalData ShipToAddressData
        {
            get { return _shipToAddressData; }
        }

        public bool IsHistoryFlag
        {
            get { return _isHistoryFlag; }
        }
        
        public string PurchaseOrderNumber
        {
            get { return _purchaseOrderNumber; }
        }

        public bool IsDiscountBuried
        {
            get { return _isDiscountBuried; }
        }

        public bool IsDeliveryHidden
        {
            get { return _isDeliveryHidden; }
        }

        public Guid SalesAreaId
        {
            get { return _salesAreaId; }
        }

        /// <summary>
        /// SalesAreaName is filled separately from SalesAreaId, and nothing here keeps the two
        /// consistent.
        /// </summary>
        public string SalesAreaName
        {
            get { return _salesAreaName; }
            set { _salesAreaName = value; }
        }
        
        public string MaterialCostCategoryName
        {
            get { return _materialCostCategoryName; }
        }

        /// <summary>
        /// This id is set apart from DeliveryArea, and nothing ties it to the DeliveryAreaData
        /// passed to the constructor.
        /// </summary>
        public Guid SalesDeliveryAreasID
        {
            get { return _salesDeliveryAreasID; }
            set { _salesDeliveryAreasID = value; }
        }

        public int DaysToExpire
        {
            get { return _daysToExpire; }
            set { _daysToExpire = value; }
        }

        /// <summary>
        /// ExpirationDate is a string and DaysToExpire an int, both set independently; this class
        /// does not derive one from the other.
        /// </summary>
        public string ExpirationDate
        {
            get { return _expirationDate; }
            set { _expirationDate = value; }
        }

        public bool IsMaster
        {
            get { return _isMaster; }
        }

        public Dictionary<string, object> ComponentDetailsFields
        {
            get { return _componentDetailsFields; }
            set { _componentDetailsFields = value; }
        }

        public Dictionary<string, object> PieceDetailsFields
        {
            get { return _pieceDetailsFields; }
            set { _pieceDetailsFields = value; }
        }

        /// <summary>
        /// AttachmentPath starts null. It is a DirectoryPath here, whereas EntityToken keeps its
        /// AttachmentPath as a string.
        /// </summary>
        public DirectoryPath AttachmentPath
        {
            get { return _attachmentPath; }
            set { _attachmentPath = value; }
        }

        public decimal ExchangeRate
        {
            get { return _exchangeRate; }
            set { _exchangeRate = value; }
        }

        public Guid? CountriesId
        {
            get { return _countriesId; }
            set { _countriesId = value; }
        }

        public string Country
        {
            get { return _country; }
            set { _country = value; }
        }

        /// <summary>
        /// Currency and Country are free strings set after construction and are not checked against
        /// CountriesId.
        /// </summary>
        public string Currency
        {
            get { return _currency; }
            set { _currency = value; }
        }

        public long? ParentOTId
        {
            get { return _parentOTId; }
            set { _parentOTId = value; }
        }

        public FacilityReferenceTypeData FacilityReferenceTypeData
        {
            get { return _facilityReferenceTypeData; }
            set { _facilityReferenceTypeData = value; }
        }

        public string PlanName
        {
            get { return _planName; }
            set { _planName = value; }
        }

        public Dictionary<string, object> CalendarFields
        {
            get { return _calendarFields; }
            set { _calendarFields = value; }
        }

        /// <summary>
        /// IsTaxOnDelivery stays false until assigned because the constructor does not set it.
        /// </summary>
        public bool IsTaxOnDelivery
        {
            get { return _isTaxOnDelivery; }
            set { _isTaxOnDelivery = value; }
        }

        /// <summary>
        /// IsArchived and IsHistoryFlag are separate constructor flags; neither implies the other
        /// here.
        /// </summary>
        public bool IsArchived
        {
            get { return _isArchived; }
        }

        public float DistanceToSite
        {
            get { return _distanceToSite; }
        }
        
        public int DriveTime
        {
            get { return _driveTime; }
        }
        #endregion Properties
    }
}
