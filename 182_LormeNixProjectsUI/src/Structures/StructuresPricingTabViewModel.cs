/*
 * View model for the pricing and costing tab of a single structure, working on a clone of the
 * structure the controller has selected. Each user edit to a wastage scheme, the multiplier, or
 * the labor or material cost scheme is first written into a PricingWrapper that the audit manager
 * watches, and it is passed to the structure only if the manual audit accepts it. Priced field
 * edits go to the controller's pricing engine, which updates invoicing and order transaction
 * totals, and a PricingChangedEvent is then published. ApplyPricing and PricingChanged events for
 * this structure or shell rebuild the wrapper. Costing lists load each time the tab becomes
 * active, and Cleanup releases the event subscriptions and disposes the audit manager.
 */
using Prism.Commands;
using Prism.Events;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.Admin.UI.Services;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.SecurityLogic;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.Formatters;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Management.Common.UI;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
namespace LormeNix.Projects.UI.Structures
{
	public class StructuresPricingTabViewModel : PricingTabViewModel, ISecurityLogicModel, IHistoryRecordsContainerProvider, ICleanupable
	{
		private readonly IEventAggregator _eventAggregator;

		private readonly AuditManager _auditManager;

		private readonly IProjectsController _controller;

		private readonly MaterialService _materialService;

		private readonly IManualAudit _manualAudit;

		/// <summary>
		/// Kept so Cleanup can unsubscribe the ApplyPricingEvent handler registered in the
		/// constructor.
		/// </summary>
		private readonly SubscriptionToken _applyPricingToken;

		/// <summary>
		/// Kept so Cleanup can unsubscribe the PricingChangedEvent handler registered in the
		/// constructor.
		/// </summary>
		private readonly SubscriptionToken _pricingChangedToken;

		public ObservableCollection<LaborCostScheme> LaborCostSchemes { get; } = new ObservableCollection<LaborCostScheme>();

		public ObservableCollection<MaterialCostSchemeHandle> MaterialCostSchemes { get; } = new ObservableCollection<MaterialCostSchemeHandle>();

		public ObservableCollection<string> CostEffectiveDates { get; } = new ObservableCollection<string>();

		/// <summary>
		/// The dirty flag lives on the controller's current level, not here, so other views at the
		/// same level see the same value.
		/// </summary>
		public override bool HasChanges
		{
			get
			{
				return _controller.CurrentLevelHasChanges;
			}
			set
			{
				_controller.CurrentLevelHasChanges = value;
			}
		}

		public IHistoryRecordsContainer Container => _auditManager;

		private readonly Invoicing _invoicing;

		private readonly Facility _facility;

		private readonly ICommand _lengthRoundingWastageDropDownOpenedCommand;

		private readonly ICommand _quantityRoundingWastageDropDownOpenedCommand;

		private readonly ICommand _costWastageDropDownOpenedCommand;

		private readonly ICommand _pricingChangedCommand;

		private readonly ObservableCollection<IdValuePair> _lengthRoundingWastageSchemes = new ObservableCollection<IdValuePair>();

		private readonly ObservableCollection<IdValuePair> _quantityRoundingWastageSchemes = new ObservableCollection<IdValuePair>();

		private readonly ObservableCollection<IdValuePair> _costWastageSchemes = new ObservableCollection<IdValuePair>();

		/// <summary>
		/// Clone of the controller's selected entity. The constructor uses it to find invoicing, to
		/// build the first wrapper and to filter ApplyPricing events by id.
		/// </summary>
		private readonly Structure _structure;

		private ListCollectionView _quantityRoundingWastageSchemesListView;

		private ListCollectionView _lengthRoundingWastageSchemesListView;

		private ListCollectionView _costWastageSchemesListView;

		/// <summary>
		/// Snapshot the audit manager inspects. Setters write the proposed value here before asking
		/// for a manual audit, and ResetPricing replaces it with a fresh snapshot.
		/// </summary>
		private PricingWrapper _auditPricing;

		/// <summary>
		/// The labor, material and date selections are held separately from Structure so the
		/// setters can tell "shown in the UI" apart from "stored on the structure".
		/// </summary>
		private Guid? _laborCostSchemeId;

