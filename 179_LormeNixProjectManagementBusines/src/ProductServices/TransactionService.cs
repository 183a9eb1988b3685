using System;
using System.Data.SqlTypes;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductServices
{
	/// <summary>
	/// Represents the specific service item that is attached to a transaction
	/// </summary>
	[Serializable]
	public class TransactionService : Item, IPriceableTransactionService
	{
		private Guid? _servicesId;
		private Boolean _canApplyTax;
		private Single _actualMeasurement;
		private RoundingFactor _roundingFactor;
		private UnitOfMeasure _unitOfMeasure;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public TransactionService()
		{
			// Every construction path, including the database and clone constructors, marks the
			// item as a service item.
			ItemType = ItemAndPieceType.ServiceItem;
		}

		/// <summary>
		/// Constructor that creates a new object with the given id
		/// </summary>
		public TransactionService(Guid id) : this()
		{
			_id = id;
		}

		/// <summary>
		/// Constructor used to populate a new object from the database
		/// </summary>
		public TransactionService(Guid transactionServiceId, Int64 databaseId, Guid? servicesId, String serviceName, Byte roundingFactor, Byte unitOfMeasure,
			Boolean canApplyTax, Guid transactionId, Guid structureId, Guid? setId,
			Int64? setsDbId, Int64 structuresDbId, Int64 orderTransactionDbId, Single actualMeasurement, Int32 userQuantity, String note, Int64 createdTime, SqlBinary timeStamp, Guid? itemSettingsId, Guid? reportGroupId, Boolean isPackageItem, ManualCostChangeStatus manualCostChangeStatus) :
				base(transactionServiceId, databaseId, serviceName, 6, null, note, userQuantity, manualCostChangeStatus,
					null,
					setId, structureId, transactionId, setsDbId, structuresDbId, orderTransactionDbId, itemSettingsId,
					reportGroupId, null, null, 0, 0, createdTime, timeStamp, null, MarkupCalculationMethod.ApplyToCostAndMarkup, null, false, isPackageItem, 0, 0, Item.Constant.DefaultChangeoverValueId, false)
		{
			_servicesId = servicesId;
			// The raw database bytes are cast to the enums unchecked, so a stored value outside
			// the enum survives as an undefined enum value.
			_roundingFactor = (RoundingFactor) roundingFactor;
			_unitOfMeasure = (UnitOfMeasure) unitOfMeasure;
			_canApplyTax = canApplyTax;
			_actualMeasurement = actualMeasurement;
		}

		/// <summary>
		/// Constructor that creates a clone of an existing item.
		/// </summary>
		/// <param name="toCopy">
		/// TransactionService instance to copy.
		/// </param>
		protected TransactionService(TransactionService toCopy) : base(toCopy){ }

		/// <summary>
		/// The id for the selected service
		/// </summary>
		public Guid? ServicesId
		{
			get { return _servicesId; }
			set { Set(ref _servicesId, value, "ServicesId"); }
		}

		/// <summary>
		/// If the service can have taxes applied to the cost.
		/// </summary>
		public Boolean CanApplyTax
		{
			get { return _canApplyTax; }
			set { Set(ref _canApplyTax, value, "CanApplyTax"); }
		}

		/// <summary>
		/// Gets and sets the way the service's measurement should be rounded for sale and cost calculations.
		/// </summary>
		public RoundingFactor RoundingFactor
		{
			get { return _roundingFactor; }
			set { Set(ref _roundingFactor, value, "RoundingFactor"); }
		}

		/// <summary>
		/// Gets and sets the measurement unit for this service
		/// </summary>
		public UnitOfMeasure UnitOfMeasure
		{
			get { return _unitOfMeasure; }
			set { Set(ref _unitOfMeasure, value, "UnitOfMeasure"); }
		}
		
		/// <summary>
		/// Gets and sets the actual measurement for this service.
		/// </summary>
		public Single ActualMeasurement
		{
			get { return _actualMeasurement; }
			set { Set(ref _actualMeasurement, value, "ActualMeasurement"); }
		}
		
		/// <summary>
		/// Creates a copy of this item.
		/// </summary>
		/// <returns>
		/// Copy of this item.
		/// </returns>
		public override object Clone()
		{
			return new TransactionService(this);
		}

		/// <summary>
		/// Sets the details of the target to match this object's details
		/// </summary>
		/// <param name="context">CopyToEntityContext that describes the copy process</param>
		/// <param name="target">Target entity to copy details to</param>
		/// <returns>True if things need to be checked for closure</returns>
		protected override Boolean? CopyContentsTo(CopyToEntityContext context, BaseEntity target)
		{
			base.CopyContentsTo(context, target);
			TransactionService targetTransactionService = (TransactionService)target;

			// Notifications are suppressed only when the context asks for it, and are switched
			// back on after the copy. If a setter throws, they stay suppressed.
			targetTransactionService._ignoreChangeNotifications = context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.ChangeNotifications);

			targetTransactionService.ServicesId = ServicesId;
			targetTransactionService.CanApplyTax = CanApplyTax;
			targetTransactionService.ActualMeasurement = ActualMeasurement;
			targetTransactionService.RoundingFactor = RoundingFactor;
			targetTransactionService.UnitOfMeasure = UnitOfMeasure;

			targetTransactionService._ignoreChangeNotifications = false;
			// Returns true unconditionally, whatever the base copy reported.
			return true;
		}

		/// <summary>
		/// Check for changes to another transaction service.
		/// </summary>
		/// <param name="context">The change detection context.</param>
		/// <param name="target">The entity to check for changes against.</param>
		/// <returns>True if there are changes.</returns>
		protected override Boolean? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity target)
		{
			if (base.CheckIfHasChanges(context, target) == true)
			{
				return true;
			}

			TransactionService transactionServiceToTest = target as TransactionService;

			// Only check for target entities of the same type
			// Other types should be just reporting as True to make the system force a change

			if (transactionServiceToTest == null)
			{
				// A target of any other type always counts as changed, forcing a save.
				return true;
			}

			if (_roundingFactor != transactionServiceToTest._roundingFactor || _unitOfMeasure != transactionServiceToTest._unitOfMeasure
				|| _canApplyTax != transactionServiceToTest._canApplyTax || !PrecisionHelper.IsWithinTolerance(_actualMeasurement, transactionServiceToTest._actualMeasurement, PrecisionHelper.PropertyType.Regular)
				|| _servicesId != transactionServiceToTest._servicesId)
			{
				return true;
			}

			// Return false for no change detected;
			return false;
		}
	}
	}
