/*
 * Copies projects, order transactions and structures into new or existing targets, and replaces
 * one structure's contents with another's. Each copy path first saves the shell through the
 * controller and stops if that save is refused. It then loads the destination, checks the user's
 * Create privilege on the destination facility and hands the copy to JobCreatorService. Finally it
 * publishes Prism events so the shell selects the new entity and the project tree adds it.
 * Structure replacement picks the other structure in a dialog, then runs the merge on a
 * BackgroundWorker behind a modal progress dialog, remapping item, set and group database ids
 * before saving.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.ContextSelection;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.Projects.UI.Shell.GridViews;
using LormeNix.Projects.UI.Shell.TreeView;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Unity;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// SaveAs service
    /// </summary>
    public class SaveAsService
    {
        private readonly IUnityContainer _container;
        private readonly IEventAggregator _eventAggregator;
        private readonly IProductItemStructuresService _productItemStructuresService;
        private readonly ICommonDialogService _commonDialogService;
        private readonly IProjectsController _controller;
        /// <summary>
        /// Injected project manager, used here only to test whether a destination project is
        /// multi-family; full project loads go through ManagerBCMapper's ProjectManagerBC instead.
        /// </summary>
        private readonly ProjectManagement.BusinessManagers.InquiriesQuotesOrders.IProjectManagerBC _projectManagerBC;

        /// <summary>
        /// Performs the actual copy dialogs and copies, and holds the audit objects exposed by the
        /// two properties below.
        /// </summary>
        private readonly JobCreatorService _jobCreatorService;
        private readonly StructureService _structureService;
        private readonly ImportSyncService _importSyncService;
        private readonly FeatureSuppressionSettingsHelper _featureSuppressionHelper;
        /// <summary>
        /// Identifies the owning shell: it is put into every selection and tree event this class
        /// publishes and, as a string, is the lock owner when a destination transaction is locked
        /// here.
        /// </summary>
        private readonly Guid _shellId;

        public SaveAsService(
            IUnityContainer container,
            IEventAggregator eventAggregator,
            IProductItemStructuresService productItemStructuresService,
            ICommonDialogService commonDialogService,
            JobCreatorService jobCreatorService,
            StructureService structureService,
            ImportSyncService importSyncService,
            IProjectsController controller,
            LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders.IProjectManagerBC projectManagerBC,
            FeatureSuppressionSettingsHelper featureSuppressionHelper,
            Guid shellId)
        {
            // Only stores the collaborators; nothing is validated, so a null dependency surfaces
            // only when a method first uses it.
            _container = container;
            _eventAggregator = eventAggregator;
            _productItemStructuresService = productItemStructuresService;
            _commonDialogService = commonDialogService;
            _controller = controller;
            _jobCreatorService = jobCreatorService;
            _structureService = structureService;
            _importSyncService = importSyncService;
            _projectManagerBC = projectManagerBC;
            _featureSuppressionHelper = featureSuppressionHelper;
            _shellId = shellId;
        }

        /// <summary>
        /// Gets or sets the audit manager.
        /// </summary>
        /// <value>
        /// The audit manager.
        /// </value>
        public AuditManager AuditManager
        {
            get
            {
                // Pass-through with no storage of its own: the audit manager lives on the job
                // creator service, so setting it here changes what that service uses during
                // copies.
                return _jobCreatorService.AuditManager;
            }
            set
            {
                _jobCreatorService.AuditManager = value;
            }
        }

        public CopyOperationWrapper AuditCopyOperationWrapper
        {
            get
            {
                // Like AuditManager, this forwards to the job creator service's copy-operation
                // wrapper rather than keeping a value here.
                return _jobCreatorService.AuditCopyOperationWrapper;
            }
            set
            {
                _jobCreatorService.AuditCopyOperationWrapper = value;
            }
        }

        /// <summary>
        /// Copies the current selected entity.
        /// </summary>
        public void CopyCurrentSelectedEntity()
        {
            // The type test in CanCopyCurrentSelectedEntity guarantees the cloned selection is a
            // Project, OrderTransaction or Structure, which is why the final else branch can cast
            // to Structure without another check.
            if (CanCopyCurrentSelectedEntity())
            {
                // Pending shell changes are saved first and nothing is copied if the save is
                // refused; each branch's callee also runs the same save before copying.
                if (!_controller.ExecuteShellSave(false))
                {
                    return;
                }

                // Dispatch by runtime type: a project becomes a new project, a transaction is
                // copied into a project chosen in a dialog, and a structure into a transaction
                // chosen in a dialog.
                if (_controller.ClonedSelectedEntity is Project)
                {
                    CopyProject(_controller.ClonedSelectedEntity as Project);
                }
                else if (_controller.ClonedSelectedEntity is OrderTransaction)
                {
                    CopyTransactionToExistingProject(_controller.ClonedSelectedEntity as OrderTransaction);
                }
                else
                {
                    CopyStructureToExistingTransaction(_controller.ClonedSelectedEntity as Structure);
                }
            }
        }

        /// <summary>
        /// Determines whether this instance can copy current selected entity.
        /// </summary>
        /// <returns>True if can copy project; otherwise false.</returns>
        public bool CanCopyCurrentSelectedEntity()
        {
            // Starts false, so a null selection or any other entity type is refused without
            // reaching CanCopy.
            bool canCopy = false;
            if (_controller.ClonedSelectedEntity is Project || _controller.ClonedSelectedEntity is OrderTransaction || _controller.ClonedSelectedEntity is Structure)
            {
                canCopy = CanCopy(_controller.ClonedSelectedEntity);
            }

            return canCopy;
        }

        /// <summary>
        /// Copies the specified project.
        /// </summary>
        /// <param name="project">The project to copy.</param>
        public void CopyProject(Project project)
        {
            OrderTransaction newTransaction;
            // The && chain short-circuits: the copy dialog opens only after a successful save, and
            // the new transaction is used only when the dialog reported no error and returned one.
            if (_controller.ExecuteShellSave(false) && !_jobCreatorService.CopyNewProjectUsingDialog(out newTransaction, project).HasError && newTransaction != null)
            {
                // The transaction is re-read from the OrderTransaction entity cache by id, so the
                // selection event carries the instance held in the cache under that id.
                OrderTransaction orderTransaction = EntityCacheFactory.Instance.GetCache<OrderTransaction>().GetValue(newTransaction.Id);

                // Publishing the selection with _shellId moves this shell to the newly created
                // transaction.
                _eventAggregator.GetEvent<SelectedItemChangedEvent>().Publish(new SelectedItemChangedEventArgs(this, orderTransaction, _shellId, typeof(ProjectsModule).FullName));
            }
        }

        /// <summary>
        /// Copies the transaction to existing project.
        /// </summary>
        /// <param name="orderTransaction">The order transaction.</param>
        public void CopyTransactionToExistingProject(OrderTransaction orderTransaction)
        {
            // Asks the user for a destination project using the CopyTransaction dialog behaviour;
            // when nothing is selected the method does nothing.
            var result = _commonDialogService.ShowMultiContextSelectionDialog(LormeNix.Common.BusinessEntities.Metadata.BusinessObjectProject, (ApplicationUserSettings)_controller.ManagementUserSettings,
                ContextSelectionBehaviour.CopyTransaction);
            if (result.HasSelectedEntity)
            {
                // The database id is passed as a nullable; when it has no value, CopyTransaction
                // skips the multi-family check and loads the project by Guid alone.
                CopyTransaction(orderTransaction, result.SelectedEntity.Id, result.SelectedEntity.DatabaseId);
            }
        }

        /// <summary>
        /// Copies the transaction.
        /// </summary>
        /// <param name="sourceOT">The source OT.</param>
        /// <param name="destinationProjectId">The destination project identifier.</param>
        /// <param name="destinationProjectDbId">The destination project database identifier.</param>
        /// <param name="isMultiQuote">is the transaction a Multi-Quote?</param>
        /// <param name="multiQuoteId">The multi quote identifier.</param>
        public void CopyTransaction(OrderTransaction sourceOT, Guid? destinationProjectId = null, long? destinationProjectDbId = null, bool isMultiQuote = false, long? multiQuoteId = null)
        {
            if (!_controller.ExecuteShellSave(false)) // Not allowed to save, do NOT create the transaction copy.
            {
                return;
            }

            // A multi-family destination project cannot receive a copied transaction; this check
            // only runs when a database id was supplied.
            if (destinationProjectDbId.HasValue && _projectManagerBC.IsProjectAMultiFamilyProject(destinationProjectDbId.Value))
            {
                MessageBoxEx.ShowErrorMessage(Resource.MultiFamily_CannotCopyOT);
                return;
            }

            // The wait cursor covers the loads below and is cleared before any permission message
            // or dialog is shown.
            Mouse.OverrideCursor = Cursors.Wait;
            // The source transaction may be shallow loaded; it is realized fully so the copy works
            // on all of its content.
            ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().RealizeShallowLoadedOrderTransaction(sourceOT);

            Project destinationProject = null;
            // With no id or an empty Guid, destinationProject stays null, the permission checks
            // below are skipped and the job creator dialog receives a null project.
            if (destinationProjectId.HasValue && destinationProjectId.Value != Guid.Empty)
            {
                destinationProject = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(destinationProjectId.Value, destinationProjectDbId);
            }
            Mouse.OverrideCursor = null;

            // A known destination needs two Create privileges on its facility, order transactions
            // first and then structures; because && short-circuits, a user lacking the first sees
            // only one refusal message.
            if (destinationProject == null || (CheckPrivilege(destinationProject.Facility, ProjectManagementPermission.ManageOrderTransactions, Resource.OrderTransaction_TypeName) && CheckPrivilege(destinationProject.Facility, ProjectManagementPermission.ManageStructures, Resource.Structure_TypeName)))
            {
                OrderTransaction newTransaction;
                // Only a copy that reports no error and yields a transaction is opened in the
                // shell; otherwise the method simply ends.
                if (!_jobCreatorService.CopyTransactionToProjectUsingDialog(sourceOT, destinationProject, isMultiQuote, multiQuoteId, out newTransaction).HasError && newTransaction != null)
                {
                    OpenCopiedOrderTransaction(sourceOT, newTransaction);
                }
            }
        }

        /// <summary>
        /// Copies the structure to existing transaction and opens its root transaction
        /// </summary>
        /// <param name="structure"></param>
        public Structure CopyStructureToExistingTransaction(Structure structure)
        {
            // Same flow as CopyTransactionToExistingProject, but the user picks an order
            // transaction with the CopyStructure behaviour; returns null when nothing is selected.
            var result = _commonDialogService.ShowMultiContextSelectionDialog(LormeNix.Common.BusinessEntities.Metadata.BusinessObjectOrderTransaction, (ApplicationUserSettings)_controller.ManagementUserSettings,
                ContextSelectionBehaviour.CopyStructure);
            if (result.HasSelectedEntity)
            {
                // Unlike the transaction path, the selected DatabaseId is unwrapped here because
                // this overload takes a non-nullable id.
                return CopyStructureToExistingTransaction(structure, result.SelectedEntity.Id, result.SelectedEntity.DatabaseId.Value);
            }

            return null;
        }

        /// <summary>
        /// Copies the structure to existing transaction.
        /// </summary>
        /// <param name="sourceStructure">The structure.</param>
        /// <param name="destinationTransactionId">The destination transaction identifier</param>
        /// <param name="destinationTransactionDbId">The destination transaction database identifier</param>
        public Structure CopyStructureToExistingTransaction(Structure sourceStructure, Guid destinationTransactionId, long destinationTransactionDbId)
        {
            // Stays null on every early exit, so callers get null for a refused save, a
            // multi-family target, a missing privilege or a destination locked elsewhere.
            Structure newStructure = null;
            if (!_controller.ExecuteShellSave(false)) // Not allowed to save, do NOT create the structure copy.
            {
                return newStructure;
            }

            var orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            // This may be a shallow instance; before locking only its project ids, Id and
            // Reference are read, and it is fully realized only once the edit lock is confirmed.
            var destinationOT = orderTransactionManagerBC.GetShallowOrderTransactionIfNotFromCache(destinationTransactionId, destinationTransactionDbId);

            // Structures cannot be copied into a transaction of a multi-family project; the user
            // gets an error and null is returned.
            if (_projectManagerBC.IsProjectAMultiFamilyProject(destinationOT.ProjectDbId))
            {
                MessageBoxEx.ShowErrorMessage(Resource.MultiFamily_CannotCopyStructure);
                return newStructure;
            }

            // If the user has permission for the Create action of the destination object.
            Project destinationProject =
                ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(destinationOT.ProjectId, destinationOT.ProjectDbId);

            // Only the structures Create privilege is checked, since this path adds a structure to
            // an existing transaction and creates no transaction.
            if (CheckPrivilege(destinationProject.Facility, ProjectManagementPermission.ManageStructures, Resource.Structure_TypeName))
            {
                // Lock Destination OT
                EntityLock destinationOTLock = null;
                // If the shell already holds the lock on this very transaction, that lock is
                // reused rather than requesting a second one for the same entity.
                if (_controller.CurrentLevelLock.LockedEntityId == destinationOT.Id)
                {
                    destinationOTLock = _controller.CurrentLevelLock;
                }
                else
                {
                    // Otherwise a database lock is requested with the shell id as owner; whether
                    // it grants editing is checked next.
                    destinationOTLock = LockHelper.LockEntity(destinationOT.Id, _shellId.ToString(), null, EntityLockType.FromDatabase, "");
                }

                // Without an edit lock the transaction cannot be changed, so the user is told its
                // reference and nothing is copied.
                if (destinationOTLock.IsEditLock)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    // The destination is realized fully only now that the edit lock is held.
                    orderTransactionManagerBC.RealizeShallowLoadedOrderTransaction(destinationOT);

                    // Despite its name, this variable holds the source structure's
                    // OrderTransaction, read from the entity cache by the structure's
                    // TransactionsId.
                    var sourceTransactionManagerBC = EntityCacheFactory.Instance.GetCache<OrderTransaction>()
                        .GetValue(sourceStructure.TransactionsId);
                    // Pre-load full transaction of source Structure
                    if (sourceTransactionManagerBC.ShallowLoaded)
                    {
                        // If source transaction is shallow Load, it needs to be loaded much deeper as we are going to merge an existing structure and its 
                        // tree into a new one. Otherwise, the merge will cause null items in arrays and some another inconsistencies.
                        orderTransactionManagerBC.RealizeShallowLoadedOrderTransaction(sourceTransactionManagerBC);

                        // The source structure is fetched again by Id from the realized
                        // transaction, so the copy works on the instance belonging to the fully
                        // loaded tree.
                        sourceStructure = sourceTransactionManagerBC.Structures.FirstOrDefault(st => st.Id == sourceStructure.Id);
                    }

                    // Look for existing clone of target transaction
                    var destinationOTclone = orderTransactionManagerBC.ClonedOrderTransactions.FirstOrDefault(clonedOT => clonedOT.Id == destinationOT.Id);
                    // Changes go to a clone registered with the manager: an existing clone with
                    // the same Id is reused, otherwise a new clone is made and registered, so
                    // there is one clone per transaction.
                    if (destinationOTclone == null)
                    {
                        destinationOT = (OrderTransaction)destinationOT.Clone();
                        orderTransactionManagerBC.AddToClonedOrderTransactions(destinationOT);
                    }
                    else
                    {
                        destinationOT = destinationOTclone;
                    }
                    // The cursor is reset before the copy dialog opens so the user is not shown a
                    // wait cursor while interacting.
                    Mouse.OverrideCursor = null;

                    newStructure = new Structure();
                    // The copy dialog gets the clone as destination; the result is opened only
                    // when no error is reported and a structure is returned.
                    if (!_jobCreatorService.CopyStructureToTransactionUsingDialog(sourceStructure, destinationOT, destinationProject, out newStructure).HasError && newStructure != null)
                    {
                        OpenCopiedStructure(sourceStructure, newStructure, destinationOT);
                    }

                    // Only a lock acquired by this method is released; the shell's own
                    // current-level lock is left in place.
                    if (destinationOTLock != _controller.CurrentLevelLock)
                    {
                        LockHelper.UnlockEntity(destinationOTLock);
                    }
                }
                else
                {
                    // Shown when another holder has the transaction, naming it by Reference.
                    MessageBoxEx.ShowInformationMessage(string.Format(Resource.LockedOT_CannotCreateNewEntry, destinationOT.Reference));
                }
            }

            return newStructure;
        }

        /// <summary>
        /// Copies the structure to new transaction to existing project.
        /// </summary>
        /// <param name="structure">The structure.</param>
        public void CopyStructureToNewTransactionToExistingProject(Structure structure)
        {
            // Picks a destination project with the dialog's default behaviour; the selected
            // DatabaseId is unwrapped, so the selection must carry one.
            var result = _commonDialogService.ShowMultiContextSelectionDialog(LormeNix.Common.BusinessEntities.Metadata.BusinessObjectProject, (ApplicationUserSettings)_controller.ManagementUserSettings);
            if (result.HasSelectedEntity)
            {
                CopyStructureToNewTransaction(structure, result.SelectedEntity.Id, result.SelectedEntity.DatabaseId.Value);
            }
        }

        /// <summary>
        /// Copy structure to new transaction of any project (or of the same project of the source structure)
        /// </summary>
        /// <param name="sourceStructure">source structure to copy</param>
        /// <param name="destinationProjectId">destination project guid</param>
        /// <param name="destinationProjectDbId">destination project database id</param>
        public void CopyStructureToNewTransaction(Structure sourceStructure, Guid? destinationProjectId = null, long? destinationProjectDbId = null)
        {
            // The wait cursor is set before the multi-family check and cleared both on that early
            // return and before any permission message below.
            Mouse.OverrideCursor = Cursors.Wait;

            // A multi-family destination project cannot receive the new transaction; the check
            // needs a database id.
            if (destinationProjectDbId.HasValue && _projectManagerBC.IsProjectAMultiFamilyProject(destinationProjectDbId.Value))
            {
                Mouse.OverrideCursor = null;
                MessageBoxEx.ShowErrorMessage(Resource.MultiFamily_CannotCopyStructure);
                return;
            }

            OrderTransaction sourceOrderTransaction =
                EntityCacheFactory.Instance.GetCache<OrderTransaction>()
                    .GetValue(sourceStructure.TransactionsId);

            // Pre-load full transaction of source Structure
            if (sourceOrderTransaction.ShallowLoaded)
            {
                // If source transaction is shallow Load, it needs to be loaded much deeper as we are going to merge an existing structure and its 
                // tree into a new one. Otherwise, the merge will cause null items in arrays and some another inconsistencies.
                ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().RealizeShallowLoadedOrderTransaction(sourceOrderTransaction);

                // Fetched again by Id from the realized transaction, as in
                // CopyStructureToExistingTransaction.
                sourceStructure = sourceOrderTransaction.Structures.FirstOrDefault(st => st.Id == sourceStructure.Id);
            }

            Project destinationProject = null;
            // No id or an empty Guid leaves destinationProject null; the privilege checks are then
            // skipped and the job creator service receives a null project.
            if (destinationProjectId.HasValue && destinationProjectId.Value != Guid.Empty)
            {
                destinationProject = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(destinationProjectId.Value, destinationProjectDbId);
            }

            Mouse.OverrideCursor = null;
            // If the user has permission for the Create action of the destination object .
            if (destinationProject == null || (CheckPrivilege(destinationProject.Facility, ProjectManagementPermission.ManageOrderTransactions, Resource.OrderTransaction_TypeName) && CheckPrivilege(destinationProject.Facility, ProjectManagementPermission.ManageStructures, Resource.Structure_TypeName)))
            {
                Structure newStructure;
                OrderTransaction newTransaction;
                // Both out values must be non-null for the copy to be announced and opened.
                if (!_jobCreatorService.CopyStructureToNewTransaction(sourceStructure, destinationProject, out newStructure, out newTransaction).HasError && newTransaction != null && newStructure != null)
                {
                    // Published before OpenCopiedStructure, whose tree event names this new
                    // transaction as the structure's parent.
                    var transactionAddedArgs = new ProjectTreeEntityInfoChangedEventArgs(ProjectTreeEntityInfoChangedEventArgs.ChangeType.EntityAdded, typeof(OrderTransaction), typeof(Project), newTransaction, newTransaction.ProjectId, _shellId, newTransaction.ProjectDbId);

                    _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(transactionAddedArgs);
                    OpenCopiedStructure(sourceStructure, newStructure, newTransaction);
                }
            }
        }

        /// <summary>
        /// Determines whether this instance can copy the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>
        /// True if can copy specified entity; otherwise false.
        /// </returns>
        public bool CanCopy(BaseEntity entity)
        {
            // Starts false, so a null entity is never copyable.
            bool canCopy = false;
            if (entity != null)
            {
                Project copiableProject = entity as Project;
                // Each nested rule applies only when its cast succeeds, so just one type rule
                // bites: a project is refused if any of its transactions is archived or purged,
                // e.g. a project with three transactions, one archived, returns false. Entities of
                // other types pass all three tests.
                if (copiableProject == null || !copiableProject.OrderTransactions.Any(ot => ot.IsArchived || ot.IsPurged))
                {
                    OrderTransaction copiableOT = entity as OrderTransaction;
                    if (copiableOT == null || (!copiableOT.IsArchived && !copiableOT.IsPurged))
                    {
                        Structure copiableStructure = entity as Structure;
                        if (copiableStructure == null || (!copiableStructure.IsArchived && !copiableStructure.IsPurged))
                        {
                            // Once the state rules pass, the answer comes from whether security
                            // logic allows creating this entity.
                            canCopy = SecurityLogicAPI.CanCreate(entity);
                        }
                    }
                }
            }
            return canCopy;
        }

        private bool CheckPrivilege(Facility facility, ProjectManagementPermission permission, string type)
        {
            // Privilege is a flag set: masking with Create and comparing to Create isolates that
            // single flag, so any other flags held alongside it do not matter.
            var privilege = ProjectsController.GetCurrentUserPrivilege(permission, facility);
            if (Privilege.Create == (privilege & Privilege.Create)) return true;

            // On refusal the user is told which type, given by the caller's resource string,
            // cannot be created; callers rely on this method to show that message.
            MessageBoxEx.ShowInformationMessage(string.Format(Resource.SaveAsService_CannotCreateNewEntry, type));
            return false;
        }

        /// <summary>
        /// Open the source OrderTransaction; then open and select the destination OrderTransaction.
        /// </summary>
        /// <param name="sourceOT">The source OT.</param>
        /// <param name="destinationOT">The resulting OT.</param>
        public void OpenCopiedOrderTransaction(OrderTransaction sourceOT, OrderTransaction destinationOT)
        {
            //Move to the newly copied transaction.
            _eventAggregator.GetEvent<SelectedItemChangedEvent>().Publish(new SelectedItemChangedEventArgs(this, destinationOT, _shellId, typeof(ProjectsModule).FullName));

            //Add it to the tree.
            var transactionAddedArgs = new ProjectTreeEntityInfoChangedEventArgs(ProjectTreeEntityInfoChangedEventArgs.ChangeType.EntityAdded, typeof(OrderTransaction), typeof(Project), destinationOT, destinationOT.ProjectId, _shellId, destinationOT.ProjectDbId);
            // The event gives Project as the parent type and carries both project ids so the tree
            // can place the new transaction under its project.
            _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(transactionAddedArgs);

            // Link status events are raised only when the copy contains a linked structure, and
            // then for every structure of the source transaction, not only the linked ones.
            if (destinationOT.Structures.Any(s => s.IsLinked))
            {
                foreach (Structure structure in sourceOT.Structures)
                {
                    //We need to pass the id of a structure to know if we should generate a warning or not
                    _eventAggregator.GetEvent<StructureLinkStatusChangedEvent>().Publish(new StructureLinkStatusChangedEventArgs(structure.Id));
                }
            }
        }

        /// <summary>
        /// open and select the destination structure.
        /// </summary>
        /// <param name="sourceStructure">The source Structure.</param>
        /// <param name="destinationStructure">The destination Structure.</param>
        /// <param name="destinationOT">The destination OrderTransaction.</param>
        private void OpenCopiedStructure(Structure sourceStructure, Structure destinationStructure, OrderTransaction destinationOT)
        {
            //Move to the newly copied transaction.
            _eventAggregator.GetEvent<SelectedItemChangedEvent>()
                .Publish(new SelectedItemChangedEventArgs(this, destinationOT,
                    _shellId, destinationStructure.Id, destinationStructure.DatabaseId, typeof(Structure).Name,
                    typeof(ProjectsModule).FullName));

            // IMPORTANT : Structures are not shown in tree as they are treated as items.
            var transactionAddedArgs = new ProjectTreeEntityInfoChangedEventArgs(
                ProjectTreeEntityInfoChangedEventArgs.ChangeType.EntityAdded, typeof(Structure),
                typeof(OrderTransaction), destinationStructure,
                destinationStructure.TransactionsId, _shellId, destinationStructure.TransactionsDbId);

            // The event is published anyway, with OrderTransaction as parent type and the
            // structure's TransactionsId and TransactionsDbId identifying that parent.
            _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(transactionAddedArgs);


            // Only the source structure's id is sent, and only when the copied structure is
            // linked.
            if (destinationStructure.IsLinked)
            {
                //We need to pass the id of a structure to know if we should generate a warning or not
                _eventAggregator.GetEvent<StructureLinkStatusChangedEvent>().Publish(new StructureLinkStatusChangedEventArgs(sourceStructure.Id));
            }
        }

        /// <summary>
        /// Determines whether this structure can be replaced.
        /// </summary>
        /// <param name="currentStructure">The structure.</param>
        /// <returns>True if structure can be replaced</returns>
        public bool CanReplaceStructureContent(Structure currentStructure)
        {
            // Decided by the state flags alone; restriction, the same-structure case and
            // confirmation are handled later in the private overload.
            return !(currentStructure.IsArchived || currentStructure.IsPurged);
        }

        /// <summary>
        /// replace structure content
        /// </summary>
        /// <param name="currentStructure">The structure.</param>
        /// <param name="view">The which structure view is in use.</param>
        /// <description>
        /// This method replaces the specific structure from target structure using sourec structure contents
        /// </description>

        public void ReplaceStructureContent(Structure currentStructure, StructureReplaceContentsView view)
        {            
            // The structure picker allows local search; its result is handed to the worker as is,
            // and the worker checks HasSelectedEntity itself.
            var result = _commonDialogService.ShowMultiContextSelectionDialog(LormeNix.Common.BusinessEntities.Metadata.BusinessObjectStructure, (ApplicationUserSettings)_controller.ManagementUserSettings,
                ContextSelectionBehaviour.AllowLocalSearch, true);

            // The progress dialog wires MergeStructures as its BackgroundWorker's work handler;
            // the returned object exposes that worker and the dialog's view.
            var dialogId = _commonDialogService.CreateProgressDialog(
                new ProgressDialogWindowViewModelInitArgs(
                    string.Format(Resource.MergeStructures_Title), Resource.MergeStructures_Information, true, false, 0, 0, 0), MergeStructures);

            var mergeStructureArgs = new MergeStructureArgs(result, currentStructure, view);
            // The worker starts before ShowDialog, so the merge runs on a background thread while
            // the progress dialog is shown to the user.
            dialogId.BackgroundWorker.RunWorkerAsync(mergeStructureArgs);
            dialogId.View.ShowDialog();
        }

        private void MergeStructures(object sender, DoWorkEventArgs e)
        {
            // Work handler: every input arrives through e.Argument as the MergeStructureArgs built
            // in ReplaceStructureContent.
            var mergeStructureArgs = (MergeStructureArgs)e.Argument;
            IMultiContextSelectionDialogResult selectedStructureInfo = mergeStructureArgs.SelectedStructureInfo;
            Structure currentStructure = mergeStructureArgs.CurrentStructure;
            StructureReplaceContentsView view = mergeStructureArgs.View;
            // Nothing happens unless a structure, and not some other object type, was selected.
            if (selectedStructureInfo.HasSelectedEntity && selectedStructureInfo.SelectedEntity.BusinessObjectType == CommonBusinessObjectType.Structure)
            {
                var localOrderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();

                // The owning transaction is found from the selected structure's database id and
                // the type name Structure; the result is a nested nullable and is unwrapped twice
                // below.
                var transactionId = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(selectedStructureInfo.SelectedEntity.DatabaseId.Value, typeof(Structure).Name);

                // Changes are made on a cloned transaction fetched by its database id; the out
                // value is discarded.
                var selectedOT = localOrderTransactionManagerBC.GetClonedOrderTransaction(transactionId.Value.Value, out _, new Guid(), true, true, true);

                // The selected structure is found in the clone by database id, so later changes
                // land on the clone's instance.
                var selectedStructure = selectedOT.Structures.First(x => x.DatabaseId == selectedStructureInfo.SelectedEntity.DatabaseId);

                if (selectedStructure != null)
                {
                    // FromCurrentToExisting overwrites the selected structure with the current
                    // one's content; otherwise the current structure, found by Id in a fresh clone
                    // of its own transaction, is overwritten with the selected one. In both cases
                    // Update runs on the target clone first.
                    if (view == StructureReplaceContentsView.FromCurrentToExisting)
                    {
                        localOrderTransactionManagerBC.Update(selectedOT);
                        ReplaceStructureContent(selectedStructure, currentStructure, selectedOT);
                    }
                    else
                    {
                        var currentOT = localOrderTransactionManagerBC.GetClonedOrderTransaction(
                            currentStructure.TransactionsDbId, out _, new Guid(), true, true, true);

                        localOrderTransactionManagerBC.Update(currentOT);
                        ReplaceStructureContent(
                            currentOT.Structures.First(x => x.Id == currentStructure.Id),
                            selectedStructure, currentOT);
                    }
                }
            }
        }

        /// <summary>
        /// replace structure content
        /// </summary>
        /// <param name="replacedStructure">The structure.</param>
        /// <param name="sourceStructure">The structure.</param>
        /// <param name="replacedTransaction">The replaced transaction</param>
        /// <description>
        /// This method replaces the specific structure from target structure using sourec structure contents
        /// </description>
        private void ReplaceStructureContent(Structure replacedStructure, Structure sourceStructure, OrderTransaction replacedTransaction)
        {
            // Replacing a structure with itself is refused with an error message.
            if (sourceStructure.Id != replacedStructure.Id)
            {
                // Archived or purged targets cannot be changed, so the user is told the target's
                // Reference.
                if (replacedStructure.IsArchived || replacedStructure.IsPurged)
                {
                    MessageBoxEx.ShowErrorMessage(string.Format(Resource.ReplaceStructure_ArchivedPurged_CannotReplaceContents, replacedStructure.Reference));
                    return;
                }

                // Restricted targets go to the else branch; others need confirmation, and any
                // answer but Yes leaves the target untouched.
                if (!replacedStructure.IsRestricted)
                {
                    //Information message
                    if (MessageBoxEx.ShowConfirmationMessage(string.Format(Resource.ReplaceStructure_ConfirmationMessage, replacedStructure.Reference, sourceStructure.Reference)) == MessageBoxEx.ResultValue.Yes)
                    {
                        // Maps source ids to target ids for both the structure and its owning
                        // transaction, so merged content refers to the replaced structure and
                        // transaction; the same map is passed to the final save.
                        var structureIdMap = new Dictionary<Guid, Guid>();
                        structureIdMap.Add(sourceStructure.Id, replacedStructure.Id);
                        structureIdMap.Add(sourceStructure.TransactionsId, replacedStructure.TransactionsId);
                        // The source's contents are merged into replacedStructure using the id
                        // map.
                        sourceStructure.MergeStructureContents(replacedStructure, structureIdMap);

                        // Re-apply the Pricing Strategy fields prior to the save, because the MergeStructureContents will overwrite 
                        // all fields, we need to preserve the Pricing Strategy Fields of OT and Structure.
                        var pricingEngine = PricingEngineFactory.Create(replacedTransaction);
                        pricingEngine.CopyPricingFields(replacedTransaction, replacedStructure, sourceStructure);
                        // Every item returned for the target structure, and each sub-item of a
                        // ComponentItem, gets the target's transaction and structure database ids.
                        foreach (var item in ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().GetItems(replacedStructure))
                        {
                            UpdateItemIds(item, replacedStructure.TransactionsDbId, replacedStructure.DatabaseId.Value);

                            var component = item as ComponentItem;
                            if (component != null && component.ComponentItemsCollection.Any())
                            {
                                Array.ForEach(component.ComponentItemsCollection.ToArray(), ci => UpdateItemIds(ci,
                                    replacedStructure.TransactionsDbId, replacedStructure.DatabaseId.Value));
                            }
                        }

                        // Sets are re-pointed recursively; top-level sets pass no parent id, so
                        // their SetParentDbId keeps whatever the merge left.
                        foreach (var item in replacedStructure.Sets)
                        {
                            CopySetDbIds(item, replacedTransaction, replacedStructure.DatabaseId.Value);
                        }

                        foreach (var group in replacedStructure.Groups)
                        {
                            // Groups belong to the target structure by database id after the
                            // merge.
                            group.GroupContainerDbId = replacedStructure.DatabaseId.Value;
                        }

                        // The target takes the source's model saved time, matching the content it
                        // now holds.
                        replacedStructure.ModelSavedDateTime = sourceStructure.ModelSavedDateTime;

                        //to make sure that we have an up-to-date version of Project after having updated Bill of Material
                        var replacedOTProject =
                            ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(replacedTransaction.ProjectId, replacedTransaction.ProjectDbId);
                        // When the MergeCommentsFabricationAndShop feature is suppressed, comment
                        // merging is turned off in the save below; null is passed as the first
                        // lookup argument.
                        var mergeFabAndShopDrawingCommentsEnabled = !_featureSuppressionHelper.GetIsSuppressed(null, LormeNix.Common.BusinessEntities.FeatureSuppression.FeatureSuppressionTypes.MergeCommentsFabricationAndShop);
                        // Saves the merged target with its transaction, the freshly loaded
                        // project, the source structure and the id map.
                        ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().SaveMergedStructureChanges(replacedStructure, replacedTransaction, replacedOTProject, sourceStructure,
                            mergeFabAndShopDrawingCommentsEnabled, structureIdMap);
                    }
                }
                else
                {
                    // The restricted list is cleared first, so the message names only this
                    // structure.
                    RestrictionService.Instance.RestrictedStructures.Clear();
                    RestrictionService.Instance.AddToRestrictedStructures(replacedStructure);
                    RestrictionService.Instance.DisplayRestrictedStructuresMessage();
                    return;
                }
            }
            else
            {
                // Reached when source and target share the same Id.
                MessageBoxEx.ShowErrorMessage(Resource.ReplaceStructure_ErrorMessage);
            }
        }

        /// <summary>
        /// Updates the item ids.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="transactionDbId">The transaction db id.</param>
        /// <param name="structureDbId">The structure db id.</param>
        private void UpdateItemIds(Item item, long transactionDbId, long structureDbId)
        {
            // Only the two database reference ids change; the item's own ids are left alone.
            item.OrderTransactionDbId = transactionDbId;
            item.StructureDbId = structureDbId;
        }

        private void CopySetDbIds(Set replacedSet, OrderTransaction transaction, long structureDbId, long? setParentDbId = null)
        {
            // The transaction's DatabaseId is unwrapped, so the target transaction must already
            // have a database id.
            replacedSet.OrderTransactionDbId = transaction.DatabaseId.Value;
            replacedSet.StructureDbId = structureDbId;
            // Top-level calls pass no parent and leave SetParentDbId unchanged; recursive calls
            // pass the parent set's id.
            if (setParentDbId.HasValue)
            {
                replacedSet.SetParentDbId = setParentDbId.Value;
            }
            foreach (var item in replacedSet.Items)
            {
                item.OrderTransactionDbId = transaction.DatabaseId.Value;
                item.StructureDbId = structureDbId;
                // Items take the set's DatabaseId as is, without unwrapping.
                item.SetDbId = replacedSet.DatabaseId;
            }

            foreach (var setItem in replacedSet.SubSets)
            {
                // Example: set A (DatabaseId 10) holds subset B (11), which holds subset C; B gets
                // SetParentDbId 10, C gets 11, and every item in A, B and C gets the same
                // transaction and structure ids.
                CopySetDbIds(setItem, transaction, structureDbId, replacedSet.DatabaseId);
            }
        }
    }
}