		private Guid? _materialCostSchemeId;

		private DateTime? _selectedCostEffectiveDate;

		private const string Null = "Null";

		public PricingWrapper AuditPricing
		{
			get
			{
				return _auditPricing;
			}
			private set
			{
				Set(ref _auditPricing, value, "AuditPricing");
			}
		}

		public Facility Facility => _facility;

		/// <summary>
		/// Editable only when the user's privilege for Pricing_Costing has bit 0x100 set (see
		/// PermissionEnabled).
		/// </summary>
		public bool IsCostSettingsEnabled
		{
			get
			{
				return PermissionEnabled(ProjectManagementPermission.Pricing_Costing);
			}
		}

		/// <summary>
		/// Shown only when the user's privilege for Pricing_Costing has bit 0x10 set. Otherwise the
		/// control is collapsed.
		/// </summary>
		public Visibility CostSettingsVisibility
		{
			get
			{
				return PermissionVisibility(ProjectManagementPermission.Pricing_Costing);
			}
		}

		public ListCollectionView QuantityRoundingWastageSchemesListView
		{
			get
			{
				return _quantityRoundingWastageSchemesListView;
			}
			private set
			{
				Set<ListCollectionView>(ref _quantityRoundingWastageSchemesListView, value, "QuantityRoundingWastageSchemesListView");
			}
		}

		public ListCollectionView LengthRoundingWastageSchemesListView
		{
			get
			{
				return _lengthRoundingWastageSchemesListView;
			}
			private set
			{
				Set<ListCollectionView>(ref _lengthRoundingWastageSchemesListView, value, "LengthRoundingWastageSchemesListView");
			}
		}

		public ListCollectionView CostWastageSchemesListView
		{
			get
			{
				return _costWastageSchemesListView;
			}
			private set
			{
				Set<ListCollectionView>(ref _costWastageSchemesListView, value, "CostWastageSchemesListView");
			}
		}

		public ICommand QuantityRoundingWastageDropDownOpenedCommand
		{
			get
			{
				return _quantityRoundingWastageDropDownOpenedCommand;
			}
		}

		public ICommand LengthRoundingWastageDropDownOpenedCommand
		{
			get
			{
				return _lengthRoundingWastageDropDownOpenedCommand;
			}
		}

		public ICommand CostWastageDropDownOpenedCommand
		{
			get
			{
				return _costWastageDropDownOpenedCommand;
			}
		}

		public ICommand PricingChangedCommand
		{
			get
			{
				return _pricingChangedCommand;
			}
		}

		public Guid? SelectedCostWastageSchemeId
		{
			get
			{
				return Structure.CostWastageSchemeId;
			}
			set
			{
				// The conditional expression rebuilds the same nullable value, so this is a plain
				// comparison, and null equals null. The value goes into the audit wrapper first.
				// If the audit is refused, the structure is left unchanged and PropertyChanged is
				// raised later through the dispatcher, so the bound control reads back the old
				// value after the binding has finished pushing the new one.
				if ((value.HasValue ? new Guid?(value.GetValueOrDefault()) : ((Guid?)null)) != Structure.CostWastageSchemeId)
				{
					_auditPricing.CostWastageSchemeId = value;
					if (_manualAudit.PerformManualAudit(_auditManager))
					{
						Structure.CostWastageSchemeId = value;
						OnPropertyChanged(() => SelectedCostWastageSchemeId);
					}
					else
					{
						Dispatcher.CurrentDispatcher.BeginInvoke(new Action(delegate
						{
							OnPropertyChanged(() => SelectedCostWastageSchemeId);
						}), new object[0]);
					}
				}
			}
		}

