/*
 * Drives the pricing tab of an order transaction. View commands change the trading country,
 * exchange rate, gross-profit label or a single pricing field, and each change is pushed through
 * the controller's pricing engine and the invoicing manager, then republished as a
 * PricingChangedEvent for the same shell. A PricingWrapper exposed as AuditPricing feeds the
 * bindings and the audit manager, and it is replaced with a new instance after every change.
 * SetOldPricing takes a snapshot of the pricing and rebuilds the profit results. Three
 * event-aggregator subscriptions, filtered by order id or shell id, keep the tab in step with
 * saves and with edits in other views, and Cleanup must run to remove them and dispose the audit
 * manager.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.BusinessManagers.ContactInformation;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.SyncService;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.MessengerService.Client.BusIntegration;
using LormeNix.ModelApp.Interfaces;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared;
using LormeNix.Projects.UI.Shared.OptionPricing;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Materials;
using LormeNix.ProjectManagement;
using Prism.Commands;
using Prism.Events;
using Unity;
using Application = System.Windows.Application;
using BaseEntity = LormeNix.Infrastructure.Entity.BaseEntity;
using IPriceableEntity = LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.IPriceableEntity;
using Organization = LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization;
using PricingWrapper = LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.PricingWrapper;

namespace LormeNix.Projects.UI.Orders
{
    /// <summary>
    /// Adds permission-driven visibility flags, country and currency selection, and the option
    /// pricing table to the shared pricing tab, and supplies the pricing as the security model.
    /// </summary>
    public class OrderTransactionPricingTabViewModel : PricingTabViewModel, ISecurityLogicModel, IHistoryRecordsContainerProvider, ICleanupable
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly AuditManager _auditManager;
        private readonly Facility _facility;
        /// <summary>
        /// Starts true, so the percent form of the gross-profit label shows first;
        /// SwitchGrossProfitLabel flips it.
        /// </summary>
        private bool _isGrossProfitPercentChecked = true;
        private bool _showTradingDetails;
        /// <summary>
        /// Set once in the constructor, true only when more than one country is registered, and
        /// never recomputed.
        /// </summary>
        private readonly bool _showCurrencyGroup;
        private readonly IProjectsController _controller;
        /// <summary>
        /// The three tokens are kept only so Cleanup can unsubscribe each event.
        /// </summary>
        private readonly SubscriptionToken _token;
        private readonly SubscriptionToken _pricingChangedToken;
        private readonly SubscriptionToken _pricingLockChangedToken;
        private readonly ObservableCollection<IdValuePair> _countriesCollection;
        private readonly DelegateCommand<Guid?> _tradingCurrencyChangedCommand;
        private readonly DelegateCommand<PricingFields?> _pricingChangedCommand;
        private readonly DelegateCommand _switchGrossProfitLabelCommand;
        private readonly DelegateCommand _exchangeRateChangedCommand;
        /// <summary>
        /// Copy of OrderTransaction.Pricing, retaken by SetOldPricing after saves and after child
        /// table edits.
        /// </summary>
        private Pricing _oldPricing;
        private PricingProfitResults _profitResults;
        /// <summary>
        /// PricingChanged reads edited field values from this wrapper by reflection, so it must be
        /// the instance the view is bound to.
        /// </summary>
        private PricingWrapper _auditPricing;
        private readonly IUnityContainer _container;
        private readonly ITaxRateGroupManagerBC _taxRateGroupManagerBC;
        private readonly IAdminSyncManager _syncManager;
        private readonly OptionPricingTableViewModel _optionPricingTableViewModel;
        /// <summary>
        /// Only auditManager is checked for null. _controller and _facility must be set before
        /// SetOldPricing and the first PricingWrapper, which both use _facility.Id.
        /// </summary>
        public OrderTransactionPricingTabViewModel(IUnityContainer container, IEventAggregator eventAggregator, IProjectsController controller, IStructureService structureService, PricingDetailsTableViewModel pricingDetailsTableViewModel, AuditManager auditManager, ITransactionTaxCalculator taxCalculator, ITaxRateGroupManagerBC taxRateGroupManagerBC, IAdminSyncManager syncManager)
            : base(eventAggregator, controller, structureService, pricingDetailsTableViewModel)
        {
            TaxCalculator = taxCalculator;
            _auditManager = auditManager ?? throw new ArgumentNullException(nameof(auditManager));
            _container = container;
            _eventAggregator = eventAggregator;
            _controller = controller;
            _taxRateGroupManagerBC = taxRateGroupManagerBC;
            _syncManager = syncManager;
            PricingDetailsTableViewModel.AuditManager = _auditManager;
            // The facility is read once from the cached project and then used for every permission
            // check and wrapper.
            _facility = _controller.CachedCurrentProject.Facility;

            _tradingCurrencyChangedCommand = new DelegateCommand<Guid?>(TradingCurrencyChanged);
            _switchGrossProfitLabelCommand = new DelegateCommand(SwitchGrossProfitLabel);
            _exchangeRateChangedCommand = new DelegateCommand(ExchangeRateChanged);
            _pricingChangedCommand = new DelegateCommand<PricingFields?>(PricingChanged);
            // Refreshes only for ApplyPricingEvent carrying this order's Id, on the UI thread;
            // keepSubscriberReferenceAlive is false, so Prism holds a weak reference.
            _token = _eventAggregator.GetEvent<ApplyPricingEvent>().Subscribe(UpdateOldPricingAfterSave, ThreadOption.UIThread, false,
                args => args.EntityId == OrderTransaction.Id);
            // Receives every pricing change in the same shell, including those this instance
            // publishes itself; ExecuteApplyCommand drops those by sender.
            _pricingChangedToken = _eventAggregator.GetEvent<PricingChangedEvent>().Subscribe(ExecuteApplyCommand, ThreadOption.UIThread, false,
                args => args.ShellId == _controller.ShellId);
            // A lock change only needs the IsPriceLocked binding to be read again.
            _pricingLockChangedToken = _eventAggregator.GetEvent<PriceLockChangedEvent>().Subscribe(x =>
                {
                    OnPropertyChanged(nameof(IsPriceLocked));
                },
                ThreadOption.UIThread, false, x => x.ShellId == _controller.ShellId);
            _auditPricing = new PricingWrapper(OrderTransaction, _facility.Id);
            // Any edit in the details table retakes the snapshot and recalculates the order.
            PricingDetailsTableViewModel.PricingChanged += (s, e) => SetOldPricing();
            var countryManager = ManagerBCMapper.Instance.GetManagerBC<CountryManagerBC, Country>();
            SetOldPricing();
            // Only countries whose name is registered in ApplicationModel are offered in the
            // selector.
            _countriesCollection = new ObservableCollection<IdValuePair>(countryManager.GetCountryNames().Where(c => ApplicationModel.IsCountryRegistered(c.Value)));
            SetShowTradingDetails();
            _showCurrencyGroup = ApplicationModel.Countries.Count > 1;
            // Resolved from the container, then given the shell id, the shared audit manager and
            // the cloned order and entity before it is used.
            _optionPricingTableViewModel = _container.Resolve<OptionPricingTableViewModel>();
            _optionPricingTableViewModel.ShellId  = _controller.ShellId;
            _optionPricingTableViewModel.AuditManager = _auditManager;
            _optionPricingTableViewModel.PricingChanged += (s, e) => SetOldPricing();
            // If the cloned entity is not an IPriceableEntity, the as cast passes null.
            _optionPricingTableViewModel.SetContext(_controller.PricingEngine, _controller.ClonedCurrentOrderTransaction,
                _controller.ClonedSelectedEntity as IPriceableEntity);
        }

        /// <summary>
        /// The flag lives on the controller for the current level, so this tab shares it with other
        /// views of that level.
        /// </summary>
        public override bool HasChanges
        {
            get => _controller.CurrentLevelHasChanges;
            set => _controller.CurrentLevelHasChanges = value;
        }

        public IHistoryRecordsContainer Container => _auditManager;


        public PricingWrapper AuditPricing
        {
            get => _auditPricing;
            set => Set(ref _auditPricing, value);
        }

        public IUnityContainer UnityContainer => _container;
        public bool ShowCurrencyGroup => _showCurrencyGroup;
        public bool ShowTradingDetails
        {
            get => _showTradingDetails;
            private set => Set(ref _showTradingDetails, value);
        }

        public IPricingEngine PricingEngine => _controller.PricingEngine;

        public ObservableCollection<IdValuePair> CountriesCollection => _countriesCollection;

        public bool IsGrossProfitPercentChecked
        {
            get => _isGrossProfitPercentChecked;
            set => Set(ref _isGrossProfitPercentChecked, value);
        }

        /// <summary>
        /// With no trading country, the null-conditional passes null as the name.
        /// </summary>
        public bool EnableCountrySelector => ApplicationModel.IsCountryRegistered(OrderTransaction.TradingCountry?.Name);

        /// <summary>
        /// Editing needs the Create privilege while visibility needs only Read, so a user can see
        /// cost settings without being able to change them.
        /// </summary>
        public bool IsCostSettingsEnabled => HasPermission(ProjectManagementPermission.UpdateCompanyPriceSettings, Privilege.Create);
        public Visibility CostSettingsVisibility => PermissionVisibility(ProjectManagementPermission.UpdateCompanyPriceSettings);
        /// <summary>
        /// Give the total visibility value based on the permissions for setting plant, profit rate, and tax rate.
        /// </summary>
        public Visibility TotalVisibility => PermissionVisibility(ProjectManagementPermission.UpdateCompanyPriceSettings) == Visibility.Visible
                                             || PermissionVisibility(ProjectManagementPermission.UpdateCostCentreSettings) == Visibility.Visible
                                             || PermissionVisibility(ProjectManagementPermission.UpdateGovernmentTaxSettings) == Visibility.Visible
                                                ? Visibility.Visible
                                                : Visibility.Collapsed;

        public PricingProfitResults ProfitResults
        {
            get => _profitResults;
            set => Set(ref _profitResults, value);
        }




        public ICommand TradingCurrencyChangedCommand => _tradingCurrencyChangedCommand;
        public ICommand SwitchGrossProfitLabelCommand => _switchGrossProfitLabelCommand;
        public ICommand PricingChangedCommand => _pricingChangedCommand;
        public ICommand ExchangeRateChangedCommand => _exchangeRateChangedCommand;
        /// <summary>
        ///     is Price total locked.
        /// </summary>
        public bool IsPriceLocked => OrderTransaction.IsPriceLocked;
        public ITransactionTaxCalculator TaxCalculator { get;}
        public OptionPricingTableViewModel OptionPricingTableViewModel => _optionPricingTableViewModel;

        public override void Refresh()
        {
            base.Refresh();
            OptionPricingTableViewModel.Refresh();
        }

        /// <summary>
        /// Child view models are cleaned first. The name-resolver delegate is cleared before the
        /// audit manager is disposed. After this, Container and OnPricingOverviewGotFocus refer to
        /// a disposed manager.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            OptionPricingTableViewModel.Cleanup();
            PricingDetailsTableViewModel.Cleanup();

            _eventAggregator.GetEvent<ApplyPricingEvent>().Unsubscribe(_token);
            _eventAggregator.GetEvent<PricingChangedEvent>().Unsubscribe(_pricingChangedToken);
            _eventAggregator.GetEvent<PriceLockChangedEvent>().Unsubscribe(_pricingLockChangedToken);
            _auditManager.Auditor.AssociateNameResolver.ResolveAssociateNameDelegate = null;
            _auditManager.Dispose();

        }

        /// <summary>
        /// Security rules are applied to an order's pricing; any other data model, or null, gives
        /// null.
        /// </summary>
        public object GetSecurityModel(object dataModel)
        {
            var oTrans = dataModel as OrderTransaction;
            return oTrans?.Pricing;
        }

        /// <summary>
        /// Points auditing at the wrapper current when the overview gains focus.
        /// </summary>
        public void OnPricingOverviewGotFocus() => _auditManager.BusinessEntity = _auditPricing;

        /// <summary>
        /// Returns early when no id is given, when the id matches the current trading country, or
        /// when the id resolves to no country. Otherwise the country's exchange rate replaces the
        /// order's and the bindings are refreshed.
        /// </summary>
        private void TradingCurrencyChanged(Guid? selectedCountryId)
        {
            if (!selectedCountryId.HasValue || selectedCountryId.Value == OrderTransaction.TradingCountryId)
                return;
            var manager = ManagerBCMapper.Instance.GetManagerBC<CountryManagerBC, Country>();
            var country = manager.Get(selectedCountryId.Value);

            if (country == null)
                return;

            OrderTransaction.TradingCountry = country;
            OrderTransaction.ExchangeRate = country.ExchangeRate;
            SetShowTradingDetails();
            ExchangeRateChanged();
        }

        /// <summary>
        /// Compares by reference with the default registered country. If none is marked default,
        /// FirstOrDefault gives null, and details show whenever a trading country is set.
        /// </summary>
        private void SetShowTradingDetails() => ShowTradingDetails = OrderTransaction.TradingCountry != ApplicationModel.Countries.FirstOrDefault(co => co.IsDefault);

        private void SwitchGrossProfitLabel() => IsGrossProfitPercentChecked = !IsGrossProfitPercentChecked;

        /// <summary>
        /// Sets one field, or with a null argument only recalculates, then updates invoicing and
        /// notifies the other views in the shell.
        /// </summary>
        private void PricingChanged(PricingFields? pricingFieldsEnum)
        {
            try
            {
                // Refresh of the tax rate group is suspended for the whole update and re-enabled
                // in finally, even if a step throws.
                if (OrderTransaction.TaxRateGroupId.HasValue)
                    _taxRateGroupManagerBC.DisableRefreshOnTaxRateGroup(OrderTransaction.TaxRateGroupId.Value, _syncManager);

                if (pricingFieldsEnum.HasValue)
                {
                    // The enum name must match a decimal property of PricingWrapper, for example
                    // PricingFields.FreightCost reads AuditPricing.FreightCost.
                    var value = (decimal)AuditPricing.GetType().GetProperty(pricingFieldsEnum.ToString()).GetValue(AuditPricing, null);
                    // Freight cost is written only if the engine allows editing it, while every
                    // other field is always written. The snapshot is retaken either way.
                    if(pricingFieldsEnum != PricingFields.FreightCost || _controller.PricingEngine.CanEditField(PricingFields.FreightCost, OrderTransaction))
                    _controller.PricingEngine.SetPrice(pricingFieldsEnum.Value, OrderTransaction, OrderTransaction, value);
                    SetOldPricing();
                }

                // Runs even when pricingFieldsEnum is null, so a null command parameter still
                // recalculates and resyncs invoicing.
                _controller.PricingEngine.CalculateOTFields(OrderTransaction);

                var invoiceManagerBC = ManagerBCMapper.Instance.GetManagerBC<InvoicingManagerBC, Invoicing>();
                // The paid, deposit and back-charge amounts come from the wrapper built before
                // this change, next to the recalculated contract price with delivery.
                invoiceManagerBC.UpdateInvoicing(OrderTransaction.Invoicing, _controller.PricingEngine.CalculateContractPriceWithDelivery(OrderTransaction.Pricing), AuditPricing.PaidAmount, AuditPricing.DepositAmount, AuditPricing.BackChargeAmount);
                invoiceManagerBC.SyncSystemManagedGroupToTransaction(OrderTransaction, _controller.PricingEngine);
                var args = new PricingChangedEventArgs(this, OrderTransaction.Id, _controller.ShellId);
                // This instance is the sender, so its own subscription returns at once in
                // ExecuteApplyCommand.
                _eventAggregator.GetEvent<PricingChangedEvent>().Publish(args);
                // A new wrapper lets the bindings pick up the recalculated values.
                AuditPricing = new PricingWrapper(OrderTransaction, _facility.Id);
            }
            finally
            {
                if (OrderTransaction.TaxRateGroupId.HasValue)
                    _taxRateGroupManagerBC.EnableRefreshOnTaxRateGroup(OrderTransaction.TaxRateGroupId.Value);
            }
        }

        /// <summary>
        /// Raising the change on OrderTransaction makes every binding beneath it read again before
        /// the wrapper is rebuilt.
        /// </summary>
        private void ExchangeRateChanged()
        {
            OnPropertyChanged(() => OrderTransaction);
            AuditPricing = new PricingWrapper(OrderTransaction, _facility.Id);
        }

        private Visibility PermissionVisibility(ProjectManagementPermission permission) => HasPermission(permission, Privilege.Read) ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// Privileges are flags: HasFlag is true only when the user's privilege contains every bit
        /// of flag.
        /// </summary>
        private bool HasPermission(ProjectManagementPermission permission, Privilege flag)
            => ProjectsController.GetCurrentUserPrivilege(permission, _facility).HasFlag(flag);

        /// <summary>
        /// Shared by the ApplyPricingEvent subscription and the last step of ExecuteApplyCommand.
        /// </summary>
        private void UpdateOldPricingAfterSave(PricingBaseEventArgs e)
        {
            SetOldPricing();
            Refresh();
        }

        /// <summary>
        /// Changes from the delivery tab or price settings only rebuild the wrapper. Changes from
        /// the price service also rebind the order when the tab is active. Any other sender also
        /// retakes the snapshot and refreshes.
        /// </summary>
        private void ExecuteApplyCommand(PricingBaseEventArgs args)
        {
            if (args.Sender == this)
            {
                return;
            }

            if (args.Sender is DeliveryTabViewModel || args.Sender is PriceSettingsUC)
            {
                AuditPricing = new PricingWrapper(OrderTransaction, _facility.Id);
                return;
            }

            if (IsActive && args.Sender is PriceService)
            {
                OnPropertyChanged(() => OrderTransaction);
            }

            UpdateOldPricingAfterSave(args);
        }

        /// <summary>
        /// On activation the tab reads the order again, since it may have changed while the tab was
        /// hidden.
        /// </summary>
        protected override void OnIsActiveChanged(EventArgs e)
        {
            if (IsActive)
            {
                OnPropertyChanged(() => OrderTransaction);
            }
            base.OnIsActiveChanged(e);
        }

        /// <summary>
        /// The snapshot is taken before recalculation, so it keeps the values from before
        /// CalculateOTFields. A new engine from PricingEngineFactory is used here instead of the
        /// controller's engine. ProfitResults is built last, from the recalculated order.
        /// </summary>
        private void SetOldPricing()
        {
            _oldPricing = OrderTransaction.Pricing.ShallowClone() as Pricing;
            var pricingEngine = PricingEngineFactory.Create(OrderTransaction);
            pricingEngine.CalculateOTFields(OrderTransaction);
            AuditPricing = new PricingWrapper(OrderTransaction, _facility.Id);
            OnPropertyChanged(nameof(IsPriceLocked));
            ProfitResults = new PricingProfitResults(OrderTransaction);
        }

    }
}
