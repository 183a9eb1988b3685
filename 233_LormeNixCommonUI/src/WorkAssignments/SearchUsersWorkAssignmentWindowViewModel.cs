/*
 * View model for picking one user from a fixed list. Users is set once in the constructor,
 * SelectedUserDetail tracks the choice with change notification, and OkCommand asks the window to
 * close with true.
 */
#region using

using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Foundation.UI.ViewModel;

using Prism.Commands;

using System.Collections.Generic;
using System.Windows.Input;

#endregion

namespace LormeNix.Common.UI.WorkAssignments
{
    public class SearchUsersWorkAssignmentWindowViewModel : EmptyViewModel
    {
        #region constructor

        public SearchUsersWorkAssignmentWindowViewModel(List<UserDetail> users)
            : base()
        {
            // No can-execute delegate is given, so the command can always execute.
            _okCommand = new DelegateCommand(() =>
            {
                OnRequestClose(true);
            });

            // The caller's list reference is kept as is, so later changes to that list show here,
            // but Users raises no change notification.
            _users = users;
        }

        #endregion

        #region properties

        public List<UserDetail> Users
        {
            get
            {
                return _users;
            }
        }

        public UserDetail SelectedUserDetail
        {
            get
            {
                return _selectedUserDetail;
            }

            set
            {
                Set(ref _selectedUserDetail, value, () => SelectedUserDetail);
            }
        }

        #endregion

        #region commands

        public ICommand OkCommand
        {
            get
            {
                return _okCommand;
            }
        }

        #endregion

        #region fields

        private readonly DelegateCommand _okCommand;

        private readonly List<UserDetail> _users;

        private UserDetail _selectedUserDetail;

        #endregion
    }
}