		public Guid? SelectedQuantityRoundingWastageSchemeId
		{
			get
			{
				return Structure.QuantityRoundingWastageSchemeId;
			}
			set
			{
				// Same audit-then-commit pattern as SelectedCostWastageSchemeId, for the quantity
				// rounding wastage scheme.
				if ((value.HasValue ? new Guid?(value.GetValueOrDefault()) : ((Guid?)null)) != Structure.QuantityRoundingWastageSchemeId)
				{
					_auditPricing.QuantityRoundingWastageSchemeId = value;
					if (_manualAudit.PerformManualAudit(_auditManager))
					{
						Structure.QuantityRoundingWastageSchemeId = value;
						OnPropertyChanged(() => SelectedQuantityRoundingWastageSchemeId);
					}
					else
					{
						Dispatcher.CurrentDispatcher.BeginInvoke(new Action(delegate
						{
							OnPropertyChanged(() => SelectedQuantityRoundingWastageSchemeId);
						}), new object[0]);
					}
				}
			}
		}

		public Guid? SelectedLengthRoundingWastageSchemeId
		{
			get
			{
				return Structure.LengthRoundingWastageSchemeId;
			}
			set
			{
				// Same audit-then-commit pattern as SelectedCostWastageSchemeId, for the length
				// rounding wastage scheme.
				if ((value.HasValue ? new Guid?(value.GetValueOrDefault()) : ((Guid?)null)) != Structure.LengthRoundingWastageSchemeId)
				{
					_auditPricing.LengthRoundingWastageSchemeId = value;
					if (_manualAudit.PerformManualAudit(_auditManager))
					{
						Structure.LengthRoundingWastageSchemeId = value;
						OnPropertyChanged(() => SelectedLengthRoundingWastageSchemeId);
					}
					else
					{
						Dispatcher.CurrentDispatcher.BeginInvoke(new Action(delegate
						{
							OnPropertyChanged(() => SelectedLengthRoundingWastageSchemeId);
						}), new object[0]);
					}
				}
			}
		}

		public int PricingMultiplier
		{
			get
			{
				return Structure.PricingMultiplier;
			}
			set
			{
				// Audited like the wastage scheme ids. A refused change leaves
				// Structure.PricingMultiplier as it was, and the deferred notification reverts the
				// editor.
				if (value != Structure.PricingMultiplier)
				{
					_auditPricing.PricingMultiplier = value;
					if (_manualAudit.PerformManualAudit(_auditManager))
					{
						Structure.PricingMultiplier = value;
						OnPropertyChanged(() => PricingMultiplier);
					}
					else
					{
						Dispatcher.CurrentDispatcher.BeginInvoke(new Action(delegate
						{
							OnPropertyChanged(() => PricingMultiplier);
						}), new object[0]);
					}
				}
			}
		}

		public IPricingEngine PricingEngine => _controller.PricingEngine;

		public Invoicing Invoicing => _invoicing;

		public Guid? SelectedLaborCostSchemeId
		{
			get
			{
				return _laborCostSchemeId;
			}
			set
			{
				// Two checks are made. If the value equals the current selection, nothing happens.
				// If it already equals the structure's id, only the selection changes and no audit
				// runs. Example: the structure holds A and the selection is null, so
				// InitializeCosting setting A takes that second branch. Only a real change to the
				// structure is audited.
				Guid? laborCostSchemeId = _laborCostSchemeId;
				Guid? guid = value;
				if (laborCostSchemeId != guid)
				{
					guid = Structure.LaborCostSchemeId;
					laborCostSchemeId = value;
					if (guid != laborCostSchemeId)
					{
						_auditPricing.LaborCostSchemeId = value;
						if (_manualAudit.PerformManualAudit(_auditManager))
						{
							Structure.LaborCostSchemeId = value;
							_laborCostSchemeId = value;
							OnPropertyChanged("SelectedLaborCostSchemeId");
						}
						else
						{
							Dispatcher.CurrentDispatcher.BeginInvoke(new Action(delegate
							{
								OnPropertyChanged("SelectedLaborCostSchemeId");
							}), new object[0]);
						}
					}
					else
					{
						_laborCostSchemeId = value;
						OnPropertyChanged("SelectedLaborCostSchemeId");
					}
				}
			}
		}

