/*
 * Backs a ribbon group for tract projects. Its commands move between a tract master, its tract
 * quote and release master items, create quotes and releases, and open the option dialogs. Each
 * command reads the controller's cached current project and selected object. For a release
 * project, the quote project is found through the parent transaction of a release order
 * transaction, and a master structure is found through two structure-link hops. Navigation ends by
 * publishing an OpenEntityEvent. Creation and option work is handed to the new-service and dialog
 * services. The manage-options command re-checks its availability whenever the controller raises
 * SelectedObjectChanged.
 */
namespace LormeNix.Projects.UI.Shell.Ribbons
{
    using LormeNix.Foundation.UI.Events;
    using System;
    using System.Collections.Generic;
    using DevExpress.Mvvm;
    using LormeNix.Common.BusinessManagers;
    using LormeNix.Common.UI.Events;
    using LormeNix.Common.UI.Services;
    using LormeNix.Foundation.UI;
    using LormeNix.Foundation.UI.ViewModel;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Management.Common.UI;
    using LormeNix.ManagementApp.Interfaces;
    using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.ProjectManagement.BusinessManagers;
    using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
    using LormeNix.Projects.UI.Projects;
    using LormeNix.Projects.UI.Services;
    using Prism.Events;
    using System.Windows;
    using System.Windows.Input;
    using LormeNix.Administration.BusinessEntities.TrackingPoints;
    using LormeNix.Common.SecurityLogic;
    using SecurityLogic;
    using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
    using System.Linq;
    using BusinessEntities = ProjectManagement.BusinessEntities;
    using LormeNix.Foundation.Core.Logging;
    using LormeNix.Configuration;
    using LormeNix.Foundation.Core.Exceptions;
    using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
    using LormeNix.Administration.BusinessManagers.Integration;
    using System.Threading.Tasks;
    using LormeNix.ProjectManagement.Resources;
    using LormeNix.ProjectManagement.UI.Projects.Dialogs;
    using ProjectManagement.BusinessEntities.ProductItemStructures;
    using LormeNix.ProjectManagement.ResourceAPI;
    using LormeNix.Administration.BusinessEntities.Integration;
    using LormeNix.Common.BusinessEntities;
    using LormeNix.Infrastructure.ManagerBC;
    using TransactionType = LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders.TransactionType;

    public class TractGroupViewModel : EmptyViewModel
    {
        private readonly DelegateCommand _navigateToMasterCommand;
        private readonly DelegateCommand _navigateToQuoteCommand;
        private readonly DelegateCommand _createQuoteCommand;
        private readonly DelegateCommand _createReleaseCommand;
        private readonly AsyncCommand _manageOptionsCommand;
        private readonly DelegateCommand _modifyOptionsCommand;
        private readonly IProjectsController _controller;
        private readonly ICommonDialogService _dialogService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IExternalProgramsService _externalProgramsService;
        private readonly IFilepathService _filepathService;
        private readonly IModelRetrievalAPI _modelRetrievalAPI;
        private readonly INewService _newService;
        private readonly IProjectsDialogService _projectsDialogService;
        private readonly IOrderTransactionManagerBC _orderTransactionManagerBC;
        private readonly TractContext _tractContext;
        /// <summary>
        /// The button is shown unless the configured value equals string.Empty, so a null read also
        /// counts as shown. Static fields are initialized before any instance field initializer
        /// runs, so _showOptionsButton already holds its value here.
        /// </summary>
        private readonly bool _isOptionsButtonShown = _showOptionsButton != string.Empty;

        /// <summary>
        /// These manager instances are resolved from the ManagerBCMapper singleton in the
        /// constructor. They serve the project, order transaction and tract quote lookups made by
        /// the navigation and creation methods.
        /// </summary>
        private readonly ProjectManagerBC _pmbc;
        private readonly OrderTransactionManagerBC _otmbc;
        private readonly TractQuoteManagerBC _tqmbc;

