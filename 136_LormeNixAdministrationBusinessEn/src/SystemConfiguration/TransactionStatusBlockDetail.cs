using System;
using System.Data.SqlTypes;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	/// <summary>
	/// detail that is associated with a transaction status for a particular configuration block.
	/// </summary>
	[Serializable]
	public class TransactionStatusBlockDetail : CacheableEntity, IConfigurationBlockItem
	{
		private short							_daysToExpiry;
		private int								_statusOrder;
		private bool							_isException;
		private bool							_isRestrictedAccess;
		private bool							_isCompleted;
		private bool							_isInitialStatus;
		private bool							_canTreatInvoiceTotalAsDeposit;
		private bool							_isValidForProduction;
		private bool							_isLockedPrice;
		private bool							_isActive;
		private bool							_isWinLoss;
		private bool							_isActiveJob;
		private bool							_isStopOnCreditLimit;
		private bool							_isWarnOnCreditLimit;
		private Guid							_transactionStatusId; [Associate("_transactionStatusId", false)]
		private TransactionStatus				_transactionStatus;
		private Guid							_blockId; [Associate("_blockId", true)]
		private IConfigurationBlock				_block;
		private Guid							_numberingSystemId; [Associate("_numberingSystemId", false)]
		private NumberingSystem					_numberingSystem;
		private Guid							_transactionVersionTypeId; [Associate("_transactionVersionTypeId", true)]
		private ApplicationSelectionListItem	_transactionVersionType;
		private EntityCollection<OrderTransactionRequiredProperty> _requiredFields;

		private bool _isStatusSecureForCurrentUser;
		private TransactionStatusBlockDetail _inheritedDetail;
		
		/// <summary>
		/// Gets or sets the transaction status for which the detail item contains associated data.
		/// </summary>
		public TransactionStatus TransactionStatus
		{
			get { return _transactionStatus; }
			set
			{
				// The Id is synced only when Set reports a change, so assigning the same status
				// again leaves TransactionStatusId alone; a null status stores Guid.Empty.
				if(Set(ref _transactionStatus, value, "TransactionStatus"))
				{
					if(_transactionStatus != null) { TransactionStatusId = _transactionStatus.Id; }
					else { TransactionStatusId = Guid.Empty; }
				}
			}
		}

		/// <summary>
		/// Gets or sets the Id of the transaction status for which the detail item contains associated data.
		/// </summary>
		public Guid TransactionStatusId
		{
			get { return _transactionStatusId; }
			set
			{
				// Setting an Id that differs from the attached status drops the status object, so
				// the Id and the object never name different statuses. A matching Id keeps the
				// object.
				Set(ref _transactionStatusId, value, "TransactionStatusId");
				if(_transactionStatus != null && _transactionStatusId != _transactionStatus.Id)
				{
					// This goes through Set rather than the field so listeners also hear that
					// TransactionStatus changed.
					Set(ref _transactionStatus, null, "TransactionStatus");
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of days to reset the expiry date of a quote.
		/// </summary>
		public short DaysToExpiry
		{
			get { return _daysToExpiry; }
			set { Set(ref _daysToExpiry, value, "DaysToExpiry"); }
		}
		/// <summary>
		/// Gets or sets the order in relationship to the other transaction statuses.
		/// </summary>
		public int StatusOrder
		{
			get { return _statusOrder; }
			set { Set(ref _statusOrder, value, "StatusOrder"); }
		}
		/// <summary>
		/// Gets or sets a value indicating if the status represents a processed statused.
		/// </summary>
		public bool IsCompleted
		{
			get { return _isCompleted; }
			set { Set(ref _isCompleted, value, "IsCompleted"); }
		}
		/// <summary>
		/// Gets or sets a value indicating if the transaction is initialized in this status.
		/// </summary>
		public bool IsInitialStatus
		{
			get { return _isInitialStatus; }
			set { Set(ref _isInitialStatus, value, "IsInitialStatus"); }
		}
		/// <summary>
		/// Gets or sets a value indicating if a transaction in this status can only be viewed by permissions owner or other users non restricted access permission.
		/// </summary>
		public bool IsRestrictedAccess
		{
			get { return _isRestrictedAccess; }
			set { Set(ref _isRestrictedAccess, value, "IsRestrictedAccess"); }
		}
		/// <summary>
		/// Gets or sets a value indicating if the status represents a failed order.
		/// </summary>
		public bool IsException
		{
			get { return _isException; }
			set { Set(ref _isException, value, "IsException"); }
		}
		/// <summary>
		/// Gets or sets a value indicating if a transaction in this status can have its invoice total treated as a deposit.
		/// </summary>
		public bool CanTreatInvoiceTotalAsDeposit
		{
			get { return _canTreatInvoiceTotalAsDeposit; }
			set { Set(ref _canTreatInvoiceTotalAsDeposit, value, "CanTreatInvoiceTotalAsDeposit"); }
		}
		/// <summary>
		/// Gets or sets a value indicating if the status represents an order whose information can be changed.
		/// </summary>
		public bool IsValidForProduction
		{
			get { return _isValidForProduction; }
			set { Set(ref _isValidForProduction, value, "IsValidForProduction"); }
		}
		public Guid ConfigurationBlockId
		{
			get { return _blockId; }
			set { Set(ref _blockId, value, "ConfigurationBlockId"); }
		}
		/// <summary>
		/// Gets or sets the block that holds the Transaction status detail items.
		/// </summary>
		[Parent]
		public IConfigurationBlock ConfigurationBlock
		{
			get { return _block; }
			internal set { Set(ref _block, value, "ConfigurationBlock"); }
		}
		/// <summary>
		/// Gets or sets the numbering system associated with the Transaction status detail item.
		/// </summary>
		public Guid NumberingSystemId
		{
			get { return _numberingSystemId; }
			set { Set(ref _numberingSystemId, value, "NumberingSystemId"); }
		}
		/// <summary>
		/// Gets or sets the numbering system associated with the Transaction status detail item.
		/// </summary>
		public NumberingSystem NumberingSystem
		{
			get { return _numberingSystem; }
			set
			{
				// Unlike TransactionStatus, the Id field is written directly, so only a
				// NumberingSystem change is raised and no NumberingSystemId change follows.
				if(Set(ref _numberingSystem, value, "NumberingSystem"))
				{
					if(_numberingSystem != null) { _numberingSystemId = _numberingSystem.Id; }
					else { _numberingSystemId = Guid.Empty; }
				}
			}
		}
		/// <summary>
		/// Gets or sets the Id of the transaction type that the transaction has when it gets this status.
		/// </summary>
		public Guid TransactionVersionTypeId
		{
			get { return _transactionVersionTypeId; }
			set { Set(ref _transactionVersionTypeId, value, "TransactionVersionTypeId"); }
		}
		/// <summary>
		/// Gets or sets the transaction type that the transaction has when it gets this status.
		/// </summary>
		public ApplicationSelectionListItem TransactionVersionType
		{
			get { return _transactionVersionType; }
			set
			{
				// The Id field is written directly, as for NumberingSystem, so only
				// TransactionVersionType raises a change.
				if(Set(ref _transactionVersionType, value, "TransactionVersionType"))
				{
					if(_transactionVersionType != null) { _transactionVersionTypeId = _transactionVersionType.Id; }
					else { _transactionVersionTypeId = Guid.Empty; }
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicationg if the transaction status represents an order where the current selling price is to be used when the order is regenerated.
		/// </summary>
		public bool IsLockedPrice
		{
			get { return _isLockedPrice; }
			set { Set(ref _isLockedPrice, value, "IsLockedPrice"); }
		}
		/// <summary>
		/// Gets or sets a value indicating if the transaction status is used in the system.
		/// </summary>
		public bool IsActive
		{
			get { return _isActive;}
			set
			{
				// Clearing IsActive cascades through the properties, not the fields, so each
				// dependent flag raises its own change. IsActiveJob then clears both credit-limit
				// flags again.
				Set(ref _isActive, value, "IsActive");
				// This reads the property after Set, so it acts on the stored value. Setting true
				// leaves the dependent flags as they were.
				if (!IsActive)
				{
					// if not active then reset all dependent credit check bools.
					IsActiveJob = false;
					IsStopOnCreditLimit = false;
					IsWarnOnCreditLimit = false;
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating if the status is secure for current user.
		/// </summary>
		public bool IsStatusSecureForCurrentUser
		{
			get { return _isStatusSecureForCurrentUser; }
			set { Set(ref _isStatusSecureForCurrentUser, value, "IsStatusSecureForCurrentUser"); }
		}
		/// <summary>
		/// Gets the fields that are required for the associated status.
		/// </summary>
		public IReadOnlyList<OrderTransactionRequiredProperty> RequiredFields { get { return new ReadOnlyObservableCollection<OrderTransactionRequiredProperty>(_requiredFields); } }
		public TransactionStatusBlockDetail InheritedDetail
		{
			get { return _inheritedDetail; }
			// This is a plain field with no change notification, unlike the other properties.
			set { _inheritedDetail = value; }
		}

		/// <summary>
		/// Gets or sets a value that determines the order win loss status is required for this status.
		/// </summary>
		public bool IsWinLoss
		{
			get => _isWinLoss;
			set => Set(ref _isWinLoss, value, nameof(IsWinLoss));
		}

		public bool IsActiveJob
		{
			get
			{
				return _isActiveJob;
			}
			set
			{
				// Credit checks only apply to an active job, so turning this off clears both the
				// stop and warn flags.
				Set(ref _isActiveJob, value, "IsActiveJob");
				if (!IsActiveJob)
				{
					// if not active then reset all dependent credit check bools.					
					IsStopOnCreditLimit = false;
					IsWarnOnCreditLimit = false;
				}
			}
		}

		public bool IsStopOnCreditLimit
		{
			get { return _isStopOnCreditLimit; }
			set
			{
				// Stop and warn are exclusive. Setting either one true clears the other; setting
				// one false leaves the other untouched.
				Set(ref _isStopOnCreditLimit, value, "IsStopOnCreditLimit");
				// When this clears IsWarnOnCreditLimit, that setter sees false and does not reach
				// back here, so there is no recursion.
				if (IsStopOnCreditLimit)
				{
					// only one of these can occur.
					IsWarnOnCreditLimit = false;
				}
			}
		}
		public bool IsWarnOnCreditLimit
		{
			get { return _isWarnOnCreditLimit; }
			set
			{
				// This mirrors IsStopOnCreditLimit: a true value clears the stop flag.
				Set(ref _isWarnOnCreditLimit, value, "IsWarnOnCreditLimit");
				if (IsWarnOnCreditLimit)
				{
					// only one of these can occur.
					IsStopOnCreditLimit = false;
				}
			}
		}

		/// <summary>
		/// creates a new order transaction status detail item.
		/// </summary>
		public TransactionStatusBlockDetail() : this(Guid.NewGuid()) { }

		/// <summary>
		/// creates a new order transaction status detail item.
		/// </summary>
		public TransactionStatusBlockDetail(Guid id) : base(id) { _requiredFields = new EntityCollection<OrderTransactionRequiredProperty>(); }

		/// <summary>
		/// Creates a new order transaction status detail item.
		/// </summary>
		/// <param name="id">The id of the object.</param>
		/// <param name="transactionStatusId">The id of the transaction status.</param>
		/// <param name="daysToExpire">The number of days before an order expires.</param>
		/// <param name="statusOrder">The display order of the status</param>
		/// <param name="isException">A boolean indicating if the status is a exception status.</param>
		/// <param name="isRestrictedAccess">A boolean indicating if the status is a restricted access status.</param>
		/// <param name="isCompleted">A boolean indicating if the status is a completed status.</param>
		/// <param name="isInitialStatus">A boolean indicating if the status is a initial status.</param>
		/// <param name="canTreatInvoiceTotalAsDeposit">A boolean indicating if the order can have the invoice total treated as a deposit.</param>
		/// <param name="blockId">The id of the configuration block.</param>
		/// <param name="numberingSystemId">The id of the numbering system.</param>
		/// <param name="isValidForProduction">A boolean indicating if the order is valid for production.</param>
		/// <param name="transactionVersionTypeId">the id of the version type that the order should use for this item.</param>
		/// <param name="isLockedPrice">A boolean indicating if the order has it's price locked once it is in this status.</param>
		/// <param name="isActive">A boolean indicating if the status is active.</param>
		/// <param name="isWinLoss">A boolean indicating if the status is an win / loss status.</param>
		/// <param name="isActiveJob">A boolean indicating if the status is an active job status.</param>
		/// <param name="isStopOnCreditLimit">A boolean indicating if the status is an stop status.</param>
		/// <param name="isWarnOnCreditLimit">A boolean indicating if the status is an Warn status.</param>
		public TransactionStatusBlockDetail(Guid id, Guid transactionStatusId, short daysToExpire, int statusOrder, bool isException, bool isRestrictedAccess, bool isCompleted, bool isInitialStatus, bool canTreatInvoiceTotalAsDeposit, Guid blockId, Guid numberingSystemId, bool isValidForProduction, Guid transactionVersionTypeId, bool isLockedPrice, bool isActive, bool isWinLoss, bool isActiveJob, bool isStopOnCreditLimit, bool isWarnOnCreditLimit, SqlBinary timeStamp) : this(id)
		{
			// The rehydration constructor writes fields directly, bypassing the setters. The
			// stored flags are taken as they are, with no cascade or stop/warn exclusion and no
			// change events. The TransactionStatus, NumberingSystem and version-type objects stay
			// null until they are associated.
			TimeStamp					= timeStamp;
			_transactionStatusId		= transactionStatusId;
			_isInitialStatus			= isInitialStatus;
			_isCompleted				= isCompleted;
			_isRestrictedAccess			= isRestrictedAccess;
			_isException				= isException;
			_daysToExpiry				= daysToExpire;
			_statusOrder				= statusOrder;
			_blockId					= blockId;
			_numberingSystemId			= numberingSystemId;
			_canTreatInvoiceTotalAsDeposit	= canTreatInvoiceTotalAsDeposit;
			_isValidForProduction		= isValidForProduction;
			_transactionVersionTypeId	= transactionVersionTypeId;
			_isLockedPrice				= isLockedPrice;
			_isActive					= isActive;
			_isWinLoss					= isWinLoss;

			_isActiveJob				= isActiveJob;
			_isStopOnCreditLimit		= isStopOnCreditLimit;
			_isWarnOnCreditLimit		= isWarnOnCreditLimit;

		}
		/// <summary>
		/// This exposes the mutable backing collection to the assembly, while RequiredFields gives
		/// outside callers only a read-only view.
		/// </summary>
		internal EntityCollection<OrderTransactionRequiredProperty> GetRequiredFields() { return _requiredFields; }
		}

	}
	
namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	/// <summary>
	/// An id, string pair specifically used in the TransactionStatusDetail.
	/// </summary>
	[Serializable]
	public class TransactionStatusIdValuePair : IdValuePair
	{
		private Guid _transactionStatusBlockDetailId;
		private bool _isActive;
		private bool _isException;
		private bool _isStatusSecure;
		private bool _isValidForProduction;

		/// <summary>
		/// Creates a new TransactionStatusIdValuePair
		/// </summary>
		/// <param name="id">The id of the keyvalue associated with the transactionstatusblock detail.</param>
		/// <param name="transactionStatusBlockId">The id from any of the transaction status blocks.</param>
		/// <param name="value">The description of the status.</param>
		/// <param name="isException">A boolean indicating if the status is an exception status.</param>
		/// <param name="isActive">A boolean indicating if the status is active.</param>
		/// <param name="isValidForProduction">A boolean indicating if the order is valid for production once it has this status.</param>
		public TransactionStatusIdValuePair(Guid id, Guid transactionStatusBlockId, string value, bool isActive, bool isException, bool isValidForProduction) : base(id, value)
		{
			// The parameter named transactionStatusBlockId is stored as the detail Id.
			_transactionStatusBlockDetailId = transactionStatusBlockId;
			_isActive = isActive;
			_isException = isException;
			_isValidForProduction = isValidForProduction;
		}
		/// <summary>
		/// Gets or sets a value indicating if the status is active.
		/// </summary>
		public bool IsActive { get { return _isActive; } set { _isActive = value; } }

		/// <summary>
		/// Gets or sets the detail used by the status.
		/// </summary>
		public Guid TransactionStatusBlockDetailId { get { return _transactionStatusBlockDetailId; } set { _transactionStatusBlockDetailId = value; } }
		/// <summary>
		/// Gets or sets a value indicating if the status is an exception type status.
		/// </summary>
		public bool IsException { get { return _isException; } set { _isException = value; } }
		/// <summary>
		/// Gets or sets a value indicating if the order is valid for production once it has this status.
		/// </summary>
		public bool IsValidForProduction { get { return _isValidForProduction; } set { _isValidForProduction = value; } }

		/// <summary>
		/// Gets or sets a value indicating if the status is secure for current user.
		/// </summary>
		public bool IsStatusSecure
		{
			get { return _isStatusSecure; }
			set
			{
				// Only IsStatusSecure raises a change event in this class; the other properties
				// assign silently.
				if (_isStatusSecure != value)
				{
					_isStatusSecure = value;
					OnPropertyChanged("IsStatusSecure");
				}
			}
		}
		/// <summary>
		/// Returns the string representing the object.
		/// </summary>
		/// <returns>The string representing the object.</returns>
		public override string ToString() { return Value; }
	}
}

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	/// <summary>
	/// Class designed to broadly sort transaction status block details.
	/// </summary>
	/// <remarks>
	/// Status details are sorted so that positive statuses appear first
	/// Positive statuses are then sorted by their defined add sequence.
	/// Negative statuses are then sorted by their names.
	/// </remarks>
	public class TransactionStatusSorter : IComparer, IComparer<TransactionStatusBlockDetail>
	{
		/// <summary>
		/// compares two objects.  Both objects must be order transaction status detail items.  The two objects are compared using the same rules
		/// as the typed Compare method uses. 
		/// </summary>
		/// <param name="x">The first item to compare.</param>
		/// <param name="y">the seocond item to compare.</param>
		/// <returns>A positive integer in the case that the first item is greater than the second item, a negative integer in
		/// the case that the second item is greater, 0 if the are the same.</returns>
		public int Compare(object x, object y)
		{
			TransactionStatusBlockDetail xTransactionStatus = (TransactionStatusBlockDetail)x;
			TransactionStatusBlockDetail yTransactionStatus = (TransactionStatusBlockDetail)y;

			return Compare(xTransactionStatus, yTransactionStatus);
		}
		/// <summary>
		/// Compares two detail items.
		/// </summary>
		/// <param name="x">the first detail item to compare.</param>
		/// <param name="y">the second detail item to compare.</param>
		/// <returns>A positive integer in the case that the first item is greater than the second item, a negative integer in
		/// the case that the second item is greater, 0 if they are the same.</returns>
		public int Compare(TransactionStatusBlockDetail x, TransactionStatusBlockDetail y)
		{
			if (x == null)
			{
				// Nulls sort before any detail, and two nulls compare equal.
				return y == null ? 0 : -1;
			}

			if (y == null) { return 1;}

			return CompareNotNullStatusDetails(x, y);
		}
		private static int CompareNotNullStatusDetails(TransactionStatusBlockDetail detailA, TransactionStatusBlockDetail detailB)
		{
			// neither is an exception
			if (!detailA.IsException && !detailB.IsException) { return detailA.StatusOrder - detailB.StatusOrder; }

			// Exception statuses compare by the culture-sensitive name order of String.Compare.
			// This needs both TransactionStatus objects to be loaded, because the Id alone is not
			// enough.
			if (detailA.IsException && detailB.IsException) { return String.Compare(detailA.TransactionStatus.StatusName, detailB.TransactionStatus.StatusName); }

			// Mixed pairs always put the non-exception status first.
			return !detailA.IsException ? -1 : 1;
		}
	}
}
