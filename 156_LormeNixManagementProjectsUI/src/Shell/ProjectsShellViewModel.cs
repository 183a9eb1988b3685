/*
 * Drives the project shell window: it exposes the services and commands its views bind to, and
 * keeps the window title, a structure id-to-name map and an archived flag in step with the
 * navigation selection. Each selection change rebuilds DocumentName from the project and order
 * transaction references, refills the structure map for the selected transaction or structure, and
 * refreshes the email tab name. The email and scheduling refresh commands derive an id and object
 * type from the selected node the same way, structure first. HasChanges is read and written
 * through the controller, whose change notification is forwarded. Cleanup detaches the controller
 * and selection handlers added in the constructor and then cleans up the controller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DevExpress.Mvvm;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Common.UI.ApplicationMenu;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.Management.Common.UI.Services;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
using LormeNix.Management.Projects.UI.Events;
using LormeNix.Management.Projects.UI.Services;
using LormeNix.Management.Projects.UI.Services.ProductionGroup;
using LormeNix.Projects.UI.Events;
using Prism.Events;

namespace LormeNix.Management.Projects.UI.Shell
{
    public sealed class ProjectsShellViewModel : ShellViewModel, IChangeable
    {
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Filled only by SetStructureMap; it is cleared and refilled in place, so the reference
        /// exposed by StructureDatabaseIdToNameMap stays the same object.
        /// </summary>
        private readonly Dictionary<long, string> _structureDatabaseIdToNameMap = new Dictionary<long, string>();
        /// <summary>
        /// Starts as the plain project document name until a selection adds references.
        /// </summary>
        private string _documentName = Resource.DocumentationName_Project;
        private readonly DelegateCommand<DisplayEmailThread> _printThreadCommand;
        private readonly AsyncCommand<DisplayEmailMessage> _replyToEmailCommand;
        /// <summary>
        /// Active facilities loaded once in the constructor; used only to add a facility name to
        /// the title.
        /// </summary>
        private List<Facility> _facilities = new List<Facility>();

        public string ApplicationName
        {
            // Recomputed on every read from the title resource and the suite version, joined by a
            // space.
            get { return Resource.Application_Title + " " + LormeNixProductInformation.Instance.SuiteVersion; }
        }

        public ICommonDialogService CommonDialogService { get; }

        public IProjectsController Controller { get; }

        public string DocumentName
        {
            get => _documentName;
            set
            {
                Set(ref _documentName, value);
                // DocumentAndFacilityName is built from the document name, so its change is raised
                // as well.
                OnPropertyChanged(nameof(DocumentAndFacilityName));
            }
        }

        public string DocumentAndFacilityName
        {
            get
            {
                // The facility name is appended only when an active facility has the selection's
                // facility id. Example: document name "D" and facility "North" give "D - North";
                // with no selected facility or no match the plain document name is returned.
                var facility = _facilities.FirstOrDefault(f => f.Id == SelectionService.Facility?.Id);
                if (facility != null)
                {
                    return $"{_documentName} - {facility.Name}";
                }

                return _documentName;
            }
        }

        public IProductionGroupService ProductionGroupService { get; }

        public IItemService ItemService { get; }

        public INotesService NotesService { get; }

        public ICommand PrintThreadCommand
        {
            get { return _printThreadCommand; }
        }

        public IProjectEmailService ProjectEmailService { get; }

        public ICommand RefreshEmailsCommand { get; }

        public ICommand RefreshSchedulingCommand { get; }

        public ICommand ReplyToEmailCommand
        {
            get { return _replyToEmailCommand; }
        }

        public ICommand SendEmailCommand { get; }

        public ISchedulingService SchedulingService { get; }

        public INavigationSelectionService SelectionService { get; }

        public IDictionary<long, string> StructureDatabaseIdToNameMap
        {
            get { return _structureDatabaseIdToNameMap; }
        }

        public ITrackingPointService TrackingPointService { get; }

        public ISaveAndLoadService UnitOfWorkService { get; }

        public bool HasChanges
        {
            // No backing field: the value lives on the controller, and Controller_PropertyChanged
            // relays its notification.
            get { return Controller.HasChanges; }
            set { Controller.HasChanges = value; }
        }

        /// <summary>
        /// Subscribes to controller and selection events, which Cleanup removes, and to the
        /// archived, purged or restored event on the UI thread.
        /// </summary>
        public ProjectsShellViewModel(IEventAggregator eventAggregator, IShellView shellView, ShellService shellService,
                                    IProjectsController controller, INotesService notesService, ISchedulingService schedulingService,
                                    ITrackingPointService trackingPointService, IProductionGroupService productionGroupService,
                                    INavigationSelectionService selectionService, ISaveAndLoadService unitOfWorkService,
                                    ICommonDialogService commonDialogService, IItemService itemService,
                                    IProjectEmailService projectEmailService, IFacilityManagerBC facilityManagerBC)
            : base(shellView, shellService, null)
        {
            _eventAggregator = eventAggregator;

            Controller = controller;
            Controller.PropertyChanged += Controller_PropertyChanged;

            NotesService = notesService;
            SelectionService = selectionService;
            SelectionService.SelectionChanged += SelectionService_SelectionChanged;
            SchedulingService = schedulingService;
            TrackingPointService = trackingPointService;
            ProductionGroupService = productionGroupService;
            UnitOfWorkService = unitOfWorkService;
            CommonDialogService = commonDialogService;
            ItemService = itemService;
            ProjectEmailService = projectEmailService;
            _printThreadCommand = new DelegateCommand<DisplayEmailThread>(
                emailThread =>
                {
                    ProjectEmailService.Print(emailThread);
                },
                emailThread =>
                {
                    // Printing is enabled only when a thread is given.
                    return emailThread != null;
                });
            RefreshSchedulingCommand = new AsyncCommand(RefreshScheduling);
            RefreshEmailsCommand = new AsyncCommand(RefreshEmails);
            _replyToEmailCommand = new AsyncCommand<DisplayEmailMessage>(ReplyToEmail);
            SendEmailCommand = new AsyncCommand(SendEmail);
            _eventAggregator.GetEvent<EntityArchivedPurgedOrRestoredEvent>().Subscribe(EntityArchivedOrRestored, ThreadOption.UIThread);
            _facilities = facilityManagerBC.GetActiveFacilities(true);
        }

        /// <summary>
        /// False when no order transaction is selected; otherwise true if it is archived or purged.
        /// </summary>
        public bool CurrentTransactionIsArchivedOrPurged => (SelectionService.SelectedOrderTransaction?.IsArchived ?? false) || (SelectionService.SelectedOrderTransaction?.IsPurged ?? false);

        /// <summary>
        /// Handlers are detached before the controller is cleaned up, so no controller change
        /// reaches this instance during cleanup.
        /// </summary>
        internal void Cleanup()
        {
            Controller.PropertyChanged -= Controller_PropertyChanged;
            SelectionService.SelectionChanged -= SelectionService_SelectionChanged;
            Controller.Cleanup();
        }

        /// <summary>
        /// Returns true once SaveChanges returns; an exception from the save propagates to the
        /// caller.
        /// </summary>
        internal bool ExecuteShellSave()
        {
            UnitOfWorkService.SaveChanges();
            return true;
        }

        void Controller_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only HasChanges is forwarded; other controller property changes are ignored here.
            if (e.PropertyName == nameof(HasChanges))
            {
                OnPropertyChanged(nameof(HasChanges));
            }
        }

        async Task RefreshEmails()
        {
            long? id = null;
            BusinessObjectType? objectType = null;
            // A structure node is checked before an order transaction node; if neither matches,
            // Reload receives a null id and a null type.
            IStructureNavigationNode structureNavNode = SelectionService.SelectedNavigationNode as IStructureNavigationNode;

            if (structureNavNode != null)
            {
                id = structureNavNode.DatabaseId;
                objectType = BusinessObjectType.Structure;
            }
            else
            {
                IOrderTransactionNavigationNode orderTransactionNavNode = SelectionService.SelectedNavigationNode as IOrderTransactionNavigationNode;

                if (orderTransactionNavNode != null)
                {
                    id = orderTransactionNavNode.DatabaseId;
                    objectType = BusinessObjectType.OrderTransaction;
                }
            }

            await ProjectEmailService.Reload(id, objectType);
        }

        async Task RefreshScheduling()
        {
            long? id = null;
            BusinessObjectType? objectType = null;
            // Same node selection as RefreshEmails: structure first, then order transaction, else
            // nulls.
            IStructureNavigationNode structureNavNode = SelectionService.SelectedNavigationNode as IStructureNavigationNode;

            if (structureNavNode != null)
            {
                id = structureNavNode.DatabaseId;
                objectType = BusinessObjectType.Structure;
            }
            else
            {
                IOrderTransactionNavigationNode orderTransactionNavNode = SelectionService.SelectedNavigationNode as IOrderTransactionNavigationNode;

                if (orderTransactionNavNode != null)
                {
                    id = orderTransactionNavNode.DatabaseId;
                    objectType = BusinessObjectType.OrderTransaction;
                }
            }

            await SchedulingService.Reload(id, objectType);
        }

        async Task ReplyToEmail(DisplayEmailMessage email)
        {
            // A null message is ignored; a broken rule returned by the reply is shown as an error.
            if (email != null)
            {
                BrokenRule error = await ProjectEmailService.ReplyTo(email);
                if (error != null)
                {
                    MessageBoxEx.ShowErrorMessages(Resource.Email_SendEmailError, new List<BrokenRule> { error });
                }
            }
        }

        async Task SendEmail()
        {
            // Nothing is sent without a selected node.
            if (SelectionService.SelectedNavigationNode != null)
            {
                string reference = SelectionService.SelectedNavigationNode.Reference;
                BusinessObjectType type = BusinessObjectType.OrderTransaction;
                // For a structure, the reference is prefixed with the selected transaction's
                // reference. Example: transaction "T1" and structure "S2" give "T1-S2". Any other
                // node kind is sent with its own reference as an order transaction.
                if (SelectionService.SelectedNavigationNode.TreeBusinessObjectType == TreeBusinessObjectType.Structure)
                {
                    reference = SelectionService.SelectedOrderTransaction.Reference + "-" + reference;
                    type = BusinessObjectType.Structure;
                }
                BrokenRule error = await ProjectEmailService.SendEmail(reference,
                    SelectionService.SelectedNavigationNode.DatabaseId,
                    type);
                if (error != null)
                {
                    MessageBoxEx.ShowErrorMessages(Resource.Email_SendEmailError, new List<BrokenRule> { error });
                }
            }
        }

        void SelectionService_SelectionChanged(object sender, EventArgs e)
        {
            string documentName = Resource.DocumentationName_Project;
            IProjectNavigationNode project = SelectionService.ProjectNavigationNodes.FirstOrDefault();
            // ProductionGroup is the type passed on when the node is neither a transaction nor a
            // structure; in that case the structure map is left as it was.
            BusinessObjectType type = BusinessObjectType.ProductionGroup;
            IOrderTransactionNavigationNode transactionNode = null;
            IOrderTransactionNavigationNode selectedOrderTransaction = SelectionService.SelectedNavigationNode as IOrderTransactionNavigationNode;
            if (selectedOrderTransaction != null)
            {
                transactionNode = selectedOrderTransaction;
                // Selecting a transaction maps all its child structures; selecting a structure
                // maps only that one.
                SetStructureMap(transactionNode.Children.ToArray());
                type = BusinessObjectType.OrderTransaction;
            }
            else
            {
                IStructureNavigationNode selectedStructure = SelectionService.SelectedNavigationNode as IStructureNavigationNode;
                if (selectedStructure != null)
                {
                    transactionNode = selectedStructure.OrderTransaction;
                    SetStructureMap(selectedStructure);
                    type = BusinessObjectType.Structure;
                }
            }
            if (transactionNode != null)
            {
                // Example: project "P1" and transaction "T1" give "<project name> - P1 - T1"; with
                // only a project, just its reference is appended.
                documentName = $"{documentName} - {project.Reference} - {transactionNode.Reference}";
            }
            else if (project != null)
            {
                documentName = $"{documentName} - {project.Reference}";
            }
            DocumentName = documentName;
            ProjectEmailService.RefreshTabName(SelectionService.SelectedNavigationNode?.DatabaseId, type);
            // The selected transaction may have changed, so the archived or purged flag is
            // re-raised.
            OnPropertyChanged(() => CurrentTransactionIsArchivedOrPurged);
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate DatabaseId, so the structures passed must have
        /// distinct ids.
        /// </summary>
        private void SetStructureMap(params IStructureNavigationNode[] structures)
        {
            _structureDatabaseIdToNameMap.Clear();
            foreach (var structure in structures)
            {
                _structureDatabaseIdToNameMap.Add(structure.DatabaseId, structure.StructureName);
            }
            OnPropertyChanged(nameof(StructureDatabaseIdToNameMap));
        }

        private void EntityArchivedOrRestored(EntityArchivedPurgedOrRestoredEventArgs obj)
        {
            // The flag is re-read from the current selection on notification; no state is kept
            // here.
            OnPropertyChanged(() => CurrentTransactionIsArchivedOrPurged);
        }
    }
}