        public TractGroupViewModel(
            IProjectsController controller,
            ICommonDialogService dialogService,
            IEventAggregator eventAggregator,
            IExternalProgramsService externalProgramsService,
            IFilepathService filepathService,
            IModelRetrievalAPI modelRetrievalAPI,
            INewService newService,
            IProjectsDialogService projectsDialogService,
            IOrderTransactionManagerBC orderTransactionManagerBC,
            TractContext tractContext)
        {
            _controller = controller;
            _dialogService = dialogService;
            _eventAggregator = eventAggregator;
            _externalProgramsService = externalProgramsService;
            _filepathService = filepathService;
            _modelRetrievalAPI = modelRetrievalAPI;
            _newService = newService;
            _projectsDialogService = projectsDialogService;
            _orderTransactionManagerBC = orderTransactionManagerBC;
            _tractContext = tractContext;

            _navigateToMasterCommand = new DelegateCommand(this.NavigateToTractMaster);

            _navigateToQuoteCommand = new DelegateCommand(this.NavigateToTractQuote);

            // The privilege is read once, at construction. The quote, release and modify-options
            // commands test this captured value, so they stay enabled only if the user had
            // AlterDelete when the ribbon group was built.
            var createPrivilege = SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.ProjectManagementFeatures, null);

            _createQuoteCommand = new DelegateCommand(
                this.CreateNewQuote,
                () =>
                {
                    return createPrivilege.HasFlag(Privilege.AlterDelete);
                }
            );

            _createReleaseCommand = new DelegateCommand(
                this.CreateNewRelease,
                () =>
                {
                    return createPrivilege.HasFlag(Privilege.AlterDelete);
                }
            );

            // This is the only command whose availability is re-queried on selection changes,
            // through OnSelectedObjectChanged. CanManageOptions requires both a cloned current
            // order transaction and a structure that can be resolved from the selection.
            _manageOptionsCommand = new AsyncCommand(this.ManageOptions, this.CanManageOptions);

            _modifyOptionsCommand = new DelegateCommand(this.CreateOptions, () =>
            {
                return createPrivilege.HasFlag(Privilege.AlterDelete);
            });

            this._pmbc = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.Project>();
            this._otmbc = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            this._tqmbc = ManagerBCMapper.Instance.GetManagerBC<TractQuoteManagerBC, TractQuote>();

            // Without this subscription, the Manage Options button would keep the enabled state
            // computed for an earlier selection.
            _controller.SelectedObjectChanged += this.OnSelectedObjectChanged;
        }

        public ICommand NavigateToMasterCommand
        {
            get
            {
                return _navigateToMasterCommand;
            }
        }

        public ICommand NavigateToQuoteCommand
        {
            get
            {
                return _navigateToQuoteCommand;
            }
        }

        public ICommand CreateQuoteCommand
        {
            get
            {
                return _createQuoteCommand;
            }
        }

        public ICommand CreateReleaseCommand
        {
            get
            {
                return _createReleaseCommand;
            }
        }

        public ICommand ManageOptionsCommand
        {
            get
            {
                return _manageOptionsCommand;
            }
        }

        public ICommand ModifyOptionsCommand
        {
            get
            {
                return _modifyOptionsCommand;
            }
        }

        /// <summary>
        /// The TractContext object used to store the information about
        /// the currently selected tract project when tract projects are opened
        /// </summary>
        public TractContext TractContext
        {
            get
            {
                return _tractContext;
            }
        }

        /// <summary>
        /// The button is Hidden rather than Collapsed, so it keeps its layout space in the ribbon
        /// even when the setting turns it off.
        /// </summary>
        public Visibility OptionsButtonVisibility
        {
            get
            {
                if (!_isOptionsButtonShown)
                {
                    return Visibility.Hidden;
                }

                return Visibility.Visible;
            }
        }

        private IEventAggregator EventAggregator
        {
            // Resolves through EnsureInitialized, which throws InvalidOperationException instead
            // of returning a null aggregator.
            get { return EnsureInitialized(_eventAggregator); }
        }

