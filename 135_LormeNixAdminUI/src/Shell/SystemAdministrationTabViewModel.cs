/*
 * Supplies the system administration tab with its commands and with the logged-in user's display
 * name. The constructor reads the home facility, the current user's Assignments privilege and the
 * company configuration block once, and the command lambdas capture those values, so the privilege
 * flag and the block are fixed for the life of the view model. Save and cancel are passed through
 * from the controller, and the ActiveViewChanged handler raises property changes for them so
 * bindings re-read the controller's current commands.
 */
using System;
using System.Windows.Input;

using Prism.Commands;

using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.Management.Settings;

namespace LormeNix.Admin.UI.Shell
{
    public class SystemAdministrationTabViewModel : EmptyViewModel
    {
        #region Member variables

        private readonly IAdminController _controller;
        private readonly ICommonDialogService _commonDialogService;
        private readonly ManagementUserSettings _managementUserSettings;

        private readonly DelegateCommand _newWorkAssignmentCommand;
        private readonly DelegateCommand _viewEditUsersWorkAssignmentsCommand;
        private readonly DelegateCommand _displayCompanyContactsCommand;

        /// <summary>
        /// Field initializers run before the constructor body, so this manager is ready when the
        /// constructor looks up the home facility.
        /// </summary>
        private readonly FacilityManagerBC _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();

        #endregion

        #region Construction and finalization

        public SystemAdministrationTabViewModel(IAdminController controller,
            ICommonDialogService commonDialogService, ManagementUserSettings managementUserSettings)
        {
            _controller = controller;
            _commonDialogService = commonDialogService;
            _managementUserSettings = managementUserSettings;

            // SaveCommand and CancelCommand come from the controller, so their bindings must be
            // refreshed whenever the controller's active view changes.
            _controller.ActiveViewChanged += ControllerCommandsChanged;

            Facility homeFacility = _facilityManagerBC.GetHomeFacility();
            // HasFlag tests only the Create bit, so any privilege value that includes Create
            // enables the new-assignment command, and the same flag is passed to both assignment
            // dialogs.
            bool hasAssignmentsPermission = SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementFunctionalArea.Assignments).HasFlag(Privilege.Create);

            // The second lambda is the can-execute check; it returns a value captured once, so the
            // command's enabled state never changes after construction.
            _newWorkAssignmentCommand = new DelegateCommand(
                () => _commonDialogService.ShowNewWorkAssignmentDialog(null, null, WorkAssignmentAssociatedObjectType.None, false,
                    homeFacility.Id, _controller.ShellId, hasAssignmentsPermission),
                () => hasAssignmentsPermission);
            // No can-execute predicate is given, so viewing the user's own assignments is always
            // enabled; the permission flag is handed to the window instead.
            _viewEditUsersWorkAssignmentsCommand = new DelegateCommand(
                () => _commonDialogService.ShowWorkAssignmentsWindowByUserId(LogonAPI.Instance.CurrentlyLoggedInUserId, 
                    homeFacility.Id, _controller.ShellId, hasAssignmentsPermission));

            // The block is fetched for the home facility when the view model is built, and each
            // contacts dialog receives that same block.
            IConfigurationBlock configurationBlock = ConfigurationBlockManagerBC.Instance.GetBlock<LormeNix.Administration.ConfigurationBlocks.Elements.CompanyConfigurationBlockElement>(homeFacility);
            _displayCompanyContactsCommand = new DelegateCommand(() => _commonDialogService.ShowCompanyContactsDialog(configurationBlock, _controller.ShellId));
        }

        #endregion

        #region Public Properties

        public ICommand SaveCommand
        {
            get { return _controller.SaveCommand; }
        }
        public ICommand CancelCommand
        {
            get { return _controller.CancelCommand; }
        }

        public ICommand NewWorkAssignmentCommand
        {
            get { return _newWorkAssignmentCommand; }
        }
        public ICommand ViewEditUsersWorkAssignmentsCommand
        {
            get { return _viewEditUsersWorkAssignmentsCommand; }
        }

        public ICommand DisplayCompanyContactsCommand
        {
            get { return _displayCompanyContactsCommand; }
        }

        /// <summary>
        /// Gets first name + last name of the currently logged in employee.
        /// </summary>
        public string CurrentlyLoggedInEmployeeName
        {
            get
            {
                // The employee is looked up on every read rather than cached; string concatenation
                // treats a null name as empty, so a missing last name yields "Ann " rather than
                // failing.
                Employee employee = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>().GetEmployeeByUserId(LogonAPI.Instance.CurrentlyLoggedInUserId);
                return employee.FirstName + " " + employee.LastName;
            }
        }

        #endregion

        #region Update command states

        /// <summary>
        /// Raising these notifications makes bound controls fetch the controller's current command
        /// instances after the active view changes.
        /// </summary>
        private void ControllerCommandsChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(() => SaveCommand);
            OnPropertyChanged(() => CancelCommand);
        }

        #endregion
    }
}
