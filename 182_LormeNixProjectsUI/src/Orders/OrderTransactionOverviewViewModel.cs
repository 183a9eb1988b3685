/*
 * Drives the order transaction overview screen. It loads a cloned order transaction for the
 * controller's current order, fills the lookup lists the view binds to (statuses, payment terms
 * and methods, sales areas and people, vendors, facilities, notes, orientations), and turns
 * commands and property sets into edits on that transaction. Some edits then save the shell
 * through the controller; others only set HasChanges. Facility, status and note edits go through
 * StaticAuditService, and the shared AuditManager's name-resolver delegate is swapped before each
 * audit. Pricing and data-changed events, filtered by ShellId, resync dependent state, and Cleanup
 * removes every hook and subscription the constructor installed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.Invoices;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic.Services;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.Invoices;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Admin.UI.Services;
using LormeNix.Admin.UI.Shared.DedicatedSearch;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.ProjectsAssociatesProvider;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Validation;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.Comparers;
using LormeNix.Foundation.Utilities.Threading;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.Formatters;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.Common.UI;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Policies;
using LormeNix.Projects.UI.ProjectsWorkBench;
using LormeNix.Projects.UI.ProjectsWorkBench.OverviewWorkItem;
using LormeNix.Projects.UI.ProjectsWorkBench.PricingEngine;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.Projects.UI.Shared;
using LormeNix.Projects.UI.Shared.ModelAccess;
using LormeNix.Projects.UI.Shared.PersonnelDetails;
using LormeNix.Projects.UI.Shared.UserDefinedValues;
using LormeNix.Projects.UI.Structures;
using Prism.Commands;
using Prism.Events;
using InquiriesQuotesOrdersService = LormeNix.Projects.UI.Services.InquiriesQuotesOrdersService;

namespace LormeNix.Projects.UI.Orders
{
    /// <summary>
    /// View model for one order transaction's overview. It exposes the audit manager as its history
    /// container and must have Cleanup called to release its event hooks and the audit manager.
    /// </summary>
    public class OrderTransactionOverviewViewModel : OverviewWithPricingViewModel, ICleanupable,
        IHistoryRecordsContainerProvider
    {
        /// <summary>
        /// Id shared by every synthetic "differs" entry that GetAvailableFacilities adds to the
        /// facility lists. Because all such entries share it, GetFacility matches them by this id
        /// together with their formatted display name.
        /// </summary>
        private readonly Guid _differsGuid = Guid.Empty;

        /// <summary>
        /// Shared by the status handler, structure service, user-defined values helper and the
        /// facility and note audits; Cleanup disposes it.
        /// </summary>
        private readonly AuditManager _auditManager;
        private readonly BusinessOrganizationConfigurationService _businessOrganizationConfigurationService;
        private readonly InquiriesQuotesOrdersService _inquiriesQuotesOrdersService;
        private readonly PriceService _priceService;
        private readonly SystemConfigurationService _systemConfigurationService;

        /// <summary>
        /// Child view model whose CustomerName is set from the associates lookup. Its
        /// DataChangedEvent triggers SetDefaultDisplayOrderNote.
        /// </summary>
        private readonly CustomerDetailsUCViewModel _customerDetailsViewModel;
        /// <summary>
        /// Child grid view model. Its DataChangedEvent marks HasChanges, and it is cleaned up along
        /// with this view model.
        /// </summary>
        private readonly SchedulingDetailsGridUCViewModel _schedulingDetailsGridUCViewModel;
        /// <summary>
        /// Re-initialized in the constructor and again on every pricing-changed event, with the
        /// same win/loss and tracking-point flags.
        /// </summary>
        private readonly StructuresListViewModel _structuresListViewModel;

        private readonly StructureService _structureService;

        private readonly GroupService _groupService;

        private readonly TransactionCommonService _transactionCommonService;

        private readonly TransactionStatusChangeHandlerService _transactionStatusChangeHandlerService;

        private readonly ISkilledEmployeeService _skilledEmployeeService;

        private readonly SaveAsService _saveAsService;

        private readonly IOnlineMapsService _onlineMapsService;

        private readonly DelegateCommand<Guid?> _changePaymentTermCmd;
        private readonly DelegateCommand _changeNumberOfDaysToExpiredDateCommand;
        private readonly DelegateCommand<Structure> _deleteStructureCommand;
        private readonly DelegateCommand _addAssociatedCompanyCommand;
        private readonly DelegateCommand<IList> _removeAssociateCompanyCmd;
        private readonly DelegateCommand _moveUpVendorCommand;
        private readonly DelegateCommand _moveDownVendorCommand;
        private readonly DelegateCommand _searchCustomerCommand;
        private readonly DelegateCommand _searchSalesPersonCommand;
        private readonly DelegateCommand _transactionStatusDropDownOpenedCommand;
        private readonly DelegateCommand _orderTransactionReferenceChangedCommand;
        private readonly DelegateCommand _orderTransactionPlanNameChangedCommand;
        private readonly DelegateCommand<ApplicationSelectionListItem> _changePaymentTypeCommand;
        private readonly DelegateCommand<IdValuePair> _salesPersonChangedCommand;
        private readonly DelegateCommand<Guid?> _changeSalesAreaCommand;
        private readonly DelegateCommand<KeyValuePair<Guid, ContactModel>?> _contactChangedCommand;
        private readonly DelegateCommand<VendorViewModel> _associatedCompanyDoubleClickCommand;
        private readonly DelegateCommand<Guid?> _paymentTermsDropDownOpenedCommand;
        private readonly DelegateCommand<object> _pricingChangedCommand;
        private readonly DelegateCommand _refreshUserDefinedValuesCommand;
        private readonly DelegateCommand<string> _sendEmailCommand;

        private readonly SubscriptionToken _pricingToken;
        private readonly SubscriptionToken _detailsChangeEventToken;

        /// <summary>
        /// Vendors shown for the transaction's companies, in display order; the move commands swap
        /// entries in place.
        /// </summary>
        private readonly ObservableCollection<VendorViewModel> _vendorCollection = new ObservableCollection<VendorViewModel>();

        /// <summary>
        /// Notes shown in the view, ordered by note type ItemOrder, with delivery notes left out.
        /// </summary>
        private readonly ObservableCollection<ProjectNote> _projectNoteCollection = new ObservableCollection<ProjectNote>();

        /// <summary>
        /// Facility of the cached current project at construction time. It scopes privileges,
        /// payment terms, sales people, status blocks and audit facility resolution.
        /// </summary>
        private readonly Facility _facility;
        /// <summary>
        /// Clone loaded by database id in the constructor. Structure-wide edits (facilities,
        /// building consent, model paths, shipping distances) iterate this instance's Structures.
        /// </summary>
        private readonly OrderTransaction _orderTransaction;

        /// <summary>
        /// Payment term choices sorted by name. They are rebuilt when associates load, at
        /// initialization, and each time the drop-down opens.
        /// </summary>
        private readonly ObservableCollection<IdValuePair> _paymentTerms = new ObservableCollection<IdValuePair>();

        private readonly List<ApplicationSelectionListItem> _paymentTypes = new List<ApplicationSelectionListItem>();

        /// <summary>
        /// Sales people for the current facility and sales area. LoadSalesPeople resets it whenever
        /// the sales area changes.
        /// </summary>
        private readonly EnhancedObservableCollection<IdValuePair> _salesPeople = new EnhancedObservableCollection<IdValuePair>();

        /// <summary>
        /// Backing list for _transactionStatusesView. Because it is a plain List, the view only
        /// reflects refills once it is refreshed, which RefreshTransactionStatusList does by
        /// assigning a Filter.
        /// </summary>
        private readonly List<TransactionStatusIdValuePair> _transactionStatusesIdValuePairs = new List<TransactionStatusIdValuePair>();
        private readonly ListCollectionView _transactionStatusesView;

        /// <summary>
        /// Sales areas sorted by name, filled from the associates lookup; SelectedSalesArea is
        /// always looked up from this list.
        /// </summary>
        private readonly List<IdValuePair> _salesAreaIdValuePairs = new List<IdValuePair>();

        private readonly IPersonnelDetailsFactory _personnelDetailsFactory;

        private readonly UserDefinedValuesHelper _userDefinedValuesHelper;

        private readonly IModelFileReader _modelFileReader;

        private readonly ICommonDialogService _commonDialogService;

        private readonly IStructureReverser _structureReverser;

        /// <summary>
        /// Privilege flags computed once in the constructor; a privilege change while the screen is
        /// open is not picked up.
        /// </summary>
        private readonly bool _isReferenceEditable;
        private readonly bool _isSalesPersonEditable;

        /// <summary>
        /// Two entries for release transactions (index 0 standard, index 1 reverse); empty for
        /// other project categories.
        /// </summary>
        private readonly List<string> _orientations = new List<string>();

        private readonly FacilityRelationUpdateService _facilityRelationUpdateService = new FacilityRelationUpdateService();

        private readonly ManufacturingFacilityService _manufacturingFacilityService;

        /// <summary>
        /// Manager instances resolved from ManagerBCMapper when the object is constructed, before
        /// the constructor body runs.
        /// </summary>
        private readonly CompanyProfileManagerBC _companyProfileManagerBC =
                ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>();
        private readonly PaymentTermManagerBC _paymentTermManagerBC =
                ManagerBCMapper.Instance.GetManagerBC<PaymentTermManagerBC, PaymentTerm>();
        private readonly OrderTransactionManagerBC _orderTransactionManagerBC =
                ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
        private readonly TransactionStatusManagerBC _transactionStatusManagerBC =
                ManagerBCMapper.Instance.GetManagerBC<TransactionStatusManagerBC, TransactionStatus>();
        private readonly CompanyProfileBlockRelationManagerBC _companyProfileBlockRelationManagerBC =
                ManagerBCMapper.Instance.GetManagerBC<CompanyProfileBlockRelationManagerBC, CompanyProfileBlockRelation>();

        /// <summary>
        /// True when any transaction status has a block detail flagged IsWinLoss for this facility;
        /// computed once and passed on each structures-list Initialize.
        /// </summary>
        private readonly bool _anyStatusHasWinLoss;

        private readonly bool _isChangeFacilityDesignationsEnabled;

        /// <summary>
        /// Passed along with _anyStatusHasWinLoss whenever the structures list is initialized.
        /// </summary>
        private readonly bool _hasAnyStructureRestrictorTrackingPoints;

        /// <summary>
        /// Job category view taken from the system configuration service in InitializeProperties.
        /// </summary>
        private ListCollectionView _categoriesView;

        /// <summary>
        /// Days until expiration as calculated by the order transaction manager for the current
        /// status; ExpirationDate is derived from it.
        /// </summary>
        private int _numberOfDaysUntilExpiration;

        /// <summary>
        /// Last transaction reference accepted. OrderTransactionReferenceChanged compares against
        /// it to detect an edit and passes it as the old reference when child references are
        /// renamed.
        /// </summary>
        private string _previousTransactionReference;

        private VendorViewModel _selectedVendor;

        private bool _isPurchaseOrderNumberRequired;

        private string _orderTransactionCustomerName;

        private string _orderTransactionSalesPersonName;

        /// <summary>
        /// Resource caption chosen once from IsMaster: the master caption for master transactions,
        /// the base caption otherwise.
        /// </summary>
        private readonly string _detailsGroupBoxName;

        private IdValuePair _selectedSalesArea;

        /// <summary>
        /// True when the transaction already uses the alternate design path or the plugin provider
        /// has a non-blank alternate path configured.
        /// </summary>
        private readonly bool _hasAltProgramsPath;

        /// <summary>
        /// Current orientation text; it must be one of the _orientations entries for the view's
        /// selection to match.
        /// </summary>
        private string _selectedOrientation;

        /// <summary>
        /// Rebuilt when the design facility changes, since the set is created again after that
        /// edit.
        /// </summary>
        private IEnumerable<PersonnelDetailWrapper> _personnelDetails;

        /// <summary>
        /// Building consent number common to all structures, or null when they differ or there are
        /// none.
        /// </summary>
        private string _buildingConsentNumber;

        #region Constructor

        /// <summary>
        /// Construction order matters. The transaction is cloned before any handler hooks, the
        /// status view exists before InitializeAssociates fills its list, the customer name is
        /// copied only after associates load, and the facility lists are built before
        /// GetAllDMSFacilities merges them.
        /// </summary>
        public OrderTransactionOverviewViewModel(IEventAggregator eventAggregator, IProjectsController controller,
            ICommonDialogService commonDialogService, AuditManager auditManager,
            BusinessOrganizationConfigurationService businessOrganizationConfigurationService,
            SchedulingDetailsGridUCViewModel schedulingDetailsGridUCViewModel,
            InquiriesQuotesOrdersService inquiriesQuotesOrdersService, PriceService priceService,
            CustomerDetailsUCViewModel customerDetailsViewModel, SystemConfigurationService systemConfigurationService,
            DedicatedSearchService dedicatedSearchService, StructuresListViewModel structuresListViewModel,
            StructureService structureService, GroupService groupService, IQueryManagerBC queryManagerBC, Func<AuditManager, TransactionStatusChangeHandlerService> transactionStatusChangeHandlerServiceFactory,
            TransactionCommonService transactionCommonService, ManufacturingFacilityService manufacturingFacilityService, ISkilledEmployeeService skilledEmployeeService, 
            UserDefinedValuesHelper userDefinedValuesHelper, IStructureReverser structureReverser, SaveAsService saveAsService, 
            IPersonnelDetailsFactory personnelDetailsFactory, IModelFileReader modelFileReader, IOnlineMapsService onlineMapsService)
            : base(eventAggregator, controller, structureService)
        {
            // Created first so that GetAllDMSFacilities, the last step of the constructor, has a
            // set to add into.
            AllDesignManufacturingAndShippingFacilities = new HashSet<IdValuePair>();
            _skilledEmployeeService = skilledEmployeeService;
            // The audit manager is the only dependency checked for null here, and it is
            // dereferenced immediately after.
            _auditManager = auditManager ?? throw new ArgumentNullException("auditManager");

            _commonDialogService = commonDialogService;
            _businessOrganizationConfigurationService = businessOrganizationConfigurationService;
            _inquiriesQuotesOrdersService = inquiriesQuotesOrdersService;
            _priceService = priceService;
            _systemConfigurationService = systemConfigurationService;
            _schedulingDetailsGridUCViewModel = schedulingDetailsGridUCViewModel;
            _customerDetailsViewModel = customerDetailsViewModel;
            _structuresListViewModel = structuresListViewModel;

            // Makes the auditor attribute every audit record from this screen to the view model's
            // own facility through ResolveFacilityId.
            _auditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = ResolveFacilityId;

            _structureService = structureService;
            _structureService.AuditManager = auditManager;

            // Facility and transaction both come from the controller's cached current state. The
            // out flag from the clone call is ignored.
            _facility = _controller.CachedCurrentProject.Facility;
            bool notneeded;
            // Works on a clone fetched by the cached transaction's database id, with structures
            // updated and their pricing checked during loading.
            _orderTransaction = _orderTransactionManagerBC.GetClonedOrderTransaction(_controller.CachedCurrentOrderTransaction.DatabaseId.Value, out notneeded, updateStructures: true, checkStructuresPricing: true);

            _groupService = groupService;

            // The status handler is created through the factory so that it shares this view
            // model's audit manager.
            _transactionStatusChangeHandlerService = transactionStatusChangeHandlerServiceFactory.Invoke(_auditManager);
            
            _transactionCommonService = transactionCommonService;

            _manufacturingFacilityService = manufacturingFacilityService;

            _saveAsService = saveAsService;

            _personnelDetailsFactory = personnelDetailsFactory;

            _modelFileReader = modelFileReader;

            _onlineMapsService = onlineMapsService;

            _pricingChangedCommand = new DelegateCommand<object>(OnPricingChangedCommand);
            _paymentTermsDropDownOpenedCommand = new DelegateCommand<Guid?>(OnPaymentTermsDropDownOpened);
            _transactionStatusDropDownOpenedCommand = new DelegateCommand(OnTransactionStatusDropDownOpened);

            _removeAssociateCompanyCmd = new DelegateCommand<IList>(RemoveAssociateCompany);
            _addAssociatedCompanyCommand = new DelegateCommand(AddVendor);
            _moveDownVendorCommand = new DelegateCommand(MoveDownVendor, CanMoveDown);
            _moveUpVendorCommand = new DelegateCommand(MoveUpVendor, CanMoveUp);
            _salesPersonChangedCommand = new DelegateCommand<IdValuePair>(OnSalesPersonChanged);
            _changeSalesAreaCommand = new DelegateCommand<Guid?>(ChangeSalesArea);
            _changePaymentTypeCommand = new DelegateCommand<ApplicationSelectionListItem>(ChangePaymentType);
            _changePaymentTermCmd = new DelegateCommand<Guid?>(ChangePaymentTerm);
            _changeNumberOfDaysToExpiredDateCommand = new DelegateCommand(UpdateNumberOfDaysUntilExpirationAndExpirationDate);
            _orderTransactionReferenceChangedCommand = new DelegateCommand(OrderTransactionReferenceChanged);
            _orderTransactionPlanNameChangedCommand = new DelegateCommand(OrderTransactionPlanNameChanged);
            // Each search passes a handler callback that receives the selection and writes it onto
            // the transaction.
            _searchSalesPersonCommand = new DelegateCommand(() =>
                dedicatedSearchService.SearchSalesPersons(SearchSalesPersonHandler));
            // The customer search is scoped to the facility resolved from the transaction when the
            // command runs, not when it is created.
            _searchCustomerCommand = new DelegateCommand(() => dedicatedSearchService.SearchCustomers(_businessOrganizationConfigurationService.GetFacility(OrderTransaction), SearchCustomerHandler));
            _deleteStructureCommand = new DelegateCommand<Structure>(DeleteStructure);
            _associatedCompanyDoubleClickCommand = new DelegateCommand<VendorViewModel>(EditAssociatedCompany);
            _contactChangedCommand = new DelegateCommand<KeyValuePair<Guid, ContactModel>?>(ContactChanged);

            _refreshUserDefinedValuesCommand = new DelegateCommand(RefreshUserDefinedValues);
            // E-mail sending is delegated straight to the dialog service's SendEmail method.
            _sendEmailCommand = new DelegateCommand<string>(commonDialogService.SendEmail);

            //Subscribe to the recalc event
            _pricingToken = _eventAggregator.GetEvent<PricingChangedEvent>().Subscribe(
                OnRecalc,
                ThreadOption.UIThread, false,
                args => args.ShellId == ShellId);

            // Subscribe to details update events
            _detailsChangeEventToken = _eventAggregator.GetEvent<DataChangedEvent>().Subscribe(OnDataChanged, ThreadOption.UIThread, false,
                                                                                          args => args.ShellId == ShellId);

            // This privilege is checked with no facility and needs Execute. Reference editing
            // needs Update on this facility, and sales person changes need Execute on this
            // facility.
            _isChangeFacilityDesignationsEnabled = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ChangeFacilityDesignations, null).HasFlag(Privilege.Execute);

            _isReferenceEditable = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.EditReferenceNumbers, Facility).HasFlag(Privilege.Update);
            _isSalesPersonEditable = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ChangeSalesPerson, _facility).HasFlag(Privilege.Execute);

            // The same handler listens to both the transaction and its DeliveryCostCalculation, so
            // property names from either object reach it. Cleanup removes all three hooks.
            OrderTransaction.PropertyChanged += OrderTransaction_PropertyChanged;
            OrderTransaction.TransactionCompanies.CollectionChanged += TransactionCompanies_CollectionChanged;
            OrderTransaction.DeliveryCostCalculation.PropertyChanged += OrderTransaction_PropertyChanged;

            // Created before InitializeAssociates so that the statuses it adds to the backing list
            // have a view to show them.
            _transactionStatusesView = new ListCollectionView(_transactionStatusesIdValuePairs);

            // Takes the pricing snapshot that OnPricingChangedCommand later reads edited values
            // from.
            SetOldPricing(OrderTransaction);
            InitializeProperties();
            // Fills customer name, vendors, sales person name, sales areas, payment terms and
            // statuses from a single associates lookup. InitializePaymentTermsAndPaymentTypes then
            // reloads the payment terms list from the payment term manager.
            InitializeAssociates();
            LoadSalesPeople();
            InitializePaymentTermsAndPaymentTypes();
            InitializeProjectNoteCollection();

            // The helper is assigned after the associates and lists are loaded, then given the
            // audit manager before its values are assigned to the transaction.
            _userDefinedValuesHelper = userDefinedValuesHelper;
            _userDefinedValuesHelper.AuditManager = _auditManager;
            RefreshUserDefinedValues();

            _structureReverser = structureReverser;

            // The personnel detail set is created here and created again whenever the design
            // facility changes.
            _personnelDetails = _personnelDetailsFactory.Create(BusinessObjectType.OrderTransaction, _auditManager);

            _schedulingDetailsGridUCViewModel.UpdateSchedulingUnitWrappers();

            // Must follow InitializeAssociates, which is where _orderTransactionCustomerName is
            // filled.
            _customerDetailsViewModel.CustomerName = _orderTransactionCustomerName;

            _anyStatusHasWinLoss = CheckTransactionStatusesForWinLoss();

            // Checked once for this facility; the result is reused on every structures-list
            // Initialize.
            _hasAnyStructureRestrictorTrackingPoints = ManagerBCMapper.Instance
              .GetManagerBC<TrackingPointDefinitionManagerBC, TrackingPointDefinition>()
              .HasAnyStructureRestrictorTrackingPoints(_facility.Id);

            _structuresListViewModel.Initialize(OrderTransaction, Facility, _anyStatusHasWinLoss, _hasAnyStructureRestrictorTrackingPoints, _saveAsService, _structureService);

            _detailsGroupBoxName = OrderTransaction.IsMaster ? LormeNix.ProjectManagement.Resources.Resource.OrderTransactionOrStructureDetails_MasterName : LormeNix.ProjectManagement.Resources.Resource.OrderTransactionDetails_BaseName;

            _hasAltProgramsPath = OrderTransaction.UseAlternateDesignPath || !String.IsNullOrWhiteSpace(PluginProvider.AlternateDesignPath);

            // Example: structures with consent numbers "A", "A", "B" give two distinct values, so
            // the field stays null; all "A" gives "A"; no structures gives null.
            var buildingConsentNumbersDiffer = _orderTransaction.Structures.Select(s => s.BuildingConsentNumber).Distinct();

            _buildingConsentNumber = buildingConsentNumbersDiffer.Count() > 1 ? null : buildingConsentNumbersDiffer.Any() ? buildingConsentNumbersDiffer.First() : null;
            // Orientations are only populated for release transactions; for other categories
            // Orientations stays empty and SelectedOrientation stays null.
            if(ProjectCategory == ApplicationSelectionListItemType.ReleaseTransaction)
            {
                SetReleaseOrientations();
            }

            // Each list holds the controller's available facilities plus one "differs" entry per
            // facility, sorted together.
            DesignFacilities = GetAvailableFacilities((Controller as ProjectsController)?.AvailableDesignFacilities);
            ManufacturingFacilities = GetAvailableFacilities((Controller as ProjectsController)?.AvailableManufacturingFacilities);
            ShippingFacilities = GetAvailableFacilities((Controller as ProjectsController)?.AvailableShippingFacilities);

            // Merges the three lists into one set that ResolveFacilityName searches during
            // facility audits.
            GetAllDMSFacilities();
        }

        #endregion Constructor

        /// <summary>
        /// Exposes the audit manager as the history records container for this screen.
        /// </summary>
        public IHistoryRecordsContainer Container => _auditManager;

        /// <summary>
        /// Subscribed with a ShellId filter, so only events from this shell arrive. Grid edits mark
        /// the screen dirty; customer detail edits re-pick the default displayed note.
        /// </summary>
        private void OnDataChanged(DataChangedEventArgs args)
        {
            if (ReferenceEquals(_schedulingDetailsGridUCViewModel, args.Sender))
                HasChanges = true;
            else if (ReferenceEquals(_customerDetailsViewModel, args.Sender))
            {
                SetDefaultDisplayOrderNote();
            }
        }

        /// <summary>
        /// On a pricing change for this shell, retakes the pricing snapshot and re-initializes the
        /// structures list. The list is only re-initialized when the list view model, transaction
        /// and facility are all present.
        /// </summary>
        private void OnRecalc(PricingChangedEventArgs args)
        {
            SetOldPricing(OrderTransaction);
            if (_structuresListViewModel != null && OrderTransaction != null && Facility != null)
                _structuresListViewModel.Initialize(OrderTransaction, Facility, _anyStatusHasWinLoss, _hasAnyStructureRestrictorTrackingPoints, _saveAsService, _structureService);
        }

        public string OrderTransactionSalesPersonName
        {
            get { return _orderTransactionSalesPersonName; }
            set { Set(ref _orderTransactionSalesPersonName, value, "OrderTransactionSalesPersonName"); }
        }

        public string DetailsGroupBoxName
        {
            get { return _detailsGroupBoxName; }
        }

        /// <summary>
        /// Recomputed by the group service whenever the purchase order number or the transaction
        /// status changes.
        /// </summary>
        public bool IsPurchaseOrderNumberRequired
        {
            get { return _isPurchaseOrderNumberRequired; }
            set { Set(ref _isPurchaseOrderNumberRequired, value, "IsPurchaseOrderNumberRequired"); }
        }

        /// <summary>
        /// Reads and writes the transaction's value directly and raises PurchaseOrderNumber for the
        /// view.
        /// </summary>
        public string PurchaseOrderNumber
        {
            get { return OrderTransaction.PurchaseOrderNumber; }
            set
            {
                OrderTransaction.PurchaseOrderNumber = value;
                OnPropertyChanged("PurchaseOrderNumber");
            }
        }

        /// <summary>
        /// Prequalification-parented transactions never allow a status change. For the rest, the
        /// user needs Update on ChangeJobStatus for this facility, checked on every read.
        /// </summary>
        public bool IsTransactionStatusEnabled
        {
            get
            {
                if (OrderTransaction.ParentTransactionType == ParentTransactionType.Prequalification)
                {
                    return false;
                }

                var privilege = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ChangeJobStatus, _facility);
                return privilege.HasFlag(Privilege.Update);
            }
        }

        /// <summary>
        /// Both list flags come from system settings and decide whether terms and payment methods
        /// are picked from a list.
        /// </summary>
        public bool IsPaymentTermSettingUseList
        {
            get { return ApplicationModel.SystemSetting.IsTermsOfPaymentList; }
        }

        public bool IsMethodOfPaymentSettingUseList
        {
            get { return ApplicationModel.SystemSetting.IsMethodOfPaymentList; }
        }

        #region ViewModels

        public CustomerDetailsUCViewModel CustomerDetailsViewModel
        {
            get { return _customerDetailsViewModel; }
        }

        public SchedulingDetailsGridUCViewModel SchedulingDetailsGridUCViewModel
        {
            get { return _schedulingDetailsGridUCViewModel; }
        }

        public StructuresListViewModel StructuresListViewModel
        {
            get { return _structuresListViewModel; }
        }

        #endregion ViewModels

        #region ICommands

        public ICommand RefreshUserDefinedValuesCommand
        {
            get { return _refreshUserDefinedValuesCommand; }
        }

        public ICommand SendEmailCommand
        {
            get { return _sendEmailCommand; }
        }

        public ICommand PricingChangedCommand
        {
            get { return _pricingChangedCommand; }
        }

        public ICommand AddAssociatedCompanyCmd
        {
            get { return _addAssociatedCompanyCommand; }
        }

        public ICommand RemoveAssociateCompanyCmd
        {
            get { return _removeAssociateCompanyCmd; }
        }

        public ICommand MoveUpVendorCommand
        {
            get { return _moveUpVendorCommand; }
        }

        public ICommand MoveDownVendorCommand
        {
            get { return _moveDownVendorCommand; }
        }

        public ICommand AssociatedCompanyDoubleClickCommand
        {
            get { return _associatedCompanyDoubleClickCommand; }
        }

        #endregion ICommands

        #region Properties

        /// <summary>
        /// Built from the customer name captured when associates were loaded.
        /// </summary>
        public string CustomerAndOrganizationName
        {
            get
            {
                return string.Format(_orderTransactionCustomerName);
            }
        }

        public ListCollectionView TransactionStatusesView
        {
            get { return _transactionStatusesView; }
        }

        /// <summary>
        /// Private setter; changed only by InitializeProperties and the expiration-date command.
        /// </summary>
        public int NumberOfDaysUntilExpiration
        {
            get { return _numberOfDaysUntilExpiration; }
            private set { Set(ref _numberOfDaysUntilExpiration, value, "NumberOfDaysUntilExpiration"); }
        }

        /// <summary>
        /// Counted from the current clock on every read. Example: 30 days on the 1st of a 30-day
        /// month gives the 1st of the next month, in the short date format of the current culture.
        /// </summary>
        public string ExpirationDate
        {
            get
            {
                var date = DateTime.Now;
                date = date.AddDays(NumberOfDaysUntilExpiration);
                return date.ToShortDateString();
            }
        }

        public List<ApplicationSelectionListItem> PaymentTypes
        {
            get { return _paymentTypes; }
        }

        public ListCollectionView CategoriesView
        {
            get { return _categoriesView; }
        }

        public EnhancedObservableCollection<IdValuePair> SalesPeople
        {
            get { return _salesPeople; }
        }

        public List<IdValuePair> SalesAreaIdValuePairs
        {
            get { return _salesAreaIdValuePairs; }
        }

        /// <summary>
        /// Comes from the helper, which AssignUserDefinedValues refills; Cleanup clears it.
        /// </summary>
        public ObservableCollection<UserDefinedValueWrapper> UserDefinedValueWrappers
        {
            get { return _userDefinedValuesHelper.UserDefinedValueWrappers; }
        }

        public IEnumerable<PersonnelDetailWrapper> PersonnelDetails
        {
            get { return _personnelDetails; }
        }

        public Facility Facility
        {
            get { return _facility; }
        }

        public bool IsReferenceEditable
        {
            get { return _isReferenceEditable; }
        }

        public bool IsSalesPersonEditable
        {
            get { return _isSalesPersonEditable; }
        }

        public ObservableCollection<VendorViewModel> VendorCollection
        {
            get { return _vendorCollection; }
        }

        public ObservableCollection<ProjectNote> ProjectNoteCollection
        {
            get { return _projectNoteCollection; }
        }

        public bool DisplayPersonnelDetails
        {
            get { return ApplicationModel.DisplayPersonnelDetails; }
        }

        public ICommand ChangePaymentTypeCommand
        {
            get { return _changePaymentTypeCommand; }
        }

        public ICommand PaymentTermsDropDownOpenedCommand
        {
            get { return _paymentTermsDropDownOpenedCommand; }
        }

        public ICommand ChangeSalesAreaCommand
        {
            get { return _changeSalesAreaCommand; }
        }

        public ICommand ContactChangedCommand
        {
            get { return _contactChangedCommand; }
        }

        public ICommand SalesPersonChangedCommand
        {
            get { return _salesPersonChangedCommand; }
        }

        public ICommand ChangePaymentTermCmd
        {
            get { return _changePaymentTermCmd; }
        }

        public ObservableCollection<IdValuePair> PaymentTerms
        {
            get { return _paymentTerms; }
        }

        public ICommand TransactionStatusDropDownOpenedCommand
        {
            get { return _transactionStatusDropDownOpenedCommand; }
        }

        public ICommand OrderTransactionReferenceChangedCommand
        {
            get { return _orderTransactionReferenceChangedCommand; }
        }

        public ICommand OrderTransactionPlanNameChangedCommand
        {
            get { return _orderTransactionPlanNameChangedCommand; }
        }

        public ICommand SearchSalesPersonCommand
        {
            get { return _searchSalesPersonCommand; }
        }

        public ICommand ChangeNumberOfDaysToExpiredDateCommand
        {
            get { return _changeNumberOfDaysToExpiredDateCommand; }
        }

        public ICommand DeleteStructureCommand
        {
            get { return _deleteStructureCommand; }
        }

        public ICommand SearchCustomerCommand
        {
            get { return _searchCustomerCommand; }
        }

        /// <summary>
        /// Changed only through ChangeSalesArea or the associates load, and always looked up from
        /// _salesAreaIdValuePairs, so it is null when the area id is not in that list.
        /// </summary>
        public IdValuePair SelectedSalesArea
        {
            get { return _selectedSalesArea; }
            private set { SetObject(ref _selectedSalesArea, value, "SelectedSalesArea"); }
        }

        /// <summary>
        /// When the selection actually changes, both move commands re-query CanExecute, because
        /// their enablement depends on the selected index.
        /// </summary>
        public VendorViewModel SelectedVendor
        {
            get { return _selectedVendor; }
            set
            {
                if (SetObject(ref _selectedVendor, value, "SelectedVendor"))
                {
                    _moveDownVendorCommand.RaiseCanExecuteChanged();
                    _moveUpVendorCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public bool HasAltProgramsPath => _hasAltProgramsPath;

        /// <summary>
        /// Maps the transaction's UseAlternateDesignPath flag to the enum: false is Primary, true
        /// is Alternate. Setting any value other than Alternate clears the flag.
        /// </summary>
        public DesignProgramPath SelectedDesignPath
        {
            get
            {
                if (!OrderTransaction.UseAlternateDesignPath)
                {
                    return DesignProgramPath.Primary;
                }

                return DesignProgramPath.Alternate;
            }
            set { OrderTransaction.UseAlternateDesignPath = value.Equals(DesignProgramPath.Alternate); }
        }

        /// <summary>
        /// Lists every DesignProgramPath value in declaration order.
        /// </summary>
        public IEnumerable<DesignProgramPath> DesignPathOptions
        {
            get { return Enum.GetValues(typeof(DesignProgramPath)).Cast<DesignProgramPath>(); }
        }

        public ICommonDialogService CommonDialogService
        {
            get
            {
                return _commonDialogService;
            }
        }

        /// <summary>
        /// Setting a status runs the full status change flow and saves the shell, so each pick in
        /// the selector is committed at once.
        /// </summary>
        public Guid SelectedTransactionStatusId
        {
            get { return OrderTransaction.TransactionStatusesId; }
            set
            {
                // Status audits must show status names, so the shared resolver is pointed at the
                // status list before the handler runs.
                _auditManager.Auditor.AssociateNameResolver.ResolveAssociateNameDelegate = ResolveTransactionStatusName;
                // The handler receives the cached project, the transaction, the new status id and
                // this shell's id, and decides what the transaction ends up with.
                _transactionStatusChangeHandlerService.HandleStatusChange(_controller.CachedCurrentProject, OrderTransaction, value, _controller.ShellId, true);
                // Raised later on the dispatcher rather than inline, so the bound selector
                // re-reads whatever status the handler left after the current set completes.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => OnPropertyChanged(() => SelectedTransactionStatusId)));
                // The status change may alter the reference, so the baseline is updated here.
                // Without this, the next reference-changed command would treat that change as a
                // user edit and rename child references again.
                _previousTransactionReference = OrderTransaction.Reference;
                _controller.ExecuteShellSave();
                // The requirement can depend on the new status. When it is no longer required,
                // PurchaseOrderNumber is raised so the view refreshes it.
                IsPurchaseOrderNumberRequired = _groupService.CheckIsPurchaseOrderNumberRequired(OrderTransaction);
                if (!_isPurchaseOrderNumberRequired)
                {
                    OnPropertyChanged("PurchaseOrderNumber");
                }
            }
        }

        #endregion Properties

        /// <summary>
        /// Opens the company profile editor for the double-clicked vendor within this facility; a
        /// null vendor is ignored.
        /// </summary>
        private void EditAssociatedCompany(VendorViewModel vendor)
        {
            if (vendor != null)
            {
                _inquiriesQuotesOrdersService.EditCompanyProfile(_vendorCollection, vendor, _facility);
            }
        }

        /// <summary>
        /// Needs both a selected vendor and a value. The contact note is updated before ContactId
        /// changes, and a null contact model clears ContactId.
        /// </summary>
        private void ContactChanged(KeyValuePair<Guid, ContactModel>? newContact)
        {
            if (_selectedVendor != null && newContact.HasValue)
            {
                var associatedCompany = _selectedVendor.AssociatedCompany;
                _inquiriesQuotesOrdersService.UpdateContactNote(OrderTransaction, associatedCompany, newContact.Value.Value);
                associatedCompany.ContactId = newContact.Value.Value?.ContactId;
            }
        }

        /// <summary>
        /// Opens the company search for the transaction's facility; the results arrive in
        /// HandleAddAssociatedCompany.
        /// </summary>
        private void AddVendor()
        {
            var facility = _businessOrganizationConfigurationService.GetFacility(OrderTransaction);
            _inquiriesQuotesOrdersService.ShowSearchCompanyProfileDialog(facility, HandleAddAssociatedCompany);
        }

        /// <summary>
        /// Only a non-empty List of CompanyProfile is accepted; any other selection does nothing
        /// and leaves the dialog open.
        /// </summary>
        private void HandleAddAssociatedCompany(object sender, SelectedResultEventArgs e)
        {
            var selectedCompanyProfiles = e.SelectedObjects as List<CompanyProfile>;

            if (selectedCompanyProfiles != null &&
                selectedCompanyProfiles.Count > 0)
            {
                // The service builds vendor view models for the picked profiles against the
                // transaction's companies, and they are appended to the end of the displayed
                // order.
                _vendorCollection.AddRange(_inquiriesQuotesOrdersService.CreateVendorViewModels(selectedCompanyProfiles,
                  OrderTransaction, OrderTransaction.TransactionCompanies, _facility));

                // The dialog is closed only when the sender is the single-type company search view
                // model.
                var searchSingleTypeVm = sender as DedicatedSearchViewModel<CompanyProfile>;
                if (searchSingleTypeVm != null)
                    searchSingleTypeVm.CloseView();
                // Adding vendors is committed at once through a shell save.
                _controller.ExecuteShellSave();
            }
        }

        /// <summary>
        /// Each removed vendor is detached from the transaction's companies and from the displayed
        /// list, and its contact validation rule is dropped; one shell save follows the loop.
        /// </summary>
        private void RemoveAssociateCompany(IList list)
        {
            // Copied to an array first, so removing from _vendorCollection cannot change the
            // sequence being looped if the passed list tracks that collection.
            foreach (var vendorVm in list.Cast<VendorViewModel>().ToArray())
            {
                _inquiriesQuotesOrdersService.RemoveVendorViewModel(vendorVm, OrderTransaction.TransactionCompanies,
                    OrderTransaction);
                _vendorCollection.Remove(vendorVm);
                // Dropping the rule stops validation from still reporting on a vendor that is
                // gone.
                Validator.RemoveAllRules(vendorVm, "AssociatedCompany.ContactId");
            }
            _controller.ExecuteShellSave();
        }

        /// <summary>
        /// Does nothing when the project is not in the entity cache. Otherwise it replaces the
        /// payment terms with the active ones for the project's facility, sorted by name, and
        /// appends every method-of-payment item.
        /// </summary>
        private void InitializePaymentTermsAndPaymentTypes()
        {
            // Payment terms are keyed to the project's facility, looked up through the cache by
            // the transaction's ProjectId.
            var project = EntityCacheFactory.Instance.GetCache<Project>().GetValue(OrderTransaction.ProjectId);
            if (project != null)
            {
                _paymentTerms.Clear();
                foreach (var paymentTerm in _paymentTermManagerBC.GetActivePaymentTermNamesByOrganization(project.Facility)
                    .OrderBy(x => x.Value))
                {
                    _paymentTerms.Add(paymentTerm);
                }

                foreach (var paymentMethod in ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(
                  ApplicationSelectionListCategoryType.MethodOfPayment))
                {
                    // Added without clearing, so this is meant to run once; a second run would
                    // duplicate the payment types.
                    _paymentTypes.Add(paymentMethod);
                }
            }
        }

        /// <summary>
        /// Gives the transaction one note per configured note type, creates the missing ones empty,
        /// then fills the displayed collection.
        /// </summary>
        private void InitializeProjectNoteCollection()
        {
            foreach (var noteType in ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(
                ApplicationSelectionListCategoryType.NoteType))
            {
                // Example: with note types Overview, Delivery and Custom and only an Overview note
                // stored, empty Delivery and Custom notes are added here.
                if (OrderTransaction.ProjectNotes.FirstOrDefault(pn => pn.NoteTypeId == noteType.Id) == null)
                {
                    // New notes are owned by the transaction (id, database id or 0) with project
                    // owner type and empty text.
                    OrderTransaction.GetProjectNotes().Add(new ProjectNote
                    {
                        OwnerId = OrderTransaction.Id,
                        OwnerDbId = OrderTransaction.DatabaseId.GetValueOrDefault(),
                        OwnerType = CommonBusinessObjectType.Project,
                        NoteType = noteType,
                        Note = string.Empty
                    });
                }
            }

            // Ordered by the note type's ItemOrder. Delivery notes are skipped, so in the example
            // above the view shows Overview then Custom.
            foreach (var projectNote in OrderTransaction.ProjectNotes.OrderBy(cn => cn.NoteType.ItemOrder))
            {
                if (projectNote.NoteType.ApplicationSelectionListItemType != ApplicationSelectionListItemType.DeliveryNote)
                    _projectNoteCollection.Add(projectNote);
            }

            // Runs after the collection is filled, since the default note is looked up in it.
            SetDefaultDisplayOrderNote();
        }

        /// <summary>
        /// Any change to the transaction's companies re-evaluates the dirty flag from the level
        /// lock.
        /// </summary>
        private void TransactionCompanies_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            CheckCurrentLevelLock();
        }

        /// <summary>
        /// Reacts to changes on both the transaction and its delivery cost calculation.
        /// </summary>
        private void OrderTransaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PurchaseOrderNumber")
            {
                IsPurchaseOrderNumberRequired = _groupService.CheckIsPurchaseOrderNumberRequired(OrderTransaction);
            }

            // A sales area set elsewhere is routed through ChangeSalesArea so that the selection
            // and the sales people list follow.
            if (e.PropertyName == "SalesAreaId")
            {
                ChangeSalesArea(OrderTransaction.SalesAreaId);
            }

            // The display name only updates when the new sales person is in the currently loaded
            // SalesPeople list.
            if (e.PropertyName == "SalesPersonId")
            {
                var selectedSalesPerson = SalesPeople.FirstOrDefault(s => s.Id == OrderTransaction.SalesPersonId);
                if (selectedSalesPerson != null)
                {
                    OrderTransactionSalesPersonName = selectedSalesPerson.Value;
                }
            }

            // Every change except a note selection counts as a possible edit; switching the
            // displayed note does not dirty the screen.
            if (e.PropertyName != "SelectedNote")
            {
                CheckCurrentLevelLock();
            }
        }

        /// <summary>
        /// HasChanges follows the controller's lock: it is true only when a current level lock
        /// exists and is an edit lock, and false otherwise, including when there is no lock.
        /// </summary>
        private void CheckCurrentLevelLock()
        {
            // Deferred through SmartDispatcher, so the lock is read after the current change has
            // been handled.
            SmartDispatcher.BeginInvoke(() =>
            {
                HasChanges = _controller.CurrentLevelLock != null &&
                             _controller.CurrentLevelLock.IsEditLock;
            });
        }

        /// <summary>
        /// Loads the job category view, computes the days to expiration for the current status, and
        /// records the starting reference as the baseline for reference edits.
        /// </summary>
        private void InitializeProperties()
        {
            _categoriesView = _systemConfigurationService.GetCategories(ApplicationSelectionListCategoryType.JobCategory);
            NumberOfDaysUntilExpiration = _orderTransactionManagerBC.CalculateNumberOfDaysUntilExpiration(OrderTransaction,
                                                                                   OrderTransaction.TransactionStatusesId);
            _previousTransactionReference = OrderTransaction.Reference;
        }

        /// <summary>
        /// Reassigns user-defined values for this facility and signals the transaction type as
        /// updated.
        /// </summary>
        private void RefreshUserDefinedValues()
        {
            _userDefinedValuesHelper.AssignUserDefinedValues(OrderTransaction, _facility);
            SignalEntityAsUpdated(typeof(OrderTransaction));
        }


        /// <summary>
        /// A null structure is ignored; otherwise deletion is handed to a new CommonService.
        /// </summary>
        private void DeleteStructure(Structure structure)
        {
            if (structure != null)
            {
                new CommonService().Delete(structure);
            }
        }

        /// <summary>
        /// Only the first selected profile is used; its id becomes the customer and the combined
        /// name property is raised.
        /// </summary>
        internal void SearchCustomerHandler(List<CompanyProfile> selectedSalesPeople)
        {
            OrderTransaction.CustomerId = selectedSalesPeople[0].Id;
            OnPropertyChanged("CustomerAndOrganizationName");
        }

        /// <summary>
        /// Reads the customer's default display note type. If the customer has none, the current
        /// selection is left alone. If the type is not in the displayed collection (delivery notes
        /// are excluded), SelectedNote becomes null.
        /// </summary>
        private void SetDefaultDisplayOrderNote()
        {
            var customer = _companyProfileManagerBC.Get(OrderTransaction.CustomerId);
            if (customer?.DefaultDisplayOrderTransactionNoteTypeId.HasValue == true)
            {
                SelectedNote = _projectNoteCollection.FirstOrDefault(pn =>
                    pn.NoteTypeId == customer.DefaultDisplayOrderTransactionNoteTypeId);
            }
        }

        /// <summary>
        /// A null or empty selection is ignored; otherwise the first employee becomes the sales
        /// person and their full name is displayed.
        /// </summary>
        private void SearchSalesPersonHandler(List<Employee> selectedSalesPeople)
        {
            if (selectedSalesPeople != null && selectedSalesPeople.Count > 0)
            {
                OrderTransaction.SalesPersonId = selectedSalesPeople[0].Id;
                OrderTransactionSalesPersonName = selectedSalesPeople[0].FullName;
            }
        }

        /// <summary>
        /// Rebuilds the status list from the facility's OT status block, passing the current
        /// status, and keeps only the statuses the user's privileges allow.
        /// </summary>
        private void RefreshTransactionStatusList()
        {
            var detail = ConfigurationBlockManagerBC.Instance.GetBlock<OTStatusConfigurationBlockElement>(Facility.Id);
            var statuses = _transactionStatusManagerBC.GetTransactionStatusByBlock(detail.Id, OrderTransaction.TransactionStatusesId);
            _transactionStatusesIdValuePairs.Clear();
            // Cleared and refilled in place, so the view keeps wrapping the same list instance.
            _transactionStatusesIdValuePairs.AddRange(_transactionStatusManagerBC.GetSecureStatusPrivilegeForCurrentUser(statuses, _facility.Id));
            // Assigning the Filter refreshes the view over the refilled list and hides inactive
            // statuses.
            _transactionStatusesView.Filter = tsb => (tsb as TransactionStatusIdValuePair).IsActive;
            // Raised so the selector re-matches the current status against the rebuilt list.
            OnPropertyChanged(() => SelectedTransactionStatusId);
        }

        /// <summary>
        /// The status list is refreshed each time the drop-down opens, so the choices match the
        /// current status and privileges.
        /// </summary>
        private void OnTransactionStatusDropDownOpened()
        {
            RefreshTransactionStatusList();
        }

        /// <summary>
        /// Recalculates the days for the current status and raises ExpirationDate, which is
        /// computed from those days and is not raised by the days setter.
        /// </summary>
        private void UpdateNumberOfDaysUntilExpirationAndExpirationDate()
        {
            _transactionStatusManagerBC.Get(OrderTransaction.TransactionStatusesId);
            NumberOfDaysUntilExpiration = _orderTransactionManagerBC.CalculateNumberOfDaysUntilExpiration(OrderTransaction,
                                                                                   OrderTransaction.TransactionStatusesId);
            OnPropertyChanged("ExpirationDate");
        }

        /// <summary>
        /// The parameter must be a PricingFields value. The new price is read by reflection from
        /// the OldPricing property with the same name as the field, then pushed through the pricing
        /// engine.
        /// </summary>
        private void OnPricingChangedCommand(object parameter)
        {
            if (parameter != null)
            {
                var pricingField = (PricingFields)parameter;
                // Example: for a field named like a decimal property of OldPricing, that
                // property's current value becomes newPrice. A property that is missing or not
                // decimal would fail here.
                var newPrice = (decimal)OldPricing.GetType().GetProperty(pricingField.ToString()).GetValue(OldPricing, null);

                // The transaction is passed both as the priced item and as its transaction.
                _controller.PricingEngine.SetPrice(pricingField, OrderTransaction, OrderTransaction, newPrice);
                // Retaking the snapshot after the engine runs makes OldPricing reflect the
                // recalculated prices.
                SetOldPricing(OrderTransaction);

                // check for margin percent being under threshold to alert the user
                _priceService.CheckMarginPercentBelowThreshold(_controller.ClonedCurrentOrderTransaction, _controller.ShellId);
            }
        }

        /// <summary>
        /// Ignores null and re-picks of the same person, so re-selecting the current sales person
        /// writes nothing.
        /// </summary>
        private void OnSalesPersonChanged(IdValuePair selectedSalesPerson)
        {
            if (selectedSalesPerson != null && selectedSalesPerson.Id != OrderTransaction.SalesPersonId)
            {
                OrderTransaction.SalesPersonId = selectedSalesPerson.Id;
                OrderTransactionSalesPersonName = selectedSalesPerson.Value;
            }
        }

        /// <summary>
        /// Applies the area to the transaction, re-selects it from the loaded areas, then reloads
        /// the sales people filtered by the new area.
        /// </summary>
        private void ChangeSalesArea(Guid? selectedSalesAreaId)
        {
                OrderTransaction.SalesAreaId = selectedSalesAreaId;
                SelectedSalesArea = _salesAreaIdValuePairs.FirstOrDefault(s => s.Id == OrderTransaction.SalesAreaId);
                LoadSalesPeople();
                // The whole transaction and the sales person name are raised so that bindings
                // depending on the area refresh.
                OnPropertyChanged(() => OrderTransaction);
                OnPropertyChanged(() => OrderTransactionSalesPersonName);
        }

        #region Auditing

        /// <summary>
        /// Audit resolver for facility ids. Entries are matched by id only, so a "differs" id
        /// resolves to the first entry in the set that carries _differsGuid.
        /// </summary>
        private string ResolveFacilityName(Guid associateId)
        {
            return AllDesignManufacturingAndShippingFacilities.FirstOrDefault(facility => facility.Id == associateId)?.Value;
        }

        /// <summary>
        /// Audit resolver for status ids; it returns null when the id is not in the loaded status
        /// list.
        /// </summary>
        private string ResolveTransactionStatusName(Guid associateId)
        {
            return _transactionStatusesIdValuePairs.FirstOrDefault(status => status.Id == associateId)?.Value;
        }

        /// <summary>
        /// Installed on the auditor in the constructor and cleared in Cleanup.
        /// </summary>
        private Guid ResolveFacilityId()
        {
            return _facility.Id;
        }

        #endregion Auditing

        /// <summary>
        /// Refills the terms for this view model's facility, sorted by name, then writes the id
        /// passed by the view back onto the transaction, so the selection survives the refill.
        /// </summary>
        private void OnPaymentTermsDropDownOpened(Guid? selectedId)
        {
            var paymentTerms = _paymentTermManagerBC.GetActivePaymentTermNamesByOrganization(Facility);
            _paymentTerms.Clear();
            foreach (var paymentTerm in paymentTerms.OrderBy(x => x.Value))
            {
                _paymentTerms.Add(paymentTerm);
            }
            OrderTransaction.PaymentTermsId = selectedId;
        }

        /// <summary>
        /// A null or empty id clears both the term id and its text. Otherwise the text is copied
        /// from the matching entry in _paymentTerms.
        /// </summary>
        private void ChangePaymentTerm(Guid? selectedPaymentTermId)
        {
            if (selectedPaymentTermId.HasValue && selectedPaymentTermId != Guid.Empty)
            {
                OrderTransaction.PaymentTermsId = selectedPaymentTermId.Value;
                OrderTransaction.PaymentTermText = _paymentTerms.FirstOrDefault(x => x.Id == selectedPaymentTermId.Value).Value;
            }
            else
            {
                OrderTransaction.PaymentTermsId = null;
                OrderTransaction.PaymentTermText = null;
            }
        }

        /// <summary>
        /// A null payment method is ignored and leaves the current method in place.
        /// </summary>
        private void ChangePaymentType(ApplicationSelectionListItem paymentMethod)
        {
            if (paymentMethod != null)
            {
                OrderTransaction.PaymentMethod = paymentMethod;
            }
        }

        /// <summary>
        /// Renames child references and model paths after a reference edit. A blank reference or
        /// one equal to the baseline is ignored.
        /// </summary>
        private void OrderTransactionReferenceChanged()
        {
            // don't even try to change Job Reference if incoming Job Reference is Invalid
            if ((!String.IsNullOrWhiteSpace(OrderTransaction.Reference) && OrderTransaction.Reference != _previousTransactionReference))
            {
                // Check Model Locking Policy
                List<EntityLock> otherStructureLocks;
                // When child groups are locked by other shells, the user is told and nothing
                // changes. The baseline is kept, so a later attempt is still detected as an edit.
                if (PolicyHelper.AreAnyChildGroupsLockedByOthers(
                    OrderTransaction.DatabaseId.Value,
                    _controller.ShellId,
                    out otherStructureLocks))
                {
                    MessageBoxEx.ShowInformationMessage(LormeNix.ProjectManagement.Resources.Resource.TransactionReferenceChange_GroupLockedMessage);
                    return;
                }

                // Needs the old reference from the baseline, so the baseline may only be advanced
                // after this call.
                _transactionCommonService.UpdateTransactionChildReferences(OrderTransaction,
                    _previousTransactionReference);

                // Releases the structure locks collected by the locking check above.
                PolicyHelper.ReleaseLocks(otherStructureLocks);

                _previousTransactionReference = OrderTransaction.Reference;
                // Reference change processing runs with the cached project's facility after the
                // baseline has moved to the new reference.
                _transactionCommonService.ProcessOrderTransactionReferenceChange(OrderTransaction, _controller.CachedCurrentProject.Facility);

                // Model paths and names depend on the reference, so every structure is updated
                // before the shell save.
                foreach(var structure in _orderTransaction.Structures)
                {
                    _modelFileReader.UpdateModelPathAndName(structure, _orderTransaction);
                }

                _controller.ExecuteShellSave();
            }
        }

        /// <summary>
        /// A plan name change affects model paths and names, so every structure is updated and the
        /// shell is saved.
        /// </summary>
        private void OrderTransactionPlanNameChanged()
        {
            foreach (var structure in _orderTransaction.Structures)
            {
                _modelFileReader.UpdateModelPathAndName(structure, _orderTransaction);
            }

            _controller.ExecuteShellSave();
        }

        /// <summary>
        /// Uses the selected orientation definition's standard and reverse names when there is one,
        /// and the resource defaults otherwise. The first structure's IsReversed chooses the
        /// initial selection.
        /// </summary>
        private void SetReleaseOrientations()
        {
            var orientation = OrderTransaction.SelectedOrientationDefinitionDbId.HasValue ? ManagerBCMapper.Instance.GetManagerBC<OrientationManagerBC, OrientationDefinition>().Get(Guid.Empty, OrderTransaction.SelectedOrientationDefinitionDbId) : null;
            if (orientation != null)
            {
                _orientations.Add(orientation.StandardOrientation);
                _orientations.Add(orientation.ReverseOrientation);
            }
            else
            {
                _orientations.Add(LormeNix.ProjectManagement.Resources.Resource.DefaultOrientation_Standard);
                _orientations.Add(LormeNix.ProjectManagement.Resources.Resource.DefaultOrientation_Reverse);
            }
            // Example: no structures, or a first structure that is not reversed, selects index 0
            // (standard); a reversed first structure selects index 1.
            if (OrderTransaction.Structures.Any() && OrderTransaction.Structures.First().IsReversed)
            {
                _selectedOrientation = _orientations[1];
            }
            else
            {
                _selectedOrientation = _orientations[0];
            }
        }

        /// <summary>
        /// Runs the reverser on every structure of the transaction.
        /// </summary>
        private void ReverseStructures()
        {
            foreach (var structure in OrderTransaction.Structures)
            {
                _structureReverser.ReverseStructure(structure);
            }
        }

        /// <summary>
        /// Read from the controller's cached current project on every access.
        /// </summary>
        public LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItemType ProjectCategory
        {
            get { return _controller.CachedCurrentProject.Category.ApplicationSelectionListItemType; }
        }

        public List<string> Orientations => _orientations;

        /// <summary>
        /// Every assignment reverses all structures, whatever value is set.
        /// </summary>
        public string SelectedOrientation
        {
            get
            {
                return _selectedOrientation;
            }
            set
            {
                Set(ref _selectedOrientation, value, nameof(SelectedOrientation));
                ReverseStructures();
            }
        }

        public bool IsChangeFacilityDesignationsEnabled
        {
            get { return _isChangeFacilityDesignationsEnabled; }
        }

        public List<IdValuePair> DesignFacilities { get; private set; }

        public List<IdValuePair> ManufacturingFacilities { get; private set; }

        public List<IdValuePair> ShippingFacilities { get; private set; }

        public HashSet<IdValuePair> AllDesignManufacturingAndShippingFacilities { get; }

        /// <summary>
        /// The getter shows the "differs" entry when structures disagree with the transaction. The
        /// setter applies the choice to the transaction and to every unrestricted structure, audits
        /// the change, and rebuilds personnel details.
        /// </summary>
        public IdValuePair SelectedDesignFacility
        {
            get { return GetFacility(FacilityTypes.Design, OrderTransaction.DesignFacilityId, DesignFacilities); }
            set
            {
                // The currently shown entry's id is written to the transaction before the audit
                // context is created, so the context starts from the displayed value (_differsGuid
                // when the "differs" entry is shown).
                _orderTransaction.DesignFacilityId = GetFacility(FacilityTypes.Design,
                    _orderTransaction.DesignFacilityId, DesignFacilities).Id;

                var auditContext = CreateAuditContextAndResolveFacilityNameDelegate(_orderTransaction,
                    "DesignFacilityId");

                // The transaction takes the new id first, then each unrestricted structure; the
                // structure step returns the key that is passed to the transaction audit.
                OrderTransaction.DesignFacilityId = value.Id;
                var dFLS = SetStructureFacilities(FacilityTypes.Design, value.Id);

                // Personnel details are created again after the facility change, and the property
                // is raised so the view rebinds.
                _personnelDetails = _personnelDetailsFactory.Create(BusinessObjectType.OrderTransaction, _auditManager);
                OnPropertyChanged("PersonnelDetails");
                StaticAuditService.Instance.BaseAuditProcedure(auditContext, _orderTransaction, _auditManager, true,keyEdit:dFLS);
            }
        }

        /// <summary>
        /// Manufacturing changes go through ManufacturingFacilityService with fastSave. The change
        /// is audited only when the service reports success, and the restricted-structures message
        /// is shown either way.
        /// </summary>
        public IdValuePair SelectedManufacturingFacility
        {
            get { return GetFacility(FacilityTypes.Manufacturing, OrderTransaction.ManufacturingFacilityId, ManufacturingFacilities); }
            set
            {
                // As for the design facility, the displayed entry's id is written before the audit
                // context is created.
                _orderTransaction.ManufacturingFacilityId = GetFacility(FacilityTypes.Manufacturing,
                    _orderTransaction.ManufacturingFacilityId, ManufacturingFacilities).Id;

                var auditContext = CreateAuditContextAndResolveFacilityNameDelegate(_orderTransaction,
                    "ManufacturingFacilityId");

                // Filled by reference by the service with the key passed to the audit as keyEdit.
                var outerkey = string.Empty;
                if (_manufacturingFacilityService.UpdateTransactionManufacturingFacility(OrderTransaction, value.Id, ref outerkey, _auditManager, fastSave: true))
                {
                    // Reinstalls the facility name resolver, which the service call may have
                    // replaced on the shared auditor.
                    _auditManager.Auditor.AssociateNameResolver.ResolveAssociateNameDelegate = ResolveFacilityName;
                    StaticAuditService.Instance.BaseAuditProcedure(auditContext, _orderTransaction, _auditManager, true,
                        keyEdit: outerkey);
                }

                RestrictionService.Instance.DisplayRestrictedStructuresMessage();
            }
        }

        /// <summary>
        /// Same flow as the design facility, minus personnel details, followed by recalculating
        /// shipping distance and time to site.
        /// </summary>
        public IdValuePair SelectedShippingFacility
        {
            get { return GetFacility(FacilityTypes.Shipping, OrderTransaction.ShippingFacilityId, ShippingFacilities); }
            set
            {
                _orderTransaction.ShippingFacilityId = GetFacility(FacilityTypes.Shipping,
                    _orderTransaction.ShippingFacilityId, ShippingFacilities).Id;

                var auditContext = CreateAuditContextAndResolveFacilityNameDelegate(_orderTransaction,
                    "ShippingFacilityId");

                // The transaction is updated first, then each unrestricted structure, and the
                // transaction is audited with the key the structures returned.
                OrderTransaction.ShippingFacilityId = value.Id;
                var dFLS = SetStructureFacilities(FacilityTypes.Shipping, value.Id);
        
                StaticAuditService.Instance.BaseAuditProcedure(auditContext, _orderTransaction, _auditManager, true,
                    keyEdit: dFLS);

                // Distances are computed for the transaction and then for each structure that is
                // not restricted, against the transaction.
                _onlineMapsService.CalculateTransactionShippingDistanceAndTimeToSite(_orderTransaction);
                foreach (var structure in _orderTransaction.Structures)
                {
                    if (!structure.IsRestricted)
                    {
                        _onlineMapsService.CalculateStructureShippingDistanceAndTimeToSite(structure, _orderTransaction);
                    }
                }
            }
        }

        /// <summary>
        /// Stored on the transaction; setting it also raises SelectedNoteNote, since the displayed
        /// text belongs to the selected note.
        /// </summary>
        public LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.ProjectNote SelectedNote
        {
            get { return _orderTransaction.SelectedNote; }
            set
            {
                _orderTransaction.SelectedNote = value;
                OnPropertyChanged("SelectedNote");
                OnPropertyChanged("SelectedNoteNote");
            }
        }

        /// <summary>
        /// Assumes a note is selected. The audit context is chosen by the note's type before the
        /// text changes, then the audit runs after the change.
        /// </summary>
        public string SelectedNoteNote
        {
            get { return _orderTransaction.SelectedNote.Note; }
            set
            {
                // Overview, delivery and custom notes map to their audited value properties; any
                // other type gets a null context.
                var auditContext = CreateNoteAuditContext(_orderTransaction.SelectedNote.NoteType.ApplicationSelectionListItemType);

                _orderTransaction.SelectedNote.Note = value;

                StaticAuditService.Instance.BaseAuditProcedure(auditContext, _orderTransaction, _auditManager, true);
            }
        }

        /// <summary>
        /// Example: consent numbers "A", "B" give the resource "differs" text; all "A" gives "A";
        /// no structures gives null.
        /// </summary>
        public string BuildingConsentNumberDiffers
        {
            get
            {
                var buildingConsents = _orderTransaction.Structures.Select(s => s.BuildingConsentNumber).Distinct();
                if (buildingConsents.Count() > 1)
                {
                    return LormeNix.Common.Resources.Resource.NameValue_Differs;
                }
                else if (buildingConsents.Any())
                {
                    return buildingConsents.First();
                }

                return null;
            }
        }

        /// <summary>
        /// Setting a value different from the stored one writes it to every structure, which makes
        /// the numbers agree, and raises both building consent properties.
        /// </summary>
        public string BuildingConsentNumber
        {
            get { return _buildingConsentNumber; }
            set
            {
                if (_buildingConsentNumber != value)
                {
                    _buildingConsentNumber = value;
                    foreach (var structure in _orderTransaction.Structures)
                    {
                        structure.BuildingConsentNumber = value;
                    }
                    OnPropertyChanged("BuildingConsentNumber");
                    OnPropertyChanged("BuildingConsentNumberDiffers");
                }
            }
        }

        #region Dispose

        /// <summary>
        /// Undoes everything the constructor hooked up: property and collection handlers, both
        /// event subscriptions, the helper's audit manager, and the auditor's resolver delegates.
        /// It then disposes the audit manager and cleans up the scheduling grid.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            // Removes the same three handlers the constructor attached, including the one on
            // DeliveryCostCalculation.
            OrderTransaction.PropertyChanged -= OrderTransaction_PropertyChanged;
            OrderTransaction.TransactionCompanies.CollectionChanged -= TransactionCompanies_CollectionChanged;
            OrderTransaction.DeliveryCostCalculation.PropertyChanged -= OrderTransaction_PropertyChanged;

            // Unsubscribes using the tokens kept from the constructor's subscriptions.
            _eventAggregator.GetEvent<PricingChangedEvent>().Unsubscribe(_pricingToken);
            _eventAggregator.GetEvent<DataChangedEvent>().Unsubscribe(_detailsChangeEventToken);

            _userDefinedValuesHelper.AuditManager = null;
            _userDefinedValuesHelper.ClearUserDefinedValueWrappers();

            // The resolver delegates point back at this instance, so they are cleared before the
            // audit manager is disposed.
            _auditManager.Auditor.AssociateNameResolver.ResolveAssociateNameDelegate = null;
            _auditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = null;
            _auditManager.Dispose();

            _schedulingDetailsGridUCViewModel.Cleanup();
            Validator = null;
        }

        #endregion Dispose

        /// <summary>
        /// Makes one associates lookup for company profiles, employees, payment terms, sales areas
        /// and statuses, built from the transaction's ids and this facility's configuration blocks,
        /// and then applies each result to the matching field.
        /// </summary>
        private void InitializeAssociates()
        {
            var searchedTypes = new[]{ typeof(CompanyProfile),
                                       typeof(Employee),
                                       typeof(PaymentTerm),
                                       typeof(SalesDeliveryArea),
                                       typeof(TransactionStatus)};

            // Uses the nearest Companies configuration block for the facility.
            var companiesConfigBlockId = ConfigurationBlockManagerBC.GetNearestConfigurationBlock(Facility,
                ConfigurationBlockTypeIds.Companies).Id;

            // Limits the sales and delivery area lookup to the sales and "both" selection list
            // ids.
            IList<Guid> selectedSystemSelectionListIds = new []{SystemSelectionListItemIds.SalesArea, SystemSelectionListItemIds.BothArea};

            var statusConfigBlock = ConfigurationBlockManagerBC.Instance.GetBlock<OTStatusConfigurationBlockElement>(Facility.Id);

            // Carries the sales person, customer with assigned contact ids, vendor company ids,
            // current status, sales area, and the business level ids with the transaction's
            // database id.
            var associatesParameter = new LormeNix.Management.ApplicationFramework.AssociateParameters.OrderTransactionAssociatesParameter()
            {
                EmployeeId = OrderTransaction.SalesPersonId,

                CustomerParameter = new LormeNix.Management.ApplicationFramework.AssociateParameters.CustomerParameter(OrderTransaction.CustomerId, OrderTransaction.AssignedContacts.Select(a => a.ContactsId).ToArray()),

                VendorIds = OrderTransaction.TransactionCompanies.Select(o => o.CompanyProfilesId).ToArray(),

                OrderTransactionStatusId = OrderTransaction.TransactionStatusesId,

                BusinessLevelParameter = new LormeNix.Management.ApplicationFramework.AssociateParameters.BusinessLevelAssociatesParameter()
                {
                    FacilityId = Facility.Id,
                    CompaniesBlocksId = companiesConfigBlockId,
                    SystemSelectionListIds = selectedSystemSelectionListIds,
                    TransactionStatusConfigBlockId = statusConfigBlock.Id,
                    BusinessObjectdbId = OrderTransaction.DatabaseId.Value
                },

                SalesDeliveryAreaId = OrderTransaction.SalesAreaId
            };

            // Results are keyed by type, and each key is handled by one branch; unknown keys are
            // ignored.
            foreach (var pair in AssociatesProvider.GetAssociates(searchedTypes, associatesParameter))
            {
                if (pair.Key == typeof(CompanyProfile))
                {
                    // The company result is an object array: index 0 is the customer name and
                    // index 1 holds the company models used to build the vendor list.
                    var arrayResult = pair.Value as object[];
                    _orderTransactionCustomerName = arrayResult[0].ToString();
                    _vendorCollection.AddRange(_inquiriesQuotesOrdersService.CreateVendorList(OrderTransaction.TransactionCompanies, (IEnumerable<CompanyProfileModel>)arrayResult[1]));
                }
                else if (pair.Key == typeof(Employee))
                {
                    OrderTransactionSalesPersonName = pair.Value.ToString();
                }
                else if (pair.Key == typeof(PaymentTerm))
                {
                    // The transaction's payment term id is saved before the list is cleared and
                    // written back after the refill, so the stored term is kept.
                    var oldSelection = OrderTransaction.PaymentTermsId;
                    var paymentTermIdValues = pair.Value as IEnumerable<IdValuePair>;
                    _paymentTerms.Clear();

                    foreach (var paymentTerm in paymentTermIdValues.OrderBy(x => x.Value))
                    {
                        _paymentTerms.Add(paymentTerm);
                    }
                    OrderTransaction.PaymentTermsId = oldSelection;
                }
                else if (pair.Key == typeof(SalesDeliveryArea))
                {
                    // Sorted by name and replaced in place; SelectedSalesArea becomes null when
                    // the transaction's area is not among them.
                    var salesAreaIdValues = pair.Value as IEnumerable<IdValuePair>;
                    _salesAreaIdValuePairs.Clear();
                    _salesAreaIdValuePairs.AddRange(salesAreaIdValues.OrderBy(sa => sa.Value));
                    SelectedSalesArea = _salesAreaIdValuePairs.FirstOrDefault(s => s.Id == OrderTransaction.SalesAreaId);
                }
                else if (pair.Key == typeof(TransactionStatus))
                {
                    // Added without clearing, then narrowed to the statuses the user may use at
                    // this facility. SelectedTransactionStatusId is raised so the selector can
                    // match.
                    _transactionStatusesIdValuePairs.AddRange(_transactionStatusManagerBC.GetSecureStatusPrivilegeForCurrentUser((IEnumerable<TransactionStatusIdValuePair>)pair.Value, _facility.Id));
                    OnPropertyChanged(() => SelectedTransactionStatusId);
                }
            }
        }

        /// <summary>
        /// With no structures, or when the facility relation service says they agree with the
        /// transaction for this facility type, the entry with the current id is returned. Otherwise
        /// the matching "differs" entry is returned.
        /// </summary>
        private IdValuePair GetFacility(FacilityTypes type, Guid currentFacilityId, List<IdValuePair> availableFacilities)
        {
            IdValuePair facility = null;
            if (!OrderTransaction.Structures.Any() || !_facilityRelationUpdateService.OrderTransactionsFacilityDiffers(OrderTransaction, type))
            {
                facility = availableFacilities.FirstOrDefault(f => f.Id == currentFacilityId);
            }
            else
            {
                // Takes the current facility's name so the "differs" entry built from that name
                // can be found.
                var currentFacilityName = availableFacilities.FirstOrDefault(f => f.Id == currentFacilityId).Value;
                // Example: current facility "North" with disagreeing structures returns the
                // _differsGuid entry whose text is OTFacility_Differs formatted with "North".
                facility = availableFacilities.FirstOrDefault(f => f.Id == _differsGuid &&
                    f.Value == string.Format(LormeNix.Fusion.Resources.Resource.OTFacility_Differs, currentFacilityName));
            }
            return facility;
        }

        /// <summary>
        /// The sales area is loaded only when the transaction has one; otherwise null is passed and
        /// people are filtered by facility alone.
        /// </summary>
        private void LoadSalesPeople()
        {
            var salesArea = OrderTransaction.SalesAreaId.HasValue
                ? ManagerBCMapper.Instance.GetManagerBC<SalesDeliveryAreaManagerBC, SalesDeliveryArea>().Get(OrderTransaction.SalesAreaId.Value)
                : null;
            // Reset replaces the whole list with the sorted result.
            _salesPeople.Reset(_skilledEmployeeService.GetSalesPersonIdValuePairsByFacility(_facility, salesArea).OrderBy(sp => sp.Value));
        }

        /// <summary>
        /// Example: with three vendors, moving up is allowed for indices 1 and 2, not for 0 or when
        /// nothing is selected.
        /// </summary>
        private bool CanMoveUp()
        {
            return SelectedVendor != null && _vendorCollection.IndexOf(SelectedVendor) > 0;
        }

        /// <summary>
        /// Swaps the selected vendor with its predecessor through the service and re-queries both
        /// commands, since the selected index changed. It marks the screen dirty without saving.
        /// </summary>
        private void MoveUpVendor()
        {
            var currentIndex = _vendorCollection.IndexOf(SelectedVendor);
            if (currentIndex > 0)
            {
                _inquiriesQuotesOrdersService.SwapVendorOrder(_vendorCollection, currentIndex, currentIndex - 1);
                _moveDownVendorCommand.RaiseCanExecuteChanged();
                _moveUpVendorCommand.RaiseCanExecuteChanged();
                HasChanges = true;
            }
        }

        /// <summary>
        /// Example: with three vendors, moving down is allowed for indices 0 and 1, not for 2 or
        /// when nothing is selected.
        /// </summary>
        private bool CanMoveDown()
        {
            return SelectedVendor != null && _vendorCollection.IndexOf(SelectedVendor) < _vendorCollection.Count - 1;
        }

        /// <summary>
        /// Mirrors MoveUpVendor, swapping with the next vendor.
        /// </summary>
        private void MoveDownVendor()
        {
            var currentIndex = _vendorCollection.IndexOf(SelectedVendor);
            if (currentIndex < _vendorCollection.Count - 1)
            {
                _inquiriesQuotesOrdersService.SwapVendorOrder(_vendorCollection, currentIndex, currentIndex + 1);
                _moveDownVendorCommand.RaiseCanExecuteChanged();
                _moveUpVendorCommand.RaiseCanExecuteChanged();
                HasChanges = true;
            }
        }

        /// <summary>
        /// Example: "Alpha" and "Beta" produce four entries: the two facilities plus one
        /// _differsGuid entry per name formatted through OTFacility_Differs. All four are sorted by
        /// display name with IntelligentStringComparer.
        /// </summary>
        private List<IdValuePair> GetAvailableFacilities(IEnumerable<IdValuePair> availableFacilities)
        {
            var differsOption = new List<IdValuePair>();
            foreach (var facility in availableFacilities)
            {
                var name = string.Format(LormeNix.Fusion.Resources.Resource.OTFacility_Differs, facility.Value);
                differsOption.Add(new IdValuePair(_differsGuid, name));
            }
            return availableFacilities.Concat(differsOption).OrderBy(f => f.Value, new IntelligentStringComparer()).ToList();
        }

        /// <summary>
        /// Checks each transaction status's block detail for this facility and stops at the first
        /// one flagged IsWinLoss; no statuses gives false.
        /// </summary>
        private bool CheckTransactionStatusesForWinLoss()
        {
            var hasWinLoss = false;
            foreach (var ts in _transactionStatusManagerBC.GetAllItems())
            {
                var fblockDetail = ManagerBCMapper.Instance.GetManagerBC<TransactionStatusBlockDetailManagerBC, TransactionStatusBlockDetail>().GetTransactionStatusBlockDetail(ts, _facility.Id);
                if (fblockDetail != null && fblockDetail.IsWinLoss)
                {
                    hasWinLoss = true;
                    break;
                }
            }

            return hasWinLoss;
        }

        /// <summary>
        /// Adds every entry of the three facility lists to the combined set; it must run after
        /// those lists are built.
        /// </summary>
        private void GetAllDMSFacilities()
        {
            DesignFacilities.ForEach(facility => AllDesignManufacturingAndShippingFacilities.Add(facility));
            ManufacturingFacilities.ForEach(facility => AllDesignManufacturingAndShippingFacilities.Add(facility));
            ShippingFacilities.ForEach(facility => AllDesignManufacturingAndShippingFacilities.Add(facility));
        }

        /// <summary>
        /// Points the shared name resolver at facility names and then creates the audit context for
        /// the given property path.
        /// </summary>
        private IPropertyAuditContext CreateAuditContextAndResolveFacilityNameDelegate(IAuditableEntity auditableEntity,
            string propertyPath)
        {
            _auditManager.Auditor.AssociateNameResolver.ResolveAssociateNameDelegate = ResolveFacilityName;
            return StaticAuditService.Instance.CreateAuditContext(auditableEntity, propertyPath);
        }

        /// <summary>
        /// Maps the note type to the audited property of the transaction; types other than
        /// overview, delivery and custom return null.
        /// </summary>
        private IPropertyAuditContext CreateNoteAuditContext(ApplicationSelectionListItemType type)
        {
            IPropertyAuditContext auditContext = null;
            switch (type)
            {
                case ApplicationSelectionListItemType.OverviewNote:
                    auditContext = StaticAuditService.Instance.CreateAuditContext(_orderTransaction,
                        "SummaryNoteValue");
                    break;
                case ApplicationSelectionListItemType.DeliveryNote:
                    auditContext = StaticAuditService.Instance.CreateAuditContext(_orderTransaction,
                        "DeliveryNoteValue");
                    break;
                case ApplicationSelectionListItemType.CustomNote:
                    auditContext = StaticAuditService.Instance.CreateAuditContext(_orderTransaction,
                        "CustomNoteValue");
                    break;
            }

            return auditContext;
        }

        // always returns keys of structures that were restricted
        private string SetStructureFacilities(FacilityTypes facilityType, Guid facilityId)
        {
            // Applies a design or shipping facility id to each unrestricted structure, auditing
            // each one. Each audit call receives the last non-empty key returned so far, and the
            // final key is returned to the caller.
            var structurePropertyPath = string.Empty;
            var finalStructureKey = string.Empty;

            // Only the design and shipping types set a property path here, and only those two
            // callers use this method.
            if (facilityType == FacilityTypes.Design)
            {
                structurePropertyPath = "DesignFacilityId";
            }
            else if (facilityType == FacilityTypes.Shipping)
            {
                structurePropertyPath = "ShippingFacilityId";
            }

            foreach (var structure in _orderTransaction.Structures)
            {
                // Restricted structures keep their facility; they are registered with the
                // restriction service for the message shown after the loop.
                if (structure.IsRestricted)
                {
                    RestrictionService.Instance.AddToRestrictedStructures(structure);
                    continue;
                }

                // The facility name resolver is reinstalled per structure before that structure's
                // audit context is created.
                var auditContext = CreateAuditContextAndResolveFacilityNameDelegate(structure,
                    structurePropertyPath);

                if (facilityType == FacilityTypes.Design)
                {
                    structure.DesignFacilityId = facilityId;
                }
                else if (facilityType == FacilityTypes.Shipping)
                {
                    structure.ShippingFacilityId = facilityId;
                }

                var keyEdit = StaticAuditService.Instance.BaseAuditProcedure(auditContext, structure, _auditManager,
                    true, keyEdit: finalStructureKey);
                // An empty key from a structure audit leaves the previous key in place, so the
                // last non-empty key wins.
                if (!string.IsNullOrEmpty(keyEdit))
                    finalStructureKey = keyEdit;
            }
            // Shows the message for every restricted structure registered during the loop.
            RestrictionService.Instance.DisplayRestrictedStructuresMessage();
            return finalStructureKey;
        }
    }
}
