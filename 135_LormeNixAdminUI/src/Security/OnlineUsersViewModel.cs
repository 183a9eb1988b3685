using Prism.Commands;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using LormeNix.Admin.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.Resources;

namespace LormeNix.Admin.UI.Security
{
    /// <summary>
    /// View Model for the Online Users tab.
    /// </summary>
    public class OnlineUsersViewModel : EmptyViewModel, ICleanupable
    {
        /// <summary>
        /// Store for the kick command.
        /// </summary>
        private ICommand _kickCommand;

        /// <summary>
        /// The application controller reference.
        /// </summary>
        readonly IAdminController _controller;

        /// <summary>
        /// Initializes the View Model
        /// </summary>
        public OnlineUsersViewModel(IAdminController controller)
        {
            _controller = controller;
            // Start is a no-op when already running, so opening the tab again does not trigger a
            // second immediate refresh.
            OnlineUsersMonitor.Instance.Start();
            _kickCommand = new DelegateCommand<object>(LogoutUsers);
        }

        /// <summary>
        /// Gets the application controller.
        /// </summary>
        /// <value>Application controller that gives access to the global resources</value>
        public IAdminController Controller { get { return _controller; } }

        /// <summary>
        /// Gets the currently logged on users.
        /// </summary>
        public IList<User> Users
        {
            get
            {
                // Every view model shares the singleton's collection, so all tabs show the same
                // list.
                return OnlineUsersMonitor.Instance.OnlineUsers;
            }
        }

        /// <summary>
        /// Gets the command that kicks selected users.
        /// </summary>
        public ICommand LogoutCommand { get { return _kickCommand; } }

        /// <summary>
        /// Stop the timer that monitors for online users.
        /// </summary>
        public void Cleanup()
        {
            // The monitor is shared, so stopping here stops refreshes for every view bound to it.
            OnlineUsersMonitor.Instance.Stop();
        }

        /// <summary>
        /// Logs out the selected users.
        /// </summary>
        /// <param name="param">An <see cref="IList"/> of <see cref="User"/> for logout</param>
        private void LogoutUsers(object param)
        {
            // The command parameter is expected to be the grid's selected items; anything that is
            // not an IList, or an empty selection, does nothing and shows no prompt.
            IList users = param as IList;
            // The question is only shown when there is something to log out; the service is called
            // only on an explicit YES.
            if (users != null && users.Count > 0 && LormeNix.Foundation.UI.Controls.MessageBoxEx.ShowQuestionMessage(Resource.Security_LogoutUsers_Confirmation) == MessageBoxEx.ResultValue.Yes)
            {
                LoginSecurityService loginService = new LoginSecurityService();
                // The grid is not changed here; logged-out users disappear on a later tick.
                loginService.LogoutUsers(users);
            }
        }
    }
}