        /// <summary>
        /// The target starts as the current project, opened as ProjectManagementProject. A release
        /// project switches the target to its quote project when that quote project is itself a
        /// tract master with no master. Otherwise the target becomes the quote project's master.
        /// The target is then refined to a master order transaction or master structure when the
        /// selection allows it. Projects of any other category open themselves.
        /// </summary>
        private void NavigateToTractMaster()
        {
            // Returns without publishing when the controller, the cached project or its Id is
            // missing.
            if (_controller?.CachedCurrentProject?.Id == null)
            {
                return;
            }

            BusinessEntities.InquiriesQuotesOrders.Project qProject;
            bool isNavigatingToTractQuote = false;
            var projectIdentifier = _controller.CachedCurrentProject.Id;
            // DatabaseId.Value throws InvalidOperationException if the current project has no
            // database id, so a saved project is assumed past this point.
            var projectDbId = _controller.CachedCurrentProject.DatabaseId.Value;
            var openType = BusinessObjectType.ProjectManagementProject.ToString();

            // Both sides are cast to int, so the category's item type is compared to
            // TransactionType by numeric value.
            if ((int)_controller.CachedCurrentProject.Category.ApplicationSelectionListItemType == (int)TransactionType.ReleaseTransactionType)
            {
                var qProjectIdAndDbId = GetQuoteProjectIdAndDbIdFromRelease(_controller.CachedCurrentProject);
                // The key and value are Guid.Empty and 0 when no release transaction with a parent
                // was found. The result of Get then decides whether navigation stops below.
                qProject = _pmbc.Get(qProjectIdAndDbId.Key, qProjectIdAndDbId.Value);

                if (qProject == null)
                {
                    return;
                }

                // Setting the flag opens the quote project itself and skips both selection-based
                // refinements below.
                if (qProject.MasterProjectDBId == null && (int)qProject.Category.ApplicationSelectionListItemType == (int)TransactionType.TractMasterTransactionType)
                {
                    isNavigatingToTractQuote = true;
                    projectIdentifier = qProject.Id;
                    projectDbId = qProject.DatabaseId.Value;
                }
                else
                {
                    // Looks the master up by database id only, passing Guid.Empty as the
                    // identifier.
                    var masterProj = _pmbc.Get(Guid.Empty, qProject.MasterProjectDBId);
                    projectIdentifier = masterProj.Id;
                    projectDbId = masterProj.DatabaseId.Value;
                }

                // Navigate to  Release Master item if a Release Structure or an Order Transaction item is selected
                if (_controller.CachedSelectedObject is OrderTransaction && !isNavigatingToTractQuote)
                {
                    // Only the last structure of the selected transaction is traced back to the
                    // master.
                    var structure = ((OrderTransaction)_controller.CachedSelectedObject).Structures.LastOrDefault();

                    if (structure != null)
                    {
                        // If a master order transaction is found, it replaces the target and the
                        // open type becomes OrderEntryQuote. Otherwise the master project stays
                        // the target.
                        var masterOrderTransaction = _otmbc.GetOrderTransactionByStructure(RetrieveMasterIdsFromRelease(structure));

                        if (masterOrderTransaction != null)
                        {
                            projectIdentifier = masterOrderTransaction.Id;
                            projectDbId = masterOrderTransaction.DatabaseId.Value;
                            openType = BusinessObjectType.OrderEntryQuote.ToString();
                        }
                    }
                }
                else if (!(_controller.CachedSelectedObject is BusinessEntities.InquiriesQuotesOrders.Project) && (_controller.CachedSelectedObject is BaseEntity) && !isNavigatingToTractQuote)
                {
                    // GetStructureFromSelectedObject may return null for unsupported selections.
                    // RetrieveMasterIdsFromRelease dereferences its argument, so it is skipped for
                    // a null structure.
                    var releaseStructure = this.GetStructureFromSelectedObject();
                    var masterStructure = releaseStructure == null ? null : this.RetrieveMasterIdsFromRelease(releaseStructure);

                    if (masterStructure != null)
                    {
                        // Navigate to Release Master item if a Release Structure is selected or a child is selected on the Release Item Tree
                        projectIdentifier = masterStructure.Id;
                        projectDbId = masterStructure.DatabaseId.Value;
                        openType = BusinessObjectType.ProjectManagementStructure.ToString();
                    }
                }
            }

            // Navigate to the Tract Master or TractQuote
            _eventAggregator.GetEvent<OpenEntityEvent>().Publish(new OpenEntityEventArgs(new KeyValuePair<Guid, long>(projectIdentifier, projectDbId), openType, Guid.Empty));
        }

