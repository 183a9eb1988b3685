using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Admin.UI.Services;
using LormeNix.Admin.UI.Shared;
using LormeNix.Admin.UI.Shared.DedicatedSearch;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.Helpers;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Model;
using LormeNix.Fusion.Resources;
using LormeNix.Integration.FramingModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.Diagnostics;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ModelApp.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.Projects.UI.Projects;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Services.ImportSync;
using Unity;
using Unity.Resolution;
using Resource = LormeNix.Fusion.Resources.Resource;

namespace LormeNix.Projects.UI.Dialogs.TractReleaseBuilder
{
    /// <summary>
    /// Dialog view model for the release builder; the flow is construct, edit lots and rows,
    /// optionally review, then save or cancel.
    /// </summary>
    public class TractReleaseWindowViewModel : BaseTractReleaseWindowViewModel
    {
        /// <summary>
        /// Returned from GetQuerySettingsId so the base class keys this window's query settings to
        /// a fixed id.
        /// </summary>
        private static readonly Guid _tractReleaseViewModelSettingsId =
            new Guid("5D6884C6-973A-4585-B7E8-DC7714ACB7C5");

        private readonly DelegateCommand _generateAllReferencesCommand;
        private readonly DelegateCommand _cancelCommand;
        private readonly DelegateCommand _returnToMasterCommand;
        private readonly DelegateCommand _viewContactsCommand;
        private readonly DelegateCommand _searchSalesPersonCommand;
        /// <summary>
        /// Bound to grid row changes; it receives the row data so the parent lot can be found from
        /// the tree node.
        /// </summary>
        private readonly DelegateCommand<RowData> _quoteStructureChangedCommand;
        private readonly DelegateCommand<ReleaseStructureTractModel> _selectSiteSpecificOptionsCommand;
        /// <summary>
        /// Takes a bool so one command can both link and unlink every structure row.
        /// </summary>
        private readonly DelegateCommand<bool> _setLinkCommand;
        private readonly DelegateCommand _reviewReleaseCommand;
        private readonly DelegateCommand<ReleaseLotTractModel> _addModelToLotCommand;
        private readonly DelegateCommand<ReleaseStructureTractModel> _removeModelFromLotCommand;

        /// <summary>
        /// Used only to resolve the site-specific options view with parameter overrides.
        /// </summary>
        private readonly IUnityContainer _container;
        private readonly ISkilledEmployeeService _skilledEmployeeService;
        private readonly ICommonDialogService _commonDialogService;
        private readonly ICommonTractMethods _commonTractMethods;
        private readonly IDeliveryCostCalculatorFactory _deliveryCostCalculatorFactory;
        private readonly IStructureReverser _structureReverser;
        private readonly IModelFileReader _modelFileReader;
        private readonly IPricingEngine _pricingEngine;
        /// <summary>
        /// Active inheritable initial statuses for the quote's facility, sorted by
        /// TransactionStatusSorter; as a deferred LINQ query, the filter and sort run again each
        /// time it is enumerated.
        /// </summary>
        private readonly IEnumerable<TransactionStatusBlockDetail> _transactionStatusesCollection;
        /// <summary>
        /// Adds user-defined values to new projects and transactions, and collects formula value
        /// changes in RecalculateFormulaUDFs.
        /// </summary>
        private readonly UserDefinedValueManagerBC _udvmbc = ManagerBCMapper.Instance.GetManagerBC<UserDefinedValueManagerBC, UserDefinedValue>();
        private readonly DedicatedSearchLookupViewModel<CompanyProfile> _customerLookUpViewModel;
        private readonly CommonFunctionService _commonFunctionService;
        private readonly StructureService _structureService;
        private readonly Facility _facility;
        /// <summary>
        /// Transactions of the master project; used to find the transaction that owns a master
        /// structure.
        /// </summary>
        private readonly EntityCollection<OrderTransaction> _masterTransactions;
        /// <summary>
        /// Master structures keyed by database id; lookups use a quote structure's
        /// QuoteStructureDbId, falling back to its own DatabaseId. ToDictionary throws if two
        /// structures share a key.
        /// </summary>
        private readonly IDictionary<long?, Structure> _masterStructuresByDBId;
        /// <summary>
        /// Choices for the sales person; reset from the facility and sales delivery area when a
        /// customer is picked, and extended when a sales person outside the list is assigned.
        /// </summary>
        private readonly EnhancedObservableCollection<Employee> _salesPeople = new EnhancedObservableCollection<Employee>();
        private readonly FeatureSuppressionSettingsHelper _featureSuppressionHelper;
        /// <summary>
        /// Keyed by master structure Id for masters that have site-specific options; each value
        /// stays null until SelectSiteSpecificOptions first reads that master's model file.
        /// </summary>
        private readonly IDictionary<Guid, IModelSiteSpecificOptionsInfo> _modelOptionPairs =
            new Dictionary<Guid, IModelSiteSpecificOptionsInfo>();
        /// <summary>
        /// Per master structure with site options: its model file path and its transaction's
        /// UseAlternateDesignPath flag, needed to choose a plugin and close the job.
        /// </summary>
        private readonly IDictionary<Guid, Tuple<string, bool>> _modelFileLocationPairs =
            new Dictionary<Guid, Tuple<string, bool>>();
        /// <summary>
        /// Database ids of the structures saved by SaveStructure; cleared at the start of each
        /// review and turned into a grid filter by ResetReleaseFilters.
        /// </summary>
        private readonly List<long> _structureIdsForReview = new List<long>();

        private CompanyProfile _customer;
        private Employee _salesPerson;
        private ListCollectionView _transactionCategories;
        private ObservableCollection<Contact> _currentContacts;
        private Contact _orderTransactionContact;
        private CompanyProfileBlockRelation _companyProfileBlockRelation;
        private ProjectTractModel _projectModel;
        private TransactionStatusBlockDetail _statusDetail;
        private string _transactionPurchaseOrder;
        private ApplicationSelectionListItem _transactionCategory;
        private Guid _transactionCustomerId;
        private string _transactionName;
        private List<Facility> _activeAccessibleFacilities = new List<Facility>();
        /// <summary>
        /// Starts at 1 to match the single lot created for a new project; overwritten with the
        /// loaded lot count for an existing one.
        /// </summary>
        private int _numberOfLots = 1;
        private SystemSettings _systemSettings;
        private OrientationDefinition _planOrientationDefinition;
        /// <summary>
        /// Each quote structure paired with its plan information; an empty default is used when no
        /// plan is stored for the structure.
        /// </summary>
        private List<Tuple<Structure, PlanInformation>> _quoteStructuresWithPlan = new List<Tuple<Structure, PlanInformation>>();
        private bool _isReviewing;
        /// <summary>
        /// Filled by CreateReleases on the progress dialog's worker and read by DoSave after the
        /// dialog returns.
        /// </summary>
        private List<BrokenRule> _rules = new List<BrokenRule>();

