/*
 * Turns a tract quote into release orders: a release project whose lots are order transactions,
 * each holding structures copied from master structures. The constructor either builds a new
 * release project from the master project or loads an existing one, resolves the quote
 * transaction, pairs its structures with plan information and indexes the master structures.
 * Header properties such as customer, sales person, status, category, name and purchase order are
 * pushed into the lot models through UpdateChildModels. DoSave runs CreateReleases inside a
 * progress dialog; it saves the project, each lot's transaction and then its copied, priced
 * structures, gathering broken rules in _rules.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using LormeNix.Administration.BusinessLogic.UserManagement;
using LormeNix.Administration.BusinessLogic.UserManagement.Contacts;
using LormeNix.Administration.BusinessLogic.UserManagement.Employees;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration.NumberingSystem;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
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
using LormeNix.Common.UI;
using LormeNix.Common.UI.Extensions;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.Helpers;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Model;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Integration.FramingModel;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.Diagnostics;
using LormeNix.ModelApp.Interfaces;
using LormeNix.Projects.UI.Dialogs.SelectSiteSpecificOptions;
using LormeNix.Projects.UI.Formatters;
using LormeNix.Projects.UI.Projects;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.ProjectManagement.BusinessEntities.Financials;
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
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using Prism.Events;
using Unity;
using Unity.Resolution;
using Resource = LormeNix.Fusion.Resources.Resource;

namespace LormeNix.Projects.UI.Dialogs.TractReleaseBuilder
{
    /// <summary>
    /// Overrides Validate, DoSave, DiscardChanges, OnRequestClose, GetQuerySettingsId and
    /// ResetReleaseFilters of its base class, and turns off the linked column there by returning
    /// false from ShowIsLinkedColumn.
    /// </summary>
    public class TractReleaseBuilderViewModel : BaseTractReleasesViewModel
    {
        #region Private Members

        // Private static ID for this View
        private static readonly Guid _tractReleaseViewModelSettingsId = new Guid("5D6884C6-973A-4585-B7E8-DC7714ACB7C5");
        private readonly IUnityContainer _container;
        private readonly Facility _facility;
        private readonly IEnumerable<TransactionStatusBlockDetail> _transactionStatusesCollection;
        /// <summary>
        /// These manager objects are fetched once per dialog instance and reused by the
        /// constructor, the save path and the lot helpers.
        /// </summary>
        private readonly ProjectManagerBC _pmbc = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();
        private readonly OrderTransactionManagerBC _otmbc = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
        private readonly StructureManagerBC _strmbc = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
        private readonly UserDefinedValueManagerBC _udvmbc = ManagerBCMapper.Instance.GetManagerBC<UserDefinedValueManagerBC, UserDefinedValue>();
        private readonly ISkilledEmployeeService _skilledEmployeeService;
        private readonly DedicatedSearchLookupViewModel<CompanyProfile> _customerLookUpViewModel;
        private readonly DelegateCommand<ReleaseLotTractModel> _addModelToLotCommand;
        private readonly DelegateCommand<ReleaseStructureTractModel> _removeModelFromLotCommand;
        private readonly CommonFunctionService _commonFunctionService;
        private readonly DelegateCommand _generateAllReferencesCommand;
        private readonly DelegateCommand _cancelCommand;
        private readonly DelegateCommand _returnToMasterCommand;
        private readonly DelegateCommand _viewContactsCommand;
        private readonly DelegateCommand _searchSalesPersonCommand;
        private readonly DelegateCommand<RowData> _quoteStructureChangedCommand;
        private readonly DelegateCommand<ReleaseStructureTractModel> _selectSiteSpecificOptionsCommand;
        private readonly DelegateCommand<bool> _setLinkCommand;
        private readonly DelegateCommand _reviewReleaseCommand;
        private readonly OrderTransaction _quoteTransaction;
        private readonly Project _quoteProject;
        private readonly ICommonDialogService _commonDialogService;
        private readonly StructureService _structureService;
        private readonly EnhancedObservableCollection<Employee> _salesPeople = new EnhancedObservableCollection<Employee>();
        private readonly ICommonTractMethods _commonTractMethods;
        private readonly IDeliveryCostCalculatorFactory _deliveryCostCalculatorFactory;
        private readonly IStructureReverser _structureReverser;
        private readonly Project _masterProject;
        private readonly EntityCollection<OrderTransaction> _masterTransactions;
        /// <summary>
        /// Keyed by master structure Id. The constructor adds a null entry for each master
        /// structure with site-specific options. SelectSiteSpecificOptions fills an entry the first
        /// time that structure's options are opened, and CloseOpenedModels closes the job of each
        /// entry that is not null. SaveStructure reads the JobReference here when a lot structure
        /// has selected options.
        /// </summary>
        private readonly IDictionary<Guid, IModelSiteSpecificOptionsInfo> _modelOptionPairs = new Dictionary<Guid, IModelSiteSpecificOptionsInfo>();
        /// <summary>
        /// Same keys as _modelOptionPairs; the value is the master model's file path and the
        /// UseAlternateDesignPath flag of the master transaction that holds the structure.
        /// CloseOpenedModels uses the path to close the job and the first flag to pick the plug-in.
        /// </summary>
        private readonly IDictionary<Guid, Tuple<string, bool>> _modelFileLocationPairs = new Dictionary<Guid, Tuple<string, bool>>();
        /// <summary>
        /// Database ids of the structures inserted by SaveStructure during the last save.
        /// ReviewRelease clears the list before saving, and ResetReleaseFilters turns it into the
        /// In filter of the review grid.
        /// </summary>
        private readonly List<long?> _structureIdsForReview = new List<long?>();
        /// <summary>
        /// All structures of the master project's transactions, keyed by DatabaseId. A quote
        /// structure's QuoteStructureDbId is used as the key, which is how a lot structure finds
        /// the master structure to copy and to read options from.
        /// </summary>
        private readonly IDictionary<long?, Structure> _masterStructuresByDBId;
        private readonly IModelFileReader _modelFileReader;
        private readonly FeatureSuppressionSettingsHelper _featureSuppressionHelper;
        private List<Facility> _activeAccessibleFacilities = new List<Facility>();
        private CompanyProfile _customer;
        private Employee _salesPerson;
        private ListCollectionView _transactionCategories;
        /// <summary>
        /// Starts at 1 to match the single lot a new release project gets; for an existing project
        /// the constructor sets it to the loaded lot count.
        /// </summary>
        private int _numberOfLots = 1;
        /// <summary>
        /// Each structure of the quote transaction, paired with the plan it belongs to; bound to
        /// the structure picker and searched by reference equality in ChangeLotInformationPlanName.
        /// </summary>
        private List<Tuple<Structure, PlanInformation>> _quoteStructuresWithPlan = new List<Tuple<Structure, PlanInformation>>();
        /// <summary>
        /// Written by CreateReleases on the progress dialog's worker and read by DoSave after the
        /// modal dialog returns; cleared at the start of each CreateReleases run.
        /// </summary>
        private List<BrokenRule> _rules = new List<BrokenRule>();
        private ObservableCollection<Contact> _currentContacts;
        private Contact _orderTransactionContact;
        private CompanyProfileBlockRelation _companyProfileBlockRelation;
        private ProjectTractModel _projectModel;
        private TransactionStatusBlockDetail _statusDetail;
        private string _transactionPurchaseOrder;
        private ApplicationSelectionListItem _transactionCategory;
        private Guid _transactionCustomerId;
        private string _transactionName;
        private SystemSettings _systemSettings;
        private readonly IPricingEngine _pricingEngine;
        private OrientationDefinition _planOrientationDefinition;
        private bool _isReviewing;
        #endregion

        /// <summary>
        /// Resolves the quote transaction and the release project, builds one lot model per release
        /// order (or one new lot), then reads plan information and master structures. The steps are
        /// ordered: statuses must exist before _statusDetail is picked, _projectModel must exist
        /// before SalesPerson is assigned because its setter updates the lots, and
        /// _quoteTransaction must be realized before its Structures are paired with plans.
        /// </summary>
        public TractReleaseBuilderViewModel(IUnityContainer container,
            Project masterProject,
            Project parentProject,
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
            OrderTransaction parentTransaction,
            ISkilledEmployeeService skilledEmployeeService,
            ICommonTractMethods commonTractMethods,
            IDeliveryCostCalculatorFactory deliveryCostCalculatorFactory,
            IStructureReverser structureReverser,
            IModelFileReader modelFileReader,
            FeatureSuppressionSettingsHelper featureSuppressionHelper,
            IProjectsController controller,
            IEventAggregator eventAggregator,
            ImportSyncService importSyncService,
            QueryPropertiesTemplateHelper templateHelper,
            IEditableQueryResultsManager resultsManager,
            LormeNix.Projects.UI.Services.IProjectsDialogService projectsDialogService)
            : base(savableViewModelDependencies, controller, eventAggregator, importSyncService, templateHelper, resultsManager, commonDialogService, projectsDialogService)
        {
            _container = container;
            _modelFileReader = modelFileReader;
            _masterProject = masterProject;
            _skilledEmployeeService = skilledEmployeeService;
            _commonTractMethods = commonTractMethods;
            _deliveryCostCalculatorFactory = deliveryCostCalculatorFactory;
            _structureReverser = structureReverser;
            _featureSuppressionHelper = featureSuppressionHelper;

            // The parent project's facility scopes the customer search, the initial statuses and
            // their privileges, and the sales person list.
            _facility = parentProject.Facility;
            _customerLookUpViewModel = customerLookUpViewModel;
            _customerLookUpViewModel.CompanyCommands = createNewAndEditCommandContainer;
            // The search callback takes the first selected employee, or null when nothing is
            // chosen, and goes through the SalesPerson setter so the lots are updated too.
            _searchSalesPersonCommand = new DelegateCommand(() =>
            {
                dedicatedSearchService.SearchSalesPersons(x => SalesPerson = x.FirstOrDefault());
            });
            // The company commands and the search query are tied to this facility, and
            // SearchCustomerHandler runs when the user picks a customer from the lookup.
            _customerLookUpViewModel.CompanyCommands.Organization = _facility;
            DedicatedSearchQuery query = new DedicatedSearchQuery(DedicatedSearchType.Company, Resource.DedicatedSearch_ListOfCompanies);
            query.AddConfigurationBlockCriteria((IOrganization)_facility);
            _customerLookUpViewModel.SetQuery(query, SearchCustomerHandler);

            // Works on a clone of the cached settings; DoSave later writes the chosen status into
            // it as the new default and saves it through SystemSettingsManagerBC.
            _systemSettings = EntityCacheFactory.Instance.GetCache<SystemSettings>().GetValue(ApplicationModel.SystemSetting.Id).Clone() as SystemSettings;
            _transactionCategories = systemConfigurationService.GetCategories(ApplicationSelectionListCategoryType.OrderTransactions);
            _viewContactsCommand = new DelegateCommand(ViewContactDetails);
            _addModelToLotCommand = new DelegateCommand<ReleaseLotTractModel>(AddModelToLot);
            // Enabled only while the structure has no DatabaseId, so structures already saved in
            // an earlier release cannot be removed from a lot here.
            _removeModelFromLotCommand = new DelegateCommand<ReleaseStructureTractModel>(RemoveModelFromLot, x => x?.Entity?.DatabaseId == null);
            _commonFunctionService = commonFunctionService;
            _commonDialogService = commonDialogService;
            _structureService = structureService;
            _cancelCommand = new DelegateCommand(Cancel);
            _returnToMasterCommand = new DelegateCommand(ReturnToMaster);
            _setLinkCommand = new DelegateCommand<bool>(SetReleasesLinkToMasters);
            // Enabled when any TractReferenceModel anywhere in the tree can generate its
            // reference. Because this is only evaluated on request, UpdateLotQuantity and
            // AddModelToLot raise CanExecuteChanged after changing the tree.
            _generateAllReferencesCommand = new DelegateCommand(GenerateAllReferences,
                                                                () => _projectModel
                                                                      .ChildModels.TraverseDepthFirst(x => x.ChildModels)
                                                                      .OfType<TractReferenceModel>()
                                                                      .Any(x => x.GenerateReferenceCommand.CanExecute()));
            _quoteStructureChangedCommand = new DelegateCommand<RowData>(ChangeLotInformationPlanName);
            // Like removal, site-specific options can only be chosen for structures that are not
            // yet saved.
            _selectSiteSpecificOptionsCommand = new DelegateCommand<ReleaseStructureTractModel>(SelectSiteSpecificOptions, x => x?.Entity?.DatabaseId == null);
            // Disabled during review; the IsReviewing setter raises CanExecuteChanged so the
            // button follows the flag.
            _reviewReleaseCommand = new DelegateCommand(ReviewRelease, () => !IsReviewing);

            // Each facility of the operating company is refreshed first, then kept only when it is
            // active, has the Manufacturing flag and the current user has Read on materials orders
            // there. The list is passed to OrderTransactionBC.CreateEntity for new lots.
            foreach (Facility facility in businessOrganizationConfigurationService.GetFacilities(ApplicationModel.OperatingCompany))
            {
                syncManager.AdminRefreshEntityEx(facility, true, new[] { typeof(Facility) });
                if (facility.Active == ActiveStatus.Active 
                    && facility.ProductType.HasFlag(FacilityTypes.Manufacturing) 
                    && ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.MaterialsOrders, facility).HasFlag(Privilege.Read))
                {
                    _activeAccessibleFacilities.Add(facility);
                }
            }

            TransactionStatusSorter sorter = new TransactionStatusSorter();
            // Where and OrderBy are deferred, so this sequence is evaluated again on each
            // enumeration over the collection the manager returned; only active statuses are kept,
            // in the order given by TransactionStatusSorter.
            _transactionStatusesCollection = ManagerBCMapper.Instance.GetManagerBC<TransactionStatusBlockDetailManagerBC, TransactionStatusBlockDetail>()
                               .GetInheritableInitialTransactionStatuses(_facility)
                               .Where(x => x.IsActive)
                               .OrderBy(x => x, sorter);

            foreach (var detail in _transactionStatusesCollection)
            {
                // A status is marked secure for the current user only when the dynamic permission
                // for that status and facility includes Update.
                Privilege privilege = SecurityAPI.Instance.GetDynamicPermissionPrivilege(detail.Id, _facility.Id);
                detail.IsStatusSecureForCurrentUser = privilege.HasFlag(Privilege.Update);
            }

            Project project = null;
            // A TractQuote parent has no release project yet, so a new one is created with the
            // TractReleases category and copies the parent's name and site and the master's city,
            // state, postal code, note, user-defined values and builder.
            if (parentProject.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.TractQuote)
            {
                //we need to creat a Project because there isn't one already.
                project = _pmbc.CreateNewProject(_facility);
                project.Category = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>().GetApplicationSelectionListItem(ApplicationSelectionListItemType.TractReleases);
                project.Name = parentProject.Name;
                project.SiteDbId = parentProject.SiteDbId;
                project.PostalAddress.City = masterProject.PostalAddress.City;
                project.PostalAddress.State = masterProject.PostalAddress.State;
                project.PostalAddress.PostalCode = masterProject.PostalAddress.PostalCode;
                project.Note = masterProject.Note;
                // The project-level UDVs must be added before copying, because
                // CopyUserDefinedValues walks only the target collection and fills values of
                // matching fields.
                _udvmbc.AddNewUserDefinedValuesToParent(project.Facility.UserDefinedFieldCollection,
                    UserDefinedFieldLevel.Project, project, null, null,
                    new DynamicPropertyCalculatorProvider(null).GetCalculators(project));
                CopyUserDefinedValues(project.UserDefinedValues, masterProject.UserDefinedValues);
                project.BuilderId = masterProject.BuilderId;
                // Uses the status saved as default by the last DoSave when it is still among the
                // active statuses; otherwise the first status. First throws when no active status
                // exists.
                _statusDetail = _transactionStatusesCollection.FirstOrDefault(x => x.TransactionStatusId == _systemSettings.DefaultTractReleaseBuilderSelectionListItemId) ?? _transactionStatusesCollection.First();
                _quoteTransaction = parentTransaction;
            }
            else
            {
                //this is the order transaction that we want to use
                project = parentProject;

                // The first order transaction of the existing release project decides the quote
                // transaction and the header status.
                var firstReleaseOT = project.OrderTransactions.First();
                // When ParentTransactionId has no value the transaction is realized first, before
                // its master flag and parent ids are read below.
                if (!firstReleaseOT.ParentTransactionId.HasValue)
                {
                    _otmbc.RealizeShallowLoadedOrderTransaction(firstReleaseOT);
                }
                // A master transaction is its own quote; otherwise the parent transaction is
                // loaded by its Id and DbId. Value throws when a non-master transaction still has
                // no parent id.
                _quoteTransaction =
                    firstReleaseOT.IsMaster
                        ? firstReleaseOT
                        : _otmbc.Get(firstReleaseOT.ParentTransactionId.Value, firstReleaseOT.ParentTransactionDbId);
                // First throws when the release's status is not among the active inheritable
                // statuses of the facility.
                _statusDetail = _transactionStatusesCollection.First(x => x.TransactionStatusId == firstReleaseOT.TransactionStatusesId);
            }

            // The quote's own project; its DatabaseId or MasterProjectDBId leads to the master
            // project used below and in SaveStructure.
            _quoteProject = _pmbc.Get(_quoteTransaction.ProjectId, _quoteTransaction.ProjectDbId);

            // Realizing the quote transaction gives it its Structures, which the plan pairing and
            // the lot-to-quote matching read.
            _otmbc.RealizeShallowLoadedOrderTransaction(_quoteTransaction);
            _projectModel = new ProjectTractModel(project, ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>());
            // An existing release project gets one lot model per saved order transaction, numbered
            // in order as Count + 1 (1, 2, 3, ...).
            if (project.DatabaseId != null)
            {
                //this is an existing tract and doesn't need to have an order created for it, so we need to fill in the existing values
                foreach (OrderTransaction releaseTransaction in project.GetOrderTransactions())
                {
                    // The caller's parentTransaction instance is used for its own lot, so edits
                    // land on the object the caller holds.
                    OrderTransaction ot = releaseTransaction.Id == parentTransaction.Id ? parentTransaction : releaseTransaction;
                    _otmbc.RealizeShallowLoadedOrderTransaction(ot);
                    _projectModel.ChildModels.Add(new ReleaseLotTractModel(ot, project, _transactionStatusesCollection.First(x => x.TransactionStatusId == releaseTransaction.TransactionStatusesId), _projectModel.ChildModels.Count + 1));
                    // Links each release structure model that has a QuoteStructureDbId to the
                    // quote structure with that DatabaseId; a structure with no match keeps a null
                    // QuoteStructure. This runs after each added lot, so lots added earlier are
                    // linked again.
                    _projectModel.UpdateChildModels<ReleaseStructureTractModel>(
                        x =>
                        {
                            if (x.Entity.QuoteStructureDbId.HasValue)
                                x.QuoteStructure =
                                    _quoteTransaction.Structures.FirstOrDefault(
                                        s => s.DatabaseId == x.Entity.QuoteStructureDbId);
                        });
                }
                // Set on the field, not through NumberOfLots, so UpdateLotQuantity does not run
                // and no lot is added or removed.
                _numberOfLots = _projectModel.ChildModels.Count;
            }
            else
            {
                //flesh out the project group with the second order transaction
                _projectModel.ChildModels.Add(
                    CreateOrderTransactionModel());
            }
            // Get the list of plan sets that have structures on this QuoteTransaction
            TractQuoteManagerBC tqmbc = ManagerBCMapper.Instance.GetManagerBC<TractQuoteManagerBC, TractQuote>();
            // Picks the master project: the quote project itself when the quote transaction is the
            // master, otherwise the project's MasterProjectDBId; Value throws if that is null.
            long quoteReleaseId = _quoteTransaction.IsMaster ? _quoteProject.DatabaseId.Value : _quoteProject.MasterProjectDBId.Value;
            IDictionary<long, PlanInformation> planSetAndStructurePairs = tqmbc.GetOTPlanInformationByProjectsID(quoteReleaseId);
            foreach (Structure structure in _quoteTransaction.Structures)
            {
                // Each quote structure starts with a plan whose name is empty; only a structure
                // whose QuoteStructureDbId appears in the map gets the stored plan.
                string planName = string.Empty;
                PlanInformation planInformation = new PlanInformation(planName);
                if (structure.QuoteStructureDbId != null)
                {
                    // On a miss, the plan with an empty name is kept.
                    if (planSetAndStructurePairs.TryGetValue(structure.QuoteStructureDbId.Value, out PlanInformation foundPlan))
                    {
                        planInformation = foundPlan;
                    }
                }
                _quoteStructuresWithPlan.Add(Tuple.Create(structure, planInformation));
            }

            // An existing project takes the header values from its first order transaction. They
            // are written to the fields, not the setters, so no lot is rewritten.
            if (project.DatabaseId != null)
            {
                OrderTransaction transaction = project.OrderTransactions.First();
                _customerLookUpViewModel.SelectRow(transaction.CustomerId);
                _transactionCustomerId = transaction.CustomerId;
                _transactionCategory = transaction.Category;
                // The name is shown only if all lots share it; lots named "A", "A" and "B" leave
                // TransactionName null. The purchase order below follows the same rule.
                if (project.OrderTransactions.All(x => x.Name == transaction.Name))
                {
                    _transactionName = transaction.Name;
                }
                if (project.OrderTransactions.All(x => x.PurchaseOrderNumber == transaction.PurchaseOrderNumber))
                {
                    _transactionPurchaseOrder = transaction.PurchaseOrderNumber;
                }
                // Assigned through the property, so the setter also updates the lots and
                // regenerates scheme references.
                SalesPerson = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>().Get(transaction.SalesPersonId);
            }
            else
            {
                // A new release takes its customer row and sales person from the quote
                // transaction.
                _customerLookUpViewModel.SelectRow(_quoteTransaction.CustomerId);
                SalesPerson = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>().Get(_quoteTransaction.SalesPersonId);
            }
            // Calculate values
            _pricingEngine = PricingEngineFactory.Create(_quoteTransaction);
            _masterTransactions = _masterProject.GetOrderTransactions();
            // ToDictionary throws if two master structures share a DatabaseId.
            _masterStructuresByDBId = _masterTransactions.SelectMany(x => x.Structures).ToDictionary(x => x.DatabaseId, x => x);
            // Each master structure with site-specific options gets an empty options slot and its
            // model path plus the alternate-design flag of the transaction that contains it.
            // Dictionary.Add throws if a structure Id repeats.
            foreach (Structure structure in _masterStructuresByDBId.Values.Where(s => s.HasSiteSpecificOptions))
            {
                _modelOptionPairs.Add(structure.Id, null);
                _modelFileLocationPairs.Add(structure.Id, new Tuple<string, bool>(
                    ModelRetrievalAPI.GetModelPathByModelId(_masterStructuresByDBId[structure.DatabaseId].ModelId.Value).
                        FilePath,
                    _masterTransactions.First(
                        x => x.Structures.Contains(structure)).
                        UseAlternateDesignPath));
            }
        }

        #region Commands and Bindings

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
        /// UpdateLotQuantity runs even when the value is unchanged; it only adds or removes lots
        /// when the count differs.
        /// </summary>
        public int NumberOfLots
        {
            get { return _numberOfLots; }
            set
            {
                Set(ref _numberOfLots, value, nameof(NumberOfLots));
                UpdateLotQuantity();
            }
        }

        public List<Tuple<Structure, PlanInformation>> QuoteStructuresWithPlan => _quoteStructuresWithPlan;

        public IEnumerable<TransactionStatusBlockDetail> TransactionStatuses => _transactionStatusesCollection;

        /// <summary>
        /// True when the customer's block details list the current header status among the statuses
        /// that need a purchase order; false while no customer relation is known.
        /// </summary>
        public bool IsPurchaseOrderNumberRequired
        {
            get
            {
                return _companyProfileBlockRelation?.CompanyProfileBlockDetails?.RequiredPurchaseOrderStatuses.Any(x => x.Id == _statusDetail.TransactionStatusId) ?? false;
            }
        }

        /// <summary>
        /// Switched on by ReviewRelease after a successful save; it changes Cancel into a return to
        /// the master and makes OnRequestClose accept pending changes first.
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
        /// Set returns true only on a real change, so lots are rewritten only then; the same
        /// pattern holds for the category and purchase order setters below.
        /// </summary>
        public Guid TransactionCustomerId
        {
            get { return _transactionCustomerId; }
            set
            {
                if (Set(ref _transactionCustomerId, value))
                {
                    _projectModel.UpdateChildModels<ReleaseLotTractModel>(x => x.OrderTransaction.CustomerId = value);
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
                    _projectModel.UpdateChildModels<ReleaseLotTractModel>(x => x.OrderTransaction.Category = value);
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
                    _projectModel.UpdateChildModels<ReleaseLotTractModel>(x => x.OrderTransaction.PurchaseOrderNumber = value);
                }
            }
        }

        /// <summary>
        /// Fills only lots whose name is blank. With lot 1 named "Lot A" and lot 2 blank, setting
        /// "Phase 2" changes lot 2 only.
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

        public DedicatedSearchLookupViewModel<CompanyProfile> CustomerLookUpViewModel => _customerLookUpViewModel;

        public EnhancedObservableCollection<Employee> SalesPeople => _salesPeople;

        /// <summary>
        /// SetObject guards the updates. A null sales person writes Guid.Empty to the lots, which
        /// Validate reports as a missing sales person. The person is added to SalesPeople so the
        /// combo box can show it.
        /// </summary>
        public Employee SalesPerson
        {
            get { return _salesPerson; }
            set
            {
                if (SetObject(ref _salesPerson, value))
                {
                    _projectModel.UpdateChildModels<ReleaseLotTractModel>(x => x.OrderTransaction.SalesPersonId = _salesPerson?.Id ?? Guid.Empty);
                    if (_salesPerson != null && !SalesPeople.Contains(_salesPerson))
                        SalesPeople.Add(_salesPerson);
                    // While the release project is unsaved, the header status is applied again to
                    // the transaction models before the scheme references are regenerated.
                    if (!_projectModel.Entity.DatabaseId.HasValue)
                    {
                        _projectModel.UpdateChildModels<OrderTransactionTractModel>(x => x.StatusDetail = _statusDetail);
                    }
                    _projectModel.UpdateChildModels<TractReferenceModel>(x => x.RegenerateReferenceAfterPropertyChange(ApplicationSelectionListItemType.Scheme));
                }
            }
        }

        public ListCollectionView TransactionCategories => _transactionCategories;

        /// <summary>
        /// Raising OrderTransactionContact too makes the bound contact selection read again against
        /// the new list.
        /// </summary>
        public ObservableCollection<Contact> CurrentContacts
        {
            get { return _currentContacts; }
            private set
            {
                if (Set(ref _currentContacts, value))
                    OnPropertyChanged(() => OrderTransactionContact);
            }
        }

        /// <summary>
        /// Each lot's assigned contacts are cleared and replaced by this single contact.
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
                            OrderTransactionManagerBC.AddAssignedContact(x.OrderTransaction, _orderTransactionContact);
                        });
                }
            }
        }

        public ProjectTractModel ProjectModel => _projectModel;

        /// <summary>
        /// Pushed to the lot models, which own the status of their transactions. DoSave also stores
        /// this status as the default for the next dialog.
        /// </summary>
        public TransactionStatusBlockDetail StatusDetail
        {
            get { return _statusDetail; }
            set
            {
                if (Set(ref _statusDetail, value))
                {
                    _projectModel.UpdateChildModels<ReleaseLotTractModel>(x => x.StatusDetail = _statusDetail);
                }
            }
        }

        public Project MasterProject => _masterProject;
        public IDictionary<long?, Structure> MasterStructuresByDBId => _masterStructuresByDBId;

        public override bool ShowIsLinkedColumn => false;
        #endregion

        /// <summary>
        /// Runs the base rules, then the checks here in order. The lot, master and
        /// structure-reference checks run only when nothing failed before them, so the user first
        /// sees customer, sales person and reference problems.
        /// </summary>
        public override IList<BrokenRule> Validate()
        {
            IList<BrokenRule> validationList = base.Validate();
            List<string> duplicateOtReferences = new List<string>();
            List<string> missingOtReferences = new List<string>();
            //check to make sure that there is a customer and a sales person
            if (_projectModel.ChildModels.TraverseDepthFirst(x => x.ChildModels).OfType<ReleaseLotTractModel>().Any(x => x.OrderTransaction.CustomerId == Guid.Empty))
            {
                validationList.Add(new BrokenRule(BrokenRuleKeys.FormatFieldIsRequired, new[] { Resource.OrderTransactionField_Customer }));
            }
            if (_projectModel.ChildModels.TraverseDepthFirst(x => x.ChildModels).OfType<ReleaseLotTractModel>().Any(x => x.OrderTransaction.SalesPersonId == Guid.Empty))
            {
                validationList.Add(new BrokenRule(BrokenRuleKeys.FormatFieldIsRequired, new[] { Resource.OrderTransactionField_SalesPerson }));
            }
            // Only unsaved lots are checked. A non-empty reference is tested for uniqueness in the
            // numbering system of the lot's status. The return ends the check for that lot only.
            // SingleOrDefault throws if two statuses share an id.
            _projectModel.UpdateChildModels<ReleaseLotTractModel>(x =>
                {
                    if (!x.OrderTransaction.DatabaseId.HasValue)
                    {
                        if (!string.IsNullOrEmpty(x.Reference))
                        {
                            TransactionStatusBlockDetail detail =
                                _transactionStatusesCollection.SingleOrDefault(ts => ts.TransactionStatusId == x.OrderTransaction.TransactionStatusesId);
                            //validate the number to make sure that is unique, not empty, and within a certain length
                            if (detail != null && !NumberingSystemManagerBC.IsReferenceUnique(
                                                                            detail.NumberingSystem,
                                                                            x.Reference,
                                                                            x.OrderTransaction.DatabaseId,
                                                                            x.OrderTransaction.ProjectId,
                                                                            x.OrderTransaction.Id,
                                                                            null,
                                                                            detail.TransactionStatusId))
                            {
                                duplicateOtReferences.Add(x.Reference);
                                return;
                            }
                        }
                        else
                        {
                            // A lot with a null or empty reference adds that reference to the
                            // list, so the rule reports the count of such lots.
                            missingOtReferences.Add(x.Reference);
                        }
                    }
                });
            if (duplicateOtReferences.Any())
            {
                validationList.Add(new BrokenRule("Validation_AllReferenceNumbersMustBeUnique", duplicateOtReferences));
            }
            if (missingOtReferences.Any())
            {
                validationList.Add(new BrokenRule("Validation_AllReferenceNumbersMustHaveValues", missingOtReferences));
            }
            if (!validationList.Any())
            {
                //make sure that there is at least one lot
                if (_numberOfLots < 1)
                {
                    validationList.Add(new BrokenRule("Validation_ThereMustBeAtLeastOneLot"));
                }
                // Unsaved structures that have a reference but no quote structure chosen have
                // nothing to copy in SaveStructure.
                IEnumerable<string> lotsWithoutMaster =
                    _projectModel.ChildModels.TraverseDepthFirst(x => x.ChildModels)
                                 .OfType<ReleaseStructureTractModel>()
                                 .Where(x => x.Entity.DatabaseId == null && x.QuoteStructure == null && x.Reference != null)
                                 .Select(x => x.Reference);
                if (lotsWithoutMaster.Any())
                {
                    validationList.Add(new BrokenRule("Validation_AllLotsMustHaveMaster", lotsWithoutMaster));
                }

                List<string> duplicateStructureReferences = new List<string>();
                // Duplicate structure references are looked for within each lot. Structures "S1",
                // "S1", "S2" in one lot report "S1", while "S1" in two lots is allowed.
                foreach (ReleaseLotTractModel lot in _projectModel.ChildModels.TraverseDepthFirst(x => x.ChildModels).OfType<ReleaseLotTractModel>())
                {
                    duplicateStructureReferences.AddRange(lot.ChildModels.OfType<StructureTractModel>().GroupBy(x => x.Reference).Where(x => x.Count() > 1).Select(x => x.Key));
                }
                if (duplicateStructureReferences.Any())
                {
                    validationList.Add(new BrokenRule("Structure_Reference_Unique", duplicateStructureReferences));
                }
            }
            return validationList;
        }

        /// <summary>
        /// Reference numbers reserved for the project and for each reference model are released so
        /// they can be used again.
        /// </summary>
        public override void DiscardChanges()
        {
            base.DiscardChanges();
            _projectModel.CancelReferenceNumber();
            _projectModel.UpdateChildModels<TractReferenceModel>(x => x.CancelReferenceNumber());
        }

        /// <summary>
        /// Copy Master data to a Lot Model
        /// </summary>
        public void CopyMasterProperties(ReleaseLotTractModel lotTractModel)
        {
            // Looks up the quote structure associated with the lot by
            // ChangeLotInformationPlanName; with no match nothing is copied.
            Project project = (Project)_projectModel.Entity;
            OrderTransaction ot = lotTractModel.OrderTransaction;
            Structure quoteStructure =
                _quoteTransaction.Structures.FirstOrDefault(
                    x => x.DatabaseId == lotTractModel.AssociatedQuoteStructureDbId);
            if (quoteStructure != null)
            {
                // Finds the tract quote transaction that owns the structure's QuoteStructureDbId;
                // Value throws when the lookup returns nothing.
                KeyValuePair<Guid, long> quoteOtGuidAndLongPair = 
                    OrderTransactionManagerBC.GetOrderTransactionIdByEntity(quoteStructure.QuoteStructureDbId.Value, 
                        BusinessObjectType.TractQuoteTransaction.ToString()).Value;
                OrderTransaction quoteTransaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(
                    quoteOtGuidAndLongPair.Key, quoteOtGuidAndLongPair.Value);
                // A transaction without JobSiteInfo is realized so its site information, notes and
                // UDVs can be read.
                if (quoteTransaction.JobSiteInfo == null)
                {
                    ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().RealizeShallowLoadedOrderTransaction(quoteTransaction);
                }
                ot.JobSiteInfo.SiteName = quoteTransaction.JobSiteInfo.SiteName;
                ot.JobSiteInfo.SalesDeliveryAreaId = quoteTransaction.JobSiteInfo.SalesDeliveryAreaId;
                // When the quote has any notes, every project note type gets the quote's note,
                // with empty text for the missing types. A lot that already has a note of that
                // type has its text replaced, so running this again adds no second set.
                if (quoteTransaction.GetProjectNotes().Any())
                {
                    foreach (ApplicationSelectionListItem noteType in
                        ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(
                            ApplicationSelectionListCategoryType.ProjectNoteType, false))
                    {
                        ProjectNote projectNote =
                            quoteTransaction.ProjectNotes.FirstOrDefault(x => x.NoteType == noteType);
                        string note = projectNote != null ? projectNote.Note : string.Empty;
                        ProjectNote lotNote = ot.ProjectNotes.FirstOrDefault(x => x.NoteType == noteType);
                        if (lotNote != null)
                        {
                            lotNote.Note = note;
                            continue;
                        }
                        lotTractModel.OrderTransaction.GetProjectNotes().Add(new ProjectNote
                                                                             {
                                                                                 OwnerId = ot.Id,
                                                                                 OwnerDbId = 0,
                                                                                 OwnerType = CommonBusinessObjectType.None,
                                                                                 NoteType = noteType,
                                                                                 Note = note
                                                                             });
                    }
                }
                // Order-level UDVs are added to the lot transaction, then non-formula values are
                // copied; formulas are recalculated later by RecalculateFormulaUDFs.
                _udvmbc.AddNewUserDefinedValuesToParent(project.Facility.UserDefinedFieldCollection,
                    UserDefinedFieldLevel.Order, ot,
                    null, null, new DynamicPropertyCalculatorProvider(null).GetCalculators(ot));
                CopyUserDefinedValues(ot.UserDefinedValues, quoteTransaction.UserDefinedValues);
            }
        }
        #region Protected Methods

        /// <summary>
        /// CreateReleases runs on the progress dialog's BackgroundWorker while ShowDialog blocks
        /// this method, so _rules is complete when the dialog closes. The status is stored as the
        /// default whether or not rules were raised.
        /// </summary>
        protected override ResultInfo DoSave()
        {
            ResultInfo resultInfo = ResultInfo.ValidResult;
            Mouse.OverrideCursor = Cursors.Wait;
            ProgressDialogWindowViewModelInitArgs progressBarArgs =
                new ProgressDialogWindowViewModelInitArgs(string.Format(Resource.CreateTractRelease_DialogTitle + _projectModel.Reference), Resource.CreateTractRelease_DialogInfo);
            IProgressDialogWindowViewModel releasesCreationvm =
                _commonDialogService.CreateProgressDialog(progressBarArgs, CreateReleases);
            releasesCreationvm.BackgroundWorker.RunWorkerAsync();
            releasesCreationvm.View.ShowDialog();
            _systemSettings.DefaultTractReleaseBuilderSelectionListItemId = _statusDetail.TransactionStatusId;
            ManagerBCMapper.Instance.GetManagerBC<SystemSettingsManagerBC, SystemSettings>().Update(_systemSettings);
            if (_rules.Any())
            {
                resultInfo = new ResultInfo(_rules);
            }
            // Model jobs opened for site-specific options are closed after each save attempt.
            CloseOpenedModels();
            Mouse.OverrideCursor = null;
            return resultInfo;
        }

        protected override void OnRequestClose(RequestCloseEventArgs e)
        {
            // Short-circuit order matters: AcceptChanges is called only while reviewing with
            // tracked changes, and the close is dropped when it returns false.
            if (!IsReviewing || ChangeTracker?.HasChanges != true || AcceptChanges())
            {
                base.OnRequestClose(e);
            }
        }

        protected override Guid GetQuerySettingsId()
        {
            return _tractReleaseViewModelSettingsId;
        }

        protected override void ResetReleaseFilters(QueryPacket queryPacket)
        {
            // Replaces all filters. With no inserted ids it adds a single filter with value -1 and
            // no criterion and stops.
            var metadata = MetadataHelper.GetBusinessPropertyMetadata(Metadata.StructureBusinessPropertyStructureDBId);
            queryPacket.Filters.Clear();
            if (!_structureIdsForReview.Any())
            {
                queryPacket.QueryFilters.Add(new QueryFilter(QueryFilterOpenParenthesis.None,  metadata, QueryFilterCriterion.None, (-1).ToString()));
                return;
            }

            // Ids 5, 9 and 12 build the text '5','9','12', inserted first as a parenthesised In
            // filter on the structure DB id. The list holds no nulls, which the long loop variable
            // needs, because SaveStructure filters them out.
            StringBuilder sequence = new StringBuilder();
            foreach (long id in _structureIdsForReview)
            {
                string quote = "'{0}'";
                if (id != _structureIdsForReview.Last())
                {
                    quote += ",";
                }
                sequence.Append(String.Format(quote, id));
            }
            queryPacket.QueryFilters.Insert(0, new QueryFilter(QueryFilterOpenParenthesis.One, metadata, QueryFilterCriterion.In, sequence.ToString(), QueryFilterCloseParenthesis.One, QueryFilterOperand.None));
        }
        #endregion

        #region Private Methods

        private void ReviewRelease()
        {
            // Cleared before saving so the review grid lists only the structures inserted by this
            // save.
            _structureIdsForReview.Clear();
            if (!IsReviewing && Save())
            {
                IsReviewing = true;
                InitializeReleaseGrid();
            }
        }

        private void UpdateLotQuantity()
        {
            // Adds lots until the count matches. When reducing, the last reference model is
            // removed each time after its reference numbers and those of its children are
            // released; going from 3 lots to 1 removes lot 3 and then lot 2.
            while (_numberOfLots > _projectModel.ChildModels.Count)
            {
                _projectModel.ChildModels.Add(CreateOrderTransactionModel());
            }
            while (_numberOfLots < _projectModel.ChildModels.Count)
            {
                TractReferenceModel lotToBeRemoved = _projectModel.ChildModels.OfType<TractReferenceModel>().Last();
                lotToBeRemoved.CancelReferenceNumber();
                lotToBeRemoved.UpdateChildModels<TractReferenceModel>(x => x.CancelReferenceNumber());
                _projectModel.ChildModels.Remove(lotToBeRemoved);

            }
            _removeModelFromLotCommand.RaiseCanExecuteChanged();
            _generateAllReferencesCommand.RaiseCanExecuteChanged();
        }

        private ReleaseLotTractModel CreateOrderTransactionModel()
        {
            // A new lot transaction takes the header values, is linked to the quote transaction as
            // its TractQuote parent, and copies the quote's tax rate group.
            OrderTransaction ot = OrderTransactionBC.CreateEntity(
                _projectModel.Entity as Project, _statusDetail?.TransactionStatus, _activeAccessibleFacilities);
            ot.ParentTransactionType = ParentTransactionType.TractQuote;
            ot.ParentTransactionId = _quoteTransaction.Id;
            ot.ParentTransactionDbId = _quoteTransaction.DatabaseId;
            // A customer picked in this dialog wins over the id read from an existing release.
            ot.CustomerId = _customer?.Id ?? _transactionCustomerId;
            ot.TaxRateGroupId = _quoteTransaction.TaxRateGroupId;
            ot.Category = _transactionCategory;
            ot.SalesPersonId = _salesPerson?.Id ?? Guid.Empty;
            ot.PurchaseOrderNumber = _transactionPurchaseOrder;
            // The tax-on-delivery and buried-discount flags follow the customer's block details
            // and are false while no relation is known.
            ot.DeliveryCostCalculation.IsTaxOnDelivery = _companyProfileBlockRelation?.CompanyProfileBlockDetails?.HasTaxOnDelivery ?? false;
            ot.IsDiscountBuried = _companyProfileBlockRelation?.CompanyProfileBlockDetails?.BuryDiscount ?? false;
            ot.Name = _transactionName;
            // The lot number is Count + 1, so callers must add the model to ChildModels right
            // after creating it.
            return new ReleaseLotTractModel(ot, (Project)_projectModel.Entity, _statusDetail, _projectModel.ChildModels.Count + 1);
        }

        /// <summary>
        /// Runs on the worker thread. A new project is saved first so lots have ids to be related
        /// to; any rule from that save stops the run.
        /// </summary>
        private void CreateReleases(object sender, DoWorkEventArgs e)
        {
            _rules.Clear();
            //save everything so that there are Ids to be related   
            if (!_projectModel.Entity.DatabaseId.HasValue)
            {
                //if this is bring created as a new release we need to save the new project
                _rules.AddRange(_commonTractMethods.SaveProject((Project)_projectModel.Entity));
                if (_rules.Any())
                {
                    return;
                }
            }

            _projectModel.UpdateChildModels<ReleaseLotTractModel>(x =>
            {
                //copy master data to lot
                CopyMasterProperties(x);
                if (!x.OrderTransaction.DatabaseId.HasValue)
                {
                    // A lot that still has no DatabaseId after SaveOT is skipped; its rules are
                    // already in _rules, and the other lots are still processed.
                    _rules.AddRange(_commonTractMethods.SaveOT(x.OrderTransaction, (Project)_projectModel.Entity, _customer, _salesPerson, _statusDetail, null));
                    if (!x.OrderTransaction.DatabaseId.HasValue)
                    {
                        return;
                    }
                }
                // Copies and prices the lot's new structures, then recalculates formulas and
                // updates the lot transaction.
                _rules.AddRange(SaveStructure(x));
                RecalculateFormulaUDFs(x);
                _otmbc.Update(x.OrderTransaction);
            });
        }

        private void SearchCustomerHandler(IEnumerable<CompanyProfile> selectedCustomers)
        {
            // A cleared selection leaves _customer null; the code below then clears the contacts
            // and leaves the lots unchanged.
            _customer = selectedCustomers.FirstOrDefault();
            CompanyProfileBlockRelationManagerBC blockRelationMBC = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileBlockRelationManagerBC, CompanyProfileBlockRelation>();
            // A sales person from the block relation is applied at once, or null when there is
            // none.
            SalesPerson = blockRelationMBC.GetCompanyProfileBlockRelation(_customer, _facility)?.CompanyProfileBlockDetails?.SalesPerson;

            CurrentContacts = _customer == null ? null : ManagerBCMapper.Instance.GetManagerBC<ContactManagerBC, Contact>().GetContactsFromCompanyProfile(_customer);
            _companyProfileBlockRelation = blockRelationMBC.GetCompanyProfileBlockRelation(_customer, _facility);
            // The lot updates, reference regeneration and sales person list below run only when
            // the customer has block details for this facility.
            if (_companyProfileBlockRelation?.CompanyProfileBlockDetails != null)
            {
                _projectModel.UpdateChildModels<ReleaseLotTractModel>(
                    delegate (ReleaseLotTractModel x)
                    {
                        // Saved lots keep their customer and pricing flags; only unsaved lot
                        // transactions take the new values.
                        if (!x.OrderTransaction.DatabaseId.HasValue)
                        {
                            x.OrderTransaction.DeliveryCostCalculation.IsTaxOnDelivery =
                                _companyProfileBlockRelation.CompanyProfileBlockDetails.HasTaxOnDelivery;
                            x.OrderTransaction.IsDiscountBuried =
                                _companyProfileBlockRelation.CompanyProfileBlockDetails.BuryDiscount;
                            x.OrderTransaction.CustomerId = _customer.Id;
                        }
                    });
                // For an unsaved project the lots take the header status again before their
                // customer-configured release numbers are regenerated.
                if (!_projectModel.Entity.DatabaseId.HasValue)
                {
                    _projectModel.UpdateChildModels<ReleaseLotTractModel>(
                        x =>
                        {
                            x.StatusDetail = _statusDetail;
                            x.RegenerateReferenceAfterPropertyChange(ApplicationSelectionListItemType.CustomerConfiguredReleaseNumber);
                        });
                }
                _projectModel.UpdateChildModels<ReleaseLotTractModel>(x => x.RegenerateReferenceAfterPropertyChange(ApplicationSelectionListItemType.CustomerConfiguredReleaseNumber));
                // The choice of sales people is narrowed to this facility and the customer's sales
                // delivery area, sorted by full name.
                _salesPeople.Reset(_skilledEmployeeService.GetSalesPersonsByFacility(_facility, _companyProfileBlockRelation?.CompanyProfileBlockDetails?.SalesDeliveryArea).OrderBy(employee => employee.FullName));
                if (_companyProfileBlockRelation?.CompanyProfileBlockDetails?.SalesPerson != null)
                {
                    SalesPerson = _companyProfileBlockRelation.CompanyProfileBlockDetails.SalesPerson;
                }
                else
                {
                    // Without a sales person in the block details, the one linked to the company
                    // profile is used; with neither, SalesPerson stays as set above.
                    Guid? salesPersonsId = blockRelationMBC.GetSalesPersonByCompanyProfile(_customer.Id);
                    if (salesPersonsId.HasValue)
                    {
                        SalesPerson = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>().Get(salesPersonsId.Value);
                    }
                }
            }
        }

        private void ViewContactDetails()
        {
            if (_customer != null)
            {
                // After the edit dialog closes, the contacts are reloaded. Setting null first
                // makes sure a change is raised even if the new list equals the old one.
                _commonFunctionService.OpenEditCompanyProfileDialog(_customer.Id, _facility, Guid.Empty, _orderTransactionContact);
                CurrentContacts = null;
                CurrentContacts = ManagerBCMapper.Instance.GetManagerBC<ContactManagerBC, Contact>().GetContactsFromCompanyProfile(_customer);
                // When the block details name a main contact, it is selected, which also assigns
                // it to the lots.
                if (_companyProfileBlockRelation?.CompanyProfileBlockDetails?.MainContactId != null)
                    OrderTransactionContact = CompanyProfileBlockDetailsManagerBC.GetMainContact(_customer, _companyProfileBlockRelation.CompanyProfileBlockDetails);
            }
        }

        private List<BrokenRule> SaveStructure(ReleaseLotTractModel releaseLot)
        {
            List<BrokenRule> rules = new List<BrokenRule>();

            //The order transaction price needs to be unlocked for the pricing engine to work.
            releaseLot.OrderTransaction.IsPriceLocked = false;
            // The model plug-in follows the lot's UseAlternateDesignPath flag and is used for
            // release groups and option export.
            IModelApp app = PluginProvider.GetModelApplicationPlugIn(releaseLot.OrderTransaction.UseAlternateDesignPath);
            //save the structure
            if (!rules.Any())
            {
                List<Structure> insertedStructures = new List<Structure>();
                // Loads the same master project the constructor used and realizes its transactions
                // so their structures are present for the map below.
                Project masterProject = _pmbc.Get(Guid.Empty, _quoteTransaction.IsMaster ? _quoteProject.DatabaseId : _quoteProject.MasterProjectDBId);
                //structures are related to when they happened and so should be saved in that same order.
                foreach (OrderTransaction ot in masterProject.GetOrderTransactions())
                {
                    _otmbc.RealizeShallowLoadedOrderTransaction(ot);
                }
                IDeliveryCostCalculator deliveryCostCalculator = _deliveryCostCalculatorFactory.Create(
                    releaseLot.OrderTransaction);
                IDictionary<long?, Structure> quoteStructuresByDbId = masterProject.GetOrderTransactions().SelectMany(x => x.Structures).ToDictionary(x => x.DatabaseId, x => x);
                // Only lot structures without a DatabaseId are copied; structures from an earlier
                // release are left as they are.
                foreach (ReleaseStructureTractModel lotStructure in releaseLot.ChildModels.Where(x => x.Entity.DatabaseId == null))
                {
                    PricingEngineFactory.Create(releaseLot.OrderTransaction);

                    //we must save a new structure, structures are linked by Id not dbId, so we must find the structure we need to **COPY**
                    Structure masterStructure = quoteStructuresByDbId[lotStructure.QuoteStructure.QuoteStructureDbId];
                    Dictionary<Guid, Guid> dicMappedIds = this.GetMappedIDsForCopiedStructure(masterStructure, releaseLot.OrderTransaction);
                    lotStructure.QuoteStructure.ModelSyncDateTime = DateTime.Today;
                    // The id map makes the copy point at this lot's project, transaction and
                    // matching tracking points instead of the master's.
                    Structure newStructure = masterStructure.GetCopy(ProjectCopySettings.None, dicMappedIds);
                    // A name typed in the lot wins; otherwise the master's name is kept.
                    newStructure.Name = !string.IsNullOrWhiteSpace(lotStructure.Name) ? lotStructure.Name : newStructure.Name;
                    newStructure.JobSiteInfo = releaseLot.OrderTransaction.JobSiteInfo;
                    newStructure.JobSiteInfoId = releaseLot.OrderTransaction.JobSiteInfoId;
                    newStructure.TransactionsDbId = releaseLot.OrderTransaction.DatabaseId.Value;
                    newStructure.Reference = lotStructure.Reference;
                    newStructure.SelectedOrientationDbId = lotStructure.SelectedOrientationDbId;
                    // The new structure points at the quote structure, which points at the master
                    // structure; TractMasterStructuresDbId is cleared.
                    newStructure.QuoteStructureDbId = lotStructure.QuoteStructure.DatabaseId;
                    newStructure.TractMasterStructuresDbId = null;
                    bool optionSelected = false;
                    if (lotStructure.SelectedOptions.Any())
                    {
                        optionSelected = true;
                    }
                    string modelPath = ModelRetrievalAPI.GetModelPathByModelId(masterStructure.ModelId.Value).FilePath;
                    // Saved and sync times are now when the master model file exists and default
                    // DateTime otherwise; the unlinked branch replaces them with the master's
                    // times.
                    newStructure.ModelSavedDateTime = FileSystemLogger.File.Exists(modelPath, nameof(SaveStructure)) ? DateTime.Now : new DateTime();
                    newStructure.ModelSyncDateTime = newStructure.ModelSavedDateTime;
                    bool isLaunchInto3D = !_featureSuppressionHelper.GetIsSuppressed(null, FeatureSuppressionTypes.Launch3D);
                    // A linked copy is saved and linked to the master structure. An unlinked copy
                    // picks the trusses to copy from the master's release groups.
                    if (lotStructure.IsLinkedToMaster)
                    {
                        rules.AddRange(_strmbc.SaveCopyOfStructure(
                            newStructure, releaseLot.OrderTransaction, (Project)_projectModel.Entity, masterStructure, isLaunchInto3D, dicMappedIds,
                                isLinkingToMaster: true));
                        _strmbc.LinkStructure(newStructure, masterStructure.Id, masterStructure.DatabaseId.Value, releaseLot.Entity as OrderTransaction, newStructure.ModelSyncDateTime);
                    }
                    else
                    {
                        Structure quoteStructure = masterStructure;
                        newStructure.ModelSavedDateTime = masterStructure.ModelSavedDateTime;
                        newStructure.ModelSyncDateTime = masterStructure.ModelSyncDateTime;
                        // Candidate trusses are the master's roof and floor truss component items.
                        List<ComponentItem> trussItems = _strmbc.GetItems(quoteStructure).OfType<ComponentItem>().Where(componentItem => componentItem.Component.IsRoofTruss || componentItem.Component.IsFloorTruss).ToList();
                        List<ComponentItem> releaseGroupItems = new List<ComponentItem>();
                        IEnumerable<string> trusses;
                        string masterStructureReleaseGroupFilterXml = newStructure.ReleaseGroupLevelFilterXML;
                        ImportGroupNode masterStructureReleaseGroupNode = string.IsNullOrWhiteSpace(masterStructureReleaseGroupFilterXml)
                                ? null
                                : MgmtSchemeManagerBC.GetReleaseGroupLevelSettingNodesFromString(masterStructureReleaseGroupFilterXml);
                        if (masterStructureReleaseGroupNode != null)
                        {
                            // The "UnGrouped" node is dropped. If other group nodes remain, only
                            // trusses in selected groups are copied; otherwise all truss file
                            // names are.
                            ImportTemplateNode nodeToRemove =
                                masterStructureReleaseGroupNode.ChildImportTemplateNodes.FirstOrDefault(
                                    node => node.Name == "UnGrouped");
                            masterStructureReleaseGroupNode.ChildImportTemplateNodes.Remove(nodeToRemove);
                            if (masterStructureReleaseGroupNode.ChildImportTemplateNodes.Any())
                            {
                                FramingModelCreationArgs releaseGroupArgs = new FramingModelCreationArgs
                                {
                                    SectionsToCreate = FramingModelSections.ReleaseData,
                                };
                                IEnumerable<IGroup> structureHierarchy = app.GetModelInfo(quoteStructure.ModelId.Value, false, releaseGroupArgs).FramingModel.ReleaseGroup.Subgroups;
                                foreach (ImportGroupNode releaseGroupNode in masterStructureReleaseGroupNode.ChildImportTemplateNodes)
                                {
                                    if (releaseGroupNode.IsSelected)
                                    {
                                        // FirstOrDefault returns null when no subgroup has the
                                        // node's name, and such a group adds no trusses.
                                        IGroup releaseGroup = structureHierarchy.FirstOrDefault(rg => rg.Name == releaseGroupNode.Name);
                                        // Each truss is taken out of trussItems once matched, so
                                        // one in two selected groups is listed once. If group G1
                                        // is selected and holds T1 and T2, the trusses are T1 and
                                        // T2. If no group is selected the list is empty.
                                        foreach (ComponentItem componentItem in trussItems.ToList())
                                        {
                                            if (releaseGroup != null && releaseGroup.EntityItems.Any(entityItem => entityItem.Name == componentItem.Name))
                                            {
                                                releaseGroupItems.Add(componentItem);
                                                trussItems.Remove(componentItem);
                                            }
                                        }
                                    }
                                }

                                trusses = releaseGroupItems.Select(item => item.Name);
                            }
                            else
                            {
                                trusses = _strmbc.GetTrussFileNames(quoteStructure);
                            }
                        }
                        else
                        {
                            trusses = _strmbc.GetTrussFileNames(quoteStructure);
                        }
                        rules.AddRange(_strmbc.SaveCopyOfStructure(newStructure, releaseLot.OrderTransaction, (Project)_projectModel.Entity, quoteStructure, isLaunchInto3D, dicMappedIds, trussFileNames: trusses, isLinkingToMaster: true));

                        // Selected options are exported into the new structure's model file, using
                        // the job opened by SelectSiteSpecificOptions.
                        if (optionSelected)
                        {
                            app.ExportSiteSpecificOptionModel(_modelOptionPairs[masterStructure.Id].JobReference, ModelRetrievalAPI.GetModelPathByModelId(newStructure.ModelId.Value).FilePath, lotStructure.SelectedOptions.ToList());
                        }
                    }

                    // The transaction's timestamp is refreshed after each structure save so the
                    // later transaction updates use the current value.
                    releaseLot.OrderTransaction.TimeStamp = _otmbc.UpdateTransactionTimeStamp(releaseLot.OrderTransaction.Id);
                    _strmbc.DeleteSealsDirectory(newStructure);
                    // Pricing needs the structure unlocked; all inserted structures and the lot
                    // are locked again after the loop.
                    newStructure.IsPriceLocked = false;
                    SetReleasePricing(releaseLot, lotStructure.QuoteStructure, newStructure, masterStructure, deliveryCostCalculator);
                    if (lotStructure.IsReversed)
                    {
                        _structureReverser.ReverseStructure(newStructure);
                    }
                    insertedStructures.Add(newStructure);
                }
                insertedStructures.ForEach(x => x.IsPriceLocked = true);
                releaseLot.OrderTransaction.IsPriceLocked = true;
                // Job numbers take the lot's reference; job names, formulas and scheduling units
                // follow once all structures exist.
                _strmbc.UpdateJobNumbers(insertedStructures, releaseLot.OrderTransaction.Reference);
                _strmbc.UpdateStructureJobNames(insertedStructures, (Project)_projectModel.Entity, releaseLot.OrderTransaction);
                RecalculateFormulaUDFs(releaseLot);
                _otmbc.Update(releaseLot.OrderTransaction);
                ManagerBCMapper.Instance.GetManagerBC<SchedulingUnitManagerBC, SchedulingUnit>().RemoveCreateAndUpdateSchedulingUnits(releaseLot.OrderTransaction, new List<ChangedEntity>());
                // Only inserted structures with a DatabaseId are recorded for the review grid.
                _structureIdsForReview.AddRange(insertedStructures.Select(x => x.DatabaseId).Where(x => x != null));
            }
            return rules;
        }

        private void SetReleasePricing(ReleaseLotTractModel releaseLot, Structure quoteStructure, Structure workingStructure, Structure masterStructure, IDeliveryCostCalculator deliveryCostCalculator)
        {
            // Copies pricing fields from the quote structure, then sums structure pricing into the
            // transaction.
            _pricingEngine.CopyPricingFields(releaseLot.OrderTransaction, workingStructure, quoteStructure);
            _otmbc.Update(releaseLot.OrderTransaction);
            _pricingEngine.SumPricingToOT(releaseLot.OrderTransaction);
            // The copy takes the master's delivery cost, and the lot total adds it: 200 on the
            // transaction plus 50 from the master gives 250.
            deliveryCostCalculator.SetDeliveryCost(workingStructure.Pricing, masterStructure.Pricing.DeliveryCost);
            deliveryCostCalculator.SetTotalDeliveryCost(releaseLot.OrderTransaction,
                releaseLot.OrderTransaction.Pricing.DeliveryCost + masterStructure.Pricing.DeliveryCost);
            // The transaction's own instance of the structure, found by Id, gets the quote
            // structure's contract price.
            Structure structure = releaseLot.OrderTransaction.Structures.First(x => x.Id == workingStructure.Id);
            _pricingEngine.SetPrice(PricingFields.All, releaseLot.OrderTransaction, structure, quoteStructure.Pricing.GetContractPrice(quoteStructure));
        }

        /// <summary>
        /// Creates a dictionary of Ids from the Source Structure, OrderTransaction, and corresponding Tracking Points to their new Ids on the Destination Order Transaction
        /// </summary>
        /// <param name="sourceStructure">The Source Structure to map from.</param>
        /// <param name="destinationOT">The destination OrderTransaction to which the Structure is being copied.</param>
        private Dictionary<Guid, Guid> GetMappedIDsForCopiedStructure(Structure sourceStructure, OrderTransaction destinationOT)
        {
            Dictionary<Guid, Guid> dicMappedIds = new Dictionary<Guid, Guid>();
            // The source transaction comes from the entity cache, keyed by the structure's
            // TransactionsId.
            OrderTransaction sourceOT = EntityCacheFactory.Instance.GetCache<OrderTransaction>().GetValue(sourceStructure.TransactionsId);

            dicMappedIds.Add(sourceOT.ProjectId, destinationOT.ProjectId);
            dicMappedIds.Add(sourceOT.Id, destinationOT.Id);

            // Tracking points are matched by TrackingPointDefinitionId; a source point with no
            // counterpart on the destination gets no mapping.
            foreach (TrackingPoint sourceOtTp in sourceOT.TrackingPoints)
            {
                TrackingPoint destinationOtTp = destinationOT.TrackingPoints.FirstOrDefault(tp => tp.TrackingPointDefinitionId == sourceOtTp.TrackingPointDefinitionId);
                if (destinationOtTp != null)
                {
                    dicMappedIds.Add(sourceOtTp.Id, destinationOtTp.Id);
                }
            }
            return dicMappedIds;
        }

        private void RemoveModelFromLot(ReleaseStructureTractModel model)
        {
            // The structure's reference number is released before the model is taken out of its
            // lot.
            model.CancelReferenceNumber();

            _projectModel.ChildModels.FirstOrDefault(x => x.ChildModels.Contains(model)).ChildModels.Remove(model);
        }

        private void AddModelToLot(ReleaseLotTractModel model)
        {
            // A null lot adds nothing, but the generate command is still refreshed.
            model?.AddChildModel();
            _generateAllReferencesCommand.RaiseCanExecuteChanged();
        }

        private void GenerateAllReferences()
        {
            _projectModel.UpdateChildModels<TractReferenceModel>(x =>
            {
                // Models that cannot generate, such as ones that already have a reference, are
                // skipped.
                if (x.GenerateReferenceCommand.CanExecute()) x.GenerateReferenceCommand.Execute();
            });
        }

        /// <summary>
        /// Runs when a structure is chosen in the grid's editor, and only when the row's tree
        /// parent is a lot.
        /// </summary>
        private void ChangeLotInformationPlanName(RowData rowData)
        {
            //find the structure that has been selected from the editor, then make the parents Plan Name the same as the structures
            if (rowData is TreeListRowData row)
            {
                ReleaseStructureTractModel structureModel = row.Row as ReleaseStructureTractModel;
                ReleaseLotTractModel parentModel = row.Node?.ParentNode?.Content as ReleaseLotTractModel;
                if (parentModel != null)
                {
                    if (structureModel?.QuoteStructure != null)
                    {
                        // The master structure decides whether options can be chosen and gives the
                        // structure its name.
                        Structure masterStructure = _masterStructuresByDBId[structureModel.QuoteStructure.QuoteStructureDbId];
                        structureModel.AreOptionsAvailable = masterStructure.HasSiteSpecificOptions;
                        structureModel.Name = masterStructure.Name;

                        // The plan is found by reference equality with the chosen quote structure.
                        // The lot takes its plan name, orientation definition id and the quote
                        // structure DB id that CopyMasterProperties later uses.
                        parentModel.OrderTransaction.PlanName = _quoteStructuresWithPlan
                            .FirstOrDefault(x => x.Item1 == structureModel.QuoteStructure)?.Item2.PlanName;
                        parentModel.AssociatedQuoteStructureDbId = structureModel.QuoteStructure.DatabaseId;
                        parentModel.OrderTransaction.SelectedOrientationDefinitionDbId =
                            _quoteStructuresWithPlan
                                .FirstOrDefault(x => x.Item1 == structureModel.QuoteStructure)?.Item2
                                .OrientationDefinitionId;
                        // With an orientation definition the lot offers its standard and reverse
                        // orientations and starts on the standard one; without one the orientation
                        // choice is cleared.
                        if (parentModel.OrderTransaction.SelectedOrientationDefinitionDbId != null)
                        {
                            _planOrientationDefinition =
                                ManagerBCMapper.Instance.GetManagerBC<OrientationManagerBC, OrientationDefinition>()
                                    .Get(Guid.Empty, parentModel.OrderTransaction.SelectedOrientationDefinitionDbId);
                            parentModel.SelectedOrientationDefinitionDbId = _planOrientationDefinition.DatabaseId;
                            parentModel.Orientations = new ObservableCollection<string>
                            {
                                _planOrientationDefinition.StandardOrientation,
                                _planOrientationDefinition.ReverseOrientation
                            };
                            parentModel.SelectedOrientation = parentModel.Orientations.First();
                        }
                        else
                        {
                            parentModel.SelectedOrientationDefinitionDbId = null;
                            parentModel.Orientations.Clear();
                        }
                    }
                }
            }
        }

        private void SelectSiteSpecificOptions(ReleaseStructureTractModel structureModel)
        {
            // The master structure's model is read the first time its options are opened, and the
            // result is cached in _modelOptionPairs so later calls reuse the opened job.
            Structure masterStructure = _masterStructuresByDBId[structureModel.QuoteStructure.QuoteStructureDbId];
            if (_modelOptionPairs[masterStructure.Id] == null)
            {
                // The model has site specifc options and the info is not yet set
                // Set it by calling a new object of the SiteSpecificOptions Dialog
                OrderTransaction masterTransaction = _masterTransactions.Single(t => t.Id == masterStructure.ParentId);
                _modelOptionPairs[masterStructure.Id] = _modelFileReader.ReadModelFileForSiteSpecifics(masterStructure, masterTransaction);
            }

            if (_modelOptionPairs[masterStructure.Id] != null)
            {
                structureModel.Options = _modelOptionPairs[masterStructure.Id].SiteSpecifics.ToList();
            }
            // The options view is built through the container with the available and current
            // selections passed as constructor parameters.
            SelectSiteSpecificOptionsView view = _container.Resolve<SelectSiteSpecificOptionsView>(new List<ResolverOverride>
            {
                                    new ParameterOverride("availableOptions", structureModel.Options),
                                    new ParameterOverride("selectedOptions", structureModel.SelectedOptions)
            }.ToArray());

            view.ShowDialog();
            // Only OK (DialogResult true) replaces the selection; cancel or close leaves it
            // unchanged.
            if (view.DialogResult != null && (bool)view.DialogResult)
            {
                // User Clicked OK, get a list and returns its Ids
                structureModel.SelectedOptions = view.ViewModel.SelectedOptions.Select(x => x.Id).ToList();
            }
        }

        // Moves the values from one set of UDVs to another where there are matching Ids
        private void CopyUserDefinedValues(IEnumerable<UserDefinedValue> userDefinedValues, IEnumerable<UserDefinedValue> sourceUserDefinedValues)
        {
            // Targets are matched to sources by field id. Formula fields and targets without a
            // source are left unchanged.
            foreach (var udv in userDefinedValues)
            {
                var masterUdv = sourceUserDefinedValues.FirstOrDefault(x => x.UserDefinedFieldId == udv.UserDefinedFieldId);
                if (masterUdv != null && masterUdv.UserDefinedField.DataType != DataType.Formula)
                {
                    udv.FieldValue = masterUdv.FieldValue;
                }
            }
        }

        // Recalculates the Formula UDVs
        private void RecalculateFormulaUDFs(ReleaseLotTractModel lotTractModel)
        {
            DynamicPropertyCalculatorProvider calculatorProvider = new DynamicPropertyCalculatorProvider(null);
            IEnumerable<IDynamicPropertyCalculator> calculatorFormulas = null;
            // Types are compared exactly, so a subclass of these types matches no branch and
            // calculatorFormulas stays null.
            if (lotTractModel.Entity.GetType() == typeof(Project))
            {
                calculatorFormulas = calculatorProvider.GetCalculators(lotTractModel.Entity as Project);
            }
            else if (lotTractModel.Entity.GetType() == typeof(OrderTransaction))
            {
                calculatorFormulas = calculatorProvider.GetCalculators(lotTractModel.Entity as OrderTransaction);
            }
            else if (lotTractModel.Entity.GetType() == typeof(Structure))
            {
                calculatorFormulas = calculatorProvider.GetCalculators(lotTractModel.Entity as Structure);
            }
            else if (lotTractModel.Entity.GetType() == typeof(ProjectGroup))
            {
                calculatorFormulas = calculatorProvider.GetCalculators(lotTractModel.Entity as ProjectGroup);
            }
            else if (lotTractModel.Entity.GetType() == typeof(StructureGroup))
            {
                calculatorFormulas = calculatorProvider.GetCalculators(lotTractModel.Entity as StructureGroup);
            }
            else if (lotTractModel.Entity.GetType() == typeof(InvoiceGroup))
            {
                calculatorFormulas = calculatorProvider.GetCalculators(lotTractModel.Entity as InvoiceGroup);
            }
            else if (lotTractModel.Entity.GetType() == typeof(SupplierGroup))
            {
                calculatorFormulas = calculatorProvider.GetCalculators(lotTractModel.Entity as SupplierGroup);
            }
            else if (lotTractModel.Entity.GetType() == typeof(Item))
            {
                calculatorFormulas = calculatorProvider.GetCalculators(lotTractModel.Entity as Item, null);
            }

            // Applies the calculators to the entity's UDVs.
            _udvmbc.GetUserDefinedValueChangesFromParent(lotTractModel.Entity as IUserDefinedValuesAccessible, calculatorFormulas);
        }

        private void Cancel()
        {
            // During review the release is already saved, so cancel accepts and closes as a return
            // to the master; before review it discards changes and closes with false.
            if (IsReviewing)
            {
                ReturnToMaster();
            }
            else
            {
                DiscardChanges();
                CloseOpenedModels();
                OnRequestClose(false);
            }
        }

        private void ReturnToMaster()
        {
            // Model jobs are closed and changes accepted before the dialog is closed with true.
            CloseOpenedModels();
            AcceptChanges();
            OnRequestClose(true);
        }

        private void SetReleasesLinkToMasters(bool isLinked)
        {
            // Sets the link flag on all structures of the top-level lots, which decides the linked
            // or unlinked path in SaveStructure.
            foreach (ReleaseLotTractModel releaseLot in _projectModel.ChildModels)
            {
                foreach (ReleaseStructureTractModel structure in releaseLot.ChildModels)
                {
                    structure.IsLinkedToMaster = isLinked;
                }
            }
        }

        private void CloseOpenedModels()
        {
            if (_modelFileLocationPairs == null || !_modelFileLocationPairs.Any())
            {
                return;
            }

            // One plug-in is chosen from the first entry's alternate-design flag and used to close
            // all opened jobs.
            IModelApp app = PluginProvider.GetModelApplicationPlugIn(_modelFileLocationPairs.First().Value.Item2);
            foreach (var pair in _modelOptionPairs)
            {
                // Structures whose options were never opened still hold null and are skipped.
                if (pair.Value != null)
                {
                    app.CloseSiteSpecificJob(pair.Value.JobReference, _modelFileLocationPairs[pair.Key].Item1);
                }
            }
        }

        #endregion
    }
}
