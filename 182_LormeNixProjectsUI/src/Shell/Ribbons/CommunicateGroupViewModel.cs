/*
 * Backs the ribbon's Communicate group with commands that open work-assignment, discussion and
 * company-contact dialogs through the common dialog service, mostly for the entity currently
 * selected in the projects controller. Permissions, the home facility and the company
 * configuration block are read once in the constructor and captured by the commands. The view
 * model subscribes to the controller's SelectedObjectChanged event. On each selection change it
 * refreshes the displayed business-object name and makes bound buttons re-query their enabled
 * state. Cleanup removes that subscription and must be called when the group is discarded.
 */
using System;
using System.Windows.Input;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI;
using LormeNix.Projects.UI.Services;
using Prism.Commands;
using Prism.Regions;

namespace LormeNix.Projects.UI.Shell.Ribbons
{
    public class CommunicateGroupViewModel : EmptyViewModel, ICleanupable
    {
        private readonly IProjectsController _controller;
        /// <summary>
        /// Fetched from the mapper during field initialization, which runs before the constructor
        /// body, so GetHomeFacility in the constructor can already use it.
        /// </summary>
        private readonly Administration.BusinessManagers.BusinessOrganizationConfiguration.FacilityManagerBC _facilityManagerBC =
            ManagerBCMapper.Instance.GetManagerBC<Administration.BusinessManagers.BusinessOrganizationConfiguration.FacilityManagerBC, Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility>();
        private readonly ICommonDialogService _commonDialogService;
        private readonly NewService _newService;

        private readonly DelegateCommand _newWorkAssignmentCommand;
        private readonly DelegateCommand _viewEditUsersWorkAssignmentsCommand;
        private readonly DelegateCommand _viewEditBusinessObjectsWorkAssignmentsCommand;
        private readonly DelegateCommand _viewEditBusinessObjectsDiscussionCommand;
        private readonly DelegateCommand _displayCompanyContactsCommand;

        /// <summary>
        /// Both permission flags are computed once at construction, so a privilege change for the
        /// current user is not seen until a new instance is built.
        /// </summary>
        private readonly bool _hasAssignmentsPermission;
        private readonly bool _hasOtherAssignmentsPermission;
        /// <summary>
        /// Backing field for WorkAssignmentBusinessObjectName; it is null while the selection is
        /// not work-assignment aware.
        /// </summary>
        private string _workAssignmentBusinessObjectName;

        public CommunicateGroupViewModel(
            ICommonDialogService commonDialogService,
            NewService newService,
            IProjectsController controller,
            IRegionManager regionManager)
        {
            _commonDialogService = commonDialogService;
            _newService = newService;
            _controller = controller;
            // A privilege counts only if its flags include Execute; any other combination leaves
            // the flag false.
            _hasAssignmentsPermission = SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagement.BusinessEntities.SecurityLogic.ProjectManagementPermission.Assignments).HasFlag(Privilege.Execute);
            _hasOtherAssignmentsPermission = SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagement.BusinessEntities.SecurityLogic.ProjectManagementPermission.OtherAssignments).HasFlag(Privilege.Execute);
            // Enabled solely by the Assignments permission. The selection does not matter, since
            // CreateNewWorkAssignment also handles a selection that is not work-assignment aware.
            _newWorkAssignmentCommand = new DelegateCommand(CreateNewWorkAssignment, () => _hasAssignmentsPermission);
            // No can-execute predicate, so this command stays enabled; the handler itself does
            // nothing when the selection is not work-assignment aware.
            _viewEditBusinessObjectsWorkAssignmentsCommand = new DelegateCommand(ViewEditBusinessObjectsWorkAssignments);

            // The home facility is read once here and captured by the two lambdas below, whereas
            // the private handlers call GetHomeFacility again on every invocation.
            var homeFacility = _facilityManagerBC.GetHomeFacility();
            _viewEditUsersWorkAssignmentsCommand = new DelegateCommand(() =>
            {
                // Opens the current user's own assignments rather than those of the selected
                // entity, so this command does not depend on the selection.
                _commonDialogService.ShowWorkAssignmentsWindowByUserId(LogonAPI.Instance.CurrentlyLoggedInUserId, homeFacility.Id, controller.ShellId, _hasAssignmentsPermission);
            });

