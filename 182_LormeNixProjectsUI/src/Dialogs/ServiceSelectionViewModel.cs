/*
 * Backs a dialog where the user picks a service offered by the current project's facility, prices
 * it as a draft transaction service and adds it under a parent entity of the controller's cloned
 * order transaction. The constructor reads the user's cost and price privileges, loads report
 * groups and the facility's active services, and builds a draft for the first service. Changing
 * the selection, a pricing field or the number of hours rebuilds or recalculates that draft
 * through the controller's pricing engine. OK validates, adds the draft, re-sums and saves the
 * order transaction, publishes change events, starts a fresh draft and fades out a success
 * indicator driven by a timer.
 */
namespace LormeNix.Projects.UI.Dialogs
{
    #region Using Directives

    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;

    using Prism.Commands;
    using Prism.Events;

    using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.Administration.BusinessEntities.ProductServices;
    using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
    using LormeNix.Administration.BusinessManagers.ProductServices;

    using LormeNix.Common.BusinessEntities;

    using LormeNix.EntityTypes;

    using LormeNix.Foundation.UI.ViewModel;
    using LormeNix.Foundation.Validation;

    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.UI.Services;

    using LormeNix.Projects.UI.Events;
    using LormeNix.Projects.UI.Services;

    using LormeNix.Management.Common.UI;

    using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
    using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
    using LormeNix.ProjectManagement.BusinessEntities.ProductServices;

    using LormeNix.ProjectManagement.BusinessLogic.ProductServices;

    using LormeNix.ProjectManagement.BusinessManagers.Financials;
    using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Models;
    using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;

    using LormeNix.ProjectManagement.BusinessManagers.ProductServices;
    using LormeNix.Projects.UI.Commands;
    using LormeNix.Management.Common.UI.Helpers;

    using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
    using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
    #endregion
    public sealed class ServiceSelectionViewModel : ValidatableViewModel
    {
        #region Fields
        private readonly IEventAggregator _eventAggregator;
        private readonly ICommonService _commonService;
        private readonly PriceService _priceService;
        private readonly IProjectsController _controller;
        /// <summary>
        /// Holds clones of services the facility lists, so edits made in the dialog do not touch
        /// the entities returned by the service manager.
        /// </summary>
        private readonly ObservableCollection<Service> _serviceList = new ObservableCollection<Service>();
        private readonly DelegateCommand _numberOfHoursChangedCommand;
        private readonly DelegateCommand _oKCommand;
        private readonly DelegateCommand _cancelCommand;
        private readonly DelegateCommand<PricingFields?> _pricingChangedCommand;
        private readonly BaseEntity _parentEntity;
        private readonly OrderTransaction _orderTransaction;
        private readonly Project _project;
        private readonly FacilityManagerBC _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();
        private readonly IList<RoundingFactor> _roundingFactorsView;
        private readonly ObservableCollection<IdValuePair> _reportGroupList;
        private readonly bool _isCostEditable;
        private readonly bool _isCostVisible;
        private readonly bool _isPriceEditable;
        private readonly bool _isPriceVisible;
        private readonly bool _isReportGroupsVisible;
        private readonly bool _isControlEnabled;
        private Service _selectedService;
        private Visibility _successVisibility = Visibility.Hidden;
        private PricingItemDetailsModel _pricingModel;
        /// <summary>
        /// The draft currently being priced; it stays null when the facility offers no active
        /// service, and OK replaces it after each add.
        /// </summary>
        private TransactionService _transactionService;
        private DispatcherTimer _successTimer;
        /// <summary>
        /// Together with the counter, drives the fade-out of the success indicator while the timer
        /// runs.
        /// </summary>
        private float _successOpacity;
        private int _successCounter;

        #endregion