        public TractReleaseWindowViewModel(
            IUnityContainer container,
            SavableViewModelDependencies savableViewModelDependencies,
            DedicatedSearchLookupViewModel<CompanyProfile> customerLookUpViewModel,
            CreateNewAndEditCompanyCommandsContainer createNewAndEditCommandContainer,
            DedicatedSearchService dedicatedSearchService,
            SystemConfigurationService systemConfigurationService,
            CommonFunctionService commonFunctionService,
            ICommonDialogService commonDialogService,
            BusinessOrganizationConfigurationService businessOrganizationConfigurationService,
            StructureService structureService,
            IAdminSyncManager syncManager,
            ISkilledEmployeeService skilledEmployeeService,
            ICommonTractMethods commonTractMethods,
            IDeliveryCostCalculatorFactory deliveryCostCalculatorFactory,
            IStructureReverser structureReverser,
            IModelFileReader modelFileReader,
            FeatureSuppressionSettingsHelper featureSuppressionHelper,
            IProjectsController controller,
            Prism.Events.IEventAggregator eventAggregator,
            ImportSyncService importSyncService,
            QueryPropertiesTemplateHelper templateHelper,
            IEditableQueryResultsManager resultsManager,
            IProjectsDialogService projectsDialogService,
            TractReleaseBuilderEventArgs releaseBuilderArgs)
            : base(savableViewModelDependencies, controller, eventAggregator, importSyncService, templateHelper, resultsManager, commonDialogService, projectsDialogService, releaseBuilderArgs)
        {
            _container = container;
            _modelFileReader = modelFileReader;
            _skilledEmployeeService = skilledEmployeeService;
            _commonTractMethods = commonTractMethods;
            _deliveryCostCalculatorFactory = deliveryCostCalculatorFactory;
            _structureReverser = structureReverser;
            _featureSuppressionHelper = featureSuppressionHelper;
            _customerLookUpViewModel = customerLookUpViewModel;
            _customerLookUpViewModel.CompanyCommands = createNewAndEditCommandContainer;
            _commonFunctionService = commonFunctionService;
            _commonDialogService = commonDialogService;
            _structureService = structureService;
            // Takes the first selected sales person, or null when the search returns none, and
            // lets the SalesPerson setter spread it to the lots.
            _searchSalesPersonCommand = new DelegateCommand(() =>
            {
                dedicatedSearchService.SearchSalesPersons(x => SalesPerson = x.FirstOrDefault());
            });
            _viewContactsCommand = new DelegateCommand(ViewContactDetails);
            _addModelToLotCommand = new DelegateCommand<ReleaseLotTractModel>(AddModelToLot);
            // Only rows that are not yet saved (no DatabaseId) can be removed; the same test gates
            // site-specific option selection.
            _removeModelFromLotCommand = new DelegateCommand<ReleaseStructureTractModel>(RemoveModelFromLot, x => x?.Entity?.DatabaseId == null);
            _cancelCommand = new DelegateCommand(Cancel);
            _returnToMasterCommand = new DelegateCommand(ReturnToMaster);
            _setLinkCommand = new DelegateCommand<bool>(SetReleasesLinkToMasters);
            // Enabled while any reference model anywhere in the lot tree can still generate a
            // reference.
            _generateAllReferencesCommand = new DelegateCommand(GenerateAllReferences, () => _projectModel.ChildModels.TraverseDepthFirst(x => x.ChildModels).OfType<TractReferenceModel>().Any(x => x.GenerateReferenceCommand.CanExecute()));
            _quoteStructureChangedCommand = new DelegateCommand<RowData>(ChangeLotInformationPlanName);
            _selectSiteSpecificOptionsCommand = new DelegateCommand<ReleaseStructureTractModel>(SelectSiteSpecificOptions, x => x?.Entity?.DatabaseId == null);
            // Disabled while a review is showing, so a review cannot be started twice.
            _reviewReleaseCommand = new DelegateCommand(ReviewRelease, () => IsReviewing == false);

            // If the keys cannot be loaded, the constructor stops here: InitializedSuccessfully
            // stays false and _projectModel and the other fields below are never set.
            if (LoadTractMasterAndQuoteEntityKeys() == false)
            {
                return;
            }

            var masterProject = _pmbc.Get(MasterProjectKey.UniqueId, MasterProjectKey.Id);
            // When tract masters serve as tract quotes, the master project also acts as the quote
            // project and is not loaded twice.
            var quoteProject = UsingTractMastersAsTractQuotes
                ? masterProject
                : _pmbc.Get(QuoteProjectKey.UniqueId, QuoteProjectKey.Id);
            // Looked up by unique id and realized before its Structures are read below; a missing
            // transaction leaves this null.
            var quoteTransaction = quoteProject.OrderTransactions.FirstOrDefault(x => x.Id == QuoteTransactionKey.UniqueId);
            _otmbc.RealizeShallowLoadedOrderTransaction(quoteTransaction);
            _facility = quoteProject.Facility;
            // Scopes the company create and edit commands to the quote's facility.
            _customerLookUpViewModel.CompanyCommands.Organization = _facility;

            var query = new DedicatedSearchQuery(DedicatedSearchType.CompanyProfile, Resource.DedicatedSearch_ListOfCompanies);
            // Restricts the customer search to the facility's configuration block;
            // SearchCustomerHandler receives the result.
            query.AddConfigurationBlockCriteria(_facility);
            _customerLookUpViewModel.SetQuery(query, SearchCustomerHandler);

            // Cloned from the cache so this window changes only its own copy of the default
            // release status, which DoSave persists through Update.
            _systemSettings = EntityCacheFactory.Instance.GetCache<SystemSettings>().GetValue(ApplicationModel.SystemSetting.Id).Clone() as SystemSettings;
            _transactionCategories = systemConfigurationService.GetCategories(ApplicationSelectionListCategoryType.OrderTransaction);

            // Each facility is refreshed first. It is kept only if it is active, has the Monarch
            // product flag, and the user can read its order transactions. The list is handed to
            // OrderTransactionBC.CreateEntity for every new lot.
            foreach (var facility in businessOrganizationConfigurationService.GetFacilities(ApplicationModel.OperatingCompany))
            {
                syncManager.AdminRefreshEntityEx(facility, true, new[] { typeof(Facility) });
                if (facility.Active == ActiveStatus.Active
                    && facility.ProductType.HasFlag(FacilityTypes.Monarch)
                    && ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ManageOrderTransactions, facility)
                        .HasFlag(Privilege.Read))
                {
                    _activeAccessibleFacilities.Add(facility);
                }
            }

            var sorter = new TransactionStatusSorter();

            _transactionStatusesCollection =
                ManagerBCMapper.Instance.GetManagerBC<TransactionStatusBlockDetailManagerBC, TransactionStatusBlockDetail>()
                    .GetInheritableInitialTransactionStatuses(_facility)
                    .Where(x => x.IsActive)
                    .OrderBy(x => x, sorter);

            foreach (var status in _transactionStatusesCollection)
            {
                var privilege =
                    SecurityAPI.Instance.GetDynamicPermissionPrivilege(
                        status.Id,
                        _facility.Id);

                // Marks a status as secured for the user when their dynamic privilege on it
                // includes WriteDenied.
                status.IsStatusSecureForCurrentUser = privilege.HasFlag(Privilege.WriteDenied);
            }

            Project quoteProjectToReleaseTransactionFrom = null;

            // Opened on a tract or master-tract project: a new quote-category release project is
            // built, with name and site taken from the quote project and address, note,
            // user-defined values and builder from the master. The default status is the one
            // remembered in system settings, else the first status; First throws if no status
            // exists.
            if (ContextProjectCategory.ApplicationSelectionListItemType ==
                ApplicationSelectionListItemType.ProjectCategoryTract ||
                ContextProjectCategory.ApplicationSelectionListItemType ==
                ApplicationSelectionListItemType.ProjectCategoryMasterTract)
            {
                quoteProjectToReleaseTransactionFrom = _pmbc.CreateNewProject(_facility);
                quoteProjectToReleaseTransactionFrom.Category =
                    ManagerBCMapper
                        .Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>()
                        .GetApplicationSelectionListItem(ApplicationSelectionListItemType.ProjectCategoryQuote);
                quoteProjectToReleaseTransactionFrom.Name = quoteProject.Name;
                quoteProjectToReleaseTransactionFrom.SiteDbId = quoteProject.SiteDbId;
                quoteProjectToReleaseTransactionFrom.PostalAddress.City = masterProject.PostalAddress.City;
                quoteProjectToReleaseTransactionFrom.PostalAddress.State = masterProject.PostalAddress.State;
                quoteProjectToReleaseTransactionFrom.PostalAddress.PostalCode = masterProject.PostalAddress.PostalCode;
                quoteProjectToReleaseTransactionFrom.Note = masterProject.Note;
                _udvmbc.AddNewUserDefinedValuesToParent(quoteProjectToReleaseTransactionFrom.Facility.UserDefinedFieldCollection,
                    UserDefinedFieldLevel.Project, quoteProjectToReleaseTransactionFrom, null, null,
                    new DynamicPropertyCalculatorProvider(null).GetCalculators(quoteProjectToReleaseTransactionFrom));
                CopyUserDefinedValues(quoteProjectToReleaseTransactionFrom.UserDefinedValues, masterProject.UserDefinedValues);
                quoteProjectToReleaseTransactionFrom.BuilderId = masterProject.BuilderId;
                _statusDetail = _transactionStatusesCollection.FirstOrDefault(x => x.TransactionStatusId == _systemSettings.DefaultTractReleaseBuilderSelectionListItemId) ?? _transactionStatusesCollection.First();
            }
            else
            {
                // Opened inside an existing release: its parent project is loaded, and the status
                // is taken from its first transaction; First throws if that status is not among
                // the active ones.
                var parentProjectKey = DataTableUtilities.GetParentEntityKey(ContextEntityKey, CommonBusinessObjectType.Project);
                quoteProjectToReleaseTransactionFrom = _pmbc.Get(parentProjectKey.UniqueId, parentProjectKey.Id);
                var firstReleaseOT = quoteProjectToReleaseTransactionFrom.OrderTransactions.FirstOrDefault();
                _statusDetail = _transactionStatusesCollection.First(x => x.TransactionStatusId == firstReleaseOT.TransactionStatusesId);
            }

            _projectModel = new ProjectTractModel(quoteProjectToReleaseTransactionFrom, ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>());

            // A saved project gets one lot per existing transaction, each a cloned copy numbered
            // by its position (1, 2, 3…).
            if (quoteProjectToReleaseTransactionFrom.DatabaseId != null)
            {
                foreach (var releaseTransaction in quoteProjectToReleaseTransactionFrom.GetOrderTransactions())
                {
                    var orderTransactionIdByEntity = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(releaseTransaction.DatabaseId.Value, typeof(OrderTransaction).Name);
                    var newOrderTransaction = _otmbc.GetClonedOrderTransaction(releaseTransaction.DatabaseId.Value, out _);
                    _otmbc.RealizeShallowLoadedOrderTransaction(newOrderTransaction);
                    _projectModel.ChildModels.Add(new ReleaseLotTractModel(newOrderTransaction, quoteProjectToReleaseTransactionFrom,
                        _transactionStatusesCollection.First(x => x.TransactionStatusId == releaseTransaction.TransactionStatusesId),
                        _projectModel.ChildModels.Count + 1));
                    // This update runs over all structure rows after each lot is added, so earlier
                    // lots are relinked again. Rows whose quote structure is not in the quote
                    // transaction leave QuoteStructure null and get no displayed price.
                    _projectModel.UpdateChildModels<ReleaseStructureTractModel>(x =>
                    {
                        // Prefers the quote structure id recorded on a copied structure and falls
                        // back to the row's own id, then matches it against the quote
                        // transaction's structures.
                        var structureDbId = ((Structure)x.Entity).QuoteStructureDbId ?? x.Entity.DatabaseId;
                        if (structureDbId != null)
                        {
                            x.QuoteStructure = quoteTransaction.Structures.FirstOrDefault(s => s.DatabaseId == structureDbId);
                            if (x.QuoteStructure?.Pricing != null)
                            {
                                x.DisplayedContractPrice = x.QuoteStructure.Pricing.GetContractPrice(x.QuoteStructure);
                            }
                        }
                    });
                }
                // Assigned to the field rather than the property so the setter's UpdateLotQuantity
                // does not add or remove lots.
                _numberOfLots = _projectModel.ChildModels.Count;
            }
            else
            {
                // A new project starts with one empty lot, matching _numberOfLots = 1.
                _projectModel.ChildModels.Add(CreateOrderTransactionModel());
            }