		public Guid? SelectedMaterialCostSchemeId
		{
			get
			{
				return _materialCostSchemeId;
			}
			set
			{
				// Works like SelectedLaborCostSchemeId. An accepted change also clears the
				// structure's cost effective date and reloads the date list, because the available
				// dates depend on the chosen material cost scheme.
				Guid? materialCostSchemeId = _materialCostSchemeId;
				Guid? guid = value;
				if (materialCostSchemeId != guid)
				{
					guid = Structure.MaterialCostSchemeId;
					materialCostSchemeId = value;
					if (guid != materialCostSchemeId)
					{
						AuditPricing.MaterialCostCategoryId = value;
						if (_manualAudit.PerformManualAudit(_auditManager))
						{
							Structure.MaterialCostSchemeId = value;
							Structure.CostEffectiveDate = null;
							_materialCostSchemeId = value;
							PopulateCostEffectiveDates();
							OnPropertyChanged("SelectedMaterialCostSchemeId");
						}
						else
						{
							Dispatcher.CurrentDispatcher.BeginInvoke(new Action(delegate
							{
								OnPropertyChanged("SelectedMaterialCostSchemeId");
							}), new object[0]);
						}
					}
					else
					{
						_materialCostSchemeId = value;
						OnPropertyChanged("SelectedMaterialCostSchemeId");
					}
				}
			}
		}

		public DateTime? SelectedCostEffectiveDate
		{
			get
			{
				return _selectedCostEffectiveDate;
			}
			set
			{
				// Set returns true only when the backing field really changed. The date is then
				// copied onto the structure directly, with no manual audit, unlike the scheme
				// selections.
				if (Set(ref _selectedCostEffectiveDate, value, "SelectedCostEffectiveDate"))
				{
					DateTime? costEffectiveDate = Structure.CostEffectiveDate;
					DateTime? dateTime = value;
					if (costEffectiveDate != dateTime)
					{
						Structure.CostEffectiveDate = value;
					}
				}
			}
		}

		public ITransactionTaxCalculator TaxCalculator { get; }

		public StructuresPricingTabViewModel(IEventAggregator eventAggregator, IProjectsController controller, IStructureService structureService, AuditManager auditManager, PricingDetailsTableViewModel pricingDetailsTableViewModel, MaterialService materialService, IManualAudit manualAudit, ITransactionTaxCalculator taxCalculator)
			: base(eventAggregator, controller, structureService, pricingDetailsTableViewModel)
		{
			TaxCalculator = taxCalculator;
			_eventAggregator = eventAggregator;
			_controller = controller;
			_materialService = materialService;
			// Only auditManager is null-checked here. It is used right away to attach the
			// associate name resolver.
			_auditManager = auditManager ?? throw new ArgumentNullException("auditManager");
			// The auditor calls ResolveAssociateName to turn associated scheme ids into readable
			// names.
			_auditManager.Auditor.AssociateNameResolver.ResolveAssociateNameDelegate = ResolveAssociateName;
			PricingDetailsTableViewModel.AuditManager = _auditManager;
			_manualAudit = manualAudit;
			// Each drop-down command passes the currently selected id to the material service,
			// which refreshes the matching list in place when the drop-down opens.
			_lengthRoundingWastageDropDownOpenedCommand = new DelegateCommand<Guid?>(delegate(Guid? x)
			{
				_materialService.RefreshRoundingWastageSchemes(x, (IRoundingAndWastageSchemeAware)Structure, Facility, _lengthRoundingWastageSchemes, SchemeType.LengthWastage);
			});
			_quantityRoundingWastageDropDownOpenedCommand = new DelegateCommand<Guid?>(delegate(Guid? x)
			{
				_materialService.RefreshRoundingWastageSchemes(x, (IRoundingAndWastageSchemeAware)Structure, Facility, _quantityRoundingWastageSchemes, SchemeType.QuantityWastage);
			});
			_costWastageDropDownOpenedCommand = new DelegateCommand<Guid?>(delegate(Guid? x)
			{
				_materialService.RefreshRoundingWastageSchemes(x, (IRoundingAndWastageSchemeAware)Structure, Facility, _costWastageSchemes, SchemeType.CostWastage);
			});
			_pricingChangedCommand = new DelegateCommand<PricingFields?>(PricingChanged);
			// The steps from here are ordered: the structure clone is needed to look up invoicing,
			// and the facility and invoicing are both needed before the first PricingWrapper can
			// be built.
			_structure = (Structure)((ISelectionContainer)_controller).ClonedSelectedEntity;
			// The facility comes from the project that owns the order transaction, and it scopes
			// the wastage scheme lists.
			_facility = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(OrderTransaction.ProjectId, OrderTransaction.ProjectDbId, false).Facility;
			_invoicing = _controller.ClonedCurrentOrderTransaction.GetStructureInvoicing(_structure);
			_auditPricing = new PricingWrapper(_structure, _invoicing, _facility.Id);
			// The filter passes only ApplyPricing events raised for this structure's id.
			_applyPricingToken = _eventAggregator.GetEvent<ApplyPricingEvent>().Subscribe(ApplyPricing, ThreadOption.UIThread, false, (ApplyPricingEventArgs args) => args.EntityId == _structure.Id);
			_pricingChangedToken = _eventAggregator.GetEvent<PricingChangedEvent>().Subscribe(delegate
			{
				ResetPricing();
			}, ThreadOption.UIThread, false, (PricingChangedEventArgs args) => args.ShellId == controller.ShellId);
			PricingDetailsTableViewModel.PricingChanged += (object sender, EventArgs e) =>
			{
				ResetPricing();
			};
			// Wastage lists load once here. The cost scheme lists load on activation in
			// InitializeCosting.
			GetWastageSchemes();
		}