        /// <summary>
        /// Opens the tract quote project related to the current project. A tract master opens its
        /// tract quote by database id. A release opens the quote project found through its parent
        /// transaction. Any other category opens the current project itself.
        /// </summary>
        private void NavigateToTractQuote()
        {
            var projectIdentifier = _controller.CachedCurrentProject.Id;
            var projectDbId = _controller.CachedCurrentProject.DatabaseId.Value;

            // For a tract master, the quote project is looked up by the master's database id and
            // opened by database id only. Navigation ends if no tract quote project exists.
            if ((int)_controller.CachedCurrentProject.Category.ApplicationSelectionListItemType == (int)TransactionType.TractMasterTransactionType)
            {
                projectIdentifier = Guid.Empty;
                var tqProjectDbId = _tqmbc.GetTractQuoteProjectByMasterProjectId(_controller.CachedCurrentProject.DatabaseId.Value);

                if (tqProjectDbId == null)
                {
                    return;
                }

                projectDbId = tqProjectDbId.Value;
            }

            // The pair returned here is used as is. It is Guid.Empty and 0 when no release
            // transaction with a parent exists, and the event is still published.
            if ((int)_controller.CachedCurrentProject.Category.ApplicationSelectionListItemType == (int)TransactionType.ReleaseTransactionType)
            {
                var qProjectIdAndDbId = GetQuoteProjectIdAndDbIdFromRelease(_controller.CachedCurrentProject);
                projectIdentifier = qProjectIdAndDbId.Key;
                projectDbId = qProjectIdAndDbId.Value;
            }

            _eventAggregator.GetEvent<OpenEntityEvent>().Publish(new OpenEntityEventArgs(new KeyValuePair<Guid, long>(projectIdentifier, projectDbId), BusinessObjectType.ProjectManagementProject.ToString(), Guid.Empty));
        }

        /// <summary>
        /// Resolves the tract master from which a quote is created. That is the current project
        /// when it is a tract master, or the master of the release's quote project when it is a
        /// release. For any other category, or an unresolved quote project, null is passed on to
        /// CreateNewTractQuote.
        /// </summary>
        private void CreateNewQuote()
        {
            BusinessEntities.InquiriesQuotesOrders.Project qProject = null;

            if ((int)_controller.CachedCurrentProject.Category.ApplicationSelectionListItemType == (int)TransactionType.TractMasterTransactionType)
            {
                qProject = _controller.CachedCurrentProject;
            }
            else if ((int)_controller.CachedCurrentProject.Category.ApplicationSelectionListItemType == (int)TransactionType.ReleaseTransactionType)
            {
                var qProjectIdAndDbId = GetQuoteProjectIdAndDbIdFromRelease(_controller.CachedCurrentProject);
                // Despite its name, this variable holds the quote project resolved from the
                // release. Its MasterProjectDBId leads to the tract master.
                var releaseProject = _pmbc.Get(qProjectIdAndDbId.Key, qProjectIdAndDbId.Value);
                qProject = releaseProject == null ? null : _pmbc.Get(Guid.Empty, releaseProject.MasterProjectDBId);
            }

            _newService.CreateNewTractQuote(qProject, _controller.ShellId);
        }

