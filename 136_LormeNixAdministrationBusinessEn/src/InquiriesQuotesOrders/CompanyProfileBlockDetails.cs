/*
 * Holds the per-block company settings of a company profile: accounting, payment, credit, tax,
 * delivery, sales and pricing values, plus a set of required purchase order statuses. Most lookups
 * are held twice, as a nullable id and as an optional loaded reference, and each reference setter
 * writes the matching id property. The id setters only call Set and never touch the references.
 * Values come in either through the long constructor, which fills ids and scalars only, or through
 * property setters, which go through the base class Set or SetString and raise change
 * notifications.
 */
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessEntities.StartOfFiscalYear;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;

namespace LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders
{
	/// <summary>
	/// Being Serializable, all instance fields declared here are serialized with it, so each
	/// referenced type must itself be serializable for serialization of this object to succeed.
	/// </summary>
	[Serializable]
	public class CompanyProfileBlockDetails : CacheableEntity
	{
		public CompanyProfileBlockDetails() : base() { }

		/// <summary>
		/// Passes the id to the base constructor and also writes _id directly; the long constructor
		/// chains through here.
		/// </summary>
		public CompanyProfileBlockDetails(Guid id)
			: base(id)
		{
			_id = id;
		}

		/// <summary>
		/// Fills every scalar and id field from stored values but leaves all loaded references
		/// null, so SalesPerson or TaxGroup read null until something assigns or loads them. Fields
		/// are written directly, so no Set call and no change notification runs. The employeeId
		/// argument is stored as the sales person id.
		/// </summary>
		public CompanyProfileBlockDetails(
			Guid id,
			Guid companyProfileBlockRelationId,

			string accountingSystemId,
			string paymentTermText,
			string manualPaymentMethod,
			decimal? creditLimit,
			string taxId,
			string secondaryTaxId,
			Guid? salesDeliveryAreaId,
			Guid? deliveryAreaId,
			Guid? creditRatingId,
			Guid? relationshipRatingId,
			Guid? paymentTermId,
			Guid? paymentMethodId,
			Guid? creditStatusId,
			Guid? discountGroupId,
			Guid? markupGroupId,
			Guid? taxGroupId,
			Guid? employeeId,
			Guid? issueMethodID,
			Guid? mainContactId,
			bool taxExempt,
			SqlBinary timeStamp,
			Guid? countryId,
			bool hasTaxOnDelivery,
			bool buryDiscount,
			DistributionLevel distributionLevel,
			decimal fixedCost) : this(id)
		{

			_accountingSystemId = accountingSystemId;
			_paymentTermText = paymentTermText;
			_manualPaymentMethod = manualPaymentMethod;
			_creditLimit = creditLimit;
			_taxId = taxId;
			_secondaryTaxId = secondaryTaxId;
			_salesDeliveryAreaId = salesDeliveryAreaId;
			_deliveryAreaId = deliveryAreaId;
			_creditRatingId = creditRatingId;
			_relationshipRatingId = relationshipRatingId;
			_paymentTermId = paymentTermId;
			_paymentMethodId = paymentMethodId;
			_creditStatusId = creditStatusId;
			_discountGroupId = discountGroupId;
			_markupGroupId = markupGroupId;
			_taxGroupId = taxGroupId;
			_salesPersonId = employeeId;
			_companyProfileBlockRelationId = companyProfileBlockRelationId;
			_issueMethodId = issueMethodID;
			_taxExempt = taxExempt;
			TimeStamp = timeStamp;
			_countryId = countryId;
			_mainContactId = mainContactId;
			_hasTaxOnDelivery = hasTaxOnDelivery;
			_buryDiscount = buryDiscount;
			_distributionLevel = distributionLevel;
			_fixedCost = fixedCost;
		}

		public Guid? MainContactId
		{
			get { return _mainContactId; }
			set { Set(ref _mainContactId, value); }
		}

		public Guid CompanyProfileBlockRelationId
		{
			get { return _companyProfileBlockRelationId; }
			set { Set(ref _companyProfileBlockRelationId, value); }
		}

		/// <summary>
		/// This setter relies on the bool result of Set, so the id is updated only when the
		/// reference actually changed, and a null country gives a null CountryId. A country whose
		/// Id is Guid.Empty is not filtered out here, so CountryId would become Guid.Empty rather
		/// than null.
		/// </summary>
		public Country Country
		{
			get { return _country; }
			set
			{
				if (Set(ref _country, value))
					CountryId = value?.Id;
			}
		}