		public override void Cleanup()
		{
			// Undoes the constructor's wiring: it unsubscribes both events, detaches the name
			// resolver and then disposes the audit manager this VM was given.
			base.Cleanup();
			PricingDetailsTableViewModel.Cleanup();
			_eventAggregator.GetEvent<ApplyPricingEvent>().Unsubscribe(_applyPricingToken);
			_eventAggregator.GetEvent<PricingChangedEvent>().Unsubscribe(_pricingChangedToken);
			_auditManager.Auditor.AssociateNameResolver.ResolveAssociateNameDelegate = null;
			_auditManager.Dispose();
		}

		/// <summary>
		/// For a Structure the security check runs against its Pricing object. Any other object,
		/// including null, is returned unchanged.
		/// </summary>
		public object GetSecurityModel(object dataModel)
		{
			object result = dataModel;
			Structure structure = dataModel as Structure;
			if (structure != null)
			{
				result = structure.Pricing;
			}
			return result;
		}

		public void OnPricingOverviewGotFocus()
		{
			// From this point the audit manager tracks the current pricing wrapper. Note that
			// ResetPricing later swaps in a new wrapper instance.
			_auditManager.BusinessEntity = _auditPricing;
		}

		private void GetWastageSchemes()
		{
			// The three lists are cleared and refilled, and then new ListCollectionView instances
			// are assigned so the property setters notify bindings of the new views.
			_lengthRoundingWastageSchemes.Clear();
			_quantityRoundingWastageSchemes.Clear();
			_costWastageSchemes.Clear();
			IEnumerable<LengthConsumptionSchemeHandle> lengthRoundingWastageSchemes = _materialService.GetLengthRoundingWastageSchemes(_facility);
			foreach (LengthConsumptionSchemeHandle lengthConsumptionSchemeHandle in lengthRoundingWastageSchemes)
			{
				_lengthRoundingWastageSchemes.Add(new IdValuePair(lengthConsumptionSchemeHandle.Id, lengthConsumptionSchemeHandle.Name));
			}
			IEnumerable<QuantityConsumptionSchemeHandle> quantityRoundingWastageSchemes = _materialService.GetQuantityRoundingWastageSchemes(_facility);
			foreach (QuantityConsumptionSchemeHandle quantityConsumptionSchemeHandle in quantityRoundingWastageSchemes)
			{
				_quantityRoundingWastageSchemes.Add(new IdValuePair(quantityConsumptionSchemeHandle.Id, quantityConsumptionSchemeHandle.Name));
			}
			IEnumerable<CostConsumptionSchemeHandle> costWastageSchemes = _materialService.GetCostWastageSchemes(_facility);
			foreach (CostConsumptionSchemeHandle costConsumptionSchemeHandle in costWastageSchemes)
			{
				_costWastageSchemes.Add(new IdValuePair(costConsumptionSchemeHandle.Id, costConsumptionSchemeHandle.Name));
			}
			LengthRoundingWastageSchemesListView = new ListCollectionView(_lengthRoundingWastageSchemes);
			QuantityRoundingWastageSchemesListView = new ListCollectionView(_quantityRoundingWastageSchemes);
			CostWastageSchemesListView = new ListCollectionView(_costWastageSchemes);
		}