        /// <summary>
        /// Hands the current project to the tract options dialog without checking its category.
        /// </summary>
        private void CreateOptions()
        {
            _newService.ShowTractOptionsDialog(_controller.CachedCurrentProject);
        }

        /// <summary>
        /// A release needs both a project and the order transaction of its current tract quote, the
        /// one flagged IsCurrent. From a tract master, that project is the tract quote project
        /// found through _tqmbc by the master's database id. From a release, it is the quote
        /// project reached through the parent transaction. If either piece is missing, an error
        /// message is shown instead.
        /// </summary>
        private void CreateNewRelease()
        {
            BusinessEntities.InquiriesQuotesOrders.Project masterProject = null;
            OrderTransaction ot = null;

            if ((int)_controller.CachedCurrentProject.Category.ApplicationSelectionListItemType == (int)TransactionType.TractMasterTransactionType)
            {
                var qProjectId = _tqmbc.GetTractQuoteProjectByMasterProjectId(_controller.CachedCurrentProject.DatabaseId.Value);

                if (qProjectId != null)
                {
                    masterProject = _pmbc.Get(Guid.Empty, qProjectId);
                }

                // When several tract quotes are flagged IsCurrent, the first in the returned order
                // is used.
                var currentTQ = masterProject == null ? null : _tqmbc.GetTractQuotesByProject(masterProject.DatabaseId.Value).FirstOrDefault(x => x.IsCurrent);

                if (currentTQ != null)
                {
                    ot = _otmbc.Get(Guid.Empty, currentTQ.TransactionsId);
                }
            }
            else if ((int)_controller.CachedCurrentProject.Category.ApplicationSelectionListItemType == (int)TransactionType.ReleaseTransactionType)
            {
                var qProjectIdAndDbId = GetQuoteProjectIdAndDbIdFromRelease(_controller.CachedCurrentProject);
                masterProject = _pmbc.Get(qProjectIdAndDbId.Key, qProjectIdAndDbId.Value);

                // As in the master path, an unresolved quote project yields null rather than
                // throwing.
                var currentTQ = masterProject == null ? null : _tqmbc.GetTractQuotesByProject(masterProject.DatabaseId.Value).FirstOrDefault(x => x.IsCurrent);

                if (currentTQ != null)
                {
                    ot = _otmbc.Get(Guid.Empty, currentTQ.TransactionsId);
                }
            }

            // For a project of any other category, both variables stay null, so this falls to the
            // error message.
            if (masterProject != null && ot != null)
            {
                _newService.CreateNewTractRelease(masterProject, _controller.ShellId, ot);
            }
            else
            {
                _dialogService.ShowErrorMessage(Fusion.Resources.Resource.TractRibbon_CreateReleaseErrorMesage);
            }
        }