		/// <summary>
		/// Assigning CountryId alone leaves Country as it is, so the two can disagree until Country
		/// is set again.
		/// </summary>
		public Guid? CountryId
		{
			get { return _countryId; }
			set { Set(ref _countryId, value); }
		}

		/// <summary>
		/// AccountingSystemId, TaxId and SecondaryTaxId go through SetString while the other
		/// strings use Set; any difference in how the value is stored comes from the base class.
		/// </summary>
		public String AccountingSystemId
		{
			get { return _accountingSystemId; }
			set { SetString(ref _accountingSystemId, value); }
		}

		public String PaymentTermText
		{
			get { return _paymentTermText; }
			set { Set(ref _paymentTermText, value); }
		}

		public String ManualPaymentMethod
		{
			get { return _manualPaymentMethod; }
			set { Set(ref _manualPaymentMethod, value); }
		}

		public decimal? CreditLimit
		{
			get { return _creditLimit; }
			set { Set(ref _creditLimit, value); }
		}

		public String TaxId
		{
			get { return _taxId; }
			set { SetString(ref _taxId, value); }
		}

		public String SecondaryTaxId
		{
			get { return _secondaryTaxId; }
			set { SetString(ref _secondaryTaxId, value); }
		}

		public bool TaxExempt
		{
			get { return _taxExempt; }
			set { Set(ref _taxExempt, value); }
		}

		public bool HasTaxOnDelivery
		{
			get { return _hasTaxOnDelivery; }
			set { Set(ref _hasTaxOnDelivery, value); }
		}

		public bool BuryDiscount
		{
			get { return _buryDiscount; }
			set { Set(ref _buryDiscount, value); }
		}

		public Guid? SalesDeliveryAreaId
		{
			get { return _salesDeliveryAreaId; }
			set { Set(ref _salesDeliveryAreaId, value); }
		}

		/// <summary>
		/// Keeps SalesDeliveryArea and SalesDeliveryAreaId in step, and assigning the instance
		/// already held does nothing. A null value or one whose Id is Guid.Empty counts as no
		/// selection. For example, an area with Id Guid.Empty yields SalesDeliveryAreaId null and
		/// SalesDeliveryArea null, not the empty object. The id is written through its property
		/// first, so its own notification fires before this one.
		/// </summary>
		public SalesDeliveryArea SalesDeliveryArea
		{
			get { return _salesDeliveryArea; }
			set
			{
				if(_salesDeliveryArea != value)
				{
					if (value != null && value.Id != Guid.Empty)
					{
						SalesDeliveryAreaId = value.Id;
						_salesDeliveryArea = value;
					}
					else
					{
						SalesDeliveryAreaId = null;
						_salesDeliveryArea = null;
					}
					OnPropertyChanged("SalesDeliveryArea");
				}
			}
		}

		public Guid? DeliveryAreaId
		{
			get { return _deliveryAreaId; }
			set { Set(ref _deliveryAreaId, value); }
		}

		/// <summary>
		/// Uses the same SalesDeliveryArea type and the same empty-id rule as SalesDeliveryArea,
		/// but fills DeliveryAreaId and its own field.
		/// </summary>
		public SalesDeliveryArea DeliveryArea
		{
			get { return _deliveryArea; }
			set
			{
				if (_deliveryArea != value)
				{
					if (value != null && value.Id != Guid.Empty)
					{
						DeliveryAreaId = value.Id;
						_deliveryArea = value;
					}
					else
					{
						DeliveryAreaId = null;
						_deliveryArea = null;
					}
					OnPropertyChanged("DeliveryArea");
				}
			}
		}

		public DistributionLevel DistributionLevel
		{
			get { return _distributionLevel; }
			set { Set(ref _distributionLevel, value); }
		}

		public decimal FixedCost
		{
			get { return _fixedCost; }
			set { Set(ref _fixedCost, value); }
		}

		public Guid? CreditRatingId
		{
			get { return _creditRatingId; }
			set { Set(ref _creditRatingId, value); }
		}

		/// <summary>
		/// Follows the same empty-id rule, but raises its change notification on every assignment,
		/// even when the instance already held is assigned again; RelationshipRating below does the
		/// same.
		/// </summary>
		public ApplicationSelectionListItem CreditRating
		{
			get { return _creditRating; }
			set
			{
				if (_creditRating != value)
				{
					if (value != null && value.Id != Guid.Empty)
					{
						CreditRatingId = value.Id;
						_creditRating = value;
					}
					else
					{
						CreditRatingId = null;
						_creditRating = null;
					}
				}
				OnPropertyChanged("CreditRating");
			}
		}