            var orderTransactionManager = (TractQuoteManagerBC)ManagerBCMapper.Instance.GetManagerBC<TractQuoteManagerBC, TractQuote>();
            // Plan information for the master project, keyed by structure database id.
            IDictionary<long, PlanInformation> structureIdPlanInformationPairs = orderTransactionManager.GetOTPlanInformationByProjectsID(masterProject.DatabaseId.Value);

            foreach (var structure in quoteTransaction.Structures)
            {
                var planInformation = new PlanInformation(string.Empty, null);
                // Uses the same id rule as the lot rows: QuoteStructureDbId if set, else
                // DatabaseId.
                var structureId = structure.QuoteStructureDbId ??
                                  structure.DatabaseId.Value;

                if (structureIdPlanInformationPairs.TryGetValue(structureId, out var foundPlanInformation))
                {
                    planInformation = foundPlanInformation;
                }

                _quoteStructuresWithPlan.Add(Tuple.Create(structure, planInformation));
            }

            // For a saved project the header fields come from its first transaction. Name and
            // purchase order are shown only when every transaction shares them; otherwise they
            // stay null.
            if (quoteProjectToReleaseTransactionFrom.DatabaseId != null)
            {
                var transaction = quoteProjectToReleaseTransactionFrom.OrderTransactions.First();
                _customerLookUpViewModel.SelectRow(transaction.CustomerId);
                _transactionCustomerId = transaction.CustomerId;
                _transactionCategory = transaction.Category;

                if (quoteProjectToReleaseTransactionFrom.OrderTransactions.All(x => x.Name == transaction.Name))
                {
                    _transactionName = transaction.Name;
                }

                if (quoteProjectToReleaseTransactionFrom.OrderTransactions.All(x =>
                    x.PurchaseOrderNumber == transaction.PurchaseOrderNumber))
                {
                    _transactionPurchaseOrder = transaction.PurchaseOrderNumber;
                }

                // Going through the property runs its side effects: every lot gets the sales
                // person and the sales person list gains the entry.
                SalesPerson = ManagerBCMapper
                    .Instance.GetManagerBC<EmployeeManagerBC, Employee>()
                    .Get(transaction.SalesPersonId);
            }
            else
            {
                // For a new project, the customer and sales person come from the quote
                // transaction.
                _customerLookUpViewModel.SelectRow(quoteTransaction.CustomerId);
                SalesPerson = ManagerBCMapper
                    .Instance.GetManagerBC<EmployeeManagerBC, Employee>()
                    .Get(quoteTransaction.SalesPersonId);
            }

            // Built on the quote transaction; SetReleasePricing uses it to copy pricing from quote
            // structures.
            _pricingEngine = PricingEngineFactory.Create(quoteTransaction);
            _masterTransactions = masterProject.GetOrderTransactions();
            _masterStructuresByDBId = _masterTransactions.SelectMany(x => x.Structures).ToDictionary(x => x.DatabaseId, x => x);

            // Only masters with site-specific options get entries. The option info stays null
            // until it is needed, and the file path and design-path flag are recorded now for
            // CloseOpenedModels. Add throws if two masters share an Id.
            foreach (var structure in _masterStructuresByDBId.Values.Where(s => s.HasSiteSpecificOptions))
            {
                _modelOptionPairs.Add(structure.Id, null);
                _modelFileLocationPairs.Add(structure.Id,
                    new Tuple<string, bool>(ModelRetrievalAPI.GetModelPathByModelId(_masterStructuresByDBId[structure.DatabaseId].ModelId.Value).FilePath, _masterTransactions.First(t => t.Structures.Contains(structure)).UseAlternateDesignPath));
            }

            // When opened from a structure, the first row of the first lot is preset to that quote
            // structure.
            if (ContextEntityKey.BusinessObjectMetadataId == Metadata.BusinessObjectStructure)
            {
                Structure structure = quoteTransaction.Structures.FirstOrDefault(x => x.Id == ContextEntityKey.UniqueId);
                if (structure != null)
                {
                    SetInitialLotInformationPlan(structure);
                }
            }

            // Reached only when every step above finished; callers check this before showing the
            // window.
            InitializedSuccessfully = true;
        }

        public ICommand SearchSalesPersonCommand => _searchSalesPersonCommand;
        public ICommand AddModelToLotCommand => _addModelToLotCommand;
        public ICommand RemoveModelFromLotCommand => _removeModelFromLotCommand;
        public ICommand CancelCommand => _cancelCommand;
        public ICommand ReturnToMasterCommand => _returnToMasterCommand;
        public ICommand SetLinkCommand => _setLinkCommand;
        public ICommand GenerateAllReferencesCommand => _generateAllReferencesCommand;
        public ICommand ViewContactsCommand => _viewContactsCommand;
        public ICommand QuoteStructureChangedCommand => _quoteStructureChangedCommand;
        public ICommand SelectSiteSpecificOptionsCommand => _selectSiteSpecificOptionsCommand;
        public ICommand ReviewReleaseCommand => _reviewReleaseCommand;

        /// <summary>
        /// Changing the count adds or removes lots at the end through UpdateLotQuantity.
        /// </summary>
        public int NumberOfLots
        {
            get { return _numberOfLots; }
            set
            {
                if (Set(ref _numberOfLots, value))
                {
                    UpdateLotQuantity();
                }
            }
        }

        public List<Tuple<Structure, PlanInformation>> QuoteStructuresWithPlan
        {
            get { return _quoteStructuresWithPlan; }
        }

        /// <summary>
        /// Hides the base grid's linked column in this window.
        /// </summary>
        public override bool ShowIsLinkedColumn => false;

        public IEnumerable<TransactionStatusBlockDetail> TransactionStatuses => _transactionStatusesCollection;

        /// <summary>
        /// True only when the customer's block details list the current status among those that
        /// need a purchase order; false when no customer relation is loaded.
        /// </summary>
        public bool IsPurchaseOrderNumberRequired =>
            _companyProfileBlockRelation?.CompanyProfileBlockDetails?.RequiredPurchaseOrderStatuses
                .Any(x => x.Id == _statusDetail.TransactionStatusId) == true;

