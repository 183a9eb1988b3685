/*
 * Builds or modifies a tract quote from a master project and drives the dialog that edits it. The
 * constructor finds or creates the quote project and chooses the transaction: a fresh one, a copy
 * of a saved source quote, or the source quote itself. It then mirrors every master structure into
 * a model tree of project, transaction, structures and their children. While editing, the user
 * picks customer, sales person and status, and switches structures, items and first-level sets on
 * or off, which keeps each structure's displayed contract price current. Saving validates, then
 * runs CreateQuote or ModifyExistingQuote on a progress-dialog worker; both strip deactivated
 * models and persist structures through SaveStructure, which copies job site, cost, pricing and
 * option data from the matching master structures.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.OperationsCosts;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Admin.UI.Services;
using LormeNix.Admin.UI.Shared;
using LormeNix.Admin.UI.Shared.DedicatedSearch;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessLogic.Formulas;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Model;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Tract;
using LormeNix.Projects.UI.Dialogs.TractReleaseBuilder;
using LormeNix.Projects.UI.Projects;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Tract;
using LormeNix.ProjectManagement.BusinessManagers.Tract.Shared;
using LormeNix.ProjectManagement.Resources;
using Prism.Commands;
using Prism.Events;
using IProgressDialogWindowViewModel = LormeNix.Foundation.UI.Interfaces.IProgressDialogWindowViewModel;
using LormeNix.Common.UI.Services;
using Resource = LormeNix.Fusion.Resources.Resource;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// The tree rooted at _projectTractModels is what the commands, validation and save walk.
    /// Overrides DiscardChanges, Validate and DoSave from SavableBaseViewModel.
    /// </summary>
    public class TractQuoteViewModel : SavableBaseViewModel
    {
        #region Member Variables

        private readonly IProjectsController _controller;
        private readonly ISkilledEmployeeService _skilledEmployeeService;
        private readonly IStructureManagerBC _structureManagerBC;
        private readonly IOrderTransactionManagerBC _orderTransactionManagerBC;
        private readonly IProjectManagerBC _projectManagerBC;
        private readonly IFacilitySchemeManagerBC _facilitySchemeManagerBC;
        private readonly IItemManagerBC _itemManagerBC;
        /// <summary>
        /// Used to look up an existing quote project for the master project and to insert the
        /// TractQuote record after a save.
        /// </summary>
        private readonly ITractQuoteManagerBC _tractQuoteManagerBC;
        private readonly ITaxRateGroupManagerBC _taxRateGroupManagerBC;
        /// <summary>
        /// Saves the project and transaction on the non-requote create path, and syncs the quote
        /// project with the master at the end of the constructor.
        /// </summary>
        private readonly ICommonTractMethods _commonTractMethods;
        private readonly IDeliveryCostCalculatorFactory _deliveryCostCalculatorFactory;

        /// <summary>
        /// Its selection callback is SearchCustomerHandler, and the constructor preselects the
        /// working transaction's customer in it.
        /// </summary>
        private readonly DedicatedSearchLookupViewModel<CompanyProfile> _customerLookUpViewModel;

        /// <summary>
        /// Takes the first person picked in the search and assigns it through SalesPerson, so the
        /// transaction id and the references are updated as well.
        /// </summary>
        private readonly DelegateCommand _searchSalesPersonCommand;

        /// <summary>
        /// Refilled whenever a customer with block details is chosen; a sales person set from
        /// elsewhere is appended when not already listed.
        /// </summary>
        private readonly EnhancedObservableCollection<Employee> _salesPeople;

        /// <summary>
        /// One entry per distinct child-model name across the requoted structures, each starting
        /// checked; stays empty when there is no saved source quote.
        /// </summary>
        private readonly List<FirstLevelSetInformation> _firstLevelSets;

        /// <summary>
        /// Its can-execute test is IsGenerateAllReferencesButtonVisible.
        /// </summary>
        private readonly DelegateCommand _generateAllReferencesCommand;

        private readonly DelegateCommand _closeCommand;

        private readonly DelegateCommand<FirstLevelSetInformation> _addProductCategoriesCommand;

        /// <summary>
        /// Assigned only on the source-quote path from the CanPriceQuote Update privilege; stays
        /// false for a fresh quote.
        /// </summary>
        private readonly bool _isPriceEditable;

        /// <summary>
        /// Created from _workingOT in the constructor and used to copy master pricing and to set
        /// structure prices in RemoveDeactivatedModels; SaveStructure creates its own engine.
        /// </summary>
        private readonly IPricingEngine _pricingEngine;

        /// <summary>
        /// The transaction edited and saved: a copy of the source quote when CreateNewOT is set,
        /// the source quote itself when it is not, or a new transaction when there is no saved
        /// source.
        /// </summary>
        private readonly OrderTransaction _workingOT;

        /// <summary>
        /// Maps the source quote's project id to the working project id; it is passed to GetCopy
        /// and to SaveCopyOfOrderTransaction.
        /// </summary>
        private readonly Dictionary<Guid, Guid> _mappedIds;

        private readonly IEventAggregator _eventAggregator;
        private readonly ICommonDialogService _commonDialogService;
        private readonly ITractUnitOfWork _tractUnitOfWork;
        private readonly ITractService _tractService;

        /// <summary>
        /// Null unless a source quote with a DatabaseId was passed in, which is what IsRequote
        /// tests.
        /// </summary>
        private readonly OrderTransaction _sourceQuoteCopy;

        /// <summary>
        /// Either a clone of the existing quote project for this master, or a new project in the
        /// master's facility.
        /// </summary>
        private readonly Project _workingProject;

        /// <summary>
        /// One quote structure per master structure, added in the constructor.
        /// RemoveDeactivatedModels drops the switched-off ones, and the non-requote create path
        /// saves what remains.
        /// </summary>
        private readonly List<Structure> _structures;
        /// <summary>
        /// Parent set ids of items hidden by unchecking a first-level set; re-checking removes the
        /// ids again, and RemoveDeactivatedModels deletes the listed sets from active structures.
        /// </summary>
        private readonly List<Guid> _groupSetIdsToDelete;

        private readonly Project _masterProject;

        /// <summary>
        /// Holds only the single ProjectTractModel; its transaction model sits below it, with the
        /// structure models below that.
        /// </summary>
        private readonly ObservableCollection<BaseTractModel> _projectTractModels;

        private readonly SystemSettings _systemSettings;

        /// <summary>
        /// Marked as having a quote project and updated after a save that leaves the transaction
        /// with a DatabaseId.
        /// </summary>
        private readonly TractContext _tractContext;

        /// <summary>
        /// Broken rules gathered by the save worker; DoSave turns them into its ResultInfo.
        /// </summary>
        private readonly List<BrokenRule> _rules;

        /// <summary>
        /// Pairs each requoted structure model with each of its original children, so
        /// ManageProductCategories can put back children it removed earlier.
        /// </summary>
        private readonly List<KeyValuePair<StructureTractModel, BaseTractModel>> _originalStructureAndChildrenModels;

        private readonly IAdminSyncManager _syncManager;

        private Contact _selectedContact;
        /// <summary>
        /// Last customer chosen in the lookup; passed to SaveOT on the non-requote create path.
        /// </summary>
        private CompanyProfile _customer;
        private Employee _salesPerson;
        /// <summary>
        /// Selected status: the settings default, else the first active status, else the source
        /// quote's status; written back to settings on save.
        /// </summary>
        private TransactionStatusBlockDetail _statusDetail;
        private IEnumerable<TransactionStatusBlockDetail> _transactionStatuses;
        private CompanyProfileBlockRelation _companyProfileBlockRelation;
        /// <summary>
        /// The single transaction model under the project model; SelectDeselectAll and
        /// ManageProductCategories iterate its children.
        /// </summary>
        private OrderTransactionTractModel _oTModel;

        #endregion

        #region Constructor

        /// <summary>
        /// Order matters here. The status must be chosen before CreateNewTransaction, which reads
        /// _statusDetail. The working project must exist before the transaction, and the pricing
        /// engine before the structure loop, which uses it to copy master pricing.
        /// </summary>
        public TractQuoteViewModel(
            IProjectsController controller,
            Project masterProject,
            IBusinessOrganizationConfigurationService businessOrganizationConfigurationService,
            IAdminSyncManager syncManager,
            ICreateNewAndEditCompanyCommandsContainer createNewAndEditCommandContainer,
            SavableViewModelDependencies savableViewModelDependencies,
            DedicatedSearchLookupViewModel<CompanyProfile> customerLookUpViewModel,
            DedicatedSearchService dedicatedSearchService,
            OrderTransaction sourceQuoteCopy, 
            IEventAggregator eventAggregator,
            TractContext tractContext,
            ICommonDialogService commonDialogService, 
            bool createNewOT, 
            ITractUnitOfWork tractUnitOfWork,
            ITractService tractService,
            ISkilledEmployeeService skilledEmployeeService,
            SystemSettings systemSettings,
            ITransactionStatusBlockDetailManagerBC tsmbc,
            IProjectManagerBC projectManagerBC,
            IOrderTransactionManagerBC orderTransactionManagerBC,
            IStructureManagerBC structureManagerBC,
            INumberingSystemManagerBC nsmbc,
            IFacilitySchemeManagerBC facilitySchemeManagerBC,
            IItemManagerBC itemManagerBC,
            ITractQuoteManagerBC tractQuoteManagerBC,
            ITaxRateGroupManagerBC taxRateGroupManagerBC,
            ICommonTractMethods commonTractMethods,
            IDeliveryCostCalculatorFactory deliveryCostCalculatorFactory) :
            base(savableViewModelDependencies)
        {
            _salesPeople = new EnhancedObservableCollection<Employee>();
            _mappedIds = new Dictionary<Guid, Guid>();
            _firstLevelSets = new List<FirstLevelSetInformation>();
            _structures = new List<Structure>();
            _groupSetIdsToDelete = new List<Guid>();
            _projectTractModels = new ObservableCollection<BaseTractModel>();
            _rules = new List<BrokenRule>();
            _originalStructureAndChildrenModels = new List<KeyValuePair<StructureTractModel, BaseTractModel>>();
            SelectedTractModels = new ObservableCollection<BaseTractModel>();

            _controller = controller;
            _masterProject = masterProject;
            _syncManager = syncManager;
            _customerLookUpViewModel = customerLookUpViewModel;
            _eventAggregator = eventAggregator;
            _tractContext = tractContext;
            _commonDialogService = commonDialogService;
            CreateNewOT = createNewOT;
            _tractUnitOfWork = tractUnitOfWork;
            _tractService = tractService;
            _skilledEmployeeService = skilledEmployeeService;

            _generateAllReferencesCommand = new DelegateCommand(GenerateAllReferences, 
                () => IsGenerateAllReferencesButtonVisible);

            // CompanyCommands is assigned first because the Organization assignment further down
            // writes through it.
            _customerLookUpViewModel.CompanyCommands = createNewAndEditCommandContainer;
            _searchSalesPersonCommand = new DelegateCommand(
                () => dedicatedSearchService.SearchSalesPersons(x => SalesPerson = x.FirstOrDefault()));
            _closeCommand = new DelegateCommand(CloseDialog);
            _addProductCategoriesCommand = new DelegateCommand<FirstLevelSetInformation>(ManageProductCategories);
            SelectDeselectAllCommand = new DelegateCommand<bool?>(SelectDeselectAll);
            ToggleIsActivatedCommand = new DelegateCommand<bool?>(ToggleIsActivated);

            _customerLookUpViewModel.CompanyCommands.Organization = masterProject.Facility;
            // The customer search is limited by the master facility's configuration block, and its
            // results are handed to SearchCustomerHandler.
            var searchQuery = new DedicatedSearchQuery(
                    DedicatedSearchType.Company, 
                    Resource.DedicatedSearch_ListOfCompanies);
            searchQuery.AddConfigurationBlockCriteria(masterProject.Facility);
            _customerLookUpViewModel.SetQuery(searchQuery, SearchCustomerHandler);

            _systemSettings = systemSettings;
            _projectManagerBC = projectManagerBC;
            _orderTransactionManagerBC = orderTransactionManagerBC;
            _structureManagerBC = structureManagerBC;
            _facilitySchemeManagerBC = facilitySchemeManagerBC;
            _itemManagerBC = itemManagerBC;
            _tractQuoteManagerBC = tractQuoteManagerBC;
            _taxRateGroupManagerBC = taxRateGroupManagerBC;
            _commonTractMethods = commonTractMethods;
            _deliveryCostCalculatorFactory = deliveryCostCalculatorFactory;

            var transactionStatusComparer = new TransactionStatusSorter();
            // Only active initial statuses inheritable by the master facility are offered, ordered
            // by TransactionStatusSorter.
            TransactionStatuses = tsmbc.GetInheritableInitialTransactionStatuses(_masterProject.Facility)
                .Where(x => x.IsActive)
                .OrderBy(x => x, transactionStatusComparer);

            foreach (var transactionStatus in _transactionStatuses)
            {
                // A status is marked secure for the current user only when their dynamic privilege
                // on it in the master facility includes Update.
                var permissionResult = SecurityAPI.Instance.GetDynamicPermissionPrivilege(transactionStatus.Id, _masterProject.FacilityId);
                transactionStatus.IsStatusSecureForCurrentUser = permissionResult.HasFlag(Privilege.Update);
            }

            // First throws when no active status is left, so at least one must exist for the
            // dialog to open.
            _statusDetail = _transactionStatuses
                                .FirstOrDefault(x => x?.TransactionStatusId == _systemSettings.DefaultTractQuoteSelectionListItemId)
                            ?? _transactionStatuses
                                .First();
            
            foreach (var tran in _masterProject.GetOrderTransactions().Cast<OrderTransaction>())
            {
                // Each master transaction is realized before its Structures are read in the loop
                // below.
                _orderTransactionManagerBC.RealizeShallowLoadedOrderTransaction(tran);
            }

            var applicableFacilities = new List<Facility>();
            var available = businessOrganizationConfigurationService.GetFacilities(ApplicationModel.OperatingCompany);
            foreach (var fac in available)
            {
                // Each facility is refreshed before its Active, ProductType and privilege values
                // are tested.
                _syncManager.AdminRefreshEntityEx(fac, true, new []{ typeof(Facility) }, null);
                // A facility qualifies when it is active, has the Truss product flag and the
                // user's CanCreateQuote privilege includes the Read bit. For example, Read|Update
                // masked with Read is non-zero, so the facility is kept.
                var isApplicableFacility = fac.Active == ActiveStatus.Active
                                           && fac.ProductType.HasFlag(FacilityTypes.Truss)
                                           && 0 != ((int)ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.CanCreateQuote, fac) & (int)Privilege.Read);

                if(isApplicableFacility) applicableFacilities.Add(fac);
            }

            // An unsaved master has no DatabaseId, so no existing quote project is looked up and a
            // new one is created.
            var existingTractQuoteMasterProjectId = _masterProject.DatabaseId != null ? 
                tractQuoteManagerBC.GetTractQuoteProjectByMasterProjectId(_masterProject.DatabaseId.Value) : 
                null;

            if (existingTractQuoteMasterProjectId != null)
            {
                // The stored quote project is loaded by its id, cloned, and given the master's
                // SiteDbId.
                _workingProject = (Project)_projectManagerBC.Get(Guid.Empty, existingTractQuoteMasterProjectId).Clone();
                _workingProject.SiteDbId = _masterProject.SiteDbId;
            }
            else
            {
                _workingProject = _projectManagerBC.CreateNewProject(_masterProject.Facility);
            }
            
            var projectModel = new ProjectTractModel(_workingProject, nsmbc);
            _projectTractModels.Add(projectModel);
            
            // The requote path needs a saved source; a source without a DatabaseId falls through
            // to a new transaction.
            if (sourceQuoteCopy != null && sourceQuoteCopy.DatabaseId != null)
            {
                _sourceQuoteCopy = sourceQuoteCopy;
                _mappedIds.Add(sourceQuoteCopy.ProjectId, _workingProject.Id);

                // With CreateNewOT the source is copied with all data, and its ids are remapped
                // through _mappedIds; otherwise the source quote itself is edited.
                _workingOT = CreateNewOT ? _sourceQuoteCopy.GetCopy(ProjectCopySettings.CopyAll, _mappedIds) : _sourceQuoteCopy;
                // Round-tripping through the short-date string keeps only the date part, so a copy
                // made mid-afternoon gets midnight of the same day.
                _workingOT.CreatedDate = Convert.ToDateTime(DateTime.Now.ToShortDateString());
                // Unlocked so that structure prices can be changed while the quote is edited and
                // saved.
                _workingOT.SetPriceLock(false);

                // The source quote's status replaces the default when it is among the active
                // statuses.
                _statusDetail = _transactionStatuses.FirstOrDefault(x => x.TransactionStatusId == _sourceQuoteCopy.TransactionStatusesId) ?? _statusDetail;
                _pricingEngine = PricingEngineFactory.Create(_workingOT);

                // Price editing is allowed only when the CanPriceQuote privilege in the working
                // project's facility includes Update.
                var userPrivilege = ProjectsController.GetCurrentUserPrivilege(
                    ProjectManagementPermission.CanPriceQuote, _workingProject.Facility);
                _isPriceEditable = userPrivilege.HasFlag(Privilege.Update);
            }
            else
            {
                // A fresh transaction takes the customer of the master's first transaction; First
                // throws when the master has none.
                _workingOT = CreateNewTransaction(applicableFacilities,
                    _masterProject.OrderTransactions.First().CustomerId);

                _pricingEngine = PricingEngineFactory.Create(_workingOT);
            }

            _customerLookUpViewModel.SelectRow(_workingOT.CustomerId);

            // The transaction model is created with the chosen status and placed under the project
            // model.
            _oTModel = new OrderTransactionTractModel(_workingOT, _workingProject, _statusDetail);
            projectModel.ChildModels.Add(_oTModel);

            foreach (var tran in _masterProject.OrderTransactions.Cast<OrderTransaction>())
            {
                foreach (var masterStructure in tran.Structures)
                {
                    Structure quoteStructure;
                    StructureTractModel structureModel;
                    // On a requote, the structure already in the transaction whose
                    // QuoteStructureDbId points back to this master structure is reused.
                    if (_sourceQuoteCopy?.DatabaseId != null)
                    {
                        quoteStructure = _workingOT.GetStructures().FirstOrDefault(x => x.QuoteStructureDbId == masterStructure.DatabaseId);
                        if (quoteStructure != null)
                        {
                            // Existing quote structures get a model built against the source quote
                            // and pricing engine, and each child is recorded so first-level sets
                            // can be hidden and restored.
                            structureModel = new StructureTractModel(quoteStructure, _workingOT, _workingProject, _sourceQuoteCopy, _pricingEngine, nsmbc);
                            foreach (var childModel in structureModel.ChildModels)
                            {
                                _originalStructureAndChildrenModels.Add(new KeyValuePair<StructureTractModel, BaseTractModel>(structureModel, childModel));
                                // Set names are deduplicated by name, so two structures with a
                                // child named the same give one checkbox.
                                if (!_firstLevelSets.Any(x => x.Name == childModel.Name))
                                {
                                    _firstLevelSets.Add(new FirstLevelSetInformation(childModel.Name, true));
                                }
                            }
                        }
                        else
                        {
                            // A master structure not yet in the requote gets a new quote structure
                            // with the master's pricing. It is shown deactivated and flagged
                            // IsNewToQuote, so it is saved only if the user switches it on.
                            quoteStructure = CreateNewStructure(masterStructure, _workingOT);
                            _pricingEngine.CopyPricingFields(_workingOT, quoteStructure, masterStructure);
                            structureModel = new StructureTractModel(quoteStructure, _workingOT, _workingProject, nsmbc)
                            {
                                DisplayedContractPrice = quoteStructure.Pricing.GetContractPrice(quoteStructure),
                                IsNewToQuote = true,
                                IsActivated = false
                            };
                        }
                    }
                    else
                    {
                        // On a fresh quote every master structure gets a new quote structure, with
                        // the model's default state.
                        quoteStructure = CreateNewStructure(masterStructure, _workingOT);
                        structureModel = new StructureTractModel(quoteStructure, _workingOT, _workingProject, nsmbc);
                    }

                    // The plan name shown comes from the master transaction that owns the
                    // structure.
                    structureModel.PlanName = tran.PlanName;

                    _structures.Add(quoteStructure);
                    _oTModel.ChildModels.Add(structureModel);
                }
            }
            // Runs after every structure is mirrored, bringing the quote project in line with the
            // master.
            _commonTractMethods.SyncQuoteProjectWithMasterProject(_workingProject, masterProject);
        }
        #endregion
        #region Properties

        public ICommand GenerateAllReferencesCommand => _generateAllReferencesCommand;

        public ICommand SearchSalesPersonCommand => _searchSalesPersonCommand;

        public ICommand AddProductCategoriesCommand => _addProductCategoriesCommand;

        public ICommand CloseCommand => _closeCommand;

        public ICommand SelectDeselectAllCommand { get; }

        public ICommand ToggleIsActivatedCommand { get; }

        /// <summary>
        /// ToggleIsActivated acts only on the item and structure models currently in this
        /// collection.
        /// </summary>
        public IReadOnlyCollection<BaseTractModel> SelectedTractModels { get; }

        public EnhancedObservableCollection<Employee> SalesPeople => _salesPeople;

        public bool IsGenerateAllReferencesButtonVisible
        {
            // True when at least one reference model anywhere in the tree can generate its
            // reference right now.
            get { return _projectTractModels.TraverseDepthFirst(x => x.ChildModels).OfType<TractReferenceModel>().Any(x => x.GenerateReferenceCommand.CanExecute()); }
        }

        public TransactionStatusBlockDetail SelectedTransactionStatus
        {
            get
            {
                return _statusDetail;
            }
            set
            {
                // Status is pushed to the transaction models only when Set reports a change, and
                // the visibility of Generate All is then re-notified, since reference generation
                // can depend on the status.
                if (Set(ref _statusDetail, value))
                {
                    // Walks one level below each project model, which is where the transaction
                    // models sit in this tree.
                    foreach (var otModel in _projectTractModels.SelectMany(x => x.ChildModels).OfType<OrderTransactionTractModel>())
                    {
                        otModel.StatusDetail = _statusDetail;
                    }
                    OnPropertyChanged(() => IsGenerateAllReferencesButtonVisible);
                }
            }
        }

        public Employee SalesPerson
        {
            get
            {
                return _salesPerson;
            }
            set
            {
                if (SetObject(ref _salesPerson, value))
                {
                    // Clearing the sales person stores Guid.Empty, which Validate then reports as
                    // a missing required field.
                    _workingOT.SalesPersonId = _salesPerson?.Id ?? Guid.Empty;
                    if (_salesPerson != null && !_salesPeople.Contains(_salesPerson))
                    {
                        _salesPeople.Add(_salesPerson);
                    }

                    // Transaction models are found anywhere in the tree, and their references are
                    // regenerated here.
                    foreach (var otModel in _projectTractModels.TraverseDepthFirst(x => x.ChildModels).OfType<OrderTransactionTractModel>())
                    {
                        otModel.StatusDetail = _statusDetail;
                        otModel.RegenerateReferenceAfterPropertyChange(ApplicationSelectionListItemType.OrderQuoteSalesPerson);
                        // The foreach casts each child, so every child of a transaction model must
                        // be a StructureTractModel.
                        foreach (StructureTractModel structureModel in otModel.ChildModels)
                        {
                            structureModel.RegenerateReferenceAfterPropertyChange(ApplicationSelectionListItemType.OrderQuoteSalesPerson);
                        }
                    }
                }
            }
        }

        public IEnumerable<TransactionStatusBlockDetail> TransactionStatuses
        {
            get
            {
                return _transactionStatuses;
            }

            private set
            {
                SetObject(ref _transactionStatuses, value);
            }
        }

        public DedicatedSearchLookupViewModel<CompanyProfile> CustomerLookUpViewModel => _customerLookUpViewModel;

        public OrderTransaction WorkingOrderTransaction => _workingOT;

        public IEnumerable<BaseTractModel> ProjectModels => _projectTractModels;

        public bool IsPriceEditable => _isPriceEditable;

        /// <summary>
        /// True only when a saved source quote was passed in, since _sourceQuoteCopy is assigned
        /// only then.
        /// </summary>
        public bool IsRequote => _sourceQuoteCopy != null;

        /// <summary>
        /// Sorted by name on every read; the list itself keeps insertion order.
        /// </summary>
        public IEnumerable<FirstLevelSetInformation> FirstLevelSets => _firstLevelSets.OrderBy(x => x.Name);

        public bool CreateNewOT { get; }
        /// <summary>
        /// Reads and writes the working transaction's name directly, with no change notification.
        /// </summary>
        public string TransactionName { get { return _workingOT.Name; } set { _workingOT.Name = value; } }

        #endregion

        #region Public Methods

        public override void DiscardChanges()
        {
            // The base discard runs first; each reference model anywhere in the tree then releases
            // the number it reserved.
            base.DiscardChanges();

            // We need to cancel the Numbering System. This happens when a user hits cancel on the tract dialog.
            foreach (var refModel in _projectTractModels.TraverseDepthFirst(x => x.ChildModels).OfType<TractReferenceModel>())
            {
                refModel.CancelReferenceNumber();
            }
        }

        #endregion

        #region Save

        public override IList<BrokenRule> Validate()
        {
            // Starts from the base class rules and adds required-field, reference and
            // duplicate-structure checks.
            var rules = base.Validate();

            var invalidReferences = new List<string>();
            var missingReferences = new List<string>();

            if (_workingOT.CustomerId == Guid.Empty)
            {
                rules.Add(new BrokenRule(BrokenRuleKeys.FormatFieldIsRequired, new[] { Resource.OrderTransactionField_Customer }));
            }
            if (_workingOT.SalesPersonId == Guid.Empty)
            {
                rules.Add(new BrokenRule(BrokenRuleKeys.FormatFieldIsRequired, new[] { Resource.OrderTransactionField_SalesPerson }));
            }

            // Every transaction entity in the tree is checked. A non-empty reference must be
            // unique within the numbering system of its status, and one whose status is not among
            // the offered statuses skips the uniqueness test.
            foreach (var transaction in _projectTractModels.TraverseDepthFirst(x => x.ChildModels).OfType<OrderTransactionTractModel>().Select(x => (OrderTransaction)x.Entity))
            {
                if (!string.IsNullOrEmpty(transaction.Reference))
                {
                    var status = _transactionStatuses.FirstOrDefault(ts => ts.TransactionStatusId == transaction.TransactionStatusesId);

                    if (status != null 
                        && !NumberingSystemManagerBC.IsReferenceUnique(
                            status.NumberingSystem, transaction.Reference, transaction.DatabaseId,
                            transaction.ProjectId, transaction.Id,
                            null, status.TransactionStatusId))
                    {
                        invalidReferences.Add(transaction.Reference);
                    }
                }
                else
                {
                    // Empty references are gathered here; a non-empty list is what adds the
                    // must-have-values rule.
                    missingReferences.Add(transaction.Reference);
                }
            }

            if (invalidReferences.Any())
            {
                rules.Add(new BrokenRule("Validation_AllReferenceNumbersMustBeUnique", invalidReferences));
            }
            if (missingReferences.Any())
            {
                rules.Add(new BrokenRule("Validation_AllReferenceNumbersMustHaveValues", missingReferences));
            }

            // Duplicate structure references are checked only when no other rule has fired. For
            // example, structures referenced A, A and B report A once.
            if (!rules.Any())
            {
                var duplicateStructureReferences = 
                    _projectTractModels.TraverseDepthFirst(x => x.ChildModels)
                    .OfType<StructureTractModel>()
                    .GroupBy(x => ((Structure)x.Entity).Reference)
                    .Where(x => x.Count() > 1)
                    .Select(x => x.Key);

                if (duplicateStructureReferences.Any())
                {
                    rules.Add(new BrokenRule("Structure_Reference_Unique", duplicateStructureReferences));
                }
            }

            return rules;
        }

        protected override ResultInfo DoSave()
        {
            // The wait cursor is cleared at the end of the method, after the modal progress dialog
            // has closed.
            Mouse.OverrideCursor = Cursors.Wait;

            // The dialog title is the title resource with the transaction reference appended;
            // string.Format gets no arguments here.
            var args = new ProgressDialogWindowViewModelInitArgs(string.Format(
                Resource.CreateTractQuote_DialogTitle + _workingOT.Reference),
                    Resource.CreateTractQuote_DialogInfo, true);
            IProgressDialogWindowViewModel progressDialog;

            // A new quote or a requote copy runs CreateQuote; editing the source quote in place
            // runs ModifyExistingQuote.
            if (CreateNewOT)
                progressDialog = _commonDialogService.CreateProgressDialog(args, CreateQuote);
            else
                progressDialog = _commonDialogService.CreateProgressDialog(args, ModifyExistingQuote);

            // The worker is started before ShowDialog, so the save runs while the modal dialog
            // blocks this method until it is closed.
            progressDialog.BackgroundWorker.RunWorkerAsync();
            progressDialog.View.ShowDialog();

            // A DatabaseId on the transaction means it was stored, so listeners are notified and
            // the tract context is marked as having a quote project.
            if (_workingOT.DatabaseId != null)
            {
                _eventAggregator.GetEvent<DataChangedEvent>().Publish(
                    new DataChangedEventArgs(this, _workingOT, _controller.ShellId));
                
                // Disable User from saving when after we published the event be we update the tract context. 
                _tractContext.QuoteProjectExist = true;
                _tractContext.Update(_tractContext.IsTractMaster, false);
            }

            // The chosen status is saved as the next default whether or not the save produced
            // rules.
            _systemSettings.DefaultTractQuoteSelectionListItemId = _statusDetail.TransactionStatusId;
            Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<SystemSettingsManagerBC, SystemSettings>().Update(_systemSettings);

            // Rules gathered by the worker become the returned result; with none the save is
            // reported valid.
            var results = _rules.Any() ? 
                new ResultInfo(_rules) : ResultInfo.ValidResult;

            Mouse.OverrideCursor = null;

            return results;
        }

        /// <summary>
        /// Finds the structure model that owns an item model by matching the item's StructureId.
        /// Returns null when the entity is not an Item or no match is found.
        /// </summary>
        public StructureTractModel GetStructureTractModelForItemQuoteModel(ItemQuoteModel itemQuoteModel)
        {
            StructureTractModel result = null;
            BaseEntity entity = itemQuoteModel.Entity;

            if (entity is Item item)
                foreach (var projectModel in ProjectModels)
                    foreach (var structureModel in projectModel.ChildModels)
                    {
                        result = structureModel.ChildModels.FirstOrDefault(x => x.Entity.Id == item.StructureId) 
                            as StructureTractModel;

                        if (result != null)
                            return result;
                    }
                        
            return result;
        }

        /// <summary>
        /// Runs on the progress worker when the source quote is edited in place. Only structures
        /// that are new to the quote are saved, because the others already belong to the
        /// transaction; the transaction is then updated.
        /// </summary>
        private void ModifyExistingQuote(object sender, DoWorkEventArgs e)
        {
            var projectModel = _projectTractModels.First(x => x.Entity.Id == _workingProject.Id);
            RemoveDeactivatedModels(projectModel);
            _rules.AddRange(SaveStructure(GetNewlyActivatedStructures(projectModel), _workingProject, _workingOT));
            Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Update(_workingOT);
        }

        /// <summary>
        /// Runs on the progress worker for a fresh quote or a requote copy. It saves or updates the
        /// project, then the transaction and its structures, and finally records a TractQuote.
        /// </summary>
        private void CreateQuote(object sender, DoWorkEventArgs e)
        {
            // I don't know why there is a rule here, but always clear it out otherwise duplicates show up in the Results Dialog.
            _rules.Clear();
            var projectModel = _projectTractModels.First(x => x.Entity.Id == _workingProject.Id);
            RemoveDeactivatedModels(projectModel);
            
            // A project without a DatabaseId is new and goes through SaveProject; otherwise it is
            // updated.
            if (!_workingProject.DatabaseId.HasValue)
            {
                _rules.AddRange(_commonTractMethods.SaveProject(_workingProject));
            }
            else
            {
                _rules.AddRange(_projectManagerBC.Update(_workingProject));
            }

            if (IsRequote)
            {
                // On a requote the copy takes its rate groups, wastage schemes and bury-discount
                // flag from the master's first transaction before it is saved with pricing.
                var masterQuote = _masterProject.OrderTransactions.First();
                _workingOT.ProjectDbId = _workingProject.DatabaseId.Value;
                _workingOT.TaxRateGroupId = masterQuote.TaxRateGroupId;
                _workingOT.DiscountRateGroupId = masterQuote.DiscountRateGroupId;
                _workingOT.MarkupRateGroupId = masterQuote.MarkupRateGroupId;
                _workingOT.QuantityRoundingWastageSchemeId = masterQuote.QuantityRoundingWastageSchemeId;
                _workingOT.IsDiscountBuried = masterQuote.IsDiscountBuried;
                _workingOT.CostWastageSchemeId = masterQuote.CostWastageSchemeId;
                _workingOT.LengthRoundingWastageSchemeId = masterQuote.LengthRoundingWastageSchemeId;
                
                _rules.AddRange(_orderTransactionManagerBC.SaveCopyOfOrderTransaction(
                    _workingOT, _workingProject, _sourceQuoteCopy, _mappedIds, includePricing:true));

                // Only structures switched on that were new to the quote are saved, since the
                // copied transaction already carries the existing ones.
                _rules.AddRange(SaveStructure(
                    GetNewlyActivatedStructures(projectModel), _workingProject, _workingOT));
            }
            else
            {
                // A fresh quote saves the transaction with the chosen customer, sales person and
                // status, then saves every structure still in _structures.
                _rules.AddRange(_commonTractMethods.SaveOT(_workingOT, _workingProject, _customer, _salesPerson, _statusDetail, _masterProject));
                _rules.AddRange(SaveStructure(_structures, _workingProject, _workingOT));
            }

            if (_workingOT.DatabaseId != null)
            {
                var tractQuote = new TractQuote
                {
                    IsCurrent = !_workingProject.OrderTransactions.Any(),
                    TransactionsId = (long)_workingOT.DatabaseId
                };

                _rules.AddRange(_tractQuoteManagerBC.Insert(tractQuote));
            }
        }

        #region Events
        
        /// <summary>
        /// Handles a customer chosen in the lookup: only the first selection is used, and an empty
        /// selection changes nothing.
        /// </summary>
        private void SearchCustomerHandler(IEnumerable<CompanyProfile> selectedCustomers)
        {
            var companyProfileBlockRelationBC = Infrastructure.ManagerBC.ManagerBCMapper.Instance
                .GetManagerBC<CompanyProfileBlockRelationManagerBC, CompanyProfileBlockRelation>();
            var contactBC =
                Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<ContactManagerBC, Contact>();

            _customer = selectedCustomers.FirstOrDefault();

            if (_customer != null)
            {
                _workingOT.CustomerId = _customer.Id;

                _companyProfileBlockRelation =
                    companyProfileBlockRelationBC.GetCompanyProfileBlockRelation(_customer, _workingProject.Facility);

                // Everything below runs only when the customer has block details for the working
                // project's facility.
                if (null != _companyProfileBlockRelation?.CompanyProfileBlockDetails)
                {
                    // Update tax on delivery
                    _workingOT.DeliveryCostCalculation.IsTaxOnDelivery = _companyProfileBlockRelation.CompanyProfileBlockDetails.HasTaxOnDelivery;

                    // Update buryDiscount
                    _workingOT.IsDiscountBuried = _companyProfileBlockRelation.CompanyProfileBlockDetails.BuryDiscount;

                    foreach (var otModel in _projectTractModels.TraverseDepthFirst(x => x.ChildModels).OfType<OrderTransactionTractModel>())
                    {
                        otModel.StatusDetail = _statusDetail;
                        otModel.RegenerateReferenceAfterPropertyChange(ApplicationSelectionListItemType.OrderQuoteCustomer);
                        foreach (StructureTractModel structureModel in otModel.ChildModels)
                        {
                            structureModel.RegenerateReferenceAfterPropertyChange(ApplicationSelectionListItemType.OrderQuoteCustomer);
                        }
                    }
                    // Main contact for the customer's block details; the customer is already known
                    // to be non-null here.
                    _selectedContact = _customer != null ? 
                        CompanyProfileBlockDetailsManagerBC.GetMainContact(_customer, _companyProfileBlockRelation?.CompanyProfileBlockDetails) : null;

                    // Sales people are limited to the working facility and the customer's sales
                    // delivery area, and sorted by full name.
                    _salesPeople.Reset(_skilledEmployeeService
                        .GetSalesPersonsByFacility(_workingProject.Facility, 
                            _companyProfileBlockRelation?.CompanyProfileBlockDetails?.SalesDeliveryArea)
                        .OrderBy(em => em.FullName));

                    // Without a source quote the null customer id differs from the new one, so the
                    // block's sales person is used, falling back to the profile lookup. The
                    // source's sales person is kept only when the customer is unchanged.
                    var salesPersonToUseId =
                        _sourceQuoteCopy?.CustomerId != _customer.Id ?
                                        _companyProfileBlockRelation?.CompanyProfileBlockDetails?.SalesPerson?.Id ?? companyProfileBlockRelationBC.GetSalesPersonByCompanyProfile(_customer.Id)
                                        : _sourceQuoteCopy?.SalesPersonId;
                    // Assigning through SalesPerson updates the transaction id, the list and the
                    // references as well.
                    if (salesPersonToUseId != null)
                        SalesPerson = Infrastructure.ManagerBC.ManagerBCMapper.Instance
                            .GetManagerBC<EmployeeManagerBC, Employee>().Get((Guid)salesPersonToUseId);
                }
            }
        }
        
        private void GenerateAllReferences()
        {
            // The tree is walked once; each reference model that can generate at that moment does
            // so.
            foreach (var refModel in 
                _projectTractModels.TraverseDepthFirst(x => x.ChildModels).OfType<TractReferenceModel>().Where(x => x.GenerateReferenceCommand.CanExecute()))
            {
                refModel.GenerateReferenceCommand.Execute();
            }
        }

        /// <summary>
        /// The argument is the current state, and the toggle goes to its opposite; a null argument
        /// does nothing.
        /// </summary>
        private void ToggleIsActivated(bool? isActivated)
        {
            if (isActivated.HasValue)
            {
                var toggleValue = !isActivated.Value;

                foreach (var itemModel in SelectedTractModels.OfType<ItemQuoteModel>())
                {
                    var structureModel = GetStructureTractModelForItemQuoteModel(itemModel);
                    // Switching an item on switches its structure on first, so the item's price is
                    // added to an active structure.
                    if (toggleValue)
                        structureModel.IsActivated = toggleValue;

                    ToggleItemIsActivated(structureModel, itemModel, toggleValue);
                }

                // Selected structure models then toggle themselves and all their items.
                foreach (var structureModel in SelectedTractModels.OfType<StructureTractModel>())
                {
                    ToggleStructureIsActivated(structureModel, toggleValue);
                }
            }
        }

        /// <summary>
        /// When the structure's state changes, resets the displayed price to 0 and rebuilds it from
        /// the items that get switched on; a structure without items keeps its price.
        /// </summary>
        private void ToggleStructureIsActivated(StructureTractModel structure, bool isActivated)
        {
            // Only a real state change with children resets the price. For example, an active
            // structure showing 300 that is switched off drops to 0, and its items then subtract
            // nothing because the structure is already inactive.
            if (structure.IsActivated != isActivated && structure.ChildModels.Any())
                structure.DisplayedContractPrice = 0;
            structure.IsActivated = isActivated;

            foreach (var item in structure.ChildModels.OfType<ItemQuoteModel>())
            {
                ToggleItemIsActivated(structure, item, isActivated);
            }
        }

        /// <summary>
        /// An item's share of the displayed price is OriginalSellPrice times (AdjustPercentage +
        /// 1). For example, 200 with 0.1 adds 220; a call that does not change the state leaves the
        /// price alone.
        /// </summary>
        private void ToggleItemIsActivated(StructureTractModel structure, ItemQuoteModel item, bool isActivated)
        {
            if (item.IsActivated != isActivated)
            {
                item.IsActivated = isActivated;

                if (isActivated)
                    structure.DisplayedContractPrice += item.OriginalSellPrice * (item.AdjustPercentage + 1);
                else
                {
                    // Turning an item off inside an inactive structure subtracts nothing, because
                    // that structure's price is already reset.
                    if (structure.IsActivated)
                    {
                        structure.DisplayedContractPrice -= item.OriginalSellPrice * (item.AdjustPercentage + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike ToggleIsActivated, the argument is the target state, applied to every structure
        /// under the transaction model.
        /// </summary>
        private void SelectDeselectAll(bool? isActivated)
        {
            if (isActivated.HasValue)
            {
                var doActivate = isActivated.Value;

                foreach (var structure in _oTModel.ChildModels.OfType<StructureTractModel>())
                {
                    ToggleStructureIsActivated(structure, doActivate);
                }
            }
        }

        #endregion

        #region Saving

        private OrderTransaction CreateNewTransaction(IEnumerable<Facility> activeAccessibleFacilities, Guid customerId)
        {
            // The transaction is created without a status here; the chosen status id is set at the
            // end.
            var orderTransaction = (OrderTransaction)_orderTransactionManagerBC.CreateEntity(_workingProject,
                null, // will use status provided in new transaction 
                activeAccessibleFacilities);

            // Null when the facility has no default XML scheme.
            orderTransaction.ProductScheme = CreateProductScheme(_workingProject);
            // HideDelivery is set when GetIsSuppressed returns false for CreateDelivery at the
            // WithWarning level.
            if (!_controller.GetIsSuppressed(_workingProject.FacilityId, FeatureSuppressionTypes.CreateDelivery, FeatureSuppressionLevel.WithWarning))
            {
                orderTransaction.DeliveryCostCalculation.HideDelivery = true;
            }

            orderTransaction.IsMultiQuote = false;
            orderTransaction.TransactionMultiQuote = null;
            orderTransaction.IsMaster = false;
            orderTransaction.CustomerId = customerId;

            // Depends on _statusDetail already being chosen in the constructor.
            orderTransaction.TransactionStatusesId = _statusDetail.TransactionStatus.Id;

            return orderTransaction;
        }

        /// <summary>
        /// Copies naming, model and import-pattern data from a master structure. ModelId is new,
        /// and QuoteStructureDbId keeps the link back to the master that the requote lookup and
        /// SaveStructure rely on.
        /// </summary>
        private Structure CreateNewStructure(Structure masterStructure, OrderTransaction workingOT)
        {
            var quoteStructure = _structureManagerBC.CreateEntity(workingOT);
            quoteStructure.Name = masterStructure.Name;
            quoteStructure.Elevation = masterStructure.Elevation;
            // The transaction's job site is a placeholder; SaveStructure replaces it with a
            // per-structure job site copied from the master.
            quoteStructure.JobSiteInfo = workingOT.JobSiteInfo;
            quoteStructure.JobSiteInfoId = workingOT.JobSiteInfo.Id;
            quoteStructure.ModelId = Guid.NewGuid();
            quoteStructure.ModelName = masterStructure.ModelName;
            quoteStructure.ModelNumber = masterStructure.ModelNumber;
            quoteStructure.Category = masterStructure.Category;
            quoteStructure.ModelImportPatternXML = masterStructure.ModelImportPatternXML;
            quoteStructure.ModelImportPatternBasedOnName = masterStructure.ModelImportPatternBasedOnName;
            quoteStructure.IsMaster = workingOT.IsMaster;
            quoteStructure.NumberOfDeliveryGroups = 0;

            quoteStructure.QuoteStructureDbId = masterStructure.DatabaseId;
            quoteStructure.IsTractQuote = true;
            quoteStructure.EstimatorId = masterStructure.EstimatorId;
            quoteStructure.DesignerId = masterStructure.DesignerId;
            
            return quoteStructure;
        }
        
        /// <summary>
        /// Recursively copies a master option and its sub-options under the quote structure;
        /// quoteOption is null for top-level options. The pricing engine is only passed down the
        /// recursion.
        /// </summary>
        private Option CreateNewOption(OptionBC optionBC, IPricingEngine pricingEngine, Option masterOption,
            Structure quoteStructure, Option quoteOption)
        {
            var newOption = optionBC.CreateByParent(quoteStructure, quoteOption);
            newOption.Name = masterOption.Name;
            newOption.OptionCode = masterOption.OptionCode;
            newOption.State = masterOption.State;
            newOption.OptionType = masterOption.OptionType;
            newOption.SetOptionReferenceId(masterOption.OptionReferenceId);

            foreach (var excludedOption in masterOption.ExcludedOptions)
            {
                newOption.AddExcludedOption(excludedOption);
            }

            foreach (var optionComboComponent in masterOption.OptionComboComponents)
            {
                newOption.AddOptionComboComponent(optionComboComponent);
            }

            if (masterOption.Pricing != null)
            {
                // Pricing is copied without its Id, then re-owned by the new option.
                masterOption.Pricing.CopyTo(
                    new CopyToEntityContext(
                    EntityCacheFactory.Instance.GetCache(typeof (Pricing)),
                    CopyMethod.CopyOfSource,
                    CopyIgnoreFields.Id),
                    newOption.Pricing);

                newOption.Pricing.OwnerId = newOption.Id;
            }

            var subOptions = newOption.GetOptions();
            foreach (var masterSubOption in masterOption.SubOptions)
            {
                // Each sub-option is built with the new option as its parent and added to that
                // option's list.
                var subOptionCopy = CreateNewOption(optionBC, pricingEngine, masterSubOption, quoteStructure, newOption);
                subOptions.Add(subOptionCopy);
            }

            return newOption;
        }

        /// <summary>
        /// Attaches the structures to the transaction, copies job site, cost schemes, delivery
        /// cost, pricing buckets, product properties and options from each matching master
        /// structure, then sums pricing and persists. Returns the rules from all transaction
        /// updates.
        /// </summary>
        private IList<BrokenRule> SaveStructure(
            IEnumerable<Structure> structures, 
            Project project, 
            OrderTransaction transaction)
        {
            var itemCreatorUpdater = new ItemCreatorUpdater();
            var pricingEngine = PricingEngineFactory.Create(transaction);
            var results = new List<BrokenRule>();
            var items = new List<Item>();

            // Structures are attached to the transaction before the first update, so they are
            // stored with it.
            SetTractStructureDefaults(structures, project, transaction);
            
            transaction.SetPriceLock(false);
            // When this first update returns rules, everything else is skipped and those rules are
            // returned.
            results.AddRange(_orderTransactionManagerBC.Update(transaction));

            if(results.Any() == false)
            {

                // Tax-rate refresh is turned off for the bulk edit and turned back on in finally,
                // even when a step throws.
                var taxRateGroupId = _workingOT.TaxRateGroupId;
                try
                {
                    if (taxRateGroupId != null)
                    {
                        _taxRateGroupManagerBC.DisableRefreshOnTaxRateGroup((Guid) taxRateGroupId, _syncManager);
                    }
                    
                    // Summing to the transaction is suspended while structures are filled, then
                    // done once after the loop.
                    pricingEngine.ShouldSumPricingToOT = false;
                    
                    var deliveryCostCalculator = _deliveryCostCalculatorFactory.Create(transaction);
                    foreach (var structure in structures)
                    {
                        // save job info
                        var jobSiteInfo = JobSiteInfoBC.CreateEntity(
                            transaction.JobSiteInfo.PostalAddress.AddressType,structure.TransactionsDbId);
                        structure.JobSiteInfo = jobSiteInfo;
                        structure.JobSiteInfoId = jobSiteInfo.Id;

                        // First throws when no master structure has the matching DatabaseId, so
                        // every saved structure must carry a QuoteStructureDbId from
                        // CreateNewStructure.
                        var masterStructure = _masterProject.OrderTransactions.SelectMany(x => x.Structures)
                            .First(x => x.DatabaseId == structure.QuoteStructureDbId);
                        jobSiteInfo.SiteName = masterStructure.JobSiteInfo.SiteName;
                        jobSiteInfo.LotNumber = masterStructure.JobSiteInfo.LotNumber;
                        jobSiteInfo.SalesDeliveryAreaId = masterStructure.JobSiteInfo.SalesDeliveryAreaId;
                        jobSiteInfo.SiteDbId = masterStructure.JobSiteInfo.SiteDbId;
                        jobSiteInfo.PostalAddress.Street = masterStructure.JobSiteInfo.PostalAddress.Street;
                        jobSiteInfo.PostalAddress.Street2 = masterStructure.JobSiteInfo.PostalAddress.Street2;
                        jobSiteInfo.PostalAddress.City = masterStructure.JobSiteInfo.PostalAddress.City;

                        structure.CostEffectiveDate = masterStructure.CostEffectiveDate;
                        structure.LaborCostSchemeId = masterStructure.LaborCostSchemeId;
                        structure.MaterialCostSchemeId = masterStructure.MaterialCostSchemeId;
                        deliveryCostCalculator.SetDeliveryCost(structure.Pricing, masterStructure.Pricing.DeliveryCost);

                        AddPricingBucketsToQuote(masterStructure, structure, itemCreatorUpdater, pricingEngine, items);

                        // Product properties are matched by name; the calculation type is copied,
                        // and the formula is copied as a child formula only for Formula
                        // properties.
                        foreach (var masterSP in masterStructure.ProductProperties)
                        {
                            var mPP = masterSP;
                            var changedSP = structure.ProductProperties.FirstOrDefault(x => x.Name == mPP.Name);

                            if (changedSP != null)
                            {
                                changedSP.SelectedCalcType = mPP.SelectedCalcType;

                                if (mPP.SelectedCalcType == ProductPropertyCalculationType.Formula)
                                {
                                    changedSP.Formula = FormulaBC.CreateChildFormula(mPP.Formula);
                                }
                            }
                        }

                        structure.EstimatedArea = masterStructure.EstimatedArea;
                        structure.EstimatedLinealLength = masterStructure.EstimatedLinealLength;
                        structure.EstimatedNominalVolume = masterStructure.EstimatedNominalVolume;

                        structure.Elevation = masterStructure.Elevation;
                        structure.JobName = masterStructure.JobName;
                    }

                    // Prices are summed to the transaction once and then locked before job numbers
                    // and the second update.
                    pricingEngine.ShouldSumPricingToOT = true;
                    pricingEngine.SumPricingToOT(transaction);
                    transaction.SetPriceLock(true);

                    // Job numbers are derived from the transaction reference.
                    _structureManagerBC.UpdateJobNumbers(structures, transaction.Reference);
                    results.AddRange(_orderTransactionManagerBC.Update(transaction));

                    var optionBC = new OptionBC();
                    // Iterates the structures argument, so options are copied only for the
                    // structures being saved.
                    foreach (var structure in structures)
                    {
                        // Options are copied only for the structures passed in, each from its own
                        // master structure.
                        var newStructure = structure;
                        var masterStructure = _masterProject.OrderTransactions.SelectMany(x => x.Structures)
                            .First(x => x.DatabaseId == newStructure.QuoteStructureDbId);

                        foreach (var option in masterStructure.Options)
                        {
                            var optionCopy = CreateNewOption(optionBC, pricingEngine, option, structure, null);
                            structure.Options.Add(optionCopy);
                        }
                    }

                    results.AddRange(_orderTransactionManagerBC.Update(transaction));
                    
                    // Maps each master structure id to its saved quote structure id. Value throws
                    // for an unsaved project or structure, and ToDictionary throws if two
                    // structures share a master.
                    _tractService.CopyOptionsToQuote(_masterProject.DatabaseId.Value, _workingProject.DatabaseId.Value, structures.ToDictionary(x=>x.QuoteStructureDbId.Value,x=>x.DatabaseId.Value));
                    
                    _tractUnitOfWork.SaveChanges();
                    
                }
                finally
                {
                    if (_workingOT.TaxRateGroupId != null)
                    {
                        _taxRateGroupManagerBC.EnableRefreshOnTaxRateGroup((Guid) _workingOT.TaxRateGroupId);
                    }
                }

            }

            return results;
        }

        /// <summary>
        /// Prepares each structure before it is saved: export folder, the transaction's wastage
        /// schemes and pricing version, and one System product property per ProductPropertyType
        /// value. Each structure is then attached to the transaction.
        /// </summary>
        private void SetTractStructureDefaults(IEnumerable<Structure> structures, Project project, OrderTransaction transaction)
        {
            foreach (var structure in structures)
            {
                structure.ExportPath = _structureManagerBC.GenerateStructureFolderPath(
                    structure, transaction, project, FolderType.Job, false);
                structure.LengthRoundingWastageSchemeId = transaction.LengthRoundingWastageSchemeId;
                structure.QuantityRoundingWastageSchemeId = transaction.QuantityRoundingWastageSchemeId;
                structure.CostWastageSchemeId = transaction.CostWastageSchemeId;

                foreach (var pricing in structure.GetPricings())
                {
                    ((IEditablePricingRecord)pricing).SetPricingVersion(transaction.Pricing);
                }

                structure.ProductProperties.AddRange(Enum.GetValues(typeof(ProductPropertyType))
                    .OfType<ProductPropertyType>().Select(x =>
                        ProductPropertiesBC.CreateEntity(ProductPropertyCalculationType.System,
                            x, structure.Id, 0f, null, new SqlBinary())));

                OrderTransactionBC.AddStructure(transaction, structure);

                // The transaction must already be stored, since Value throws on a missing
                // DatabaseId.
                structure.TransactionsDbId = transaction.DatabaseId.Value;
            }
        }

        private void AddPricingBucketsToQuote(
            Structure masterStructure,
            Structure quoteStructure, 
            ItemCreatorUpdater itemCreatorUpdater,
            IPricingEngine pricingEngine,
            List<Item> items)
        {
            // A master with no sets and no loose items has nothing to bucket, so its pricing
            // fields are copied straight onto the quote structure.
            if (masterStructure.Sets.Any() == false
                && masterStructure.Items.Any() == false)
            {
                pricingEngine.CopyPricingFields(_workingOT, quoteStructure, masterStructure);
                return;
            }

            var quoteItems = new List<QuoteItem>();
            // Only sets whose exact type is Set become buckets by name; package contents are
            // spread by their import pattern, and loose items go to the loose-items bucket.
            quoteItems.AddRange(masterStructure.Sets.Where(x=>x.GetType() == typeof(Set)).Select(x => new QuoteItem(x, x.Name)));
            quoteItems.AddRange(masterStructure.Sets.OfType<Package>().SelectMany(x => AddPackagePricingToSets(masterStructure, x)));
            quoteItems.AddRange(masterStructure.Items.Select(x => new QuoteItem(x, Resource.TractQuote_LooseItemsSet)));

            var setBC = BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof (Set).Name) as SetBC;

            var setTypes = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(
                ApplicationSelectionListCategoryType.PackageType, false);

            // One manual item is created per bucket name. For example, sets Roof and Floor plus a
            // package item placed in Roof and two loose items give three buckets: Roof, Floor and
            // loose items.
            foreach (var key in quoteItems.GroupBy(x => x.SetName))
            {
                items.Add(CreateNewQuoteItem(quoteStructure, key.Key, key, setBC, itemCreatorUpdater, pricingEngine, setTypes));
            }
        }

        /// <summary>
        /// Creates a set named after the bucket under the quote structure, with the package-default
        /// set type. It places one manual-entry item in that set, whose pricing is built from the
        /// grouped master entities.
        /// </summary>
        private Item CreateNewQuoteItem(
            Structure quoteStructure, string setName, IEnumerable<QuoteItem> quoteItems, SetBC setBC,
            ItemCreatorUpdater itemCreatorUpdater, IPricingEngine pricingEngine,
            IEnumerable<ApplicationSelectionListItem> setTypes)
        {
            var parentSet = setBC.CreateEntityByParent(quoteStructure) as Set;
            parentSet.Name = setName;
            // First throws when the package-type list has no SetPackageDefault entry.
            parentSet.SetType = setTypes.First(i => i.ApplicationSelectionListItemType == ApplicationSelectionListItemType.SetPackageDefault);
            quoteStructure.GetSets().Add(parentSet);

            Guid transactionId;
            Guid structureId;
            ItemBC.GetTransactionAndStructureIdsForItem(parentSet, out transactionId, out structureId);
            var item = itemCreatorUpdater.CreateManualEntryItem(parentSet.Name, null, 0, 0, pricingEngine, 
                transactionId, structureId);
            item.ManualCategory = parentSet.Name;
            item.Name = parentSet.Name;
            ItemBC.AddItemToParent(item, parentSet);

            _itemManagerBC.SetTrackingPointsForItem(
                item, _workingProject.Facility, null, null);

            pricingEngine.AddChildPricingToParent(_workingOT, item,
                quoteItems.Select(x => x.PriceableEntity));

            return item;
        }

        /// <summary>
        /// Assigns each package item to a bucket using the master's import pattern. Only Standard
        /// and TrussSet nodes are read, and their child nodes are matched on the item's
        /// ApplicationCategoryId.
        /// </summary>
        private List<QuoteItem> AddPackagePricingToSets(Structure masterStructure, Set parentSet)
        {
            var items = new List<QuoteItem>();

            var masterSets =
                MgmtSchemeManagerBC.GetImportPatternNodesFromString(
                    masterStructure.ModelImportPatternXML).Where(x => 
                        x.NodeTypeId == SystemSelectionListItemIds.Standard ||
                        x.NodeTypeId == SystemSelectionListItemIds.TrussSet).SelectMany(x=>x.ChildImportTemplateNodes);

            foreach (var item in parentSet.Items)
            {
                var itemCategoryNode = masterSets.FirstOrDefault(x => x.NodeTypeId == item.ApplicationCategoryId);
                // The node's name is used only when the master also has a set with that name;
                // otherwise the item goes to the loose-items bucket.
                var setName = itemCategoryNode != null && masterStructure.Sets.Any(x => x.Name == itemCategoryNode.Name) ? 
                    itemCategoryNode.Name : Resource.TractQuote_LooseItemsSet;
                items.Add(new QuoteItem(item, setName));
            }

            return items;
        }

        /// <summary>
        /// Returns a quote-owned copy of the first default facility scheme link that resolves to
        /// one of the facility's XML schemes, or null when none does.
        /// </summary>
        private MgmtScheme CreateProductScheme(Project project)
        {
            var facilityMgmtSchemeLinks = new List<FacilityScheme>();
            _facilitySchemeManagerBC.GetByParent(project.Facility, facilityMgmtSchemeLinks);

            var mgmtSchemes = project.Facility.MgmtSchemes.Where(x => x.SchemeType == SchemeType.XML).ToLookup(x => x.Id, x => x);
            foreach (var facilityMgmtSchemeLink in facilityMgmtSchemeLinks.Where(fs => fs.IsDefault))
            {
                // A lookup returns an empty sequence for a missing key, so an unmatched link
                // yields null and the search goes on.
                var mgmtScheme = mgmtSchemes[facilityMgmtSchemeLink.MgmtSchemesId].FirstOrDefault();
                if (mgmtScheme != null)
                {
                    return new MgmtScheme
                    {
                        Name = mgmtScheme.Name,
                        XML = mgmtScheme.XML,
                        SchemeType = mgmtScheme.SchemeType,
                        OwnerType = SchemeOwnerType.Quote
                    };
                }
            }

            return null;   
        }
        #endregion
        #endregion

        #region Private Methods

        private void CloseDialog()
        {
            // Call DiscardChanges to undo the referenceNumbers for our TractModels
            DiscardChanges();

            // False is passed to close the dialog without a saved result.
            OnRequestClose(false);
        }

        /// <summary>
        /// Applies the user's on/off choices to the entities before saving. Inactive structures are
        /// dropped, hidden sets and sets of inactive items are removed, and each active structure's
        /// price is set from its displayed contract price before one final sum.
        /// </summary>
        private void RemoveDeactivatedModels(BaseTractModel projectModel)
        {
            try
            {
                var taxRateGroupId = _workingOT.TaxRateGroupId;
                
                if (taxRateGroupId != null)
                {
                    _taxRateGroupManagerBC.DisableRefreshOnTaxRateGroup((Guid) taxRateGroupId, _syncManager);
                }

                _pricingEngine.ShouldSumPricingToOT = false;
                
                foreach (var otModel in projectModel.ChildModels)
                {
                    foreach (StructureTractModel structureModel in otModel.ChildModels)
                    {
                        if (!structureModel.IsActivated)
                        {
                            // An inactive structure is removed from the save list, and also from
                            // the transaction when it is already attached, as on a requote.
                            _structures.Remove(structureModel.Entity as Structure);

                            if (_workingOT.Structures.FirstOrDefault(x => x.Id == structureModel.Entity.Id) != null)
                            {
                                OrderTransactionBC.RemoveStructure(_workingOT, structureModel.Entity as Structure);
                            }
                        }
                        else
                        {
                            var structure = structureModel.Entity as Structure;

                            // Sets hidden through unchecked first-level sets are deleted from
                            // active structures.
                            foreach (var setIdToDelete in _groupSetIdsToDelete)
                            {
                                var setToDelete = structure.Sets.FirstOrDefault(x => x.Id == setIdToDelete);
                                if (setToDelete != null)
                                {
                                    structure.GetSets().Remove(setToDelete);
                                }
                            }

                            foreach (BaseTractModel childModel in structureModel.ChildModels)
                            {
                                // The parent set of each inactive item is removed; the child's
                                // entity is read as an Item here.
                                if (!childModel.IsActivated)
                                {
                                    var item = childModel.Entity as Item;
                                    var setToDelete = structure.Sets.FirstOrDefault(x => x.Id == item.ParentId);
                                    if (setToDelete != null)
                                    {
                                        structure.GetSets().Remove(setToDelete);
                                    }
                                }
                            }

                            // The displayed price the user built by toggling becomes the
                            // structure's stored price.
                            _pricingEngine.SetPrice(PricingFields.Price, _workingOT, structure,
                                structureModel.DisplayedContractPrice);
                        }
                    }
                }

                _pricingEngine.ShouldSumPricingToOT = true;
                _pricingEngine.SumPricingToOT(_workingOT);
            }
            finally
            {
                if (_workingOT.TaxRateGroupId.HasValue)
                {
                    _taxRateGroupManagerBC.EnableRefreshOnTaxRateGroup(_workingOT.TaxRateGroupId.Value);
                }
            }

        }

        /// <summary>
        /// Returns the structures that are switched on and were not yet part of the quote, as
        /// marked by the constructor.
        /// </summary>
        private IEnumerable<Structure> GetNewlyActivatedStructures(BaseTractModel projectModel)
        {
            var structures = new List<Structure>();
            foreach (var orderTransactionModel in projectModel.ChildModels)
            {
                foreach (StructureTractModel structureModel in orderTransactionModel.ChildModels)
                {
                    if (structureModel.IsActivated && structureModel.IsNewToQuote)
                    {
                        var structure = structureModel.Entity as Structure;
                        structures.Add(structure);
                    }
                }
            }

            return structures;
        }

        /// <summary>
        /// The branch follows IsChecked as read when the command runs. Checked restores original
        /// children with that name, and unchecked removes them from every structure, adjusting the
        /// displayed price for active items either way.
        /// </summary>
        private void ManageProductCategories(FirstLevelSetInformation firstLevelSet)
        {
            if (firstLevelSet.IsChecked)
            {
                foreach (var pair in _originalStructureAndChildrenModels)
                {
                    var structureModel = pair.Key;
                    var childModel = pair.Value;
                    // Only missing children are re-added, so a repeated check does not add a child
                    // twice.
                    if (childModel.Name == firstLevelSet.Name && !structureModel.ChildModels.Contains(childModel))
                    {
                        structureModel.ChildModels.Add(childModel);
                        if (childModel.Entity is Item item)
                        {
                            _groupSetIdsToDelete.Remove(item.ParentId);

                            // For example, an active item priced 150 in a structure showing 850
                            // brings it back to 1000.
                            if(childModel.IsActivated)
                                structureModel.DisplayedContractPrice +=
                                item.Pricing.GetContractPrice(item);
                        }
                    }
                }
            }
            else
            {
                foreach (StructureTractModel structureModel in _oTModel.ChildModels)
                {
                    // Matches are gathered first because removing from ChildModels while iterating
                    // it would invalidate the enumeration.
                    var childModelsToDelete = new List<BaseTractModel>();
                    foreach (var childModel in structureModel.ChildModels)
                    {
                        if (childModel.Name == firstLevelSet.Name)
                        {
                            childModelsToDelete.Add(childModel);
                        }
                    }

                    foreach (var childModelToDelete in childModelsToDelete)
                    {
                        structureModel.ChildModels.Remove(childModelToDelete);
                        if (childModelToDelete.Entity is Item item)
                        {
                            // The parent set id is recorded so RemoveDeactivatedModels deletes
                            // that set on save.
                            _groupSetIdsToDelete.Add(item.ParentId);

                            if(childModelToDelete.IsActivated)
                                structureModel.DisplayedContractPrice -=
                                item.Pricing.GetContractPrice(item);
                        }
                    }
                }
            }
        }
        #endregion

        #region Nested Classes

        /// <summary>
        /// A first-level set name with its checkbox state; the name is fixed, and IsChecked is a
        /// plain settable value with no change notification.
        /// </summary>
        public class FirstLevelSetInformation
        {
            private string _name;
            private bool _isChecked;

            public FirstLevelSetInformation(string name, bool isChecked)
            {
                _name = name;
                _isChecked = isChecked;
            }

            public string Name { get { return _name; } }
            public bool IsChecked {
                get
                {
                    return _isChecked;
                }
                set
                {
                    _isChecked = value;
                }
            }
        }

        /// <summary>
        /// Pairs a master priceable entity with the name of the bucket it is grouped into by
        /// AddPricingBucketsToQuote.
        /// </summary>
        private class QuoteItem
        {
            public QuoteItem(IPriceableEntity priceableEntity, string setName)
            {
                PriceableEntity = priceableEntity;
                SetName = setName;
            }

            internal IPriceableEntity PriceableEntity { get; private set; }
            internal string SetName { get; private set; }
        }
        #endregion
    }
}