		public Guid? RelationshipRatingId
		{
			get { return _relationshipRatingId; }
			set { Set(ref _relationshipRatingId, value); }
		}

		public ApplicationSelectionListItem RelationshipRating
		{
			get { return _relationshipRating; }
			set
			{
				if (_relationshipRating != value)
				{
					if (value != null && value.Id != Guid.Empty)
					{
						RelationshipRatingId = value.Id;
						_relationshipRating = value;
					}
					else
					{
						RelationshipRatingId = null;
						_relationshipRating = null;
					}
				}
				OnPropertyChanged("RelationshipRating");
			}
		}

		/// <summary>
		/// No loaded reference exists for the payment term; only this id and the free text
		/// PaymentTermText are held.
		/// </summary>
		public Guid? PaymentTermId
		{
			get { return _paymentTermId; }
			set { Set(ref _paymentTermId, value); }
		}

		public Guid? PaymentMethodId
		{
			get { return _paymentMethodId; }
			set { Set(ref _paymentMethodId, value); }
		}

		public ApplicationSelectionListItem PaymentMethod
		{
			get { return _paymentMethod; }
			set
			{
				if (_paymentMethod != value)
				{
					if (value != null && value.Id != Guid.Empty)
					{
						PaymentMethodId = value.Id;
						_paymentMethod = value;
					}
					else
					{
						PaymentMethodId = null;
						_paymentMethod = null;
					}
					OnPropertyChanged("PaymentMethod");
				}
			}
		}

		public Guid? CreditStatusId
		{
			get { return _creditStatusId; }
			set { Set(ref _creditStatusId, value); }
		}

		public ApplicationSelectionListItem CreditStatus
		{
			get { return _creditStatus; }
			set
			{
				if (_creditStatus != value)
				{
					if (value != null && value.Id != Guid.Empty)
					{
						CreditStatusId = value.Id;
						_creditStatus = value;
					}
					else
					{
						CreditStatusId = null;
						_creditStatus = null;
					}
					OnPropertyChanged("CreditStatus");
				}
			}
		}

		/// <summary>
		/// DiscountGroup and MarkupGroup both take a RateGroup and differ only in which id and
		/// field they fill.
		/// </summary>
		public RateGroup DiscountGroup
		{
			get { return _discountGroup; }
			set
			{
				if (_discountGroup != value)
				{
					if (value != null && value.Id != Guid.Empty)
					{
						DiscountGroupId = value.Id;
						_discountGroup = value;
					}
					else
					{
						DiscountGroupId = null;
						_discountGroup = null;
					}
					OnPropertyChanged("DiscountGroup");
				}
			}
		}

		public Guid? DiscountGroupId
		{
			get { return _discountGroupId; }
			set { Set(ref _discountGroupId, value); }
		}

		public RateGroup MarkupGroup
		{
			get { return _markupGroup; }
			set
			{
				if (_markupGroup != value)
				{
					if (value != null && value.Id != Guid.Empty)
					{
						MarkupGroupId = value.Id;
						_markupGroup = value;
					}
					else
					{
						MarkupGroupId = null;
						_markupGroup = null;
					}
					OnPropertyChanged("MarkupGroup");
				}
			}
		}

		public Guid? MarkupGroupId
		{
			get { return _markupGroupId; }
			set { Set(ref _markupGroupId, value); }
		}

		public TaxRateGroup TaxGroup
		{
			get { return _taxGroup; }
			set
			{
				if (_taxGroup != value)
				{
					if (value != null && value.Id != Guid.Empty)
					{
						TaxGroupId = value.Id;
						_taxGroup = value;
					}
					else
					{
						TaxGroupId = null;
						_taxGroup = null;
					}
					OnPropertyChanged("TaxGroup");
				}
			}
		}

		public Guid? TaxGroupId
		{
			get { return _taxGroupId; }
			set { Set(ref _taxGroupId, value); }
		}

		public Guid? SalesPersonId
		{
			get { return _salesPersonId; }
			set { Set(ref _salesPersonId, value); }
		}

		/// <summary>
		/// The id written here is the value the long constructor receives as employeeId.
		/// </summary>
		public Employee SalesPerson
		{
			get { return _salesPerson; }
			set
			{
				if (_salesPerson != value)
				{
					if (value != null && value.Id != Guid.Empty)
					{
						SalesPersonId = value.Id;
						_salesPerson = value;
					}
					else
					{
						SalesPersonId = null;
						_salesPerson = null;
					}
					OnPropertyChanged("SalesPerson");
				}
			}
		}