        /// <summary>
        /// Decides whether the selected structure's model is new or existing before opening the
        /// option manager. A model counts as new when the structure has no ModelId or the model
        /// file does not exist. A new model needs structure categories with import patterns and a
        /// selected template. An existing model must not have a locked job file. Exceptions are
        /// logged and not rethrown.
        /// </summary>
        private async Task ManageOptions()
        {
            try
            {
                var structure = this.GetStructureFromSelectedObject();
                var cloneOT = _controller.ClonedCurrentOrderTransaction;

                // Does nothing without a structure or a cloned transaction. CanManageOptions
                // normally disables the command in that case.
                if (structure != null && cloneOT != null)
                {
                    var isNewModel = true;
                    // This empty path is used only when there is no ModelId, and then isNewModel
                    // stays true, so the lock check never reads it.
                    var filePath = new DirectoryPath();

                    if (structure.ModelId.HasValue)
                    {
                        filePath = _modelRetrievalAPI.GetModelPath(structure.ModelId.Value);
                        isNewModel = !_filepathService.DoesFileExist(filePath.FilePath);
                    }

                    if (isNewModel)
                    {
                        // Structure categories are fetched for the cloned transaction's database
                        // id. An empty result stops the flow with an error message.
                        var structureCategories = this._orderTransactionManagerBC.GetStructureCategoriesWithImportPatterns(
                            cloneOT.DatabaseId.Value, out IEnumerable<MgmtScheme> importPatterns);

                        if (structureCategories.Any())
                        {
                            // Short-circuit: without a ProjectFacilityId the template selector is
                            // never shown, and the method returns without opening the dialog.
                            var structureHasSchemeSelected =
                                _controller.ProjectFacilityId != null &&
                                _projectsDialogService.ShowStructureTemplateSelectorIfNoTemplateSelected(structure, _controller.ProjectFacilityId.Value);

                            if (!structureHasSchemeSelected)
                            {
                                return;
                            }

                        }

                        else
                        {
                            _dialogService.ShowErrorMessage(Resource.OptionManager_NoStructureCategories_ErrorMessage);
                            return;
                        }
                    }
                    else
                    {
                        if (_externalProgramsService.CheckIsJobFileLocked(filePath.FilePath, cloneOT.UseAlternateDesignPath))
                        {
                            _dialogService.ShowErrorMessage(Resource.OptionManagerDialog_JobFileLocked);
                            return;
                        }
                    }

                    // isNewModel tells the dialog whether it is starting a model or opening the
                    // existing file.
                    await _projectsDialogService.ShowOptionManagerDialog(structure, isNewModel);
                }
            }
            catch (Exception exception)
            {
                // Catches failures from the lookups and from the awaited dialog alike, and writes
                // only the exception description to the suite log.
                SuiteLogger.Instance.WriteError(exception.GetExceptionDescription());
            }
        }

        private bool CanManageOptions()
        {
            // This runs on every CanExecute query. It calls GetStructureFromSelectedObject, so any
            // exception thrown there surfaces here as well.
            return _controller.ClonedCurrentOrderTransaction != null && this.GetStructureFromSelectedObject() != null;
        }

        /// <summary>
        /// Returns the field unchanged, or throws InvalidOperationException when it is null.
        /// </summary>
        private TValue EnsureInitialized<TValue>(TValue field)
        {
            if (field == null)
            {
                throw new InvalidOperationException("Dependencies for this instance have not been initialized.");
            }

            return field;
        }

        /// <summary>
        /// First searches the already-loaded release transactions for one with a
        /// ParentTransactionDbId. If none has one, it realizes the shallow-loaded transactions one
        /// at a time until a match appears. The parent transaction is then loaded, and its project
        /// id and project database id are returned. When no transaction has a parent, the result is
        /// the default pair of Guid.Empty and 0.
        /// </summary>
        private KeyValuePair<Guid, long> GetQuoteProjectIdAndDbIdFromRelease(BusinessEntities.InquiriesQuotesOrders.Project releaseProject)
        {
            KeyValuePair<Guid, long> qProjectIdAndDbId = new KeyValuePair<Guid, long>();
            OrderTransaction releaseOT = null;

            releaseOT = releaseProject.OrderTransactions.FirstOrDefault(x => x.ParentTransactionDbId != null);

            if (releaseOT == null)
            {
                // Realization stops at the first match, so later transactions stay shallow-loaded.
                foreach (var relOT in releaseProject.OrderTransactions)
                {
                    _otmbc.RealizeShallowLoadedOrderTransaction(relOT);

                    if (relOT.ParentTransactionDbId != null)
                    {
                        releaseOT = relOT;
                        break;
                    }
                }
            }

            if (releaseOT != null)
            {
                // ParentTransactionId.Value assumes the parent's Guid is set whenever its database
                // id is.
                var clonedQuoteOT = _otmbc.Get(releaseOT.ParentTransactionId.Value, releaseOT.ParentTransactionDbId);
                qProjectIdAndDbId = new KeyValuePair<Guid, long>(clonedQuoteOT.ProjectId, clonedQuoteOT.ProjectDbId);
            }

            return qProjectIdAndDbId;
        }

