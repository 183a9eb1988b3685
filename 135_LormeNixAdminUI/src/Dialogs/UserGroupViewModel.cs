using System.Collections.Generic;
using System.Windows.Input;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using Prism.Commands;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// The new/edit dialog of an application group. It edits the group it is given in place;
    /// ApplicationGroupUniqueRule checks its name against AppGroups.
    /// </summary>
    public class UserGroupViewModel : EmptyViewModel
    {
        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand _cancelCommand;

        public UserGroupViewModel(ApplicationGroup appGroup, ICollection<ApplicationGroup> appGroups)
        {
            AppGroup = appGroup;
            AppGroups = appGroups;
            _okCommand = new DelegateCommand(() => OnRequestClose(true));
            _cancelCommand = new DelegateCommand(() => OnRequestClose(false));
        }

        public ApplicationGroup AppGroup { get; }

        public ICollection<ApplicationGroup> AppGroups { get; }

        public ICommand OkCommand
        {
            get { return _okCommand; }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }
    }
}