		public Guid? IssueMethodId
		{
			get { return _issueMethodId; }
			set { Set(ref _issueMethodId, value); }
		}

		public ApplicationSelectionListItem IssueMethod
		{
			get { return _issueMethod; }
			set
			{
				if (_issueMethod != value)
				{
					if (value != null && value.Id != Guid.Empty)
					{
						IssueMethodId = value.Id;
						_issueMethod = value;
					}
					else
					{
						IssueMethodId = null;
						_issueMethod = null;
					}
					OnPropertyChanged("IssueMethod");
				}
			}
		}

		/// <summary>
		/// Builds a new read-only wrapper on each call. The wrapper is a live view over the same
		/// collection, so later changes made through GetRequiredPurchaseOrderStatuses show up in it
		/// and can be observed through INotifyCollectionChanged. Wrapping requires EntityCollection
		/// to be an ObservableCollection of TransactionStatus.
		/// </summary>
		public IReadOnlyList<TransactionStatus> RequiredPurchaseOrderStatuses
		{
			get { return new ReadOnlyObservableCollection<TransactionStatus>(_requiredPurchaseOrderStatuses); }
		}

		/// <summary>
		/// Gives code in this assembly the mutable collection itself for filling or editing;
		/// outside the assembly this class exposes only the read-only view.
		/// </summary>
		internal EntityCollection<TransactionStatus> GetRequiredPurchaseOrderStatuses()
		{
			return _requiredPurchaseOrderStatuses;
		}


		/// <summary>
		/// Each loaded reference below is tagged with the name of the id field it pairs with, and
		/// the setters above keep both sides of each pair in step.
		/// </summary>
		[Associate("_salesDeliveryAreaId")]
		private SalesDeliveryArea _salesDeliveryArea;

		[Associate("_deliveryAreaId")]
		private SalesDeliveryArea _deliveryArea;

		[Associate("_salesPersonId")]
		private Employee _salesPerson;

		[Associate("_paymentMethodId")]
		private ApplicationSelectionListItem _paymentMethod;

		[Associate("_creditStatusId")]
		private ApplicationSelectionListItem _creditStatus;

		[Associate("_creditRatingId")]
		private ApplicationSelectionListItem _creditRating;

		[Associate("_relationshipRatingId")]
		private ApplicationSelectionListItem _relationshipRating;

		[Associate("_discountGroupId")]
		private RateGroup _discountGroup;

		[Associate("_markupGroupId")]
		private RateGroup _markupGroup;

		[Associate("_taxGroupId")]
		private TaxRateGroup _taxGroup;

		[Associate("_countryId")]
		private Country _country;

		[Associate("_issueMethodId")]
		private ApplicationSelectionListItem _issueMethod;

		/// <summary>
		/// Readonly and created with the object, so the collection is never null and its instance
		/// never changes; both the read-only view and the internal accessor rely on that.
		/// </summary>
		[AssociateChildren("BusinessMgmt", "CompanyTransactionStatuses", "CompanyProfileBlockDetailsId", "TransactionStatusesID")]
		private readonly EntityCollection<TransactionStatus> _requiredPurchaseOrderStatuses = new EntityCollection<TransactionStatus>();
		/// <summary>
		/// Not nullable, unlike the other ids, so an unset relation id is Guid.Empty.
		/// </summary>
		private Guid _companyProfileBlockRelationId;
		private string _accountingSystemId;
		private string _paymentTermText;
		private string _manualPaymentMethod;
		private decimal? _creditLimit;
		private string _taxId;
		private String _secondaryTaxId;
		private bool _taxExempt;
		private bool _hasTaxOnDelivery;
		private bool _buryDiscount;
		private DistributionLevel _distributionLevel;
		private decimal _fixedCost = 0;
		private Guid? _salesDeliveryAreaId;
		private Guid? _deliveryAreaId;
		private Guid? _salesPersonId;
		private Guid? _paymentTermId;
		private Guid? _paymentMethodId;
		private Guid? _creditStatusId;
		private Guid? _creditRatingId;
		private Guid? _relationshipRatingId;
		private Guid? _discountGroupId;
		private Guid? _markupGroupId;
		private Guid? _taxGroupId;
		private Guid? _countryId;
		private Guid? _issueMethodId;
		private Guid? _mainContactId;
	}
}