        /// <summary>
        /// Follows ReiterationToQuote links twice: once from the release structure to its quote
        /// structure, then from the quote structure to the master structure. It then loads a cloned
        /// copy of the order transaction that owns the master structure and returns the structure
        /// in it with that database id. It returns null when either link is missing or the
        /// structure is absent from the clone.
        /// </summary>
        private Structure RetrieveMasterIdsFromRelease(Structure releaseStructure)
        {
            Structure masterStructure = null;

            var linkedQuoteStructureId = _tqmbc.GetLinkedStructureIdFromStructureId(releaseStructure.DatabaseId, StructureLinkType.ReiterationToQuote);

            if (linkedQuoteStructureId != null)
            {
                var masterStructureDbId = _tqmbc.GetLinkedStructureIdFromStructureId(linkedQuoteStructureId, StructureLinkType.ReiterationToQuote);

                if (masterStructureDbId == null)
                {
                    return null;
                }
                var orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();

                // The owning order transaction is found by the master structure's database id and
                // the entity type name, and its database id is then used to load the cloned copy.
                // The discarded out value is not needed here.
                var masterOrderTransactionIdAndDbId = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(masterStructureDbId.Value, nameof(Structure));
                var order = orderTransactionManagerBC.GetClonedOrderTransaction(masterOrderTransactionIdAndDbId.Value.Value, out _);

                masterStructure = order.Structures.FirstOrDefault(x => x.DatabaseId == masterStructureDbId);
            }

            return masterStructure;
        }

        /// <summary>
        /// Maps the selection to a structure. A structure maps to itself. A structure group maps
        /// through ParentId, and a set or item through StructureId, against the cached current
        /// order transaction. An order transaction maps only when it holds exactly one structure.
        /// Any other selection yields null. First throws InvalidOperationException when no
        /// structure matches.
        /// </summary>
        private Structure GetStructureFromSelectedObject()
        {
            var selectedObject = _controller.CachedSelectedObject as Structure;

            if (selectedObject == null)
            {
                if (_controller.CachedSelectedObject is BusinessEntities.Groups.StructureGroup)
                {
                    selectedObject = _controller.CachedCurrentOrderTransaction.Structures.First(x => x.Id == ((BusinessEntities.Groups.StructureGroup)_controller.CachedSelectedObject).ParentId);
                }
                else if (_controller.CachedSelectedObject is BusinessEntities.ProductItemStructures.Set)
                {
                    selectedObject = _controller.CachedCurrentOrderTransaction.Structures.First(x => x.Id == ((BusinessEntities.ProductItemStructures.Set)_controller.CachedSelectedObject).StructureId);
                }
                else if (_controller.CachedSelectedObject is BusinessEntities.ProductItemStructures.Item)
                {
                    selectedObject = _controller.CachedCurrentOrderTransaction.Structures.First(x => x.Id == ((BusinessEntities.ProductItemStructures.Item)_controller.CachedSelectedObject).StructureId);
                }
                else if (_controller.CachedSelectedObject is OrderTransaction structure && structure.Structures.Count() == 1)
                {
                    selectedObject = structure.Structures.FirstOrDefault();
                }
            }

            return selectedObject;
        }

        /// <summary>
        /// Only the manage-options command is refreshed, because the other commands' can-execute
        /// results do not depend on the selection.
        /// </summary>
        private void OnSelectedObjectChanged(object sender, SelectedItemChangedEventArgs e)
        {
            this._manageOptionsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Static initializers run in textual order, so the current configuration name is read
        /// first. It names the INI section that the next field reads the option setting from, once,
        /// when the type is initialized.
        /// </summary>
        private static readonly string _currentConfiguration = ConfigLibrary.ReadLormenixINIConfigData("Configuration", "Current");
        private static readonly string _showOptionsButton = ConfigLibrary.ReadLormenixINIConfigData(_currentConfiguration, "Show Option Models");
    }
}
