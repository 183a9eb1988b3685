/*
 * Keeps a bindable copy of the pricing service's current structure, order transaction, pricing
 * engine and permission flags, and turns UI commands into calls on a pricing-detail change
 * handler. State is filled only when the service raises ServiceReloaded, so commands rely on a
 * reload having run first. Each edit handler hands the change to the change handler, then rebuilds
 * the pricing contexts, invoicing and balance-sheet wrapper and tells the service there are
 * changes. Delivery handlers all end in DeliveryCostChanged so that refresh lives in one place.
 * Three small structs carry the command parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Management.Projects.EntityFramework.Models.Pricing;
using Prism.Commands;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Projects.UI.Services;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Management.Projects.UI.Services;
using LormeNix.Management.Projects.UI.Services.Pricing;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Management.Projects.UI.Shell.PricingDetails
{
	public class PricingDetailsViewModel : EmptyViewModel, ICleanupable
	{
		private readonly IPricingDetailChangeHandler _pricingDetailChangeHandler;
		private readonly ICustomRoundContractPriceService _customRoundService;
		private readonly IEntityCacheFactory _cacheFactory;
		private readonly IPermissionsService _permissionsService;
		private readonly IPricingService _pricingService;

		/// <summary>
		/// Subscribes to ServiceReloaded, which keeps this view model referenced by the service
		/// until Cleanup removes the handler.
		/// </summary>
		public PricingDetailsViewModel(IPricingService pricingService, IPricingDetailChangeHandler pricingDetailChangeHandler, ICustomRoundContractPriceService customRoundService, IEntityCacheFactory cacheFactory, ITransactionTaxCalculator taxCalculator, IPermissionsService permissionsService)
		{
			TaxCalculator = taxCalculator;
			_pricingService = pricingService;
			_pricingDetailChangeHandler = pricingDetailChangeHandler;
			_cacheFactory = cacheFactory;
			_permissionsService = permissionsService;
			_customRoundService = customRoundService;

			// Every bound property below is set from the service inside this handler, not here in
			// the constructor.
			_pricingService.ServiceReloaded += OnServiceReloaded;
			BalanceSheetPriceChangedCommand = new DelegateCommand<PricingFields?>(BalanceSheetPriceChanged);
			CustomRoundingAmountCommand = new DelegateCommand<object>(HandleCustomRoundingCommand);
			DeliveryCostChangedCommand = new DelegateCommand(DeliveryCostChanged);
			DistributionLevelChangedCommand = new DelegateCommand(HandleDistributionLevelChanged);
			LockPriceCommand = new DelegateCommand<IEnumerable<Guid>>(PriceLockChanged);
			OverrideTransactionDeliveryCommand = new DelegateCommand<bool?>(HandleOverrideTransactionDelivery);
			PricingChangedCommand = new DelegateCommand<object>(HandlePricingChanged);
			RaiseHasChangesCommand = new DelegateCommand(RaiseHasChanges);
			RefreshCustomizationsCommand = new DelegateCommand<object>(RefreshCustomizationSettings);
			RegisterViewCommand = new DelegateCommand<Type>(RegisterView);
			TotalDeliveryChangedCommand = new DelegateCommand(HandleTotalDeliveryChanged);
			UnregisterViewCommand = new DelegateCommand<Type>(UnregisterView);
		}

		public IPricingService PricingService
		{
			get
			{
				return _pricingService;
			}
		}

		public ICommand PricingChangedCommand { get; }
		public ICommand CustomRoundingAmountCommand { get; }
		public ICommand LockPriceCommand { get; }
		public ICommand RaiseHasChangesCommand { get; }
		public ICommand RegisterViewCommand { get; }
		public ICommand UnregisterViewCommand { get; }
		public ICommand RefreshCustomizationsCommand { get; }
		public ICommand DeliveryCostChangedCommand { get; }
		public ICommand TotalDeliveryChangedCommand { get; }
		public ICommand OverrideTransactionDeliveryCommand { get; }
		public ICommand DistributionLevelChangedCommand { get; }
		public ICommand BalanceSheetPriceChangedCommand { get; }

		public ITransactionTaxCalculator TaxCalculator { get; }
		public IPricingEngine PricingEngine { get; private set; }
		public OrderTransactionModel OrderTransaction { get; private set; }
		public StructureModel Structure { get; private set; }
		public IBalanceSheetPricingWrapper PricingWrapper { get; private set; }
		public IInvoicing StructureInvoicing { get; private set; }
		public EnhancedObservableCollection<PricingDetailContext> PricingDetailContexts
		{
			get;
			private set;
		}

		public EnhancedObservableCollection<LaborCostSchemeModel> LaborCostSchemes { get; } = new EnhancedObservableCollection<LaborCostSchemeModel>();
		public EnhancedObservableCollection<MaterialCostCategoryModel> MaterialCostSchemes { get; } = new EnhancedObservableCollection<MaterialCostCategoryModel>();
		public EnhancedObservableCollection<string> CostEffectiveDates { get; } = new EnhancedObservableCollection<string>();
		public IDeliveryCostCalculation Calculation { get; set; }
		public IDeliveryCostCalculation TransactionCalculation { get; set; }
		public decimal DisplayDeliveryCost { get; set; }
		public bool CanEditTransactionDelivery { get; private set; }
		public EnhancedObservableCollection<DeliveryCostMethod> DeliveryCostMethods { get; } = new EnhancedObservableCollection<DeliveryCostMethod>();
		public EnhancedObservableCollection<DistributionLevel> DistributionLevels { get; } = new EnhancedObservableCollection<DistributionLevel>();
		public SettingsModel CustomizationSettings { get; private set; }
		public bool IsPriceLocked { get; private set; }
		public bool HasManagePricingPermission { get; private set; }
		public bool HasViewPricingPermission { get; private set; }
		public bool HasViewCostingPermission { get; private set; }
		public bool HasLockUnlockPermission { get; private set; }
		public bool HasCustomizeGridPermission { get; private set; }
		public bool HasViewCostingSettingsPermission { get; private set; }
		/// <summary>
		/// True when either costing or pricing read permission is granted, so the table shows for
		/// users who can see just one of the two.
		/// </summary>
		public bool ViewTable
		{
			get
			{
				return HasViewCostingPermission || HasViewPricingPermission;
			}
		}

		/// <summary>
		/// Undoes the subscription made in the constructor; callers must invoke it when the view is
		/// disposed.
		/// </summary>
		public void Cleanup()
		{
			_pricingService.ServiceReloaded -= OnServiceReloaded;
		}

		/// <summary>
		/// Order matters here: the working transaction is set on the change handler before any
		/// update, TransactionCalculation is assigned before UpdateCurrentCalculation falls back to
		/// it, and UpdateCostEffectiveDates runs after MaterialCostSchemes is reset because it
		/// searches that list.
		/// </summary>
		private void OnServiceReloaded(object sender, EventArgs e)
		{
			PricingEngine = _pricingService.PricingEngine;
			Structure = _pricingService.Structure;
			OrderTransaction = Structure.OrderTransaction;

			TransactionCalculation = OrderTransaction.DeliveryCostCalculation;
			// Transaction-level delivery can be edited only when the transaction holds exactly one
			// structure.
			CanEditTransactionDelivery = OrderTransaction.Structures.Count == 1;
			IsPriceLocked = Structure.IsPriceLocked;

			// The same ManagePricing permission yields two flags: Update means manage, Read means
			// view.
			HasManagePricingPermission = _permissionsService.HasPermission(ProjectManagementPermission.ManagePricing, Privilege.Update);
			HasViewPricingPermission = _permissionsService.HasPermission(ProjectManagementPermission.ManagePricing, Privilege.Read);
			HasViewCostingPermission = _permissionsService.HasPermission(ProjectManagementPermission.Costing, Privilege.Read);
			HasViewCostingSettingsPermission = _permissionsService.HasPermission(ProjectManagementPermission.CostingSettings, Privilege.Read);
			HasLockUnlockPermission = _permissionsService.HasPermission(ProjectManagementPermission.LockUnlockPricing, Privilege.Update);
			HasCustomizeGridPermission = _permissionsService.HasPermission(ProjectManagementPermission.PricingGridCustomization, Privilege.Update);

			_pricingDetailChangeHandler.SetWorkingTransaction(OrderTransaction);
			UpdateCurrentCalculation();
			UpdateDisplayDeliveryCost();
			UpdateInvoicingAndPricingWrapper();
			// A new collection replaces the old one rather than being reset, which is why
			// PricingDetailContexts gets its own change notification below; the get-only lists are
			// reset in place and need none.
			PricingDetailContexts = new EnhancedObservableCollection<PricingDetailContext>(_pricingService.BuildPricingContext());
			LaborCostSchemes.Reset(_pricingService.GetLaborCostSchemes());
			MaterialCostSchemes.Reset(_pricingService.GetMaterialCostSchemesByFacilityReferenceContainer(Structure));
			DeliveryCostMethods.Reset(_pricingService.GetValidDeliveryCostMethods());
			DistributionLevels.Reset(_pricingService.GetValidDistributionLevels());
			UpdateCostEffectiveDates();

			OnPropertyChanged(nameof(PricingEngine));
			OnPropertyChanged(nameof(PricingDetailContexts));
			OnPropertyChanged(nameof(CanEditTransactionDelivery));
			OnPropertyChanged(nameof(OrderTransaction));
			OnPropertyChanged(nameof(Structure));
			OnPropertyChanged(nameof(TransactionCalculation));
			OnPropertyChanged(nameof(IsPriceLocked));
			OnPropertyChanged(nameof(HasViewCostingPermission));
			OnPropertyChanged(nameof(HasViewPricingPermission));
			OnPropertyChanged(nameof(HasManagePricingPermission));
			OnPropertyChanged(nameof(HasCustomizeGridPermission));
			OnPropertyChanged(nameof(HasLockUnlockPermission));
			OnPropertyChanged(nameof(HasViewCostingSettingsPermission));
			OnPropertyChanged(nameof(ViewTable));
		}

		/// <summary>
		/// The parameter arrives boxed as object; anything other than a PricingChangedData is
		/// ignored.
		/// </summary>
		private void HandlePricingChanged(object data)
		{
			if (data is not PricingChangedData change)
			{
				return;
			}

			_pricingDetailChangeHandler.HandlePricingChanged(PricingEngine, Structure, change.ModifiedItemIds, change.PricingField, change.ModifiedValue, change.MeasurementValue, change.NearestRoundingAmount);
			// Contexts are rebuilt in place after the handler has changed the pricing, so the grid
			// shows the recalculated values.
			PricingDetailContexts.Reset(_pricingService.BuildPricingContext());
			UpdateInvoicingAndPricingWrapper();
			RaiseHasChanges();
		}

		/// <summary>
		/// Shared tail for every delivery edit: recalculate, refresh displayed cost, contexts and
		/// wrapper, then flag changes.
		/// </summary>
		private void DeliveryCostChanged()
		{
			_pricingDetailChangeHandler.CalculateDeliveryCost();

			UpdateDisplayDeliveryCost();
			PricingDetailContexts.Reset(_pricingService.BuildPricingContext());
			UpdateInvoicingAndPricingWrapper();
			RaiseHasChanges();

			// For the weight-and-distance method the transaction's entry is removed from the
			// OrderTransaction cache by Id; the null-conditional skips this when the cast cache is
			// null.
			if (TransactionCalculation.DeliveryCostMethod == DeliveryCostMethod.WeightAndDistance)
			{
				((EntityCache)_cacheFactory.GetCache<OrderTransaction>())?.Remove(OrderTransaction.Id);
			}
		}

		/// <summary>
		/// Only an explicit false deletes the structure's own delivery calculation; null or true go
		/// straight to the handler.
		/// </summary>
		private void HandleOverrideTransactionDelivery(bool? isChecked)
		{
			if (isChecked == false)
			{
				_pricingService.DeleteStructureDeliveryCalculation(Structure);
			}

			_pricingDetailChangeHandler.HandleOverrideTransactionDelivery(isChecked, Structure);
			// Recomputed after the override so Calculation falls back to the transaction
			// calculation once the structure's own one is gone.
			UpdateCurrentCalculation();

			DeliveryCostChanged();
		}

		private void HandleDistributionLevelChanged()
		{
			// Tax on delivery is set only when distribution is at transaction level and the
			// service reports it for the customer; otherwise it is cleared, and the service is not
			// queried.
			TransactionCalculation.IsTaxOnDelivery = TransactionCalculation.DistributionLevel == DistributionLevel.Transaction && _pricingService.IsTaxOnDelivery(OrderTransaction.CustomerId);
			DeliveryCostChanged();
		}

		private void HandleTotalDeliveryChanged()
		{
			// Passes the bound total, which is delivery cost plus the undistributed part, not the
			// distributed cost alone.
			_pricingDetailChangeHandler.HandleTotalDeliveryChanged(Structure, DisplayDeliveryCost);
			UpdateCurrentCalculation();
			DeliveryCostChanged();
		}

		/// <summary>
		/// Exits without recalculating when the wrapper reports no changes.
		/// </summary>
		private void BalanceSheetPriceChanged(PricingFields? pricingField)
		{
			if (!PricingWrapper.HasChanges())
			{
				return;
			}

			// The handler applies the balance-sheet edit and updates invoicing before the
			// transaction fields are recalculated; the wrapper is rebuilt last so it reflects the
			// new pricing.
			_pricingDetailChangeHandler.HandleBalanceSheetPriceChanged(PricingEngine, OrderTransaction, Structure, PricingWrapper, pricingField);
			_pricingDetailChangeHandler.UpdateInvoicing(PricingEngine, Structure.Pricing, StructureInvoicing, PricingWrapper);

			PricingEngine.CalculateOTFields(OrderTransaction);
			UpdateInvoicingAndPricingWrapper();
			PricingDetailContexts.Reset(_pricingService.BuildPricingContext());
			RaiseHasChanges();
		}

		private void HandleCustomRoundingCommand(object data)
		{
			if (data is not CustomRoundingData customRoundingData)
			{
				return;
			}

			// Starts at 0 and is passed by ref so the window can replace it; the rounding goes
			// ahead only when the window returns true and the amount is not null.
			decimal? amount = 0;
			if (_customRoundService.ShowCustomRoundContractPriceWindow(ref amount, "Contract Price") && amount.HasValue)
			{
				decimal valueToRound = customRoundingData.ValueToRound;
				PricingEngine.RoundPricingValue(ref valueToRound, amount.Value);
				// The rounded value goes through the normal pricing-change path with measurement 0
				// and the chosen amount as the nearest rounding amount.
				HandlePricingChanged(new PricingChangedData(customRoundingData.ModifiedItemIds, customRoundingData.PricingField, valueToRound, 0, amount.Value));
			}
		}

		/// <summary>
		/// The lock state is read back from Structure after the handler runs, since the handler
		/// applies it across the given structure ids.
		/// </summary>
		private void PriceLockChanged(IEnumerable<Guid> structureIds)
		{
			_pricingDetailChangeHandler.HandleLockChanged(OrderTransaction, structureIds);
			IsPriceLocked = Structure.IsPriceLocked;
			OnPropertyChanged(nameof(IsPriceLocked));
			RaiseHasChanges();
		}

		/// <summary>
		/// A structure-level calculation overrides the transaction one; when the structure has
		/// none, the transaction calculation is used.
		/// </summary>
		private void UpdateCurrentCalculation()
		{
			Calculation = Structure.DeliveryCostCalculation ?? TransactionCalculation;
			OnPropertyChanged(nameof(Calculation));
		}

		/// <summary>
		/// For example, a delivery cost of 150 and an undistributed cost of 25 display as 175.
		/// </summary>
		private void UpdateDisplayDeliveryCost()
		{
			DisplayDeliveryCost = Structure.Pricing.DeliveryCost + Structure.Pricing.DeliveryCostNotDistributed;
			OnPropertyChanged(nameof(DisplayDeliveryCost));
		}

		/// <summary>
		/// When no material cost scheme matches the structure's scheme id, CostEffectiveDates keeps
		/// its previous contents.
		/// </summary>
		private void UpdateCostEffectiveDates()
		{
			MaterialCostCategoryModel materialCostCategory = MaterialCostSchemes.FirstOrDefault(x => x.Id == Structure.MaterialCostSchemeId);
			if (materialCostCategory != null)
			{
				CostEffectiveDates.Reset(materialCostCategory.GetCostEffectiveDates());
			}
		}

		/// <summary>
		/// Builds a new wrapper on every call from the current pricing, invoicing and lock state,
		/// replacing the one the view was bound to.
		/// </summary>
		private void UpdateInvoicingAndPricingWrapper()
		{
			StructureInvoicing = OrderTransaction.GetStructureInvoicing(Structure.DatabaseId);
			PricingWrapper = new BalanceSheetPricingWrapper(Structure.Pricing, StructureInvoicing, Structure.IsPriceLocked);

			OnPropertyChanged(nameof(StructureInvoicing));
			OnPropertyChanged(nameof(PricingWrapper));
		}

		private void RaiseHasChanges()
		{
			_pricingService.RaiseHasChanges();
		}

		/// <summary>
		/// Ignores any parameter that is not a RefreshSettingsData; settings are looked up by view
		/// id and owner id.
		/// </summary>
		private void RefreshCustomizationSettings(object data)
		{
			if (data is not RefreshSettingsData refreshSettingsData)
			{
				return;
			}

			CustomizationSettings = _pricingService.GetViewSettings(refreshSettingsData.ViewId, refreshSettingsData.OwnerId);
		}

		/// <summary>
		/// Register and unregister are passed straight to the pricing service with the view type.
		/// </summary>
		private void RegisterView(Type viewType)
		{
			_pricingService.RegisterView(viewType);
		}

		private void UnregisterView(Type viewType)
		{
			_pricingService.UnregisterView(viewType);
		}
	}

	/// <summary>
	/// Parameter for PricingChangedCommand; NearestRoundingAmount defaults to null and is set only
	/// by the custom rounding path.
	/// </summary>
	public struct PricingChangedData
	{
		public PricingChangedData(IEnumerable<Guid> modifiedItemIds, PricingFields pricingField, decimal modifiedValue, decimal measurementValue, decimal? nearestRoundingAmount = null)
		{
			ModifiedItemIds = modifiedItemIds;
			PricingField = pricingField;
			ModifiedValue = modifiedValue;
			MeasurementValue = measurementValue;
			NearestRoundingAmount = nearestRoundingAmount;
		}

		public IEnumerable<Guid> ModifiedItemIds { get; }
		public PricingFields PricingField { get; }
		public decimal ModifiedValue { get; }
		public decimal MeasurementValue { get; }
		public decimal? NearestRoundingAmount { get; }
	}

	/// <summary>
	/// Parameter for CustomRoundingAmountCommand; ValueToRound is the value before the user's
	/// rounding amount is applied.
	/// </summary>
	public struct CustomRoundingData
	{
		public CustomRoundingData(IEnumerable<Guid> modifiedItemIds, PricingFields pricingField, decimal valueToRound)
		{
			ModifiedItemIds = modifiedItemIds;
			PricingField = pricingField;
			ValueToRound = valueToRound;
		}

		public IEnumerable<Guid> ModifiedItemIds { get; }
		public PricingFields PricingField { get; }
		public decimal ValueToRound { get; }
	}

	/// <summary>
	/// Parameter for RefreshCustomizationsCommand, identifying whose settings are loaded for which
	/// view.
	/// </summary>
	public struct RefreshSettingsData
	{
		public RefreshSettingsData(Guid viewId, Guid ownerId)
		{
			ViewId = viewId;
			OwnerId = ownerId;
		}

		public Guid ViewId { get; }
		public Guid OwnerId { get; }
	}
}