		private void ApplyPricing(ApplyPricingEventArgs eventArgs)
		{
			// Refresh comes first, so the wrapper rebuilt by ResetPricing reflects the refreshed
			// structure values.
			Refresh();
			ResetPricing();
		}

		private Visibility PermissionVisibility(ProjectManagementPermission permission)
		{
			Privilege currentUserPrivilege = ProjectsController.GetCurrentUserPrivilege(permission, Facility);
			// Visible only when bit 0x10 of the privilege value is set. For example, a privilege
			// of 0x110 gives Visible and 0x100 gives Collapsed.
			if (16 == ((int)currentUserPrivilege & 0x10))
			{
				return Visibility.Visible;
			}
			return Visibility.Collapsed;
		}

		private bool PermissionEnabled(ProjectManagementPermission permission)
		{
			Privilege currentUserPrivilege = ProjectsController.GetCurrentUserPrivilege(permission, Facility);
			// True only when bit 0x100 is set. For example, 0x110 gives true and 0x010 gives
			// false.
			return 256 == ((int)currentUserPrivilege & 0x100);
		}

		protected override void OnIsActiveChanged(EventArgs e)
		{
			if (IsActive)
			{
				// The costing lists are reloaded before the base handler runs, on every
				// activation, so they reflect the structure's current facility.
				InitializeCosting();
			}
			base.OnIsActiveChanged(e);
		}

		private string ResolveAssociateName(Guid associateId)
		{
			// All five collections are searched on each call. Guid.Empty yields "Null" unless some
			// list holds an entry with that id. Otherwise the first match wins in this order: cost
			// wastage, quantity wastage, length wastage, labor scheme, material scheme. An id
			// found nowhere returns null.
			string result = null;
			IdValuePair idValuePair = _costWastageSchemes.FirstOrDefault((IdValuePair c) => c.Id == associateId);
			IdValuePair idValuePair2 = _quantityRoundingWastageSchemes.FirstOrDefault((IdValuePair q) => q.Id == associateId);
			IdValuePair idValuePair3 = _lengthRoundingWastageSchemes.FirstOrDefault((IdValuePair l) => l.Id == associateId);
			LaborCostScheme laborCostScheme = LaborCostSchemes.FirstOrDefault((LaborCostScheme x) => x.Id == associateId);
			MaterialCostSchemeHandle materialCostSchemeHandle = MaterialCostSchemes.FirstOrDefault((MaterialCostSchemeHandle x) => x.Id == associateId);
			if (associateId == Guid.Empty)
			{
				result = "Null";
			}
			if (idValuePair != null)
			{
				result = idValuePair.Value;
			}
			else if (idValuePair2 != null)
			{
				result = idValuePair2.Value;
			}
			else if (idValuePair3 != null)
			{
				result = idValuePair3.Value;
			}
			else if (laborCostScheme != null)
			{
				result = laborCostScheme.Name;
			}
			else if (materialCostSchemeHandle != null)
			{
				result = materialCostSchemeHandle.Name;
			}
			return result;
		}

