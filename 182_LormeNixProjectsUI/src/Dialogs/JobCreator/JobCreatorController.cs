/*
 * Builds the state behind the job creator dialog. The constructor reads the context's mode and
 * decides which project and order transactions the dialog will edit: a copy of a whole source
 * project, a copy of one transaction, or a new or given transaction. For copies it remaps ids and
 * restores structure links between the copies. The results are kept in observable fields that the
 * tab views read and write, and structure categories are kept per transaction id and drive the
 * structure count. GenerateViews picks the tabs for the same mode, and the close and validation
 * helpers reach the dialog's view model through the context.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.ManagementApp.Enums;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.Settings;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using Prism.Common;
using Unity;
using BusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.BusinessOrganizationConfigurationService;

namespace LormeNix.Projects.UI.Dialogs.JobCreator
{
    public class JobCreatorController : ObservableObject
    {
        /// <summary>
        /// Holds the transactions the dialog will create. In project-copy mode it holds every
        /// copied transaction; in every other mode it holds exactly one entry, which the
        /// constructor then selects with First().
        /// </summary>
        private readonly List<OrderTransaction> _orderTransactions = new List<OrderTransaction>();
        private readonly ObservableCollection<Structure> _structures = new ObservableCollection<Structure>();
        /// <summary>
        /// Structures use the transaction's address by default; the other observable flags and
        /// counters start at their type defaults until a branch of the constructor or the UI sets
        /// them.
        /// </summary>
        private readonly ObservableObject<bool> _useOTAddressForStructures = new ObservableObject<bool> { Value = true };
        private readonly ObservableObject<bool> _maintainOTLinkHierarchy = new ObservableObject<bool>();
        private readonly ObservableObject<int> _numberOfDeliveryGroupsForEachStructure = new ObservableObject<int>();
        private readonly ObservableObject<int> _numberOfStructures = new ObservableObject<int>();
        private readonly ObservableObject<Guid> _customerId = new ObservableObject<Guid>();
        private readonly ObservableObject<Employee> _salesPerson = new ObservableObject<Employee>();

        /// <summary>
        /// Resolved during field initialisation, before the constructor body runs; it is used only
        /// to find the home facility when a new project has to be created.
        /// </summary>
        private readonly FacilityManagerBC _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();
        private readonly IUnityContainer _container;
        private readonly JobCreatorContext _jobCreatorContext;
        private readonly IAdminSyncManager _syncManager;
        private readonly CommonJobDialogMode _mode;
        private readonly ManagementUserSettings _managementUserSettings;
        private readonly IOnlineMapsService _onlineMapsService;

        private readonly Project _project;
        private readonly OrderTransaction _sourceOrderTransactionForCopy;
        private readonly Structure _sourceStructureForCopy;
        private readonly Project _sourceProjectForCopy;
        /// <summary>
        /// Maps source entity ids to the ids of their copies. The project-copy path merges one map
        /// per transaction into it, while the single-transaction and structure-copy paths replace
        /// it outright.
        /// </summary>
        private Dictionary<Guid, Guid> _mappedIds;
        private readonly List<Facility> _activeAccessibleFacilities;
        /// <summary>
        /// Structure categories per transaction, keyed by the transaction's Guid id. Entries come
        /// from InitializeStructureCategoriesForCopiedTransactions or are created lazily by the
        /// SelectedStructureCategories getter.
        /// </summary>
        private readonly Dictionary<Guid, List<ApplicationSelectionListItem>> _orderTransactionIdToStructureCategories = new Dictionary<Guid, List<ApplicationSelectionListItem>>();
        private ObservableObject<OrderTransaction> _selectedOrderTransaction = new ObservableObject<OrderTransaction>();
        private readonly BusinessOrganizationConfigurationService _businessOrganizationConfigurationService;
        private readonly IEnumerable<FeatureSuppressionSettings> _featureSuppressionSettings;
        private readonly ApplicationSelectionListItem[] _structureCategories;
        private TrackingPointMessenger _trackingPointMessenger;
        private readonly long? _multiQuoteId;

        /// <summary>
        /// Constructor for copying a project and targeting different transactions. We will create a copy of the specified project and "copy" from this.
        /// </summary>
        /// <param name="businessOrganizationConfigurationService"></param>
        /// <param name="managementUserSettings"></param>
        /// <param name="container">The dependency injection container for resolving types.</param>
        /// <param name="syncManager">The AdminSyncManager</param>
        /// <param name="jobCreatorContext">The specified project, if any, to copy from or add a new transaction to.</param>
        /// <param name="trackingPointMessenger">TrackingPointMessenger service</param>
        /// <param name="onlineMapsService">OnlineMapsService service</param>
        public JobCreatorController(IUnityContainer container, JobCreatorContext jobCreatorContext, BusinessOrganizationConfigurationService businessOrganizationConfigurationService, IAdminSyncManager syncManager, ManagementUserSettings managementUserSettings, TrackingPointMessenger trackingPointMessenger, IOnlineMapsService onlineMapsService)
        {
            _container = container;
            _jobCreatorContext = jobCreatorContext;
            _mode = jobCreatorContext.Mode;
            _multiQuoteId = jobCreatorContext.MultiQuoteId;
            _businessOrganizationConfigurationService = businessOrganizationConfigurationService;
           _syncManager = syncManager;
            _managementUserSettings = managementUserSettings;
            _trackingPointMessenger = trackingPointMessenger;
            _onlineMapsService = onlineMapsService;
            _mappedIds = new Dictionary<Guid, Guid>();
            _activeAccessibleFacilities = new List<Facility>();
            // Loaded first, because InitializeStructureCategoriesForCopiedTransactions at the end
            // of the constructor filters against this array.
            _structureCategories = LoadStructureCategories();

            // Each returned facility is refreshed through the sync manager before its Active
            // status and ProductType are read, so the filter below works on refreshed values.
            var userFacilities = _businessOrganizationConfigurationService.GetFacilities(ApplicationModel.OperatingCompany, true);
            foreach (var facility in userFacilities)
            {
                _syncManager.AdminRefreshEntityEx(facility, true, new[] { typeof (Facility) });
                // A facility is kept only if it is active, its ProductType includes the MetalPlate
                // flag, and the lowest bit of the user's ManageStructures privilege for that
                // facility is set.
                if (facility.Active == ActiveStatus.Active &&
                    facility.ProductType.HasFlag(FacilityTypes.MetalPlate) &&
                    ((uint)ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ManageStructures, facility) & 1) == 1)
                {
                    _activeAccessibleFacilities.Add(facility);
                }
            }            

            // Pairs each source transaction's database id with its copy's Guid id. It stays empty
            // unless a transaction is copied, and it feeds the category initialisation at the end.
            var returningCopiedTransactionMapping = new List<(long, Guid)>();

            // We either want to create a new project in this transaction, OR added a transaction to an existing project
            if (_mode == CommonJobDialogMode.CopyProjectFromExistingProject ||
                _mode == CommonJobDialogMode.CopyTractProjectFromExistingTractProject)
            {
                // Get a copy of the project to create a new project and include all the necessary transactions
                IDictionary<Guid, Guid> mapIds = new Dictionary<Guid, Guid>();
                _sourceProjectForCopy = _jobCreatorContext.Project;
                // The map passed to GetCopy receives the id pairs for this copy; it is reassigned
                // per transaction below.
                _project = _sourceProjectForCopy.GetCopy(ProjectCopySettings.AllHierarchy, mapIds);

                // Instantiate all previous transactions, remove project relationships, and clear out transactions tracking point values
                OrderTransactionManagerBC otMgr = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
                var copiedTransactions = new List<OrderTransaction>();
                foreach (var ot in _sourceProjectForCopy.OrderTransactions)
                {
                    // Realised before the id map and the copy are built, because both walk the
                    // transaction's structures, groups and tracking points.
                    otMgr.RealizeShallowLoadedOrderTransaction(ot);

                    // Each transaction gets a fresh map that starts with the source project id
                    // mapped to the new project's id, and this also strips project-group tracking
                    // point parents from the source structures.
                    mapIds = GetMappedIDsForCopiedOrderTransaction(ot, _project.Id);
                    var copy = ot.GetCopy(ProjectCopySettings.AllHierarchy, mapIds);
                    // There is a default Today for createDate, so will set that properly here
                    copy.CreatedDate = Convert.ToDateTime(DateTime.Now.ToShortDateString());
                    copiedTransactions.Add(copy);

                    // Merges this transaction's map into _mappedIds. When a key is already present
                    // the first value is kept, so an id shared across transactions, such as the
                    // project id, is not added twice.
                    foreach (var mapId in mapIds)
                    {
                        if (!_mappedIds.ContainsKey(mapId.Key))
                        {
                            _mappedIds.Add(mapId.Key, mapId.Value);
                        }
                    }

                    // DatabaseId.Value assumes the source transaction has been saved and has a
                    // database id.
                    returningCopiedTransactionMapping.Add((ot.DatabaseId.Value, copy.Id));
                }

                // Initialize structure linking
                foreach (var sourceOt in _sourceProjectForCopy.OrderTransactions)
                {
                    // Runs after all transactions are copied, so both ends of a link can be found
                    // among the copies. Example: source structure A is linked to B and both were
                    // copied to A2 and B2; the inner branch then links A2 to B2 instead of to B.
                    foreach (var sourceStructure in sourceOt.Structures.Where(s => s.IsLinked))
                    {
                        // The out variable stays in scope after the if. When the lookup fails it
                        // holds Guid.Empty, which later skips the one-sided branch for structures
                        // that were not copied.
                        if (_mappedIds.TryGetValue(sourceStructure.Id, out var childCopyId))
                        {
                            // We are moving or copying both ends of the link, so we need to link ourselves
                            if (_mappedIds.TryGetValue(sourceStructure.LinkedStructureId.Value, out var parentCopyId))
                            {
                                Structure linkedStructureCopy = null;
                                Structure linkedToStructureCopy = null;

                                // Scans every copied structure once to pick out both ends; the one
                                // whose id equals parentCopyId is the link target.
                                foreach (var structure in copiedTransactions
                                    .SelectMany(ot => ot.Structures)
                                    .Where(st => st.Id == parentCopyId || st.Id == childCopyId))
                                {
                                    if (structure.Id == parentCopyId)
                                    {
                                        linkedToStructureCopy = structure;
                                    }
                                    else
                                    {
                                        linkedStructureCopy = structure;
                                    }
                                }

                                linkedStructureCopy.Link(linkedToStructureCopy);
                                // Skips the one-sided fallback below, because the copy is already
                                // linked to its copied parent.
                                continue;
                            }
                        }

                        // We are only copying one "part" of a link, so link the copy to the source structure.
                        if (childCopyId != Guid.Empty)
                        {
                            // Reached only when the child structure was mapped but its parent was
                            // not; the copy is then linked to the original, uncopied parent
                            // structure.
                            var structureCopy = copiedTransactions
                                .SelectMany(ot => ot.Structures)
                                .FirstOrDefault(structure => structure.Id == childCopyId);

                            structureCopy.Link(sourceStructure);
                        }
                    }
                }

                // Add the new transactions to the new project
                _project.OrderTransactions.AddRange(copiedTransactions.OrderBy(x => x.Reference));
                // The dialog's list mirrors the project's full transaction list after the copies
                // are added.
                _orderTransactions.AddRange(_project.OrderTransactions);
                _selectedOrderTransaction.Value = _orderTransactions.First();
                // The structure count starts at the number of structures already on the selected
                // copy.
                _numberOfStructures.Value = _selectedOrderTransaction.Value.Structures.Count();

                // The copy source recorded here is the first copied transaction in the new
                // project, not a transaction of the source project.
                _sourceOrderTransactionForCopy = _project.OrderTransactions.First();
            }
            else
            {
                _project = _jobCreatorContext.Project;
                if (_project == null)
                {
                    // Create a new project IF we didn't pass one in to cop into
                    ProjectManagerBC projectMgr = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();
                    // A new project prefers the home facility when the user can manage structures
                    // there; otherwise it uses the first accessible facility, which is null when
                    // the list is empty.
                    var facility = _facilityManagerBC.GetHomeFacility();
                    if (_activeAccessibleFacilities.Contains(facility))
                    {
                        _project = projectMgr.CreateNewProject(facility);
                    }
                    else
                    {
                        _project = projectMgr.CreateNewProject(_activeAccessibleFacilities.FirstOrDefault());
                    }
                }

                if (_mode == CommonJobDialogMode.CopyOrderTransactionToExistingProject ||
                    _mode == CommonJobDialogMode.CopyOrderTransactionToNewProject ||
                    _mode == CommonJobDialogMode.CopyOrderTransactionMultiQuote)
                {
                    // We are copying a transaction, create a copy and add it
                    _sourceOrderTransactionForCopy = _jobCreatorContext.OrderTransaction;

                    // Replaces _mappedIds with the project id pair and then lets GetCopy use the
                    // same dictionary, so MappedIds exposes this single copy's mapping.
                    _mappedIds = GetMappedIDsForCopiedOrderTransaction(_sourceOrderTransactionForCopy, _project.Id);
                    var copy = _sourceOrderTransactionForCopy.GetCopy(ProjectCopySettings.AllHierarchy, _mappedIds);
                    // Same date handling as the project-copy path: the copy's creation date
                    // becomes today with no time component.
                    copy.CreatedDate = Convert.ToDateTime(DateTime.Now.ToShortDateString());
                    _orderTransactions.Add(copy);
                    _selectedOrderTransaction.Value = _orderTransactions.First();

                    _numberOfStructures.Value = _selectedOrderTransaction.Value.Structures.Count();
                    // Recorded so that a single copied transaction also inherits its source's
                    // structure categories where the project category allows it.
                    returningCopiedTransactionMapping.Add((_sourceOrderTransactionForCopy.DatabaseId.Value, copy.Id));
                }
                else
                {
                    // See if an order transaction was specifically set OR create a new order transaction and set the default
                    var ot = _jobCreatorContext.OrderTransaction;
                    // A new or explicitly given transaction starts with one structure.
                    _numberOfStructures.Value = 1;

                    if (ot == null)
                    {
                        // Created from the full facility list returned above rather than the
                        // filtered accessible list; its product scheme may be null when no default
                        // scheme matches.
                        ot = OrderTransactionBC.CreateEntity(_project, null, userFacilities);
                        ot.ProductScheme = CreateProductScheme();
                    }

                    // Feature suppression settings are loaded only in this branch, so
                    // FeatureSuppressionSettings stays null in every copy mode.
                    _featureSuppressionSettings = new FeatureSuppressionSettingsHelper().GetFeatureSuppressionSettings(_project.FacilityId);
                    // When delivery costing is suppressed for the user at this facility, the
                    // transaction's delivery costing is hidden from the start.
                    if (new FeatureSuppressionSettingsHelper().GetIsSuppressed(_project.FacilityId, FeatureSuppressionTypes.DeliveryCosting, FeatureSuppressionLevel.User))
                    {
                        ot.DeliveryCostCalculation.HideDelivery = true;
                    }

                    _orderTransactions.Add(ot);

                    _selectedOrderTransaction.Value = _orderTransactions.First();

                    if (_jobCreatorContext.Structure != null)
                    {
                        _sourceStructureForCopy = _jobCreatorContext.Structure;
                        // For a structure copy the source structure is kept and _mappedIds maps
                        // its project, transaction and matching tracking points to the destination
                        // transaction.
                        _mappedIds = GetMappedIDsForCopiedStructure(_sourceStructureForCopy, ot);
                    }
                }
            }

            // Called in every mode; only the copy modes add pairs, so otherwise it does no work.
            InitializeStructureCategoriesForCopiedTransactions(returningCopiedTransactionMapping);
        }

        public ManagementUserSettings ManagementUserSettings => _managementUserSettings;
        /// <summary>
        /// Looked up through the user manager on every access, so it is not cached here.
        /// </summary>
        public User UserSettings => ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>().Get(LogonAPI.Instance.CurrentlyLoggedInUserId);
        public CommonJobDialogMode Mode => _mode;
        public long? MultiQuoteId => _multiQuoteId;
        public JobCreatorContext JobCreatorContext => _jobCreatorContext;
        public IEnumerable<Facility> ActiveAccessibleFacilities => _activeAccessibleFacilities;
        public Project Project => _project;
        public IEnumerable<OrderTransaction> OrderTransactions => _orderTransactions;
        public OrderTransaction SourceOrderTransactionForCopy => _sourceOrderTransactionForCopy;
        public Structure SourceStructureForCopy => _sourceStructureForCopy;
        public Project SourceProjectForCopy => _sourceProjectForCopy;
        public IDictionary<Guid, Guid> MappedIds => _mappedIds;
        public ObservableObject<int> NumberOfStructures => _numberOfStructures;
        public ObservableObject<OrderTransaction> SelectedOrderTransaction => _selectedOrderTransaction;
        public ObservableObject<Guid> CustomerId => _customerId;
        public ObservableObject<Employee> SalesPerson => _salesPerson;
        public ObservableObject<bool> UseOTAddressForSructures => _useOTAddressForStructures;
        public ObservableObject<bool> MaintainOTLinkHierarchy => _maintainOTLinkHierarchy;
        public ObservableObject<int> NumberOfDeliveryGroupsForEachStructure => _numberOfDeliveryGroupsForEachStructure;
        public ObservableCollection<Structure> Structures => _structures;
        public IEnumerable<FeatureSuppressionSettings> FeatureSuppressionSettings => _featureSuppressionSettings;
        public TrackingPointMessenger TrackingPointMessenger => _trackingPointMessenger;
        public IOnlineMapsService OnlineMapsService => _onlineMapsService;

        public ApplicationSelectionListItem[] StructureCategories => _structureCategories;

        public List<ApplicationSelectionListItem> SelectedStructureCategories
        {
            // The getter creates an empty list the first time a transaction is selected and stores
            // it, so later reads and the setter work on the same list instance.
            get
            {
                if (_selectedOrderTransaction != null)
                {
                    if (!_orderTransactionIdToStructureCategories.TryGetValue(_selectedOrderTransaction.Value.Id, out var list))
                    {
                        list = new List<ApplicationSelectionListItem>();
                        _orderTransactionIdToStructureCategories[_selectedOrderTransaction.Value.Id] = list;
                    }
                    return list;
                }
                return new List<ApplicationSelectionListItem>();
            }
            // Replaces the contents of the stored list rather than the list itself. When the count
            // changes, NumberOfStructures follows it, with an empty list giving 1. For example,
            // choosing 3 categories sets 3 structures, clearing them sets 1, and swapping one
            // category for another leaves the count unchanged.
            set
            {
                var list = SelectedStructureCategories;
                var orginalCount = list.Count;
                list.Clear();
                list.AddRange(value);

                if (orginalCount != list.Count)
                {
                    if (list.Count > 0)
                    {
                        _numberOfStructures.Value = list.Count;
                    }
                    else
                    {
                        _numberOfStructures.Value = 1;
                    }
                }
                OnPropertyChanged(nameof(SelectedStructureCategories));
            }
        }

        /// <summary>
        /// Adds one BrokenRule for each field that is enabled in the optionally mandatory settings
        /// and that the caller's delegate reports as empty. A null delegate adds nothing.
        /// </summary>
        public void CheckOptionallyMandatoryFields(IList<BrokenRule> brokenRules, Func<OptionallyMandatoryFieldsEnum, bool> isFieldEmpty)
        {
            if (isFieldEmpty is null)
                return;

            // A flags value; every enum member is tested against it with HasFlag below.
            var optionalMandatoryFields = JobCreatorContext.JobCreatorViewModel.OptionallyMandatoryFieldsSettings;
            // iterate through all the fields
            foreach (var field in Enum.GetValues(typeof(OptionallyMandatoryFieldsEnum)).Cast<OptionallyMandatoryFieldsEnum>())
            {
                // check if field is mandatory (checkbox is enabled in AdminSettings)
                if (optionalMandatoryFields.HasFlag(field))
                {
                    var isFieldEmptyResult = isFieldEmpty(field);
                    if (isFieldEmptyResult)
                    {
                        // The field's display name comes from the resource key formed as the enum
                        // type name, an underscore and the member name.
                        brokenRules.Add(new BrokenRule(BrokenRuleKeys.FormatFieldIsRequired, new[] { GlobalResources.GetString($"{nameof(OptionallyMandatoryFieldsEnum)}_{field.ToString()}") }, null));
                    }
                }
            }
        }

        /// <summary>
        /// Closes the dialog by running the view model's cancel command; nothing happens when the
        /// context or its view model is absent.
        /// </summary>
        public void CloseJobCreatorDialog()
        {
            if (_jobCreatorContext != null)
            {
                var jobcreatorVM = _jobCreatorContext.JobCreatorViewModel;
                if (jobcreatorVM != null)
                {
                    jobcreatorVM.CancelCommand.Execute(null);
                }
            }
        }

        /// <summary>
        /// Builds the tab list from the mode. Project copies, or a context without a project, get
        /// the project and transaction tabs; a context without a transaction, or the two listed
        /// copy modes, get only the transaction tab. Every mode gets the structure tab, and the
        /// customization-copy tab is added except in the four excluded modes.
        /// </summary>
        public IEnumerable<FrameworkElement> GenerateViews()
        {
            var views = new List<Type>();
            if (_mode == CommonJobDialogMode.CopyProjectFromExistingProject ||
                _mode == CommonJobDialogMode.CopyTractProjectFromExistingTractProject ||
                _jobCreatorContext.Project == null)
            {
                views.Add(typeof(NewProjectTab));
                views.Add(typeof(NewOrderTransactionTab));
            }
            else if (_jobCreatorContext.OrderTransaction == null ||
                _mode == CommonJobDialogMode.CopyOrderTransactionToExistingProject ||
                _mode == CommonJobDialogMode.CopyOrderTransactionMultiQuote)
            {
                views.Add(typeof(NewOrderTransactionTab));
            }

            views.Add(typeof(NewStructureTab));
            if (_mode != CommonJobDialogMode.CreateNewQuoteUsingCustomerSearch &&
                _mode != CommonJobDialogMode.CreateNewTractProject &&
                _mode != CommonJobDialogMode.CopyOrderTransactionMultiQuote &&
                _mode != CommonJobDialogMode.CreateNewMultiFamilyOrderProject)
            {
                views.Add(typeof(CopyCustomizationSettingsTab));
            }
            

            // The Select is deferred, so the container resolves the views each time the returned
            // sequence is enumerated.
            return views.Select(x => (FrameworkElement)_container.Resolve(x));
        }

        /// <summary>
        /// Raising the change makes bindings read the getter again, which returns or creates the
        /// list for the newly selected transaction.
        /// </summary>
        public void ResetStructureCategoriesForChangedOrderTransaction()
        {
            OnPropertyChanged(nameof(SelectedStructureCategories));
        }

        /// <summary>
        /// Get the StructureCategories for the specified order transaction id
        /// </summary>
        /// <param name="transactionId"></param>
        /// <returns></returns>
        public IEnumerable<ApplicationSelectionListItem> GetStructureCategories(Guid transactionId)
        {
            // Unlike the SelectedStructureCategories getter, an unknown id returns a new empty
            // list that is not stored.
            if (!_orderTransactionIdToStructureCategories.TryGetValue(transactionId, out var list))
            {
                list = new List<ApplicationSelectionListItem>();
            }
            return list;
        }

        /// <summary>
        /// Create a new mgmt scheme that is of type 'Product', facility specific, and try to copy the XML from an existing scheme.
        /// </summary>
        /// <returns>The mgmt scheme.</returns>
        private MgmtScheme CreateProductScheme()
        {
            // Looks through the default facility schemes of the project's facility and returns a
            // new transaction-owned copy of the first matching RequestedProducts scheme's name,
            // XML and type, or null when none matches.
            List<FacilityScheme> facilitySchemes = new List<FacilityScheme>();
            ManagerBCMapper.Instance.GetManagerBC<FacilitySchemeManagerBC, FacilityScheme>().GetByParent(_project.Facility, facilitySchemes);

            foreach (var facilityScheme in facilitySchemes.Where(fs => fs.IsDefault == true))
            {
                MgmtScheme mgmtScheme = _project.Facility.MgmtSchemes.FirstOrDefault(ms => ms.SchemeType == SchemeType.RequestedProducts && ms.Id == facilityScheme.MgmtSchemesId);
                if (mgmtScheme != null)
                {
                    return new MgmtScheme
                    {
                        Name = mgmtScheme.Name,
                        XML = mgmtScheme.XML,
                        SchemeType = mgmtScheme.SchemeType,
                        OwnerType = SchemeOwnerType.OrderTransaction,
                    };
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the id map for copying a single structure into destinationOT. The source
        /// structure's transaction and project are fetched from the entity cache, and their ids map
        /// to the destination's.
        /// </summary>
        private Dictionary<Guid, Guid> GetMappedIDsForCopiedStructure(Structure sourceStructure, OrderTransaction destinationOT)
        {
            var mapIds = new Dictionary<Guid, Guid>();

            // The source structure's project-group tracking point parents are removed before
            // mapping, which changes the cached source structure itself.
            var ot = EntityCacheFactory.Instance.GetCache<OrderTransaction>().GetValue(sourceStructure.TransactionsId);
            var project = EntityCacheFactory.Instance.GetCache<Project>().GetValue(ot.ProjectId);

            // Remove Project group tracking point relationships
            RemoveProjectGroupTrackingPointRelationships(sourceStructure, project);
            
            mapIds.Add(project.Id, destinationOT.ProjectId);
            mapIds.Add(ot.Id, destinationOT.Id);

            // Transaction-level tracking points are paired by definition id; source points with no
            // matching definition on the destination are left out of the map.
            foreach (var sourceOtTp in ot.TrackingPoints)
            {
                var copyOtTp = destinationOT.TrackingPoints.FirstOrDefault(tp => tp.TrackingPointDefinitionId == sourceOtTp.TrackingPointDefinitionId);

                if (copyOtTp != null)
                {
                    mapIds.Add(sourceOtTp.Id, copyOtTp.Id);
                }
            }
            return mapIds;
        }

        /// <summary>
        /// Returns a map holding only the source project id mapped to destinationProjectId, after
        /// removing project-group tracking point parents from every structure of the source
        /// transaction.
        /// </summary>
        private Dictionary<Guid, Guid> GetMappedIDsForCopiedOrderTransaction(OrderTransaction sourceOT, Guid destinationProjectId)
        {
            var mapIds = new Dictionary<Guid, Guid>();

            var project = EntityCacheFactory.Instance.GetCache<Project>().GetValue(sourceOT.ProjectId);

            // Remove Project group tracking point relationships
            foreach (var structure in sourceOT.Structures)
            {
                RemoveProjectGroupTrackingPointRelationships(structure, project);
            }
            
            mapIds.Add(project.Id, destinationProjectId);

            return mapIds;
        }

        /// <summary>
        /// Remove project group tracking point relationships
        /// </summary>
        /// <param name="sourceStructure"></param>
        /// <param name="sourceProject"></param>
        private void RemoveProjectGroupTrackingPointRelationships(Structure sourceStructure, Project sourceProject)
        {
            // For every tracking point on every group of the structure, removes each parent id
            // that belongs to any tracking point of the project's groups. The source entities are
            // changed in place, so copies made later do not carry these links.
            foreach (var structureGroup in sourceStructure.Groups)
            {
                foreach (var structureTrackingPoint in structureGroup.TrackingPoints)
                {
                    foreach (var projectGroup in sourceProject.Groups)
                    {
                        foreach (var projectTrackingPoint in projectGroup.TrackingPoints)
                        {
                            // DatabaseId.Value assumes every project group tracking point already
                            // has a database id.
                            structureTrackingPoint.ParentTrackingPointDetailIds.Remove(projectTrackingPoint.DatabaseId.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the StructureCategories selection list once; its items become the fixed set of
        /// categories the dialog offers.
        /// </summary>
        private ApplicationSelectionListItem[] LoadStructureCategories()
        {
            return ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>().Get(ApplicationSelectionListCategoryType.StructureCategories).ApplicationSelectionListItems.ToArray();
        }

        /// <summary>
        /// When CopyOrderTransactionToExistingProject, initialize the StructureCategoriesForOrderTransactions from the OT copy
        /// </summary>
        /// <param name="transactionIds">The mapping of source transaction Ids to copied transaction Ids</param>
        private void InitializeStructureCategoriesForCopiedTransactions(List<(long, Guid)> transactionIds)
        {
            // Categories are carried over only for projects whose category is
            // LormeNix_HV_Hardware. For other projects the copies start with no categories.
            if (_project.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.LormeNix_HV_Hardware
                && transactionIds.Any())
            {
                // Each source transaction's stored category ids are read by its database id and
                // kept under the copy's Guid id.
                var otMgr = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
                foreach (var ids in transactionIds)
                {
                    var (sourceTransactionId, newTransactionId) = ids;
                    var list = new List<ApplicationSelectionListItem>();
                    IEnumerable<Guid> structureCategoryIds = otMgr.GetStructureCategoryIds(sourceTransactionId);
                    // Filtering the loaded array keeps its order and drops any stored id that is
                    // not among the current structure categories.
                    list.AddRange(_structureCategories.Where(x => structureCategoryIds.Contains(x.Id)));
                    // The indexer overwrites any list already stored for the copy's id.
                    _orderTransactionIdToStructureCategories[newTransactionId] = list;
                }
            }
        }
    }
}