            // Enabled only while the cloned selected entity implements IWorkAssignmentAware;
            // UpdateCommands makes the UI re-evaluate this after each selection change.
            _viewEditBusinessObjectsDiscussionCommand = new DelegateCommand(ViewEditBusinessObjectsDiscussion, () => _controller.ClonedSelectedEntity is ProjectManagement.BusinessEntities.IWorkAssignmentAware);
            // The company configuration block for the home facility is resolved once and reused
            // for every contacts dialog this instance opens.
            var highestConfigurationBlock = LormeNix.Common.ConfigurationBlockComponent.Logic.ConfigurationBlockManagerBC.Instance.GetBlock<Administration.ConfigurationBlocks.Elements.CompanyConfigurationBlockElement>(homeFacility);
            _displayCompanyContactsCommand = new DelegateCommand(() =>
            {
                _commonDialogService.ShowCompanyContactsDialog(highestConfigurationBlock, controller.ShellId);
            });

            // The controller keeps a reference to this instance through the handler until Cleanup
            // unsubscribes.
            _controller.SelectedObjectChanged += UpdateCommands;
        }

        public ICommand NewWorkAssignmentCommand => _newWorkAssignmentCommand;

        public ICommand ViewEditUsersWorkAssignmentsCommand => _viewEditUsersWorkAssignmentsCommand;

        public ICommand ViewEditBusinessObjectsWorkAssignmentsCommand => _viewEditBusinessObjectsWorkAssignmentsCommand;

        public ICommand ViewEditBusinessObjectsDiscussionCommand => _viewEditBusinessObjectsDiscussionCommand;

        public ICommand DisplayCompanyContactsCommand => _displayCompanyContactsCommand;

        public string CurrentlyLoggedInEmployeeName
        {
            get
            {
                // Looked up on every read, not cached. The result is first name, a single space
                // and last name, so FirstName "A" and LastName "B" give "A B".
                var currentlyLoggedInEmployee = ManagerBCMapper.Instance
                    .GetManagerBC<Administration.BusinessManagers.UserManagement.EmployeeManagerBC, Administration.BusinessEntities.UserManagement.Employee>()
                    .GetEmployeeByUserId(LogonAPI.Instance.CurrentlyLoggedInUserId);

                return currentlyLoggedInEmployee.FirstName + " " + currentlyLoggedInEmployee.LastName;
            }
        }

        public string WorkAssignmentBusinessObjectName
        {
            get
            {
                return this._workAssignmentBusinessObjectName;
            }

            private set
            {
                // The setter is private, so only UpdateCommands changes this value. The name is
                // passed as a literal string, so renaming the property means updating that string
                // too.
                this.Set<string>(ref this._workAssignmentBusinessObjectName, value, "WorkAssignmentBusinessObjectName");
            }
        }

        public void Cleanup()
        {
            _controller.SelectedObjectChanged -= UpdateCommands;
        }

        private void CreateNewWorkAssignment()
        {
            var clonedEntity = _controller.ClonedSelectedEntity;
            var workAssignmentAwareEntity = clonedEntity as ProjectManagement.BusinessEntities.IWorkAssignmentAware;
            var currentlyLoggedInEmployeeOrganizationId = this._facilityManagerBC.GetHomeFacility().Id;
            // Without a work-assignment aware selection, the dialog opens with no reference, no id
            // and the None object type, so the new assignment is not tied to any object.
            if (workAssignmentAwareEntity == null)
            {
                this._commonDialogService.ShowNewWorkAssignmentDialog(null, null, WorkAssignmentAssociatedObjectType.None, this.IsEntityArchivedOrPurged(), currentlyLoggedInEmployeeOrganizationId, this._controller.ShellId, this._hasAssignmentsPermission);
            }
            else
            {
                ICommonDialogService dialogService = this._commonDialogService;
                // This is a hard cast: an entity that is work-assignment aware but not
                // IReferenceable throws InvalidCastException here.
                string reference = ((ProjectManagement.BusinessEntities.IReferenceable)workAssignmentAwareEntity).Reference;
                // DatabaseId is nullable; it is null for an entity not yet saved.
                long? databaseId = workAssignmentAwareEntity.DatabaseId;

                dialogService.ShowNewWorkAssignmentDialog(reference, databaseId, workAssignmentAwareEntity.WorkAssignmentAssociatedObjectType, this.IsEntityArchivedOrPurged(), currentlyLoggedInEmployeeOrganizationId, this._controller.ShellId, this._hasAssignmentsPermission);
            }
        }

        private void ViewEditBusinessObjectsWorkAssignments()
        {
            var clonedEntity = _controller.ClonedSelectedEntity;
            var workAssignmentAwareEntity = clonedEntity as ProjectManagement.BusinessEntities.IWorkAssignmentAware;
            var currentlyLoggedInEmployeeOrganizationId = this._facilityManagerBC.GetHomeFacility().Id;
            if (workAssignmentAwareEntity != null)
            {
                // Same cast assumption as in CreateNewWorkAssignment; DatabaseId.Value throws for an
                // entity not yet saved.
                _commonDialogService.ShowWorkAssignmentsWindowByAssociatedObjectId(((ProjectManagement.BusinessEntities.IReferenceable)workAssignmentAwareEntity).Reference, workAssignmentAwareEntity.DatabaseId.Value, workAssignmentAwareEntity.WorkAssignmentAssociatedObjectType, this.IsEntityArchivedOrPurged(), currentlyLoggedInEmployeeOrganizationId, this._controller.ShellId, this._hasAssignmentsPermission, _hasOtherAssignmentsPermission);
            }
        }

        private void ViewEditBusinessObjectsDiscussion()
        {
            var clonedEntity = _controller.ClonedSelectedEntity;
            var workAssignmentAwareEntity = clonedEntity as ProjectManagement.BusinessEntities.IWorkAssignmentAware;
            var currentlyLoggedInEmployeeOrganizationId = this._facilityManagerBC.GetHomeFacility().Id;
            // Like the work-assignments handler, this does nothing without a work-assignment aware
            // selection; the can-execute predicate normally keeps the button disabled in that
            // case.
            if (workAssignmentAwareEntity != null)
            {
                _commonDialogService.ShowDiscussionDialogByAssociatedObjectId(((ProjectManagement.BusinessEntities.IReferenceable)workAssignmentAwareEntity).Reference, workAssignmentAwareEntity.DatabaseId.Value, workAssignmentAwareEntity.WorkAssignmentAssociatedObjectType, this.IsEntityArchivedOrPurged(), currentlyLoggedInEmployeeOrganizationId, this._controller.ShellId);
            }
        }

        private void UpdateCommands(object sender, EventArgs e)
        {
            var clonedEntity = _controller.ClonedSelectedEntity;
            var workAssignmentAwareEntity = clonedEntity as ProjectManagement.BusinessEntities.IWorkAssignmentAware;
            // The null-conditional sets the name to null when the new selection is not
            // work-assignment aware, which clears any previous name.
            WorkAssignmentBusinessObjectName = workAssignmentAwareEntity?.WorkAssignmentBusinessObjectName;

            // Raising CanExecuteChanged makes bound controls call each predicate again against the
            // new selection.
            _newWorkAssignmentCommand.RaiseCanExecuteChanged();
            _viewEditUsersWorkAssignmentsCommand.RaiseCanExecuteChanged();
            _viewEditBusinessObjectsWorkAssignmentsCommand.RaiseCanExecuteChanged();
            _viewEditBusinessObjectsDiscussionCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Returns true when the selection is an OrderTransaction or a Structure that is archived
        /// or purged, and false otherwise, including when nothing is selected. An order transaction
        /// that is neither archived nor purged falls through to the Structure check. That check
        /// fails unless the same object is also a Structure, so the result is false.
        /// </summary>
        private bool IsEntityArchivedOrPurged()
        {
            var clonedEntity = _controller.ClonedSelectedEntity;
            var orderTransaction = clonedEntity as ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction;
            if (orderTransaction == null || !orderTransaction.IsArchived && !orderTransaction.IsPurged)
            {
                var structure = clonedEntity as ProjectManagement.BusinessEntities.ProductItemStructures.Structure;
                return structure != null && (structure.IsArchived || structure.IsPurged);
            }
            return true;
        }
    }
}