		private void PricingChanged(PricingFields? pricingFieldsEnum)
		{
			PricingChangedEventArgs pricingChangedEventArgs = null;
			if (pricingFieldsEnum.HasValue)
			{
				// Reflection reads the AuditPricing property named after the enum member. That
				// property must exist and hold a decimal, or the lookup or the unboxing cast
				// throws.
				decimal priceableValue = (decimal)AuditPricing.GetType().GetProperty(pricingFieldsEnum.ToString()).GetValue(AuditPricing, null);
				_controller.PricingEngine.SetPrice(pricingFieldsEnum.Value, OrderTransaction, Structure, priceableValue);
			}
			if (Invoicing != null)
			{
				// Invoicing is updated only when the structure has one, using the engine's
				// contract price with delivery plus the paid, deposit and back-charge amounts from
				// the wrapper.
				ManagerBCMapper.Instance.GetManagerBC<InvoicingManagerBC, Invoicing>().UpdateInvoicing(Invoicing, _controller.PricingEngine.CalculateContractPriceWithDelivery(Structure.Pricing, 1), AuditPricing.PaidAmount, AuditPricing.DepositAmount, AuditPricing.BackChargeAmount);
			}
			// Order transaction totals are recalculated after the structure price and invoicing
			// have changed, so they include both.
			_controller.PricingEngine.CalculateOTFields(OrderTransaction);
			pricingChangedEventArgs = new PricingChangedEventArgs(this, Structure.Id, _controller.ShellId);
			// Listeners in the same shell, including this VM's own subscription, receive this
			// event and rebuild their wrappers.
			_eventAggregator.GetEvent<PricingChangedEvent>().Publish(pricingChangedEventArgs);
			ResetPricing();
		}

		private void ResetPricing()
		{
			// A fresh wrapper is built from the structure's current values, discarding any values
			// left in the old wrapper. The property setter notifies bindings.
			AuditPricing = new PricingWrapper(Structure, _invoicing, _facility.Id);
		}

		private void InitializeCosting()
		{
			// Cost schemes are loaded for the structure's manufacturing facility, which is not
			// necessarily the project facility used for the wastage lists.
			Facility facility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get(Structure.ManufacturingFacilityId, null, false);
			// The structure's saved ids and date are captured before the lists are rebuilt, then
			// re-applied below. Because the structure already holds those ids, the setters take
			// their no-audit branch.
			Guid? materialCostSchemeId = Structure.MaterialCostSchemeId;
			Guid? laborCostSchemeId = Structure.LaborCostSchemeId;
			DateTime? costEffectiveDate = Structure.CostEffectiveDate;
			MaterialCostSchemes.Clear();
			MaterialCostSchemes.AddRange(_materialService.GetMaterialCostSchemes(facility, false));
			LaborCostSchemes.Clear();
			// The out parameter is discarded. Labor schemes are sorted by name for display.
			LaborCostSchemes.AddRange(ManagerBCMapper.Instance.GetManagerBC<LaborCostSchemeManagerBC, LaborCostScheme>().GetCostSchemesByFacility(facility, out LaborCostScheme _).OrderBy((LaborCostScheme s) => s.Name));
			SelectedLaborCostSchemeId = laborCostSchemeId;
			SelectedMaterialCostSchemeId = materialCostSchemeId;
			// Called explicitly because the no-audit branch of SelectedMaterialCostSchemeId does
			// not reload the dates.
			PopulateCostEffectiveDates();
			// The saved date is restored only if it still appears in the list. The match compares
			// ToShortDateString output, so the list's strings must use the same current-culture
			// format.
			if (costEffectiveDate.HasValue && CostEffectiveDates.Contains(costEffectiveDate.Value.ToShortDateString()))
			{
				SelectedCostEffectiveDate = costEffectiveDate.Value;
			}
			ResetPricing();
		}

		private void PopulateCostEffectiveDates()
		{
			MaterialCostSchemeHandle materialCostScheme = null;
			// The lookup uses the structure's stored scheme id, not the selection. With no id, or
			// an id missing from MaterialCostSchemes, null is passed to the service.
			if (Structure.MaterialCostSchemeId.HasValue)
			{
				materialCostScheme = MaterialCostSchemes.FirstOrDefault((MaterialCostSchemeHandle mcs) => mcs.Id == Structure.MaterialCostSchemeId.Value);
			}
			CostEffectiveDates.Clear();
			CostEffectiveDates.AddRange(_materialService.GetMaterialCostEffectiveDates(materialCostScheme));
		}
	}
}
