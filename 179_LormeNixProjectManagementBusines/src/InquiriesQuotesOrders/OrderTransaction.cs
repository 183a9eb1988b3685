/*
 * Models an order transaction as a serializable cached entity that owns many child collections
 * (structures, pricings, invoicings, taxes, invoice and supplier groups, notes, facility
 * relations, purchase order numbers and others) plus scalar fields for payment, rates, site,
 * status and creation. The constructors create empty child collections, and the long constructor
 * fills the scalar fields from stored values; FillShallowSelf later copies scalars from another
 * instance into this one. Most property setters compare, write a backing field and raise a change
 * notification, while several derived getters read through the structures, notes and facility
 * relations. GetChangesFromChildren compares each child field with another instance, and the
 * GetCopy overloads deep-copy children through a shared dictionary that maps old ids to new ones.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Linq;
using System.Linq.Expressions;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.Resources;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    [Serializable]
    public class OrderTransaction : CacheableEntity, ITrackableEntity, IManagementBusinessObject, IFileAttachable, IWorkAssignmentAware, IReferenceable, IOrderTransactionPropertyContainer, IMasterContainerId, IShallowLoadable, IUserDefinedValuesAccessible, IRoundingAndWastageSchemeAware, IParentId, IPriceableTransaction, IFacilityRelatableEntity, ISealable
    {
        #region Constants and Fields
        /// <summary>
        /// Marked NonSerialized, so a deserialized instance reads false here until ShallowLoaded is
        /// set again.
        /// </summary>
        [NonSerialized]
        private bool _shallowLoaded;

        /// <summary>
        /// Property name passed to SetString by the Reference setter, so that setter names the
        /// property explicitly.
        /// </summary>
        public const string ReferencePropertyName = "Reference";
        /// <summary>
        /// Property name constants for code that refers to these properties by string.
        /// </summary>
        public const string CustomerIdPropertyName = "CustomerId";
        public const string SalesPersonIdPropertyName = "SalesPersonId";

        /// <summary>
        /// Holds purchase order numbers of any type; the PurchaseOrderNumber property only reads
        /// and writes the first entry of Customer type.
        /// </summary>
        private EntityCollection<PurchaseOrderNumber> _purchaseOrderNumbers = new EntityCollection<PurchaseOrderNumber>();
        /// <summary>
        /// Starts as an empty string so a new instance has a non-null Name, though the
        /// three-argument constructor can still assign null.
        /// </summary>
        private string _name = string.Empty;
        private string _reference;
        private string _paymentMethodText;
        private string _paymentTermText = string.Empty;
        private string _sequenceNumber;
        private string _planName;

        private DateTime? _statusUpdatedDate;
        private bool _isSameAsProjectSiteAddress = false;
        private decimal? _repository;
        private bool _isNotifyDeletedPaymentTerm;
        private bool _isMaster;

        private DateTime _createdDate;
        private decimal? _exchangeRate;

        private bool _useAlternateDesignPath;
        private Guid? _categoryId;
        /// <summary>
        /// The attribute pairs this list item with the _categoryId field; the Category setter keeps
        /// both in step.
        /// </summary>
        [Associate("_categoryId")]
        private ApplicationSelectionListItem _category;
        private Guid? _paymentTermsId;
        private Guid? _paymentMethodId;
        /// <summary>
        /// Paired with _paymentMethodId; the PaymentMethod setter also copies the item's Value into
        /// _paymentMethodText.
        /// </summary>
        [Associate("_paymentMethodId")]
        private ApplicationSelectionListItem _paymentMethod;
        private Guid? _salesDeliveryAreaId;
        private Guid _transactionStatusesId;
        private Guid _salesPersonId;
        private EntityCollection<PreviousOrderTransactionStatus> _previousStatuses;

        private EntityCollection<OrderTransactionProduct> _transactionProducts;

        private EntityCollection<Structure> _structures;
        private EntityCollection<AssignedContact> _assignedContacts;
        private EntityCollection<AssociatedCompany> _transactionCompanies;
        private EntityCollection<DeliveryCostCalculation> _deliveryCostCalculations;

        private Guid _jobSiteInfoId;
        private long _jobSiteInfoDbId;
        /// <summary>
        /// Declared as a shared entity keyed by _jobSiteInfoId; the JobSiteInfo setter refreshes
        /// both the id and the database id from a non-null assigned object.
        /// </summary>
        [SharedEntity("_jobSiteInfoId")]
        private JobSiteInfo _jobSiteInfo;

        private EntityCollection<Pricing> _pricings;
        private EntityCollection<OrderTransactionTax> _transactionTaxDetails;

        private EntityCollection<TrackingPoint> _trackingPoints;

        private Guid _projectId;
        private long _projectDbId;
        private EntityCollection<TransactionPricingSetting> _transactionPricingSettings;
        private EntityCollection<UserDefinedValue> _userDefinedValues;

        private EntityCollection<InvoiceGroup> _invoiceGroups;
        private EntityCollection<SupplierGroup> _supplierGroups;
        private EntityCollection<TransactionInvoicing> _invoicings;
        private MgmtScheme _productScheme;
        private TransactionMultiQuote _transactionMultiQuote;
        private Guid _customerId;
        private DateTime? _lastUpdated;
        private Guid? _discountRateGroupId;
        private Guid? _markupRateGroupId;
        private Guid? _taxRateGroupId;
        private DirectoryPath _attachmentPath;
        private int _changeStatus;
        private bool _isPriceLocked = false;
        private bool _isDiscountBuried = false;

        private EntityCollection<FacilityRelation> _facilityRelations;
        private Guid _tradingCountryId;

        /// <summary>
        /// Paired with _tradingCountryId; assigning a non-null country through TradingCountry
        /// overwrites that id.
        /// </summary>
        [Associate("_tradingCountryId")]
        private ICountry _tradingCountry;
        private Guid? _quantityRoundingWastageSchemeId;
        private Guid? _lengthRoundingWastageSchemeId;
        private Guid? _costWastageSchemeId;
        private bool _isMultiQuote;
        /// <summary>
        /// Creation moment in UTC ticks: the id constructor and SetChildrenInCopy set it to now,
        /// while the long constructor and FillShallowSelf take it from stored values.
        /// </summary>
        private long _createdTime;
        private Guid? _createdByUserId;
        private Guid? _parentTransactionId;
        private long? _parentTransactionDbId;
        /// <summary>
        /// Returned by MultiFamilyLevelId only while the transaction has no structures.
        /// </summary>
        private long? _multiFamilyLevelId;
        private ParentTransactionType _parentTransactionType;
        private AlwaysNeverPromptOption _moveAssociatedItemsOption;
        private long? _selectedOrientationDefinitionDbId;
        private bool _isArchived;
        private bool _isPurged;

        /// <summary>
        /// Initialized at declaration rather than in the constructor; the copy methods replace it
        /// with a collection of copied units.
        /// </summary>
        private EntityCollection<SchedulingUnit> _schedulingUnitsCollection = new EntityCollection<SchedulingUnit>();

        private EntityCollection<ProjectNote> _projectNotes = new EntityCollection<ProjectNote>();
        /// <summary>
        /// Explicitly chosen note; while null, SelectedNote falls back to the summary note.
        /// </summary>
        private ProjectNote _selectedNote;

        private EntityCollection<OrientationDefinition> _orientationDefinitions = new EntityCollection<OrientationDefinition>();
        private float _distanceToSite;
        private int _driveTime;
        private bool _isDistanceToSiteEditable;
        #endregion

        #region Constructor

        /// <summary>
        /// Creates a transaction with a freshly generated id, then runs the id constructor to set
        /// up its collections.
        /// </summary>
        public OrderTransaction()
            : this(Guid.NewGuid())
        {
        }

        /// <summary>
        /// Every other constructor chains here, so each instance starts with empty child
        /// collections, an empty-root attachment path and a creation time of the current UTC ticks.
        /// </summary>
        public OrderTransaction(Guid orderTransactionId)
            : base(orderTransactionId)
        {
            _previousStatuses = new EntityCollection<PreviousOrderTransactionStatus>();
            _transactionProducts = new EntityCollection<OrderTransactionProduct>();
            _structures = new EntityCollection<Structure>();
            _assignedContacts = new EntityCollection<AssignedContact>();
            _transactionCompanies = new EntityCollection<AssociatedCompany>();
            _deliveryCostCalculations = new EntityCollection<DeliveryCostCalculation>();
            _pricings = new EntityCollection<Pricing>();
            _invoicings = new EntityCollection<TransactionInvoicing>();
            _transactionTaxDetails = new EntityCollection<OrderTransactionTax>();
            _trackingPoints = new EntityCollection<TrackingPoint>();
            _transactionPricingSettings = new EntityCollection<TransactionPricingSetting>();
            _userDefinedValues = new EntityCollection<UserDefinedValue>();
            _invoiceGroups = new EntityCollection<InvoiceGroup>();
            _supplierGroups = new EntityCollection<SupplierGroup>();
            _facilityRelations = new EntityCollection<FacilityRelation>();
            // Empty-root path; the full constructor replaces it with one built from the stored
            // root and relative paths.
            _attachmentPath = new DirectoryPath(string.Empty, (string)null, (string)null, true);
            _createdTime = DateTimeHelper.UtcNowInTicks;
        }
        /// <summary>
        /// Adds reference and name on top of the id constructor, writing the fields directly
        /// without validation or change notification.
        /// </summary>
        public OrderTransaction(Guid orderTransactionId, string reference, string name)
            : this(orderTransactionId)
        {
            _reference = reference;
            _name = name;
        }
        /// <summary>
        /// Rebuilds a stored transaction from its column values: it chains through the
        /// reference-and-name constructor to get empty collections, then writes each field directly
        /// so no change notifications fire. The optional isPurged defaults to false when callers
        /// omit it.
        /// </summary>
        public OrderTransaction(Guid id, long databaseId, string reference, string name, DateTime createdDate, Guid? salesDeliveryAreaId, Guid projectsId
            , long projectsDbId, Guid? categoryId, string paymentTerm, string paymentMethod,
            Guid? paymentTermsId, Guid? paymentMethodId, string sequenceNumber,
            DateTime? lastUpdate, Guid customerId, Guid salesPersonId, Guid transactionStatusesId, DateTime? statusUpdatedDate,
            bool isSameAsProjectSiteAddress, decimal? repository, bool isNotifyDeletedPaymentTerm, decimal? exchangeRate,
            string rootPath, string attachmentPath, Guid? markupRateGroupId, Guid? discountRateGroupId,
            Guid? taxRateGroupId, bool isPriceLocked, SqlBinary timeStamp, bool isDiscountBuried,
            Guid jobSiteInfoId, long jobSiteInfoDbId, Guid tradingCountryId, Guid? quantityRoundingWastageSchemeId,
            Guid? lengthRoundingWastageSchemeId, long createdTime, Guid? createdByUserId, Guid? parentTransactionId, long? parentTransactionDbId,
            AlwaysNeverPromptOption moveAssociatedItemsOption, bool useAlternateDesignPath, bool isMaster, Guid? costWastageSchemeId, bool isMultiQuote, ParentTransactionType parentTransactionType , string planName,
            long? selectedOrientationDefinitionDbId,
            bool isArchived, float distanceToSite, bool isDistanceToSiteEditable , int driveTime, bool isPurged = false)
            : this(id, reference, name)
        {
            // _databaseId comes from the base class; MasterContainerDatabaseId reads it directly
            // and the PurchaseOrderNumber setter reads it through DatabaseId.
            _databaseId = databaseId;
            _createdDate = createdDate;
            _salesDeliveryAreaId = salesDeliveryAreaId;
            _projectId = projectsId;
            _projectDbId = projectsDbId;
            _categoryId = categoryId;
            _paymentTermText = paymentTerm;
            _paymentMethodText = paymentMethod;
            _paymentTermsId = paymentTermsId;
            _paymentMethodId = paymentMethodId;
            _sequenceNumber = sequenceNumber;
            _lastUpdated = lastUpdate;
            _isSameAsProjectSiteAddress = isSameAsProjectSiteAddress;
            _customerId = customerId;
            _salesPersonId = salesPersonId;
            _transactionStatusesId = transactionStatusesId;
            _statusUpdatedDate = statusUpdatedDate;
            _repository = repository;
            _isNotifyDeletedPaymentTerm = isNotifyDeletedPaymentTerm;
            _exchangeRate = exchangeRate;
            // Replaces the empty path set by the id constructor with one built from the stored
            // root and relative attachment path.
            _attachmentPath = new DirectoryPath(rootPath, attachmentPath, null);
            _markupRateGroupId = markupRateGroupId;
            _discountRateGroupId = discountRateGroupId;
            _taxRateGroupId = taxRateGroupId;
            _isPriceLocked = isPriceLocked;
            _isDiscountBuried = isDiscountBuried;
            _jobSiteInfoId = jobSiteInfoId;
            _jobSiteInfoDbId = jobSiteInfoDbId;
            _tradingCountryId = tradingCountryId;
            _quantityRoundingWastageSchemeId = quantityRoundingWastageSchemeId;
            _lengthRoundingWastageSchemeId = lengthRoundingWastageSchemeId;
            // Overwrites the current-time value written by the id constructor with the stored
            // creation ticks.
            _createdTime = createdTime;
            // The stored SqlBinary timestamp is assigned through the inherited TimeStamp property,
            // unlike the surrounding backing fields.
            TimeStamp = timeStamp;
            _createdByUserId = createdByUserId;
            _parentTransactionDbId = parentTransactionDbId;
            _parentTransactionId = parentTransactionId;
            _moveAssociatedItemsOption = moveAssociatedItemsOption;
            _useAlternateDesignPath = useAlternateDesignPath;
            _isMaster = isMaster;
            _costWastageSchemeId = costWastageSchemeId;
            _isMultiQuote = isMultiQuote;
            _parentTransactionType = parentTransactionType;
            _planName = planName;
            _selectedOrientationDefinitionDbId = selectedOrientationDefinitionDbId;
            _isArchived = isArchived;
            _isPurged = isPurged;
            _distanceToSite = distanceToSite;
            _isDistanceToSiteEditable = isDistanceToSiteEditable;
            _driveTime = driveTime;
        }

        #endregion


        #region IWorkAssignmentAware Members

        /// <summary>
        /// Gets the WorkAssignmentAssociatedObjectType.
        /// </summary>
        /// <value>The WorkAssignmentAssociatedObjectType.</value>
        public WorkAssignmentAssociatedObjectType WorkAssignmentAssociatedObjectType { get { return WorkAssignmentAssociatedObjectType.OrderTransaction; } }

        /// <summary>
        /// Gets the WorkAssignment Business Object name.
        /// </summary>
        /// <value>The WorkAssignmentBusinessObjectName.</value>
        public string WorkAssignmentBusinessObjectName
        {
            // Joins the localized type name and the reference with a single space; string.Concat
            // treats a null reference as empty, leaving just the type name and a trailing space.
            get { return string.Concat(Resource.OrderTransaction_TypeName, " ", Reference); }
        }
        #endregion
        #region ITrackableEntity Members

        /// <summary>
        /// Gets BusinessObjectType
        /// </summary>
        public BusinessObjectType BusinessObjectType { get { return BusinessObjectType.OrderTransaction; } }
        #endregion

        #region Properties

        public AlwaysNeverPromptOption MoveAssociatedItemsOption
        {
            get { return _moveAssociatedItemsOption; }
            set { Set(ref _moveAssociatedItemsOption, value); }
        }



        /// <summary>
        /// Returns the first pricing setting, or null when the collection is empty or has been set
        /// to null.
        /// </summary>
        public TransactionPricingSetting TransactionPricingSetting
        {
            get
            {
                if (_transactionPricingSettings == null  || ! _transactionPricingSettings.Any()  )
                    return null;
                return _transactionPricingSettings.First();
            }
        }

        /// <summary>
        /// First pricing record, or null when there is none; the explicit IPriceableEntity.Pricing
        /// member returns this same value.
        /// </summary>
        public Pricing Pricing
        {
            get { return _pricings.FirstOrDefault(); }
        }
        public TransactionInvoicing Invoicing
        {
            get { return _invoicings.FirstOrDefault(); }
        }

        /// <summary>
        /// Returns the first delivery cost calculation by index, or null when the collection is
        /// empty.
        /// </summary>
        public DeliveryCostCalculation DeliveryCostCalculation
        {
            get
            {
                if (_deliveryCostCalculations.Count > 0)
                {
                    return _deliveryCostCalculations[0];
                }
                return null;

            }
        }

        /// <summary>
        /// Wraps the live collection in a new read-only view on each call, so items later added
        /// through TransactionPricingSettingCollection show through the view.
        /// </summary>
        public ReadOnlyCollection<TransactionPricingSetting> TransactionPricingSettings
        {
            get
            {
                return new ReadOnlyCollection<TransactionPricingSetting>(_transactionPricingSettings);
            }
        }

        public IEnumerable<Pricing> Pricings { get { return _pricings; } }



        public EntityCollection<TrackingPoint> TrackingPoints
        {
            get { return _trackingPoints; }
        }

        /// <summary>
        /// Unlike most collections here, the whole contacts collection can be replaced; assigning
        /// the same instance again returns early without a notification.
        /// </summary>
        public EntityCollection<AssignedContact> AssignedContacts
        {
            get { return _assignedContacts; }
            set
            {
                if (_assignedContacts == value)
                    return; 

                _assignedContacts = value; 
                OnPropertyChanged(() => AssignedContacts);
            }
        }


        public IEnumerable<Structure> Structures { get { return _structures; } }

        public EntityCollection<AssociatedCompany> TransactionCompanies { get { return _transactionCompanies; } }

        public IEnumerable<OrderTransactionProduct> TransactionProducts { get { return _transactionProducts; } }

        public IEnumerable<DeliveryCostCalculation> DeliveryCostCalculations { get { return _deliveryCostCalculations; } }

        /// <summary>
        /// Like most scalar setters in this class, this compares first and raises a change
        /// notification only when the value actually differs.
        /// </summary>
        public Guid JobSiteInfoId
        {
            get { return _jobSiteInfoId; }
            set
            {
                if (_jobSiteInfoId != value)
                {
                    _jobSiteInfoId = value;
                    OnPropertyChanged(() => JobSiteInfoId);
                }
            }
        }

        public long JobSiteInfoDbId
        {
            get { return _jobSiteInfoDbId; }
            set
            {
                if (_jobSiteInfoDbId != value)
                {
                    _jobSiteInfoDbId = value;
                    OnPropertyChanged(() => JobSiteInfoDbId);
                }
            }
        }

        public decimal? ExchangeRate
        {
            get { return _exchangeRate; }
            set
            {
                if (_exchangeRate != value)
                {
                    _exchangeRate = value;
                    OnPropertyChanged(() => ExchangeRate);
                }
            }
        }

        public IEnumerable<PreviousOrderTransactionStatus> PreviousStatuses { get { return _previousStatuses; } }

        public Guid? DiscountRateGroupId
        {
            get { return _discountRateGroupId; }
            set
            {
                if (_discountRateGroupId != value)
                {
                    _discountRateGroupId = value;
                    OnPropertyChanged(() => DiscountRateGroupId);
                }
            }
        }

        public Guid? MarkupRateGroupId
        {
            get { return _markupRateGroupId; }
            set { if (_markupRateGroupId != value)
            {
                _markupRateGroupId = value;
                OnPropertyChanged(() => MarkupRateGroupId);
            }
            }
        }

        public Guid? TaxRateGroupId
        {
            get { return _taxRateGroupId; }
            set
            {
                if (_taxRateGroupId != value)
                {
                    _taxRateGroupId = value;
                    OnPropertyChanged(() => TaxRateGroupId);
                }
            }
        }

        public decimal? Repository
        {
            get { return _repository; }
            set
            {
                if (_repository != value)
                {
                    _repository = value;
                    OnPropertyChanged(() => Repository);
                }
            }
        }

        public bool IsNotifyDeletedPaymentTerm
        {
            get { return _isNotifyDeletedPaymentTerm; }
            set
            {
                if (_isNotifyDeletedPaymentTerm != value)
                {
                    _isNotifyDeletedPaymentTerm = value;
                    OnPropertyChanged(() => IsNotifyDeletedPaymentTerm);
                }
            }
        }

        public bool IsSameAsProjectSiteAddress
        {
            get { return _isSameAsProjectSiteAddress; }
            set
            {
                if (_isSameAsProjectSiteAddress != value)
                {
                    _isSameAsProjectSiteAddress = value;
                    OnPropertyChanged(() => IsSameAsProjectSiteAddress);
                }
            }
        }

        /// <summary>
        /// A friendly name of the entity. Name used like identification.
        /// </summary>

        public string Name
        {
            get { return _name; }
            // SetString is the base helper for string properties; Name uses the two-argument form,
            // without the property name that Reference passes.
            set { SetString(ref _name, value); }
        }

        /// <summary>
        /// The reference number or alias.
        /// </summary>

        public string Reference
        {
            get { return _reference; }
            set
            {
                // Uses the four-argument SetString overload together with the
                // ReferencePropertyName constant.
                SetString(ref _reference, value, true, ReferencePropertyName);
            }
        }
        /// <summary>
        /// Gets Friendly Name + Reference in Format myname (myreference) of the entity. 
        /// </summary>
       
        public string NameWithReference
        {
            get
            {
                // Formats the name followed by the reference in parentheses, e.g. name Main and
                // reference R-12 give Main (R-12); a null part concatenates as empty, so a missing
                // reference gives Main ().
                return _name + " (" + _reference + ")";
            }
        }

        public Guid ProjectId
        {
            get { return _projectId; }
            set
            {
                if (_projectId != value)
                {
                    _projectId = value;
                    OnPropertyChanged(() => ProjectId);
                }
            }
        }

        /// <summary>
        /// Unlike ProjectId, changing this database id raises no property-change notification.
        /// </summary>
        public long ProjectDbId
        {
            get { return _projectDbId; }
            set
            {
                if (_projectDbId != value)
                {
                    _projectDbId = value;
                }
            }
        }

        public Guid? CategoryId
        {
            get { return _categoryId; }
            set
            {
                if (_categoryId != value)
                {
                    _categoryId = value;
                    OnPropertyChanged(() => CategoryId);
                }
            }
        }

        /// <summary>
        /// Setting a list item also sets _categoryId: a null item or one whose Id is Guid.Empty
        /// stores a null id, otherwise the item's Id is stored. Only the Category notification is
        /// raised, not one for CategoryId.
        /// </summary>
        public ApplicationSelectionListItem Category
        {
            get { return _category; }
            set
            {
                if (_category == value)
                    return;

                _category = value;
                _categoryId = value == null || value.Id.Equals(Guid.Empty) ? (Guid?)null : value.Id;
                OnPropertyChanged(() => Category);
            }

        }
        /// <summary>
        /// This Set overload receives an expression naming the property for its notification.
        /// </summary>
        public TransactionMultiQuote TransactionMultiQuote
        {
            get { return _transactionMultiQuote; }
            set { Set(ref _transactionMultiQuote, value, () => TransactionMultiQuote); }
        }

        /// <summary>
        /// Surfaces the value of the first Customer-type purchase order number, or an empty string
        /// when there is none; entries of other types are ignored.
        /// </summary>
        public string PurchaseOrderNumber
        {
            get
            {
                var po = GetPurchaseOrderNumber();
                if (po != null)
                {
                    return po.PurchaseOrderNumberValue;
                }
                return string.Empty;
            }
            // Setting creates, updates or removes the Customer entry. For example, with no entry,
            // setting PO-7 adds one owned by this transaction with Description copied from the
            // current Name; setting PO-8 then changes its value; setting an empty or whitespace
            // string removes it; setting whitespace while no entry exists does nothing.
            set
            {
                var po = GetPurchaseOrderNumber();

                if (po == null)
                {
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        // An unsaved transaction has no DatabaseId, so the new entry's owner
                        // database id is 0 in that case.
                        var dbId = DatabaseId.HasValue ? DatabaseId.Value : 0;
                        _purchaseOrderNumbers.Add(new
                            PurchaseOrderNumber
                        {
                            PurchaseOrderNumberValue = value,
                            OwnerId = Id,
                            OwnerDbId = dbId,
                            PurchaseOrderNumberTypeValue = PurchaseOrderNumberType.Customer,
                            Description = Name
                        });
                        OnPropertyChanged(() => PurchaseOrderNumber);
                    }
                }
                else if (!string.IsNullOrWhiteSpace(value))
                {
                    // Re-assigning the current value raises no notification.
                    if (po.PurchaseOrderNumberValue != value)
                    {
                        po.PurchaseOrderNumberValue = value;
                        OnPropertyChanged(() => PurchaseOrderNumber);
                    }
                }
                else
                {
                    _purchaseOrderNumbers.Remove(po);
                    OnPropertyChanged(() => PurchaseOrderNumber);
                }
            }
        }

        public IEnumerable<PurchaseOrderNumber> PurchaseOrderNumbers { get { return _purchaseOrderNumbers; } }

        /// <summary>
        /// The project notes for the Order Transaction.
        /// </summary>
       
        public IEnumerable<ProjectNote> ProjectNotes { get { return _projectNotes; } }
        /// <summary>
        /// Reassigning the same scheme instance returns early; the copy methods copy this scheme
        /// only when it is non-null.
        /// </summary>
        public MgmtScheme ProductScheme
        {
            get { return _productScheme; }
            set
            {
                if (_productScheme == value)
                    return;
                _productScheme = value;
                OnPropertyChanged(() => ProductScheme);
            }
        }

        /// <summary>
        /// The creation date of the order transaction 
        /// </summary>
        
        public DateTime CreatedDate
        {
            get { return _createdDate; }
            // No change notification is raised; the value comes from the full constructor or
            // FillShallowSelf.
            set
            {
                _createdDate = value;
            }
        }

        /// <summary>
        /// Backed by _salesDeliveryAreaId, which the constructors and FillShallowSelf fill as the
        /// sales delivery area.
        /// </summary>
        public Guid? SalesAreaId
        {
            get { return _salesDeliveryAreaId; }
            set
            {
                if (_salesDeliveryAreaId != value)
                {
                    _salesDeliveryAreaId = value;
                    OnPropertyChanged(() => SalesAreaId);
                }
            }
        }

        /// <summary>
        /// Read-only alias of the inherited entity id; MasterContainerId returns the same value.
        /// </summary>
        public Guid OrderTransactionId
        {
            get { return _id; }

        }

        public Guid? PaymentTermsId
        {
            get { return _paymentTermsId; }
            set
            {
                if (_paymentTermsId != value)
                {
                    _paymentTermsId = value;
                    OnPropertyChanged(() => PaymentTermsId);
                }
            }
        }

        public string PaymentTermText
        {
            get { return _paymentTermText; }
            set
            {
                if (_paymentTermText != value)
                {
                    _paymentTermText = value;
                    OnPropertyChanged(() => PaymentTermText);
                }
            }
        }

        public Guid? PaymentMethodId
        {
            get { return _paymentMethodId; }
            set
            {
                if (_paymentMethodId != value)
                {
                    _paymentMethodId = value;
                    OnPropertyChanged(() => PaymentMethodId);
                }
            }
        }

        public string PaymentMethodText
        {
            get { return _paymentMethodText; }
            set
            {
                if (_paymentMethodText != value)
                {
                    _paymentMethodText = value;
                    OnPropertyChanged(() => PaymentMethodText);
                }
            }
        }

        /// <summary>
        /// A non-null item sets the object, its Value as the payment method text and its Id as the
        /// id, with a Guid.Empty Id stored as null. A null item clears the object and id but keeps
        /// the text and raises no notification.
        /// </summary>
        public ApplicationSelectionListItem PaymentMethod
        {
            get { return _paymentMethod; }
            set
            {
                if (value != null)
                {
                    if (_paymentMethod != value)
                    {
                        _paymentMethod = value;
                        _paymentMethodText = value.Value;
                        _paymentMethodId = (value == null || value.Id.Equals(Guid.Empty) ? (Guid?)null : value.Id);
                        OnPropertyChanged(() => PaymentMethod);
                    }
                }
                else
                {
                    _paymentMethod = value;
                    _paymentMethodId = null;
                }
            }
        }

        public string SequenceNumber
        {
            get { return _sequenceNumber; }
            set
            {
                if (_sequenceNumber != value)
                {
                    _sequenceNumber = value;
                    OnPropertyChanged(() => SequenceNumber);
                }
            }
        }

        public Guid TransactionStatusesId
        {
            get { return _transactionStatusesId; }
            set
            {
                if (_transactionStatusesId != value)
                {
                    _transactionStatusesId = value;
                    OnPropertyChanged(() => TransactionStatusesId);
                }
            }
        }

        public Guid SalesPersonId
        {
            get { return _salesPersonId; }
            set
            {
                if (_salesPersonId != value)
                {
                    _salesPersonId = value;
                    OnPropertyChanged(() => SalesPersonId);
                }
            }
        }
        public Guid CustomerId
        {
            get { return _customerId; }
            set
            {
                if (_customerId != value)
                {
                    _customerId = value;
                    OnPropertyChanged(() => CustomerId);
                }
            }
        }

        public DateTime? LastUpdated
        {
            get { return _lastUpdated; }
            // No change notification is raised; the constructors and FillShallowSelf assign this
            // value directly.
            set
            {
               _lastUpdated = value;
            }
        }

        public DateTime? StatusUpdatedDate
        {
            get { return _statusUpdatedDate; }
            set
            {
                if (_statusUpdatedDate != value)
                {
                    _statusUpdatedDate = value;
                    OnPropertyChanged(() => StatusUpdatedDate);
                }
            }
        }

        /// <summary>
        /// Assigning a non-null site info copies its Id and its DatabaseId, using 0 when it has
        /// none; assigning null clears the object but leaves both ids as they were.
        /// </summary>
        public JobSiteInfo JobSiteInfo
        {
            get { return _jobSiteInfo; }
            set
            {
                if (_jobSiteInfo != value)
                {
                    _jobSiteInfo = value;
                    if(_jobSiteInfo != null)
                    {
                        _jobSiteInfoId = _jobSiteInfo.Id;
                        _jobSiteInfoDbId = value.DatabaseId.HasValue ? value.DatabaseId.Value : 0;
                    }
                    OnPropertyChanged(() => JobSiteInfo);
                }
            }
        }

        public DirectoryPath AttachmentPath
        {
            get { return _attachmentPath; }
            set
            {
                Set(ref _attachmentPath, value);
            }
        }

        public int ChangeStatus
        {
            get { return _changeStatus; }
            set
            {
                if (_changeStatus != value)
                {
                    _changeStatus = value;
                    OnPropertyChanged(() => ChangeStatus);
                }
            }
        }

        /// <summary>
        /// Sets only this transaction's flag; SetPriceLock also pushes the value onto every
        /// structure.
        /// </summary>
        public bool IsPriceLocked
        {
            get { return _isPriceLocked; }
            set
            {
                Set(ref _isPriceLocked, value);
            }
        }

        public bool IsMaster
        {
            get { return _isMaster; }
            set { Set(ref _isMaster, value); }
        }

        /// <summary>
        /// Plain flag with no notification, backed by the non-serialized _shallowLoaded field.
        /// </summary>
        public bool ShallowLoaded
        {
            get { return _shallowLoaded; }
            set { _shallowLoaded = value; }
        }

        public bool IsDiscountBuried
        {
            get { return _isDiscountBuried; }
            set
            {
                Set(ref _isDiscountBuried, value);
            }
        }

        /// <summary>
        /// Gets the collection of user defined fields.
        /// </summary>
        
        public EntityCollection<UserDefinedValue> UserDefinedValues { get { return _userDefinedValues; } }

        /// <summary>
        /// Explicit interface view of the same user-defined values collection as the public
        /// property, exposed as an IList.
        /// </summary>
        IList<UserDefinedValue> IUserDefinedValuesAccessible.UserDefinedValues
        {
            get { return _userDefinedValues; }
        }

        public IEnumerable<InvoiceGroup> InvoiceGroups
        {
            get { return _invoiceGroups; }
        }
        
        public IEnumerable<SupplierGroup> SupplierGroups
        {
            get { return _supplierGroups; }
        }

        /// <summary>
        /// The facility id properties below read and write relations in this collection by their
        /// RelationType.
        /// </summary>
        public EntityCollection<FacilityRelation> FacilityRelations
        {
            get { return _facilityRelations;  }
        }

        /// <summary>
        /// Reading returns Guid.Empty when there are no facility relations; writing updates the
        /// Design relation only when relations exist, yet raises the notification either way.
        /// </summary>
        public Guid DesignFacilityId
        {
            get { return GetFacilityId(FacilityTypes.Design); }
            set
            {
                SetFacilityId(FacilityTypes.Design, value);
                OnPropertyChanged(() => DesignFacilityId);
            }
        }

        /// <summary>
        /// Same read and write rules as DesignFacilityId, applied to the Manufacturing relation.
        /// </summary>
        public Guid ManufacturingFacilityId
        {
            get { return GetFacilityId(FacilityTypes.Manufacturing); }
            set
            {
                SetFacilityId(FacilityTypes.Manufacturing, value);
                OnPropertyChanged( () => ManufacturingFacilityId);
            }
        }

        /// <summary>
        /// Same read and write rules as DesignFacilityId, applied to the Shipping relation.
        /// </summary>
        public Guid ShippingFacilityId
        {
            get { return GetFacilityId(FacilityTypes.Shipping); }
            set
            {
                SetFacilityId(FacilityTypes.Shipping, value);
                OnPropertyChanged(() => ShippingFacilityId);
            }
        }

        /// <summary>
        /// The selected project note which is to be shown on the plans when printed or view. It can map to Summary Note, Delivery Note or any Custom Note
        /// </summary>
        public ProjectNote SelectedNote
        {
            // An explicitly chosen note wins; otherwise the summary note is returned, which is
            // itself null when no summary note exists.
            get { return _selectedNote??OTSummaryNote; }
            // The pre-check means Set is only reached for a different note.
            set { if (_selectedNote != value) Set(ref _selectedNote, value); }
        }
        /// <summary>
        /// The project summary Note.
        /// </summary>
        
        public ProjectNote OTSummaryNote
        {
            // First note whose type is the summary note type; each note's NoteType must be
            // non-null for the lookup to evaluate.
            get { return _projectNotes.FirstOrDefault(pn=>pn.NoteType.ApplicationSelectionListItemType == ApplicationSelectionListItemType.OrderNoteTypeSummary); }
        }

       
        public string SummaryNoteValue
        {
            // Plain text of the summary note, or an empty string when there is no summary note or
            // its text is null.
            get { return OTSummaryNote?.NotePlainText ?? string.Empty; }
        }

        /// <summary>
        /// The project custom Note.
        /// </summary>
       
        public ProjectNote OTCustomNote
        {
            get
            {
                // Only a custom-type note that is also the selected note matches, so when
                // SelectedNote falls back to the summary note this returns null and
                // CustomNoteValue is empty.
                return _projectNotes.FirstOrDefault(pn => pn.NoteType.ApplicationSelectionListItemType == ApplicationSelectionListItemType.Custom && pn.Id == SelectedNote?.Id);
            }
        }

       
        public string CustomNoteValue
        {
            get { return OTCustomNote?.NotePlainText?? string.Empty; }
        }

        /// <summary>
        /// The order transaction delivery Note.
        /// </summary>
        public ProjectNote OTDeliveryNote
        {
            // First note of the delivery note type, with the same non-null NoteType requirement as
            // OTSummaryNote.
            get { return _projectNotes.FirstOrDefault(pn=>pn.NoteType.ApplicationSelectionListItemType ==  ApplicationSelectionListItemType.OrderNoteTypeDelivery); }
        }


        public string DeliveryNoteValue
        {
            get { return OTDeliveryNote?.NotePlainText ?? string.Empty; }
        }

        public Guid TradingCountryId
        {
            get { return _tradingCountryId; }
            set
            {
                if (_tradingCountryId != value)
                {
                    _tradingCountryId = value;
                    OnPropertyChanged(() => TradingCountryId);
                }
            }
        }

        /// <summary>
        /// Assigning a non-null country copies its Id into _tradingCountryId without raising the
        /// TradingCountryId notification; assigning null leaves the id unchanged.
        /// </summary>
        public ICountry TradingCountry
        {
            get { return _tradingCountry;  }
            set
            {
                if (_tradingCountry != value)
                {
                    _tradingCountry = value;

                    if (value != null)
                    {
                        _tradingCountryId = value.Id;
                    }

                    OnPropertyChanged(() => TradingCountry);
                }
            }
        }

        public Guid? CreatedByUserId
        {
            get { return _createdByUserId; }
            set
            {
                if (_createdByUserId != value)
                {
                    _createdByUserId = value;
                    OnPropertyChanged(() => CreatedByUserId);
                }
            }
        }

        public Guid? ParentTransactionId
        {
            get{return _parentTransactionId;}
            set
            {
                if (_parentTransactionId != value)
                {
                    _parentTransactionId = value;
                    OnPropertyChanged(() => ParentTransactionId);
                }
            }
        }

        public ParentTransactionType ParentTransactionType
        {
            get{return _parentTransactionType;}
            set{Set(ref _parentTransactionType, value);}
        }

        public bool UseAlternateDesignPath
        {
            get { return _useAlternateDesignPath;  }
            set
            {
                if (_useAlternateDesignPath != value)
                {
                    _useAlternateDesignPath = value;
                    OnPropertyChanged(() => UseAlternateDesignPath);
                }
            }
        }
        
        /// <summary>
        /// No change notification is raised for this database id, as with ProjectDbId.
        /// </summary>
        public long? ParentTransactionDbId
        {
            get { return _parentTransactionDbId; }
            set
            {
                if (_parentTransactionDbId != value)
                {
                    _parentTransactionDbId = value;
                }
            }
        }
        #endregion

        #region Public Methods


        /// <summary>
        /// Returns the live notes collection, so notes added or removed through it are seen by
        /// ProjectNotes and the note getters.
        /// </summary>
        public EntityCollection<ProjectNote> GetProjectNotes()
        {
            return _projectNotes;
        }

        public bool IsMultiQuote
        {
            get { return _isMultiQuote; }
            set { Set(ref _isMultiQuote, value, () => IsMultiQuote); }
        }

        /// <summary>
        /// Reports the transaction grouping level for pricing on every call.
        /// </summary>
        public PricingLevel PricingGroupLevel
        {
            get
            {
               return PricingLevel.GroupingLevelOT;
            }
        }

        public string PlanName
        {
            get { return _planName; }
            set { SetString(ref _planName, value); }
        }

        /// <summary>
        /// Every assignment, even of an unchanged value, is also written to each structure's
        /// SelectedOrientationDbId, keeping the structures aligned with the transaction.
        /// </summary>
        public long? SelectedOrientationDefinitionDbId
        {
            get { return _selectedOrientationDefinitionDbId; }
            set
            {
               
                    Set(ref _selectedOrientationDefinitionDbId, value);

                    foreach (var s in _structures)
                    {
                        s.SelectedOrientationDbId = _selectedOrientationDefinitionDbId;
                    }
                
            }
        }

        public Guid? QuantityRoundingWastageSchemeId
        {
            get { return _quantityRoundingWastageSchemeId;}
            set { Set(ref _quantityRoundingWastageSchemeId, value); }
        }

        public Guid? LengthRoundingWastageSchemeId
        {
            get { return _lengthRoundingWastageSchemeId; }
            set { Set(ref _lengthRoundingWastageSchemeId, value); }
        }

        public Guid? CostWastageSchemeId
        {
            get { return _costWastageSchemeId; }
            set { Set(ref _costWastageSchemeId, value); }
        }

        public bool IsArchived
        {
            get { return _isArchived; }
            set { Set(ref _isArchived, value); }
        }

        /// <summary>
        /// Whether the transaction's data has been purged, as its DAC reads and stores it.
        /// </summary>
        public bool IsPurged
        {
            get { return _isPurged; }
            set { Set(ref _isPurged, value); }
        }

        /// <summary>
        /// Summarizes the designers of all structures. With no structures it returns
        /// Person.UnassignedId; if every structure has the same designer, say D1 on three
        /// structures, it returns D1; if two or more distinct designers appear it returns
        /// Guid.Empty.
        /// </summary>
        public Guid DesignerId
        {
            get
            {
                var designerId = Person.UnassignedId;

                var designerIdList = Structures.Select(s => s.DesignerId).Distinct().ToList();

                if (designerIdList.Count() == 1)
                    designerId = Structures.Select(s => s.DesignerId).First();

                else if (designerIdList.Count > 1)
                    designerId = Guid.Empty;

                return designerId;
            }
        }

        /// <summary>
        /// Same rule as DesignerId for estimators: the unassigned id when there are no structures,
        /// the shared id when all agree, and Guid.Empty when they differ.
        /// </summary>
        public Guid EstimatorId
        {
            get
            {
                var estimatorId = Person.UnassignedId;

                var estimatorIdList = Structures.Select(s => s.EstimatorId).Distinct().ToList();

                if (estimatorIdList.Count() == 1)
                    estimatorId = Structures.Select(s => s.EstimatorId).First();

                else if (estimatorIdList.Count > 1)
                    estimatorId = Guid.Empty;

                return estimatorId;
            }
        }

        /// <summary>
        /// With at least one structure the getter returns the first structure's level and ignores
        /// the stored field; the setter stores the field only, so its value is read back only while
        /// there are no structures.
        /// </summary>
        public long? MultiFamilyLevelId
        {
            get
            {
                return Structures.Any() ? Structures.First().MultiFamilyLevelId : _multiFamilyLevelId;
            }
            set
            {
                Set(ref _multiFamilyLevelId, value);
            }
        }

        public float DistanceToSite
        {
            get { return _distanceToSite; }
            set { Set(ref _distanceToSite, value); }
        }

        public bool IsDistanceToSiteEditable
        {
            get { return _isDistanceToSiteEditable; }
            set { Set(ref _isDistanceToSiteEditable, value); }
        }

        public int DriveTime
        {
            get { return _driveTime; }
            set { Set(ref _driveTime, value); }
        }

        #endregion

        #region internal Methods

        /// <summary>
        /// Exposes the invoice groups collection and allows replacing it; InvoiceGroups and
        /// GetInvoiceGroups then return whatever instance is set here.
        /// </summary>
        public EntityCollection<InvoiceGroup> InvoiceGroupCollection
        {
            get { return _invoiceGroups; }
            set { _invoiceGroups = value; }
        }

        /// <summary>
        /// Internal counterpart for supplier groups; replacing the collection raises no
        /// notification.
        /// </summary>
        internal EntityCollection<SupplierGroup> SupplierGroupCollection
        {
            get { return _supplierGroups; }
            set { _supplierGroups = value; }
        }

       

        internal EntityCollection<TransactionPricingSetting> TransactionPricingSettingCollection
        {
            get { return _transactionPricingSettings; }
        }
        
        /// <summary>
        /// The internal Get methods below return live child collections, so code in this assembly
        /// can add and remove children that the read-only public views then reflect.
        /// </summary>
        internal EntityCollection<PreviousOrderTransactionStatus> GetPreviousOrderTransactionStatuses()
        {
            return _previousStatuses;
        }

        internal EntityCollection<DeliveryCostCalculation> GetDeliveryCostCalculations()
        {
            return _deliveryCostCalculations;
        }

        internal EntityCollection<OrderTransactionProduct> GetOrderTransactionProducts()
        {
            return _transactionProducts;
        }

        internal EntityCollection<InvoiceGroup> GetInvoiceGroups()
        {
            return _invoiceGroups;
        }

        internal EntityCollection<SupplierGroup> GetSupplierGroups()
        {
            return _supplierGroups;
        }

        internal EntityCollection<Structure> GetStructures()
        {
            return _structures;
        }

        internal EntityCollection<AssociatedCompany> GetTransactionCompanies()
        {
            return _transactionCompanies;
        }

        internal EntityCollection<Pricing> GetPricings()
        {
            return _pricings;
        }

        internal EntityCollection<TransactionInvoicing> GetInvoicings()
        {
            return _invoicings;
        }

        internal EntityCollection<OrderTransactionTax> GetTransactionTaxDetails()
        {
            return _transactionTaxDetails;
        }

        /// <summary>
        /// Collects full attachment paths of structures that pass the supplied validity check, but
        /// only when the StructureAttachments privilege includes Read; otherwise the list is empty.
        /// A missing dictionary entry leaves privilege at its default value before the flag check.
        /// </summary>
        public IEnumerable<string> GetChildrenAttachmentPaths(Func<string, bool> isValidAttachmentPath, Dictionary<ProjectManagementPermission, Privilege> privileges)
        {
            var attachmentPathDirectories = new List<string>();

            Privilege privilege;
            privileges.TryGetValue(ProjectManagementPermission.StructureAttachments, out privilege);
            if (privilege.HasFlag(Privilege.Read))
            {
                foreach (var c in Structures)
                {
                    if (isValidAttachmentPath(c.AttachmentPath.FullPath))
                    {
                        attachmentPathDirectories.Add(c.AttachmentPath.FullPath);
                    }
                }
            }
            return attachmentPathDirectories;
        }

        internal EntityCollection<PurchaseOrderNumber> GetPurchaseOrderNumbers()
        {
            return _purchaseOrderNumbers;
        }

        /// <summary>
        /// Lookup shared by the PurchaseOrderNumber getter and setter; only the first Customer-type
        /// entry counts.
        /// </summary>
        private PurchaseOrderNumber GetPurchaseOrderNumber()
        {
            return _purchaseOrderNumbers.FirstOrDefault(item => item.PurchaseOrderNumberTypeValue == PurchaseOrderNumberType.Customer);
        }

        public EntityCollection<SchedulingUnit> SchedulingUnitsCollection
        {
            get
            {
                return _schedulingUnitsCollection;
            }
        }

        /// <summary>
        /// The transaction serves as its own master container, so the container ids are this
        /// entity's own id and database id.
        /// </summary>
        public Guid MasterContainerId
        {
            get { return _id; }
        }

        public long? MasterContainerDatabaseId
        {
            get { return _databaseId; }
        }

        /// <summary>
        /// Sets the transaction flag through IsPriceLocked, then copies the same value onto every
        /// structure.
        /// </summary>
        public void SetPriceLock(bool isPriceLocked)
        {
            IsPriceLocked = isPriceLocked;
            foreach (var structure in _structures)
            {
                structure.IsPriceLocked = isPriceLocked;
            }
        }

        /// <summary>
        /// Returns the <see cref="Invoicing"/> associated with <paramref name="structure"/>
        /// </summary>
        public Invoicing GetStructureInvoicing(IPriceableStructure structure)
        {
            // Finds the first invoice group whose system structure info points at the given
            // structure; groups without such info are skipped by the null-conditional.
            var structureInvoiceGroup = _invoiceGroups.FirstOrDefault(x =>x.GetSystemStructureInfo()?.StructuresId == structure.Id);
            // Returns that group's invoicing only when the group is managed at structure level; a
            // matching group managed at another level, or no match, yields null.
            return (structureInvoiceGroup != null && structureInvoiceGroup.SystemManageLevel == GroupManageLevel.Structure) ? structureInvoiceGroup.Invoicing : null;
        }

        #endregion

      /// <summary>
      /// Builds the change list against another entity: when other casts to OrderTransaction, the
      /// base changes are extended with a comparison of each child field under its field name;
      /// otherwise an empty list is returned without consulting the base.
      /// </summary>
      protected override LinkedCollection<ChangedEntity> GetChangesFromChildren(ChangedEntityContext context, BaseEntity other)
        {
            LinkedCollection<ChangedEntity> result;
            OrderTransaction otherOrderTransaction;
            if ( TryCastToEntityType(other, out otherOrderTransaction ) )
            {
                
                    // Starting from the base result keeps changes found at the base level; a null
                    // base result becomes a new empty list.
                    result = base.GetChangesFromChildren(context, other) ?? new LinkedCollection<ChangedEntity>();

                AddChildChanges(result, context, "_purchaseOrderNumbers", _purchaseOrderNumbers, otherOrderTransaction?._purchaseOrderNumbers);
                AddChildChanges(result, context, "_projectNotes", _projectNotes, otherOrderTransaction?._projectNotes);
                AddChildChanges(result, context, "_previousStatuses", _previousStatuses, otherOrderTransaction?._previousStatuses);            
                AddChildChanges(result, context, "_transactionProducts", _transactionProducts, otherOrderTransaction?._transactionProducts);
                AddChildChanges(result, context, "_jobSiteInfo", _jobSiteInfo, otherOrderTransaction?._jobSiteInfo);
                AddChildChanges(result, context, "_productScheme", _productScheme, otherOrderTransaction?._productScheme);
                AddChildChanges(result, context, "_invoicings",_invoicings,otherOrderTransaction?._invoicings);
                // The multi-quote comparison depends on which side holds it: a local multi-quote
                // with a non-zero MultiQuoteId is compared whole, one with a zero id is compared
                // through its MultiQuote object, and when only the other side has one, the local
                // null is compared with the other's MultiQuote or, when that is null, with the
                // other's whole multi-quote.
                if (_transactionMultiQuote != null && _transactionMultiQuote.MultiQuoteId != 0)
                {
                    AddChildChanges(result, context, "_transactionMultiQuote", _transactionMultiQuote, otherOrderTransaction?._transactionMultiQuote);
                }
                else if (_transactionMultiQuote != null)
                {
                    AddChildChanges(result, context, "_transactionMultiQuote", _transactionMultiQuote.MultiQuote, otherOrderTransaction?._transactionMultiQuote?.MultiQuote);
                }

                else if (otherOrderTransaction?._transactionMultiQuote != null && otherOrderTransaction._transactionMultiQuote.MultiQuote != null) 
                {
                    AddChildChanges(result, context, "_transactionMultiQuote", _transactionMultiQuote, otherOrderTransaction?._transactionMultiQuote?.MultiQuote);
                }
                else if (otherOrderTransaction?._transactionMultiQuote != null && otherOrderTransaction._transactionMultiQuote.MultiQuote == null)
                {
                    AddChildChanges(result, context, "_transactionMultiQuote", _transactionMultiQuote, otherOrderTransaction?._transactionMultiQuote);
                }
                // The remaining child fields are compared the same way, each under its own field
                // name.
                AddChildChanges(result, context, "_structures", _structures, otherOrderTransaction?._structures);
                AddChildChanges(result, context, "_assignedContacts", _assignedContacts, otherOrderTransaction?._assignedContacts);
                AddChildChanges(result, context, "_transactionCompanies", _transactionCompanies, otherOrderTransaction?._transactionCompanies);
                AddChildChanges(result, context, "_deliveryCostCalculations", _deliveryCostCalculations, otherOrderTransaction?._deliveryCostCalculations);            
                AddChildChanges(result, context, "_pricings", _pricings, otherOrderTransaction?._pricings);
                AddChildChanges(result, context, "_transactionTaxDetails", _transactionTaxDetails, otherOrderTransaction?._transactionTaxDetails);
                AddChildChanges(result, context, "_transactionPricingSettings", _transactionPricingSettings, otherOrderTransaction?._transactionPricingSettings);
                AddChildChanges(result, context, "_trackingPoints", _trackingPoints, otherOrderTransaction?._trackingPoints);
                AddChildChanges(result, context, "_userDefinedValues", _userDefinedValues, otherOrderTransaction?._userDefinedValues);
                AddChildChanges(result, context, "_invoiceGroups", _invoiceGroups, otherOrderTransaction?._invoiceGroups);
                AddChildChanges(result, context, "_supplierGroups", _supplierGroups, otherOrderTransaction?._supplierGroups);
                AddChildChanges(result, context, "_facilityRelations", _facilityRelations, otherOrderTransaction?._facilityRelations);
                AddChildChanges(result, context, "_schedulingUnitsCollection", _schedulingUnitsCollection, otherOrderTransaction?._schedulingUnitsCollection);
            }
            else
            {
                result = new LinkedCollection<ChangedEntity>();
            }
            return result;
        }

        /// <summary>
        /// Returns Guid.Empty when there are no relations; otherwise Single requires exactly one
        /// relation of the requested type and throws InvalidOperationException if there are none or
        /// several.
        /// </summary>
        private Guid GetFacilityId(FacilityTypes facilityTypes)
        {
            Guid facilityId = Guid.Empty;
            if ((_facilityRelations!=null) && (_facilityRelations.Any()))
            {
                facilityId = _facilityRelations
                    .Single(fr => fr.RelationType == facilityTypes)
                    .FacilityId;
            }
            return facilityId;
        }

        /// <summary>
        /// Writes to the first relation of the type; with relations present but none of that type,
        /// First throws InvalidOperationException, and with no relations nothing is written.
        /// </summary>
        private void SetFacilityId(FacilityTypes facilityTypes, Guid facilityId)
        {
            if ((_facilityRelations!=null) && (_facilityRelations.Any()))
            {
                _facilityRelations
                    .First(fr => fr.RelationType == facilityTypes)
                    .FacilityId = facilityId;
            }
        }

        /// <summary>
        /// Plain accessor for the creation ticks, with no change notification.
        /// </summary>
        public long CreatedTime 
        {
            get
            {
              return  _createdTime;
            }
            set
            {
                _createdTime = value;
            }
        }

        /// <summary>
        /// The explicit IPriceableTransaction members expose the same first-item values and
        /// collections as the public properties, typed as the pricing interfaces.
        /// </summary>
        ITransactionPricingSetting IPriceableTransaction.TransactionPricingSetting
        {
            get { return this.TransactionPricingSetting; }
        }

        IInvoicing IPriceableTransaction.Invoicing
        {
            get { return Invoicing; }
        }
        IEnumerable<IPriceableStructure> IPriceableTransaction.Structures
        {
            get { return Structures; }
        }

        IEnumerable<IPriceableInvoiceGroup> IPriceableTransaction.InvoiceGroups
        {
            get { return InvoiceGroups; }
        }

        IDeliveryCostCalculation IPriceableTransaction.DeliveryCostCalculation
        {
            get { return this.DeliveryCostCalculation; }
        }

        IJobSiteInfo IPriceableTransaction.JobSiteInfo
        {
            get { return this.JobSiteInfo; }
        }

        /// <summary>
        /// Only taxes that are OrderTransactionTax instances are stored; other ITransactionTax
        /// types are dropped without error.
        /// </summary>
        void IPriceableTransaction.AddTransactionTax(ITransactionTax tax)
        {
            var orderTransactionTax = tax as OrderTransactionTax;
            if ( orderTransactionTax != null)
            _transactionTaxDetails.Add(orderTransactionTax);
        }

        /// <summary>
        /// Empties the live tax details collection that AddTransactionTax fills.
        /// </summary>
        void IPriceableTransaction.ClearTransactionTaxes()
        {
            _transactionTaxDetails.Clear();
        }

        IPricingRecord IPriceableEntity.Pricing
        {
            get { return Pricing; }
        }

        /// <summary>
        /// Deep copy: the base copy is taken first, then site info, scheme, multi-quote, tracking
        /// points and structures are replaced by their own copies, and SetChildrenInCopy copies the
        /// remaining children. The same idDictionary is passed to every child copy so ids mapped by
        /// one copy can be looked up by others.
        /// </summary>
        public override object GetCopy(IDictionary<Guid, Guid> idDictionary)
        {
            OrderTransaction copy = (OrderTransaction)base.GetCopy(idDictionary);
            // _jobSiteInfo must be non-null here, since GetCopy is called on it without a check.
            copy.JobSiteInfo = (JobSiteInfo)_jobSiteInfo.GetCopy(idDictionary);

            if (_productScheme != null)
            {
                copy.ProductScheme = (MgmtScheme)_productScheme.GetCopy(idDictionary);
            }

            if(_transactionMultiQuote != null)
            {
                copy.TransactionMultiQuote = (TransactionMultiQuote)_transactionMultiQuote.GetCopy(idDictionary);
            }

            copy._trackingPoints = new EntityCollection<TrackingPoint>(TrackingPoints
                .Select(tp => (TrackingPoint)tp.GetCopy(idDictionary)).ToArray());
            // Structures are copied in CreatedTime order, so the copy's collection follows
            // creation order regardless of the source order.
            copy._structures = new EntityCollection<Structure>(_structures.OrderBy(st => st.CreatedTime)
                .Select(st => (Structure)st.GetCopy(idDictionary)).ToArray());
            SetChildrenInCopy(copy, idDictionary);
            return copy;
        }

        /// <summary>
        /// Fills the copy's remaining child collections with per-item copies, again sharing
        /// idDictionary.
        /// </summary>
        private void SetChildrenInCopy(OrderTransaction transaction, IDictionary<Guid, Guid> idDictionary)
        {
            // The project id must already be mapped in idDictionary; a missing key makes the
            // indexer throw KeyNotFoundException, so the project's new id has to be registered
            // first.
            transaction.ProjectId = idDictionary[_projectId];
            // The copy gets a fresh creation time rather than the source's.
            transaction._createdTime = DateTimeHelper.UtcNowInTicks;
            transaction._pricings = new EntityCollection<Pricing>(_pricings.Select(pr => (Pricing)pr.GetCopy(idDictionary)).ToArray());
            transaction._transactionPricingSettings = new EntityCollection<TransactionPricingSetting>(_transactionPricingSettings
                .Select(tps => (TransactionPricingSetting)tps.GetCopy(idDictionary)).ToArray());
            transaction._transactionCompanies = new EntityCollection<AssociatedCompany>(_transactionCompanies
                .Select(tpc => (AssociatedCompany)tpc.GetCopy(idDictionary)).ToArray());
            transaction._purchaseOrderNumbers = new EntityCollection<PurchaseOrderNumber>(_purchaseOrderNumbers
                .Select(po => (PurchaseOrderNumber)po.GetCopy(idDictionary)).ToArray());
            transaction._projectNotes = new EntityCollection<ProjectNote>(_projectNotes.Select(cn => (ProjectNote)cn.GetCopy(idDictionary)).ToArray());
            // Invoice and supplier groups are copied in CreatedTime order, like structures.
            transaction._invoiceGroups = new EntityCollection<InvoiceGroup>(_invoiceGroups.OrderBy(ig => ig.CreatedTime)
                .Select(ig => (InvoiceGroup)ig.GetCopy(idDictionary)).ToArray());
            transaction._supplierGroups = new EntityCollection<SupplierGroup>(_supplierGroups.OrderBy(sg => sg.CreatedTime).Select(sg => (SupplierGroup)sg.GetCopy(idDictionary)).ToArray());
            transaction._facilityRelations = new EntityCollection<FacilityRelation>(_facilityRelations.Select(fr => (FacilityRelation)fr.GetCopy(idDictionary)).ToArray());
            transaction._userDefinedValues = new EntityCollection<UserDefinedValue>(_userDefinedValues
                .Select(udf => (UserDefinedValue)udf.GetCopy(idDictionary)).ToArray());
            transaction._schedulingUnitsCollection = new EntityCollection<SchedulingUnit>(_schedulingUnitsCollection.
                Select(sch => (SchedulingUnit)sch.GetCopy(idDictionary)).ToArray());

            transaction._deliveryCostCalculations = new EntityCollection<DeliveryCostCalculation>(_deliveryCostCalculations.
                Select(dcc => (DeliveryCostCalculation)dcc.GetCopy(idDictionary)).ToArray());

            // Status history is not carried over: the copy starts with an empty previous-status
            // collection.
            transaction._previousStatuses = new EntityCollection<PreviousOrderTransactionStatus>();

            transaction._transactionTaxDetails = new EntityCollection<OrderTransactionTax>(_transactionTaxDetails
                .Select(ps => (OrderTransactionTax)ps.GetCopy(idDictionary)).ToArray());
            transaction._assignedContacts = new EntityCollection<AssignedContact>(_assignedContacts.Select(ac => (AssignedContact)ac.GetCopy(idDictionary)));
            transaction._transactionProducts = new EntityCollection<OrderTransactionProduct>(_transactionProducts.Select(tp => (OrderTransactionProduct)tp.GetCopy(idDictionary)));
            transaction._invoicings = new EntityCollection<TransactionInvoicing>(_invoicings
                .Select(inv => (TransactionInvoicing)inv.GetCopy(idDictionary)).ToArray());
        }

        /// <summary>
        /// Copy driven by project copy settings: site info is copied with delivery details excluded
        /// when ExcludeOrderTransactionDelivery is set, structures are copied with the settings,
        /// links between copied structures are rebuilt unless LinkStructure is set, and then the
        /// shared child copying runs.
        /// </summary>
        internal OrderTransaction GetCopy(ProjectCopySettings setting, IDictionary<Guid, Guid> idDictionary)
        {
            OrderTransaction copy = (OrderTransaction)base.GetCopy(idDictionary);

            // JobSiteInfo must be non-null, as in the other overload.
            copy.JobSiteInfo = JobSiteInfo.GetCopy(idDictionary, setting.HasFlag(ProjectCopySettings.ExcludeOrderTransactionDelivery));

            if (ProductScheme != null)
            {
                copy.ProductScheme = (MgmtScheme)ProductScheme.GetCopy(idDictionary);
            }

            copy._trackingPoints = new EntityCollection<TrackingPoint>(TrackingPoints
                .Select(tp => (TrackingPoint)tp.GetCopy(idDictionary)).ToArray());
            copy._structures = new EntityCollection<Structure>(_structures.OrderBy(st => st.CreatedTime)
                .Select(st => st.GetCopy(setting, idDictionary)).ToArray());

            // When LinkStructure is not set, each linked source structure is re-linked among the
            // copies by mapping both its own id and its master's id through idDictionary.
            if (!setting.HasFlag(ProjectCopySettings.LinkStructure))
            {
                foreach (var structure in _structures.Where(st => st.IsLinked))
                {
                    // LinkedStructureId must have a value for a linked structure; pairs whose ids
                    // are not both mapped are skipped.
                    if (idDictionary.ContainsKey(structure.LinkedStructureId.Value) && idDictionary.ContainsKey(structure.Id))
                    {
                        var masterStrucutre = copy._structures.FirstOrDefault(st => st.Id == idDictionary[structure.LinkedStructureId.Value]);
                        var linkedStructure = copy._structures.FirstOrDefault(st => st.Id == idDictionary[structure.Id]);

                        // Both copies must be found in the copied collection; otherwise the pair
                        // stays unlinked.
                        if (masterStrucutre != null && linkedStructure != null)
                        {
                            linkedStructure.Link(masterStrucutre);
                        }

                    }
                }
            }
            SetChildrenInCopy(copy, idDictionary);
            return copy;
        }

       

        /// <summary>
        /// Copies scalar fields from another transaction straight into backing fields, so no change
        /// notifications fire and setter side effects, such as pushing orientation onto structures,
        /// do not run. Child collections, associated objects, the id, the name and the reference
        /// are left untouched.
        /// </summary>
        public void FillShallowSelf(OrderTransaction transaction)
        {
            _salesDeliveryAreaId = transaction.SalesAreaId;
            _categoryId = transaction.CategoryId;
            _paymentTermText = transaction.PaymentTermText;
            _paymentMethodText = transaction.PaymentMethodText;
            _paymentTermsId = transaction.PaymentTermsId;
            _paymentMethodId = transaction.PaymentMethodId;
            _sequenceNumber = transaction.SequenceNumber;
            _lastUpdated = transaction.LastUpdated;
            _isSameAsProjectSiteAddress = transaction.IsSameAsProjectSiteAddress;
            _customerId = transaction.CustomerId;
            _salesPersonId = transaction.SalesPersonId;
            _transactionStatusesId = transaction.TransactionStatusesId;
            _statusUpdatedDate = transaction.StatusUpdatedDate;
            _repository = transaction.Repository;
            _isNotifyDeletedPaymentTerm = transaction.IsNotifyDeletedPaymentTerm;
            _exchangeRate = transaction.ExchangeRate;
            _markupRateGroupId = transaction.MarkupRateGroupId;
            _discountRateGroupId = transaction.DiscountRateGroupId;
            _taxRateGroupId = transaction.TaxRateGroupId;
            _isPriceLocked = transaction.IsPriceLocked;
            _isDiscountBuried = transaction.IsDiscountBuried;
            _jobSiteInfoId = transaction.JobSiteInfoId;
            _jobSiteInfoDbId = transaction.JobSiteInfoDbId;
            _tradingCountryId = transaction.TradingCountryId;
            _quantityRoundingWastageSchemeId = transaction.QuantityRoundingWastageSchemeId;
            _lengthRoundingWastageSchemeId = transaction.LengthRoundingWastageSchemeId;
            _createdTime = transaction.CreatedTime;
            _createdDate = transaction.CreatedDate;
            _createdByUserId = transaction.CreatedByUserId;
            _parentTransactionId = transaction.ParentTransactionId;
            _parentTransactionDbId = transaction.ParentTransactionDbId;
            _moveAssociatedItemsOption = transaction.MoveAssociatedItemsOption;
            _useAlternateDesignPath = transaction.UseAlternateDesignPath;
            _costWastageSchemeId = transaction.CostWastageSchemeId;
            _parentTransactionType = transaction.ParentTransactionType;
            _planName = transaction.PlanName;
            _selectedOrientationDefinitionDbId = transaction.SelectedOrientationDefinitionDbId;
            // TimeStamp goes through its property, as in the full constructor.
            TimeStamp = transaction.TimeStamp;
            _isArchived = transaction.IsArchived;
            _distanceToSite = transaction.DistanceToSite;
            _isDistanceToSiteEditable = transaction.IsDistanceToSiteEditable;
            _driveTime = transaction.DriveTime;

        }

        /// <summary>
        /// The parent of a transaction is its project, so the project id is returned.
        /// </summary>
        Guid IParentId.ParentId
        {
            get { return _projectId; }
        }
    }
}