        /// <summary>
        /// Set by ReviewRelease; changing it re-evaluates ReviewReleaseCommand, which is disabled
        /// during a review.
        /// </summary>
        public bool IsReviewing
        {
            get { return _isReviewing; }
            private set
            {
                if (Set(ref _isReviewing, value))
                {
                    _reviewReleaseCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// A changed value is written to the customer of every lot's transaction, saved ones
        /// included.
        /// </summary>
        public Guid TransactionCustomerId
        {
            get { return _transactionCustomerId; }
            set
            {
                if (Set(ref _transactionCustomerId, value))
                {
                    _projectModel.UpdateChildModels<ReleaseLotTractModel>(x =>
                    {
                        x.OrderTransaction.CustomerId = value;
                    });
                }
            }
        }

        public ApplicationSelectionListItem TransactionCategory
        {
            get { return _transactionCategory; }
            set
            {
                if (Set(ref _transactionCategory, value))
                {
                    _projectModel.UpdateChildModels<ReleaseLotTractModel>(x =>
                    {
                        x.OrderTransaction.Category = value;
                    });
                }
            }
        }

        public string TransactionPurchaseOrder
        {
            get { return _transactionPurchaseOrder; }
            set
            {
                if (Set(ref _transactionPurchaseOrder, value))
                {
                    _projectModel.UpdateChildModels<ReleaseLotTractModel>(x =>
                    {
                        x.OrderTransaction.PurchaseOrderNumber = value;
                    });
                }
            }
        }

        /// <summary>
        /// Fills in only lots whose name is blank, so names typed for single lots are kept.
        /// </summary>
        public string TransactionName
        {
            get { return _transactionName; }
            set
            {
                if (Set(ref _transactionName, value))
                {
                    _projectModel.UpdateChildModels<ReleaseLotTractModel>(x =>
                    {
                        if (string.IsNullOrWhiteSpace(x.Name))
                        {
                            x.Name = _transactionName;
                        }
                    });
                }
            }
        }

        public DedicatedSearchLookupViewModel<CompanyProfile> CustomerLookUpViewModel
        {
            get { return _customerLookUpViewModel; }
        }

        public EnhancedObservableCollection<Employee> SalesPeople
        {
            get { return _salesPeople; }
        }

        /// <summary>
        /// SetObject gates the side effects. Every lot gets the sales person id, with Guid.Empty
        /// for null, which Validate reports. The person is added to the list if missing, and for an
        /// unsaved project every transaction model gets the current status again. References that
        /// use sales person initials are then regenerated.
        /// </summary>
        public Employee SalesPerson
        {
            get { return _salesPerson; }
            set
            {
                if (SetObject(ref _salesPerson, value))
                {
                    _projectModel.UpdateChildModels<ReleaseLotTractModel>(x =>
                    {
                        x.OrderTransaction.SalesPersonId = _salesPerson?.Id ?? Guid.Empty;
                    });

                    if (_salesPerson != null && !_salesPeople.Contains(_salesPerson))
                    {
                        _salesPeople.Add(_salesPerson);
                    }

                    if (_projectModel.Entity.DatabaseId == null)
                    {
                        _projectModel.UpdateChildModels<OrderTransactionTractModel>(x =>
                        {
                            x.StatusDetail = _statusDetail;
                        });
                    }

                    _projectModel.UpdateChildModels<TractReferenceModel>(x =>
                    {
                        x.RegenerateReferenceAfterPropertyChange(
                            ApplicationSelectionListItemType.ReferenceTypeSalesPersonInitials);
                    });
                }
            }
        }

        public ListCollectionView TransactionCategories
        {
            get { return _transactionCategories; }
        }

        /// <summary>
        /// Also raises OrderTransactionContact so the bound selection is read again against the new
        /// contact list.
        /// </summary>
        public ObservableCollection<Contact> CurrentContacts
        {
            get { return _currentContacts; }
            private set
            {
                if (Set(ref _currentContacts, value))
                {
                    OnPropertyChanged(() => OrderTransactionContact);
                }
            }
        }

        /// <summary>
        /// Each lot's assigned contacts are cleared and replaced by this one contact, passing an
        /// empty string as the last argument.
        /// </summary>
        public Contact OrderTransactionContact
        {
            get { return _orderTransactionContact; }
            set
            {
                if (Set(ref _orderTransactionContact, value))
                {
                    _projectModel.UpdateChildModels<ReleaseLotTractModel>(x =>
                    {
                        x.OrderTransaction.AssignedContacts.Clear();
                        OrderTransactionManagerBC.AddAssignedContact(x.OrderTransaction, _orderTransactionContact, "");
                    });
                }
            }
        }

        public ProjectTractModel ProjectModel
        {
            get { return _projectModel; }
        }

        /// <summary>
        /// Every lot takes the new status; IsPurchaseOrderNumberRequired depends on it as well.
        /// </summary>
        public TransactionStatusBlockDetail StatusDetail
        {
            get { return _statusDetail; }
            set
            {
                if (Set(ref _statusDetail, value))
                {
                    _projectModel.UpdateChildModels<ReleaseLotTractModel>(x =>
                    {
                        x.StatusDetail = _statusDetail;
                    });
                }
            }
        }

        public IDictionary<long?, Structure> MasterStructuresByDBId
        {
            get { return _masterStructuresByDBId; }
        }

        public bool InitializedSuccessfully { get; private set; }

        /// <summary>
        /// Adds to the base rules in two stages. First: customer and sales person required on every
        /// lot, and unique, non-empty references on unsaved lots. Only when the first stage found
        /// nothing: at least one lot, a resolved quote structure on each referenced unsaved row,
        /// and unique structure references within each lot.
        /// </summary>
        public override IList<BrokenRule> Validate()
        {
            var rules = base.Validate();

            var duplicateOtReferences = new List<string>();
            var missingOtReferences = new List<string>();

            if (_projectModel.ChildModels.TraverseDepthFirst(x => x.ChildModels)
                .OfType<ReleaseLotTractModel>().Any(x => x.OrderTransaction.CustomerId == Guid.Empty))
            {
                rules.Add(
                    new BrokenRule(BrokenRuleKeys.FormatFieldIsRequired, new[] { Resource.OrderTransactionField_Customer }));
            }

            if (_projectModel.ChildModels.TraverseDepthFirst(x => x.ChildModels)
                .OfType<ReleaseLotTractModel>().Any(x => x.OrderTransaction.SalesPersonId == Guid.Empty))
            {
                rules.Add(
                    new BrokenRule(BrokenRuleKeys.FormatFieldIsRequired,
                        new[] { Resource.OrderTransactionField_SalesPerson }));
            }

            _projectModel.UpdateChildModels<ReleaseLotTractModel>(x =>
            {
                // Only unsaved lots are checked; saved lots already own their references.
                if (x.OrderTransaction.DatabaseId == null)
                {
                    if (!String.IsNullOrEmpty(x.Reference))
                    {
                        // Uniqueness is checked against the numbering system of the lot's own
                        // status; a lot whose status is not found is not checked.
                        var ots = _transactionStatusesCollection.SingleOrDefault(ts => ts.TransactionStatusId == x.OrderTransaction.TransactionStatusesId);
                        if (ots != null &&
                            !NumberingSystemManagerBC.IsReferenceUnique(ots.NumberingSystem, x.Reference,
                                x.OrderTransaction.DatabaseId, x.OrderTransaction.ProjectId,
                                x.OrderTransaction.Id, null, ots.TransactionStatusId))
                        {
                            duplicateOtReferences.Add(x.Reference);
                        }
                    }
                    else
                    {
                        // The value added is the null or empty reference itself, so this list
                        // records how many lots lack one, not which.
                        missingOtReferences.Add(x.Reference);
                    }
                }
            });

            if (duplicateOtReferences.Any())
            {
                rules.Add(new BrokenRule("Validation_AllReferenceNumbersMustBeUnique", duplicateOtReferences));
            }

            if (missingOtReferences.Any())
            {
                rules.Add(new BrokenRule("Validation_AllReferenceNumbersMustHaveValues", missingOtReferences));
            }

            // Example: a lot with no customer suppresses these checks, so duplicate structure
            // references only show up once that rule is cleared.
            if (!rules.Any())
            {
                if (_numberOfLots < 1)
                {
                    rules.Add(new BrokenRule("Validation_ThereMustBeAtLeastOneLot"));
                }

                // Unsaved rows that have a reference but no quote structure; SaveStructure needs
                // QuoteStructure to find the master. Rows without a reference are not listed.
                var missingLotMasters = _projectModel.ChildModels.TraverseDepthFirst(x => x.ChildModels)
                .OfType<ReleaseStructureTractModel>()
                .Where(x => x.Entity.DatabaseId == null && x.QuoteStructure == null && x.Reference != null)
                    .Select(x => x.Reference);

                if (missingLotMasters.Any())
                {
                    rules.Add(new BrokenRule("Validation_AllLotsMustHaveMaster", missingLotMasters));
                }

                var duplicateStructures = new List<string>();

                foreach (var lot in _projectModel.ChildModels.TraverseDepthFirst(x => x.ChildModels)
                .OfType<ReleaseLotTractModel>())
                {
                    // Grouped per lot: two rows referenced "A" in one lot report "A", but the same
                    // reference in two different lots is not flagged.
                    duplicateStructures.AddRange(
                        lot.ChildModels.OfType<StructureTractModel>()
                        .GroupBy(x => x.Reference)
                        .Where(x => x.Count() > 1)
                        .Select(x => x.Key));
                }

                if (duplicateStructures.Any())
                {
                    rules.Add(new BrokenRule("Structure_Reference_Unique", duplicateStructures));
                }
            }

            return rules;
        }

        /// <summary>
        /// After the base discard, the reference numbers held by the project and by every reference
        /// model in the tree are cancelled.
        /// </summary>
        public override void DiscardChanges()
        {
            base.DiscardChanges();
            _projectModel.CancelReferenceNumber();
            _projectModel.UpdateChildModels<TractReferenceModel>(x => x.CancelReferenceNumber());
        }

        /// <summary>
        /// Copies site name, sales delivery area, project notes and user-defined values from a
        /// freshly cloned master transaction into the lot's transaction. CreateReleases calls it
        /// for every lot on each save, saved lots included.
        /// </summary>
        public void CopyMasterProperties(ReleaseLotTractModel lotTractModel)
        {
            // Holds _projectModel's entity, the release project; it is used only for its
            // facility's user-defined field collection.
            var masterProject = (Project)_projectModel.Entity;

            var masterTransaction =
                _otmbc.GetClonedOrderTransaction(MasterTransactionKey.Id, out _);

            _otmbc.RealizeShallowLoadedOrderTransaction(masterTransaction);
            lotTractModel.OrderTransaction.JobSiteInfo.SiteName =
                masterTransaction.JobSiteInfo.SiteName;
            lotTractModel.OrderTransaction.JobSiteInfo.SalesDeliveryAreaId =
                masterTransaction.JobSiteInfo.SalesDeliveryAreaId;

            // Notes are touched only when the master has any. For each note type the release note
            // is overwritten, or created with OwnerDbId 0, and gets empty text when the master has
            // no note of that type.
            if (masterTransaction.GetProjectNotes().Any())
            {
                foreach (var noteType in ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.OrderTransactionProjectNoteType))
                {
                    var masterNote =
                        masterTransaction.ProjectNotes.FirstOrDefault(x => x.NoteType == noteType);
                    var releaseNote =
                        lotTractModel.OrderTransaction.ProjectNotes.FirstOrDefault(
                            pn => pn.NoteType == noteType);
                    if (releaseNote != null)
                    {
                        releaseNote.Note = masterNote?.Note ?? string.Empty;
                    }
                    else
                    {
                        lotTractModel.OrderTransaction.GetProjectNotes().Add(new ProjectNote
                        {
                            OwnerId = lotTractModel.OrderTransaction.Id,
                            OwnerDbId = 0,
                            OwnerType = CommonBusinessObjectType.OrderTransaction,
                            NoteType = noteType,
                            Note = masterNote?.Note ?? string.Empty
                        });
                    }
                }
            }
            // Transaction-level values are added first so that CopyUserDefinedValues finds a
            // target for each field; formula fields are not copied.
            _udvmbc.AddNewUserDefinedValuesToParent(masterProject.Facility.UserDefinedFieldCollection,
                UserDefinedFieldLevel.Transaction,
                lotTractModel.OrderTransaction, null, null,
                new DynamicPropertyCalculatorProvider(null).GetCalculators(lotTractModel.OrderTransaction));

            CopyUserDefinedValues(lotTractModel.OrderTransaction.UserDefinedValues, masterTransaction.UserDefinedValues);
        }

        /// <summary>
        /// Sets a wait cursor and runs CreateReleases on the progress dialog's BackgroundWorker.
        /// Afterwards it saves the chosen status as the default, returns _rules as the result, and
        /// closes any opened site-specific models.
        /// </summary>
        protected override ResultInfo DoSave()
        {
            var result = ResultInfo.ValidResult;

            Mouse.OverrideCursor = Cursors.Wait;
            var windowModel = new ProgressDialogWindowViewModelInitArgs(
                string.Format(
                    Resource.CreateTractRelease_DialogTitle + _projectModel.Reference),
                Resource.CreateTractRelease_DialogInfo,
                true,
                false,
                0,
                0,
                0);

            var viewmodel =
                _commonDialogService.CreateProgressDialog(windowModel, CreateReleases, null);

            // The worker is started before the modal ShowDialog, which blocks this method, so
            // _rules is read only after the dialog returns.
            viewmodel.BackgroundWorker.RunWorkerAsync();
            viewmodel.View.ShowDialog();

            // Saved even when _rules holds errors; the constructor uses it as the default status
            // for the next new release.
            _systemSettings.DefaultTractReleaseBuilderSelectionListItemId = _statusDetail.TransactionStatusId;
            ManagerBCMapper.Instance.GetManagerBC<SystemSettingsManagerBC, SystemSettings>().Update(_systemSettings);

            if (_rules.Any())
            {
                result = new ResultInfo(_rules);
            }

            CloseOpenedModels();
            Mouse.OverrideCursor = null;

            return result;
        }

        /// <summary>
        /// During a review with pending changes, the close is dropped when AcceptChanges returns
        /// false.
        /// </summary>
        protected override void OnRequestClose(RequestCloseEventArgs e)
        {
            if (IsReviewing && ChangeTracker?.HasChanges == true && !AcceptChanges())
            {
                return;
            }

            base.OnRequestClose(e);
        }

        protected override Guid GetQuerySettingsId()
        {
            return _tractReleaseViewModelSettingsId;
        }

        /// <summary>
        /// Replaces the grid filters with one on structure database id. With no saved ids, it
        /// filters for id -1 rather than an empty list. Otherwise the ids are joined as quoted
        /// values, e.g. 12 and 15 give "'12','15'", and inserted first in parentheses.
        /// </summary>
        protected override void ResetReleaseFilters(QueryPacket queryPacket)
        {
            var structureIdMetadata = MetadataHelper.GetBusinessPropertyMetadata(Metadata.StructureBusinessPropertyStructureDBId);
            queryPacket.Filters.Clear();

            if (!_structureIdsForReview.Any())
            {
                queryPacket.QueryFilters.Add(new QueryFilter(
                    QueryFilterOpenParenthesis.Zero,
                    structureIdMetadata,
                    QueryFilterCriterion.EQ,
                    (-1).ToString(),
                    QueryFilterCloseParenthesis.Zero,
                    QueryFilterOperand.Zero,
                    false,
                    false));
            }
            else
            {
                StringBuilder stringbuilder = new StringBuilder();
                foreach (var structureId in _structureIdsForReview)
                {
                    var converter = "'{0}'";
                    if (structureId != _structureIdsForReview.Last())
                    {
                        converter = converter + ",";
                    }
                    stringbuilder.Append(string.Format(converter, structureId));
                }
                queryPacket.QueryFilters.Insert(0, new QueryFilter(
                    QueryFilterOpenParenthesis.One,
                structureIdMetadata,
                QueryFilterCriterion.LTE,
                stringbuilder.ToString(),
                QueryFilterCloseParenthesis.One
                , QueryFilterOperand.Zero, false, false));
            }
        }

        /// <summary>
        /// Clears the previous review ids, then Save runs DoSave, and SaveStructure adds the ids
        /// saved now. Only after a successful save does the window switch to review mode and
        /// rebuild the release grid.
        /// </summary>
        private void ReviewRelease()
        {
            _structureIdsForReview.Clear();
            if (IsReviewing == false && Save())
            {
                IsReviewing = true;
                InitializeReleaseGrid();
            }
        }

        /// <summary>
        /// Grows by appending new lots and shrinks by removing the last reference model, e.g. 3 to
        /// 1 removes lot 3 then lot 2, cancelling the reference numbers of each removed lot and its
        /// rows.
        /// </summary>
        private void UpdateLotQuantity()
        {
            while (_numberOfLots > _projectModel.ChildModels.Count)
            {
                _projectModel.ChildModels.Add(CreateOrderTransactionModel());
            }

            while (_numberOfLots < _projectModel.ChildModels.Count)
            {
                var lastTransaction = _projectModel.ChildModels.OfType<TractReferenceModel>().Last();
                lastTransaction.CancelReferenceNumber();
                lastTransaction.UpdateChildModels<TractReferenceModel>(x => x.CancelReferenceNumber());
                _projectModel.ChildModels.Remove(lastTransaction);
            }
            // The set of rows has changed, so both commands whose enablement depends on the rows
            // are re-evaluated.
            _removeModelFromLotCommand.RaiseCanExecuteChanged();
            _generateAllReferencesCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Creates an unsaved transaction in the release project whose parent is the quote
        /// transaction and whose header fields copy the dialog's current values. The customer is
        /// the picked one, else the loaded customer id; tax on delivery and buried discount default
        /// to false when there are no block details.
        /// </summary>
        private ReleaseLotTractModel CreateOrderTransactionModel()
        {
            var sourceOrderTransaction = _otmbc.Get(QuoteTransactionKey.UniqueId, QuoteTransactionKey.Id);

            var orderTransaction = OrderTransactionBC.CreateEntity(_projectModel.Entity as Project,
                _statusDetail?.TransactionStatus,
                _activeAccessibleFacilities);
            orderTransaction.ParentTransactionType = ParentTransactionType.Quote;
            orderTransaction.ParentTransactionId = sourceOrderTransaction.Id;
            orderTransaction.ParentTransactionDbId = sourceOrderTransaction.DatabaseId;
            orderTransaction.CustomerId = _customer?.Id ?? _transactionCustomerId;
            orderTransaction.TaxRateGroupId = sourceOrderTransaction.TaxRateGroupId;
            orderTransaction.Category = _transactionCategory;
            orderTransaction.SalesPersonId = _salesPerson?.Id ?? Guid.Empty;
            orderTransaction.PurchaseOrderNumber = _transactionPurchaseOrder;
            orderTransaction.DeliveryCostCalculation.IsTaxOnDelivery = _companyProfileBlockRelation?.CompanyProfileBlockDetails?.HasTaxOnDelivery == true;
            orderTransaction.IsDiscountBuried = _companyProfileBlockRelation?.CompanyProfileBlockDetails?.BuryDiscount == true;
            orderTransaction.Name = _transactionName;

            var orderTransactionModel = new ReleaseLotTractModel(orderTransaction, (Project)_projectModel.Entity,
                _statusDetail,
                (_projectModel.ChildModels.Count + 1));

            return orderTransactionModel;
        }

        /// <summary>
        /// Runs on the progress dialog's worker. A new project is saved first, and its rules stop
        /// the whole run. Then each lot gets the master properties, its transaction is saved if
        /// new, and its structures are saved, formulas recalculated and the transaction updated.
        /// </summary>
        private void CreateReleases(object sender, DoWorkEventArgs e)
        {
            _rules.Clear();

            if (_projectModel.Entity.DatabaseId == null)
            {
                _rules.AddRange(
                    _commonTractMethods.SaveProject((Project)_projectModel.Entity));
                if (_rules.Any())
                {
                    return;
                }
            }

            _projectModel.UpdateChildModels<ReleaseLotTractModel>(x =>
            {
                CopyMasterProperties(x);

                if (x.OrderTransaction.DatabaseId == null)
                {
                    _rules.AddRange(
                        _commonTractMethods.SaveOT(x.OrderTransaction, (Project)_projectModel.Entity, _customer,
                            _salesPerson, _statusDetail, null));
                    // Returning from the lambda skips only this lot when its transaction could not
                    // be saved; the other lots still run.
                    if (x.OrderTransaction.DatabaseId == null)
                    {
                        return;
                    }
                }

                _rules.AddRange(SaveStructure(x));
                RecalculateFormulaUDFs(x);
                _otmbc.Update(x.OrderTransaction);
            });
        }

        /// <summary>
        /// Picks up the chosen customer (null if none). It sets the sales person from the block
        /// relation, which clears it when there is none, and reloads contacts. Lot defaults,
        /// references and the sales person list are applied only when block details exist.
        /// </summary>
        private void SearchCustomerHandler(IEnumerable<CompanyProfile> selectedCustomers)
        {
            _customer = selectedCustomers.FirstOrDefault();
            var blockRelationManager = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileBlockRelationManagerBC, CompanyProfileBlockRelation>();
            SalesPerson = blockRelationManager.GetCompanyProfileBlockRelation(_customer, _facility)?.CompanyProfileBlockDetails?.SalesPerson;
            CurrentContacts = _customer == null
                ? null
                : ManagerBCMapper.Instance.GetManagerBC<ContactManagerBC, Contact>().GetContactsFromCompanyProfile(_customer);
            _companyProfileBlockRelation = blockRelationManager.GetCompanyProfileBlockRelation(_customer, _facility);

            if (_companyProfileBlockRelation?.CompanyProfileBlockDetails != null)
            {
                // Only unsaved transactions take the customer's tax-on-delivery, buried-discount
                // and customer id.
                _projectModel.UpdateChildModels<ReleaseLotTractModel>(x =>
                {
                    if (x.OrderTransaction.DatabaseId == null)
                    {
                        x.OrderTransaction.DeliveryCostCalculation.IsTaxOnDelivery = _companyProfileBlockRelation.CompanyProfileBlockDetails.HasTaxOnDelivery;
                        x.OrderTransaction.IsDiscountBuried = _companyProfileBlockRelation.CompanyProfileBlockDetails.BuryDiscount;
                        x.OrderTransaction.CustomerId = _customer.Id;
                    }
                });

                // For an unsaved project, statuses are reapplied and customer-code references
                // regenerated before the pass below, which does the same for every lot.
                if (_projectModel.Entity.DatabaseId == null)
                {
                    _projectModel.UpdateChildModels<ReleaseLotTractModel>(x =>
                    {
                        x.StatusDetail = _statusDetail;
                        x.RegenerateReferenceAfterPropertyChange(
                            ApplicationSelectionListItemType.ReferenceTypeCustomerCode);
                    });
                }

                _projectModel.UpdateChildModels<ReleaseLotTractModel>(x =>
                {
                    x.RegenerateReferenceAfterPropertyChange(
                        ApplicationSelectionListItemType.ReferenceTypeCustomerCode);
                });

                // The list is limited to the facility and the customer's sales delivery area and
                // sorted by full name.
                _salesPeople.Reset(
                    _skilledEmployeeService.GetSalesPersonsByFacility(_facility, _companyProfileBlockRelation?.CompanyProfileBlockDetails?.SalesDeliveryArea)
                        .OrderBy(employee => employee.FullName));

                // The block details' sales person wins; otherwise the one linked to the company
                // profile is used, if any.
                if (_companyProfileBlockRelation?.CompanyProfileBlockDetails?.SalesPerson != null)
                {
                    SalesPerson = _companyProfileBlockRelation.CompanyProfileBlockDetails.SalesPerson;
                    return;
                }

                var salesPersonId = blockRelationManager.GetSalesPersonByCompanyProfile(_customer.Id);
                if (salesPersonId.HasValue)
                {
                    SalesPerson = ManagerBCMapper
                        .Instance.GetManagerBC<EmployeeManagerBC, Employee>()
                        .Get(salesPersonId.Value);
                }
            }
        }

        /// <summary>
        /// Opens the company profile editor, then reloads the contacts and, when the block details
        /// name a main contact, selects it.
        /// </summary>
        private void ViewContactDetails()
        {
            if (_customer != null)
            {
                _commonFunctionService.OpenEditCompanyProfileDialog(_customer.Id, _facility, Guid.Empty, _orderTransactionContact);
                // Setting null first makes the next assignment count as a change even if the same
                // list instance comes back.
                CurrentContacts = null;
                CurrentContacts = ManagerBCMapper.Instance.GetManagerBC<ContactManagerBC, Contact>().GetContactsFromCompanyProfile(_customer);

                if (_companyProfileBlockRelation?.CompanyProfileBlockDetails?.MainContactId.HasValue == true)
                {
                    OrderTransactionContact = CompanyProfileBlockDetailsManagerBC.GetMainContact(_customer, _companyProfileBlockRelation.CompanyProfileBlockDetails);
                }
            }
        }

        /// <summary>
        /// For each unsaved row in the lot, the master structure is found through the row's quote
        /// structure and copied into the lot's transaction. The copy is then linked or given
        /// filtered model files, priced, optionally reversed, and collected. Afterwards the
        /// structures and the transaction are price-locked, job numbers and names updated, and the
        /// saved ids recorded for review.
        /// </summary>
        private List<BrokenRule> SaveStructure(ReleaseLotTractModel releaseLot)
        {
            var brokenRules = new List<BrokenRule>();
            var updatedStructureList = new List<Structure>();
            // Unlocked while structures and prices change, then locked again after the loop.
            releaseLot.OrderTransaction.IsPriceLocked = false;
            IModelApp modelInterface = PluginProvider.GetModelApplicationPlugIn(releaseLot.OrderTransaction.UseAlternateDesignPath);


            // The master project is loaded again for each lot, so copies use current master data
            // rather than the constructor's snapshot.
            var masterProject =
                _pmbc.Get(MasterProjectKey.UniqueId, MasterProjectKey.Id);

            foreach (var ot in masterProject.GetOrderTransactions())
            {
                _otmbc.RealizeShallowLoadedOrderTransaction(ot);
            }

            var deliveryCostCalculator = _deliveryCostCalculatorFactory.Create(releaseLot.OrderTransaction);
            var structuresByDBId =
                masterProject.GetOrderTransactions().SelectMany(x => x.Structures).ToDictionary(x => x.DatabaseId, x => x);

            foreach (ReleaseStructureTractModel structure in releaseLot.ChildModels.Where(x => x.Entity.DatabaseId == null))
            {
                IPriceableTransaction pricingTransactionTemp = releaseLot.OrderTransaction;
                // A separate engine on the release transaction, used only for the displayed-price
                // override; SetReleasePricing uses _pricingEngine, which was built on the quote
                // transaction.
                IPricingEngine pricingEngineTemp = PricingEngineFactory.Create(pricingTransactionTemp);
                var structureId = structure.QuoteStructure.QuoteStructureDbId ??
                                  structure.QuoteStructure.DatabaseId;
                // Same id rule as elsewhere: the quote structure's QuoteStructureDbId, else its
                // DatabaseId; a missing key throws.
                var masterStructure = structuresByDBId[structureId.Value];
                var mappedIDs = GetMappedIDsForCopiedStructure(masterStructure, releaseLot.OrderTransaction);

                structure.QuoteStructure.ModelSyncDateTime = DateTime.Today;
                var workingStructure = masterStructure.GetCopy(ProjectCopySettings.Transaction, mappedIDs);
                // Keeps the master's name unless the row has a non-blank one.
                workingStructure.Name = !string.IsNullOrWhiteSpace(structure.Name)
                    ? structure.Name : workingStructure.Name;
                workingStructure.JobSiteInfo = releaseLot.OrderTransaction.JobSiteInfo;
                workingStructure.JobSiteInfoId = releaseLot.OrderTransaction.JobSiteInfoId;
                workingStructure.TransactionsDbId = releaseLot.OrderTransaction.DatabaseId.Value;
                workingStructure.Reference = structure.Reference;
                workingStructure.SelectedOrientationDbId = structure.SelectedOrientationDbId;
                workingStructure.QuoteStructureDbId =
                    structure.QuoteStructure.DatabaseId;
                // Cleared here; linked rows get their master link through LinkStructure below.
                workingStructure.TractMasterStructuresDbId = null;

                bool optionsSelected = false;
                if (structure.SelectedOptions.Any())
                {
                    optionsSelected = true;
                }

                var modelPath = ModelRetrievalAPI.GetModelPathByModelId(masterStructure.ModelId.Value).FilePath;
                // Saved and sync times become now only if the master's model file exists, else
                // default(DateTime).
                workingStructure.ModelSavedDateTime = FileSystemLogger.File.Exists(modelPath) ? DateTime.Now : default(DateTime);
                workingStructure.ModelSyncDateTime = workingStructure.ModelSavedDateTime;

                // A save is required unless transaction save suppression is active.
                var isSaveRequired = !_featureSuppressionHelper.GetIsSuppressed(null, FeatureSuppressionTypes.TransactionSaveSuppression);

                // Linked copies pass null for the file name list and are then linked to the master
                // with the copy's sync time.
                if (structure.IsLinkedToMaster)
                {
                    brokenRules.AddRange(_strmbc.SaveCopyOfStructure(workingStructure, releaseLot.OrderTransaction,
                        (Project)_projectModel.Entity,
                        masterStructure, isSaveRequired, mappedIDs, null, true));
                    _strmbc.LinkStructure(workingStructure, masterStructure.Id, masterStructure.DatabaseId.Value, releaseLot.Entity as OrderTransaction, workingStructure.ModelSyncDateTime);
                }
                else
                {
                    // Unlinked copies keep the master's model timestamps instead of the ones set
                    // above.
                    workingStructure.ModelSavedDateTime = masterStructure.ModelSavedDateTime;
                    workingStructure.ModelSyncDateTime = masterStructure.ModelSyncDateTime;
                    //Only roof and floor trusses take part in release group filtering
                    var componentItems = _strmbc.GetItems(masterStructure).OfType<ComponentItem>().Where(componentItem => componentItem.Component.IsRoofTruss || componentItem.Component.IsFloorTruss).ToList();
                    var releaseGroupTrussFileNames = new List<ComponentItem>();

                    IEnumerable<string> modelFileNames;
                    var xmlText = workingStructure.ReleaseGroupLevelFilterXML;
                    // Release group filtering applies only when the copy carries filter XML.
                    var releaseGroupNodes = string.IsNullOrWhiteSpace(xmlText)? null: MgmtSchemeManagerBC.GetReleaseGroupLevelSettingNodesFromString(xmlText);

                    if (releaseGroupNodes != null)
                    {
                        // The "UnGrouped" node is taken out, so only named groups decide whether
                        // filtering happens.
                        var ungroupnodes = releaseGroupNodes.ChildImportTemplateNodes.FirstOrDefault(node => node.Name == "UnGrouped");
                        releaseGroupNodes.ChildImportTemplateNodes.Remove(ungroupnodes);

                        if(releaseGroupNodes.ChildImportTemplateNodes.Any())
                        {

                            var releaseGroupSettings = new FramingModelCreationArgs()
                            {
                                SectionsToCreate = FramingModelSections.ReleaseGroup
                            };
                            // Reads only the release group section of the master model to learn
                            // which entities each subgroup holds.
                            var rgNodes = modelInterface.GetModelInfo(masterStructure.ModelId.Value, false, releaseGroupSettings).FramingModel.ReleaseGroup.Subgroups;

                            foreach (ImportGroupNode releaseGroupNode in releaseGroupNodes.ChildImportTemplateNodes)
                            {
                                if(releaseGroupNode.IsSelected)
                                {
                                    var rgn = rgNodes.FirstOrDefault(rg => rg.Name == releaseGroupNode.Name);
                                    // Iterates a copy so items can be removed; once a truss
                                    // matches a selected group it is taken out and cannot match a
                                    // later group.
                                    foreach (ComponentItem componentItem in componentItems.ToList())
                                    {
                                        if (rgn != null && rgn.EntityItems.Any(entityItem => entityItem.Name == componentItem.Name))
                                        {
                                            releaseGroupTrussFileNames.Add(componentItem);
                                            componentItems.Remove(componentItem);
                                        }
                                    }
                                }
                            }

                            // Names of the trusses found in selected groups; an empty sequence
                            // when no selected group matched.
                            modelFileNames = releaseGroupTrussFileNames.Select(item => item.Name);
                        }
                        else
                        {
                            // With no named groups, or no filter XML, every truss file of the
                            // master is used.
                            modelFileNames = _strmbc.GetTrussFileNames(masterStructure);
                        }
                    }
                    else
                    {
                        modelFileNames = _strmbc.GetTrussFileNames(masterStructure);
                    }

                    brokenRules.AddRange(_strmbc.SaveCopyOfStructure(workingStructure, releaseLot.OrderTransaction, (Project)_projectModel.Entity, masterStructure, isSaveRequired, mappedIDs, modelFileNames, true));

                    // Writes the picked options into the copy's model file, using the job
                    // reference cached in _modelOptionPairs when the options were selected in
                    // SelectSiteSpecificOptions.
                    if (optionsSelected == true)
                    {
                        modelPath = ModelRetrievalAPI.GetModelPathByModelId(workingStructure.ModelId.Value).FilePath;
                        modelInterface.ExportSiteSpecificOptionModel(_modelOptionPairs[masterStructure.Id].JobReference, modelPath, structure.SelectedOptions.ToList());
                    }
                }

                // Refreshed after the structure save has changed the transaction.
                releaseLot.OrderTransaction.TimeStamp =
                    _otmbc.UpdateTransactionTimeStamp(releaseLot.OrderTransaction.Id);

                _strmbc.DeleteSealsDirectory(workingStructure);

                workingStructure.IsPriceLocked = false;

                //set the pricing
                SetReleasePricing(releaseLot, structure.QuoteStructure, workingStructure, masterStructure, deliveryCostCalculator);

                if (structure.IsReversed)
                {
                    _structureReverser.ReverseStructure(workingStructure);
                }

                // A non-zero displayed price overrides the quote price set just above; zero leaves
                // the quote price.
                if (structure.DisplayedContractPrice != 0)
                {
                    pricingEngineTemp.SetPrice(PricingFields.ContractPrice, releaseLot.OrderTransaction

                       , workingStructure, structure.DisplayedContractPrice);
                }

                updatedStructureList.Add(workingStructure);
            }
            // Locks prices only after every structure in the lot has been priced.
            updatedStructureList.ForEach(x =>
            {
                x.IsPriceLocked = true;
            });

            releaseLot.OrderTransaction.IsPriceLocked = true;

            // Job numbers derive from the lot transaction's reference.
            _strmbc.UpdateJobNumbers(updatedStructureList, releaseLot.OrderTransaction.Reference);
            _strmbc.UpdateStructureJobNames(updatedStructureList, _projectModel.Entity as Project, releaseLot.OrderTransaction);
            RecalculateFormulaUDFs(releaseLot);
            _otmbc.Update(releaseLot.OrderTransaction);

            // Scheduling units are rebuilt for the lot with an empty change list.
            ManagerBCMapper.Instance.GetManagerBC<SchedulingUnitManagerBC, SchedulingUnit>().RemoveCreateAndUpdateSchedulingUnits(releaseLot.OrderTransaction, new List<ChangedEntity>(), false);
            // Only structures that received a database id are added to the review list.
            _structureIdsForReview.AddRange(updatedStructureList.Where(x => x.DatabaseId != null).Select(x => x.DatabaseId.Value));

            return brokenRules;
        }

        /// <summary>
        /// Copies quote pricing into the copy, stores the transaction and sums its pricing. The
        /// copy's delivery cost is then set to the master's and added to the transaction total,
        /// e.g. 100 + 40 gives 140. Finally the quote contract price is set on the transaction's
        /// own instance of the copy; First throws if it is not there.
        /// </summary>
        private void SetReleasePricing(ReleaseLotTractModel releaseLot, Structure quoteStructure, Structure workingStructure, Structure masterStructure, IDeliveryCostCalculator deliveryCostCalculator)
        {
            _pricingEngine.CopyPricingFields(releaseLot.OrderTransaction, workingStructure, quoteStructure);
            _otmbc.Update(releaseLot.OrderTransaction);
            _pricingEngine.SumPricingToOT(releaseLot.OrderTransaction);

            // Set the Delivery Cost for the working structure to be the same as the delivery for the master structure
            deliveryCostCalculator.SetDeliveryCost(workingStructure.Pricing, masterStructure.Pricing.DeliveryCost);
            deliveryCostCalculator.SetTotalDeliveryCost(releaseLot.OrderTransaction, releaseLot.OrderTransaction.Pricing.DeliveryCost + masterStructure.Pricing.DeliveryCost);

            var structure1 =
                releaseLot.OrderTransaction.Structures.First(x => x.Id == workingStructure.Id);
            _pricingEngine.SetPrice(PricingFields.ContractPrice,

                releaseLot.OrderTransaction

                , structure1, quoteStructure.Pricing.GetContractPrice(quoteStructure));
        }

        /// <summary>
        /// Maps old ids to new for the copy: source project to destination project, source
        /// transaction to destination transaction, and each tracking point to the destination
        /// tracking point with the same definition. Tracking points with no match are left out.
        /// </summary>
        private Dictionary<Guid, Guid> GetMappedIDsForCopiedStructure(Structure sourceStructure, OrderTransaction destinationOT)
        {
            Dictionary<Guid, Guid> mappedIDs = new Dictionary<Guid, Guid>();
            OrderTransaction sourceOT = EntityCacheFactory.Instance.GetCache<OrderTransaction>().GetValue(sourceStructure.TransactionsId);

            mappedIDs.Add(sourceOT.ProjectId, destinationOT.ProjectId);
            mappedIDs.Add(sourceOT.Id, destinationOT.Id);
            foreach (var sourceOtTp in sourceOT.TrackingPoints)
            {
                var destinationOtTp =
                    destinationOT.TrackingPoints.FirstOrDefault(
                        tp => tp.TrackingPointDefinitionId == sourceOtTp.TrackingPointDefinitionId);
                if (destinationOtTp != null)
                {
                    mappedIDs.Add(sourceOtTp.Id, destinationOtTp.Id);
                }
            }

            return mappedIDs;
        }

        /// <summary>
        /// The reference is cancelled before the row leaves the lot that contains it.
        /// </summary>
        private void RemoveModelFromLot(ReleaseStructureTractModel model)
        {
            model.CancelReferenceNumber();
            _projectModel.ChildModels.FirstOrDefault(x => x.ChildModels.Contains(model))
                .ChildModels.Remove(model);
        }

        /// <summary>
        /// A null lot is ignored; the command is re-evaluated because a new row may need a
        /// reference.
        /// </summary>
        private void AddModelToLot(ReleaseLotTractModel model)
        {
            model?.AddChildModel();

            _generateAllReferencesCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Runs generation only on models that can generate now, leaving the others as they are.
        /// </summary>
        private void GenerateAllReferences()
        {
            _projectModel.UpdateChildModels<TractReferenceModel>(x =>
            {
                if (x.GenerateReferenceCommand.CanExecute())
                {
                    x.GenerateReferenceCommand.Execute();
                }
            });
        }

        /// <summary>
        /// Applies only when the first lot and its first row exist and have the expected release
        /// types.
        /// </summary>
        private void SetInitialLotInformationPlan(Structure structure)
        {
            if (ContextEntityKey.BusinessObjectMetadataId == Metadata.BusinessObjectStructure)
            {
                if (ProjectModel.ChildModels?.Count >0)
                {
                    var lotTractModel = ProjectModel.ChildModels[0] as ReleaseLotTractModel;
                    if (lotTractModel != null)
                    {
                        if (lotTractModel.ChildModels?.Count > 0)
                        {
                            var structureTractModel = lotTractModel.ChildModels[0] as ReleaseStructureTractModel;
                            if (structureTractModel != null)
                            {
                                structureTractModel.QuoteStructure = structure;
                                UpdateLotAndStructureModels(lotTractModel, structureTractModel);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The structure is the grid row and the lot is the content of its parent tree node; both
        /// must be present, with a quote structure set, before anything updates.
        /// </summary>
        private void ChangeLotInformationPlanName(RowData rowData)
        {
            if (rowData is TreeListRowData rowDataObject)
            {
                var structureTractModel = rowDataObject.Row as ReleaseStructureTractModel;
                var lotTractModel = rowDataObject.Node?.ParentNode?.Content as ReleaseLotTractModel;

                if (lotTractModel != null)
                {
                    if (structureTractModel?.QuoteStructure != null)
                    {
                        UpdateLotAndStructureModels(lotTractModel, structureTractModel);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the row and its lot from the chosen quote structure. The row gets the master's
        /// option availability and name plus the quote contract price. The lot gets the plan name
        /// and orientation definition from the entry whose quote structure is this same instance.
        /// </summary>
        private void UpdateLotAndStructureModels(ReleaseLotTractModel lotModel, ReleaseStructureTractModel structureModel)
        {
            var structureId = structureModel.QuoteStructure.QuoteStructureDbId ??
                              structureModel.QuoteStructure.DatabaseId.Value;

            var masterStructure = _masterStructuresByDBId[structureId];
            structureModel.AreOptionsAvailable = masterStructure.HasSiteSpecificOptions;
            structureModel.Name = masterStructure.Name;
            structureModel.DisplayedContractPrice = structureModel.QuoteStructure.Pricing.GetContractPrice(structureModel.QuoteStructure);
            lotModel.OrderTransaction.PlanName =
                _quoteStructuresWithPlan.FirstOrDefault(x => x.Item1 == structureModel.QuoteStructure)?.Item2
                    .PlanName;
            lotModel.AssociatedQuoteStructureDbId = structureModel.QuoteStructure.DatabaseId;
            lotModel.OrderTransaction.SelectedOrientationDefinitionDbId = _quoteStructuresWithPlan.FirstOrDefault(x => x.Item1 == structureModel.QuoteStructure)?.Item2.OrientationDefinitionId;

            // With an orientation definition, the lot offers its standard and reverse orientation
            // and selects the standard one; without one, the choices are cleared.
            if (lotModel.OrderTransaction.SelectedOrientationDefinitionDbId != null)
            {
                _planOrientationDefinition = ManagerBCMapper.Instance.GetManagerBC<OrientationManagerBC, OrientationDefinition>().Get(Guid.Empty, lotModel.OrderTransaction.SelectedOrientationDefinitionDbId);
                lotModel.SelectedOrientationDefinitionDbId = _planOrientationDefinition.DatabaseId;
                lotModel.Orientations =
                    new ObservableCollection<string>() { _planOrientationDefinition.StandardOrientation, _planOrientationDefinition.ReverseOrientation };
                lotModel.SelectedOrientation = lotModel.Orientations.First();
            }
            else
            {
                lotModel.SelectedOrientationDefinitionDbId = null;
                lotModel.Orientations.Clear();
            }
        }

        /// <summary>
        /// Reads the master's model file for site specifics only once and caches it. It then shows
        /// the options dialog with the available and current choices, and stores the selected
        /// option ids only when the dialog returns true.
        /// </summary>
        private void SelectSiteSpecificOptions(ReleaseStructureTractModel structureModel)
        {
            var structureId = structureModel.QuoteStructure.QuoteStructureDbId ??
                              structureModel.QuoteStructure.DatabaseId.Value;

            var masterStructure = _masterStructuresByDBId[structureId];

            if (_modelOptionPairs[masterStructure.Id] == null)
            {
                // Single requires exactly one master transaction with this structure's parent id.
                _modelOptionPairs[masterStructure.Id] = _modelFileReader.ReadModelFileForSiteSpecifics(masterStructure, _masterTransactions.Single(t => t.Id == masterStructure.ParentId));
            }

            if (_modelOptionPairs[masterStructure.Id] != null)
            {
                structureModel.Options = _modelOptionPairs[masterStructure.Id].SiteSpecifics.ToList();
            }

            var view = _container.Resolve<SelectSiteSpecificOptionsView>(new ParameterOverride("availableOptions", structureModel.Options), new ParameterOverride("selectedOptions", structureModel.SelectedOptions));

            view.ShowDialog();

            if (view.DialogResult.HasValue && view.DialogResult.Value)
            {
                structureModel.SelectedOptions = view.ViewModel.SelectedOptions.Select(x => x.Id).ToList();
            }
        }

        /// <summary>
        /// Driven by the target values: each takes the value of the source field with the same id,
        /// except formula fields, which RecalculateFormulaUDFs works out instead.
        /// </summary>
        private void CopyUserDefinedValues(IEnumerable<UserDefinedValue> userDefinedValues, IEnumerable<UserDefinedValue> sourceUserDefinedValues)
        {
            foreach (var udv in userDefinedValues)
            {
                var sourceUdv = sourceUserDefinedValues.FirstOrDefault(x => x.UserDefinedFieldId == udv.UserDefinedFieldId);
                if (sourceUdv != null && sourceUdv.UserDefinedField.DataType != DataType.Formula)
                {
                    udv.FieldValue = sourceUdv.FieldValue;
                }
            }
        }

        /// <summary>
        /// Chooses calculators by the runtime type of the lot model's entity; a type outside this
        /// list leaves calculators null before the values are refreshed.
        /// </summary>
        private void RecalculateFormulaUDFs(ReleaseLotTractModel lotTractModel)
        {
            var dynamicPropertyCalculatorProvider = new DynamicPropertyCalculatorProvider();
            IEnumerable<IDynamicPropertyCalculator> calculators = null;

            if (lotTractModel.Entity is Project project)
            {
                calculators = dynamicPropertyCalculatorProvider.GetCalculators(project);
            }
            else if (lotTractModel.Entity is OrderTransaction orderTransaction)
            {
                calculators = dynamicPropertyCalculatorProvider.GetCalculators(orderTransaction);
            }
            else if (lotTractModel.Entity is Structure structure)
            {
                calculators = dynamicPropertyCalculatorProvider.GetCalculators(structure);
            }
            else if (lotTractModel.Entity is ProjectGroup projectGroup)
            {
                calculators = dynamicPropertyCalculatorProvider.GetCalculators(projectGroup);
            }
            else if (lotTractModel.Entity is StructureGroup structureGroup)
            {
                calculators = dynamicPropertyCalculatorProvider.GetCalculators(structureGroup);
            }
            else if (lotTractModel.Entity is InvoiceGroup invoiceGroup)
            {
                calculators = dynamicPropertyCalculatorProvider.GetCalculators(invoiceGroup);
            }
            else if (lotTractModel.Entity is SupplierGroup supplierGroupGroup)
            {
                calculators = dynamicPropertyCalculatorProvider.GetCalculators(supplierGroupGroup);
            }
            else if (lotTractModel.Entity is Item item)
            {
                calculators = dynamicPropertyCalculatorProvider.GetCalculators(item, null);
            }

            _udvmbc.GetUserDefinedValueChangesFromParent(lotTractModel.Entity as IUserDefinedValuesAccessible, calculators);
        }

        /// <summary>
        /// During a review the releases are already saved, so cancelling returns with changes
        /// accepted; otherwise it discards, which cancels the reserved references, and closes with
        /// false.
        /// </summary>
        private void Cancel()
        {
            if (IsReviewing)
            {
                ReturnToMaster();
                return;
            }

            DiscardChanges();
            CloseOpenedModels();
            OnRequestClose(false);
        }

        /// <summary>
        /// Closes the site-specific jobs first, then accepts changes and closes with true.
        /// </summary>
        private void ReturnToMaster()
        {
            CloseOpenedModels();
            AcceptChanges();
            OnRequestClose(true);
        }

        /// <summary>
        /// Applies the flag to every structure row in every lot; SaveStructure reads it to pick
        /// linked or unlinked copying.
        /// </summary>
        private void SetReleasesLinkToMasters(bool isLinked)
        {
            foreach (ReleaseLotTractModel releaseLot in _projectModel.ChildModels)
            {
                foreach (ReleaseStructureTractModel releaseStructure in releaseLot.ChildModels)
                {
                    releaseStructure.IsLinkedToMaster = isLinked;
                }
            }
        }

        /// <summary>
        /// Nothing to close when no master had site options.
        /// </summary>
        private void CloseOpenedModels()
        {
            if (_modelFileLocationPairs == null || !_modelFileLocationPairs.Any())
            {
                return;
            }

            // The plugin is chosen from the first entry's design-path flag and then used for every
            // job.
            IModelApp modelInterface = PluginProvider.GetModelApplicationPlugIn(_modelFileLocationPairs.First().Value.Item2);

            foreach (var optionPair in _modelOptionPairs)
            {
                // Entries never read in SelectSiteSpecificOptions are still null and are skipped.
                if (optionPair.Value != null)
                {
                    modelInterface.CloseSiteSpecificJob(optionPair.Value.JobReference, _modelFileLocationPairs[optionPair.Key].Item1);
                }
            }
        }
    }
}
