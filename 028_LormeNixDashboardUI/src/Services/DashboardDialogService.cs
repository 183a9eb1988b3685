/*
 * Dialog service for the dashboard. It opens the notifications window tied to a shell, or brings
 * it forward if it is already open. It also counts the logged-in user's notifications. The count
 * adds the audit-history records of the employee linked to that user to the user's work-assignment
 * notifications. Both are read through manager objects that the constructor obtains from
 * ManagerBCMapper.
 */
using System;
using System.Linq;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Administration.UI.Controllers;
using LormeNix.Administration.UI.Dialogs;
using LormeNix.Administration.UI.Properties;
using LormeNix.Common.BusinessManagers.WorkAssignments;
using LormeNix.Common.Resources.ProximitySearch;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Services;
using LormeNix.Dashboard.UI.Dialogs;
using LormeNix.Foundation.UI.ViewModels;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Documents;
using LormeNix.Foundation.UI.Documents.Converters;
using LormeNix.Infrastructure.SecurityFramework.Settings;
using LormeNix.Management.Settings;
using LormeNix.Foundation.UI.ViewModels.PropertyPage;
using LormeNix.Foundation.UI.ViewModels.ItemViewModel;
using LormeNix.Common.UI.Views.LibraryLocationDialog;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.LogonComponent;
using Prism.Events;
using Unity;
using Unity.Resolution;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Services;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.UI.Shell;
using System.Windows;
using LormeNix.Foundation.UI.Controls.MiWorkspace;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using LormeNix.Infrastructure.BusinessEntities.Settings;
using LormeNix.Common.BusinessEntities.WorkAssignments;

namespace LormeNix.Dashboard.UI.Services
{
    public sealed class DashboardDialogService : DialogService, IDashboardDialogService
    {
        #region Fields

        private readonly IUnityContainer _container;
        private readonly IAuditConfigurationManager _configurationManager;
        private readonly IEventAggregator _eventAggregator;
        private readonly EmployeeManagerBC _embc;
        private readonly WorkAssignmentManagerBC _wambc;
        #endregion

        #region Constructor

        public DashboardDialogService(IUnityContainer container, IAuditConfigurationManager configurationManager, IEventAggregator eventAggregator)
        {
            _container = container;
            _configurationManager = configurationManager;
            _eventAggregator = eventAggregator;
            _embc = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Administration.BusinessEntities.UserManagement.Employee>();
            _wambc = ManagerBCMapper.Instance.GetManagerBC<WorkAssignmentManagerBC, WorkAssignment>();
        }

        #endregion

        #region Functions

        public void ShowNotificationsForCurrentUser(Guid shellId)
        {
            // Looks up the notifications shell owned by shellId. An existing NotificationsDialog
            // is activated instead of opening a second one.
            var shell = ShellManager.GetAssociatedShellByOwnerIdAndName(shellId, ShellNames.NotificationsShell);
            if (shell is NotificationsDialog)
            {
                shell.Activate();
            }
            else
            {
                // The ParameterOverride names must match the parameter names of the
                // NotificationsDialog constructor for the values to reach them.
                var notificationsDialog = _container.Resolve<NotificationsDialog>(
                    new ParameterOverride("configurationManager", _configurationManager),
                    new ParameterOverride("ownerShellId", shellId),
                    new ParameterOverride("userId", LogonAPI.Instance.CurrentlyLoggedInUserId));
                // Links the dialog to its owner shell, whose id is used by the lookup above.
                notificationsDialog.AssociatedShellId = shellId;
                notificationsDialog.Show();
            }
        }

        public int GetNumberOfNotificationsForCurrentUser()
        {
            Guid currentUser = LogonAPI.Instance.CurrentlyLoggedInUserId;
            var employee = _embc.GetEmployeeByUserId(currentUser);
            // The employee is found from the user id, and its audit records are counted. For
            // example, 3 audit records and 2 work-assignment notifications return 5.
            int numberOfUserActions = _embc.GetUserAuditHistoryRecordsByEmployeesId(employee.Id).Count(); 
            int numberOfWorkAssignments = _wambc.GetWorkAssignmentNotificationsByUsersId(currentUser).Count();
            return numberOfUserActions + numberOfWorkAssignments;
       }
        #endregion
    }
}