        #region Constructor
        public ServiceSelectionViewModel(IEventAggregator eventAggregator, ICommonService commonService, PriceService priceService, BaseEntity parentEntity, IProjectsController controller)
        {
            _eventAggregator = eventAggregator;
            _commonService = commonService;
            _priceService = priceService;
            _controller = controller;

            _oKCommand = new DelegateCommand(OKClicked);
            _cancelCommand = new DelegateCommand(CancelClicked);
            _pricingChangedCommand = new DelegateCommand<PricingFields?>(PricingChanged);
            _numberOfHoursChangedCommand = new DelegateCommand(NumberOfHoursChanged);
            _parentEntity = parentEntity;

            // All pricing sums, the margin check and the update act on this cloned order
            // transaction from the controller.
            _orderTransaction = _controller.ClonedCurrentOrderTransaction;
            _project = _controller.CachedCurrentProject;
            _roundingFactorsView = Enum.GetValues(typeof(RoundingFactor)) as IList<RoundingFactor>;

            Facility homeFacility = _facilityManagerBC.GetHomeFacility();
            // Each privilege test masks the user's privilege with one flag and requires the masked
            // bits to equal the flag. Price visibility and price editing both read the price view
            // permission, with the View and Edit flags respectively.
            _isCostEditable = (ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.TransactionService_CostEditPermission, homeFacility) & SecurityHandler.BusinessProcess) == SecurityHandler.BusinessProcess;
            _isPriceVisible = (ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.TransactionService_PriceViewPermission, homeFacility) & SecurityHandler.View) == SecurityHandler.View;
            _isPriceEditable = (ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.TransactionService_PriceViewPermission, homeFacility) & SecurityHandler.Edit) == SecurityHandler.Edit;
            _isCostVisible = (ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.TransactionService_CostViewPermission, homeFacility) & SecurityHandler.View) == SecurityHandler.View;

            var reportGroups = ManagerBCMapper.Instance.GetManagerBC<ReportGroupManagerBC, ReportGroup>().GetReportGroupNames();

            // Visibility below depends on the raw report group names, not on this list, which also
            // holds the added item.
            _reportGroupList = CollectionWithAdditionalItemHelper.CreateObservableIdValuePairCollectionWithAddtionalItem(reportGroups);
            _isReportGroupsVisible = reportGroups.Any();

            //get list of services
            var services = ManagerBCMapper.Instance.GetManagerBC<ServiceManagerBC, Service>().GetListServiceByFacility(_project.Facility);

            // When the manager returns null or an empty list, the service list stays empty and no
            // draft is created.
            if (services != null && services.Count > 0)
            {
                foreach (var service in services)
                {
                    // A service is added only when it is active and matches an active facility
                    // service row; each matching row adds its own clone.
                    foreach (var facilityService in _project.Facility.FacilityServiceCollection)
                    {
                        if (service.Id == facilityService.ServicesId && service.IsActive && facilityService.IsActive)
                        {
                            _serviceList.Add(service.Clone() as Service);
                        }

                    }
                }
            }

            // Preselects the first service and builds its draft; with no services, the selection
            // stays null and the controls are disabled for the dialog's lifetime.
            if (_serviceList.Any())
            {
                _selectedService = _serviceList.First();
                CreateTransactionService();
            }
            _isControlEnabled = _selectedService != null;

            //Set up the timer for the success timer
            _successTimer = new DispatcherTimer();
            _successTimer.Tick += SuccessTimer_Tick;
            // With a 0.1 second interval and a limit of 20 ticks in the tick handler, the fade
            // lasts about two seconds.
            _successTimer.Interval = TimeSpan.FromSeconds(0.1);
            _successOpacity = 1;
        }
        #endregion

        #region Properties
        public OrderTransaction OrderTransaction
        {
            get { return _orderTransaction; }
        }

        public PricingItemDetailsModel PricingModel
        {
            get { return _pricingModel; }
            set { SetObject(ref _pricingModel, value, () => PricingModel); }
        }

        public Visibility SuccessVisibility
        {
            get { return _successVisibility; }
            set { Set(ref _successVisibility, value, () => SuccessVisibility); }
        }

        public float SuccessOpacity
        {
            get { return _successOpacity; }
            set { Set(ref _successOpacity, value, () => SuccessOpacity); }
        }

        public Service SelectedService
        {
            get { return _selectedService; }
            set
            {
                // A new draft is built only when one already exists, so a dialog opened without
                // services never creates one here.
                if (SetObject(ref _selectedService, value, () => SelectedService))
                {
                    if (_selectedService != null && _transactionService != null)
                    {
                        CreateTransactionService();
                    }
                }
            }
        }

        public ObservableCollection<Service> ServiceList
        {
            get { return _serviceList; }
        }

        public IList<RoundingFactor> RoundingFactorsView
        {
            get { return _roundingFactorsView; }
        }

        public TransactionService TransactionService
        {
            get { return _transactionService; }
        }

        public bool IsControlEnabled
        {
            get { return _isControlEnabled; }
        }
        public bool IsCostEditable
        {
            get { return _isCostEditable; }
        }

        public bool IsCostVisible
        {
            get { return _isCostVisible; }
        }
        public bool IsPriceVisible
        {
            get { return _isPriceVisible; }
        }

        public bool IsPriceEditable
        {
            get { return _isPriceEditable; }
        }

        public bool IsReportGroupsVisible
        {
            get { return _isReportGroupsVisible; }
        }

        public ObservableCollection<IdValuePair> ReportGroupList
        {
            get { return _reportGroupList; }
        }

        public ICommand OKCommand
        {
            get
            {
                return _oKCommand;
            }
        }
        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand;
            }
        }
        public ICommand PricingChangedCommand
        {
            get
            {
                return _pricingChangedCommand;
            }
        }
        public ICommand NumberOfHoursChangedCommand
        {
            get
            {
                return _numberOfHoursChangedCommand;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Lowers the opacity linearly on each tick, then hides the indicator and resets state for
        /// the next success.
        /// </summary>
        private void SuccessTimer_Tick(object sender, EventArgs e)
        {
            _successCounter++;

            int counterLimit = 20;
            if (_successCounter < counterLimit)
            {
                // For example, after 10 ticks the opacity is 1 - 10/20 = 0.5; on the 20th tick the
                // else branch runs instead.
                SuccessOpacity = 1 - ((float)_successCounter / (float)counterLimit);
            }
            else
            {
                _successCounter = 0;
                _successTimer.Stop();
                SuccessOpacity = 1;
                SuccessVisibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Adds the current draft once validation reports no broken rules.
        /// </summary>
        private void OKClicked()
        {
            IList<BrokenRule> brokenRules = Validate();
            if (brokenRules == null || brokenRules.Count == 0)
            {
                // Clicks made while the success fade is still running are ignored, so one draft
                // cannot be added twice in quick succession.
                if (!_successTimer.IsEnabled)
                {
                    TransactionServiceBC.AddTransactionService(_parentEntity, _transactionService);
                    // The pricing sum has to run after the add so that the new service is counted,
                    // and before the update so that the saved totals include it.
                    _controller.PricingEngine.SumPricingToOT(_orderTransaction);
                    _commonService.Update(_orderTransaction);
                    _priceService.CheckMarginPercentBelowThreshold(_controller.ClonedCurrentOrderTransaction, _controller.ShellId);
                    _eventAggregator.GetEvent<PricingChangedEvent>().Publish(new PricingChangedEventArgs(this, _parentEntity.Id, _controller.ShellId));
                    _eventAggregator.GetEvent<ItemsImportedEvent>().Publish(new ItemsImportedEventArgs(_orderTransaction, _controller.ShellId, _parentEntity.Id));
                    // Reports the draft as an added item under the parent; the parent's DatabaseId
                    // must have a value, or reading Value throws.
                    _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(new ProjectTreeEntityInfoChangedEventArgs(
                        ProjectTreeEntityInfoChangedEventArgs.ChangeType.EntityAdded,
                        typeof(Item), _parentEntity.GetType(),
                        new Item[] { _transactionService },
                        _parentEntity.Id, _controller.ShellId, _parentEntity.DatabaseId.Value));
                    // Starts a new draft so the next OK adds a separate object rather than the one
                    // just added.
                    CreateTransactionService();

                    SuccessVisibility = Visibility.Visible;
                    _successTimer.Start();
                }
            }
        }

        private void CancelClicked()
        {
            // Asks the dialog to close with false; nothing is added.
            OnRequestClose(false);
        }

        /// <summary>
        /// Builds a draft for the selected service with quantity and measurement of 1, copies the
        /// service's report group settings and the facility's cost, price and tax flag, then runs
        /// the service price calculation and refreshes the pricing model.
        /// </summary>
        private void CreateTransactionService()
        {
            var serviceManagerBC = ManagerBCMapper.Instance.GetManagerBC<TransactionServiceManagerBC, TransactionService>();
            _transactionService = serviceManagerBC.CreateTransactionService(_parentEntity, _selectedService, _controller.PricingEngine);
            _transactionService.ActualMeasurement = 1;
            _transactionService.TotalQuantity = 1;

            // When no report group relationship exists for the service, the draft keeps the report
            // group and item settings it was created with.
            var selectedReportGroup = ReportGroupRelationshipManagerBC.GetReportGroupRelationship(_selectedService.Id, null, ReportGroupRelationshipType.Service);
            if (selectedReportGroup != null)
            {
                _transactionService.ReportGroupId = selectedReportGroup.ReportGroupId;
                _transactionService.ItemSettingsId = selectedReportGroup.ItemSettingsId;
            }

            // Uses the first facility row for the service; without one, the facility cost and
            // price are skipped and only the engine's calculation applies.
            FacilityService facilityService = _project.Facility.FacilityServiceCollection.FirstOrDefault(x => x.ServicesId == _selectedService.Id);
            if (facilityService != null)
            {
                // Loads the order transaction the draft points to, by id and database id, only to
                // create a pricing engine for it; the pricing itself is applied to the cloned
                // order transaction.
                OrderTransaction parentOrderTransaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(
                    _transactionService.OrderTransactionId, _transactionService.OrderTransactionDbId);
                // A missing unit cost or unit price is passed as zero.
                PricingEngineFactory.Create(parentOrderTransaction).SetServicePricing(_orderTransaction, _transactionService, facilityService.UnitCost.GetValueOrDefault(),
                    facilityService.UnitPrice.GetValueOrDefault(0.0M));
                _transactionService.CanApplyTax = facilityService.CanApplyTax;
            }

            _controller.PricingEngine.CalculatePriceForServices(_transactionService, _orderTransaction);

            PricingModel = new PricingItemDetailsModel(_transactionService);
            // Raised explicitly because the draft is replaced through its field, which does not
            // notify bindings.
            OnPropertyChanged(() => TransactionService);
        }
        /// <summary>
        /// Marks the draft as manually costed, then pushes the edited field into the pricing engine
        /// and rebuilds the model from the draft. A null field only sets the status.
        /// </summary>
        private void PricingChanged(PricingFields? pricingFieldChanged)
        {
            _transactionService.ManualCostChangeStatus = ManualCostChangeStatus.ItemCostChange;
            if (pricingFieldChanged != null)
            {
                // The enum value's name is used as a property name on the pricing model, so
                // PricingFields.LaborCost reads PricingModel.LaborCost; the cast requires that
                // property to hold a decimal.
                PropertyInfo pi = PricingModel.GetType().GetProperty(pricingFieldChanged.ToString());
                if (pi != null)
                {
                    decimal value = (decimal)pi.GetValue(PricingModel);
                    _controller.PricingEngine.SetPriceForItemOnly(_transactionService, _orderTransaction, pricingFieldChanged.Value, value);
                }
                else
                {
                    // A field with no matching model property is treated as a quantity change.
                    _controller.PricingEngine.SetPriceForItemOnlyQuantityChange(_transactionService, _orderTransaction);
                }

                // Rebuilt so the view shows the values the engine recalculated, not only the value
                // the user typed.
                PricingModel = new PricingItemDetailsModel(_transactionService);
            }
        }
        /// <summary>
        /// Rounds the hours, recalculates the service cost, then routes the new labor cost through
        /// PricingChanged so that the price follows.
        /// </summary>
        private void NumberOfHoursChanged()
        {
            TransactionServiceManagerBC.RoundTransactionServiceNumberOfHours(_transactionService);
            _controller.PricingEngine.CalculateCostForService(_orderTransaction, _transactionService, _selectedService);
            // Must be copied before the call below, because PricingChanged reads the labor cost
            // from the model by reflection.
            PricingModel.LaborCost = _transactionService.Pricing.LaborCost;
            PricingChanged(PricingFields.LaborCost);
            // Overrides the ItemCostChange status set by PricingChanged, so a cost driven by hours
            // is not recorded as a manual change.
            _transactionService.ManualCostChangeStatus = ManualCostChangeStatus.None;
        }

        #endregion
    }
}
